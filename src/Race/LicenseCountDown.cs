/*
 * Shows a countdown time on the HUD: it starts at zero and then reformats the view's _remainTime
 * on every update call through one reused StringBuilder.
 */
using UnityEngine;
using Race;
using UnityEngine.UI;

namespace Race
{
    public class LicenseCountDown : IFirRacingItem
    {
        private FirRacingViewBase _view;
        private Text _liceseCountDown;
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        public LicenseCountDown()
        {

        }
        public void init(FirRacingViewBase baseview)
        {
            _view = baseview;
            initTransform();
        }
        private void initTransform()
        {
            _liceseCountDown = _view._liceseCountDown.Find("LicenseCountDown/Time").GetComponent<Text>();
            _liceseCountDown.text = DateTimeUtil.getSecondToFormatTime(0, str);
        }
        private void refreshNumOfDistance()
        {
            // There is no change check or throttle, so the text is rebuilt on every update.
            _liceseCountDown.text = DateTimeUtil.getSecondToFormatTime(_view._remainTime, str);
        }

        public void update(float dt)
        {
            refreshNumOfDistance();
        }

        public void destroyObj()
        {
        }



        public void destroyEvent()
        {
            
        }
 
    }
}
