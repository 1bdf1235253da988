/*
 * Times dropping item 7 by distance to the nearest car behind. A car behind within range draws a
 * random has-car delay; otherwise the fixed no-car delay is used. In check, either a car behind in
 * range or the delay expiring zeroes the timer and moves to prepare. There, the next tick's dt
 * drops the timer below zero and the item is used.
 */
using UnityEngine;

namespace Race
{
    public class LandmineItemAI : ItemBehaviour
    {
        private float _timer;

        private ItemLandmineAIData _data;

        public override void initAIData(AIData data)
        {
            _data = (ItemLandmineAIData)data;
            _itemId = 7;
        }

        protected override void start(float dt)
        {
            // Refreshes the car list from the controller each time the item starts, not only in
            // initCar.
            _carLs = _ctrl.getCars();
            base.start(dt);
            if (getMinBehind() < _maxDistance)
            {
                _timer = Random.Range(_data._hasCarMinTime, _data._hasCarMaxTime);
            }
            else
            {
                _timer = _data._dontHasCar;
            }
        }

        protected override void check(float dt)
        {
            base.check(dt);
            _timer -= dt;
            if (getMinBehind() < _maxDistance)
            {
                _timer = 0f;
                changePrepare();
            }
            if (_timer < 0.0)
            {
                _timer = 0f;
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
