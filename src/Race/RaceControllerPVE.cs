/*
 * Controls a race between the player and NPC cars. Loading runs as a series of overridden steps,
 * each timed and logged: race data, way points and their scene events, cars, starting grid, camera
 * and view. initCar must run before initCarsPos, which puts the player at the head of _cars. Each
 * frame, update syncs pause state and input from the view and ticks the cars. fixedUpdate moves
 * cars, re-ranks them, places lap markers, refreshes view and camera, then calls checkGameEnd.
 * Subclasses end a race by setting _isGameEnd to 1, after which checkGameEnd saves statistics and
 * logs, stalls every car and pauses after a delay.
 */
using UnityEngine;
using JALVEDOR.KartRacing;
using System.Collections.Generic;

namespace Race
{
	public class RaceControllerPVE : RaceControllerBase 
	{
		public CarGhost _ghost ;
		/// <summary>
		/// Steering input read from the view each frame, with its sign flipped while the disturb
		/// buff is active.
		/// </summary>
		protected int _inputDir = 0;
		/// <summary>
		/// Lap count seen at the last view refresh, used to detect a finished lap; _timeNode holds
		/// the elapsed time at that moment and _lapTime the best lap so far.
		/// </summary>
		private int _currentLap = 0;
		private float _lapTime = 0;
		private float _timeNode = 0;
		protected int _totalCar;
		/// <summary>
		/// Read once in initRace; when false, checkInput ignores the special item entirely.
		/// </summary>
		bool 
		isHasSpecialItem = false;
		public bool _isGhost = false;
		/// <summary>
		/// Reused each tick by updateViewRankInfo instead of building a new list.
		/// </summary>
		private List<CarInfo> carInfoList = new List<CarInfo> ();
		public RaceControllerPVE ()
		{
		}

		protected override bool initRace ()
		{
			base.initRace ();
			isHasSpecialItem = Singleton<BusinessManager>.Instance._ladderBiz.isHasSpecialItem ();
			setTotalLap(_raceData._competitionData._lap);
			return true;
		}

		protected override bool initView()
		{
			long lt = DateTimeUtil.GetTimestampMS ();
			// The view is fetched through message 101; without it, this loading step returns
			// false.
			_view = NotificationCenter.getInstance().recvMessage(101) as IFirRacingViewC;
			if ( _view == null)
			{
				return false;
			}
			_view.setStageId(_raceData._stageId);
			_view.init(_raceData._raceType);
			//举牌赛配图片
			List<Transform > listTrans = new List<Transform > ();
			List<CarInfo> carInfoList = new List<CarInfo> ();
			for (int i = 0; i < _cars.Count; i++) {
				if (!_cars [i].isPlayer ()) {
					Transform t = _cars [i].getStaticPart ().Find ("body/model/Anim/Base/Effect/Headicon");
					listTrans.Add (t);
					carInfoList.Add (_cars [i].getCarInfo());
				}
			}

			_view.setCarList (listTrans, carInfoList);
			_view.setCarBaseList (_cars);
			_view.setTotalCircle (_targetLap);
			List<Transform> listtf = new List<Transform> ();
			Transform playerTf = null;
			for (int i = 0; i < _cars.Count; i++) {
				if (!_cars [i].isPlayer ()) {
					listtf.Add (_cars [i].getStaticPart ());
				}
				else{
					playerTf = _cars [i].getStaticPart ();
				}
			}
			// Map info is set only when a player car is already in _cars.
			if(playerTf != null){
				_view.setMapInfor (_raceData._prefab,playerTf, listtf);
			}


			long lt_e = DateTimeUtil.GetTimestampMS () - lt;
			D.c ("加载步骤:" + _step + "耗时" + lt_e + "毫秒");
			return true;
		}

