/*
 * Drives AI-controlled cars. initComponent builds the NPC's parts, including a CarMoveNPC mover,
 * sounds listed in SoundData, a CarItemAI and a RaceAI aimed at the player car. initSpecialItem
 * may grant one special item by a weighted draw. Each logic step steers away from a wall straight
 * ahead; otherwise it keeps the car within a lateral band of the track and starts or ends drifting
 * for ice roads and curve waypoints. The AI step runs the base AI, then the race AI, then the item
 * AI, and inputAcc turns acceleration requests into nitro use.
 */
using System;
using System.Collections.Generic;
using Race;
using UnityEngine;

namespace Race
{
    public class CarNPC : CarPlayer
    {
        public bool _isChooseWay { get; set; }
        private RaceControllerBase _control;
        private RaceAI _raceAI;
        private float _offset = 8;
        private float _dirOffset = 0.12f;
        private float _useItemDelay = 5;
        private bool _isGetItem;
        public CarNPC(CarInfo info, RaceControllerBase c, int num) : base(info, c, num)
        {
            _control = c;
            
        }

        protected override void initData()
        {
            // Each NPC draws its own value before the base data setup runs.
            _dirOffset = UnityEngine.Random.Range(0f, 0.2f);
            base.initData();
        }

        public override void initSpecialItem()
        {
            // Draws t from 1..sum and peels off weights in order. For example, with rage 2, none
            // 5, ghost 1 and bossy 2 (sum 10), t of 9–10 gives rage, 8 gives ghost, 6–7 gives
            // bossy, and 1–5 gives no item.
            var smallMapData = Singleton<BusinessManager>.Instance._ladderBiz.getSmallMap(getCarInfo()._integral);
            int sum =  smallMapData._rage + smallMapData._none + smallMapData._ghost + smallMapData._bossy;
            if (sum != 0)
            {
                int t = UnityEngine.Random.Range(1, sum+1);
                sum-=smallMapData._rage;
                if(t > sum)
                {
                    _specialItem = ItemPool.Instance.pickEmptyItem(ItemBase.ITEM_RAGE);
                    _specialItem.pick(this, _race);
                    _race.addItem(_specialItem);
                    return;
                }
                sum-=smallMapData._ghost;
                if (t > sum)
                {
                    _specialItem = ItemPool.Instance.pickEmptyItem(ItemBase.ITEM_GHOST);
                    _specialItem.pick(this, _race);
                    _race.addItem(_specialItem);
                    return;
                }
                sum-=smallMapData._bossy;
                if (t > sum)
                {
                    _specialItem = ItemPool.Instance.pickEmptyItem(ItemBase.ITEM_BOSSY);
                    _specialItem.pick(this, _race);
                    _race.addItem(_specialItem);
                    // Only the bossy item is used as soon as it is granted.
                    useSpecialItem();
                    return;
                }
            }

        }

        protected override void initComponent()
        {
            _track = _race.genWPTrack();
            _track.setListener(this);
            _alphaSys = new AlphaSystem(this);

            _art = new CarArtManager();
            _art.init(_static, CarHelper.getCarRenderers(_target.gameObject),false,this);

            // The mover must be built after _static is set, since its constructor adds a
            // CharacterController to _static's parent.
            _move = new CarMoveNPC(_static, this);
            _move.init();

            _sus = new CarSusp(_target, _static, getCarInfo()._suspParam, 40f);

            _bounds = _target.FindChild("balance/body").GetComponent<BoxCollider>().bounds;

            IShadows ishadow = _target.GetComponentInChildren<IShadows>();
            Transform light = null;
            if (ishadow != null)
            {
                GameObject lightObj = GameObject.Find("Light_Location");
                light = lightObj != null ? lightObj.transform : null;
                if (light != null)
                {
                    ishadow.setLight(light);
                }
            }

            _soundMap = new Dictionary<int, AudioSource>();
            var list = SoundData._carSound;
            // A failing load stops the loop; sounds already added stay, and the exception is
            // logged.
            try
            {
                for (int i = 0; i < list.Count; i++)
                {
                    addSound(list[i]._soundId,
                        Resources.Load(list[i]._soundPath, typeof (AudioClip)) as AudioClip, list[i]._isLoop,
                        list[i]._volume);
                }
            }
            catch (Exception e)
            {
                D.i(e.ToString());
            }

            _anim = _target.FindChild("balance/body/model/Anim").GetComponent<Animator>();

            _itemAI = new CarItemAI();
            _itemAI.init(this, _control, _info._aiGroupId);

            // The race AI gets the player car through an as-cast, so it receives null if that car
            // is not a CarPlayer.
            _raceAI = new RaceAI(_control, this, _control.getPlayerCar() as CarPlayer, _info._aiGroupId);
        }

