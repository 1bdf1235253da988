// Stand-in for Unity's UI Image and RawImage: hold their sprite or texture; SetNativeSize sizes the rect to the sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Unity's rule at one sprite pixel per reference pixel: the anchors close to a point and
        // the size becomes the sprite's rect size.
        public void SetNativeSize()
        {
            if (m_Sprite == null)
                return;
            RectTransform rt = rectTransform;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }

        public override Texture mainTexture { get { return m_Texture == null ? s_WhiteTexture : m_Texture; } }
    }
}