		protected override bool loadWay()
		{
			long lt = DateTimeUtil.GetTimestampMS ();
			_ways = WPHelper.loadWay("Way/" + _raceData._wayInfo);
			// Scene events are optional, and the table path is built from _eventTable.
			if(!string.IsNullOrEmpty(_raceData._eventTable))
			{
				loadExEvent("Stage/way_point_event_"+_raceData._eventTable+".xd");
			}

			_sceneLoader.loadFinishCar();
			
			long lt_e = DateTimeUtil.GetTimestampMS () - lt;
			D.c ("加载步骤:" + _step + "耗时" + lt_e + "毫秒");
			return true;
		}
		/// <summary>
		/// Reads one record per event. A type code picks the event class and the handler that
		/// executes it, then the event loads its own fields, including the way and point it belongs
		/// to.
		/// </summary>
		protected void loadExEvent(string path)
		{
			SReader r = SReader.Create(path);
			if( r != null )
			{
				int count = r.RecordCount;	
				for( int i = 0; i < count ; i++)
				{
					short type = r.readShort();
					ExEventBase exEvent = null;
					short wayId;
					short index;
					// Codes 1001 to 1004 map to visibility, animation, last-lap and textbook
					// events; any other code leaves exEvent null, and nothing is attached for that
					// record.
					switch(type)
					{
					case 1001:
					{
						exEvent = new ExEventVisiable();
						exEvent.addExecutor(new ExEventHandler(_sceneLoader.executeSceneEvent));
						break;
					}
					case 1002:
					{
						exEvent = new ExEventAnim();
						exEvent.addExecutor(new ExEventHandler(_sceneLoader.executeAnimEvent));
						break;
					}
					case 1003:
					{
						exEvent = new ExEventLastLap();
						exEvent.addExecutor(new ExEventHandler(_sceneLoader.executeLastLapEvent));
						break;
					}
					case 1004:
					{
						exEvent = new ExEventTextBook();
						exEvent.addExecutor(new ExEventHandler(this.setTextBookEnd));
						break;
					}
					}
					if(exEvent != null)
					{
						exEvent.load(r);
						wayId = exEvent._wayId;
						index = exEvent._index;
						// The event takes the unique ID of its way point, and last-lap events are
						// also registered under that ID with the value false.
						exEvent._uniqueID =  _ways[wayId][index]._uniqueID;
						if(type == 1003)
						{
							_lastLapEvent.Add(exEvent._uniqueID,false);
						}
						// The event is attached only when the way and point indices lie within
						// _ways.
						if(_ways.Count > wayId)
						{
							if( _ways[wayId].Length > index) 
							{
								_ways[wayId][index].addExEvent(exEvent);
							}
						}
					}
				}
				r.close();
			}
			else
			{
				D.e("事件表打开错误" + path);
			}	
		}
			
		protected override bool initCar ()
		{
			long lt = DateTimeUtil.GetTimestampMS ();
			bool isOk = false;
			_player = new CarPlayer(_raceData._playerInfo ,this, Singleton<BusinessManager>.Instance._ladderBiz.getItemNum());
			_raceData._playerInfo._carType = CarInfo.CarType.PLAYER;
			_player.init();
			_player.getMoveComp().driftNos(isSpeedMatch());
			// The player is registered by instance ID here but joins _cars only in initCarsPos.
			_carinsIdDic.Add(_player._instanceID , _player);

			RaceDataPVE pve = _raceData as RaceDataPVE;
			List<CarInfo> npcList = pve._NPCList;

			for(int i = 0; i < npcList.Count ; i++)
			{
				// Each NPC's item count comes from its own _integral, and NPCs are appended to
				// _cars in NPC-list order.
				CarNPC npc = new CarNPC(npcList[i],this, Singleton<BusinessManager>.Instance._ladderBiz.getItemNum(npcList[i]._integral));
				npc.getCarInfo()._carType = CarInfo.CarType.NPC;
				npc.init();
				_cars.Add(npc);
				_carinsIdDic.Add(npc._instanceID , npc);
			}
			isOk = true;
			

			long lt_e = DateTimeUtil.GetTimestampMS () - lt;
			D.c ("加载步骤:" + _step + "耗时" + lt_e + "毫秒");
			return isOk;
		}
		protected override bool initCarsPos()
		{
			long lt = DateTimeUtil.GetTimestampMS ();
			// The player goes to index 0, so the NPC grid mapping below counts from index 1.
			_cars.Insert(0,_player);
			
			WP wp = _ways[0][0];

			List<Transform> lSTransform = new List<Transform> ();
			// Spawn points are children named "1", "2" and so on. Each is dropped onto the road by
			// a downward raycast, lifted 0.1 along the hit normal and tilted to match it; a point
			// that hits nothing keeps its placement.
			for(int i = 0; i < _sceneLoader._carPosition.transform.childCount;i++)
			{
				RaycastHit hit = new RaycastHit();
				string strIndex = (i+1).ToString();
				Transform transform = _sceneLoader._carPosition.transform.Find(strIndex).transform;
				bool isHit = Physics.Raycast(transform.position, -transform.up, out hit, Mathf.Infinity, LayerManager.MASK_ALL_ROAD);
				if(isHit)
				{
					transform.position = hit.point + hit.normal * 0.1f;
					transform.up = hit.normal;
				}

				lSTransform.Add(transform);
			}

			// The player starts on point "1", and the NPC at list index i takes point index 6-i,
			// so index 1 gets "7" and index 2 gets "6". Any NPC therefore needs at least seven
			// spawn points.
			_player.initPos(wp,lSTransform[0].position);
			for(int i = 0;i< _cars.Count; i++)
			{
				if(!_cars[i].isPlayer())
				{
					CarBase ai = _cars[i];
					ai.initPos(wp,lSTransform[6-i].position);
				}
			}

			_totalCar = _cars.Count;
			long lt_e = DateTimeUtil.GetTimestampMS () - lt;
			D.c ("加载步骤:" + _step + "耗时" + lt_e + "毫秒");
			return true;
		}
		
