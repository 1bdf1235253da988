/*
 * Gives the user car a ghost buff on use, with no pickup delay: the constructor sets PREPARED and
 * hides a placeholder sphere target.
 */
using UnityEngine;
using Race;

namespace Race
{
    public class ItemGhost : ItemBase
    {
        public CarBase _userCar;

        public ItemGhost(RaceControllerBase ctrl)
            : base(ctrl)
        {
            _state = STATE_PREPARED;
            _id = ITEM_GHOST;
            base.bindTarget(GameObject.CreatePrimitive(PrimitiveType.Sphere).transform);
            _target.gameObject.SetActive(false);
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
        {
            _userCar = c;
            return base.pick(c, ctrl);
        }

        public override bool use()
        {
            // The state is set here before the check, so each call adds a new BuffGhost and leaves
            // the item at DEATH, then returns false from the base.
            _state = ItemBase.STATE_PREPARE;
            if (_state == ItemBase.STATE_PREPARE)
            {
                _state = STATE_DEATH;
                _userCar.addBuff(new BuffGhost());
            }
            return base.use();
        }

        public override void death()
        {
            base.death();
        }
    }
}
