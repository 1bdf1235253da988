/*
 * Blocking behaviour. It may start when the NPC is ahead of the player, the player's remaining
 * track exceeds the NPC's by less than the check distance, and the NPC is no faster, subject to a
 * percent roll against _probability. While running, it copies the player's lateral offset onto the
 * NPC each frame until the duration runs out.
 */
using System;

namespace Race
{
	public class BlockBehavior : MoveBehavior
	{
		public BlockBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
		}

		/**检测条件*/

		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			//判断是否按照进度滞后，并确认是否小于指定距离
			if (checkLead () && _player.getWpTrack()._minLengthToEnd - _npc.getWpTrack()._minLengthToEnd < _checkDistance && _npc.getMoveComp().getSpeed() <= _player.getMoveComp().getSpeed()) {
				// A failed roll restarts the cooldown, so the check waits a full cooldown instead
				// of rerolling every frame.
				if (UnityEngine.Random.Range (0, 100) < _probability) {
					if (_isShowLog) {
						log ("npc:" + _npc.getCarInfo()._carUID + ", 【卡位AI】->(开始)");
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
				log ("npc:" + _npc.getCarInfo()._carUID + ", 【卡位AI】->(结束)");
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
				_npc.getWpTrack()._offset = _player.getWpTrack()._offset;
				_duringTime -= dt;
				if (_duringTime <= 0) {
					//执行时间超时，强制结束
					stopAction ();
				}
			}
		}
	}
}
