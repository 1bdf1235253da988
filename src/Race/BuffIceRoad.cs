/*
 * Three-second ice-road buff. enable starts the ice-road effect. loop counts _during down and
 * disables when time is up or the car no longer holds this buff, and disable stops the effect and
 * removes the buff. _driftRate and _turnRate carry handling values, 5 and 0.3 by default.
 * setTransferTimes shortens the remaining time by the given number of seconds.
 */
using UnityEngine;

namespace Race
{
    /*
     * ice road
     */
    public class BuffIceRoad : BuffBase
    {
        private MeshRenderer _countDown_Mr;

        private int transferTimes;
        public BuffIceRoad()
        {
            _id = BUFF_ICE_ROAD;
            _during = 3f;
            setCountDown((int)_during);
            _driftRate = 5f;
            _turnRate = 0.3f;
        }

        public float _driftRate
        {
            get;
            set;
        }

        public float _turnRate
        {
            get;
            set;
        }
        /// <summary>
        /// Restores the full 3 seconds without touching transferTimes.
        /// </summary>
        public override void resetTime()
        {
            _during = 3f;
        }

        public override void loop(float dt)
        {
            base.loop(dt);
            if (null != _car)
            {
                if (_during > 0f)
                {
                    int lastInteger = (int)_during;
                    _during -= dt;
                    int integer = (int)_during;
                    // The int casts truncate, so a drop of exactly 1 marks a whole-second
                    // crossing; for example, 2.05 minus 0.1 gives 1.95, so 2 - 1 = 1 and 2 is
                    // passed. A frame longer than one second would skip the call.
                    if (lastInteger - integer == 1)
                    {
                        setCountDown(lastInteger);
                    }
                    // Also ends when other code removed this buff from the car, so the effect is
                    // stopped in that case too.
                    if (_during <= 0f || !_car.hasBuff(this))
                    {

                        disable();
                    }
                }
            }
        }

        protected override void enable()
        {
            setCountDown((int)_during);
            _car.playEffect(CarArt.ICE_ROAD_EFFECT);

        }

        public override void disable()
        {
            _car.stopEffect(CarArt.ICE_ROAD_EFFECT);
            remFromCar();

        }

        /// <summary>
        /// remove buff from car
        /// </summary>
        public override void remFromCar()
        {
            base.remFromCar();
        }

        private void setCountDown(int num)
        {
        }

        /// <summary>
        /// Subtracted once per call; for example, a fresh 3-second buff given 2 has 1 second left.
        /// Calling it again subtracts again.
        /// </summary>
        public void setTransferTimes(int times)
        {
            transferTimes = times;
            _during -= transferTimes;
        }

        public int getTransferTimes()
        {
            return transferTimes;
        }
    }
}
