/*
 * Shield item held by a car: using it gives that car a BuffProtect_2LVL, and the item then stays
 * active for at most four seconds. It ends early if the car loses that buff. Picking registers the
 * item with the race controller, and the controller's item updates drive fixedUpdate.
 */
namespace Race {
    public class ItemProtect:ItemDefense {

        private const float CD = 4f;

        public ItemProtect(RaceControllerBase ctrl):base(ctrl) {

            _id = ITEM_PROTECT;
            _clash_buff_mask =BuffBase.GetMask(4);

            AudioManager.Instance.play(AudioManager.SOUND_SHIELD);


            // The item has no visual of its own, so an empty GameObject placed under the scene's
            // item root serves as its target transform.
            bindTarget(new UnityEngine.GameObject().transform);
            _target.parent = ctrl._sceneLoader._itemRootObj.transform;
        }

        public override void fixedUpdate(float dt) {
            base.fixedUpdate(dt);
            if(_state == STATE_ACTIVE) {
                _duration_time -= dt;
                // The item ends when its four-second window runs out or when the car no longer
                // carries the buff, whichever comes first; a buff removed after 1.5 s ends it with
                // 2.5 s unused.
                if(_duration_time <= 0f || !_userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_PROTECT_2LVL))) {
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
                if(!_userCar.addBuff(new BuffProtect_2LVL())) {
                    if(_userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_PROTECT_2LVL))) {
                        BuffBase buff = _userCar.findBuff(BuffBase.BUFF_PROTECT_2LVL);
                        buff.setDuring(0f);
                    }
                }

                _userCar.playEffect(8388608, "Ani_Effect_dun_kaishi");
                _state = STATE_ACTIVE;
                _duration_time = CD;
                _userCar.playSound(AudioManager.SOUND_SHIELD);
                return true;
            }
            return false;
        }

        public override void death() {
            base.death();
        }

        public override bool canBePicked() {
            return _state == STATE_IDLE;
        }

        public override bool canBeUsed() {
            return _state == STATE_PREPARED;
        }

        public override bool onHit(CarBase c) {
            return false;
        }
    }

}
