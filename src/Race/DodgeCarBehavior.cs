/*
 * Dodges the player's car. It triggers when the NPC is behind the player, within the check
 * distance, at least as fast, and under 2 units of lateral offset away, after a percent roll. loop
 * then steers the NPC sideways at one offset unit per second until the duration ends.
 */
using System;

namespace Race
{
	public class DodgeCarBehavior : MoveBehavior
	{
		public DodgeCarBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
		}

		/**检测条件*/
		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			if (
				!checkLead ()
				&& _npc.getWpTrack()._minLengthToEnd - _player.getWpTrack()._minLengthToEnd < _checkDistance
			    && _npc.getMoveComp().getSpeed() >= _player.getMoveComp().getSpeed()
				//航点坐标相差不大
			    && Math.Abs (_player.getWpTrack()._offset - _npc.getWpTrack()._offset) < 2
				) {
				if (UnityEngine.Random.Range (0, 100) < _probability) {
					if (_isShowLog) {
						log ("npc:" + _npc.getCarInfo()._carUID + ", 【躲避前车AI】->(开始)");
					}
					return true;
				} else {
					resetCheckCD ();
				}
			}
			return false;
		}

		/**开始AI行为*/

		public override void runAction ()
		{
			base.runAction ();
		}

		/**停止AI行为*/

		public override void stopAction ()
		{
			base.stopAction ();
			
			if (_isShowLog) {
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【躲避前车AI】->(结束)");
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
				//判断方向左右，来决定往左或往右移
				if (_player.getWpTrack()._offset < 0) {
					_npc.getWpTrack()._offset += dt;
				} else {
					_npc.getWpTrack()._offset -= dt;
				}
				_duringTime -= dt;
				if (_duringTime <= 0) {
					//执行时间超时，强制结束
					stopAction ();
				}
			}
		}
	}
}
