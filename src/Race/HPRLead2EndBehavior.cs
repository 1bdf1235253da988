/*
 * Final-stretch behaviour for a leading NPC. It triggers under checkPR when the NPC leads and the
 * player's remaining distance is under _playerRemainDistance. It applies the configured
 * performance changes and keeps them until the race controller reports the game has ended;
 * stopAction then undoes them and refills the duration.
 */
namespace Race
{
	/**PR领路到结束AI*/
	
	public class HPRLead2EndBehavior : PRBehavior
	{

		private float _AIGapDistance;
		private float _playerRemainDistance;
		
		public HPRLead2EndBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
			// Both values come from the PR data cast to HPRAIData, so a data object of another
			// type throws at construction.
			_AIGapDistance = ((HPRAIData )_prAIData)._AIGapDistance;
			_playerRemainDistance = ((HPRAIData )_prAIData)._playerRemainDistance;
		}

		/**检测条件*/

		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			//检查高PR
			if (checkPR () && isAILead ()) {
				//玩家剩余路程
				float remainDistance = _player.getTotalRemainDistance ();
				//与终点距离比较
				if (remainDistance < _playerRemainDistance) {
					//满足所有条件
					return true;
				}
			}
			return false;
		}
		
		/**开始AI行为*/

		public override void runAction ()
		{
			base.runAction ();
			//改变属性
			_npc.getCarInfo().changeAccPref (_changeAccPerfPrec);
			_npc.getCarInfo().changeSpeedPref (_changeSpeedPerfPrec);
			_npc.getCarInfo().changeNosPref (_changeNosPrefPrec);
			_npc.getMoveComp ().updateParam ();
			if (_isShowLog) {
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【高PR，领先到结束AI】->(开始)");
			}
		}
		
		/**停止AI行为*/
		
		public override void stopAction ()
		{
			base.stopAction ();
			//恢复属性
			_npc.getCarInfo().resumeAccPref (_changeAccPerfPrec);
			_npc.getCarInfo().resumeSpeedPref (_changeSpeedPerfPrec);
			_npc.getCarInfo().resumeNosPref (_changeNosPrefPrec);
			_npc.getMoveComp ().updateParam ();
			_duringTime = _prAIData._dt;
			if (_isShowLog) {
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【高PR，领先到结束AI】->(结束)");
			}
		}
		
		/**
		 * 主循环
		 * dt：每帧的时间
		 */

		public override void loop (float dt)
		{
			base.loop (dt);
			//检测执行中的逻辑
			if (_isExecuting && _raceCtrl.checkGameEnd ()) {
				//所有游戏都结束时，强制结束
				stopAction ();
			}
		}
	}
}
