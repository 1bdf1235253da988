/*
 * Behaviour for an NPC slightly behind the player. It uses the same gates as the far case, except
 * the deficit must be under _AIGapDistance. It has no timer: loop stops it as soon as the deficit
 * reaches the gap or the NPC takes the lead, and stopAction restores the changed performance
 * values.
 */
namespace Race
{
	/**高PR，近距离落后AI*/

	public class HPRBehindNearBehavior : PRBehavior
	{
		
		private float _AIGapDistance;
		private float _playerRemainDistance;

		public HPRBehindNearBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
			_AIGapDistance = ((HPRAIData )_prAIData)._AIGapDistance;
			_playerRemainDistance = ((HPRAIData )_prAIData)._playerRemainDistance;
		}

		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			//检查高PR
			if (checkPR () && !isAILead ()) {
				//玩家剩余路程
				float remainDistance = _player.getTotalRemainDistance ();
				//与终点距离比较
				if (remainDistance >= _playerRemainDistance) {
					//与指定距离比较
					float AIDistance = getAIBehindDistance ();
					// This is the complement of HPRBehindFarBehavior's test. With a gap of 50, a
					// deficit of 49.9 is near and 50 is far.
					if (AIDistance < _AIGapDistance) {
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【高PR，近距离落后AI】->(开始)");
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【高PR，近距离落后AI】->(结束)");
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
				// This check runs every frame while executing. Because stopAction restarts the
				// cooldown, the behaviour cannot retrigger at once even if the NPC drops back into
				// range.
				if (!isAILead () && getAIBehindDistance () >= _AIGapDistance) {
					//落后且远距离时，强制结束
					stopAction ();
				} else if (isAILead ()) {
					//领先时，强制结束
					stopAction ();
				}
			}
		}
	}
}
