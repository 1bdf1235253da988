/*
 * Runs a timed lap race for the player car alone, where every collision shortens the remaining
 * time by a fixed penalty. The clock used throughout is the effective time: elapsed time plus
 * collision count times _reduceTime. checkGameEnd starts a ten-second countdown once effective
 * time is within ten seconds of _totalTime. update then posts one number for each second of that
 * window, and reaching zero ends the race as a loss. Reaching the target lap first ends it as a
 * win, and both outcomes go through endGame and then the inherited end handling in
 * RaceControllerPVE.checkGameEnd.
 */
using UnityEngine;
using JALVEDOR.KartRacing;
using System.Collections.Generic;

namespace Race
{
	public class RaceControllerNormalTimeMatch : RaceControllerPVE 
	{
		private int _preCollosion ;

		private float _totalTime = 180f;

		public float _collIntervalTime = 3f;

		public float _reduceTime = 0.1f;

		private bool _isBeginCutDown = false;

		private List<int> _cutDownList;

		private List<float> _cutDownTimeList;

		private int index = 0;

		protected int m_target_lap = 2;
		public RaceControllerNormalTimeMatch()
		{
		}
		protected override bool loadLevelData()
		{
			base.loadLevelData ();
			return true;
		}
		protected override bool initRace()
		{
			base.initRace ();
			// All four reads need the competition data to be a TimeCompetitionData; any other type
			// makes the as-cast null, and the field read then throws.
			_totalTime = (_raceData._competitionData as TimeCompetitionData)._totalTime;
			_collIntervalTime = (_raceData._competitionData as TimeCompetitionData)._collIntervalTime;
			_reduceTime = (_raceData._competitionData as TimeCompetitionData)._reduceTime;
			_targetLap = (_raceData._competitionData as TimeCompetitionData)._lap;

			_cutDownList = new List<int>();
			_cutDownTimeList = new List<float>();

			// Countdown labels run from 10 down to 0, eleven entries in all.
			for(int i = 0;i<11;i++)
			{
				_cutDownList.Add(10 - i);
			}
			// Twelve thresholds run from _totalTime-10 to _totalTime+1, and label i shows while
			// effective time lies in [threshold i, threshold i+1). With _totalTime 180, label 9
			// covers 171 to 172 and label 0 covers 180 to 181.
			for(int i = 0;i<12;i++)
			{
				_cutDownTimeList.Add(_totalTime - (10 - i));
			}

			return true;
		}


		protected void setTotalTime(float time)
		{
			_totalTime = time;
		}
		protected override bool initCar()
		{
			long lt = DateTimeUtil.GetTimestampMS ();
			bool isOk = false;
			_player = new CarPlayer(_raceData._playerInfo ,this,Singleton<BusinessManager>.Instance._ladderBiz.getItemNum());
			_player.init();
			isOk = true;
			_player.setColltervalTime(_collIntervalTime);
			long lt_e = DateTimeUtil.GetTimestampMS () - lt;
			D.c ("加载步骤:" + _step + "耗时" + lt_e + "毫秒");
			return isOk;
		}

		protected override bool initItem()
		{
			long lt = DateTimeUtil.GetTimestampMS ();
			base.initItem();
			waitStart();
			long lt_e = DateTimeUtil.GetTimestampMS () - lt;
			D.c ("加载步骤:" + _step + "耗时" + lt_e + "毫秒");
			return true;
		}



		protected override void updateView(float dt)
		{
			base.updateView(dt);
			// Flags a collision on the view in each frame where the collision count changed;
			// _preCollosion starts at 0, so the first collision is caught.
			if (_player.getStatistics()._collisionTimes != _preCollosion)
			{
				_preCollosion = _player.getStatistics()._collisionTimes;
				_view.setIsCollision(true);
			}
		}

