using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public static class UIPrintTool
    {
        /// <summary>
        /// Draws num right-aligned with digit sprites (digits[d] is digit d): the last digit goes
        /// to the last slot, and slots left of the number are hidden. Digits that do not fit are
        /// dropped from the left.
        /// </summary>
        public static void PrintFromRight(int num, List<Image> slots, List<Sprite> digits)
        {
            string text = Mathf.Abs(num).ToString();
            for (int i = 0; i < slots.Count; i++)
            {
                int d = text.Length - slots.Count + i;
                bool show = d >= 0;
                if (show)
                {
                    slots[i].sprite = digits[text[d] - '0'];
                }
                slots[i].gameObject.SetActive(show);
            }
        }
    }
}
