/*
 * Jump-board buff that starts a 2-second timer in enable and counts it down in loop. disable
 * removes the buff from the car and then zeroes the timer.
 */
using UnityEngine;

namespace Race
{
   public class BuffJumpBoard:BuffBase
    {
        public float _gravityRate;
        public BuffJumpBoard()
        {
            _id = BUFF_JUMP_BOARD;
        }

        public override void loop(float dt)
        {
            base.loop(dt);
            if (_car != null)
            {
                if (_during > 0f)
                {
                    _during -= dt;
                    if (_during <= 0f)
                    {
                    }
                }
            }
        }

        protected override void enable()
        {
            // Set here rather than in the constructor, so _during is 0 until the buff is attached
            // to a car.
            _during = 2f;
        }

        public override void disable()
        {
            remFromCar();
            _during = 0f;
        }

        public override void remFromCar()
        {
            base.remFromCar();
        }
    }
}
