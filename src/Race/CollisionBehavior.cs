/*
 * Side-collision behaviour. It starts when a car is found within the check distance behind the
 * NPC, or failing that ahead of it, subject to a percent roll against _probability. Once running,
 * it only counts its duration down and stops at zero.
 */
using System;

namespace Race
{
	/**
 * 碰撞侧方AI
 * */

	public class CollisionBehavior : MoveBehavior
	{

		public CollisionBehavior (RaceAI raceAI, AIData data):base(raceAI, data)
		{
		}

		/**检测条件*/

		public override bool checkCondition ()
		{
			if (!base.checkCondition ()) {
				return false;
			}
			//检测前后车辆

			CarBase behindMinDisCar = getBehindMinDisCar (_checkDistance);
			if (behindMinDisCar != null) {
				if (UnityEngine.Random.Range (0, 100) < _probability) {
					return true;
				} else {
					resetCheckCD ();
				}
			} else {
				CarBase forwardMinDisCar =  getForwardMinDisCar (_checkDistance);
				if (forwardMinDisCar != null) {
					// The forward case rolls with a new System.Random instead of Unity's
					// generator. A failed roll in either branch restarts the cooldown.
					var rand = new Random ();//重新当前时间做种.
					var value = rand.Next (0, 100);
					if (value < _probability) {
						if (_isShowLog) {
							log ("npc:" + _npc.getCarInfo()._carUID + ", 【碰撞侧方AI】->(开始)");
						}
						return true;
					} else {
						resetCheckCD ();
					}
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
				log ("npc:" + _npc.getCarInfo ()._carUID + ", 【碰撞侧方AI】->(结束)");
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
