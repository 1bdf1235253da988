/*
 * Gives NPC cars fixed turning circles. The shared radius update still sets the turn slowdown, and
 * then the radius is replaced with 25 while drifting or 35 otherwise.
 */
using UnityEngine;


namespace Race
{
    public class CarMoveNPC : CarMoveNormal
    {
        public CarMoveNPC(Transform o, CarBase car)
            : base(o, car)
        {

        }

        protected override void radiusUpdate(float dt)
        {
            base.radiusUpdate(dt);
            if (_last_move_dir == _move_dir && _last_move_dir != 0)
            {
                _t += _begin_drift ? dt * 1.0f : dt;
            }
            else
            {
                this._t = 0;
                this._radius = 100f;
            }
            float minRadius = _car.getCarInfo().minTurnRadius(_cur_speed, _constOpa6, _constOpa1600);
            if (_begin_drift)
            {
                
                // moveForward rotates by distance over radius, so the smaller drift radius gives
                // the tighter turn.
                _radius = 25f;
                
            }
            else
            { 
                _radius = 35f;
            }
        }

    }
}
