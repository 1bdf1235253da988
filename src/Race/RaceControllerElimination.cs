/*
 * Runs an elimination race on top of the PVE controller. As each configured elimination time
 * nears, a five-second countdown goes to the race view once per second, and then the last car in
 * _cars is removed. The threshold in use is chosen by how many cars have already been removed.
 * Removing an AI car either updates the shown elimination rank or, when one car is left, ends the
 * race as a victory. If the player is last while others remain, the player is out and the race
 * ends. gameEnd builds the result data, schedules the result and settlement views, and stalls
 * every remaining car.
 */
using SLua;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;
using Common.Event;

namespace Race {

    public class RaceControllerElimination : RaceControllerPVE {

        /// <summary>
        /// True while a countdown runs. It lets update tick the countdown and stops checkGameEnd
        /// from starting a second one.
        /// </summary>
        bool _isWeedouting = false;
        float _temTime = 0;
        /// <summary>
        /// Elimination times in seconds of race time, indexed by the number of cars already
        /// removed. initRace replaces these defaults with the competition data's array.
        /// </summary>
        float[] _intervalTimes = new float[] { 15, 20, 25, 30, 35, 40, 45, 50, 55 };

        /// <summary>
        /// Seconds left on the countdown; it is reset to 5 after each elimination.
        /// </summary>
        int _cuntDownMun = 5;

        protected override bool loadLevelData()
        {
            base.loadLevelData();
            return true;
        }

        protected override bool initRace()
        {
            base.initRace();
            // checkGameEnd indexes this array by the eliminated count, so it needs one entry for
            // every elimination that can happen. The cast throws if the competition data is not
            // KnockoutCompetitionData.
            _intervalTimes = ((KnockoutCompetitionData)_raceData._competitionData)._weedoutTimeArr;
            return true;
        }

        protected override bool initItem()
        {
            long time = DateTimeUtil.GetTimestampMS();
            // base.initItem is not called here; this only begins the start wait and logs how long
            // that took.
            waitStart();

            long span = DateTimeUtil.GetTimestampMS() - time;
            D.c("加载步骤:" + _step + "耗时" + span + "毫秒");
            return true;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_isWeedouting)
            {
                // Accumulates Time.deltaTime rather than dt, so there is one countdown step per
                // second of frame time.
                _temTime += Time.deltaTime;
                if (_temTime >= 1)
                {
                    cutDownNum();
                    _temTime = 0;
                }
            }
        }

        /// <summary>
        /// Trace: checkGameEnd makes the first call and sends 5. update then sends 4, 3, 2 and 1 on
        /// the next four seconds. The call on the sixth second finds zero, resets to 5 and
        /// eliminates, so removal comes about five seconds after the countdown starts.
        /// </summary>
        public void cutDownNum()
        {
            if (_cuntDownMun == 0)
            {
                _isWeedouting = false;
                _cuntDownMun = 5;
                removeCar();
            }
            else
            {
                ViewEvent ev = new ViewEvent(ViewConstant.ViewId.RACE, EventConstant.Race.CUTDOWN_KNOCKOUT);
                ev._bundleData.PutInt("cutdown", _cuntDownMun);

                Singleton<EventCenter>.Instance.send(ev);
                _cuntDownMun--;
            }
        }

        public override bool checkGameEnd()
        {
            if (_isGameEnd != 0)
                return false;

            // Example: with 8 total cars and 6 left, index 2 picks the third time, 25 with the
            // defaults. The countdown starts once 5 or fewer seconds remain before that time.
            float t = _intervalTimes[_totalCar - _cars.Count];

            if ((t - _eclipseTime) <= 5 && !_isWeedouting)
            {
                cutDownNum();
                _isWeedouting = true;
            }

            return base.checkGameEnd();
        }

