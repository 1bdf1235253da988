/*
 * Short impact buff lasting 0.7 seconds. enable pushes the car away from _centerPos with an extra
 * speed capped at 10, plays "rotate_left", and sets a target speed of half the current speed. Each
 * loop frame clamps the car's speed down to that target and lowers the target by 5 per second. At
 * the end, disable resumes the move component and removes the buff.
 */
using UnityEngine;

namespace Race
{
    public class BuffNormalImpact:BuffBase
    {
        private CarMoveBase _move;

        private Vector3 _centerPos;

        private float _target_speed = 20f;

        public BuffNormalImpact()
        {
            _id = BUFF_NORMALIMPACT;
            _during = 0.7f;
        }

        public override void loop(float dt)
        {
            base.loop(dt);
            if (_car != null)
            {
                if (_during > 0f)
                {
                    _during -= dt;                 
                    float speed = _move.getSpeed();
                    if (speed > _target_speed)
                    {
                       _move.addSpeedImmediate(_target_speed - speed);
                    }
                    // For example, a target of 20 with dt 0.1 becomes 19.5. The clamp only ever
                    // lowers speed; it never raises it.
                    _target_speed -= dt * 5f;  
                    if (_during <= 0f)
                    {
                        disable();
                    }
                }
            }
        }

        /// <summary>
        /// Must be called before the buff is attached, because setCar runs enable, which reads
        /// _centerPos right away.
        /// </summary>
        public void setCenterPos(Vector3 centerPos)
        {
            _centerPos = centerPos;
        }

        protected override void enable()
        {
            _move = _car.getMoveComp();
            // Replaces the initial 20 with half the speed at impact; for example, 40 gives a
            // target of 20.
            _target_speed = _move.getSpeed() * 0.5f;
            Vector3 v;
            // The push grows with distance and is capped: 0.5 away gives 5, and 2 away gives 20,
            // capped to 10. A car sitting on the center point gets a zero push, because Unity's
            // normalized returns a zero vector for near-zero vectors.
            v = (_car.getTarget().position - _centerPos).normalized * Mathf.Min((_car.getTarget().position - _centerPos).magnitude * 10f, 10f);
            _move.addExtSpeed(v);

            _car.playAnim("rotate_left");
        }

        public override void disable()
        {
            // Guarded so that a second disable call does not resume movement again.
            if (null != _move)
            {
                _move.resume();

                _move = null;
            }
            remFromCar();
        }
    }
}
