/*
 * Plays the race start countdown. init binds the animator-driven prefab and registers for
 * ZONE_CHANGED notifications, and each notification's payload, from 3 down to 0, picks the
 * animator state with the same name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class PopStartView : PopUpBaseView
    {
        public const float _CD = 0.5f;
        public float _timer;

        private Animator _ani;
        private int _tar = 3;

        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/RaceScene/Start/StartView");
            _ani = _viewObj.GetComponent<Animator>();

            NotificationCenter.getInstance().regNotify((int)ViewConstant.NotifyType.ZONE_CHANGED, func_notify);
        }

        private bool func_notify(int a, object o)
        {
            // The payload is cast straight to int. Values outside 0 to 3 are stored and reset
            // _timer, but play no state.
            _tar = (int)o;
            _timer = _CD;
            switch (_tar)
            {
                case 3:
                    _ani.Play(_tar.ToString(), 0, 0);
                    break;
                case 2:
                    _ani.Play(_tar.ToString(), 0, 0);
                    break;
                case 1:
                    _ani.Play(_tar.ToString(), 0, 0);
                    break;
                case 0:
                    _ani.Play(_tar.ToString(), 0, 0);
                    break;
            }

            return false;
        }

        public override void unrefEvent()
        {
            // Unregisters the same handler that init registered, so a closed view no longer
            // receives ZONE_CHANGED.
            NotificationCenter.getInstance().unregNotify((int)ViewConstant.NotifyType.ZONE_CHANGED, func_notify);
            base.unrefEvent();
        }
    }
}
