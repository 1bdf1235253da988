/*
 * Base for defensive items, holding the user car and a buff mask, with the same hasClashBuff pair
 * as ItemAttack.
 */
using UnityEngine;

namespace Race
{
    public class ItemDefense : ItemBase
    {
        protected CarBase _userCar;
        protected uint _clash_buff_mask = BuffBase.GetMask(BuffBase.BUFF_SHIELD) | BuffBase.GetMask(10);

        public ItemDefense()
            : base()
        {
        }

        public ItemDefense(RaceControllerBase ctrl)
            : base(ctrl)
        {
        }

        /// <summary>
        /// Reports the mask check made before any change. When the mask includes the shield bit, it
        /// also disables the target's shield buff if there is one.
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

        protected bool hasClashBuff(CarBase target_car, out BuffShield buff)
        {
            buff = null;
            return false;
        }
    }
}
