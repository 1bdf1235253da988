// Stand-in for the namespaces that src imports with `using` but never uses (their libraries are not
// part of this build). An empty namespace leaves no trace in the assembly, so each holds one internal
// marker type: that is what makes the namespace visible to `using` in src.
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace SLua { internal static class NamespaceMarker { } }
namespace GDGeek { internal static class NamespaceMarker { } }
namespace RENRELOR { internal static class NamespaceMarker { } }
namespace JALVEDOR.KartRacing { internal static class NamespaceMarker { } }
namespace Framework { internal static class NamespaceMarker { } }
namespace Common.ResKit { internal static class NamespaceMarker { } }
namespace Common.Event { internal static class NamespaceMarker { } }
namespace Common.Tools.StringTools { internal static class NamespaceMarker { } }
namespace Share.BaseDao.Data { internal static class NamespaceMarker { } }
namespace Share.BaseDao.Dao { internal static class NamespaceMarker { } }
namespace Socket { internal static class NamespaceMarker { } }
namespace Protocol { internal static class NamespaceMarker { } }
namespace PStructDefine { internal static class NamespaceMarker { } }
namespace MathLib { internal static class NamespaceMarker { } }
namespace Game { internal static class NamespaceMarker { } }
namespace ShaderOptimizer { internal static class NamespaceMarker { } }
namespace SimpleFramework.Xml { internal static class NamespaceMarker { } }
namespace Assets.Scripts.PureMVC.Patterns { internal static class NamespaceMarker { } }
namespace Assets.Scripts.Game.Battle._W_Status.StatusPools { internal static class NamespaceMarker { } }
namespace com.tencent.pandora { internal static class NamespaceMarker { } }
namespace cn.sharesdk.unity3d { internal static class NamespaceMarker { } }
namespace UnityEngine.UI.Extensions { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
