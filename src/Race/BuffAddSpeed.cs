/*
 * Timed boost buff. enable reads the car's nitro base values and gives an immediate speed bump of
 * current speed times _currentSpeedBase. It then registers one alpha-system addition lasting
 * _during seconds (3 by default) and starts the STATE_ADDSPEED state with effects and sounds. loop
 * counts _during down and calls disable at zero; disable exits the state, stops the effects and
 * removes the buff. addDuring extends the buff timer and the addition together.
 */
using UnityEngine;

namespace Race
{
    public class BuffAddSpeed : BuffBase
    {
        /// <summary>
        /// Passed to both onStart in enable and onExit in disable, so the state is opened and
        /// closed with the same value.
        /// </summary>
        private const int STATE_ADDSPEED = 5;

        /// <summary>
        /// Assigned in enable; addDuring dereferences it, so addDuring must only be called after
        /// setCar has run enable.
        /// </summary>
        private AlphaSystem.AlphaAddition alpha;
		
        protected float _alphaSpeed;
        protected float _acc;
        protected float _addspeed;

        public BuffAddSpeed()
        {
            _id = BuffBase.BUFF_ADDSPEED;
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
                    if (_during <= 0f)
                    {
                        disable();
                    }
                }
                else if (_car == null || !_car.hasBuff(GetMask(_id)))
                {
                    disable();
                }
            }
        }

        protected override void enable()
        {

            _alphaSpeed = getCar().getCarInfo()._maxSpeedNosBase;
            _acc = getCar().getCarInfo()._maxAccNosBase;

            // For example, speed 80 with _currentSpeedBase 0.1 adds 8 immediately.
            _car.getMoveComp().addSpeedImmediate(getCar().getMoveComp().getSpeed() * getCar().getCarInfo()._currentSpeedBase);
            // Passing _during makes the addition and the buff timer start equal. addDuring later
            // keeps them equal.
            alpha = _car.getAlphaSystem().addSpeedAddtition(_alphaSpeed, _acc, _during, _id);

            _car.onStart(STATE_ADDSPEED);

            _car.resetPlaySound(CarArt.NOS_IGNITION_SOUND);
            _car.resetPlaySound(CarArt.NOS_SOUND);

            _car.playEffect(CarArt.SINGLE_NOS_EFFECT);
            _car.playEffect(CarArt.NOS_EFFECT);
            _car.playEffect(CarArt.CURVE_EFFECT);
            _car.playEffect(CarArt.SKY_EFFECT);
            _car.playEffect(CarArt.BIG_NOS_EFFECT);
        }

        public override  void disable()
        {        
            // BuffBase.disable is empty, so the real work is the state exit, effect stop and
            // removal below.
            base.disable();
            _car.onExit(STATE_ADDSPEED);
            _car.stopEffect(CarArt.SINGLE_NOS_EFFECT);
            _car.stopEffect(CarArt.NOS_EFFECT);
            _car.stopEffect(CarArt.CURVE_EFFECT);
            _car.stopEffect(CarArt.BIG_NOS_EFFECT);
            _car.stopEffect(CarArt.SKY_EFFECT);

            _car.stopSound(CarArt.NOS_SOUND);

            remFromCar();
        }

        public override void addDuring(float dt)
        {
            base.addDuring(dt);
            alpha._during += dt;
        }

        public override void remFromCar()
        {
            // The statistic ends for the player's car only when no BuffDirAcc is present. This is
            // checked before base.remFromCar removes this buff.
            if (!_car.hasBuff(GetMask(BUFF_DIR_ACC)) && _car.isPlayer())
            {
                (_car as CarPlayer).getStatistics().endAcc();
            }
            base.remFromCar();
        }
    }
}
