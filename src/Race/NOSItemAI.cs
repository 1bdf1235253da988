/*
 * Uses item 2 almost at once: start moves to check, check moves to prepare on the next tick, and
 * prepare calls use every tick until the car accepts the item.
 */
using UnityEngine;

namespace Race
{
    public class NOSItemAI : ItemBehaviour
    {
        private float _timer;

        private ItemNosAIData data;

        public override void initAIData(AIData data)
        {
            this.data = (ItemNosAIData)data;
            _itemId = 2;
        }

        protected override void start(float dt)
        {
            base.start(dt);
            _timer = Random.Range(data._minTime, data._maxTime);
        }

        protected override void check(float dt)
        {
            base.check(dt);
            changePrepare();
        }

        protected override void prepare(float dt)
        {
            base.prepare(dt);
            use();
        }
    }
}
