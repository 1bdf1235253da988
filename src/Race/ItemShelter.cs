/*
 * Shelter item held by a car. Using it gives the car a BuffShelter, or refreshes an existing one
 * to four seconds. The item then stays active until four seconds pass or the car loses that buff.
 */
using UnityEngine;

namespace Race {
    //  6 = marmite

    public class ItemShelter:ItemDefense {
        private UnityEngine.GameObject _shelter;
        private const float CD = 4f;

        public ItemShelter(RaceControllerBase ctrl):base(ctrl) {


            // An empty GameObject named Shelter, placed under the scene's item root, acts as the
            // target transform because the item has no visual of its own.
            _shelter = new UnityEngine.GameObject();
            _shelter.name = "Shelter";
            bindTarget(_shelter.transform);

            _id = ITEM_SHELTER;
            _clash_buff_mask = BuffBase.GetMask(4);
            _target.parent = ctrl._sceneLoader._itemRootObj.transform;
        }

        public override void fixedUpdate(float dt) {
            base.fixedUpdate(dt); if(_state == STATE_ACTIVE) {
                _duration_time -= dt;
                if(_duration_time <= 0f || !_userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_SHELTER))) {
                    _state = STATE_DEATH;
                }
            }

        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl) {
            base.pick(c, ctrl);
            _userCar = c;
            waitOneSecondCanBeUsed();
            ctrl.addItem(this);
            return this;
        }

        public override void alive() {
            base.alive();
            _state = STATE_IDLE;
        }

        public override bool use() {
            if(_state == STATE_PREPARED) {
                // When the buff is refused and the car already has a BuffShelter, that buff's
                // duration is reset to 4 s. When the car has none, only the animation on the car's
                // _art plays.
                if(!_userCar.addBuff(new BuffShelter())) {
                    if(_userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_SHELTER))) {
                        BuffBase buff = _userCar.findBuff(BuffBase.BUFF_SHELTER);
                        buff.setDuring(4f);
                    } else {
                        _userCar._art.play(1048576, "Ani_Effect_bihushouji");
                    }
                }

                _state = STATE_ACTIVE;
                // The item's own window matches the 4 s given to a refreshed buff.
                _duration_time = 4f;
                _userCar.playSound(AudioManager.SOUND_ANGEL);
                return true;
            }
            return false;
        }

        public override void death() {
            base.death();
        }

        private void playAni() {

        }

        private void playEnd() {

        }

        public override bool canBePicked() {
            return _state == STATE_IDLE;
        }

        public override bool canBeUsed() {
            return _state == STATE_PREPARED;
        }


        /// <summary>
        /// Collisions never trigger this item.
        /// </summary>
        public override bool onHit(CarBase c) {
            return false;
        }
    }

}