		public override void update (float dt)
		{
			base.update (dt);

			if (_isGameEnd == 0 && _isBeginCutDown) {

				// Scans the one-second windows for the one holding effective time, and index
				// remembers the last label sent so each second posts only once. Example: 5
				// collisions at 0.1 add 0.5, so elapsed 170.6 gives 171.1, which is window 1 and
				// label 9.
				for (int i = 0; i < _cutDownTimeList.Count -1 ; i++) {
					
					if (_eclipseTime + _player.getStatistics ()._collisionTimes * _reduceTime >= _cutDownTimeList [i] && i + 1 < _cutDownTimeList.Count &&
					   _eclipseTime + _player.getStatistics ()._collisionTimes * _reduceTime < _cutDownTimeList [i + 1] && index != i) {
						
						index = i;
						ViewEvent ev = new ViewEvent (ViewConstant.ViewId.RACE,EventId.RACEVIEW_SHOW_CUTDOWN);
						ev._bundleData.PutInt ("cutdown_normal", _cutDownList [i]);
						Singleton<EventCenter>.Instance.send (ev);
						// Label 0 means time ran out. endGame records the loss, and
						// base.checkGameEnd runs the PVE end sequence directly, because this
						// class's own override returns early once _isGameEnd is set.
						if (_cutDownList [i] == 0) {
							endGame (false);
							base.checkGameEnd();
						}
					}
				}
			}

		}


		public override bool checkGameEnd()
		{
			if (_isGameEnd != 0) {
				return false;
			}

			// The countdown starts at effective time _totalTime-10 and label 10 is sent here;
			// index is reset to 0 so update does not send window 0's label again.
			if (!_isBeginCutDown && _eclipseTime + _player.getStatistics ()._collisionTimes * _reduceTime + 10 >= _totalTime &&
				_isGameEnd == 0) {
				
				_isBeginCutDown = true;
				index = 0;
				ViewEvent ev = new ViewEvent (ViewConstant.ViewId.RACE,EventId.RACEVIEW_SHOW_CUTDOWN);
				ev._bundleData.PutInt ("cutdown_normal", 10);
				Singleton<EventCenter>.Instance.send (ev);
			}

			// Reaching the lap goal before the countdown finishes counts as a win, and the base
			// call below then runs the end sequence because endGame has set _isGameEnd to 1.
			if (_player.getLap() >= _targetLap) {  
				endGame (true);
			}

			return base.checkGameEnd();
		}



		private void endGame(bool isWin)
		{
			_isGameEnd = 1;
			// Clearing this stops update from posting further countdown labels.
			_isBeginCutDown = false;

			PVEEndData endData = new PVEEndData();
			// Converts elapsed seconds to whole milliseconds, e.g. 63.25 becomes 63250.
			endData.finalTime = (int)(_eclipseTime * 1000);
			endData.rank = _player.getRank();
			endData.uid = _player.getCarInfo()._carUID;
			endData.carId = _player.getCarInfo()._carID;
			endData.carInfoList = new List<CarInfo> ();
			for (int i = 0; i < _cars.Count; i++) {
				endData.carInfoList.Add (_cars [i].getCarInfo ());
			}
			statisticsInfo();

			endData.PlayerStatistics = _player.getStatistics(); 
			Singleton<BusinessManager>.Instance._stageBiz.getCurStarArr(_player.getStatistics(),_raceData._stageId);

			// A win uses the shared win delay and a fade-in to the finish screen; a loss opens the
			// settlement view after a fixed 2 seconds with no fade.
			float delaySettle = 0;
			if(isWin){
				delaySettle = s_winDealySettle;
				ViewEvent fadeEvent = new ViewEvent(ViewConstant.ViewId.FINISH_BLACK,EventId.FINISH_BLACK_FADEIN);
				fadeEvent._bundleData.PutObject("SceneLoader",_sceneLoader);
				fadeEvent._bundleData.PutBoolean("RaceIsWin",isWin);
				Singleton<EventCenter>.Instance.send(fadeEvent);
			}else{
				delaySettle = 2f;
			}

			ViewEvent ev1 = new ViewEvent (ViewConstant.ViewId.RACE,EventId.RACEVIEW_SHOW_RANKING);
			ev1._bundleData.PutBoolean ("isrunningover", isWin);
			Singleton<EventCenter>.Instance.send (ev1);

			// Post-processing fires 1 second after the ranking panel, and the settlement view
			// opens after delaySettle.
			ViewEvent fivEvent = new ViewEvent(ViewConstant.ViewId.RACE,EventId.RACEVIEW_POSTPROCESSING);
			float time = 1f;
			Singleton<EventCenter>.Instance.delaySend(fivEvent,time);

			ViewEvent ev = new ViewEvent (ViewConstant.ViewId.RACESETTLE , ViewConstant.OPEN_VIEW);
			ev._bundleData.PutObject("raceStatistics",_player.getStatistics());
			ev._bundleData.PutObject("SceneLoader", _sceneLoader);
			Singleton<EventCenter>.Instance.delaySend(ev,delaySettle);
		}
	}
}
