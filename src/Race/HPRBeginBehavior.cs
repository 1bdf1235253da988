/*
 * Start-of-race boost. checkCondition passes while the race controller's elapsed time is under 5.
 * runAction applies the configured acceleration, speed and nitro changes and refreshes the
 * movement parameters. When the duration expires, stopAction reverses the changes and refills
 * _duringTime from the data for the next run.
 */
namespace Race
{
	/**PR起步冲刺*/

	public class HPRBeginBehavior : PRBehavior
	{
		
		public HPRBeginBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
		}
		
		/**检测条件*/
		
		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			
			if (_raceCtrl._eclipseTime < 5) {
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【PR起步AI】->(开始)");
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【PR起步AI】->(结束)");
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
				_duringTime -= dt;
				if (_duringTime <= 0) {
					//执行时间超时，强制结束
					stopAction ();
				}
			}
		}
	}
}
