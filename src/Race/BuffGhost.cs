/*
 * Thirty-second buff. On enable, it sends a RACE view event with SpecialBuffData marked enabled
 * for this car and plays an art entry on the car. disable sends the same event marked disabled,
 * stops that art entry and removes the buff. While time remains, loop counts _during down and, for
 * the player's car only, passes the remaining time to the race's cutDownView. The events go out
 * for every car that holds the buff.
 */
using UnityEngine;

namespace Race
{
    public class BuffGhost : BuffBase
    {
        public BuffGhost()
        {
            _id = BUFF_GHOST;
            _during = 30f;
        }

        public override void loop(float dt)
        {
            base.loop(dt);
            if (null != _car)
            {
                if (_during > 0f)
                {
                    _during -= dt;
                    
                    if (_car.isPlayer())
                    {
                        // Called after the decrement, so the last frame can pass a negative value;
                        // for example, 0.01 left with dt 0.02 passes -0.01 before disable runs.
                        _car._race.cutDownView(_during);
                    }

                    if (_during <= 0f)
                    {
                        disable();
                    }
                }
            }
        }

        protected override void enable()
        {
            D.i("幽灵道具生效");
            ViewEvent evt = new ViewEvent(ViewConstant.ViewId.RACE, EventID.RACE_NOT_ACTIVE_SKILL);
            SpecialBuffData data = new SpecialBuffData();
            data.itemId = 101;
            data.isEnableBuff = true;
            data.name = _car.getCarInfo()._nickName;
            data.caruid = _car.getCarInfo()._carUID;
            evt._bundleData.PutObject(data);
            EventCenter.Instance.send(evt);
            // disable stops the same numeric art id, so the two must stay matched.
            _car._art.play(33554432, ArtPlayMode.Normal);
            base.enable();
        }

        public override void disable()
        {
            D.i("幽灵道具失效");
            ViewEvent evt = new ViewEvent(ViewConstant.ViewId.RACE, EventID.RACE_NOT_ACTIVE_SKILL);
            SpecialBuffData data = new SpecialBuffData();
            data.itemId = 101;
            data.isEnableBuff = false;
            data.isEnableBuff = false;
            data.name = _car.getCarInfo()._nickName;
            data.caruid = _car.getCarInfo()._carUID;
            evt._bundleData.PutObject(data);
            EventCenter.Instance.send(evt);
            _car._art.stop(33554432, ArtPlayMode.Normal);
            // Removal comes before base.disable, which is empty in BuffBase.
            remFromCar();
            base.disable();
        }
    }
}