		protected override  bool initCamera ()
		{
			long lt = DateTimeUtil.GetTimestampMS ();
			Transform tourMark = _sceneLoader._camTourMark;
			_camera = new RaceCameraManager();
			_camera.setTarget(_player.getStaticPart().FindChild("body"));
			_camera.setRoot(_player.getStaticPart().FindChild("body/model/Anim/Base"));
			// The tour mark starts on the player's target pose, and fixedUpdate keeps it there
			// every tick.
			tourMark.position = _player.getTarget().position;
			tourMark.eulerAngles = _player.getTarget().eulerAngles;
			_camera.init(tourMark);
			_camera.setWPTracker(genWPTrack());

			_camera.setCameraStateForRace(_isCountDown);
			long lt_e = DateTimeUtil.GetTimestampMS () - lt;
			D.c ("加载步骤:" + _step + "耗时" + lt_e + "毫秒");
			return true;
		}
		/// <summary>
		/// A plain PVE race has no items; subclasses call this and then waitStart.
		/// </summary>
		protected override bool initItem ()
		{
			return true;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			_view.OnUpdate ();
			countDown(dt);
			// checkInput can pause or resume before the check below, so a pause from the view
			// takes effect in the same frame.
			checkInput();
			if(_pause_flag > 0)
			{
				return;
			}
			for(int i = 0 , length = _cars.Count; i < length; i++)
			{
				_cars[i].update(dt);
			}
		}
		
		public override void fixedUpdate(float dt)
		{
			base.fixedUpdate(dt);
			// Order matters here: cars move before ranks are computed, and checkGameEnd runs last
			// so it sees this tick's laps and ranks.
			updateCar(dt);
			updateRank();
			updateLapFinish();
			updateItem(dt);
			if(_view != null)
			{
				updateView(dt);
			}
			if(_camera != null)
			{
				updateCamera(dt);
			}
			
			_sceneLoader._camTourMark.position = _player.getTarget().position;
			_sceneLoader._camTourMark.eulerAngles = _player.getTarget().eulerAngles;
			checkGameEnd();
		}
		
		protected virtual void updateView(float dt)
		{
			if(_isGameEnd == 0)
			{
				updateViewRankInfo();
				if(_pause_flag == 0)
				{
					_view.setCircle(_player.getLap());
					_view.setNOSBar(_player.getNOS());
					_view.setSpeed(_player.getMoveComp().getFactionSpeed());
					_view.setRank(_player.getRank());
					_view.setTime(_eclipseTime);
					if(_view.resetDir())
					{
						_player.reset();
					}
				}
				// On a lap change, node is the time since the previous change. The first lap sets
				// the best, and later laps keep the minimum: laps ending at 62 s and 120 s give
				// 62, then min(62, 58) = 58.
				if( _player.getLap() != _currentLap )
				{
					float node = _eclipseTime - _timeNode;
					_timeNode = _eclipseTime;
					if(_currentLap == 0)
					{
						_lapTime = node;
					}
					else
					{
						_lapTime = Mathf.Min(_lapTime,node);
					}
					// The best lap, not the latest one, is recorded at each lap change.
					getPlayerCar().getStatistics().addValue(StageConstant.ConditionType.SINGLE_CYCLE_TIME , _lapTime);
					_currentLap = _player.getLap();
					_view.setFastestap(_lapTime);
				}
			}
		}
		
