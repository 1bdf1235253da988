/*
 * Times the use of item 8 by distance to the nearest car ahead. If a car ahead is within the
 * maximum distance, a random has-car delay is drawn and it goes straight to prepare; otherwise a
 * fixed delay is used. In check, the delay running out moves the behaviour to prepare. A car
 * coming into range also moves it to prepare, with a delay redrawn from the later range. Prepare
 * uses the item once the delay is below zero.
 */
using UnityEngine;

namespace Race
{
    public class IceRoadItemAI : ItemBehaviour
    {
        private float _timer;

        private ItemIceAIData _data;

        public override void initAIData(AIData data)
        {
            _data = (ItemIceAIData)data;
            _itemId = 8;
        }

        protected override void start(float dt)
        {
            base.start(dt);
            // getMinForward returns _maxDistance when no car is nearer, so this holds only when a
            // car ahead is within range.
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
                changePrepare();
            }
            else if (getMinForward() < _maxDistance)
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
