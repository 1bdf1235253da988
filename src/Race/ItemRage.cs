/*
 * Single-use item: using it gives the picking car a BuffRage, marks the item dead and then hands
 * over to the base use.
 */
using UnityEngine;

namespace Race {
    public class ItemRage:ItemBase {
        public CarBase    _userCar;

        public ItemRage(RaceControllerBase ctrl):base(ctrl) {
            _state = STATE_PREPARED;
            _id = ITEM_RAGE;
            bindTarget(GameObject.CreatePrimitive(PrimitiveType.Cube).transform);
            _target.gameObject.SetActive(false);
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl) {
            _userCar = c;
            return base.pick(c, ctrl);
        }

        public override bool use() {
            // The state is set just before it is checked, so every call to use adds a new
            // BuffRage.
            _state = STATE_PREPARE;
            if(_state == STATE_PREPARE) {
                _userCar.addBuff(new BuffRage());
                _state = STATE_DEATH;
            }
            return base.use();
        }

        public override void death() {
            base.death();
        }
    }
}
