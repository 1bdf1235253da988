/*
 * Three-second level-two shield with the same start, hit and end animations as BuffProtect. When
 * it ends early on the player's car, it also sends a RACE_SHOW_CUT_IN view event. setDuring
 * ignores its argument and restores 3 seconds.
 */
namespace Race
{
    public class BuffProtect_2LVL : BuffBase
    {
        private AlphaSystem.AlphaAddition _alpha;

        public BuffProtect_2LVL()
        {
            _id = BUFF_PROTECT_2LVL;
            _during = 3f;
        }

        public override void loop(float dt)
        {
            base.loop(dt);
            if (null != _car)
            {
                if (_during > 0f)
                {
                    _during -= dt;

                    // Uses less than or equal to zero, so reaching exactly zero
                    // ends the shield on the same frame.
                    if (_during <= 0f || !_car.hasBuff(this))
                    {
                        disable();
                    }
                }
            }
        }

        protected override void enable()
        {
            // Plays only the start animation; the shield itself is the buff's presence on the car
            // for its duration.
            _car._art.play(8388608, "Ani_Effect_dun_kaishi");
        }

        public override void disable()
        {
            // Time left means the shield ended early, so the hit animation plays instead of the
            // end animation.
            if (_during > 0f)
            {
                _car._art.play(8388608, "Ani_Effect_dun_shouji");
                if (_car.isPlayer())
                {
                    ViewEvent evt = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, EventID.RACE_SHOW_CUT_IN);
                    evt._bundleData.PutObject((short)4);
                    EventCenter.Instance.send(evt);
                }
            }
            else
            {
                _car._art.play(8388608, "Ani_Effect_dun_jieshu");
            }
            remFromCar();
        }
        public override void setDuring(float dt)
        {
            // The argument is ignored; setDuring(0.5) still leaves 3 seconds.
            _during = 3f;
        }

        public override void addDuring(float dt)
        {
            base.addDuring(dt);
            if (_alpha != null)
            {
                _alpha._during += dt;
            }
        }
    }
}
