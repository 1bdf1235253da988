/*
 * Base for attack items, holding the user car and a buff mask that hasClashBuff checks against a
 * target car.
 */
using UnityEngine;
using Race;

namespace Race
{
    public class ItemAttack : ItemBase
    {
        protected CarBase _userCar;
        protected uint _clash_buff_mask = BuffBase.GetMask(BuffBase.BUFF_SHIELD) | BuffBase.GetMask(10);

        public ItemAttack()
          : base()
        {
        }

        public ItemAttack(RaceControllerBase ctrl)
            : base(ctrl)
        {
        }

        /// <summary>
        /// Returns the mask check as it stood before any change. As a side effect, when the mask
        /// contains the shield bit, the target's shield buff is disabled if it has one.
        /// </summary>
        protected bool hasClashBuff(CarBase target_car)
        {
            bool r = target_car.hasBuff(this._clash_buff_mask);
            if ((this._clash_buff_mask & BuffBase.GetMask(BuffBase.BUFF_SHIELD)) > 0)
            {
                BuffShield buff = target_car.findBuff(BuffBase.BUFF_SHIELD) as BuffShield;
                if (buff != null)
                    buff.disable();
            }
            return r;
        }

        /// <summary>
        /// This overload always yields false and a null buff.
        /// </summary>
        protected bool hasClashBuff(CarBase target_car, out BuffShield buff)
        {
            buff = null;
            return false;
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
        {
            if (c.isPlayer())
            { 
            }
            return base.pick(c, ctrl);
        }
    }
}
