/*
 * Four-second shield. enable plays the shield start animation, and loop counts down and disables
 * when time ends or the buff is gone from the car. disable plays the end animation if time ran
 * out, or the hit animation if the shield ended early. On an early end, a car that also holds the
 * BUFF_RAGE buff is given a new BuffDirAcc.
 */
namespace Race
{
    public class BuffProtect : BuffBase
    {
        public BuffProtect()
        {
            _id = BUFF_PROTECT;
            _during = 4f;
        }
        public override void loop(float dt)
        {
            base.loop(dt);
            if (null != _car)
            {
                if (_during > 0f)
                {
                    _during -= dt;
                    if (_during <= 0f || !_car.hasBuff(this))
                    {
                        disable();
                    }
                }
            }
        }

        protected override void enable()
        {
            base.enable();
            _car._art.play(8388608, "Ani_Effect_dun_kaishi");
        }

        public override void disable()
        {
            // Zero or below means the timer ran out. Anything above means the shield ended early,
            // for example because the car dropped the buff.
            if (_during <= 0f)
            {
                _car._art.play(8388608, "Ani_Effect_dun_jieshu");
            }
            else
            {
                _car._art.play(8388608, "Ani_Effect_dun_shouji");
                if (_car.hasBuff(BuffBase.GetMask(BuffBase.BUFF_RAGE)))
                {
                    // The new buff starts after its own delay, since BuffDirAcc holds off its
                    // boost until _delayTime runs out.
                    _car.addBuff(new BuffDirAcc());
                }
            }
            base.disable();
            remFromCar();
        }
    }
}
