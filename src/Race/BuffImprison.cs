using UnityEngine;

namespace Race
{
    /// <summary>
    /// Prison buff, while the car wears it the imprison state is played and the car's speed
    /// is held at zero. When time is over, the state is stopped and the buff is removed.
    /// </summary>
    public class BuffImprison:BuffBase
    {
        private Vector3 _centerPos;

        private CarMoveBase _move;

        private bool _isFirst;

        public BuffImprison()
        {
            _id = BUFF_IMPRISON;
            _during = 2f;
        }

        /// <summary>
        /// Speed is set back to zero every frame, so other boosts cannot move the car while
        /// imprisoned.
        /// </summary>
        public override void loop(float dt)
        {
            base.loop(dt);
            if (_car != null)
            {
                if (_during > 0f)
                {
                    _during -= dt;
                    if (!_isFirst)
                    {
                       
                        _isFirst = true;
                    }
                    _move.addSpeedImmediate(-_move.getSpeed());
                    if (_during <= 0f || !_car.hasBuff(GetMask(_id)))
                    {
                        disable();
                    }
                }
            }
        }

        /// <summary>
        /// _move is stored here because loop uses it every frame.
        /// </summary>
        protected override void enable()
        {
            _car.playState((int)EffectType.Imprison, true);
            _move = _car.getMoveComp();
            _move.addSpeedImmediate(-_move.getSpeed());
        }

        public void SetCenterPos(Vector3 centerPos)
        {
            _centerPos = centerPos;
        }

        public override void disable()
        {
            _car.playState((int)EffectType.Imprison, false);
            remFromCar();
        }
    }
}
