/*
 * Knockback buff lasting 1.4 seconds. enable turns off the car's physics, pushes the car away from
 * _centerPos with an extra speed capped at 20, picks a roll animation from the push direction
 * relative to the car body, and starts EVENT_ATTACK with this id. Each loop frame caps the car's
 * speed at a target that starts at 20 and drops by 5 per second. When time runs out or the car no
 * longer holds the buff, disable restores physics, plays "Idle", resumes movement, ends the attack
 * event and removes the buff.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// Pause buff, whenever car get this buff, it will apply a speed in opposite direction.
    /// </summary>
    public class BuffPause : BuffBase
    {
        private CarMoveBase _move;

        private Vector3 _centerPos;

        private float _target_speed = 20f;

        public BuffPause()
        {
            _id = BUFF_PAUSE;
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
                        // For example, speed 30 against a target of 18 adds -12, bringing the car
                        // down to 18 this frame.
                        _move.addSpeedImmediate(_target_speed - speed);
                    }
                    _target_speed -= dt * 5f;
                    // The hasBuff check lets removal by other code end the knockback and restore
                    // physics.
                    if (_during <= 0f || !_car.hasBuff(this))
                    {

                        disable();
                    }
                }
            }
        }

        /// <summary>
        /// Must be set before attaching, because setCar runs enable, which reads _centerPos
        /// immediately.
        /// </summary>
        public void setCenterPos(Vector3 centerPos)
        {
            _centerPos = centerPos;
        }

        protected override void enable()
        {
            // Reset here so that each attach starts from the same cap, whatever the field held
            // before.
            _target_speed = 20f;
            _car.setNoPhysicsEnable(true);
            _move = _car.getMoveComp();
            Vector3 pauseSpeed;

            float x, z;

            // The push grows with distance from the center and is capped: 1 away gives 10, and 3
            // away gives 30, capped to 20.
            pauseSpeed = (_car.getBody().position - _centerPos).normalized * Mathf.Min((_car.getBody().position - _centerPos).magnitude * 10f, 20f);


            // x and z are the cosines between the push and the car's right and forward axes, each
            // in -1 to 1. A push straight to the car's right gives x = 1 and z = 0, which picks
            // "roll_right".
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

            // Tagged with _id so that onExit in disable closes the same attack event.
            _car.onStart(Event.EVENT_ATTACK, _id);
        }

        public override void disable()
        {
            // Restores the physics turned off in enable before the movement is resumed.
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
