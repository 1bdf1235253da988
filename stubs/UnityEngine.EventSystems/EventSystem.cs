// Stand-in for Unity's EventSystem: the current one is the last enabled; nothing is raycast, so the pointer is over no UI object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable() { current = this; }

        private void OnDisable()
        {
            if (current == this)
                current = null;
        }

        public bool IsPointerOverGameObject() { return false; }
    }
}
