// Stand-in for Unity's EventTrigger: entries by EventTriggerType whose callbacks run when the host raises that event.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        BeginDrag = 13,
        EndDrag = 14
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        private List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get
            {
                if (m_Delegates == null)
                    m_Delegates = new List<Entry>();
                return m_Delegates;
            }
            set { m_Delegates = value; }
        }

        // What the event system does when the pointer acts on this object: runs the callback of
        // every entry for that event type. Like Unity, an inactive or disabled trigger gets nothing,
        // and an exception from a callback is logged and ends the event.
        public void Raise(EventTriggerType id, BaseEventData eventData)
        {
            if (!isActiveAndEnabled)
                return;
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id && entry.callback != null)
                    try { entry.callback.Invoke(eventData); }
                    catch (System.Exception ex) { Engine.Report(ex); return; }
            }
        }
    }
}
