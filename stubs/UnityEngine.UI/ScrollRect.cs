// Stand-in for Unity's ScrollRect and Scrollbar: hold their content and positions (nothing scrolls by itself).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private float m_HorizontalNormalizedPosition;

        // Layout files carry no references, so when none was set the content is the child that
        // Unity's default scroll view names Content (directly or under Viewport).
        public RectTransform content
        {
            get
            {
                if (m_Content == null)
                {
                    Transform t = transform.Find("Content") ?? transform.Find("Viewport/Content");
                    if (t != null)
                        m_Content = t as RectTransform;
                }
                return m_Content;
            }
            set { m_Content = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = value; }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}
