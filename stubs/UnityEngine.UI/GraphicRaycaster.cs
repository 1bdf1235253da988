// Stand-in for Unity's GraphicRaycaster: marks a canvas as taking pointer input (the host raises UI events directly).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
