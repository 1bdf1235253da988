/*
 * Decides when a computer racer uses item 11. On start it draws a random delay between the AI
 * data's minimum and maximum times, and it moves from check straight to prepare. It uses the item
 * once the delay reaches zero or falls below it.
 */
using UnityEngine;

namespace Race
{
    public class AccProtectItemAI : ItemBehaviour
    {
        private float _timer;

        private ItemAccProtectAIData _data;

        public override void initAIData(AIData data)
        {
            _data = (ItemAccProtectAIData)data;
            _itemId = 11;
        }

        protected override void start(float dt)
        {
            base.start(dt);
            _timer = Random.Range(_data._minTime, _data._maxTime);
        }

        protected override void check(float dt)
        {
            base.check(dt);
            changePrepare();
        }

        protected override void prepare(float dt)
        {
            base.prepare(dt);
            // The timer is counted down only while it is positive, and use is retried each frame
            // once it reaches zero or below until the car accepts the item.
            if (_timer > 0.0)
            {
                _timer -= dt;
            }
            if (_timer <= 0.0)
            {
                use();
            }
        }
    }
}
