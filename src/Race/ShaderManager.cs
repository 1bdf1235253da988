/*
 * Screen-space looks for the UI. openGrayEffect greys UI images with the UI/Material/UI_Gray
 * material and setUIDefaultMaterial gives them back their default material (null).
 * openGroundGlass asks for one blurred ("ground glass") picture of the screen: it arms the
 * GroundGlassFilter that Launcher put on the camera (the 3D main camera for GG_3D, the UI camera
 * for GG_UI), and the filter hands the blurred texture to the callback on its next rendered frame.
 * When no filter can run (no such camera or filter, or no image-effect support) the callback gets
 * null at once, so the view still opens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class ShaderManager : Singleton<ShaderManager>
    {
        public delegate void TextureCallback(Texture tex);

        public enum GroundGlassType
        {
            GG_3D,
            GG_UI,
        }

        private const string GRAY_MATERIAL = "UI/Material/UI_Gray";

        /// <summary>
        /// Greys the image on root, and with includeChildren also every image below it
        /// (includeInactive: inactive ones too).
        /// </summary>
        public void openGrayEffect(Transform root, bool includeChildren, bool includeInactive = true)
        {
            Material gray = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>(GRAY_MATERIAL);
            foreach (Image image in getImages(root, includeChildren, includeInactive))
            {
                image.material = gray;
            }
        }

        public void setUIDefaultMaterial(Transform root, bool includeChildren)
        {
            foreach (Image image in getImages(root, includeChildren, true))
            {
                image.material = null;
            }
        }

        public void openGroundGlass(TextureCallback callback, GroundGlassType type)
        {
            Camera camera = type == GroundGlassType.GG_UI ? Singleton<ViewManager>.Instance._UI2DCamera : Camera.main;
            GroundGlassFilter filter = camera == null ? null : camera.GetComponent<GroundGlassFilter>();
            if (filter == null || !SystemInfo.supportsImageEffects)
            {
                callback(null);
                return;
            }
            // The weakest devices get the unblurred copy, which costs no blur passes.
            filter.setSupport(Singleton<QualityManager>.Instance._gpuLevel != QualityLevel.WORST);
            filter.setCallback(callback);
            filter.setEnable(true);
        }

        private Image[] getImages(Transform root, bool includeChildren, bool includeInactive)
        {
            if (includeChildren)
            {
                return root.GetComponentsInChildren<Image>(includeInactive);
            }
            Image image = root.GetComponent<Image>();
            return image == null ? new Image[0] : new Image[] { image };
        }
    }
}
