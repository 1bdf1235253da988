/*
 * Owns one visual-effect object per effect id for a single car and mirrors which effects are
 * running in a 64-bit mask, with each id being a single-bit value. init builds the effect set from
 * the race mode, whether the car is the player's and whether it is a ghost, then runs one loop
 * tick. After that the race calls loop every frame to tick each effect, the shadow and the
 * player's reflection rotation. Race events arrive through the IEvent onStart and onExit handlers,
 * which call play and stop. Those calls set or clear the matching bit, so getArtState can hand the
 * mask out and setArtState can replay another car's mask.
 */
using System;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using Common.ResKit;

namespace Race
{
    public class CarArtManager : IEvent
    {
        /// <summary>
        /// Maps each effect id to its effect object; the key doubles as the bit that marks the
        /// effect in _state.
        /// </summary>
        protected Dictionary<int, ArtBase> _artDic;
        /// <summary>
        /// Snapshot of _artDic's keys taken at the end of init; loop indexes it up to
        /// _artDic.Count, so the two must keep the same size.
        /// </summary>
        private List<int> _idList;
        private Shadow _shadow;
        private Transform _carTrans;
        private List<MeshRenderer> _carRenderers;
        /// <summary>
        /// Running sum of the speed values passed to loop; it drives the pitch of the reflection
        /// rotation.
        /// </summary>
        private float _distance;

        private bool _isDrift;
        private RoadType _roadType;

        /// <summary>
        /// Bit mask of effects marked as playing: play and playState set bits, stop and playState
        /// clear them, and setArtState replaces it whole.
        /// </summary>
        private ulong _state;

        public Transform _artRoot { get; set; }

        protected bool _isPlayer;

        private IVintageFastFilter _vintageFastLilter;
        private ReflectionProbe _reflectCubemap;
        private Matrix4x4 _closeCubemapMtx = new Matrix4x4();
        private Matrix4x4 _farCubemapMtx = new Matrix4x4();
        /// <summary>
        /// loopCarReflect sets these to 1 and 0.1 on each player tick before using them, so the
        /// near map turns ten times as fast as the far one.
        /// </summary>
        private float _closeCubemapSpeed = 1;
        private float _farCubemapSpeed = 1f;

        public CarBase _car
        {
            get;
            set;
        }

        public CarArtManager()
        {
        }

        /// <summary>
        /// Must run once before loop or any play or stop call, since it creates _artDic, _idList
        /// and _shadow; car must already have its race and scene loader set, because the effect
        /// root is read from there.
        /// </summary>
        public void init(Transform carTrans, List<MeshRenderer> carRenderers, bool isPlayer, CarBase car)
        {
            _isPlayer = isPlayer;
            _carRenderers = carRenderers;
            _carTrans = carTrans;
            _car = car;
            _artRoot = _car._race._sceneLoader._effectRootObj.transform;

            _artDic = new Dictionary<int, ArtBase>();
            // Effect constructors receive _carTrans and this manager, so _carTrans, _car and
            // _artRoot are assigned above before any createArt call; these six effects exist for
            // every car.
            _artDic.Add(1, createArt(1));
            _artDic.Add(8, createArt(8));
            _artDic.Add(8192, createArt(8192));
            _artDic.Add(2, createArt(2));
            _artDic.Add(33554432, createArt(33554432));
            _artDic.Add(67108864, createArt(67108864));

            // Only item-mode races add these ids; in other modes they have no entry, so play and
            // stop on them return false.
            if (BusinessManager.Instance._raceBiz._competitionType == StageConstant.CompetitionType.ITEM)
            {
                _artDic.Add(1048576, createArt(1048576));
                _artDic.Add(8388608, createArt(8388608));
                _artDic.Add(4194304, createArt(4194304));
                _artDic.Add(2097152, createArt(2097152));
                _artDic.Add(2048, createArt(2048));
            }
            

            // Effects only the player's own car gets; for other cars play(32768) in the collision
            // handler finds no entry and returns false.
            if (isPlayer)
            {
                _artDic.Add(16384, createArt(16384));
                _artDic.Add(64, createArt(64));
                _artDic.Add(131072, createArt(131072));
                _artDic.Add(262144, createArt(262144));
                _artDic.Add(32768, createArt(32768));
                _artDic.Add(65536, createArt(65536));
            }
            
            // The entry under 524288 is registered only for ghost cars.
            if(_car.getCarInfo()._carType == CarInfo.CarType.GHOST)
            {
                _artDic.Add(524288, createArt(524288));
            }

            // Taken after every Add so the list and the dictionary have the same size.
            _idList = new List<int>(_artDic.Keys);
            _shadow = new Shadow(_carTrans, _car);
            // When the quality setting turns projectors off, the player's scene hides its
            // projector object; the shadow above is still created.
            if (!QualityManager.Instance._isOpenProjector)
            {
                if (isPlayer)
                {
                    _car._race._sceneLoader._sceneModelRoot.transform.Find("Model/Projector").gameObject.SetActive(false);
                }
            }
            // Sets the far reflection cubemap before the first reflection tick; the call after it
            // runs one tick with a fixed dt of 0.02, speed 10, the car's current angles and
            // downward gravity, so every effect, the shadow and the reflection matrices start from
            // a set state.
            changeSkybox();
            loop(0.02f, 10f, _carTrans.eulerAngles, Vector3.down);
            
        }

