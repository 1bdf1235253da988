/*
 * Moves the view's 3D root each frame by a speed-scaled random jitter plus two short Z pulses.
 * update runs shake, zoomIn, zoomOut and updateUIPosition in that order, so the position step
 * always uses offsets computed in the same frame. shake picks fresh X, Y and Z offsets once
 * randomTimer runs out. The zoom methods turn a timer started by setZoomIn or setZoomOut into a Z
 * offset that ramps out and back. updateUIPosition eases _root toward the sum of all offsets.
 */
using UnityEngine;
namespace Race
{
    public class FirRacingShake : IFirRacingItem
    {
        /// <summary>
        /// Peak jitter per axis at a car speed of 200; the offsets scale linearly with speed.
        /// </summary>
        private float _ShakeX = 30;
        private float _shakeY = 30;
        private float _shakeZ = 20;
        private float randomCD = 0.1f;

        private const float _shakeSizeY = 2f;
        private const float _shakeRateY = 1000f;

        private const float _shakeSizeX = 2.5f;
        private const float _shakeRateX = 1500f;

        private const float _shakeSizeZ = 0.0f;
        private const float _shakeRateZ = 500f;

        private FirRacingViewBase _view;

        private Transform _root;
        private Transform _shake;
        /// <summary>
        /// Starts at 0, which is not below zero, so the first frame only counts down and the first
        /// offsets appear once the timer goes negative.
        /// </summary>
        private float randomTimer;
        private float _zoomInCd = 0.3f;
        private float _zoomInTimer;
        private float _zoomInResetTime = 0.2f;
        private float _zoomInDistance = -200f;

        private float _zoomOutCd = 0.3f;
        private float _zoomOutTimer;
        private float _zoomOutResetTime = 0.2f;
        private float _zoomOutDistance = 200f;

        private float _shakeSize_x;
        private float _shakeSize_y;
        private float _shakeSize_z;

        private float _zoom_in;
        private float _zoom_out;

        private Vector3 _last_vector;


        public FirRacingShake()
        {
        }

        public void init(FirRacingViewBase view)
        {
            _view = view;
            _root = view._transform3D;
            _shake = view._shake;


        }

        public void initName(System.Collections.Generic.List<string> nameList)
        {

        }

        public void update(float dt)
        {
            shake(dt);
            zoomIn(dt);
            zoomOut(dt);
            updateUIPosition(dt);
        }

        public void destroyEvent()
        {

        }

        public void shake(float dt)
        {
            if (randomTimer < 0)
            {
                randomTimer = randomCD;

                System.Random random = new System.Random();
                // NextDouble returns a value in [0,1), so each factor lies in [-1,1). At speed
                // 100, X lands in [-15,15), and at speed 200 in [-30,30). The values then hold
                // until the timer runs out again.
                _shakeSize_x = (float)(random.NextDouble() - 0.5) * 2 * _ShakeX * _view._carSpeed / 200;
                _shakeSize_y = (float)(random.NextDouble() - 0.5) * 2 * _shakeY * _view._carSpeed / 200;
                _shakeSize_z = (float)(random.NextDouble() - 0.5) * 2 * _shakeZ * _view._carSpeed / 200;
            }
            else
            {
                randomTimer = randomTimer - dt;
            }
        }


        /// <summary>
        /// Restarts the pulse even if one is already running. Trace with dt 0.05: timer 0.25 gives
        /// t 0.5 and -100, 0.2 gives the full -200, 0.1 gives -100, and 0 gives 0.
        /// </summary>
        public void setZoomIn()
        {
            _zoomInTimer = _zoomInCd;
        }
        void zoomIn(float dt)
        {
            if (_zoomInTimer > 0)
            {
                _zoomInTimer = _zoomInTimer - dt;

                if (_zoomInTimer > _zoomInResetTime) //ready
                {
                    _zoom_in = Mathf.Lerp(0, _zoomInDistance, 1 - ((_zoomInTimer - _zoomInResetTime) / (_zoomInCd - _zoomInResetTime)));
                }
                else //reset 
                {
                    // A timer that overshoots below zero gives t above 1, which Mathf.Lerp clamps,
                    // so the offset ends at exactly 0.
                    _zoom_in = Mathf.Lerp(_zoomInDistance, 0, 1 - (_zoomInTimer) / (_zoomInResetTime));
                }
            }
            else
            {
                _zoom_in = 0;
            }
        }

        void setZoomOut()
        {
            _zoomOutTimer = _zoomOutCd;
        }
        void zoomOut(float dt)
        {
            if (_zoomOutTimer > 0)
            {
                _zoomOutTimer = _zoomOutTimer - dt;

                if (_zoomOutTimer > _zoomOutResetTime) //ready
                {
                    // Same ramp as zoomIn, but toward +200, pushing the root the other way on Z.
                    _zoom_out = Mathf.Lerp(0, _zoomOutDistance, 1 - ((_zoomOutTimer - _zoomOutResetTime) / (_zoomOutCd - _zoomOutResetTime)));
                }
                else //reset 
                {
                    _zoom_out = Mathf.Lerp(_zoomOutDistance, 0, 1 - (_zoomOutTimer) / (_zoomOutResetTime));
                }
            }
            else
            {
                _zoom_out = 0;
            }
        }

        void updateUIPosition(float dt)
        {
            // Lerps from the stored _last_vector instead of reading the transform, covering 5% of
            // the remaining gap per frame whatever dt is. Any other write to _root.localPosition
            // is overwritten on the next frame.
            _root.localPosition = Vector3.Lerp(_last_vector, new Vector3(_shakeSize_x, _shakeSize_y, _zoom_out + _zoom_in + _shakeSize_z), 0.05f);
            _last_vector = _root.localPosition;
        }

        public void destroyObj()
        {
        }
    }
}
