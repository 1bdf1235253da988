/*
 * Shows a popup marquee that announces ladder events waiting in the ladder protocol business
 * object's shared queue: promotions, logins and car purchases. onUpdate takes one entry from that
 * queue at a time, with at least eight seconds between entries. Each dequeue builds a rich-text
 * line with coloured name, grade or car fields and replays the Marquee animation from its start.
 * hide pauses the draining and show resumes it. MarqueeData carries one queued entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopMarquee : PopUpBaseView
    {
        public const string YELLOW = "<color=#ffba00>{0}</color>";
        public const string BLUE = "<color=#00b4ff>{0}</color>";
        public const string GREEN = "<color=#89f300>{0}</color>";

        /// <summary>
        /// Minimum number of seconds between two marquee messages.
        /// </summary>
        const float _cd = 8;
        Animator _ani;

        Text _info;
        /// <summary>
        /// Starts at the cooldown so the first queued message shows on the first update instead of
        /// after eight seconds.
        /// </summary>
        float _timer = _cd;
        /// <summary>
        /// Cleared by hide and set by show; while false the timer stops and the queue is left
        /// untouched.
        /// </summary>
        bool _isCanContinue = true;
        public PopMarquee()
        {

        }
        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/MainScene/Marquee/Marquee");
            _ani = _viewObj.GetComponent<Animator>();
            _info = _viewObj.Find("BG/Text").GetComponent<Text>();
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (!_isCanContinue)
            {
                return;
            }
            // The timer only grows while it is below the cooldown, then stays at or past it until
            // a dequeue resets it to zero. Example: with an empty queue the timer sits at or just
            // over 8, so a message that arrives later shows at once.
            if (_timer < _cd)
            {
                _timer += Time.deltaTime;
            }
            if (Singleton<BusinessManager>.Instance._ladderProtocalBiz._marqueeQueue.Count != 0)
            {
                if (_timer >= _cd)
                {
                    dequeue();
                    _timer = 0;
                }
            }
        }

        void dequeue()
        {
            MarqueeData marqueeData = Singleton<BusinessManager>.Instance._ladderProtocalBiz._marqueeQueue.Dequeue();
            string info = string.Empty;
            // A type outside these three cases leaves info empty, so the label is cleared while
            // the animation still replays.
            switch (marqueeData._marqueeType)
            {
                case MarqueeType.RISE:
                    {
                        info = string.Format(BLUE, marqueeData._playerName) + "成功晋级" + string.Format(YELLOW, Singleton<BusinessManager>.Instance._ladderBiz.getGradeDes(marqueeData._grade));
                    }
                    break;
                case MarqueeType.LOGIN:
                    {
                        info = string.Format(YELLOW, Singleton<BusinessManager>.Instance._ladderBiz.getGradeDes(marqueeData._grade)) + string.Format(BLUE, marqueeData._playerName) + "玩家登录";
                    }
                    break;
                case MarqueeType.BUY:
                    {
                        // The car id is narrowed to short for the mount business name lookup.
                        info = "玩家" + string.Format(BLUE, marqueeData._playerName) + "购买获得" + string.Format(GREEN, Singleton<BusinessManager>.Instance._mountBiz.getCarName((short)marqueeData._carId));
                    }
                    break;
            }
            _info.text = info;
            // Playing from normalized time 0 on layer 0 restarts the clip even if it is still
            // running.
            this._ani.Play("Marquee", 0, 0);
        }

        public override void hide()
        {
            _isCanContinue = false;
            base.hide();
        }

        public override void show()
        {
            _isCanContinue = true;
            base.show();
        }
    }

    public class MarqueeData
    {
        public MarqueeType _marqueeType;
        public string _playerName;
        public int _carId;
        public int _grade;

        /// <summary>
        /// id is stored as the car id for BUY and as the grade for RISE and LOGIN; for any other
        /// type both stay 0.
        /// </summary>
        public MarqueeData(MarqueeType marqueeType, string playerName, int id)
        {
            this._marqueeType = marqueeType;
            this._playerName = playerName;
            if (_marqueeType == MarqueeType.BUY)
            {
                this._carId = id;
            }
            else if (_marqueeType == MarqueeType.RISE)
            {
                _grade = id;
            }
            else if (_marqueeType == MarqueeType.LOGIN)
            {
                _grade = id;
            }
        }
    }

}
