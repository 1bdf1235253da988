/*
 * Fills one recent-race row from a LadderRecord: index, track name, rank, grade, finish time, car
 * name and date, with a background that alternates by listId. The finish time is formatted by
 * DateTimeUtil using the row's own StringBuilder. The car name comes from scanning the mount DAO's
 * car list for a matching _mountID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace Race
{
    public class PopRecentRecordItem : ScrollViewItem<PopRecentRecordScroll, LadderRecord, PopRecentRecordItem>
    {
        public Text _index;
        public Text _roadName;
        public Text _rankNum;
        public Text _achieveNum;
        public Text _scoreNum;
        public Text _carName;
        public Text _timeNum;
        Transform _bg;
        /// <summary>
        /// Buffer kept per row and passed to the time formatter on each SetInfor.
        /// </summary>
        StringBuilder str = new StringBuilder();
        public PopRecentRecordItem(PopRecentRecordScroll currentView, ScrollViewBase<PopRecentRecordScroll, LadderRecord, PopRecentRecordItem> ScrollViewBase, string path)
            : base(currentView, ScrollViewBase, path)
        {
            _index = obj.transform.Find("Index").GetComponent<Text>();
            _roadName = obj.transform.Find("RoadName").GetComponent<Text>();
            _rankNum = obj.transform.Find("RankNum").GetComponent<Text>();
            _achieveNum = obj.transform.Find("AchieveNum").GetComponent<Text>();
            _scoreNum = obj.transform.Find("ScoreNum").GetComponent<Text>();
            _carName = obj.transform.Find("CarName").GetComponent<Text>();
            _timeNum = obj.transform.Find("TimeNum").GetComponent<Text>();
            _bg = obj.transform.Find("BG");
        }

        protected override void SetInfor()
        {
            base.SetInfor();
            _index.text = (listId + 1).ToString();
            _roadName.text = currentInfor._trackName;
            _rankNum.text = currentInfor._rank.ToString();
            _achieveNum.text = currentInfor._getGrade.ToString();
            // A time of 0 or less shows the fixed text instead of a formatted time.
            _scoreNum.text = (currentInfor._time > 0) ? DateTimeUtil.getSecondToFormatTime(currentInfor._time, str) : "未完成";

            MountData _mountData = null;
            // The scan has no break, so if several cars share the _mountID, the last match wins.
            for (int i = 0; i < Singleton<DaoManager>.Instance._mountDao._cars.Count;i++)
            {
                if (Singleton<DaoManager>.Instance._mountDao._cars[i]._mountID==currentInfor._carId)
                {
                    _mountData=Singleton<DaoManager>.Instance._mountDao._cars[i];
                }
            }
            // With no match the car name is cleared, so a reused row shows no name.
            if (_mountData!=null)
            {
                _carName.text = _mountData._text;
            }
            else
            {
                _carName.text = string.Empty;
            }
            _timeNum.text = currentInfor._date;
            // Even listIds hide the background and odd ones show it.
            if (listId % 2 == 0)
            {
                _bg.gameObject.SetActive(false);
            }
            else
            {
                _bg.gameObject.SetActive(true);
            }
        }
    }
}
