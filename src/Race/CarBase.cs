/*
 * Implements the shared behaviour of a race car: per-step update, item slots, buffs, lap counting
 * along a waypoint track, trigger handling for boost pads and jump boards, and rank ordering.
 * Construction creates the item slots and registers hideCar with the notification center. A caller
 * then binds the Unity transform, calls init (which runs the virtual initData, initModel and
 * initComponent hooks) and drives fixedUpdate and update each frame. fixedUpdate feeds loop, which
 * runs the subclass hooks, advances the WPTrack with the car's pose, and ticks buffs and AI. The
 * IWPTrackListener callbacks onCross and onReverse keep _lap and m_lap_forward, which getRelLap
 * and CompareTo read, while buff objects live in m_buffs and the uint _buffFlag mirrors their
 * masks for quick checks and clash rules.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Race;

namespace Race {
    public class CarBase : GameObj, IEvent, IWPTrackListener, IComparable<CarBase> {
        #region message func
        /// <summary>
        /// Creates itemNum empty item slots keyed 0 to itemNum-1; a null value marks a free slot,
        /// which addItem, isCanPickItem and getItemMap rely on.
        /// </summary>
        public CarBase(CarInfo info, RaceControllerBase controller, int itemNum) {
            for (byte i = 0; i < itemNum; ++i) {
                _itemMap.Add(i, null);
            }
            LayerManager.init();
            _race = controller;
            _info = info;
            _ID = info._carUID;
            _lastRoadLayer = LayerManager.LAYER_ROAD_NORMAL;
            // The color string is the hexadecimal form of D.genRandomColor's result, called with
            // the car UID plus the current tick count, so the argument differs between
            // constructions of the same car.
            _carColor = string.Format("{0:X}", D.genRandomColor(_info._carUID + DateTime.Now.Ticks));
            // Registers hideCar under notification 22; destroy unregisters the same handler, so a
            // car stays registered until it is destroyed.
            NotificationCenter.getInstance().regNotify(22, hideCar);
        }
        #endregion

        #region virtual fields
        public bool NosEnable {
            get;
            set;
        }
        public Int64 _ID {
            get;
            set;
        }
        public int _instanceID {
            get;
            protected set;
        }
        public CarInfo getCarInfo() {
            return _info;
        }
        public Transform _static {
            get;
            protected set;
        }
        public float getTime() {
            return _eclipseTime;
        }
        public CarArtManager _art {
            get;
            protected set;
        }
        public WPTrack _track {
            get;
            protected set;
        }
        public RaceControllerBase _race {
            get;
            protected set;
        }
        public ItemBase _specialItem {
            get;
            set;
        }
        public string _carColor {
            get;
            private set;
        }

        public bool _isAutoDrive {
            get;
            set;
        }

        public bool _isAutoDriveNearWall {
            get;
            protected set;
        }


        public bool _isCollJumpBoard {
            get;
            set;
        }
        #endregion

        #region game loop
        /// <summary>
        /// Order matters: the three hooks run first and must leave _track set, because the last
        /// step reads the current waypoint from it.
        /// </summary>
        public override void init() {
            initData();
            initModel();
            initComponent();
            _curWp = _track.getCurWP();
        }
        protected virtual void initData() {
        }
        protected virtual void initModel() {
        }
        protected virtual void initComponent() {
        }
        public virtual void initFinish() {
        }
        public virtual void initSpecialItem() {
        }
        /// <summary>
        /// Returns early when the base class rejects the target. Otherwise it expects a child named
        /// balance with a child named body; these become _static and _body, body gets a
        /// CarCollisionNotice component, and effect slot 1 is mapped to the CollectItem transform
        /// that getEffectTrans(1) returns.
        /// </summary>
        public override bool bindTarget(Transform target) {
            bool isSuccess = base.bindTarget(target);
            if(!isSuccess) {
                return isSuccess;
            }
            _instanceID = _target.GetInstanceID();
            _static = _target.FindChild("balance");
            _body = _static.FindChild("body");

            _body.gameObject.AddComponent<RaceBase.CarCollisionNotice>();

            _effectTransDic.Add(1, _static.FindChild("body/model/Anim/Base/Effect/CollectItem"));

            return isSuccess;
        }
        /// <summary>
        /// A nonzero pause state from the race controller skips the whole step, including
        /// _eclipseTime, so getTime reports only unpaused driving time.
        /// </summary>
        public override void fixedUpdate(float dt) {
            if(_race.getPauseState() != 0) {
                return;
            }
            _eclipseTime += dt;
            loop(dt);
        }
        /// <summary>
        /// logicLoop, buffLoop and aiLoop run on every step; drifting, components, state and ghost
        /// recording also need a move component and _stopState 0, so a car held by pause() still
        /// updates its track position and buffs.
        /// </summary>
        protected virtual void loop(float dt) {
            logicLoop(dt);
            if(_move != null && _stopState == 0) {
                driftLoop(dt);
                compLoop(dt);
                stateLoop(dt);
                recordGhsot(dt);
            }
            if(_track != null) {
                _track.update(_target.position, _target.forward, dt);
                // The exact type check means only CarPlayer itself, not a subclass of it,
                // publishes its current way ID and waypoint index to the race business data.
                if(this.GetType() == typeof(CarPlayer)) {
                    WP t_wp = _track.getCurWP();
                    Singleton<BusinessManager>.Instance._raceBiz._curWayId = t_wp._wayID;
                    Singleton<BusinessManager>.Instance._raceBiz._curWayIndex = t_wp._index;
                }
            }
            buffLoop(dt);
            aiLoop(dt);
        }
        public virtual void inputTurn(int dir) {
        }
        public virtual void inputBrake(bool is_break) {
        }
        public virtual void inputAcc(bool is_acc) {
        }
        protected virtual void logicLoop(float dt) {
        }
        protected virtual void driftLoop(float dt) {
        }
        protected virtual void compLoop(float dt) {
        }
        /// <summary>
        /// Subclasses that override this need to call the base to keep road-layer effects and
        /// speeds updated.
        /// </summary>
        protected virtual void stateLoop(float dt) {
            roadLayerUpdate();
        }
        protected virtual void buffLoop(float dt) {
            // i caches the count, so buffs appended during this pass wait until the next step. A
            // buff whose car was cleared by remBuff(BuffBase) is dropped here; j and i both step
            // back so the element shifted into slot j is not skipped. Example: with 3 buffs and
            // the one at index 0 detached, it is removed, j returns to 0, i becomes 2, and the two
            // remaining buffs still loop.
            for(int i = m_buffs.Count, j = 0; j < i; ++j) {
                BuffBase buff = m_buffs[j];
                if(buff.getCar() == null) {
                    m_buffs.RemoveAt(j);
                    --j;
                    --i;
                    continue;
                }
                buff.loop(dt);
            }
        }
        protected virtual void aiLoop(float dt) {
        }
        /// <summary>
        /// Acts only when the move component reports a new road layer. The two-bit offset records
        /// whether the old layer (bit 1) and the new layer (bit 2) show art road: old showing and
        /// new not gives 0x1, so only onExit(6) runs, while both showing gives 0x3, which ends the
        /// old effect and starts the new one. Speed additions, the current waypoint's slope and
        /// suspension shake are then refreshed for the new layer.
        /// </summary>
        protected virtual void roadLayerUpdate() {
            int expect = _move._currentRoadLayer;
            if(expect != _lastRoadLayer) {
                int offset = 0;
                offset |= (CarHelper.isShowArtRoad(_lastRoadLayer)) ? 0x1 : 0;
                offset |= (CarHelper.isShowArtRoad(expect)) ? 0x2 : 0;
                switch (offset) {
                    case 0x0: break;
                    case 0x1: { onExit(6, expect); } break;
                    case 0x2: { onStart(6, expect); } break;
                    case 0x3: {
                            onExit(6, expect);
                            onStart(6, expect);
                        } break;
                }
                // The returned array needs at least four entries; they are passed to
                // setRoadTypeSpeed in order.
                float[] speeds = CarHelper.getSpeedAddition(expect);

                _move.setRoadTypeSpeed(speeds[0], speeds[1], speeds[2], speeds[3]);
                _move.setSlopeRate(_track.getCurWP()._slope);
                _lastRoadLayer = expect;
                _sus.setShake(CarHelper.isShakeRoad(expect));
            }
        }

        /// <summary>
        /// Falls back to the bound target when no balance child was found; Unity's object bool test
        /// also treats a destroyed transform as missing.
        /// </summary>
        public virtual Transform getStaticPart() {
            if(_static) {
                return _static;
            }
            return _target;
        }
        public virtual Transform getBody() {
            return _body;
        }
        public virtual Bounds getBounds() {
            return _bounds;
        }
        public short getRank() {
            return _rank;
        }
        public void setRank(short r) {
            _rank = r;
        }
        public int getLap() {
            return _lap;
        }
        /// <summary>
        /// m_lap_forward is cleared by onReverse near a begin point and restored by onCross at an
        /// end point; while it is false one lap is subtracted, so _lap 2 reports 1.
        /// </summary>
        public int getRelLap() {
            int lap = _lap;
            if(!m_lap_forward) {
                --lap;
            }
            return lap;
        }
        /// <summary>
        /// _lap counts completed laps from 0, so with _targetLap 3 the last lap is reached when
        /// _lap is 2.
        /// </summary>
        protected bool isLastLap() {
            return getLap() + 1 == _race._targetLap;
        }
        public RaceStatistics getStatistics() {
            return _stat;
        }
        public CarSusp getCarSusp() {
            return _sus;
        }
        #endregion



        #region
        public float getNOS() {
            return getMoveComp().getCurrentNosRate();
        }


        /// <summary>
        /// Reference comparison with the race's player car; ghost recording, statistics, hideCar,
        /// crash sounds and hasAccBuff act only when this is true.
        /// </summary>
        public virtual bool isPlayer() {
            return this == _race.getPlayerCar();
        }

        /// <summary>
        /// Only the suspension updates per render frame; all other car logic runs in fixedUpdate.
        /// </summary>
        public override void update(float dt) {
            _sus.update(dt);
        }

        #region public func
        /// <summary>
        /// Places the car fwd along the track from wp and off sideways along that waypoint's right
        /// vector. The first setWP anchors the track at wp so getWP measures fwd from there; it
        /// returns the waypoint reached and a leftover length, which is added along that waypoint's
        /// forward. The car then faces that forward, the track is re-anchored at the final
        /// position, and a zero-step fixedUpate lets the move component pick up the new pose.
        /// </summary>
        public virtual void locate(WP wp, float fwd, float off) {
            Vector3 pos = wp._position;
            _track.setWP(wp, pos);
            float lengthToWPBack;
            wp = _track.getWP(fwd, out lengthToWPBack);
            pos = wp._position;
            pos += wp._right.normalized * off;
            pos += wp._forward.normalized * lengthToWPBack;
            _target.position = pos;
            _target.transform.LookAt(pos + wp._forward);
            _track.setWP(wp, pos);
            _move.fixedUpate(0);
            _curWp = _track.getCurWP();
        }
        /// <summary>
        /// Like locate but with an explicit position: the track is anchored at wp, the waypoint for
        /// pos is looked up, and the car faces that waypoint's forward before the track is
        /// re-anchored and the move component is stepped by zero.
        /// </summary>
        public virtual void initPos(WP wp, Vector3 pos) {
            _track.setWP(wp, pos);
            wp = _track.getWP(pos);
            _target.position = pos;
            _target.transform.LookAt(pos + wp._forward);
            _track.setWP(wp, pos);
            _move.fixedUpate(0);
            _curWp = _track.getCurWP();
        }
        /// <summary>
        /// Clears every pending pause at once, while resume undoes only one.
        /// </summary>
        public void start() {
            _stopState = 0;
        }
        /// <summary>
        /// _stopState works as a nesting counter: pause returns the value before incrementing, so
        /// two pauses leave 2 and need two resume calls before loop runs the movement hooks again.
        /// </summary>
        public int pause() {
            return _stopState++;
        }
        /// <summary>
        /// Returns the count left and never lets it go below 0, so an extra resume is harmless.
        /// </summary>
        public int resume() {
            if(--_stopState < 0) {
                _stopState = 0;
            }
            return _stopState;
        }
        public WP getCurrentWP() {
            return _curWp;
        }
        /// <summary>
        /// Moves the target and its body onto the no-physics layer when enabled, or back to the car
        /// layer otherwise; other children keep their layers.
        /// </summary>
        public void setNoPhysicsEnable(bool enable) {
            int layer = LayerManager.LAYER_CAR;
            if(enable) {
                layer = LayerManager.LAYER_NO_PHYSICS;
            }

            Transform trans = _target;
            _target.gameObject.layer = layer;
            _body.gameObject.layer = layer;
        }
        #endregion
        #endregion



        #region item
        public GhostRecord getGhostRecord() {
            return _ghostRecord;
        }

        /// <summary>
        /// Setting true always creates a fresh GhostRecord and drops any frames already recorded;
        /// setting false drops the record so recordGhsot stops.
        /// </summary>
        public virtual bool _enableGhostRecord {
            get {
                return _ghostRecord != null;
            } set {
                if(value) {
                    _ghostRecord = new GhostRecord();
                } else {
                    _ghostRecord = null;
                }
            }
        }

        /// <summary>
        /// Runs once per unpaused fixed step, for the player car only. Each sample uses the race's
        /// elapsed time rather than the car's own timer and stores the current waypoint's distance
        /// to the way end.
        /// </summary>
        protected virtual void recordGhsot(float dt) {
            if(_ghostRecord == null || !isPlayer()) {
                return;
            }
            Transform trans = _target.transform;
            Vector3 pos = trans.position;
            Vector3 rot = trans.eulerAngles;
            Vector3 body_rot = _body.localEulerAngles;
            long mask = 0L;
            if(_stopState == 1) {
                mask |= 0x1;
            }
            GhostData data = new GhostData(_race._eclipseTime, pos, rot, body_rot, _art.getArtState());
            data.setDistance(_curWp._lengthToWayEnd);
            _ghostRecord.addGhostData(ref data);
        }
        /// <summary>
        /// 拾取道具盒子
        /// </summary>
        public virtual bool pickItem(ItemBase item) {
            // Only an idle item can be picked. pick may return a different ItemBase, and that
            // returned object is what goes into a slot. Success reflects the pick, not whether
            // addItem found a free slot; for the player it also increments the item-box statistic.
            bool isSuccess = false;
            if(item == null) {
                return isSuccess;
            }
            if(item.getState() == ItemBase.STATE_IDLE) {
                item = item.pick(this, _race);
                addItem(item);
                isSuccess = true;
            }
            if(isSuccess && isPlayer()) {
                Singleton<EntityManager>.Instance._statisticsEntity._itemPickItemBox += 1;
            }
            return isSuccess;
        }

        /// <summary>
        /// 添加道具重载,主要是计算道具数量。
        /// </summary>
        public virtual bool addItem(ItemBase item) {
            // Puts the item into the first empty slot the dictionary enumeration yields; an item
            // whose ID is 1 is never stored, and a full map also returns false. The loop breaks
            // right after the write, so the enumerator is not moved on after the dictionary
            // changes.
            bool isSuccess = false;
            if(item != null && item.getID() != 1) {
                foreach (var pair in _itemMap) {
                    if(pair.Value == null) {
                        _itemMap[pair.Key] = item;
                        isSuccess = true;
                        break;
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// The special item is single-use: it is cleared after use whatever use returns.
        /// </summary>
        public void useSpecialItem() {
            if(_specialItem != null) {
                _specialItem.use();
                _specialItem = null;
            }
        }

        /// <summary>
        /// The slot is emptied only when the item is usable and its use call returns true; an
        /// unknown key, an empty slot or a failed use leaves the map unchanged and returns false.
        /// </summary>
        public virtual bool useItem(int id) {
            bool isSuccess = false;
            if(_itemMap == null) {
                return isSuccess;
            }
            if(_itemMap.ContainsKey(id) && _itemMap[id] != null && _itemMap[id].canBeUsed()) {
                if(_itemMap[id].use()) {
                    _itemMap[id] = null;
                    isSuccess = true;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// 使用特殊道具
        /// </summary>
        public virtual bool useItem(ItemBase item) {
            // Finds the slot holding this exact object by reference and delegates to useItem(int),
            // so the same usability checks apply; an item held in no slot returns false.
            bool isSuccess = false;
            if(_itemMap == null) {
                return isSuccess;
            }
            int itemId = -1;
            foreach (var pair in _itemMap) {
                if(pair.Value == item) {
                    itemId = pair.Key;
                    break;
                }
            }
            if(itemId >= 0) {
                isSuccess = useItem(itemId);
            }
            return isSuccess;
        }

        /// <summary>
        /// Bypasses slots and canBeUsed: use is called, true is returned whatever it reports, and
        /// no slot is cleared.
        /// </summary>
        public virtual bool forceUseItem(ItemBase item) {
            bool isSuccess = false;
            if(item == null) {
                return isSuccess;
            }
            item.use();
            isSuccess = true;
            return isSuccess;
        }

        /// <summary>
        /// Returns a new snapshot of slot to item ID, with -1 for empty slots; two slots holding
        /// item 7 and nothing give {0:7, 1:-1}. Changing the result does not affect the car.
        /// </summary>
        public virtual Dictionary<int, int> getItemMap() {
            Dictionary<int, int> map = new Dictionary<int, int>();
            if(_itemMap == null) {
                return map;
            }
            foreach (var pair in _itemMap) {
                if(pair.Value != null) {
                    map.Add(pair.Key, pair.Value.getID());
                } else {
                    map.Add(pair.Key, -1);
                }
            }
            return map;
        }
        /// <summary>
        /// 判断是否可以拾取道具
        /// </summary>
        public virtual bool isCanPickItem() {
            // True as soon as one slot is free; with no slots (itemNum 0) it is false.
            bool isCanPick = false;
            foreach (var item in _itemMap) {
                if(item.Value == null) {
                    isCanPick = true;
                    break;
                }
            }
            return isCanPick;
        }

        public virtual void playSound(int id) {
            // Sounds are not started while the race is paused.
            if(_race.getPauseState() > 0) return;
            AudioManager.Instance.playForCar(_soundMap, id);
        }

        /// <summary>
        /// Stopping first makes the clip restart from the beginning even when it is already
        /// playing.
        /// </summary>
        public virtual void resetPlaySound(int id) {
            if(_race.getPauseState() > 0) return;
            AudioManager.Instance.stopForCar(_soundMap, id);
            AudioManager.Instance.playForCar(_soundMap, id);
        }
        public virtual void pauseSound() {
            List<int> keyList = new List<int>(_soundMap.Keys);
            for(int i = 0; i < keyList.Count; ++i) {
                AudioManager.Instance.pauseForCar(_soundMap, keyList[i]);
            }
        }
        public virtual void unPauseSound() {
            List<int> keyList = new List<int>(_soundMap.Keys);
            for(int i = 0; i < keyList.Count; ++i) {
                AudioManager.Instance.unPauseForCar(_soundMap, keyList[i]);
            }
        }
        public virtual void stopSound(int id) {
            AudioManager.Instance.stopForCar(_soundMap, id);
        }

        public virtual void playEffect(int id) {
            if(_art != null) {
                _art.play(id);
            }
        }

        public virtual void playEffect(int id, string name) {
            if(_art != null) {
                _art.play(id, name);
            }
        }

        public virtual void stopEffect(int id, ArtPlayMode playMode) {
            if(_art != null) {
                _art.stop(id, playMode);
            }
        }

        public virtual void stopEffect(int id) {
            if(_art != null) {
                _art.stop(id, ArtPlayMode.Normal);
            }
        }

        /// <summary>
        /// _anim is not assigned in this class, so this does nothing unless a subclass sets it.
        /// </summary>
        public virtual void playAnim(string stateName) {
            if(_anim != null) _anim.Play(stateName);
        }

        public virtual void playState(int id, bool isShow) {
            if(_art != null) {
                _art.playState(id, isShow);
            }
        }
        #endregion

        #region buff
        /// <summary>
        /// The item AI is told about each offered buff before the clash rules can abort it. In
        /// flag, bit 1 means the mask is already set and bit 2 means the buff is instant. Flag 1
        /// (active, not instant) is rejected. Flag 0 is stored in m_buffs, its mask is ORed into
        /// _buffFlag and the buff is bound to this car. Flags 2 and 3 (instant) report success
        /// without storing the buff or setting any mask.
        /// </summary>
        public virtual bool addBuff(BuffBase buff) {
            bool isSuccess = false;
            if(_itemAI != null) {
                _itemAI.addBuff(buff.getID());
            }

            if(buff == null) {
                return isSuccess;
            }
            if(checkAndCleanClashBuff(buff)) {
                return isSuccess;
            }
            uint mask = buff.getMask();
            int flag = hasBuff(buff.getMask()) ? 1 : 0;
            flag |= buff.isInstant() ? 2 : 0;
            if(flag == 1) {
                return isSuccess;
            }
            if(flag == 0) {
                m_buffs.Add(buff);
                addBuff(mask);
                buff.setCar(this);
            }

            isSuccess = true;
            return isSuccess;
        }
        protected void addBuff(uint mask) {
            _buffFlag |= mask;
        }
        /// <summary>
        /// Classifies the incoming buff by the first of seven masks it matches, in the order
        /// listed, then applies that type's rule against the active _buffFlag; true aborts the add.
        /// Example: an incoming control buff (type 1) is aborted while a high clash buff is active;
        /// if a control clash buff is active instead, the two cancel out: the add is aborted and
        /// the clash bits are cleared.
        /// </summary>
        protected bool checkAndCleanClashBuff(BuffBase buff) {
            bool isAbort = false;
            int type = 0;
            uint mask = buff.getMask();
            if((mask & BuffHelper.s_control_buff_mask) > 0) {
                type = 1;
            } else if((mask & BuffHelper.s_control_clash_buff_mask) > 0) {
                type = 2;
            } else if((mask & BuffHelper.s_attack_2lvl_mask) > 0) {
                type = 3;
            } else if((mask & BuffHelper.s_attack_clash_2lvl_mask) > 0) {
                type = 4;
            } else if((mask & BuffHelper.s_attack_1lvl_mask) > 0) {
                type = 5;
            } else if((mask & BuffHelper.s_attack_clash_1lvl_mask) > 0) {
                type = 6;
            }else if ((mask & BuffHelper.s_control_high_clash_buff_mask) > 0) {
                type = 7;
            }
            if(type == 0) {
                return isAbort;
            }

            switch (type) {
                case 1: {
                        if((_buffFlag & BuffHelper.s_control_high_clash_buff_mask) > 0) {
                            isAbort = true;
                        } else if((_buffFlag & BuffHelper.s_control_clash_buff_mask) > 0) {
                            isAbort = true;
                            remBuff(BuffHelper.s_control_clash_buff_mask);
                        }
                        break;
                    }
                // An incoming control clash buff clears an active control buff and is itself not
                // added; for the player this counts as a defense.
                case 2: {
                        if((_buffFlag & BuffHelper.s_control_buff_mask) > 0) {
                            isAbort = true;
                            remBuff(BuffHelper.s_control_buff_mask);
                            if(isPlayer()) {
                                Singleton<EntityManager>.Instance._statisticsEntity._itemDefenseNum += 1;
                            }
                        }
                        break;
                    }
                // Level-2 and level-1 attack buffs follow the type 1 pattern with their own clash
                // masks.
                case 3: {
                        if((_buffFlag & BuffHelper.s_control_high_clash_buff_mask) > 0) {
                            isAbort = true;
                        } else if((_buffFlag & BuffHelper.s_attack_clash_2lvl_mask) > 0) {
                            isAbort = true;
                            remBuff(BuffHelper.s_attack_clash_2lvl_mask);
                        }
                        break;
                    }
                // Attack clash buffs neither abort nor clear anything here.
                case 4: {
                        break;
                    }
                case 5: {
                        if((_buffFlag & BuffHelper.s_control_high_clash_buff_mask) > 0) {
                            isAbort = true;
                        } else if((_buffFlag & BuffHelper.s_attack_clash_1lvl_mask) > 0) {
                            isAbort = true;
                            remBuff(BuffHelper.s_attack_clash_1lvl_mask);
                        }
                        break;
                    }
                case 6: {
                        break;
                    }case 7: {
                        if((_buffFlag & BuffHelper.s_control_buff_mask) > 0) {
                            remBuff(BuffHelper.s_control_buff_mask);
                        }
                        break;
                    }
            }
            return isAbort;
        }
        public bool hasBuff(uint mask) {
            return (_buffFlag & mask) != 0;
        }
        /// <summary>
        /// A null buff counts as present (true); otherwise the result is true when any bit of its
        /// mask is set, including bits set by another buff sharing the mask.
        /// </summary>
        public virtual bool hasBuff(BuffBase buff) {
            bool isHas = true;
            if(buff == null) {
                return isHas;
            }
            if(!hasBuff(buff.getMask())) {
                isHas = false;
            }

            return isHas;
        }
        /// <summary>
        /// Clears only the bits in _buffFlag; the BuffBase objects stay in m_buffs bound to this
        /// car, so findBuff can still return them. The result is always false.
        /// </summary>
        public bool remBuff(uint mask) {
            _buffFlag &= ~mask;
            return false;
        }
        /// <summary>
        /// Only a buff bound to this car is detached: its mask bits are cleared and its car is set
        /// to null, after which buffLoop drops it from m_buffs on its next pass.
        /// </summary>
        public virtual bool remBuff(BuffBase buff) {
            if(buff != null && buff.getCar() == this) {
                remBuff(buff.getMask());
                buff.setCar(null);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Skips buffs already detached from a car, so a buff removed through remBuff(BuffBase) but
        /// not yet purged is not returned.
        /// </summary>
        public BuffBase findBuff(int id) {
            for(int i = 0; i < m_buffs.Count; ++i) {
                BuffBase buff = m_buffs[i];
                if(buff.getCar() != null && buff.getID() == id) {
                    return buff;
                }
            }
            return null;
        }
        #endregion

        #region event
        /// <summary>
        /// Leaving an end-point waypoint counts a lap only while m_lap_forward holds; if onReverse
        /// had cleared it, this crossing only restores it instead of counting. Example: with _lap
        /// 1, backing over the line and driving forward again leaves _lap at 1.
        /// </summary>
        public virtual void onCross(WP wp) {
            _reverseFlag = false;
            if(wp == null) {
                return;
            }
            if(_curWp.isEndPoint) {
                if(m_lap_forward) {
                    ++_lap;
                } else {
                    m_lap_forward = true;
                }
            }

            _curWp = wp;
            if(wp._exEvents != null) {
                List<ExEventBase> events = wp._exEvents;
                for(int i = events.Count, j = 0; j < i; ++j) {
                    // Type 1003 events fire once per race per unique ID, shared through the race's
                    // _lastLapEvent flags, for whichever car first crosses them while on its last
                    // lap, player or not; all other events run only for the player car.
                    if(events[j]._eventType == 1003) {
                        if(!_race._lastLapEvent[events[j]._uniqueID]) {
                            if(isLastLap()) {
                                //如果是最后一圈
                                _race._lastLapEvent[events[j]._uniqueID] = true;
                                events[j].execute();
                                Debug.Log("头名车过线，播放烟花");
                            }
                        }
                        continue;
                    }
                    if(isPlayer()) {
                        events[j].execute();
                    }
                }
            }
        }
        /// <summary>
        /// The listener is notified before the null check. m_lap_forward is cleared on the first
        /// reverse step away from a begin-point waypoint, or when reversing onto a begin point with
        /// a non-negative lap.
        /// </summary>
        public virtual void onReverse(WP wp) {
            if(_wpListener != null) {
                _wpListener.onReverse(wp);
            }
            // _reverseFlag stays true until the next onCross, so last_rev_flag separates a first
            // reverse step from later ones.
            bool last_rev_flag = _reverseFlag;
            _reverseFlag = true;
            if(wp == null) {
                return;
            }
            if((!last_rev_flag && _curWp.isBeginPoint) ||
                (wp.isBeginPoint && _lap >= 0)) {
                m_lap_forward = false;
            }
            _curWp = wp;
        }
        public virtual void onTurn(WP wp, bool isRev) {
            if(_wpListener != null) {
                _wpListener.onTurn(wp, isRev);
            }
        }
        /// <summary>
        /// Items are looked up by the collider's game object instance ID; pickable items go through
        /// pickItem, and any other item handles the hit itself through onHit.
        /// </summary>
        protected virtual void onHitItem(Collider c) {
            ItemBase item = ItemPool.Instance.findItemByID(c.transform.gameObject.GetInstanceID());
            if(item != null) {
                if(item.canBePicked()) {
                    pickItem(item);
                } else {
                    item.onHit(this);
                }
            }
        }
        public virtual CarMoveBase getMoveComp() {
            return _move;
        }
        public virtual AlphaSystem getAlphaSystem() {
            return _alphaSys;
        }
        public virtual bool onEvent(int eventId, Collision param) {
            return false;
        }
        /// <summary>
        /// Each onStart and onExit overload dispatches by event ID to the matching handler and
        /// returns its result; unknown IDs return false. Here the int parameter carries the road
        /// layer for event 6.
        /// </summary>
        public virtual bool onStart(int eventId, int param) {
            switch (eventId) {
                case 6: {
                        return onStartCheckRoad((int)param);
                    }
                case 9: {
                        return onAttack(true);
                    }
               
            }
            return false;
        }
        public virtual bool onStart(int eventId, float param) {
            return false;
        }
        public virtual bool onStart(int eventId, Collision param) {
            switch (eventId) {
                case 4: {
                        return onStartCollisionDetect(param);
                    }
            }
            return false;
        }
        public virtual bool onStart(int eventId, Collider param) {
            switch (eventId) {
                case 3: {
                        return onStartCollisionTrigger(param);
                    }
            }
            return false;
        }
        public virtual bool onStart(int eventId) {
            switch (eventId) {
                case 5: {
                        return onStartNos();
                    }
                case 9: {
                        return onAttack(true);
                    }
                case 10: {
                        return onFly(true);
                    }
            }
            return false;
        }
        public virtual bool onExit(int eventId, Collider param) {
            switch (eventId) {
                case 3: {
                        return onExitCollisionTrigger(param);
                    }
            }
            return false;
        }
        public virtual bool onExit(int eventId) {
            switch (eventId) {
                case 5: {
                        return onExitNos();
                    }
                case 9: {
                        return onAttack(false);
                    }
                case 10: {
                        return onFly(false);
                    }
            }
            return false;
        }
        public virtual bool onExit(int eventId, int param) {
            switch (eventId) {
                case 6: {
                        return onExitCheckRoad((int)param);
                    }
                case 9: {
                        return onAttack(false);
                    }
               
            }
            return false;
        }
        public virtual bool onExit(int eventId, float param) {
            return false;
        }
        public virtual bool onExit(int eventId, Collision param) {
            switch (eventId) {
                case 4: {
                        return onExitCollisionDetect(param);
                    }
            }
            return false;
        }

        protected virtual bool onAttack(bool enable) {
            _art.Attach(2, !enable);
            _art.Attach(4, !enable);
            return true;
        }
        protected virtual bool onStartCheckRoad(int layer) {
            _art.onStart(6, layer);
            return true;
        }
        protected virtual bool onStartNos() {
            _sus.onStart(5);
            return true;
        }
        protected virtual bool onExitNos() {
            return true;
        }
        /// <summary>
        /// Notification handler: for the player car only, the object must be a boxed bool, which
        /// shows or hides the Base and Parts models under body/model/Anim. The result is always
        /// false.
        /// </summary>
        public bool hideCar(int a, object o) {
            if(isPlayer()) {
                //隐藏车
                Transform t_track = _static.FindChild("body/model/Anim/Base");
                t_track.gameObject.SetActive((bool)o);
                t_track = _static.FindChild("body/model/Anim/Parts");
                t_track.gameObject.SetActive((bool)o);
            }
            return false;
        }
        /// <summary>
        /// Landing (begin false) stops effect 64 and plays the to-ground sound; both directions
        /// also pass the flag on to onAttack.
        /// </summary>
        protected virtual bool onFly(bool begin) {
            _flyFlag = begin;
            if(begin) {
                _art.play(64);
            } else {
                _art.stop(64);
                playSound(AudioManager.SOUND_TOGROUND);
            }
            onAttack(begin);
            return true;
        }

        /// <summary>
        /// A null collision still reports true; the crash sound plays only for the player.
        /// </summary>
        protected virtual bool onStartCollisionDetect(Collision c) {
            bool isCollision = true;
            if(c == null) {
                return isCollision;
            }
            if(isPlayer()) {
                playSound(AudioManager.SOUDN_CRUSH);
            }
            return isCollision;
        }
        protected virtual bool onExitCollisionDetect(Collision c) {
            return true;
        }

        /// <summary>
        /// Maps the acclv1, acclv2 and acclv3 tags to buff IDs 11, 15 and 16; any other tag returns
        /// false with no change. Statistics count a new acceleration only for the player when no
        /// acceleration buff is already active. An existing buff is re-entered unless getDuring
        /// exceeds 10, in which case the call returns false without restarting sound 12.
        /// </summary>
        protected bool enterAcc(string accTag) {
            bool isSucc = false;
            int accType = -1;
            switch (accTag) {
                case "acclv1": {
                        accType = 11;
                        break;
                    }
                case "acclv2": {
                        accType = 15;
                        break;
                    }
                case "acclv3": {
                        accType = 16;
                        break;
                    }
                default:
                    break;
            }
            if(accType == -1) {
                return isSucc;
            }
            if(!hasAccBuff() && isPlayer()) {
                getStatistics().beginAcc();
                getStatistics().accBoardTimes();
            }
            BuffAccBase buff = (BuffAccBase)findBuff(accType);
            if(buff == null) {
                addBuff(createAccBuff(accTag));
                _sus.onStart(108);
            } else {
                if(buff.getDuring() > 10) {
                    return isSucc;
                }
                buff.enterAcc();
            }
            resetPlaySound(12);
            isSucc = true;
            return isSucc;
        }

        /// <summary>
        /// Receives the same tag as enterAcc, and each ignores the other's tags. An accelerating
        /// board acts like an acclv1 pad and also removes nitro when it creates a new buff; a
        /// normal board only removes nitro. Both set _isCollJumpBoard.
        /// </summary>
        private void enterJumpBroad(string jumpBroadTag) {
            switch (jumpBroadTag) {
                case "JumpBoardAcc": {
                        _isCollJumpBoard = true;
                        if(!hasAccBuff() && _stat != null) {
                            _stat.beginAcc();
                        }
                        BuffAccBase buff = (BuffAccBase)findBuff(BuffBase.BUFF_ACCLV1);
                        if(buff == null) {
                            addBuff(createAccBuff("acclv1"));
                            _sus.onStart(108);
                            removeNosBuff();
                        } else {
                            if(buff.getDuring() > 10) {
                                return;
                            }
                            buff.enterAcc();
                        }

                        break;
                    }
                case "JumpBoardNormal": {
                        _isCollJumpBoard = true;
                        removeNosBuff();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Leaving either board adds a BuffJumpBoard carrying the gravity rate of the
        /// IItemJumpBoard in the board's children, which must be present; the accelerating board
        /// also calls leaveAcc on the active level-1 acceleration buff.
        /// </summary>
        private void exitJumpBroad(GameObject obj) {
            switch (obj.tag) {
                case "JumpBoardAcc": {
                        IItemJumpBoard item;
                        item = obj.GetComponentInChildren<IItemJumpBoard>();
                        BuffJumpBoard buffBoard = new BuffJumpBoard();
                        buffBoard._gravityRate = item.getGravityRate();
                        addBuff(buffBoard);
                        BuffAccBase buff = (BuffAccBase)findBuff(BuffBase.BUFF_ACCLV1);
                        if(buff != null) {
                            buff.leaveAcc();
                        }

                        break;
                    }
                case "JumpBoardNormal": {
                        IItemJumpBoard item;
                        item = obj.GetComponentInChildren<IItemJumpBoard>();
                        BuffJumpBoard buffBoard = new BuffJumpBoard();
                        buffBoard._gravityRate = item.getGravityRate();
                        addBuff(buffBoard);
                        break;
                    }
                default:
                    break;
            }
        }
       
        /// <summary>
        /// Returns null for any tag other than the three acceleration tags.
        /// </summary>
        protected BuffAccBase createAccBuff(string accTag) {
            BuffAccBase buff = null;
            switch (accTag) {
                case "acclv1": {
                        buff = new BuffAccLv1();
                        break;
                    }
                case "acclv2": {
                        buff = new BuffAccLv2();
                        break;
                    }
                case "acclv3": {
                        buff = new BuffAccLv3();
                        break;
                    }
                default:
                    break;
            }
            return buff;
        }
        /// <summary>
        /// The result is always false. Item-layer colliders go to onHitItem; boost pads and jump
        /// boards are ignored while _isReverse is set.
        /// </summary>
        protected virtual bool onStartCollisionTrigger(Collider c) {
            bool isTriggerSucc = false;
            if(c == null) {
                return isTriggerSucc;
            }
            if(c.gameObject.layer == LayerManager.LAYER_ITEM) {
                onHitItem(c);
            }
            if(!_isReverse) {
                enterAcc(c.gameObject.tag);
                enterJumpBroad(c.gameObject.tag);
            }
            return isTriggerSucc;
        }
        protected virtual bool onExitUnstoppable() {
            float t_dirchange = Vector3.Dot(new Vector3(1, 1, 1), new Vector3(0, 0, 0));
            return true;
        }
        /// <summary>
        /// Leaving a pad calls leaveAcc on the matching acceleration buff, first creating and
        /// adding one when none is found, for example when the pad was entered while _isReverse was
        /// set.
        /// </summary>
        protected virtual bool onExitCollisionTrigger(Collider c) {
            if(c == null) {
                return true;
            }
            if(c.gameObject.layer == LayerManager.LAYER_ITEM) {
                return true;
            }
            if(!_isReverse) {
                if(c.gameObject.CompareTag("acclv1")) {
                    BuffAccBase t_acc = (BuffAccBase)findBuff(BuffBase.BUFF_ACCLV1);
                    if(t_acc == null) {
                        t_acc = new BuffAccLv1();
                        addBuff(t_acc);
                    }
                    t_acc.leaveAcc();
                }
                if(c.gameObject.CompareTag("acclv2")) {
                    BuffAccBase t_acc = (BuffAccBase)findBuff(BuffBase.BUFF_ACCLV2);
                    if(t_acc == null) {
                        t_acc = new BuffAccLv2();
                        addBuff(t_acc);
                    }
                    t_acc.leaveAcc();
                }
                if(c.gameObject.CompareTag("acclv3")) {
                    BuffAccBase t_acc = (BuffAccBase)findBuff(BuffBase.BUFF_ACCLV3);
                    if(t_acc == null) {
                        t_acc = new BuffAccLv3();
                        addBuff(t_acc);
                    }
                    t_acc.leaveAcc();
                }
                exitJumpBroad(c.gameObject);
            }
            return true;
        }
        protected virtual bool onExitCheckRoad(int layer) {
            _art.onExit(6, layer);
            return true;
        }
        #endregion



        #region others
        /// <summary>
        /// Turns nitro off in the move component, ending the player's nitro statistic, then
        /// disables the nitro speed buff if its mask bit is still set.
        /// </summary>
        public void removeNosBuff() {

            if(_move.isNos()) {
                _move.setIsNos(false);
                if(isPlayer())
                    _stat.endNos();
            }
            BuffBase buff = findBuff(BuffBase.BUFF_NOSADDSPEED);
            if(buff != null) {
                if(hasBuff(buff)) {
                    buff.disable();
                }
            }
        }

        public void removeDirAccBuff() {
            BuffBase buff = findBuff(BuffBase.BUFF_DIR_ACC);
            if(buff != null) {
                if(hasBuff(buff)) {
                    ((BuffDirAcc)buff).disable();
                }
            }
        }

        /// <summary>
        /// Sorting ascending puts leaders first. A higher relative lap wins: this car on lap 2 and
        /// the other on lap 3 gives 1, so this one sorts after. On the same lap, less remaining
        /// distance wins: 100 left against 150 gives sub 50 and returns -1.
        /// </summary>
        public virtual int CompareTo(CarBase other) {
            if(this == other) {
                return 0;
            }
            int lap_diff = other.getRelLap() - getRelLap();
            if(lap_diff == 0) {

                float minLengthToEnd = _track._minLengthToEnd;
                float minLengthToEndTarget = other._track._minLengthToEnd;
                float sub = minLengthToEndTarget - minLengthToEnd;

                // Once this car has finished, it ranks ahead of any unfinished car on the same
                // relative lap, whatever the distances say. Finished cars rank by finish time.
                if(_finishTime != -1 || other._finishTime != -1) {
                    if(_finishTime == -1) {
                        return 1;
                    }
                    if(other._finishTime == -1) {
                        return -1;
                    }
                    return _finishTime.CompareTo(other._finishTime);
                }
                if(sub > 0) {
                    return -1;
                }
                if(sub < 0) {
                    return 1;
                }
                return 0;
            }
            return lap_diff;
        }
        /// <summary>
        /// The dictionary indexer needs id to be registered; bindTarget registers only id 1.
        /// </summary>
        public virtual Transform getEffectTrans(int id) {

            if(_effectTransDic[id] != null)
                return _effectTransDic[id];
            return null;
        }
        public virtual void setWPListener(IWPTrackListener listener) {
            _wpListener = listener;
        }
        /// <summary>
        /// Adds a fully 3D AudioSource that does not play on awake. The sfx ID must be new, because
        /// Dictionary.Add throws on a duplicate key, and _soundMap must already exist.
        /// </summary>
        protected void addSound(int sfx, AudioClip clip, bool isLoop, float volume) {
            AudioSource audioSource = _target.gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.clip = clip;
            audioSource.loop = isLoop;
            audioSource.volume = volume;
            audioSource.spatialBlend = 1;
            audioSource.minDistance = 10;
            _soundMap.Add(sfx, audioSource);
        }
        public virtual float getRemainDistance() {
            return _track._minLengthToEnd;
        }

        /// <summary>
        /// Adds the laps left after the current one at full track length to the distance to the end
        /// of this lap; 3 laps, _lap 0, length 1000 and 400 left give 2*1000+400 = 2400.
        /// </summary>
        public float getTotalRemainDistance() {
            return ((_race.getTotalLap() - 1) - _lap) * _track._totalLength + _track._minLengthToEnd;
        }
        #endregion

        /// <summary>
        /// _stat is destroyed but stays referenced, while _art and _move are set to null. The
        /// hideCar registration from the constructor is removed last.
        /// </summary>
        public override void destroy() {
            if(_art != null) {
                _art.destroy();
                _art = null;
            }
            if(_move != null) {
                _move.destroy();
                _move = null;
            }
            if(_stat != null) {
                _stat.destroy();
            }
            base.destroy();
            NotificationCenter.getInstance().unregNotify(22, hideCar);
        }

        public WPTrack getWpTrack() {
            return _track;
        }

        /// <summary>
        /// Always false for non-player cars, whatever buffs they carry.
        /// </summary>
        public bool hasAccBuff() {
            if(isPlayer()) {
                if(hasBuff(BuffBase.GetMask(BuffBase.BUFF_NOSADDSPEED)) ||
                    hasBuff(BuffBase.GetMask(BuffBase.BUFF_ACCLV2)) ||
                    hasBuff(BuffBase.GetMask(BuffBase.BUFF_ACCLV1)) ||
                    hasBuff(BuffBase.GetMask(BuffBase.BUFF_ACCLV3)) || hasBuff(BuffBase.GetMask(BuffBase.BUFF_ADDSPEED))) {
                    return true;
                }
            }
            return false;
        }


        public void log(string msg) {
        }


        #region 属性
        ////车子信息
        protected CarInfo _info;
        ///车子容器
        protected Transform _body;
        //上一次的转向
        protected int _lastTurn;
        //drift状态
        protected bool _driftFlag;
        protected bool _flyFlag;
        //刹车时间
        protected float _brakeTime;
        //当前track在的WP
        protected WP _curWp;
        //开到终点的时间，一般是rank越靠前用时越短
        public float _finishTime = -1;

        //反向标志符
        protected bool _reverseFlag = false;
        /// <summary>
        /// Bitwise union of the masks of stored buffs: addBuff sets bits, remBuff clears them, and
        /// hasBuff and the clash rules read them. Bits can be cleared while the buff objects remain
        /// in m_buffs.
        /// </summary>
        protected uint _buffFlag = 0;
        //buff道具
        protected List<BuffBase> m_buffs = new List<BuffBase>(5);
        //排名
        protected short _rank = 0;
        //停留状态,0表示正常不停留，1表示结束比赛后停止，2表示出发前的倒计时
        protected int _stopState = 0;
        /// <summary>
        /// Item slots keyed from 0; a null value marks an empty slot.
        /// </summary>
        protected Dictionary<int, ItemBase> _itemMap = new Dictionary<int, ItemBase>();
        //Eclipsetimer
        protected float _eclipseTime = 0.0f;

        //标记来一圈了吗
        protected int _lap = 0;
        protected bool _canInput = false;
        //反向，处理特殊状态
        public bool _isDirt = false;
        protected int _reverseState = 0;
        public bool _isReverse = false;
        protected float _reverseTravelTime = 0;
        protected const float REVERSE_CD = 6;
        protected WP _resetWP;

        protected CarMoveBase _move;

        protected AlphaSystem _alphaSys;

        protected CarSusp _sus;
        // effect 对象
        protected Dictionary<int, Transform> _effectTransDic = new Dictionary<int, Transform>();
        //碰撞检测的box
        protected Bounds _bounds;
        //统计用
        protected RaceStatistics _stat;
        /// <summary>
        /// Maps sound ID to AudioSource and is filled by addSound; it is not created in this class,
        /// so it must be assigned before any sound method runs.
        /// </summary>
        protected Dictionary<int, AudioSource> _soundMap;

        protected Animator _anim;

        /// <summary>
        /// Receives the reverse and turn notifications forwarded from onReverse and onTurn; onCross
        /// does not forward.
        /// </summary>
        protected IWPTrackListener _wpListener;

        public float _dirContinuousTimer = 0.5f;

        public bool _beginDirContinuousTimer = false;
        /// <summary>
        /// Road layer applied at the last roadLayerUpdate; it starts as the normal road layer, so
        /// the first different layer triggers a change.
        /// </summary>
        protected int _lastRoadLayer;

        /// <summary>
        /// False after onReverse backs the car over a begin point; getRelLap subtracts one lap
        /// while it is false, and the next end-point crossing in onCross restores it without
        /// counting a lap.
        /// </summary>
        private bool m_lap_forward = true;


        //record
        protected GhostRecord _ghostRecord = null;


        /// <summary>
        /// When set, it is told the ID of each buff offered to addBuff.
        /// </summary>
        protected CarItemAI _itemAI = null;
        #endregion
    }
}
