/*
 * Shows a time-penalty tip after each collision in a timed race and keeps the view's running
 * penalty total. update polls the view's collision flag every frame. When the flag is set, it
 * shows the configured penalty, raises the collision count, fades the text in and schedules a
 * fade-out and a hide. It then clears the flag so that each collision is counted once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class TimeTipView : IFirRacingItem
    {
        private FirRacingViewBase _view;
        private TimeCompetitionData _timeData;
        private int _colisionTimes;

        public TimeTipView() { }
        public void init(FirRacingViewBase baseview) 
        {
            _view = baseview;
            _timeData = Singleton<BusinessManager>.Instance._raceBiz._competitionData as TimeCompetitionData;
            _view._timeTipCont.gameObject.SetActive(false);
            _colisionTimes = 0;
            // The total penalty is the collision count times _reduceTime, reset here to zero;
            // after three collisions with _reduceTime 2 it becomes 6.
            _view._colisionTime = _colisionTimes * (Singleton<BusinessManager>.Instance._raceBiz._competitionData as TimeCompetitionData)._reduceTime;
        }

        private void refreshTimeTip() 
        {
            if (_view._isCollisoin)
            {
                _view._timeTipCont.text = System.Convert.ToString("用时加" + _timeData._reduceTime + "秒");
                _view._timeTipCont.gameObject.SetActive(true);
                _colisionTimes++;
                _view._colisionTime = _colisionTimes * (Singleton<BusinessManager>.Instance._raceBiz._competitionData as TimeCompetitionData)._reduceTime;
                fadeIn();
                // The fade-out is scheduled after 2, waits 2 more and fades for 1, so the hide is at 5.
                XTool.DelayCall(2, fadeOut);
                XTool.DelayCall( 5,hideView);
                // Clearing the flag stops the next update from counting the same collision again.
                _view.setIsCollision(false);
            }
        }
        private void fadeIn() 
        {
            _view._timeTipCont.gameObject.SetActive(true);
            TweenUtil.fade(_view._timeTipCont.gameObject, 1, 0);
        }
        private void fadeOut() 
        {
            if (_view._timeTipCont != null)
            {
                TweenUtil.fade(_view._timeTipCont.gameObject, 0, 1, 2);
            } 
        }
        private void hideView() 
        {

            if (_view._timeTipCont != null)
            {
                _view._timeTipCont.gameObject.SetActive(false);
            }
        }

        public void update(float dt)
        {
            refreshTimeTip();
        }

        public void destroyObj() { }

        public void destroyEvent() { }
    }
}
