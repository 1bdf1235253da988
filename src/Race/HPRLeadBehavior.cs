/*
 * Behaviour for an NPC leading by a wide margin while the player still has far to go. It triggers
 * under checkPR when the NPC leads, the player has at least _playerRemainDistance left, and
 * getAILeadDistance is at least _AIGapDistance. runAction applies the configured performance
 * changes, which last until _duringTime counts down to zero.
 */
namespace Race
{
	public class HPRLeadBehavior : PRBehavior
	{

		private float _AIGapDistance;
		private float _playerRemainDistance;
		
		public HPRLeadBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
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
				if (remainDistance >= _playerRemainDistance) {
					//AI领先的距离
					float AIDistance = getAILeadDistance ();
					//与指定指定比较
					if (AIDistance >= _AIGapDistance) {
						//满足所有条件
						return true;
					}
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【高PR，领先AI】->(开始)");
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【高PR，领先AI】->(结束)");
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
			if (_isExecuting) {
				// stopAction refills _duringTime from the data, so each run gets the full
				// duration, while the base cooldown keeps the behaviour from restarting at once.
				_duringTime -= dt;
				if (_duringTime <= 0) {
					//执行时间超时，强制结束
					stopAction ();
				}
			}
		}
	}
}