        private void changeSkybox()
        {
            // Indexes the stage map list by the race's map id, so that id must be a valid index;
            // only the first renderer gets the far cubemap, and an empty renderer list throws
            // here.
            string path = DaoManager.Instance._stageDao._mapDataList[(int)BusinessManager.Instance._raceBiz._mapId]._skybox;
            Cubemap cubemap2 = Resources.Load<Cubemap>(path);
            _carRenderers[0].material.SetTexture("_FarCube", cubemap2);
        }

        public RoadType getRoadType()
        {
            return _roadType;
        }

        public bool IsPlayer()
        {
            return _isPlayer;
        }

        public bool IsDrift()
        {
            return _isDrift;
        }

        /// <summary>
        /// Called each tick by the race: effects tick in _idList order, then the shadow with the
        /// given gravity, then the reflection rotation.
        /// </summary>
        public void loop(float dt, float speed, Vector3 euler, Vector3 gravity)
        {
            // 特效
            for (int i = 0; i < _artDic.Count; i++)
            {
                _artDic[_idList[i]].loop(dt);
            }
            // 阴影
            _shadow.loop(gravity, dt);
            loopCarReflect(speed, euler);
        }

        /// <summary>
        /// Example for the player: with speed 10 on every call, _distance goes 10, 20, 30; at 30
        /// and a frame time of 0.02 s the near map pitches 30 × 0.02 × 1 = 0.6 degrees and the far
        /// map 0.06 degrees, each then yawed by the negative of the car's heading. The angle uses
        /// Unity's frame time, not the dt passed to loop.
        /// </summary>
        private void loopCarReflect(float speed,Vector3 euler)
        {
            //如果是玩家的话更新汽车的反射贴图
            if (_isPlayer)
            {
                _farCubemapSpeed = 0.1f;
                _closeCubemapSpeed = 1;
                _distance += speed;
                for (int i = 0; i < _carRenderers.Count; i++)
                {
                    Vector3 carEuler = euler;
                    Quaternion closeQuaternion = Quaternion.Euler(_distance * Time.deltaTime * _closeCubemapSpeed, 0, 0) * Quaternion.Euler(0, -carEuler.y, 0);
                    Quaternion farQuaternion = Quaternion.Euler(_distance * Time.deltaTime * _farCubemapSpeed, 0, 0) * Quaternion.Euler(0, -carEuler.y, 0);
                    _closeCubemapMtx.SetTRS(Vector3.zero, closeQuaternion, Vector3.one);
                    _farCubemapMtx.SetTRS(Vector3.zero, farQuaternion, Vector3.one);
                    // Every renderer gets the same pair of matrices, each set on that renderer's
                    // own material.
                    _carRenderers[i].material.SetMatrix("_CloseRotation", _closeCubemapMtx);
                    _carRenderers[i].material.SetMatrix("_FarRotation", _farCubemapMtx);
                }
            }

        }

