/*
 * Runs a pursuit race against a single NPC, taken from the first entry of the NPC list and given
 * an immediate speed boost read in initRace, so initRace must run before initCar. While racing,
 * the view shows the gap in remaining distance between the two cars. The race ends when the player
 * completes the target lap count, and it is won only if the player ranks first. The inherited
 * checkGameEnd then performs the shared end handling.
 */
using JALVEDOR.KartRacing;
using System.Collections.Generic;
using UnityEngine;
namespace Race
{
	public class RaceControllerPursuit : RaceControllerPVE 
	{
		//追踪赛模式
		private CarNPC _npc = null ;
		/// <summary>
		/// This default is replaced by the competition data's _speedAdd in initRace.
		/// </summary>
		private float _npcSpeed = 30;
		public RaceControllerPursuit ()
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
			PursuitCompetitionData playerPursuitData= _raceData._competitionData as PursuitCompetitionData;
			_npcSpeed = playerPursuitData._speedAdd;
			return true;
		}
		
		protected override bool initCar()
		{
			long lt = DateTimeUtil.GetTimestampMS ();
			bool isOk = false;
			_player = new CarPlayer(_raceData._playerInfo,this ,Singleton<BusinessManager>.Instance._ladderBiz.getItemNum());
			_player.init();
			isOk = true;
			
			RaceDataPVE pve = _raceData as RaceDataPVE;
			List<CarInfo> npcList = pve._NPCList;
			// Needs at least one NPC entry; only the first is used.
			_npc = new CarNPC(npcList[0],this ,Singleton<BusinessManager>.Instance._ladderBiz.getItemNum(npcList[0]._integral));
			_npc.getCarInfo()._carType = CarInfo.CarType.NPC;
			_npc.init();
			_cars.Add(_npc);
			_carinsIdDic.Add(_npc._instanceID,_npc);
			initNPCSpeed();
			
			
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
		
		public void initNPCSpeed()
		{
			_npc.getMoveComp().addSpeedImmediate(_npcSpeed);

		}
		
		protected override void updateView(float dt)
		{
			base.updateView(dt);
			if(_isGameEnd == 0)
			{
				// The gap is positive when the player has more distance left, e.g. 500 against 300
				// gives 200.
				float dis = _player.getTotalRemainDistance() - _npc.getTotalRemainDistance();
				_view.setDistance(dis);
			}
			
		}
		public override bool checkGameEnd()
		{
			if(_isGameEnd != 0 )
			{
				return false;
			}
			// Only the player's lap count is checked; an NPC that finishes first just leaves the
			// player ranked below 1.
			if(_player.getLap() >= _targetLap)
			{
				_isGameEnd = 1;
				bool isWin = false;
				float delaySettle = 0;
				if(_player.getRank() == 1)
				{
					Debug.Log("玩家赢了");
					isWin = true;
					delaySettle = s_winDealySettle;
				}else{
					isWin = false;
					Debug.Log("玩家输了");
					delaySettle = s_failDealySettle;
				}
				
				// The fade-in is sent for both outcomes, and the ranking panel is always told the
				// run is over.
				ViewEvent fadeEvent = new ViewEvent(ViewConstant.ViewId.FINISH_BLACK,EventId.FINISH_BLACK_FADEIN);
				fadeEvent._bundleData.PutObject("SceneLoader",_sceneLoader);
				fadeEvent._bundleData.PutBoolean("RaceIsWin",isWin);
				Singleton<EventCenter>.Instance.send(fadeEvent);
				
				statisticsInfo();
				ViewEvent ev1 = new ViewEvent (ViewConstant.ViewId.RACE,EventId.RACEVIEW_SHOW_RANKING);
				bool waswin = true;
				ev1._bundleData.PutBoolean ("isrunningover", waswin);
				Singleton<EventCenter>.Instance.send (ev1);
				
				
				ViewEvent  fivEvent = new ViewEvent(ViewConstant.ViewId.RACE,EventId.RACEVIEW_POSTPROCESSING);
				float time = 1f;
				Singleton<EventCenter>.Instance.delaySend(fivEvent,time);
				// Settlement opens after the win or fail delay chosen above.
				ViewEvent ev = new ViewEvent (ViewConstant.ViewId.RACESETTLE , ViewConstant.OPEN_VIEW);
				ev._bundleData.PutObject("raceStatistics",_player.getStatistics());
				ev._bundleData.PutObject("SceneLoader", _sceneLoader);
				Singleton<EventCenter>.Instance.delaySend(ev,delaySettle);
				}
			// With _isGameEnd now 1, the base call runs the end sequence in this same tick.
			return base.checkGameEnd();
		}
	}
}