        protected override void logicLoop(float dt)
        {
            RaycastHit hit = new RaycastHit();
            // With a wall within 50 ahead, the car turns toward whichever side its right vector
            // shares with the track direction; an exact 0 dot leaves steering at 0.
            if (Physics.Raycast(_target.position, _target.forward, out hit, 50, LayerManager.MASK_WALL))
            {
                int dir = 0;
                float dot = Vector3.Dot(_target.right, _track.getForwardDir());
                if (dot < 0)
                {
                    dir = -1;
                }
                if (dot > 0)
                {
                    dir = 1;
                }
                _move.turn(dir);
            }
            else
            {
                float dot1 = 0;
                int num = 0;
                WP wp1 = _track.getCurWP();
                WP wp2;
                // At the end of the waypoint chain, the walk wraps to the first waypoint of the
                // first list.
                if (wp1._next == null)
                { 
                    wp2 = _track.getWPList()[0][0];
                }
                else
                {
                    wp2 = wp1._next;
                }
                float l = Vector3.Distance(_target.position, wp2._position);
                do
                {
                    l += Vector3.Distance(wp1._position, wp2._position);
                    dot1 += Vector3.Dot(wp1._right, wp2._forward);
                    wp1 = wp2;
                    num++;
                    if (wp1._next == null)
                    {
                        wp2 = _track.getWPList()[0][0];
                    }
                    else
                    {
                        wp2 = wp1._next;
                    }
                } while (l < 50);
                dot1 /= num;
                float dot = getDirectionDeviation();
                float offset = _track.getOffset();
                int dir = 0;
                float dot2 = getDirectionDeviation();
                // Beyond 8 units of offset either way, the car steers back unless it already
                // points back by 0.2 or more; inside the band, steering stays 0.
                if (offset > _offset && dot2 < 0.2f)
                {
                    dir = -1;
                }
                if (offset < -_offset && dot2 > -0.2f)
                {
                    dir = 1;
                }
                bool onIceRoad = false;
                if (hasBuff(BuffBase.GetMask(BuffBase.BUFF_ICE_ROAD)))
                {
                    onIceRoad = true;
                }
                // Entering ice starts a drift and leaving ice ends it.
                if (onIceRoad)
                {
                    if (!_driftFlag)
                    {
                        onStart(1, 0.5f);
                    }
                }
                else
                {
                    if (_driftFlag)
                    {
                        onExit(1, 0.5f);
                    }
                }
                // A curve waypoint starts a drift with _drift_time 1 when none is active.
                if (_curWp._isCruve)
                {
                   if(!_driftFlag)
                   {
                        _drift_time  = 1;
						onStart(1, 1);
                    } 
                }

                _move.turn(dir);
            }
        }

        protected override void compLoop(float dt)
        {
            base.compLoop(dt);
        }

        protected override void aiLoop(float dt)
        {
            base.aiLoop(dt);
        
            _raceAI.loop(dt);

            _itemAI.loop(dt);
        }

        public override bool addItem(ItemBase item)
        {
            // Items with ID 1 are not handed to the item AI, but every item is still passed to the
            // base.
            if (item != null && item.getID() != 1) _itemAI.pickItem(item);
            return base.addItem(item);
        }

        public override void inputAcc(bool isAcc)
        {
            // Requests to stop accelerating do nothing; acceleration is refused while airborne or
            // while nitro is already active.
            if (isAcc)
            {
                if (_flyFlag)
                {
                    return;
                }

                if(_move.isNos())
                {
                    return;
                }
                // A first request adds a nitro buff, and later requests boost the existing one
                // before one unit of nitro is used.
                var bf = findBuff(BuffBase.BUFF_NOSADDSPEED) as BuffNOSBar;
                if (null == bf)
                {
                    bf = new BuffNOSBar();
                    addBuff(bf);
                }
                else
                {
                    bf.addAlphaSpeed();
                }
                
                _move.setIsNos(true);
                if (_move.isNos())
                {
                    _move.useNos();
                }
                
            }
        }

    }
}