		protected virtual void updateViewRankInfo()
		{
			carInfoList.Clear ();
			for(int i = 0; i < _cars.Count; ++i)
			{
				carInfoList.Add(_cars[i].getCarInfo());
			}
			_view.setRankNameList(carInfoList);
		}
		
		protected virtual void updateCar(float dt)
		{
			if(_pause_flag > 0)
			{
				return;
			}
			for(int i = 0 , length = _cars.Count; i < length; i++)
			{
				_cars[i].fixedUpdate(dt);
			}
		}
		
		protected virtual void updateRank()
		{
			// The rank before re-sorting is kept to detect a move into or out of the top three.
			int currentRank = _player.getRank();
			Sort(_cars);
			for( short i = 0; i < _cars.Count;++i)
			{
				_cars[i].setRank((short)(i+1));
			}
			// Only a crossing counts: going from 4 to 2 calls enterTop3, from 2 to 5 calls
			// exitTop3, and from 2 to 1 calls neither.
			if(currentRank > 3)
			{
				if(_player.getRank() <= 3)
				{
					_player.getStatistics().enterTop3 ();
				}
			}
			else
			{
				if(_player.getRank() > 3)
				{
					_player.getStatistics().exitTop3 ();
				}
			}
		}

		/// <summary>
		/// Reorders the list in place by a distance score, lowest first. For each position it
		/// compares the car there with every later car and swaps whenever the later one scores
		/// lower. A car whose _finishTime is not -1 stays at the position where the loop reaches
		/// it, and no comparisons are made from it.
		/// </summary>
		public void Sort(List<CarBase> list)  
		{  
			for (var i = 0; i < list.Count; ++i)  
			{  
				CarBase temp = list[i];  
				if(temp._finishTime != -1) continue;
				for (var j = i + 1; j < list.Count; ++j)  
				{  
					// The score is _minLengthToEnd plus (_targetLap minus relLap times total
					// length), multiplication first, using temp's track length for both cars. With
					// length 1000 and _targetLap 2, relLap 1 at 300 to the end scores -698, while
					// relLap 0 at 800 scores 802.
					var l = temp._track._minLengthToEnd + (_targetLap - temp.getRelLap() * temp._track._totalLength);
					var l2 = list[j]._track._minLengthToEnd + (_targetLap - list[j].getRelLap() * temp._track._totalLength);
					if (l > l2)  
					{  
						//如果1位置上的数大于2位置上的数进行交换  
						CarBase tempS = list[j];  
						list[j] = list[i];  
						list[i] = tempS;  
						temp = list[i];
					}  
				}  
			}  
		}  
		
		
		
		protected virtual void updateLapFinish()
		{
			if(_sceneLoader._lap_root != null)
			{
				// The shown lap is the player's relative lap plus one; on the final lap it becomes
				// -1, and _lastLap is latched true.
				_tips_lap = _player.getRelLap()+1;
				if(_tips_lap == _targetLap )
				{
					_tips_lap = -1 ;
					if(!_lastLap)
					{
						_lastLap = true;
					}

				}
				// Markers are placed only while the player is between 100 and 400 units
				// (exclusive) from the way end; on the final lap this passes 0, which shows the
				// finish object.
				if(_player.getCurrentWP()._lengthToWayEnd < 400 && _player.getCurrentWP()._lengthToWayEnd > 100)

				{
					setLapFinish(_tips_lap+ 1);
				}
			}
		}
		
