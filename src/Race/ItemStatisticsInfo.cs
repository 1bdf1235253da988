/*
 * Shows two race statistics on the HUD, the fastest lap and the elapsed race time. It reads both
 * from the view on each update and formats them through one shared StringBuilder.
 */
using UnityEngine;
using Race;
using UnityEngine.UI;

namespace Race
{
    public class ItemStatisticsInfo : IFirRacingItem
    {
        private FirRacingViewBase _view;
        private Text _itemStatisticsInfo0;
        private Text _itemStatisticsInfo1;
        private float _fastestLapTime;
        private float _totalTime;
        private int _refreshCounter = 0;

        System.Text.StringBuilder str = new System.Text.StringBuilder();
		public ItemStatisticsInfo()
		{

		}
        public void init(FirRacingViewBase baseview)
        {
            _view = baseview;
            initTransform();
        }
        private void initTransform()
        {
            _itemStatisticsInfo0 = _view._itemStatisticsInfo.Find("ItemStatisticsInfo/Statistics0/CurrentNum").GetComponent<Text>();
            _itemStatisticsInfo1 = _view._itemStatisticsInfo.Find("ItemStatisticsInfo/Statistics1/CurrentNum").GetComponent<Text>();


            _itemStatisticsInfo0.text = DateTimeUtil.getSecondToFormatTime(0, str);
            _itemStatisticsInfo1.text = DateTimeUtil.getSecondToFormatTime(0, str);
        }
		public void update(float dt)
		{
            refreshStatisticsInfo();
        }

        private void refreshStatisticsInfo(){
            // The fastest-lap text is rewritten only when the view's value differs from the cached
            // copy, so it is formatted once per change.
            if (_view._fastestLapTime != _fastestLapTime)
            {
                _itemStatisticsInfo0.text = DateTimeUtil.getSecondToFormatTime(_view._fastestLapTime, str);
                _fastestLapTime = _view._fastestLapTime;
            }

            // The elapsed time is redrawn on every fourth update. The counter starts at 0, so the
            // first call draws and sets it to 4, and the decrement leaves 3. Calls two to four
            // bring it back to 0, so call five draws again.
            if (_refreshCounter <= 0)
            {
                _itemStatisticsInfo1.text = DateTimeUtil.getSecondToFormatTime(_view._time, str);
                _refreshCounter = 4;
            }

            _refreshCounter--;
        }



        public void destroyObj()
        {

        }

        public void destroyEvent()
        {

        }
    }

}
