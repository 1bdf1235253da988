/*
 * Three-second buff with no effect of its own on enable. loop counts _during down and removes the
 * buff from the car when the count reaches zero.
 */
using UnityEngine;

namespace Race
{
    public class BuffDisturb : BuffBase
    {
        public BuffDisturb()
        {
            _id = BUFF_DISTURB;
            _during = 3f;
        }
        public override void loop(float dt)
        {
            base.loop(dt);
            if (null != _car)
            {
                // If _during is zero or below here, the buff stays until something else removes
                // it.
                if (_during > 0f)
                {
                    _during -= dt;
                    if (_during <= 0f)
                    {
                        disable();
                    }
                }
            }
        }

        protected override void enable()
        {
        }

        public override void disable()
        {
            remFromCar();
        }
    }
}