		protected virtual void updateCamera(float dt)
		{
			// The camera freezes only when the camera bit of the pause flags is set.
			if((_pause_flag & PAUSE_FLAG.FLAG_CAMERA)>0)
			{
				return;
			}
			_camera.fixedUpdate( dt );
		}
		protected virtual void checkInput()
		{
			if(_isGameEnd > 0)
			{
				return;
			}
			if( _view != null )
			{
				_view.setTotal(_cars.Count);
				// The view's pause toggle drives the race: it pauses only when not already paused
				// and resumes only when paused.
				if( _view._isPause )
				{
					if(getPauseState() == 0)
					{
						pause(false);
					}
				}
				else
				{
					if(getPauseState() != 0 )
					{
						resume();
					}
				}
				if(_pause_flag > 0)
				{
					return;	
				}
				_inputDir = _view._carDir;
				if(_player.hasBuff(BuffBase.GetMask(BuffBase.BUFF_DISTURB)))
				{
					// The disturb buff mirrors steering, e.g. 1 becomes -1.
					_inputDir *= -1;
				}
				
				_player.inputTurn(_inputDir);
				_player.inputBrake(_view._isDirt);
				_player.inputAcc(_view.isAcc());
				_view.itemMap = _player.getItemMap();
				_camera.inputDir(_inputDir);
				// A negative index means no item was pressed this frame.
				int itemIndex = _view.useItemId;
				if(itemIndex>=0)
				{
					_player.useItem(itemIndex);
				}

				if (isHasSpecialItem) {
					bool isuseitem = _view.isUseSpecialItem;
					// The Y key also triggers the special item, which is used once and then
					// cleared; the view shows its ID, or -1 when none is held.
					if(Input.GetKeyDown(KeyCode.Y))
					{
						isuseitem = true;
					}
					if(isuseitem && _player._specialItem!=null){
						_player._specialItem.use();
						_player._specialItem = null;
					}
					if (_player._specialItem != null) {
						_view.specialItemId = _player._specialItem.getID ();
					} else {
						_view.specialItemId = -1;
					}
				}
			}
		}
		
		protected virtual void setLapFinish(int lap)
		{

			// The lap marker stands 5 units above the start point, facing back along the track,
			// and is shown only while _currentLap is one short of _targetLap.
			if(_currentLap +1 == _targetLap)
			{
				_sceneLoader._lap_root.SetActive(true);
				_sceneLoader._lap_root.transform.position = _ways[0][0]._position + new Vector3(0,5,0);
				_sceneLoader._lap_root.transform.forward = _ways[0][0]._forward * -1;
			}else{
				_sceneLoader._lap_root.SetActive(false);
			}

			if(lap == 0)
			{
				_sceneLoader._lap_root.SetActive(false);
				_sceneLoader._finish_obj.SetActive(true);
				_sceneLoader._finish_obj.transform.position = _ways[0][0]._position + new Vector3(0,5,0);
				_sceneLoader._finish_obj.transform.forward = _ways[0][0]._forward * -1;
			}else{
				_sceneLoader._finish_obj.SetActive(false);
			}
		}
		
		protected virtual void statisticsInfo()
		{
			if(_player.getStatistics() != null)
			{
				_player.getStatistics().addValue(StageConstant.ConditionType.RANK , _player.getRank());
				_player.getStatistics().addValue(StageConstant.ConditionType.LIMIT_TIME , _eclipseTime);
			
				_player.getStatistics().addValue(StageConstant.ConditionType.IN3_NOT_OUT3 , 0);

				// Lead distance is measured against _cars[1], the second car after the latest
				// sort, and only when the player leads and has at least one opponent.
				if(_player.getRank() == 1 && _cars.Count > 1)
				{
					float playerDis = _player.getTotalRemainDistance();
					float secDis = _cars[1].getTotalRemainDistance();
					_player.getStatistics().addValue(StageConstant.ConditionType.LEAD_DISTANCE_PASS , Mathf.Abs(playerDis - secDis));
				}
			}
		}
		
