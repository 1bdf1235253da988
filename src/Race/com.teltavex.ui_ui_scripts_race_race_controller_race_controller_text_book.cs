/*
 * Runs a textbook race where only the player drives and the race ends when `_isTextBookEnd` is
 * set. `initCar` creates just the player; `initItem` calls `waitStart` after the base item setup;
 * and `initCarsPos` puts the player at the front of `_cars` on the first waypoint. When
 * `checkGameEnd` sees the end flag, `endGame` marks the race won, shows the ranking at once, sends
 * post-processing after 1 s and settlement after 2 s, and removes the stage from the guide's
 * unfinished list.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Race
{
	public class RaceControllerTextBook : RaceControllerPVE
	{
		public RaceControllerTextBook ()
		{
		}

		protected override bool loadLevelData ()
		{
			base.loadLevelData ();
			
			return true;
		}
		
		protected override bool initCar ()
		{
			long startTime = DateTimeUtil.GetTimestampMS();
			bool rst = false;
			
			//初始化玩家
			_player = new CarPlayer(_raceData._playerInfo, this, Singleton<BusinessManager>.Instance._ladderBiz.getItemNum());
			_player.init();
			
			rst = true;
			
			return rst;
		}
		
		protected override bool initItem ()
		{
			long startTime = DateTimeUtil.GetTimestampMS();

			base.initItem ();
			
			// The countdown starts here, after items exist, not in `initCar`.
			waitStart ();
			
			return true;
		}
		protected override bool initCarsPos()
		{
			_cars.Insert(0, _player);
			
			WP wp = _ways[0][0];
			// Places the player 4 units back from the first waypoint of the first way.
			_player.locate(wp, -4f, 0); // 排头
			
			return true;
		}
		public override bool checkGameEnd()
		{
			// After the game has ended this returns false without calling the base check.
			if (_isGameEnd != 0)
			{
				return false;
			}
			
			if (_isTextBookEnd)
			{
				endGame();
			}
			
			return base.checkGameEnd();
		}
		private void endGame()
		{
			// Setting the flag first keeps `checkGameEnd` from running `endGame` a second time.
			_isGameEnd = 1;
			ViewEvent settleUIEvent = new ViewEvent(ViewConstant.ViewId.RACE, EventId.RACEVIEW_SHOW_RANKING);
			settleUIEvent._bundleData.PutBoolean("isrunningover",true);
			Singleton<EventCenter>.Instance.send(settleUIEvent);
			
			//通知比赛业务层，赢了比赛
			Singleton<BusinessManager>.Instance._raceBiz._isWin = true;
			
			ViewEvent racePauseEvent = new ViewEvent(ViewConstant.ViewId.RACE, EventId.RACEVIEW_POSTPROCESSING);
			//1秒后暂停比赛
			float delayTime = 1;
			Singleton<EventCenter>.Instance.delaySend(racePauseEvent, delayTime);
			
			//2秒后结算画面
			ViewEvent settleEvent = new ViewEvent(ViewConstant.ViewId.RACESETTLE, 1);
			// The settlement view receives the player's statistics and the scene loader.
			settleEvent._bundleData.PutObject("raceStatistics", _player.getStatistics());
			settleEvent._bundleData.PutObject("SceneLoader", _sceneLoader);
			float time = 2;
			Singleton<EventCenter>.Instance.delaySend(settleEvent, time);
			
			for(int i=0;i<Singleton<EntityManager>.Instance._guideEnity._unfinish.Count;i++)
			{
				if(Singleton<EntityManager>.Instance._guideEnity._unfinish[i] == Singleton<BusinessManager>.Instance._raceBiz._stageId)
				{
					// Removes only the first matching stage id and stops, so the loop's index
					// shift after removal does not matter.
					Singleton<EntityManager>.Instance._guideEnity._unfinish.Remove(Singleton<EntityManager>.Instance._guideEnity._unfinish[i]);
					break;
				}
			}
		}
	}
}
