/*
 * One row of the ladder reward table: a rank number with an alternating background, and a text
 * that lists the reward props.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class RewardItem
    {
        RectTransform _trans;
        Text _rank;
        Text _award;
        Transform _bg;
        public RewardItem()
        {
            _trans = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Ladder/AwardItem").GetComponent<RectTransform>();
            _rank = _trans.Find("Rank").GetComponent<Text>();
            _award = _trans.Find("Award").GetComponent<Text>();
            _bg = _trans.Find("BG");
        }

        public void setRank(int num)
        {
            _rank.text = num.ToString();

            // Odd ranks show the BG stripe and even ranks hide it, so consecutive rows alternate.
            if (num % 2 == 0)
            {
                _bg.gameObject.SetActive(false);
            }
            else
            {
                _bg.gameObject.SetActive(true);
            }
        }

        public void setParent(Transform parent)
        {
            UIHelper.setParent(_trans, parent);
        }

        public void setInfo(Dictionary<UserConstant.PropType, int> info)
        {
            // Cleared first so a reused row does not append to old text; an empty dictionary
            // leaves it empty.
            _award.text = string.Empty;
            foreach (KeyValuePair<UserConstant.PropType, int> item in info)
            {
                // Each entry adds the enum member's name, a comma, the count and a semicolon; for
                // example, an entry with value 100 gives Name,100; where Name is that member's
                // name.
                _award.text += item.Key + "," + item.Value + ";";
            }
        }
    }
}
