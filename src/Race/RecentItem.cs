/*
 * One row of the recent ladder-record list, taken from the prefab pool and filled by setInfo from
 * a LadderRecord.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class RecentItem
    {
        public Text _index;
        public Text _roadName;
        public Text _rankNum;
        public Text _achieveNum;
        public Text _scoreNum;
        public Text _carName;
        public Text _timeNum;

        private RectTransform _item;

        private Transform _bg;

        public RecentItem()
        {
            // Each RecentItem owns one instance from PrefabPool and keeps references to its child
            // Text fields and background.
            _item = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Ladder/RecentItem").GetComponent<RectTransform>();
            _index = _item.Find("Index").GetComponent<Text>();
            _roadName = _item.Find("RoadName").GetComponent<Text>();
            _rankNum = _item.Find("RankNum").GetComponent<Text>();
            _achieveNum = _item.Find("AchieveNum").GetComponent<Text>();
            _scoreNum = _item.Find("ScoreNum").GetComponent<Text>();
            _carName = _item.Find("CarName").GetComponent<Text>();
            _timeNum = _item.Find("TimeNum").GetComponent<Text>();
            _bg = _item.Find("BG");
        }

        public void setParent(Transform parent)
        {
            UIHelper.setParent(_item, parent);
        }

        /// <summary>
        /// Writes the row number and the record's fields as text; the car column shows the text of
        /// the mount whose id equals the record's car id.
        /// </summary>
        public void setInfo(int index, LadderRecord ladderRecord)
        {
            _index.text = index.ToString();
            _roadName.text = ladderRecord._trackName;
            _rankNum.text = ladderRecord._rank.ToString();
            _achieveNum.text = ladderRecord._getGrade.ToString();
            _scoreNum.text = ladderRecord._time.ToString();
            MountData car = null;
            // A linear search with no break, so if ids repeat the last match wins. If nothing
            // matches, the car name is cleared.
            for (int i = 0; i < Singleton<DaoManager>.Instance._mountDao._cars.Count; i++)
            {
				if (Singleton<DaoManager>.Instance._mountDao._cars[i]._mountID==ladderRecord._carId)
				{
                   car = Singleton<DaoManager>.Instance._mountDao._cars[i];
				}
            }
            if (car != null)
            {
                _carName.text = car._text;
            }
            else
            {
                _carName.text = string.Empty;
            }
            _timeNum.text = ladderRecord._date;

            // Odd rows show the BG stripe and even rows hide it; for example, rows 1, 2 and 3
            // show, hide, show.
            if (index % 2 == 0)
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