        //播放或者停止
        public virtual bool play(int artId, ArtPlayMode mode)
        {
            // An unknown id returns false and leaves _state alone; a known id ORs its bit in, e.g.
            // _state 0 then play(8) gives 8 and play(2) gives 10, and replaying a set effect
            // changes no bits.
            if (_artDic.ContainsKey(artId)) {

                _artDic[artId].playParticle(true, mode);
            }
            else
            {
                return false;
            }

            _state = _state | (uint)((uint)artId);

            return true;
        }

        //播放或者停止
        public virtual bool play(int artId)
        {
            // The event handlers make their single-argument calls through this virtual method, so
            // a subclass that overrides it changes what those handlers do.
            return play(artId, ArtPlayMode.Normal);
        }

        /// <summary>
        /// Starts the effect's animator state by name instead of its particles, and marks the bit
        /// the same way; unknown ids return false.
        /// </summary>
        public virtual bool play(int artId, string name)
        {
            bool flag = false;
            if (_artDic.ContainsKey(artId))
            {
                _artDic[artId].playAnimatorByName(name);
                _state = _state | (uint)artId;
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Shows or hides the effect and sets or clears its bit to match; an unknown id returns
        /// false with no change.
        /// </summary>
        public virtual bool playState(int artId, bool isShow)
        {
            bool flag = false;
            if (_artDic.ContainsKey(artId))
            {
                _artDic[artId].playIsShow(isShow);
                if (isShow)
                {
                    _state = _state | (uint)artId;
                }
                else
                {
                    _state = _state & ~((uint)artId);
                }
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// Attaches or detaches an effect without touching _state; unknown ids are ignored.
        /// </summary>
        public virtual void Attach(int artId, bool isAttach)
        {
            if (_artDic.ContainsKey(artId))
            {   
                _artDic[artId].attach(isAttach);
            }
        }

        //播放或者停止
        public virtual bool stop(int artId)
        {
            return stop(artId, ArtPlayMode.Normal);
        }

        //播放或者停止
        public virtual bool stop(int artId, ArtPlayMode mode)
        {
            // Clears the bit with AND NOT: _state 10 and stop(8) gives 2; stopping an effect whose
            // bit is already clear leaves _state as it was but still calls playParticle(false).
            if (_artDic.ContainsKey(artId))
            {
                _artDic[artId].playParticle(false, mode);

                _state = _state & ~((uint)artId);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true without touching any effect or _state.
        /// </summary>
        public bool pause(int artId)
        {
            return true;
        }
        
        /// <summary>
        /// Casts the id to EffectType and builds the matching effect around this car; an id with no
        /// case gives null, which init would still store.
        /// </summary>
        public ArtBase createArt(int artId)
        {
            ArtBase artBase = null;
            switch ((EffectType)artId)
            {
                case EffectType.Nos:
                    artBase = new Nos(_carTrans, this);
                    break;
                case EffectType.TireMask:
                    artBase = new TireMask(_carTrans, this);
                    break;
                case EffectType.Spark:
                    artBase = new Spark(_carTrans, this);
                    break;
                case EffectType.Explode:
                    artBase = new Explode(_carTrans, this);
                    break;
                case EffectType.NosWindLine:
                    artBase = new NosWindLine(_carTrans, this);
                    break;
                case EffectType.NosWindLineByCam:
                    artBase = new NosWindLineByCam(_carTrans, this);
                    break;
                case EffectType.NosRadialBlur:
                    artBase = new NosRadialBlur(_carTrans, this);
                    break;
                case EffectType.Disturb:
                    artBase = new Disturb(_carTrans, this);
                    break;
                case EffectType.Locked:
                    artBase = new Aim(_carTrans, this);
                    break;
                case EffectType.TipArrow:
                    artBase = new TipArrow(_carTrans, this);
                    break;
                case EffectType.Taillight:
                    artBase = new Taillight(_carTrans, this);
                    break;
                case EffectType.TailFire:
                    artBase = new TailFire(_carTrans, this);
                    break;
                case EffectType.LightTrail:
                    artBase = new LightTrail(_carTrans, this);
                    break;
                case EffectType.Shelter:
                    artBase = new Shelter(_carTrans, this);
                    break;
                case EffectType.Imprison:
                    artBase = new Imprison(_carTrans, this);
                    break;
                case EffectType.AirShip:
                    artBase = new AirShip(_carTrans, this);
                    break;
                case EffectType.Protect:
                    artBase = new Protect(_carTrans, this);
                    break;
                case EffectType.CollisionEffect:
                    artBase = new CollisionEffect(_carTrans, this);
                    break;
                case EffectType.VintageScreen:
                    artBase = new VintageScreen(_carTrans, this);
                    break;
                case EffectType.Ghost:
                    artBase = new Ghost(_carTrans, this);
                    break;
                case EffectType.Rage:
                    artBase = new Rage(_carTrans, this);
                    break;
                

            }
            return artBase;
        }

        public virtual bool onStart(int eventId, int param)
        {
            // Integer-parameter events; this handler always returns false.
            switch (eventId)
            {
                // param is a physics layer; the road type is stored before the plays, so
                // getRoadType already holds the new value when they start.
                case Event.EVENT_CHECK_ROAD:
                    changeRoadType(param);
                    play(2);
                    play(4);
                    break;
                case Event.EVENT_DRIFT:
                    // Drift start first runs the road-change case with the same layer, then starts
                    // 8192 in Immediately mode and sets the drift flag.
                    onStart(Event.EVENT_CHECK_ROAD, param);
                    play(8192, ArtPlayMode.Immediately);
                    _isDrift = true;
                    break;
                default:
                    break;
            }
            return false;
        }

        public virtual bool onStart(int eventId, float param)
        {
            return false;
        }

        public virtual bool onStart(int eventId, Collision param)
        {
            Collision collision;
            float normalDot;
            Vector3 point;

            // On collision enter, plays 8, moves the entry under key 8, which is cast to Spark, to
            // the side of the car that was hit, then plays 32768.
            switch (eventId)
            {
                case Event.EVENT_COLLISION_DETECT:
                    collision = param;
                    play(8);

                    // The sign of the dot product of the car's right axis with the first contact
                    // normal picks a side: a positive dot becomes -1 and uses the spark's left
                    // point, zero or negative becomes 1 and uses the right point. The collision
                    // must have at least one contact.
                    normalDot = Vector3.Dot(_carTrans.right, collision.contacts[0].normal);
                    normalDot = normalDot > 0 ? -1 : 1;

                    point = collision.contacts[0].point;
                    // Caps the contact height at the car's pivot height.
                    if (point.y > _carTrans.position.y)
                    {
                        point.y = _carTrans.position.y;
                    }

                    // If the entry under key 8 were not a Spark, the cast would give null and the
                    // lines below would throw.
                    Spark spark = _artDic[8] as Spark;
                    if (normalDot == -1)
                    {
                        // Per axis, the offset adds the car's local position and the chosen spark
                        // point's local position to the contact point.
                        point.y = point.y + (_carTrans.localPosition.y + spark._leftPoint.transform.localPosition.y);
                        point.x = point.x + (_carTrans.localPosition.x + spark._leftPoint.transform.localPosition.x);
                        point.z = point.z + (_carTrans.localPosition.z + spark._leftPoint.transform.localPosition.z);
                    }
                    else
                    {
                        point.y = point.y + (_carTrans.localPosition.y + spark._rightPoint.transform.localPosition.y);
                        point.x = point.x + (_carTrans.localPosition.x + spark._rightPoint.transform.localPosition.x);
                        point.z = point.z + (_carTrans.localPosition.z + spark._rightPoint.transform.localPosition.z);
                    }
                    // The spark faces the car's forward direction at the computed point.
                    _artDic[8].setPosAndForward(point, _carTrans.forward);
                    
                    play(32768);

                    break;
                default:
                    break;
            }
            return false;
        }

        public virtual bool onStart(int eventId, Collider param)
        {
            return false;
        }

        public virtual bool onStart(int eventId)
        {
            return false;
        }

        public virtual bool onExit(int eventId, Collider param)
        {
            return false;
        }

        public virtual bool onExit(int eventId)
        {
            return false;
        }

        public virtual bool onExit(int eventId, int param)
        {
            // Drift end stops 2, 4 and 8192 and clears the drift flag; a road change stores the
            // new type and stops 2 and 4. Always returns false.
            switch (eventId)
            {
                case Event.EVENT_DRIFT:
                    stop(2);
                    stop(4);
                    stop(8192);

                    _isDrift = false;
                    break;

                case Event.EVENT_CHECK_ROAD:
                    changeRoadType(param);
                    stop(2);
                    stop(4);
                    break;
                default:
                    break;
            }
            return false;
        }

        public virtual bool onExit(int eventId, float param)
        {
            return false;
        }

        public virtual bool onExit(int eventId, Collision param)
        {
            switch (eventId)
            {
                // Collision end stops both collision effects; stop(32768) returns false on cars
                // without that entry.
                case Event.EVENT_COLLISION_DETECT:
                    stop(8);
                    stop(32768);
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Only the normal road layer and the jump board layer change the type; any other layer
        /// keeps the previous type.
        /// </summary>
        protected void changeRoadType(int layer)
        {
            if (layer == LayerManager.LAYER_ROAD_NORMAL)
            {
                _roadType = RoadType.Normal;
            }

            if (layer == LayerManager.LAYER_JUMP_BOARD)
            {
                _roadType = RoadType.Brick;
            }
        }
        
        
        /// <summary>
        /// Gives the mask that setArtState on another manager consumes.
        /// </summary>
        public UInt64 getArtState()
        {
            return _state;
        }
        
        /// <summary>
        /// Applies a whole mask at once: XOR finds the differing bits and only those effects are
        /// started or stopped immediately. Example: _state 10 (bits 1 and 3) and state 3 (bits 0
        /// and 1) differ by 9, so bit 0 starts, bit 3 stops and bit 1 is left alone.
        /// </summary>
        public void setArtState(UInt64 state)
        {
            UInt64 targetState = state & UInt64.MaxValue;
            UInt64 stateDiff = targetState ^ _state;
            if (stateDiff > 0) {
                // Only bits 0 to 31 are checked, matching the uint casts used when bits are set;
                // higher bits are stored but never acted on.
                for (int i = 0; i < 32; ++i) {
                    if ((stateDiff & (1UL << i)) > 0) {
                        bool isPlay = (targetState & (1UL << i)) != 0;
                        // A differing bit with no entry is only logged.
                        if (_artDic.ContainsKey(1 << (i & 31)))
                        {
                            _artDic[1 << (i & 31)].playParticleImmediately(isPlay);
                        }
                        else
                        {
                            Debug.Log("this key not found:" + (1 << i));
                        }
                    }
                }
               
                // Stored as given, including bits without an entry, so a later call with the same
                // mask finds no difference and does nothing.
                _state = targetState;
            }
        }

        public virtual bool onEvent(int eventId, Collision param)
        {
            return false;
        }

        /// <summary>
        /// Only empties the dictionary; afterwards loop runs no effect ticks because _artDic.Count
        /// is zero, while the shadow and reflection still update.
        /// </summary>
        public virtual void destroy()
        {
            _artDic.Clear();
        }
    }
}
