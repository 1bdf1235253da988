/*
 * Knockback buff registered under the BUFF_PAUSE_2LVL id, lasting 1.4 seconds. enable turns off
 * the car's physics, pushes the car away from _centerPos with extra speed capped at 20, chooses a
 * roll animation from the push direction relative to the car body, and starts EVENT_ATTACK tagged
 * with this id. loop caps the car's speed at a target that starts at 20 and falls by 5 per second.
 * When time ends or the car loses the buff, disable restores physics, plays "Idle", resumes
 * movement, closes the attack event and removes the buff.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// Pause buff, whenever car get this buff, it will apply a speed in opposite direction.
    /// </summary>
    public class BuffPause2LVL : BuffBase
    {
        private CarMoveBase _move;

        private Vector3 _centerPos;

        private float _target_speed = 20f;

        public BuffPause2LVL()
        {
            _id = BUFF_PAUSE_2LVL;
            _during = 1.4f;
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
                        // For example, speed 25 against a target of 19 adds -6, so the car is held
                        // at the target. Slower cars are left alone.
                        _move.addSpeedImmediate(_target_speed - speed);
                    }
                    // The target falls by 5 per second; over the full 1.4 seconds, it drops from
                    // 20 to about 13.
                    _target_speed -= dt * 5f;
                    // The hasBuff check ends the knockback early if other code removed the buff,
                    // so physics is still restored.
                    if (_during <= 0f || !_car.hasBuff(this))
                    {

                        disable();
                    }
                }
            }
        }

        /// <summary>
        /// enable reads this as soon as setCar attaches the buff, so it has to be set first.
        /// </summary>
        public void setCenterPos(Vector3 centerPos)
        {
            _centerPos = centerPos;
        }

        protected override void enable()
        {
            _target_speed = 20f;
            _car.setNoPhysicsEnable(true);
            _move = _car.getMoveComp();
            Vector3 pauseSpeed;
            float x, z;

            // The push scales with distance and is capped at 20: 0.5 away gives 5, and 4 away
            // gives 40, capped to 20.
            pauseSpeed = (_car.getBody().position - _centerPos).normalized * Mathf.Min((_car.getBody().position - _centerPos).magnitude * 10f, 20f);


            // These dot products measure how much the push points along the car's right and
            // forward axes. A push mostly to the left, for example x = -0.9 and z = 0.2, picks
            // "roll_left".
            x = Vector3.Dot(pauseSpeed.normalized, _car.getBody().right);
            z = Vector3.Dot(pauseSpeed.normalized, _car.getBody().forward);

            if (Mathf.Abs(x) > Mathf.Abs(z))
            {
                if (x > 0)
                {
                    _car.playAnim("roll_right");
                }
                else
                {
                    _car.playAnim("roll_left");
                }
            }
            else
            {
                if (z > 0)
                {
                    _car.playAnim("roll_back");
                }
                else
                {
                    _car.playAnim("roll_back");
                }
            }

            _move.addExtSpeed(pauseSpeed);

            // The event carries BUFF_PAUSE_2LVL, so listeners see the level-two id rather than
            // BuffPause's.
            _car.onStart(Event.EVENT_ATTACK, _id);
        }

        public override void disable()
        {
            // Physics comes back on first, then movement is resumed and the event closed.
            _car.setNoPhysicsEnable(false);
            _car.playAnim("Idle");
            if (null != _move)
            {
                _move.resume();

                _move = null;
            }
            _car.onExit(Event.EVENT_ATTACK, _id);
            remFromCar();
        }
    }
}
