/*
 * Reacts to the player's nitro. It triggers under checkPR while the player's movement component
 * reports nitro and the NPC's PR value is at least its value at construction. runAction applies
 * the configured performance changes; on the first frame the player's nitro ends, loop stops the
 * behaviour and restores the values.
 */
namespace Race
{
	public class HPRNosBehavior : PRBehavior
	{

		/// <summary>
		/// The PR value is captured once in the constructor. If the NPC's PR later drops below it,
		/// this behaviour no longer triggers.
		/// </summary>
		private int _initPRValue;
		public HPRNosBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
			_initPRValue = _npc.getCarInfo().getPRValue ();
		}

		/**检测条件*/

		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			//检查高PR
			if (checkPR ()
				//玩家释放氮气
			    && _player.getMoveComp().isNos() 
				//NPCPR没有减少
				&& _npc.getCarInfo().getPRValue() >= _initPRValue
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【高PR，玩家释放氮气AI】->(开始)");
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【高PR，玩家释放氮气AI】->(结束)");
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
			if (_isExecuting 
				//玩家已经停止氮气状态
			    && !_player.getMoveComp().isNos()
				) {
				//玩家停止氮气时，强制结束
				stopAction ();
			}
		}
	}
}
