/*
 * Declares small interfaces that drive shaders and effect components: shadow lighting, radial
 * blur, vintage and ground-glass filters, runtime LOD setup and trails.
 */
using UnityEngine;

namespace Race
{
    //定义所有的接口
    //所有的Shadows shader的基类，用来设置阴影的光照
    public interface IShadows
    {
        void setLight(Transform light);
    }
    //光斑的接口RadialBlur shader的基类用来支持nos
    public interface IRadialBlur
    {
        void setStrength(float strength);
        void setEnable(bool isEnable);
    }

    public interface IVintageFastFilter
    {
        void setEnable(bool isEnable);
        void setAmount(float amount);
    }

    public interface ILODGroupRuntime
    {
        void setup(LODRuntime[] lods);
    }

    public interface IGroundGlassFilter
    {
        void setEnable(bool isEnable);

        /// <summary>
        /// The callback type is nested in ShaderManager.
        /// </summary>
        void setCallback(ShaderManager.TextureCallback callback);

        void setSupport(bool isSupport);
    }

    public interface IImprovedTrail
    {
        /// <summary>
        /// Lets a caller poll whether a trail is alive, get its GameObject and reparent it.
        /// </summary>
        bool isAlive();

        GameObject getObj();

        void setParent(Transform o);
    }


}
