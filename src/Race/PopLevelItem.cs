/*
 * Fills one row of the ladder level table from a LadderRuleData: an icon sprite, a tier name taken
 * from the first sub-entry, and three score-range slots named Num1 to Num3. SetInfor overrides the
 * base item's hook and reads obj, listId and currentInfor from the base. It sets each slot's text,
 * stars and background on every call. Row backgrounds alternate by listId, and each slot's own
 * background alternates by listId plus slot index, which gives a checkerboard.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Race
{
    public class PopLevelItem : ScrollViewItem<PopLevelScroll, LadderRuleData, PopLevelItem>
    {
        /// <summary>
        /// Row background, looked up once in the constructor and switched per row in SetInfor.
        /// </summary>
        private Transform _bg;
        public PopLevelItem(PopLevelScroll currentView, ScrollViewBase<PopLevelScroll, LadderRuleData, PopLevelItem> ScrollViewBase, string path)
            : base(currentView, ScrollViewBase, path)
        {
            _bg = obj.transform.Find("BG");
        }

        protected override void SetInfor()
        {
            base.SetInfor();
            Image tex = obj.transform.Find("IconImg").GetComponent<Image>();
            // The sprite path is a fixed folder plus the rule's _tex value.
            tex.sprite = PrefabPool.Instance.getPrefab<Sprite>("UI/Texture/MainScene/Ladder/" + this.currentInfor._tex); ;
            Text text = obj.transform.Find("Name").GetComponent<Text>();
            // Reads _smallMap[0] before the count checks below, so an empty _smallMap throws here.
            text.text = currentInfor._smallMap[0]._des;

            // Even listIds hide the background and odd ones show it: row 0 is plain, row 1 shaded.
            if (listId %2==0)
            {
                _bg.gameObject.SetActive(false);
            }
            else
            {
                _bg.gameObject.SetActive(true);
            }

            // Three sub-entries fill all three slots with "min — max" ranges. Only counts of 3 and
            // 1 are handled; any other count leaves the slots as they were.
            if (currentInfor._smallMap.Count == 3)
            {
                for (int i = 0; i < currentInfor._smallMap.Count; i++)
                {
                    Text scorePoint = obj.transform.Find("Num" + (i + 1) + "/Intergral").GetComponent<Text>();
                    scorePoint.text = Convert.ToString(currentInfor._smallMap[i]._min) + " — " + Convert.ToString(currentInfor._smallMap[i]._max);
                    obj.transform.Find("Num" + (i + 1) + "/Star").gameObject.SetActive(true);
                    // The middle slot shows star child 2 and hides 4. The one-entry branch does
                    // the opposite, so both branches must set both children.
                    if (i == 1)
                    {
                        obj.transform.Find("Num2/Star/2").gameObject.SetActive(true);
                        obj.transform.Find("Num2/Star/4").gameObject.SetActive(false);
                    }
                    Transform singleBg = obj.transform.Find("Num" + (i + 1) + "/BG");
                    // Slot backgrounds alternate by listId + i. For example, listId 1 shows only
                    // Num2's background (1+1=2), while listId 0 shows Num1's and Num3's.
                    if ((listId + i) % 2 == 0)
                    {
                        singleBg.gameObject.SetActive(true);
                    }
                    else
                    {
                        singleBg.gameObject.SetActive(false);
                    }
                }
            }
            else if (currentInfor._smallMap.Count == 1)
            {
                // A single sub-entry appears only in the middle slot as "min+". The outer slots
                // get empty text and hidden stars.
                for (int i = 0; i < 3; i++)
                {
                    Text scorePoint = obj.transform.Find("Num" + (i + 1) + "/Intergral").GetComponent<Text>();
                    GameObject star = obj.transform.Find("Num" + (i + 1) + "/Star").gameObject;
                    if (i == 1)
                    {
                        scorePoint.text = Convert.ToString(currentInfor._smallMap[0]._min) + "+";
                        obj.transform.Find("Num2/Star/2").gameObject.SetActive(false);
                        obj.transform.Find("Num2/Star/4").gameObject.SetActive(true);
                    }
                    else
                    {
                        scorePoint.text = string.Empty;
                        star.SetActive(false);
                    }
                    Transform singleBg = obj.transform.Find("Num" + (i + 1) + "/BG");
                    if ((listId + i) % 2 == 0)
                    {
                        singleBg.gameObject.SetActive(true);
                    }
                    else
                    {
                        singleBg.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
