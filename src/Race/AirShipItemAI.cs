/*
 * Times the use of item 9 by race rank. When the car is not first, a random delay is drawn from
 * the has-car range and it goes straight to prepare; when it leads a fixed delay is used. During
 * check, the delay running out moves the behaviour to prepare. Losing first place also moves it to
 * prepare, with a delay redrawn from the later range. Prepare counts down and uses the item below
 * zero.
 */
using UnityEngine;

namespace Race
{
    public class AirShipItemAI : ItemBehaviour
    {
        private float _timer;

        private ItemAirshipAIData _data;

        public override void initAIData(AIData data)
        {
            _data = (ItemAirshipAIData)data;
            _itemId = 9;
        }

        protected override void start(float dt)
        {
            base.start(dt);
            // Rank 1 is the lead, so any other rank draws from the has-car range.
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
