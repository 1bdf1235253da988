/*
 * Five-second buff that plays the car's "SJ_fanzhuan" animation on enable and replays it whenever
 * setDuring resets the timer. When loop counts _during down to zero, it plays "Idle" and removes
 * the buff.
 */
namespace Race
{
    public class BuffExplode : BuffBase
    {
        public BuffExplode()
        {
            _id = BUFF_EXPLODE;
            _during = 5f;
        }
        public override void loop(float dt)
        {
            base.loop(dt);
            if (null != _car)
            {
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
        public override void setDuring(float dt)
        {
            // Replaying before the timer is set means a re-hit restarts both the animation and the
            // time.
            _car.playAnim("SJ_fanzhuan");
            base.setDuring(dt);
        }
        protected override void enable()
        {
            _car.playAnim("SJ_fanzhuan");
        }

        public override void disable()
        {
            _car.playAnim("Idle");
            remFromCar();
        }
    }
}
