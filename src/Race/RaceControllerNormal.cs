/*
 * Runs an item race and reports final standings through ItemEndData and PlayRankInfo to the item
 * settlement view. Cars are placed on the scene's numbered start points in order of PR value, and
 * the item box probability table is chosen by field size. When the first car reaches the target
 * lap, a countdown starts. Cars that finish while it runs get finish times and are stalled. The
 * race ends when all cars have finished, when the per-second countdown of _cuntDownMum ticks runs
 * out, or when the player exits through the view.
 */
using SLua;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// _isBreak is true when the race ended through the view's exit. _rank lists every car's
    /// standing.
    /// </summary>
    public class ItemEndData
    {
        public bool _isBreak;

        public int _stageId;
        public List<PlayRankInfo> _rank = new List<PlayRankInfo>();
    }

    public class PlayRankInfo
    {
        /// <summary>
        /// Holds the car's _finishTime, which stays -1 for a car that has not finished.
        /// </summary>
        public float _time;

        public string _name;

        public float _integral;

        public string _id;
		public short _carId;
    }

    public class RaceControllerNormal : RaceControllerPVE
    {
        /// <summary>
        /// Becomes true when the first car reaches the target lap. _countDownTime records the
        /// elapsed time at that moment.
        /// </summary>
        bool _beginCountDown = false;

        float _countDownTime = 0;
        /// <summary>
        /// Finish window in seconds, taken from the competition data when present.
        /// </summary>
        float _countDown = 10f;

        string _itemGroupId;

        float _time = 0;

        bool _isEnd = false;
        /// <summary>
        /// Number of cars that have finished. The race ends once it equals the car count.
        /// </summary>
        int _value = 0;
        int _line = 2;

        // 加10s最后时间

		public int _cuntDownMum = 10;

        /// <summary>
        /// Number of ticks announced once the countdown starts; it is decremented each second down
        /// to zero.
        /// </summary>
        protected override bool loadLevelData()
        {
            base.loadLevelData();
            return true;
        }

        protected override bool initRace()
        {
            base.initRace();

            ItemCompetitionData data = _raceData._competitionData as ItemCompetitionData;
            // For other competition data types, the defaults stay in place.
            if (data != null)
            {
                _itemGroupId = data._itemGroupId;
                _line = data._line;
                _countDown = data._countDown;
            }
            return true;
        }

        protected override bool initCarsPos()
        {
            long time = DateTimeUtil.GetTimestampMS();

            // The player is added only when absent, so it never appears twice.
            if (!_cars.Contains (_player)) {
				_cars.Add(_player);
			}

			WP w = _ways[0][0];
			SortPR(_cars);

			List<Transform> posList = new List<Transform> ();
			// Child points must be named "1", "2" and so on; a missing name makes Find return null
			// and the line throw. Each point is dropped by raycast onto road layers, raised 0.1
			// along the hit normal, and aligned to the normal.
			for (int j = 0; j < _sceneLoader._carPosition.transform.childCount; j++) {
				RaycastHit hit = new RaycastHit ();
				string posName = (j + 1).ToString ();
				var posInfo = _sceneLoader._carPosition.transform.Find (posName).transform;
				bool collider = Physics.Raycast (posInfo.position, -posInfo.up, out hit, Mathf.Infinity, LayerManager.MASK_ALL_ROAD);
				if (collider) {
					posInfo.position = hit.point + hit.normal * .1f;
					posInfo.up = hit.normal;
				}
				posList.Add (posInfo);
			}

			for (int i = 0; i < _cars.Count; i++) {
				var car = _cars [i];
				// Car i gets point "6 - i", so the lowest-PR car starts at point 6. This works
				// only while there are at most six cars and at least six points.
				car.initPos (w, posList [5 - i].position);
			}
			long span = DateTimeUtil.GetTimestampMS() - time;
			D.c ("加载步骤:" + _step + "耗时" + span + "毫秒");
			return true;
		}

		/// <summary>
		/// An insertion sort ascending by PR value. The strict comparison keeps cars with equal PR
		/// in their existing order. Example: PR 300, 100, 200 becomes 100, 200, 300.
		/// </summary>
		public void SortPR(List<CarBase> list)
		{
			for (int i = 1; i < list.Count; i++)
			{
				CarBase temp = list[i];
				int j = i;

				while ((j > 0) && (list[j - 1].getCarInfo ().getPRValue () > temp.getCarInfo ().getPRValue ()))
				{
					list[j] = list[j - 1];
					j = j - 1;
				}

				list[j] = temp;
			}
		}

        protected override bool initItem()
        {
            long time = DateTimeUtil.GetTimestampMS();

            base.initItem();

            List<ItemData> items = ItemHelp.readItem(_itemGroupId);
            List<int[][]> itemProbabilitys = ItemHelp.loadItemProbability();
            // The probability table is indexed by car count minus 2: 2 cars use index 0 and 6 cars
            // use index 4. The line is skipped with one car or no table.
            if(itemProbabilitys!=null && _cars!=null && _cars.Count>1 )
                ItemBox.s_PROB_LIST = itemProbabilitys[_cars.Count - 2];
            ItemPool.Instance.init(items, this);
            createItems(items);

            waitStart();
            long span = DateTimeUtil.GetTimestampMS() - time;
            D.c("加载步骤:" + _step + "耗时" + span + "毫秒");
            return true;
        }

        public override void update(float dt)
        {
            base.update(dt);


            //给倒计时计时
            if (_beginCountDown)
            {
                // A tick fires once more than one second has built up. The timer then resets to 0,
                // dropping any remainder.
                _time += UnityEngine.Time.deltaTime;
                if (_time > 1.0f)
                {
                    // Values 10 down to 1 are sent on successive ticks, and the next tick ends the
                    // race, about 11 seconds after the countdown began. base.checkGameEnd is
                    // called directly because the override would return early now.
                    if (_cuntDownMum <= 0)
                    {
                        endGame(false);
						_beginCountDown = false;
						base.checkGameEnd();
						return;
                    }
                    else
                    {
						ViewEvent ev = new ViewEvent(ViewConstant.ViewId.RACE, EventConstant.Race.CUTDOWN_NORMAL);
						ev._bundleData.PutInt("cutdown_normal", _cuntDownMum);
                        Singleton<EventCenter>.Instance.send(ev);
                        _cuntDownMum--;
                    }
                    _time = 0;

                }
            }
            checkExitGame();
        }

        public override bool checkGameEnd()
        {

            if (_isGameEnd != 0)
                return false;

            if (_beginCountDown)
            {
				// Once the finish window has passed, this branch records no more finishes.
				if (_eclipseTime - _countDownTime >= _countDown) {
				} else {
					for (int i = 0; i < _cars.Count; i++) {
						CarBase car = _cars [i];
						if (car.getLap () >= _targetLap) {
							// The -1 check records each car's finish once, so _value counts each
							// car only once.
							if (car._finishTime == -1) {
								car._finishTime = _eclipseTime;
								car.getMoveComp ().setStall (true);
								_value++;
								if (car.isPlayer ()) {
									ViewEvent showEfEv = new ViewEvent (ViewConstant.ViewId.RACE, EventConstant.Race.RACE_COMPLETE);
									showEfEv._bundleData.PutInt ("RACECOMPETE", 1);
									Singleton<EventCenter>.Instance.send (showEfEv);
								}
							}

						}
					}
					// Every car has finished, so the race ends before the countdown runs out.
					if (_value == _cars.Count) {
						endGame (false);
					}

				}

            }
            else
            {
                // Every car at the target lap in this frame is finished, so several cars can
                // finish together as the countdown starts.
                for (int i = 0; i < _cars.Count; i++)
                {
                    if (_cars[i].getLap() >= _targetLap)
                    {
                        _beginCountDown = true;
                        _countDownTime = _eclipseTime;
                        _cars[i]._finishTime = _eclipseTime;
                        _cars[i].getMoveComp().setStall(true);
                        _value++;

                        if (_cars[i].isPlayer())
                        {
                            ViewEvent showEfEv = new ViewEvent(ViewConstant.ViewId.RACE, EventConstant.Race.RACE_COMPLETE);
                            showEfEv._bundleData.PutInt("RACECOMPETE",1);
                            Singleton<EventCenter>.Instance.send(showEfEv);
                        }
                    }
                }
            }
            return base.checkGameEnd();
        }

        /// <summary>
        /// Counts the race and its first or last place in statistics and saves the achievement
        /// keys. With one car, rank 1 counts only as first because of the else-if.
        /// </summary>
        public void endGame(bool isExit)
        {
            _isGameEnd = 1;
            _beginCountDown = false;

            //添加统计次数
            Singleton<EntityManager>.Instance._statisticsEntity._itemRaceNum++;
            Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_JoinItem);

            if (_player.getRank() == 1)
            {
                Singleton<EntityManager>.Instance._statisticsEntity._itemRankFirst++;
                Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ItemNumOne);
            }
            else if (_player.getRank() == _cars.Count)
            {
                Singleton<EntityManager>.Instance._statisticsEntity._itemRankLast++;
                Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ItemNumLast);
            }
            Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ItemPickItemBox);
            Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ItemPickItemBox);
			Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ItemAttack);

            statisticsInfo();
            int target = 0;
            ItemEndData endData = new ItemEndData();
            endData._stageId = _raceData._stageId;
            // On exit, the AI cars are listed in _cars order and the player's entry is appended
            // last. Otherwise all cars keep _cars order.
            if (isExit)
            {
                for (int i = 0; i < _cars.Count; i++)
                {
                    CarBase car = _cars[i];

                    if (car.isPlayer() && car._finishTime != -1)
                    {
                        target = 1;
                    }

                    if (car.isPlayer())
                        continue;

                    PlayRankInfo info = new PlayRankInfo();

                    info._integral = car.getCarInfo()._integral;

                    info._name = car.getCarInfo()._nickName;
                    info._time = car._finishTime;
                    info._id = car.getCarInfo()._id;
					info._carId = car.getCarInfo()._carID;
                    
					endData._rank.Add(info);
                }
                PlayRankInfo myInfo = new PlayRankInfo();
                myInfo._integral = _player.getCarInfo()._integral;
                myInfo._name = _player.getCarInfo()._nickName;
                myInfo._time = _player._finishTime;
                myInfo._id = _player.getCarInfo()._id;
				myInfo._carId = _player.getCarInfo()._carID;
				endData._rank.Add(myInfo);
                endData._isBreak = true;
            }
            else
            {
                for (int i = 0; i < _cars.Count; i++)
                {
                    CarBase car = _cars[i];
                    if (car.isPlayer() && car._finishTime != -1)
                    {
                        target = 1;
                    }

                    PlayRankInfo info = new PlayRankInfo();

                    info._integral = car.getCarInfo()._integral;

                    info._name = car.getCarInfo()._nickName;
                    info._time = car._finishTime;
                    info._id = car.getCarInfo()._id;
					info._carId = car.getCarInfo()._carID;
                    endData._rank.Add(info);
                }
                endData._isBreak = false;
            }
            ViewEvent delayShowResultEvent = new ViewEvent(ViewConstant.ViewId.RACE, EventConstant.Race.RACE_SHOW_RESULT);
            // On exit, the result and settlement views are sent at once. Otherwise the result view
            // follows after 1 s and the settlement after 2 s. RACE_COMPLETE with 0 is sent if the
            // player had not finished.
            if (isExit)
            {
                Singleton<EventCenter>.Instance.send(delayShowResultEvent);
                ViewEvent ev = new ViewEvent(ViewConstant.ViewId.ITEM_SETTLE, EventConstant.Race.ITEM_SETTLE_INFO);
                ev._bundleData.PutObject(endData);
                ev._bundleData.PutObject("SceneLoader", _sceneLoader);
                Singleton<EventCenter>.Instance.send(ev);
            }
            else
            {
                float delayShowResult = 1;
                Singleton<EventCenter>.Instance.delaySend(delayShowResultEvent, delayShowResult);
                if (target != 1)
                {
                    ViewEvent showEfEv = new ViewEvent(ViewConstant.ViewId.RACE, EventConstant.Race.RACE_COMPLETE);
                    showEfEv._bundleData.PutInt("RACECOMPETE",0);
                    Singleton<EventCenter>.Instance.send(showEfEv);
                }

               ViewEvent ev = new ViewEvent(ViewConstant.ViewId.ITEM_SETTLE, EventConstant.Race.ITEM_SETTLE_INFO);
                ev._bundleData.PutObject(endData);
                ev._bundleData.PutObject("SceneLoader", _sceneLoader);
                float delayTime = 2;
                Singleton<EventCenter>.Instance.delaySend(ev, delayTime);
            }
            // If the player has no special item and the current ladder item id has a count, one
            // use is taken, never going below 0. The current id is cleared to -1 once the count
            // reaches 0, then the entity is saved. Example: count 1 becomes 0 and _curId becomes
            // -1.
            if (_player._specialItem ==null && Singleton<EntityManager>.Instance._ladderEntity._curId>=0 && Singleton<EntityManager>.Instance._ladderEntity._itemDic.ContainsKey(Singleton<EntityManager>.Instance._ladderEntity._curId))
            {
                if (Singleton<EntityManager>.Instance._ladderEntity._itemDic[Singleton<EntityManager>.Instance._ladderEntity._curId] > 0)
                {
                    Singleton<EntityManager>.Instance._ladderEntity._itemDic[Singleton<EntityManager>.Instance._ladderEntity._curId]--;
                }
                if (Singleton<EntityManager>.Instance._ladderEntity._itemDic[Singleton<EntityManager>.Instance._ladderEntity._curId] <= 0)
                {
                    Singleton<EntityManager>.Instance._ladderEntity._curId = -1;
                }
                Singleton<EntityManager>.Instance._ladderEntity.save();
            }
        }

        public void checkExitGame()
        {
            // Ends the race once per exit request. The flag is reset and the base check is called
            // directly, as the override would return early.
            if (_view._isExitGame && _isGameEnd == 0)
            {
                endGame(true);
                _view._isExitGame = false;
                base.checkGameEnd();
            }
        }
    }
}