		public override bool checkGameEnd()
		{

			// This block runs once a subclass has set _isGameEnd to 1; subclass overrides return
			// early after that, so it is reached through their base calls.
			if(_isGameEnd == 1 )
			{
				// The win flag comes from the first star condition, except in the listed modes.
				if(Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.GHOST
				   && Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.TRY_DRIVE
				    && Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.ITEM 
				   && Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.LICENSE
				   && Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.TEXTBOOK)
				{
					bool[] starArr = Singleton<BusinessManager>.Instance._stageBiz.getCurStarArr(getPlayerCar().getStatistics(), Singleton<BusinessManager>.Instance._raceBiz._stageId);
					Singleton<BusinessManager>.Instance._raceBiz._isWin = starArr[0];
				}
				//判断里程成就
				Singleton<EntityManager>.Instance._statisticsEntity._drift += _player.getStatistics()._runtimeDriftDis;
				Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_Drift);
				//判断加速时间成就
				Singleton<EntityManager> .Instance._statisticsEntity._accTime +=  _player.getStatistics()._totalNosTime;
				Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_AccTime);
				//判断飞行时间成就
				Singleton<EntityManager> .Instance._statisticsEntity._airTime += _player.getStatistics()._totalFlyTime;
				Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_AirTime);
				//判断加速板触发成就
				Singleton<EntityManager> .Instance._statisticsEntity._accTimes +=  _player.getStatistics()._accBorad;
				Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_AccTimes);
				
				// The race state switches to ENDING at once and every car is stalled now, while
				// the pause follows 1.5 seconds later through gameEnd.
				_raceState = RaceControllerBase.GAMESTATE.ENDING;
				NotificationCenter.getInstance().notify(601,_raceState);
				XTool.DelayCall(1.5f,gameEnd);
				_player.getMoveComp().setStall(true);
				foreach(CarBase cb in _cars)
				{
					cb.getMoveComp().setStall(true);
				}
				Singleton<BusinessManager>.Instance._guideBiz.endGame(Singleton<BusinessManager>.Instance._raceBiz._stageId, Singleton<BusinessManager>.Instance._raceBiz._isWin);
				
				if(Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.CLASICAL 
				   || Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.TIME
				   || Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.KNOCKOUT
				   || Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.PURSUIT
				   || Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.ITEM)
				{
					// Attempts are counted per stage, with all item races under key -1; item races
					// report zero stars, and the others report the number of star conditions met.
					int stageid = Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.ITEM?-1:Singleton<BusinessManager>.Instance._raceBiz._stageId;
					if(Singleton<EntityManager>.Instance._logEntity._try.ContainsKey(stageid))
					{
						Singleton<EntityManager>.Instance._logEntity._try[stageid] = Singleton<EntityManager>.Instance._logEntity._try[stageid] + 1;
					}else{
						Singleton<EntityManager>.Instance._logEntity._try.Add(stageid , 1);
					}


					if(Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.ITEM)
					{
						Singleton<ProtocolControllerManager>.Instance._logProtocolController.raceSettle(_player.getStatistics()._finalRank,0);
					}else{
						StarCondition[] starArr = Singleton<BusinessManager>.Instance._stageBiz.getCurStarArrRuntime(_player.getStatistics(), Singleton<BusinessManager>.Instance._raceBiz._stageId,true);
						int count = 0;
						for(int i = 0;i<starArr.Length;i++)
						{
							if(starArr[i]._isOk)
							{
								count++;
							}
						}
						Singleton<ProtocolControllerManager>.Instance._logProtocolController.raceSettle(_player.getStatistics()._finalRank,count);
					}

					LogEntity.save();
				}
				removeHideCar();
				return true;
			}
			return base.checkGameEnd();
		}
		private void gameEnd()
		{
			pause(true);
		}
		
		public override void destroy()
		{
			
			base.destroy();
			if(_view != null)
			{
				_view.destroy();

			}
					
		}
		
		public void enableGhost(bool enable)
		{
			_isGhost = enable;
		}
		
		public void npcSpeedTest()
		{
			// Takes a snapshot of each NPC's speed, PR value and rank and posts it through message
			// 409.
			List<NPCSpeedTest> test = new List<NPCSpeedTest>();
			foreach(CarBase cb in _cars)
			{
				if(!cb.isPlayer())
				{
					NPCSpeedTest t = new NPCSpeedTest();
					t._speed = cb.getMoveComp().getSpeed();
					t._pr = cb.getCarInfo().getPRValue();
					t._rank = cb.getRank();
					test.Add(t);
				}
			}
			NotificationCenter.getInstance().postMessage(409,test);
		}		

		public void removeHideCar()
		{
			// Unregisters the player's hide-car handler once, if any car in _cars is the player.
			foreach(CarBase cb in _cars)
			{
				if(cb.isPlayer())
				{
					NotificationCenter.getInstance().unregNotify(NotificationCenter.ID_EVENT_GMHIDECAR , _player.hideCar);
					break;
				}
			}
		}
	}
}
