/*
 * Times the use of item 5 by rank. When the car is not leading, it draws a random has-car delay
 * and goes straight to prepare, skipping check. When it leads, a fixed delay counts down in check
 * until it expires or the car loses first place, which draws a later-range delay. Prepare uses the
 * item once the delay is below zero.
 */
using UnityEngine;

namespace Race
{
    public class ImprisonItemAI : ItemBehaviour
    {
        private float _timer;

        private ItemImprisonAIData _data;

        public override void initAIData(AIData data)
        {
            _data = (ItemImprisonAIData)data;
            _itemId = 5;
        }

        protected override void start(float dt)
        {
            base.start(dt);
            if (_car.getRank() != 1)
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
                // Zeroing the expired timer means prepare uses the item on its next tick, once
                // that frame's dt takes the timer below zero.
                _timer = 0f;
                changePrepare();
            }
            else if (_car.getRank() != 1)
            {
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
