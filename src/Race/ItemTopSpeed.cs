using UnityEngine;

namespace Race {
    /// <summary>
    /// Instant item that gives BuffAccLv4 when used in state 3; in any other state, use only calls
    /// the base.
    /// </summary>
    public class ItemTopSpeed:ItemBase {
        public CarBase    _userCar;

        public ItemTopSpeed()   
        {
            // It is built in state 3, the state that use needs.
            _state = STATE_PREPARED;
            _id = ITEM_TOPSPEED;
        }

        public override ItemBase pick(CarBase c,RaceControllerBase ctrl) {
            _userCar = c;
            return base.pick(c,ctrl);
        }

        public override bool use() {        
            if(_state == STATE_PREPARED) {
                _userCar.addBuff((Race.BuffBase)new Race.BuffAccLv4());
                _state = STATE_DEATH;
            }
            return base.use();
        }

        public override void death() {
            base.death();
        }
    }
}
