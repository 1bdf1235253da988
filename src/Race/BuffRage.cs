/*
 * Thirty-second buff whose presence other buffs check; BuffProtect grants a BuffDirAcc when it
 * ends early on a car that holds it. For the player's car, enable and disable send RACE view
 * events with SpecialBuffData marked enabled or disabled, and loop passes the remaining time to
 * cutDownView each frame. When the time reaches zero, the buff disables and removes itself.
 */
namespace Race
{
   public class BuffRage:BuffBase
    {
        public BuffRage()
        {
            _id = BUFF_RAGE;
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
                        // Sent after the decrement, so the final frame can pass zero or a small
                        // negative value just before disable.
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
            D.i("狂暴道具生效");
            // Unlike BuffGhost, the view event is sent only for the player's car.
            if (_car.isPlayer())
            {
                ViewEvent evt = new ViewEvent(ViewConstant.ViewId.RACE, EventID.RACE_NOT_ACTIVE_SKILL);
                SpecialBuffData data = new SpecialBuffData();
                data.itemId = 103;
                data.isEnableBuff = true;
                data.name = _car.getCarInfo()._nickName;
                data.caruid = _car.getCarInfo()._carUID;
                evt._bundleData.PutObject(data);
                EventCenter.Instance.send(evt);
            }
            base.enable();
        }

        public override void disable()
        {
            D.i("狂暴道具失效");
            if (_car.isPlayer())
            {
                ViewEvent evt = new ViewEvent(ViewConstant.ViewId.RACE, EventID.RACE_NOT_ACTIVE_SKILL);
                SpecialBuffData data = new SpecialBuffData();
                data.itemId = 103;
                data.isEnableBuff = false;
                evt._bundleData.PutObject(data);
                data.name = _car.getCarInfo()._nickName;
                data.caruid = _car.getCarInfo()._carUID;
                EventCenter.Instance.send(evt);
            }
            // Removal comes before base.disable, which is empty in BuffBase.
            remFromCar();
            base.disable();
        }
    }
}
