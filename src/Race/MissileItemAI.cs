/*
 * Times firing item 3 by distance to the nearest car ahead. With a car ahead within range, it
 * draws a has-car delay and goes straight to prepare; otherwise it waits in check on a fixed
 * delay. In check, the delay running out sends it to prepare with a zero timer. A car that comes
 * into range first redraws the delay from the later range. Prepare fires once the timer goes below
 * zero.
 */
using UnityEngine;

namespace Race
{
    public class MissileItemAI : ItemBehaviour
    {
        private float _timer;

        private ItemMissileAIData _data;

        public override void initAIData(AIData data)
        {
            _data = (ItemMissileAIData)data;
            _itemId = 3;
        }

        protected override void start(float dt)
        {
            base.start(dt);
            if (getMinForward() < _maxDistance)
            {
                _timer = Random.Range(_data._hasCarMinTime, _data._hasCarMaxTime);
                changePrepare();
            }
            else
            {
                _timer = _data._dontHasCarTime;
            }
        }

        protected override void check(float dt)
        {
            base.check(dt);
            _timer -= dt;
            if (_timer < 0.0)
            {
                _timer = 0f;
                changePrepare();
            }
            else if (getMinForward() < _maxDistance)
            {
                // A car entering range during check replaces the remaining fixed delay with one
                // drawn from the later range.
                _timer = Random.Range(_data._laterHasCarMinTime, _data._laterHasCarMaxTime);
                changePrepare();
            }
        }

        protected override void prepare(float dt)
        {
            base.prepare(dt);
            _timer -= dt;
            if (_timer < 0.0)
            {
                use();
            }
        }
    }
}
