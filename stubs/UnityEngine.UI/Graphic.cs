// Stand-in for Unity's Graphic and MaskableGraphic: a UI element's colour, material and raycast flag; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Texture2D s_White;

        protected static Texture2D s_WhiteTexture
        {
            get
            {
                if (s_White == null)
                    s_White = new Texture2D(4, 4);
                return s_White;
            }
        }

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
        // Unity's shared default UI material, handed out while no material is set.
        static Material s_DefaultMaterial;
        public virtual Material defaultMaterial { get { return s_DefaultMaterial ??= new Material((Shader)null) { name = "Default UI Material" }; } }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        public virtual Texture mainTexture { get { return s_WhiteTexture; } }

        // Unity hands the material to the canvas renderer here; with no rendering there is nothing to do.
        protected virtual void UpdateMaterial() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
