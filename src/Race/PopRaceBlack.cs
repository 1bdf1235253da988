/*
 * Drives a black full-screen overlay whose alpha follows the race start countdown. It is pushed by
 * the PopRaceBlockTime notification and closes itself once the time passes -1. The handler is
 * registered in init and removed in unrefEvent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    /// <summary>
    /// 倒计时黑屏渐变遮罩
    /// </summary>
    public class PopRaceBlack : PopUpBaseView
    {
        public Image _block;
        public float _bili = 0.66f;
        public float _block_time = 0.5f;

        public PopRaceBlack()
        {
        }
        public override void init()
        {
            bindTarget("UI/Prefab/RaceScene/PopRaceBlock");
            _block = _viewObj.GetComponent<Image>();

            NotificationCenter.getInstance().regNotify((int)NotificationCenter.Enum.PopRaceBlockTime, countDown);
        }

        public bool countDown(int eventId, object o)
        {
            // Example with _block_time 0.5: at time 2.75, i is 2 and the fraction 0.75 exceeds
            // 0.5, so alpha is (0.75-0.5)/0.5 = 0.5. At 2.25 the second branch gives 1-0.25/0.5 =
            // 0.5. At exactly 2.5, and at any time outside 1 to 4, alpha stays 0. When i is 1, the
            // second branch is skipped, so alpha is 0 for 1.0 to 1.5.
            float time = (float)o;

            int i = Mathf.FloorToInt(time);


            float b = 0.0f;
            if (i == 3 || i == 2 || i == 1)
            {
                if (time - i > 1.0f - _block_time)//渐出
                {
                    b = (time - i - (1.0f - _block_time)) / _block_time;
                }
                else if (time - i < _block_time && i != 1) {//渐进
                    b = 1- (time - i) / _block_time;
                }

            }
            // The alpha is set on every notification, so a time outside the countdown clears the
            // overlay.
            _block.color = new Color(0, 0, 0, b);
            if (time < -1)
            {
                close();
            }
            return false;
        }

        public override void unrefEvent()
        {
            base.unrefEvent();
            NotificationCenter.getInstance().unregNotify((int)NotificationCenter.Enum.PopRaceBlockTime, countDown);
        }
    }
}
