/*
 * Delivers view events. send hands the event at once to every open view whose id is the event's
 * view id (the current first-level view, then the pop-ups); an event for a view that is not open
 * is dropped. delaySend keeps the event until its delay has run down in update, then sends it.
 */
using System.Collections.Generic;

namespace Race
{
    public class EventCenter : Singleton<EventCenter>
    {
        private List<ViewEvent> _delayList = new List<ViewEvent>();

        public void send(ViewEvent e)
        {
            ViewManager viewManager = Singleton<ViewManager>.Instance;
            BaseView cur = viewManager._firstViewManager._curView;
            if (cur != null && cur._viewID == e._viewID && !cur.isClosed)
            {
                cur.onReceive(e);
            }
            // A copy, because a view may open or close pop-ups while it handles the event.
            PopUpBaseView[] popUps = viewManager._popUpViewManager._popUp2DViewList.ToArray();
            for (int i = 0; i < popUps.Length; i++)
            {
                if (popUps[i]._viewID == e._viewID && !popUps[i].isClosed)
                {
                    popUps[i].onReceive(e);
                }
            }
        }

        public void delaySend(ViewEvent e, float delayTime)
        {
            e._delayTime = delayTime;
            _delayList.Add(e);
        }

        public void update(float dt)
        {
            if (_delayList.Count == 0)
            {
                return;
            }
            // Events that come due are taken out first and sent afterwards, so a handler may queue
            // new delayed events.
            List<ViewEvent> due = null;
            for (int i = _delayList.Count - 1; i >= 0; i--)
            {
                ViewEvent e = _delayList[i];
                e._delayTime -= dt;
                if (e._delayTime <= 0)
                {
                    _delayList.RemoveAt(i);
                    if (due == null)
                    {
                        due = new List<ViewEvent>();
                    }
                    due.Insert(0, e);
                }
            }
            if (due != null)
            {
                for (int i = 0; i < due.Count; i++)
                {
                    send(due[i]);
                }
            }
        }
    }
}
