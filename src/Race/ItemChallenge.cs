/*
 * Applies a rage buff to the user car once and then marks itself DEATH. The constructor makes it
 * PREPARED at once, and pick and use return what ItemBase returns: null and false.
 */
using UnityEngine;
using Race;

namespace Race
{
    public class ItemChallenge : ItemBase
    {
        public CarBase _userCar;

        public ItemChallenge()
            : base()
        {
            _state = STATE_PREPARED;
            _id = ITEM_CHALLENGE;
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
        {
            _userCar = c;
            return base.pick(c, ctrl);
        }

        public override bool use()
        {
            // The rage buff is applied only from STATE_PREPARED, which the constructor
            // sets.
            if (_state == STATE_PREPARED)
            {
                _state = STATE_DEATH;
                _userCar.addBuff(new BuffRage());
            }
            return base.use();
        }

        public override void death()
        {
            base.death();
        }
    }
}
