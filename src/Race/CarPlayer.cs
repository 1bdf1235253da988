/*
 * Handles a player car on top of CarBase. Input arrives through the onStart/onExit/onEvent
 * overloads; each one first offers the event to the base class and handles turn, drift, NOS or
 * collision here only when the base returns false. Drift start and exit keep the move component,
 * suspension (_sus), art manager, statistics and UI notifications in step, and a long enough drift
 * that no collision ended grants a BuffDirAcc. compLoop and driftLoop run each frame: optional
 * auto-drive, movement, suspension, art, statistics, timers and a reverse-driving countdown. When
 * that countdown expires, reset puts the car back on the current waypoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race {
	public class CarPlayer : CarBase {
		public CarPlayer(CarInfo info, RaceControllerBase c, int num)
			: base(info, c, num) {
			// Starts in manual mode; the NOTI_ISAUTODRIVE notification registered in init toggles
			// this later.
			_isAutoDrive = false;
		}

		/// <summary>
		/// Seconds after releasing a drift with the brake held during which a new Event.DRIFT start
		/// is refused; driftLoop counts it down.
		/// </summary>
		protected const float DirContinuousTime = 0.5f;
		protected const int CONSOLE_TYLE = AudioManager.SOUND_DRIFT;
		protected const float REVERSE_RETURN_TIME = REVERSE_CD;
		protected const float MAX_CAR_SPEED = 40f;
		protected const float OFFSET_WALL = 8f;

		/// <summary>
		/// Time of the last collision slow-down, used to apply speed loss at most once every 0.3 s.
		/// </summary>
		float _collision_timestamp;
		/// <summary>
		/// Time of the last collision counted in statistics; compared with _collIntervalTime.
		/// </summary>
		float _preTime;
		/// <summary>  是否处于弯道  </summary>
		public bool _isRound { get; private set; }
		/// <summary>  刚体  </summary>
		private Rigidbody _rigidBody;
		/// <summary>
		/// Countdown that ends a drift once steering has been released; see driftLoop.
		/// </summary>
		protected float _drift_time;

        #region IEvent接口函数
        public override void init() {
            base.init();
            // The handler is registered only for the player, and destroy unregisters it under the
            // same check, so the pair stays balanced.
            if (isPlayer()) //注册锁定的通知
                NotificationCenter.getInstance().regNotify(NotificationType.NOTI_ISAUTODRIVE, setAutoDrive);
        }
		public override void initFinish() {
			base.initFinish();
			// A special item is granted only when the ladder has one and the current id has a
			// positive count in _itemDic.
			if (isPlayer() && Singleton<BusinessManager>.Instance._ladderBiz.isHasSpecialItem() && Singleton<EntityManager>.Instance._ladderEntity._curId >= 0 
				&& Singleton<EntityManager>.Instance._ladderEntity._itemDic.ContainsKey(Singleton<EntityManager>.Instance._ladderEntity._curId) 
				&& Singleton<EntityManager>.Instance._ladderEntity._itemDic[Singleton<EntityManager>.Instance._ladderEntity._curId] > 0) {
				int itemCode = 0;
				// Ids 2, 1 and 0 choose an item code; any other id leaves itemCode at 0 and that
				// code is still picked.
				switch (Singleton<EntityManager>.Instance._ladderEntity._curId) {
					case 2:
						itemCode = ItemBase.ITEM_BOSSY;
						break;
					case 1:
						itemCode = ItemBase.ITEM_GHOST;
						break;
					case 0:
						itemCode = ItemBase.ITEM_RAGE;
						break;
				}
				_specialItem = ItemPool.Instance.pickEmptyItem(itemCode);
				_specialItem.pick(this, _race);
				_race.addItem(_specialItem);
				// The item for id 2 is used as soon as it is picked, not held.
				if (Singleton<EntityManager>.Instance._ladderEntity._curId == 2) {
					useSpecialItem(); //直接使用特殊道具
				}
			}
		}
		public override void destroy() {
			base.destroy();
			if (isPlayer()) //解锁锁的通知
				NotificationCenter.getInstance().unregNotify(NotificationType.NOTI_ISAUTODRIVE, setAutoDrive);
		}
		/// <summary> 设置自动驾驶 </summary>
        private bool setAutoDrive(int a, object o)
        {
            // The payload must be a boxed bool, or the cast throws.
            bool b = (bool)o;
            _isAutoDrive = b;
            return _isAutoDrive;
        }
        /// <summary>
        /// Minimum seconds between two collisions counted in the COLLISION_TIMES statistic.
        /// </summary>
        protected float _collIntervalTime = 3.0f;
		public void setColltervalTime(float time) {
			_collIntervalTime = time;
		}
        #endregion

        #region 输入事件启动函数
        public override bool onEvent(int eventId, Collision param) {
			// Every overload follows this pattern: the base class gets first claim, and a true
			// result stops local handling.
			if (base.onEvent(eventId, param))
				return true;
			switch (eventId) {
				case Event.CAR_COLLISION_DETECT:
					return onEventCollisionDetect(param);
			}
			return false;
		}
		public override bool onStart(int eventId) {
			if (base.onStart(eventId))
				return true;
			switch (eventId) {
				case Event.NOS:
					return onNosBar(true);
			}
			return false;
		}
		public override bool onStart(int eventId, int param) {
			if (base.onStart(eventId, param))
				return true;
			switch (eventId) {
				case Event.TURN:
					return onTurn(param);
			}
			return false;
		}
		public override bool onStart(int eventId, float param) {
			if (base.onStart(eventId, param))
				return true;
			switch (eventId) {
				case Event.DRIFT: 
					// While the post-drift window is running, a drift start is rejected and
					// returns false.
					if(!_beginDirContinuousTimer) {
						_dirContinuousTimer = DirContinuousTime;
						return onStartDrift(param);
					}
					return false;
			}
			return false;
		}
		#endregion

		#region 输入事件结束函数
		public override bool onExit(int eventId, int param) {
			if (base.onExit(eventId, param))
				return true;
			switch (eventId) {
				case Event.TURN: return onTurn(0);
			}
			return false;
		}
		public override bool onExit(int eventId, float param) {
			if (base.onExit(eventId, param))
				return true;
			switch (eventId) {
				case Event.DRIFT:
					// _isDirt is the brake state from inputBrake. Only when the brake is still
					// held does ending the drift open the 0.5 s refusal window.
					if(_isDirt) {
						_beginDirContinuousTimer = true;
						_dirContinuousTimer = DirContinuousTime;
					}
					return onExitDrift(param);
			}
			return false;
		}
		public override bool onExit(int eventId) {
			if (base.onExit(eventId))
				return true;
			switch (eventId) {
				case Event.NOS: return onNosBar(false);
			}
			return false;
		}
		#endregion
		#region 漂移
		/// <summary> 漂移启动后处理 </summary>
		/// <returns>true-中止执行的输入事件</returns>
		protected virtual bool onStartDrift(float t) {
			// While flying, the drift event is swallowed (true) and no drift starts.
			if (_flyFlag)
				return true;
			// Start time of the drift, compared with _endDirTime to decide the BuffDirAcc reward.
			_beginDirTime = _race._eclipseTime;
			playSound(CONSOLE_TYLE);
			_driftFlag = true;

			if (isPlayer()) {
				NotificationCenter.getInstance().notify(NotificationType.CONSOLE_DRIFT_FOCUS, 1);
			}
			_move.startDrift();
			_sus.onStart(Event.DRIFT, t);
			_art.onStart(Event.DRIFT, _lastRoadLayer);
			//派发漂移开始状态
			if (isPlayer()) NotificationCenter.getInstance().postMessage(NotificationType.GUIDE_EXIT_DIR, 0);
			// Starting a new drift cancels any running drift-acceleration buff.
			removeDirAccBuff();
			return true;
		}
		/// <summary> 漂移结束后处理 </summary>
		/// <returns>true-中止执行的输入事件</returns>
		protected virtual bool onExitDrift(float t) {
			_endDirTime = _race._eclipseTime;
			stopSound(CONSOLE_TYLE);
			_driftFlag = false;
			_brakeTime = 0;
			// stopDrift returns the distance drifted, which is later added to the DRIFT_METER
			// statistic.
			float driftMeter = _move.stopDrift();
			// Folds the body's drift yaw into the root transform, so the car keeps heading where
			// the body pointed when the drift ended.
			Quaternion q = Quaternion.AngleAxis(_body.localEulerAngles.y, _body.up);
			_target.rotation = q * _target.rotation;
			_sus.onExit(Event.DRIFT, t);
			_art.onExit(Event.DRIFT, _lastRoadLayer);
			if (isPlayer()) {
				NotificationCenter.getInstance().notify(NotificationType.CONSOLE_DRIFT_FOCUS, 0);
			}

			if(_stat != null) {
				_stat.addValue(StageConstant.ConditionType.DRIFT_METER, driftMeter);
			}

			if (isPlayer()) NotificationCenter.getInstance().postMessage(NotificationType.GUIDE_EXIT_DIR, 1);
			// Reward only if no collision ended the drift, the car is the player and not stalled,
			// and the drift lasted at least DirAccTest._dirDuring seconds.
			if (!_isExitDirByCollison && isPlayer() && !getMoveComp()._stall
				&& _endDirTime - _beginDirTime >= DirAccTest._dirDuring) {
				BuffDirAcc buffDirAcc = new BuffDirAcc();
				addBuff(buffDirAcc);
			}

			// Clears the timing and collision flag so that the next drift is measured fresh.
			_beginDirTime = 0f;
			_endDirTime = 0f;
			_isExitDirByCollison = false;
			return true;
		}
		#endregion

		#region Nos条补给物
		/// <summary>  漂移是否因碰撞而结束  </summary>
		public bool _isExitDirByCollison;
		public float _beginDirTime;
		public float _endDirTime;

		protected virtual bool onNosBar(bool enable) {
			if (enable) onNosBegin();
			else onNosEnd();
			return true;
		}
		#endregion

		/// <summary>
		/// 逆行时显示回正倒计时，恢复正向时关闭倒计时
		/// </summary>
		public override void onTurn(WP wp, bool isRev) {
			base.onTurn(wp, isRev);
            // Reverse state: 0 is normal, 2 is counting down; checkReverseState then moves it to 3
            // (reset) and to 4 (done until the next onTurn).
            if (isRev)
            {
                _reverseState = 2;
            }
            else if (!isRev)
            {
                _reverseState = 0;
                _reverseTravelTime = 0;
            }
			if (isRev) {
                ViewEvent ve = new ViewEvent(ViewConstant.ViewId.RACE, GameLogicEvent.RACE_NOTE_BUBBLE);
                // The bubble shows whole seconds left; -1 tells the view to hide it.
                ve._bundleData.PutObject(Mathf.CeilToInt(REVERSE_RETURN_TIME));
                Singleton<EventCenter>.Instance.send(ve);
			} else {
                ViewEvent ve = new ViewEvent(ViewConstant.ViewId.RACE, GameLogicEvent.RACE_NOTE_BUBBLE);
                ve._bundleData.PutObject(-1);
                Singleton<EventCenter>.Instance.send(ve);
			}
			_isReverse = isRev;
		}

        protected virtual bool onTurn(int dir) {
            _move.turn(dir);
			return true;
		}

		protected override bool onStartNos() {
			onNosBegin();
			return base.onStartNos();
		}
		protected override bool onExitNos() {
			onNosEnd();
			return base.onExitNos();
		}
		protected override bool onStartCollisionDetect(Collision c) {
			base.onStartCollisionDetect(c);
			// Every collision start, even with a null collision, cancels NOS and
			// drift-acceleration buffs.
			removeNosBuff();
			removeDirAccBuff();
			if (c != null) {
				if (_driftFlag) {
					_isExitDirByCollison = true;
					// Marking the exit as collision-caused blocks the BuffDirAcc reward in
					// onExitDrift. Only the player's drift is ended here.
					if (isPlayer()) onExit(Event.DRIFT, 0f);
				}
				if (c.collider.gameObject.layer == LayerManager.LAYER_WALL) {
					_art.onStart(Event.CAR_COLLISION_DETECT, c);
				}
				_sus.onStart(Event.CAR_COLLISION_DETECT, c);
				
				// Pushes the car along the first contact normal, scaled by the move component's
				// collision strength; at least one contact is assumed.
				_move.addExtSpeed(c.contacts[0].normal *  _move._collisionStrength);
				if(isPlayer()) NotificationCenter.getInstance().notify(NotificationType.EFFECT_BROKEN_SCREEN, 0);
				// Counted only after the first second and when more than _collIntervalTime has
				// passed since the last count. For example, with 3.0, hits at 2.0 and 4.0 count
				// once.
				if(_stat != null && _eclipseTime > 1.0f && (_eclipseTime - _preTime) > _collIntervalTime) {
					getStatistics().addValue(StageConstant.ConditionType.COLLISION_TIMES, 1);
					_preTime = _eclipseTime;
					if (c.collider.gameObject.layer == LayerManager.LAYER_WALL) {
						getStatistics().addValue(StageConstant.ConditionType.COLLISION_WALL, 1);
					}
				}
			}
			return true;
		}
		protected override bool onExitCollisionDetect(Collision c) {
			base.onExitCollisionDetect(c);
			if (c != null) {
				_art.onExit(Event.CAR_COLLISION_DETECT, c);
			}
			return true;
		}
		/// <summary> 碰撞检测，按碰撞方向给自己减速 </summary>
		/// <param name="c"></param>
		/// <returns>true-中止执行的输入事件</returns>
		protected virtual bool onEventCollisionDetect(Collision c) {
			if (null == c) {
				return true;
			}
			if (_driftFlag) {
				// Body yaw is read before the drift exits, then added to the root yaw afterwards.
				Vector3 driftEuler = _body.localEulerAngles;
				if(isPlayer()) onExit(Event.DRIFT, 0f);
				Vector3 localEuler = _target.localEulerAngles;
				localEuler.y += driftEuler.y;
				_target.localEulerAngles = localEuler;
			}
			_art.onStart(Event.CAR_COLLISION_DETECT, c);
			_sus.onStart(Event.CAR_COLLISION_DETECT, c);
			// Fixed push of 2.0 along the contact normal, separate from the throttled speed loss
			// below.
			_move.addExtSpeed(c.contacts[0].normal * 2.0f);
			// Speed loss applies at most once per 0.3 s of race time.
			if (_eclipseTime - _collision_timestamp > 0.3f) {
				float dot = Vector3.Dot(c.contacts[0].normal, _target.forward);
				// A head-on hit gives a dot near -1. Positive values (hit from behind) are clamped
				// to 0, so they cost no speed.
				if(dot > 0.0f) { //同向碰撞
					dot = 0.0f;
				}
				// Invincibility skips the speed loss, but the timestamp below still restarts the
				// 0.3 s window.
				if (!hasBuff(BuffBase.GetMask(BuffManager.BUFF_EFFECT_INVINCIBLE))) {
					if (c.collider.gameObject.layer == LayerManager.LAYER_CAR) {
						// A head-on car hit is softened by 0.6. For example, speed 30 with dot -1
						// loses 18 instead of 30, while dot -0.5 loses 15.
						if (dot <= -0.8f) { //正面撞车
							_move.addSpeedImmediate(_move.getSpeed() * dot * 0.6f);
						} else {
							_move.addSpeedImmediate(_move.getSpeed() * dot);
						}
					} else {
						_move.addSpeedImmediate(_move.getSpeed() * dot);
					}
				}
				_collision_timestamp = _eclipseTime;
			}
			return true;
		}
		#region 飞行停留
		/// <summary> 打开/关闭飞行特效 </summary>
		/// <returns>true-中止执行的输入事件</returns>
		protected override bool onFly(bool begin) {
			base.onFly(begin);
			if(isPlayer()) NotificationCenter.getInstance().notify(NotificationType.EFFECT_FIRE, begin);
			if(_stat != null) {
				if (begin) {
					_stat.beginFly();
					_stat.addValue(StageConstant.ConditionType.FLY_TIMES, 1);
				}
				else _stat.endFly();
			}
			// Both the start and the end of a flight end an active drift.
			if (_driftFlag) {
				onExit(Event.DRIFT, 0f);
			}
			return true;
		}
		#endregion
		#region 初始化数据和组件
		protected override void initData() {
			base.initData();
			D.c(GetType() + ":" + getCarInfo().getPRValue());
		}
		protected override void initModel() {
			// The prefab comes from the player mount list indexed by the car id.
			GameObject car = CarHelper.createCarForRace(_info._carModInfo, Singleton<DaoManager>.Instance._mountDao._playerls[_info._carID]._prefab);
            bindTarget(car.transform);
            _body.GetComponent<IEventNotice>().addEventListener(this);
            // The instance id makes the name unique per car object.
            _target.name = "car_" + GetType() + "_" + _target.GetInstanceID();
			_target.parent = _race._sceneLoader._carRootObj.transform;
		}
		protected override void initComponent() {
			//track -> move
			_track = _race.genWPTrack();
			_track.setListener(this);
			_alphaSys = new AlphaSystem(this);
			_art = new CarArtManager();
            _art.init(_static,CarHelper.getCarRenderers(_target.gameObject), true, this);
            _move = new CarMoveNormal(_static, this);
			_move.init();
			_sus = new CarSusp(_target, _static, getCarInfo()._suspParam, MAX_CAR_SPEED);
			// Bounds and rigidbody both come from the balance/body child.
			_bounds = _target.FindChild("balance/body").GetComponent<BoxCollider>().bounds; //body物体上
			_rigidBody = _target.FindChild("balance/body").GetComponent<Rigidbody>();
			IShadows s = _target.GetComponentInChildren<IShadows>();
			if (s != null) {
				GameObject lightGo = GameObject.Find("Light_Location");
				if (lightGo != null) {
					s.setLight(lightGo.transform);
				}
			}
			//add effect audios loop=false
			_soundMap = new Dictionary<int, AudioSource>();
			List<SoundData> carSoundList = SoundData._carSound;
			// The loop is inside the try, so one failing sound is logged and every sound after it
			// is skipped.
			try {
				for (int i = 0; i < carSoundList.Count; i++) {
					addSound(carSoundList[i]._soundId, Resources.Load<AudioClip>(carSoundList[i]._soundPath), carSoundList[i]._isLoop, carSoundList[i]._volume);
				}
			} catch (Exception ex) {
				D.i(ex.ToString());
			}
			//anim loop=true
			_anim = _target.FindChild("balance/body/model/Anim").GetComponent<Animator>();
			_stat = new RaceStatistics(_race);
			_stat.addValue(StageConstant.ConditionType.USE_CAR_STAR, Singleton<BusinessManager>.Instance._mountBiz.getCarQuality(_info._carID));
			// A stage time limit is set for every competition type except these four.
			if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.ITEM
				&& Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.LICENSE
				&& Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.GHOST
				&& Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.TEXTBOOK)
				_stat._totalTime = Singleton<BusinessManager>.Instance._stageBiz.getLimitTime(_race._raceData._stageId);

			updateSuspHardness();
		}
		#endregion
        public void updateSuspHardness() {
            // Applied only when a message is present; it must be a boxed float, and it updates
            // both the car info and the suspension.
            System.Object param = NotificationCenter.getInstance().recvMessage(NotificationType.MANU_SERVICE_PARAM);
            if (param != null) {
                getCarInfo()._suspParam = (float)param;
				_sus.updateSuspParam(getCarInfo()._suspParam);
            }
        }
        #region 每次更新
        #region Loop
		protected override void driftLoop(float dt) {
			base.driftLoop(dt);
			// _isRound is refreshed only for the player while the NOS end timer is running.
			if (getMoveComp()._nosEndTimer > 0 && isPlayer()) {
				_isRound = _curWp._isCruve;
			}
			// Brake window set by inputBrake or auto-drive; while it is positive, steering starts
			// a drift.
			if (_brakeTime > 0) _brakeTime -= dt;
			if(_beginDirContinuousTimer) {
				_dirContinuousTimer -= dt;
				if(_dirContinuousTimer <= 0) {
					_beginDirContinuousTimer = false;
					_dirContinuousTimer = DirContinuousTime;
				}
			}
			//漂移计时
			if (_driftFlag && !_flyFlag) {
				// While steering, the countdown is held at 0.3 s. Once steering is released it
				// shakes the body and counts down, ending the drift after 0.3 s with no steering;
				// steering again stops the shake and refills it.
				_drift_time = _lastTurn == 0 ? _drift_time : 0.3f;
				if (_drift_time > 0.0f) {
					if (_lastTurn == 0) {
						_sus.onStart(Event.SHAKE);
					} else _sus.onExit(Event.SHAKE);
					_drift_time -= dt;
					if (_drift_time <= 0.0f) {
						onExit(Event.DRIFT, 0.0f);
						_sus.onExit(Event.SHAKE);
					}
				}
			}

		}
		protected override void compLoop(float dt) {
			// Auto-drive runs first, so its input affects this frame's movement.
			autoDriveLoop(dt);
			_move.fixedUpate(dt);
			_sus.fixedUpate(_lastTurn, _move.getSpeed(), dt);
            _art.loop(dt, _move.getSpeed(), _target.eulerAngles, _curWp.getGravity());

			_alphaSys.loop(dt);
			if(_stat != null) _stat.update(dt);
			checkReverseState(dt);
			// A stalled car cannot stay in a drift; onExitDrift runs while stalled only if a drift is active.
			if (getMoveComp()._stall && _driftFlag) {
				onExitDrift(0);
			}
		}
        #endregion
        #endregion
        #region 组件相关
        protected virtual void onNosBegin() {
            _sus.onStart(Event.NOSBAR);
			if(isPlayer()) NotificationCenter.getInstance().notify(NotificationType.EFFECT_NOS, true);
        }
        protected virtual void onNosEnd() {
			if(isPlayer()) NotificationCenter.getInstance().notify(NotificationType.EFFECT_NOS, false);
        }
        #endregion
        #region 玩家响应
		/// <summary>
		/// 玩家手动转弯
		/// </summary>
        public override void inputTurn(int dir) {
			// A stalled car ignores steering.
			if (getMoveComp()._stall) {
				return;
			}
			// The forbid-roll buff turns any steering into straight.
			if (hasBuff(BuffBase.GetMask(BuffManager.BUFF_EFFECT_FORBID_ROLL))) {
				dir = 0;
			}
            // Only changes of direction are handled; a repeated value does nothing.
            if (_lastTurn == dir){
				return;
			}
			if (dir != 0) {
				onStart(Event.TURN, dir);
				// Steering while the brake window is open starts a drift with parameter 0.6.
				if (_brakeTime > 0.0f && !_driftFlag) {
					onStart(Event.DRIFT, 0.6f);
				}
			} else {
				onExit(Event.TURN, 0);
			}
			_lastTurn = dir;
        }
        /// <summary>
        /// Returns 0 unless a wall lies within 30 units ahead; then it returns the sign of the
        /// track direction relative to the car's right.
        /// </summary>
        private int getForwardRoadDir() {
            int temp_dir = 0;
            RaycastHit forward_hit = new RaycastHit();
            if (Physics.Raycast(_target.position, _target.forward, out forward_hit, 30, LayerManager.MASK_WALL)) {
                temp_dir = 0;
                float temp = Vector3.Dot(_target.right, _track.getForwardDir());
                if (temp < 0) {
                    temp_dir = -1;
                }
                if (temp > 0) {
                    temp_dir = 1;
                }
            }
            return temp_dir;
        }
        /// <summary> 自动驾驶 </summary>
        /// <param name="dt"></param>
        private void autoDriveLoop(float dt) {
            if (!_isAutoDrive) return;
            // Auto-drive fires NOS only when the bar is full, and tries both item slots every
            // frame.
            if (_move.isMaxNos()) {
				inputAcc(true);
			}
			//自动使用道具
			if (_itemMap != null) {
				useItem(0);
				useItem(1);
			}
            RaycastHit forward_hit = new RaycastHit();
            // With a wall within 50 units ahead, it steers toward the track direction and skips
            // the offset logic. A positive dot means the track heads to the car's right, so dir
            // becomes 1.
            if (Physics.Raycast(_target.position, _target.forward, out forward_hit, 50.0f, LayerManager.MASK_WALL)) {
                int temp_dir = 0;
                float temp = Vector3.Dot(_target.right, _track.getForwardDir());
                if (temp < 0) {
                    temp_dir = -1;
                }
                if (temp > 0) {
                    temp_dir = 1;
                }
                _race._camera.inputDir(temp_dir);
                return;
            }

            float lateral_deviation = _track.getOffset();
            int dir = 0;
            float offset1 = getDirectionDeviation();
            float maxLateralDev = OFFSET_WALL;
			// On curves it holds the brake window and drifts with parameter 0.5; any drift still
			// active off a curve is ended.
			if (_curWp._isCruve) {
                _brakeTime = 1.0f;
				if (!_driftFlag)
					onStart(Event.DRIFT, 0.5f);
            } else if(_driftFlag) {
                onExit(Event.DRIFT, 0f);
            }
            _isAutoDriveNearWall = false;
            //left
            if (lateral_deviation > maxLateralDev && offset1 < 0.1f) {
                 dir = -1;
            }
            //right
			if (lateral_deviation < -maxLateralDev && offset1 > -0.1f) {
                 dir = 1;
            }
            _race._camera.inputDir(dir);
        }
        public override void inputAcc(bool isAcc) {
			if (getMoveComp()._stall) {
				return;
			}
            // NOS is accepted only when the move component allows it, and never while flying.
            if (isAcc && _move.isCanUseNOS()) {
				if(_flyFlag) {
					return;
				}
                if (_stat != null) {
                    _stat.beginNos();
                    if(!hasAccBuff()) _stat.beginAcc();
                }
                if (_move.isNos()) {
                    return;
                }
                // An existing NOS bar buff is strengthened with addAlphaSpeed instead of adding a
                // second one.
                BuffNOSBar nosBar = findBuff(BuffManager.BUFF_EFFECT_UPSPEED_CONST) as BuffNOSBar;
                if (nosBar == null) {
                    nosBar = new BuffNOSBar();
                    addBuff(nosBar);
                } else nosBar.addAlphaSpeed();
                _move.setIsNos(true); //用于播放特效
            }
            // Every call while NOS is active consumes NOS, even with isAcc false.
            if (_move.isNos()) {
                _move.useNos();
            }
        }
		public override void inputBrake(bool is_break) {
			// Auto-drive ignores brake input entirely.
			if (_isAutoDrive) {
				return;
			}
			// The forbid-drift buff forces is_break to true.
			if (hasBuff(BuffBase.GetMask(BuffManager.BUFF_EFFECT_FORBID_DRIFT))) {
				is_break = true;
			}
			_isDirt = is_break;
			if (is_break) {
				// Braking while steering starts a drift immediately. Otherwise it opens a 1 s
				// window in which a later turn starts one; driftLoop counts it down.
				if (!_driftFlag && _lastTurn != 0) {
					onStart(Event.DRIFT, 0.6f);
				} else _brakeTime = 1.0f;
			}
		}
        #endregion

        protected float getDirectionDeviation() {
			// Positive when the track's forward points to the car's right, negative to its left.
			return Vector3.Dot(_target.right, _track.getForwardDir());
		}
        #region 掉头
        protected virtual void checkReverseState(float dt) {
            // While driving normally, the current waypoint is remembered.
            if (_reverseState == 0) {
                _resetWP = _track.getCurWP();
            }
            if (_reverseState == 2) {
                // The bubble is sent only when the whole-second count changes this frame. For
                // example, 2.01 s left with dt 0.02 moves from 3 to 2, so 2 is sent.
                if (Mathf.CeilToInt(REVERSE_RETURN_TIME - _reverseTravelTime) != Mathf.CeilToInt(REVERSE_RETURN_TIME - _reverseTravelTime - dt)) {
                    ViewEvent ve = new ViewEvent(ViewConstant.ViewId.RACE, GameLogicEvent.RACE_NOTE_BUBBLE);
                    ve._bundleData.PutObject(Mathf.CeilToInt(REVERSE_RETURN_TIME - _reverseTravelTime - dt));
                    Singleton<EventCenter>.Instance.send(ve);
                }
                _reverseTravelTime += dt;
                // After the countdown the state goes to 3. The next step calls reset once and
                // moves to 4, so reset does not repeat until onTurn sets the state again.
                if (_reverseTravelTime > REVERSE_RETURN_TIME) {
                    _reverseState++;
                    _reverseTravelTime = 0;
                }
            }
            if (_reverseState == 3) { //掉头的时候，重置车回原路
                reset();
                _reverseState++;
            }
        }
		public virtual void reset() {
			// Debug mode never resets.
			if (!DebugConfig.s_isDebugMode) {
				BuffReset buffReset = new BuffReset();
				// Only when BuffReset is accepted is the car moved to the current waypoint, with
				// alpha and NOS cleared and direction, NOS and trial acceleration buffs reset.
				if (addBuff(buffReset)) {
					buffReset.reset(_track.getCurWP()._position, _track.getCurWP()._forward);
					_alphaSys.resetAlphaSystem();
					_move.setIsNos(false);
					//direct backward side
					BuffDirAcc dirNosBuff = (BuffDirAcc)findBuff(BuffManager.BUFF_EFFECT_DIR_UP_SPEED);
					if (dirNosBuff != null && hasBuff(dirNosBuff)) {
						dirNosBuff.resetBuff();
					}
					BuffNOSBar nosBuff = (BuffNOSBar)findBuff(BuffManager.BUFF_EFFECT_UPSPEED_CONST);
					if (nosBuff != null && hasBuff(nosBuff)) {
						nosBuff.resetNosBuff();
					}
                    BuffAccLv1 itemBuff = (BuffAccLv1)findBuff(BuffManager.BUFF_EFFECT_UPSPEED_TRIAL_LV1);
                    if(itemBuff != null) {
                        itemBuff.removeAllAccBuff();
                    }
                    BuffAccLv1 acc_Floor_2Buff = (BuffAccLv1)findBuff(BuffManager.BUFF_EFFECT_UPSPEED_TRIAL_LV1_FLOOR_2);
                    if (acc_Floor_2Buff != null)
                    {
                        acc_Floor_2Buff.removeAllAccBuff();
                    }
                    BuffAccLv1 acc_Floor_3Buff = (BuffAccLv1)findBuff(BuffManager.BUFF_EFFECT_UPSPEED_TRIAL_LV1_FLOOR_3);
                    if (acc_Floor_3Buff != null)
                    {
                        acc_Floor_3Buff.removeAllAccBuff();
                    }
				}
			}
		}
        #endregion
    }
}
