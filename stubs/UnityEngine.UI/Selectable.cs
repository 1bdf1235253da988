// Stand-in for Unity's Selectable and Button: the host presses a Button with Press(), which runs onClick.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // Unity fills the target graphic with the object's own Graphic when the component is set
        // up; the layouts name no target, so the object's Image stands for it.
        public Image image
        {
            get { return m_TargetGraphic != null ? m_TargetGraphic as Image : GetComponent<Image>(); }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        // A click on the button: like Unity, an inactive, disabled or non-interactable button
        // ignores it, and an exception from a listener is logged and the game goes on.
        public void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            try { m_OnClick.Invoke(); }
            catch (System.Exception ex) { Engine.Report(ex); }
        }
    }
}
