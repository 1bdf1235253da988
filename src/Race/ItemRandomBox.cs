/*
 * Mystery box that one car drops on the road and a car then drives into. use places the box under
 * the dropping car, snaps it to the road, draws one of four outcome codes and binds the box to the
 * waypoint binder. The first accepted onHit applies the drawn outcome to the hit car through a
 * pooled item, shows a collect effect that follows that car, and unbinds the box. fixedUpdate then
 * counts two seconds before the box enters the death state, and death resets the per-drop fields
 * so the pooled box can be dropped again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    //  10 = random box

    public class ItemRandomBox : ItemAttack
    {
        private const int   RANDOM_BOX = 10;

        /// <summary>
        /// Outcome codes drawn by getRandomItemID; onHit's switch has a case for each of these four
        /// values.
        /// </summary>
        private List<int> _itemTypeList = new List<int>();

        private const string    RANDOMBOX_TRANS = "Item_Box";
        private const string    RANDOMBOX_COLLECTITEM_TRANS = "CollectItem";

        /// <summary>
        /// Grace time in seconds during which the car that dropped the box cannot trigger it; use
        /// raises it to 3, and fixedUpdate counts it down.
        /// </summary>
        protected float  _protectedTime = 1f;
        protected float  _explodeTime = 0.5f;

        protected bool      _isExplodeD;
        protected List<CarBase> _carsHited = new List<CarBase>();
        protected GameObject _boxGameObj;
        protected GameObject _collectEffectGameObj;

        private float       _duration = 3f;
        private int         _randomItemID;
        private float       _lockedTime = 2;
        private bool        _isHit;
        private CarBase     _targetCar;
        private bool        _isLocked;
        private bool        _isImprison;
        protected Transform   _target_follow;

        /// <summary>
        /// _isHit drives the post-hit countdown and the effect following in fixedUpdate, and is
        /// cleared when that countdown ends. ishit only stops onHit from accepting a second
        /// trigger, and only use clears it.
        /// </summary>
        private bool ishit = false;

        public ItemRandomBox(RaceControllerBase ctrl) : base(ctrl) {

            bindTarget(MonoSingleton<PrefabPool>.Instance.getObject("Effect/Effect_Item_Box").transform);
            _target.name = "Effect_Item_Box_Random";

            _id = RANDOM_BOX;
            _target.gameObject.layer = LayerManager.LAYER_ITEM;

            // Both children must exist under the pooled prefab; FindChild returns null for a
            // missing name, and reading gameObject from null throws.
            _boxGameObj = _target.FindChild(RANDOMBOX_TRANS).gameObject;
            _collectEffectGameObj = _target.FindChild(RANDOMBOX_COLLECTITEM_TRANS).gameObject;

            _itemTypeList.Add(7);
            _itemTypeList.Add(5);
            _itemTypeList.Add(50);
            _itemTypeList.Add(2);

            _target.parent = ctrl._sceneLoader._itemRootObj.transform;
        }

        public override void fixedUpdate(float dt) {
          
            // The grace timer is lowered before the base update and stops once it is no longer
            // positive, so it can finish slightly below zero; onHit only tests whether it is above
            // zero.
            if(_protectedTime > 0) {
                _protectedTime -= dt;
            }
            base.fixedUpdate(dt);
            if(_isHit) {
                if(_state == STATE_ACTIVE) {
                   // This counts down the two seconds set in onHit; at 0.02 s per step the box
                   // enters the death state after 100 steps.
                   _duration -= dt;
                    if(_duration <= 0) {
                        _state = STATE_DEATH;
                        _isHit = false;

                    }
                   
                   
                }
                if(_target_follow != null) {
                    _collectEffectGameObj.transform.position = _target_follow.position;
                    _collectEffectGameObj.transform.rotation = _target_follow.rotation;
                }
            }
          
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl) {
            base.pick(c, ctrl);
            _userCar = c;
            ctrl.addItem(this);
            waitOneSecondCanBeUsed();
            return this;
        }

        public override bool use() {
            _target.gameObject.SetActive(true);
            // The box starts 0.1 above the user car. If CarHelper.rayCastRoad finds the road, the
            // box is tilted to the surface normal and lifted 0.1 along that normal, so it also
            // sits flush on slopes.
            _target.position = _userCar.getTarget().position + Vector3.up * 0.1f;

            _boxGameObj.SetActive(true);

            RaycastHit ray;
            if(CarHelper.rayCastRoad(_target, out ray)) {
                _target.up = ray.normal;
                _target.position = ray.point + ray.normal.normalized * 0.1f;
            }

            _state = STATE_ACTIVE;
            // Three seconds of grace keep the dropping car from collecting its own box at once.
            // The outcome is also fixed here, at drop time, not at hit time.
            _protectedTime = 3;
            _randomItemID = getRandomItemID();
            fc._wpBinder.bindObj(this);
            _userCar.playSound(AudioManager.SOUND_PUTBOX);
            ishit = false;
            return true;
        }
        protected int getRandomItemID()
        {
            // Random.Range with int arguments excludes the upper bound, so the index runs from 0
            // to Count-1. With four entries, each outcome has a one-in-four chance.
            int index = UnityEngine.Random.Range(0, _itemTypeList.Count);
            return _itemTypeList[index];
        }

        public override bool canBeUsed() {
            return _state == STATE_PREPARED;
        }

        public override bool canBePicked() {
            return _state == STATE_IDLE;
        }

        public override bool onHit(CarBase c) {
            // A hit is refused while the dropper is still inside its grace time, or when a hit has
            // already been accepted since the last use.
            if(_protectedTime > 0 && c == _userCar) return false;

            if (ishit)
            {
                return false;
            }
            ishit = true;
            setTargetCar(c);
            _isHit = true;
            _collectEffectGameObj.SetActive(true);
            // The collect effect is aimed at the hit car's effect transform with index 1, and its
            // local pose is zeroed. fixedUpdate then copies that transform's world pose every
            // step, so the effect rides along with the car for the two-second window.
            _target_follow = _targetCar.getEffectTrans(1);
            _collectEffectGameObj.transform.localPosition = Vector3.zero;
            _collectEffectGameObj.transform.localEulerAngles = Vector3.zero;


            _boxGameObj.SetActive(false);
            _duration = 2f;
            switch (_randomItemID) {
                case 7:
                    {
                        // Each outcome creates a fresh pooled item and runs it through alive, pick
                        // and use for the hit car, so the actual effect comes from that item's own
                        // behaviour.
                        ItemBase item_exam = ItemPool.Instance.createItemForCache(51);
                        item_exam.alive();
                        item_exam.pick(_targetCar,fc);
                        item_exam.use();
                       
                    }
                    break;
                case 50://冰面
                    {
                        ItemBase ice_road = ItemPool.Instance.createItemForCache(50);
                        ice_road.alive();
                        ice_road.pick(_targetCar, fc);
                        ice_road.use();

                            // Besides the pooled item, this outcome adds BuffIceRoad to the hit
                            // car directly. The two cut-in events are sent only when that car is
                            // the player and the buff was accepted.
                            bool state = c.addBuff(new BuffIceRoad());
                            if (c.isPlayer() && state)
                            {

                                ViewEvent ev = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32901);
                                // The cut-in data names the dropper as _laugh and the hit car as
                                // _cry, each by role id and nickname.
                                AttackInfo _attackInfo = new AttackInfo();
                                _attackInfo._laugh = _userCar.getCarInfo()._curRoleId;
                                _attackInfo._laughName = _userCar.getCarInfo()._nickName;
                                _attackInfo._cry = c.getCarInfo()._curRoleId;
                                _attackInfo._cryName = c.getCarInfo()._nickName;
                                _attackInfo._itemId = 8;
                                ev._bundleData.PutObject(_attackInfo);
                                Singleton<EventCenter>.Instance.send(ev);

                                ev = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32902);
                                ev._bundleData.PutObject((short)50);
                                Singleton<EventCenter>.Instance.send(ev);
                            }

                    }
                    break;
                case 2://热能引擎
                    {
                        ItemBase oil_item = ItemPool.Instance.createItemForCache(52);
                        oil_item.alive();
                        oil_item.pick(_targetCar, fc);
                        oil_item.use();
                    }
                    break;
                case 5://活塞
                    {

                        ItemBase item_bigpistonStop = ItemPool.Instance.createItemForCache(53);
                        item_bigpistonStop.alive();
                        item_bigpistonStop.pick(_targetCar, fc);
                        item_bigpistonStop.use();
                    }
                    break;
            }

            // This undoes the binding made in use, so a triggered box leaves the waypoint binder.
            fc._wpBinder.unbindObj(this);
            return true;
        }
        public void setTargetCar(CarBase c) {
            _targetCar = c;
        }
        private bool landminEffect() {
            bool imm = _targetCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_PAUSE));
            if(!hasClashBuff(_targetCar) && !imm && !_carsHited.Contains(_targetCar)) {

                BuffPause pause_buff = new BuffPause();

                pause_buff.setCenterPos(_targetCar.getTarget().position + _targetCar.getTarget().forward);

                _targetCar.addBuff(pause_buff);
                _targetCar.addBuff(new BuffExplode());//添加烟雾效果

                if(_userCar.isPlayer() == true) {
                    Singleton<EntityManager>.Instance._statisticsEntity._itemAttackNum++;
                }
            }
            return !imm;

        }

        private bool nosEffect() {
            if(_userCar.isPlayer() == true && _userCar.hasAccBuff() == false) { // 这里用userCar的状态来判断，防止同时小喷射中，向statistics里beginAcc
                (_userCar as CarPlayer).getStatistics().beginAcc();
            }

            _duration = 3f;

            if(_targetCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_ADDSPEED))) {

                _state = STATE_ACTIVE;

                BuffBase nos = _targetCar.findBuff(BuffBase.BUFF_ADDSPEED);
                nos.addDuring(_duration);

                if(_userCar.isPlayer() == true) {
                    Singleton<EntityManager>.Instance._statisticsEntity._itemAttackNum++;
                }
            }
            _targetCar.playEffect(1);
            _targetCar.playEffect(16384);
            _targetCar.playEffect(64);
            _targetCar.playEffect(262144);

            if(!hasClashBuff(_targetCar)) {

                _targetCar.addBuff(new BuffAddSpeed());

                _state = STATE_ACTIVE;
            }
            return true;
        }

        private bool imprisonEffect() {
            
            bool imm = _targetCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_IMPRISON));

            if(!hasClashBuff(_targetCar) && !imm) {
                _isLocked = true;

            }
            return true;

        }



        public override void death() {
            // Resets the per-drop state so the pooled box can be used again. Grace time goes back
            // to 3, and _randomItemID goes back to 0, which matches none of the outcome codes.
            _target.gameObject.SetActive(false);
            _target_follow = null;
            _isExplodeD = false;
            _explodeTime = 0.5f;
            _protectedTime = 3f;

            _isLocked = false;
            _isImprison = false;
            _lockedTime = 2;

            _isHit = false;
            if(_randomItemID == 2) {
                _duration = 3f;
            }
            _randomItemID = 0;

            if(_carsHited != null) {
                _carsHited.Clear();
                base.death();
            }
        }

        public override void alive() {
            // Unlike the protect and shelter items, this does not call base.alive; it only makes
            // the box pickable again.
            _state = STATE_IDLE;
        }
    }

}
