/*
 * Shared race controller. It loads a race over many calls to stepInit, runs the start countdown,
 * keeps the race clock, and owns the cars and the live items. stepInit advances at most one step
 * per call, so it must be called repeatedly until initFinish reports step 16. Steps 2 to 7 create
 * the WPBinder and SceneLoader that update, initRace and createItems rely on. updateItem steps the
 * registered items, pause and resume toggle a flag bitmask together with Unity's time scale, and
 * the waypoint callbacks run events attached to waypoints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race {
    public class RaceControllerBase:IWPTrackListener {

        public enum GAMESTATE
        {
          UNKONW,
          START,
          RACING,
          ENDING,
          NOTMATH
        };

        /// <summary>
        /// Bit flags combined in _pause_flag. The clock in update runs only while no flag is set,
        /// so it stops both while paused and before the start.
        /// </summary>
        public const uint RACE_PAUSE = 0x00000001;
        public const uint RACE_NOT_START = 0x00000002;
        public const uint RACE_END_AWARD = 0x00000004;

        public static float     s_winDealySettle = 3F;
        public static float s_failDealySettle = 3F;
        public static float s_camera_follow_delay = 1F;
        public static float s_camera_follow_time = 2F;

        protected CarPlayer     _player;
        protected uint          _pause_flag;

        public RaceData         _raceData;
        /// <summary>
        /// Race time in seconds; loadLevelData resets it, and update advances it only while
        /// _pause_flag is zero.
        /// </summary>
        public float            _eclipseTime;
        protected int           _tips_lap = 0;
        /// <summary>
        /// Countdown value; waitStart sets it to 9, and countDown lowers it.
        /// </summary>
        protected float         _timer;
        /// <summary>
        /// Set for LICENSE and GHOST races. In these races countDown skips the 3-2-1 sequence and
        /// starts the race on its first whole-number drop.
        /// </summary>
        public bool         _isCountDown;

        // 暂时不最理这个依赖
        public IFirRacingViewC _view;
        public RaceControllerBase.GAMESTATE _raceState = GAMESTATE.UNKONW;
        public bool _isTextBookEnd = false;

        protected List<CarBase>     _cars = new List<CarBase>(8);
        protected Dictionary<int, CarBase> _carinsIdDic = new Dictionary<int,CarBase>();
        /// <summary>
        /// Items stepped by updateItem. addItem only admits items in state 1 and never lists an
        /// item twice.
        /// </summary>
        protected List<ItemBase>    _items = new List<ItemBase>(50);
        public RaceCameraManager _camera { get; protected set; } 

        public List<WP[]>    _ways { get; protected set; }
        public int          _targetLap { get; protected set; }
        public bool         _lastLap { get; protected set; }

        public SceneLoader  _sceneLoader { get; protected set; }
        public WPBinder   _wpBinder { get; private set; }

        public int _step { get; set; }
        public int _isGameEnd { get; protected set; }

        private int lastInt = 0;
        /// <summary>
        /// True until countDown's first whole-number drop in countdown mode.
        /// </summary>
        private bool _isFirst = true;
        public void cutDownView(float time) {

            //实际倒计时值
            int time2 = Mathf.CeilToInt(time);
            // The value is rounded up, so 2.3 s left shows 3 and exactly 2.0 shows 2. The view
            // receives a new value only when this number changes, which is about once per second.
            if (lastInt != time2) {
              _view._specialItemCountDown = time2;
              lastInt = time2;
              D.c(lastInt);
            }
          }

       
        //===========================================
        virtual public int stepInit() {
            // The first call only fetches the race data (message 11) and opens the START view. The
            // step becomes 1 when data arrived; otherwise it stays 0, and the next call fetches
            // again because _raceData is still null.
            if(_raceData == null) {
                _raceData = NotificationCenter.getInstance().recvMessage(11) as RaceData;

                //判定竞速模式为证照或鬼影
                if (_raceData != null &&
                    (_raceData._raceType == StageConstant.CompetitionType.LICENSE ||
                    _raceData._raceType == StageConstant.CompetitionType.GHOST )) {
                    _isCountDown = true;
                }

                _step = 0;
                if(_raceData != null) {
                    _step = 1;
                }

                // 加载界面
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.START);

            } else {
                // Each later call runs the loader for the current step and advances by one only
                // when that loader returns true, so a loader returning false is retried on the
                // next call.
                switch(_step) {
                    case 1:
                        if(loadLevelData()) 
                            ++_step;
                        break;
                    case 2: // 加载场景
                    case 3: // 加载Effect
                    case 4: // 加载车位置
                    case 5: // 加载终点线
                    case 6: // 加载321GO
                    case 7: // 初始化相机相关信息
                        // Steps 2 to 7 all go through loadScene, which switches on _step. Step 3
                        // is never advanced here, so every call while _step is 3 reaches
                        // loadScene's case 3 again. The sequence moves past 3 only when _step is
                        // set through its public setter.
                        if(loadScene() && _step != 3) ++_step;
                        break;
                    case 8: // 加载赛道
                        if(loadWay())
                            ++_step;
                        break;
                    case 9: // 加载比赛
                        if(initRace())
                            ++_step;
                        break;
                    case 10: // 初始化汽车
                        if(initCar())
                            ++_step;
                        break;
                    case 11: // 初始化汽车位置
                        if(initCarsPos())
                            ++_step;
                        break;
                    case 12: // 初始化道具
                        if(initItem())
                            ++_step;
                        break;
                    case 13: // 初始化相机
                        if(initCamera())
                            ++_step;
                        break;
                    case 14: // 初始化界面
                        if(initView())
                            ++_step;
                        break;
                    case 15: // 其他一些逻辑
                        if(initExtra())
                            ++_step;
                        break;
                }
            }

            return _step;
        }

        virtual public bool initFinish() {
            // Step 16 is reached only after initExtra at step 15 has succeeded.
            return _step >= 16;
        }

        virtual public uint getPauseState() {
            return _pause_flag;
        }

        public int getTotalLap() {
            return _targetLap;
        }

        public void setTotalLap(int lap) {
            this._targetLap = lap;
        }

        virtual public void update(float dt) {
            if(_pause_flag == 0)
                _eclipseTime += dt;


            if(_sceneLoader != null) {
                _sceneLoader.update(dt);
            }

            // _wpBinder is created in loadScene at step 2, so update needs loading to have passed
            // that step.
            _wpBinder.update(dt);

        }

        virtual public void fixedUpdate(float dt) {
            
        }

        virtual public bool checkGameEnd() {
            return false;
        }

        virtual public void updateItem(float dt) {
            // The count is read once, so items appended during the loop are first stepped on the
            // next call. When an item in state 5 is removed, decrementing both i and itemNum keeps
            // the walk aligned with the shortened list.
            int itemNum = _items.Count;
            for(int i = 0; i < itemNum; ++i) {
                ItemBase item = _items[i];
                if(item.getState() != 5) {
                    item.fixedUpdate(dt);
                } else {
                    removeItem(i);
                    --i;
                    --itemNum;
                }
            }
        }

        virtual protected void removeItem(int i) {
            ItemBase item = _items[i];
            item.death();
            _items.RemoveAt(i);
        }



        public virtual void countDown(float dt) {
            // timer  8-5 结束倒数

            if(_timer <= 0)
                return;

            // Only the integer part matters. An action fires on a call where truncation drops by
            // exactly one, e.g. from 8.01 to 7.99.
            int old = (int)_timer;

            // The timer falls by 0.66 per second, so each whole number lasts about 1.5 s. Because
            // 9 minus any positive step truncates to 8, the first call with a positive dt already
            // fires cur 3. The go signal, when _timer falls below 6, comes about 4.5 s later.
            _timer -= dt * 0.66f;

            int timer = (int)_timer;
            int cur;
            if(old - timer == 1) {

                // In countdown mode only the first drop does anything: it starts the race, sends
                // notification 13 with 3 and then 0, and plays the tyre sound. Later drops return
                // before the final notify(20).
                if(_isCountDown && !_isFirst) {
                    return;
                }

                if(_isCountDown && _isFirst) {
                    start();

                    NotificationCenter.getInstance().notify(13, 3); // 关闭loading画面
                    NotificationCenter.getInstance().notify(13, 0); // 开始倒数
                    AudioManager.Instance.play(AudioManager.SOUND_TYRESLIP);
                    if(Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.LICENSE)
                    {
                        AudioManager.Instance.playBG(AudioConstant.RACESCENE_BGM1);
                    }
                    
                    _isFirst = false;
                    return;
                }

                
                // At 5 the not-started flag is cleared, in the same call in which cur becomes 0
                // and the state turns RACING.
                if(timer == 5) {
                    start();
                }

                if(timer < 9 && timer >= 5) {

                    // Whole values 8, 7, 6 and 5 map to cur 3, 2, 1 and 0. At cur 3 the code plays
                    // SOUND_COUNTDOWN_3 with the motor, starts the music and sets START. At cur 0
                    // it stops the motor, starts the car effects, sets RACING and switches the
                    // camera.
                    cur = timer - 5;

                    switch(cur) {
                        case 0:
                            AudioManager.Instance.stop(AudioManager.SOUND_MOTOR);
                            AudioManager.Instance.play(AudioManager.SOUND_TYRESLIP);

                            int num = _cars.Count;
                            for(int i = 0; i < num; ++i) {
                                _cars[i].playEffect(2);
                                _cars[i].playEffect(4);
                                if (_cars[i].getCarInfo()._carType == CarInfo.CarType.GHOST)
                                {
                                    _cars[i].playEffect(524288);
                                }
                            }
                            
                            break;
                        case 1:
                            AudioManager.Instance.play(AudioManager.SOUND_COUNTDOWN_1);
                            break;
                        case 2:
                            AudioManager.Instance.play(AudioManager.SOUND_COUNTDOWN_2);
                            break;
                        case 3:
                            AudioManager.Instance.play(AudioManager.SOUND_COUNTDOWN_3);
                            AudioManager.Instance.play(AudioManager.SOUND_MOTOR);
                            break;
                    }

                    NotificationCenter.getInstance().notify(13, cur);
                    if(cur == 0) {
                        _raceState = RaceControllerBase.GAMESTATE.RACING;
                        NotificationCenter.getInstance().notify(601, _raceState);
                        _camera.changeState(Race.CameraState.Racing);//开启加速镜头效果
                    }

                    if(cur == 3) {
                        AudioManager.Instance.playBG(AudioConstant.RACESCENE_BGM1);
                        _raceState = RaceControllerBase.GAMESTATE.START;
                        NotificationCenter.getInstance().notify(601, _raceState);
                    }

                   

                }

                int i2;
                // Three whole numbers after the go signal, about 4.5 s later, the two effects
                // started at cur 0 are stopped on every car.
                if(timer == 2) {
                    for(i2 = 0 ; i2<_cars.Count ; ++i2) {
                        _cars[i2].stopEffect(4);
                        _cars[i2].stopEffect(2);

                    }
                }

               
            }
            

            // Every call that reaches this line reports the time left before the go signal; the
            // value turns negative once the race has started.
            NotificationCenter.getInstance().notify(20, _timer - 5);
        }

        virtual protected bool loadLevelData() { 
                long time = DateTimeUtil.GetTimestampMS();
                // Loading marks the race as not started and zeroes the clock; the start call in
                // countDown later clears this flag.
                _pause_flag |= RACE_NOT_START;
                _eclipseTime = 0;

                var l = NotificationCenter.getInstance().recvMessage(403);
                // The lap count comes from message 403 when present; otherwise _targetLap keeps
                // its current value.
                if(l != null) {
                    _targetLap = (int)l;
                }
                long time1 = DateTimeUtil.GetTimestampMS() - time;
                D.c("加载步骤:" + _step + "耗时" + time1 + "毫秒");

                return true; 
        }
        virtual protected bool loadScene() {
                long time = DateTimeUtil.GetTimestampMS();
            switch (_step)
            {
                case 2:
                    // The binder and the scene loader are both created here, before any later step
                    // uses them; the loader gets its prefab from _raceData.
                    _wpBinder = new WPBinder(this);
                    _sceneLoader = SceneLoader.create(_raceData._prefab,this);

                    break;
                case 3:
                // The scene load runs as a coroutine, so this call returns before loading is done.
                CoroutineTool.startCoroutine(_sceneLoader.loadScene());

                    break;
                case 4:
                _sceneLoader.loadCarPosition() ;

                    break;
                case 5:
                _sceneLoader.loadLapFinish() ;
                    break;
                case 6:
                _sceneLoader.load321Go() ;
                    break;
                case 7:
                _sceneLoader.initCamera();
                    break;

            }
            long time1 = DateTimeUtil.GetTimestampMS() - time;
            D.c("加载步骤:" + _step + "耗时" + time1+"毫秒");
            return true;
        }


        virtual protected bool loadWay() { return true; }
        virtual protected bool initRace() {
                long time = DateTimeUtil.GetTimestampMS();
                _sceneLoader.initSceneItem();

                long time1 = DateTimeUtil.GetTimestampMS() - time;
                D.c("加载步骤:" + _step + "耗时" + time1 + "毫秒");
                return true; 
        }
        virtual protected bool initCar() { return true; }
        virtual protected bool initCarsPos() { return true; }
        virtual protected bool initItem() { return true; }
        virtual protected bool initCamera() {  return true; }
        virtual protected bool initView() { return true; }
        virtual protected bool initExtra() {
                long time = DateTimeUtil.GetTimestampMS();

 // The controller registers itself as the player's waypoint listener, and each non-player car then
 // runs initSpecialItem.
 if(_player != null) {
                _player.setWPListener(this); _player.initFinish();
} int num = _cars.Count; 
            for(int i = 0; i < num; ++i) {
                if(!_cars[i].isPlayer()) {//加载ai的随机道具
                    _cars[i].initSpecialItem();
                }
            }
            long time1 = DateTimeUtil.GetTimestampMS() - time;
            D.c("加载步骤:" + _step + "耗时" + time1 + "毫秒");
            return true; 
          }

        virtual public void onLoadingFinish() {

        }

        virtual public WPTrack genWPTrack() {
            if(_ways != null) {
                return new WPTrack(_ways);
            }
            return null;
        }

        virtual public List<CarBase> getCars() {
            return _cars;
        }

        virtual public CarBase findCarByInstanceID(int id) {
            CarBase car = null;

            if(_carinsIdDic.TryGetValue(id, out car))
                return car;

            return null;
        }

        virtual public CarBase getPlayerCar() {
            return _player;
        }

        virtual public bool addItem(ItemBase item) {
            bool success = false;
            if(item == null) {

            } else if(item.getState() == 1) {
                if(_items.Contains(item)) {

                } else {
                    _items.Add(item);
                }
                success = true;
            }

            return success;
        }

        virtual protected void waitStart() {
            _timer = 9;
        }

        virtual public void pause(bool isStopGame) {
            // Car sounds are paused only on the transition into pause, so repeated pause calls do
            // not pause them again. With isStopGame set, Time.timeScale is left as it is, and only
            // the flag stops the race clock.
            if((_pause_flag & RACE_PAUSE) == 0 && _cars != null) {
                int i = 0;
                for(i = 0 ; i<_cars.Count ; ++i) {
                    _cars[i].pauseSound();
                }
            }
            _pause_flag |= RACE_PAUSE;

            if(!isStopGame) {
                Time.timeScale = 0;
            }
        }

        virtual public void resume() {
            // Sounds resume only if the pause flag was set, but the time scale is always restored
            // to 1.
            if((_pause_flag & RACE_PAUSE) > 0) {
                int i = 0;
                for(i = 0 ; i<_cars.Count ; ++i) {
                    _cars[i].unPauseSound();
                }
            }
            _pause_flag &= ~RACE_PAUSE;
            Time.timeScale = 1;
        }

        virtual public void start() {
            _pause_flag &= ~RACE_NOT_START;
        }

        virtual public void destroy() {
            removeAllCars();
            _carinsIdDic.Clear();

            ItemPool.Instance.destroy();

            _camera.destroy();
            _ways.Clear();

            // _cars, _carinsIdDic and _ways are left null, so a second destroy, or any later
            // lookup in them, throws a NullReferenceException.
            _cars = null;
            _carinsIdDic = null;
            _ways = null;

            AudioManager.Instance.stop(AudioConstant.RACESCENE_BGM1);
            MonoSingleton<PrefabPool>.Instance.Clear();

        }

        virtual protected void createItemsOld(List<ItemData> itemList) {
            if(itemList == null) {
                return;
            }
            WPTrack wpt = genWPTrack();

            int num = itemList.Count;
            int count, k;
            float offset;
            float interval;
            float height;
            float extend;
            for(int i = 0; i < num; ++i) {
                // Each entry starts from the first waypoint of its way, then walks _distance along
                // the track to find a waypoint and the offset t past it. Entries for which no
                // waypoint is found are skipped.
                WP wp = wpt.getWPList()[(int)itemList[i]._wayID][0];
                wpt.setWP(wp, wp._position);
                float t;
                WP nextWp = wpt.getWP(itemList[i]._distance, out t);
                if(nextWp == null) {
                    continue;
                }
                Debug.Log("WP:" + nextWp._uniqueID);
                height = itemList[i]._height;
                interval = itemList[i]._interval;
                // count is how many slots of width interval fit across the road. When more than 6
                // fit, the offset moves by (count/2 - 3) slots so that a row of six is centred.
                // For example, a 10-unit road with interval 1 gives 10 slots and a shift of 2.
                count = Mathf.CeilToInt((nextWp._right.magnitude + nextWp._left.magnitude) / interval);
                Vector3 dir = nextWp._right.normalized;
                offset = itemList[i]._offset + (count <= 6 ? 0 : (count / 2f - 3f) * interval);

                count = Mathf.Min(count, itemList[i]._count);
                if(nextWp != null) {
                    for(k = 0 ; k<count ; ++k) {
                        ItemBase item = generateItem(itemList[i]._itemID);
                        item.getTarget().forward = nextWp._forward;
                        item.getTarget().right = nextWp._right;
                        // Each item sits t along the waypoint's forward, at its slot centre
                        // measured from the road's left edge plus one extra unit of dir, and
                        // height along the waypoint's up.
                        item.getTarget().position = nextWp._position + nextWp._forward * t + dir
                            + (offset + interval * k + interval * 0.5f - nextWp._left.magnitude) * dir + nextWp._up * height;

                        // Unlike createItems, these items are not bound to the waypoint binder.
                        addItem(item);
                    }
                }


            }

            // The temporary track is destroyed once every entry has been placed.
            wpt.destroy();
            wpt = null;

        }

        virtual protected void createItems(List<ItemData> itemList) {
            if(itemList == null) {
                return;
            }

            int num = itemList.Count;
          
            for(int i = 0; i < num; ++i) {
                ItemBase item = generateItem(itemList[i]._itemID);
                // Items take their pose straight from the data. Each is registered for updates and
                // bound to the waypoint binder, which must already exist from step 2.
                item.getTarget().position = itemList[i]._pos;
                item.getTarget().rotation = itemList[i]._rot;

                addItem(item);
                _wpBinder.bindObj(item);
            }

        }

        public bool isSpeedMatch()
        {
           // Every race type other than ITEM counts as a speed match.
           return !(_raceData._raceType == StageConstant.CompetitionType.ITEM);
        }

        virtual protected ItemBase generateItem(Int16 item_id) {
            // Items come from the shared item pool rather than being constructed here.
            return ItemPool.Instance.pickEmptyItem(item_id);
        }

        virtual protected void removeAllCars() {
            _carinsIdDic.Clear();
            int num = _cars.Count;
            for(int i = 0; i < num; ++i) {
                _cars[i].destroy();
            }
            _cars.Clear();
        }

        virtual protected void removeOtherItem() {
            int num = _items.Count;
            for(int i = 0; i < num; ++i) {
                ItemBase item = _items[i];
                // Every item whose id is not 1 is removed, with death called on it; the i and num
                // adjustments keep the loop aligned with the shortened list.
                if(item.getID() != 1) {
                    removeItem(i);
                    --i;
                    --num;
                }
            }
        }

        public void onCross(WP wp) {
            if(wp._exEvents != null) {
                List<ExEventBase> evts = wp._exEvents;

                int num = evts.Count;
                for(int i = 0 ; i<num ; ++i) {
                    if(evts[i]._eventType == 1003) {
                        // Events of type 1003 run at most once per _uniqueID and only on the last
                        // lap. The dictionary is read before _lastLap is tested, so it must
                        // already hold a key for every such id, even outside the last lap, or the
                        // indexer throws KeyNotFoundException.
                        if(!_lastLapEvent[evts[i]._uniqueID] && _lastLap)       //只添加一次
                        {
                            _lastLapEvent[evts[i]._uniqueID] = true;
                            evts[i].execute();

                            UnityEngine.Debug.Log("头名车过线，播放烟花");
                        }
                    } else if(evts[i]._eventType == 1004) {
                        evts[i].execute();
                    } else {
                        evts[i].execute();
                    }
                }
            }
        }

        /// <summary>
        /// Per-event flags for the once-only type 1003 events in onCross; an entry becomes true
        /// once its event has run.
        /// </summary>
        public Dictionary<int, bool> _lastLapEvent = new Dictionary<int, bool>();

        public void setTextBookEnd(ExEventBase ex)//课本模式结束，屏蔽角色连续播报
        {
            // The event argument is not used; only the flag is set.
            _isTextBookEnd = true;
        }

        public void onReverse(WP wp) {
            if(wp._exEvents != null) {
                List<ExEventBase> evts = wp._exEvents;
                int num = evts.Count;
                for(int i = 0 ; i<num ; ++i) {
                    // Crossing a waypoint in reverse runs all of its events, without the last-lap
                    // or once-only checks used in onCross.
                    evts[i].execute();
                }
            }
        }

        public void onTurn(WP wp, bool isRev) {


        }


    }


}
