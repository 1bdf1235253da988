/*
 * Drives the view's _shake transform from speed, NOS and steering. init registers nosCallBack for
 * notifications 5, 7 and 106, and destroyEvent must unregister the same three. Each update first
 * records how long the car has steered one way. It then eases the Z position toward a speed-based
 * target that is pulled back while NOS is active. Last, it eases the Y rotation toward a lean that
 * grows with that steering time.
 */
using UnityEngine;


namespace Race
{
    public class FirRacingView3DEffect : IFirRacingItem
    {
        FirRacingViewBase _view;
        private float _vecZ = -120;
        private float _targetZ = -120;
        private Transform _transform;
        private float _cd = 2;
        private float _max = 5f;
        private float _leftTime;
        private float _rightTime;
        private float _curY;
        private float _tarY;

        private bool _isNos;
        /// <summary>
        /// Counts overlapping NOS starts, so _isNos stays true until every start has a matching
        /// stop.
        /// </summary>
        private int _nosLvl; //喷的层级

        public FirRacingView3DEffect()
        {

        }

        public void init(FirRacingViewBase _view)
        {
            this._view = _view;
            _transform = _view._shake;

            NotificationCenter.getInstance().regNotify(5, nosCallBack);
            NotificationCenter.getInstance().regNotify(7, nosCallBack);
            NotificationCenter.getInstance().regNotify(106, nosCallBack);

        }
        bool nosCallBack(int a, object o)
        {
            // The payload must be a bool, or the unboxing cast throws. A stop with no prior start
            // leaves the counter at -1, and _isNos then only clears once the count is back at 0.
            if ((bool)o == true)
            {
                _isNos = true;
                _nosLvl++;
            }
            else
            {
                _nosLvl--;
                if (_nosLvl == 0)
                {
                    _isNos = false;
                }
            }

            return false;
        }


        bool pableCallBack(int a, object o)
        {
            if ((bool)o == true)
            {
                _isNos = true;
                _nosLvl++;
            }
            else
            {
                _nosLvl--;
                if (_nosLvl == 0)
                {
                    _isNos = false;
                }
            }

            return false;
        }


        public void update(float dt)
        {
            state(dt);
            move(dt);
            setRota(dt);
        }

        private void state(float dt)
        {
            if (_view._carDir == 1)
            {
                _rightTime += dt;
                _leftTime = 0;
            }
            else if (_view._carDir == -1)
            {
                _leftTime += dt;
                _rightTime = 0;
            }
            else
            {
                _rightTime = 0;
                _leftTime = 0;
            }
        }

        private void move(float dt)
        {
            // Mathf.Lerp clamps t, so the target runs from -120 at speed 0 to -90 at 250 and stays
            // there above it. At 125 it is -105, or -155 with NOS.
            _targetZ = Mathf.Lerp(-120, -90, (_view._carSpeed) / 250);

            if (_isNos)
            {
                _targetZ += -50;
            }
            // Closes dt*5 of the gap each frame, e.g. 10% at dt 0.02.
            _vecZ = Mathf.Lerp(_vecZ, _targetZ, dt * 5);
            _view._shake.localPosition = new Vector3(_view._shake.localPosition.x, _view._shake.localPosition.y, _vecZ);
        }

        private void setRota(float dt)
        {
            float f = 0f;
            if (_view._carDir == 1)
            {
                f = _rightTime;
            }
            else if (_view._carDir == -1)
            {
                f = _leftTime;
            }

            // Holding right for 1 s gives 1*5*0.5 = 2.5 degrees, and after 2 s it stays at 5. With
            // carDir 0 both f and the factor in front are 0, so the target is 0.
            _tarY = _view._carDir * _max * Mathf.Clamp(Mathf.Pow((f / _cd), 1), 0, 1);
            // LerpAngle covers 10% of the shortest angular gap per frame; the X and Z Euler angles
            // are carried over unchanged.
            _curY = Mathf.LerpAngle(_curY, _tarY, 0.1f);
            _view._shake.localRotation = Quaternion.Euler(_view._shake.localRotation.eulerAngles.x, _curY, _view._shake.localRotation.eulerAngles.z);


        }


        public void destroyEvent()
        {
            NotificationCenter.getInstance().unregNotify(5, nosCallBack);
            NotificationCenter.getInstance().unregNotify(7, nosCallBack);
            NotificationCenter.getInstance().unregNotify(106, nosCallBack);
        }

        public void destroyObj()
        {

        }
    }
}
