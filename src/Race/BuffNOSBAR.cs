/*
 * Nitro buff. enable starts the EVENT_NOS state, calls addAlphaSpeed, and starts the nitro effects
 * and sounds. addAlphaSpeed registers an alpha-system addition whose length grows with the current
 * nitro level and gives an instant speed bump, and it sets the buff's own timer to 100 seconds.
 * loop counts that timer down and disables at zero. disable and resetNosBuff stop the effects,
 * exit the state and remove the buff. getAlphaAddtitionValue maps levels 1 to 3 to 0.5, 0.7 and
 * 0.9.
 */
using UnityEngine;

namespace Race
{
    //吃氮气的Buff
    public class BuffNOSBar : BuffBase
    {
        private const float CD = 3f;
		
        protected float _alphaSpeed;
        protected float _acc;
        protected float _addspeed;

        public BuffNOSBar()
        {
            _id = BUFF_NOSADDSPEED;
        }

        public override void loop(float dt)
        {
            base.loop(dt);

            if (null != _car)
            {
                if (_during > 0f)
                {
                    _during -= dt;
                }
                // Checked on every call, not only after a decrement, so _during at or below zero
                // disables the buff on that frame.
                if (_during <= 0f)
                {
                    disable();
                }
            }
        }

        protected override void enable()
        {
            // Paired with onExit in disable and resetNosBuff.
            _car.onStart(Event.EVENT_NOS);
            addAlphaSpeed();

            _car.playEffect(CarArt.SINGLE_NOS_EFFECT);
            _car.playEffect(CarArt.NOS_EFFECT);
            _car.playEffect(CarArt.CURVE_EFFECT);
            _car.playEffect(CarArt.BIG_NOS_EFFECT);
            _car.playEffect(CarArt.SKY_EFFECT);

            //nos音效
            _car.resetPlaySound(CarArt.NOS_IGNITION_SOUND);
            _car.resetPlaySound(CarArt.NOS_SOUND);
        }

        public void addAlphaSpeed()
        {
            float _alphaSpeedAddtition = getAlphaAddtitionValue((_car.getMoveComp() as CarMoveBase).getCurrentNosLevel());
            // Level 1 gives 3 seconds, level 2 gives 3 × 1.5 = 4.5, and level 3 gives 3 × 2 = 6.
            float _during2 = 3f * (1 + ((_car.getMoveComp() as CarMoveBase).getCurrentNosLevel() - 1) * 0.5f);//部分道具id丢了......手动计算
            // The buff timer is independent of _during2. The speed addition ends after _during2,
            // while the effects last until this timer runs out or resetNosBuff is called.
            _during = 100f;
			
            _alphaSpeed = getCar().getCarInfo()._maxSpeedNosBase;
            _acc = getCar().getCarInfo()._maxAccNosBase;

            _car.getAlphaSystem().addSpeedAddtition(_alphaSpeed, _acc, _during2, _id);

            // For example, speed 60 with _currentSpeedBase 0.2 adds 12 immediately.
            _car.getMoveComp().addSpeedImmediate(getCar().getMoveComp().getSpeed() * getCar().getCarInfo()._currentSpeedBase);
        }

        public static float getAlphaAddtitionValue(float rate)
        {
            // Floors the rate first, so 2.6 counts as level 2 and gives 0.7. Any level other than
            // 1, 2 or 3, such as 0 or 4, gives 0.
            int level = Mathf.FloorToInt(rate);
            float value = 0f;
            if (level == 1)
            {
                value = 0.5f;
            }
            else if (level == 2)
            {
                value = 0.7f;
            }
            else if (level == 3)
            {
                value = 0.9f;
            }
            return value;
        }

        public override void disable()
        {
            _car.stopEffect(CarArt.CURVE_EFFECT);
            _car.stopEffect(CarArt.BIG_NOS_EFFECT);
            _car.stopEffect(CarArt.SKY_EFFECT);
            _car.stopEffect(CarArt.SINGLE_NOS_EFFECT);
            _car.stopEffect(CarArt.NOS_EFFECT);
            _car.onExit(Event.EVENT_NOS);
            _car.stopSound(CarArt.NOS_SOUND);
            remFromCar();
        }

        public override void remFromCar()
        {
            // The statistic ends for the player's car only when no BuffDirAcc is present, checked
            // before the buff is removed.
            if (!_car.hasBuff(GetMask(BUFF_DIR_ACC)) && _car.isPlayer())
            {
                (_car as CarPlayer).getStatistics().endAcc();
            }
            base.remFromCar();
        }

        /// <summary>
        /// Same teardown as disable, but every effect stops with Immediately mode.
        /// </summary>
        public void resetNosBuff()
        {         
            _car.stopEffect(CarArt.CURVE_EFFECT, ArtPlayMode.Immediately);
            _car.stopEffect(CarArt.BIG_NOS_EFFECT, ArtPlayMode.Immediately);
            _car.stopEffect(CarArt.SKY_EFFECT, ArtPlayMode.Immediately);
            _car.stopEffect(CarArt.SINGLE_NOS_EFFECT, ArtPlayMode.Immediately);
            _car.stopEffect(CarArt.NOS_EFFECT, ArtPlayMode.Immediately);
            _car.onExit(Event.EVENT_NOS);
            _car.stopSound(CarArt.NOS_SOUND);
            remFromCar();
        }
    }
}
