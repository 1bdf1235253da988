/*
 * Behaviour for when checkPR fails and the NPC is not leading. runAction applies the configured
 * performance changes with no duration limit. As soon as the NPC takes the lead, loop stops the
 * behaviour and stopAction restores the values.
 */
namespace Race
{
	/**低PR，落后玩家*/
	
	public class LPRBehindBehavior : PRBehavior
	{
		private float _AIGapDistance;
		
		public LPRBehindBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
			// The gap is read from the PR data cast to LPRAIData, which throws at construction if
			// the data is another type.
			_AIGapDistance = ((LPRAIData )_prAIData)._AIGapDistance;
		}
		
		/**检测条件*/
		
		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			//检测玩家低PR，npc落后
			if (!checkPR ()
			    && !isAILead ()
				) {
				//满足所有条件
				return true;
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【低PR，落后AI】->(开始)");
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【低PR，落后AI】->(结束)");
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
			if (_isExecuting && isAILead ()) {
				//AI领先时，强制结束
				stopAction ();
			}
		}
	}
}