		void removeCar()
		{
			CarBase car = _cars[_cars.Count - 1];
			if (car.isPlayer())
			{
				// The player is removed only while other cars remain. The cutdown value -1 tells
				// the view the player is out.
				if (_cars.Count > 1)
				{
					Debug.Log("玩家被淘汰了");
					ViewEvent removeEvent = new ViewEvent (ViewConstant.ViewId.RACE, EventConstant.Race.CUTDOWN_KNOCKOUT);
					removeEvent._bundleData.PutInt ("cutdown", -1);

					Singleton<EventCenter>.Instance.send(removeEvent);
					gameEnd();
				}
			}
			else
			{
				NotificationCenter.getInstance().postMessage(NotificationConstant.RaceNotification.RACE_HIDE_MINIMAP, car._instanceID);
				// The minimap hide notice goes out with the car's instance id before the car
				// leaves the list and its object is hidden.
				_cars.Remove(car);
				car.getTarget().gameObject.SetActive(false);
				if (_cars.Count == 1)
				{
					ViewEvent ev1 = new ViewEvent (ViewConstant.ViewId.RACE, EventConstant.Race.RACE_KNOCKOUT_SHOWVICTORY);
					ev1._bundleData.PutBoolean ("raceknockoutshowvictory", true);
					Singleton<EventCenter>.Instance.send(ev1);
					gameEnd();
				}
				else
				{
					ViewEvent ev = new ViewEvent (ViewConstant.ViewId.RACE, EventConstant.Race.RACE_KNOCKOUT_RANKCHANGE);
					// This is the place of the car just removed. For example, 4 cars become 3, so
					// rank 4 is sent.
					ev._bundleData.PutInt ("elimination_rank", _cars.Count + 1);
					Singleton<EventCenter>.Instance.send(ev);
				}
			}
		}

        /// <summary>
        /// Setting _isGameEnd makes later checkGameEnd calls return false at once. finalTime is in
        /// milliseconds, so 12.5 s becomes 12500. The result view is sent after 1 s and the
        /// settlement after 2 s.
        /// </summary>
        private void gameEnd()
        {
            _isGameEnd = 1;
            _isWeedouting = false;

            PVEEndData data = new PVEEndData();
            data.finalTime = (int)(_eclipseTime * 1000);
            data.rank = _player.getRank();
            data.uid = _player.getCarInfo()._carUID;
            data.carId = _player.getCarInfo()._carID;
            data.carInfoList = new List<CarInfo>();
            for (int i = 0; i <  _cars.Count; i++)
            {
                data.carInfoList.Add(_cars[i].getCarInfo());
            }

            statisticsInfo();
            data.PlayerStatistics = _player.getStatistics();

            ViewEvent ev = new ViewEvent(ViewConstant.ViewId.RACE,EventConstant.Race.RACE_SHOW_RESULT);
            float delayTime = 1;
            Singleton<EventCenter>.Instance.delaySend(ev, delayTime);
			ev = new ViewEvent (ViewConstant.ViewId.RACESETTLE, EventConstant.Race.SHOW_ELIMINATION);
			ev._bundleData.PutObject ("raceStatistics", _player.getStatistics ());
			ev._bundleData.PutObject ("SceneLoader", _sceneLoader);
			delayTime = 2;
            Singleton<EventCenter>.Instance.delaySend(ev, delayTime);

            foreach (var car in _cars)
            {
                car.getMoveComp().setStall(true);
            }
            // Calls the base directly, because this class's override would return early now that
            // _isGameEnd is set.
            base.checkGameEnd();
        }

        protected override void updateRank()
        {
            // The rank is captured before sorting. deltaRank is positive when the player moved up;
            // for example, 5 to 3 gives 2.
            int preRank = _player.getRank();

            _cars.Sort();
            for (short i = 0; i < _cars.Count; i++)
            {
                _cars[i].setRank((short)(i + 1));
            }

            RaceStatistics staInfo = _player.getStatistics();

            int deltaRank = preRank - _player.getRank();

            // The top-3 state is judged from the rank before this update.
            if (preRank<=3)
            {
                _player.getStatistics().enterTop3();
            }
            else
            {
                _player.getStatistics().exitTop3();
            }
        

            // Overtakes are only credited to statistics while an elimination countdown runs.
            if (_isWeedouting && deltaRank > 0 && staInfo != null)
            {
                staInfo.addValue(StageConstant.ConditionType.CD_OVERTAKE, deltaRank);
            }
        }
    }
}
