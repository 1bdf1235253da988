/*
 * Applies a light collision for 2 seconds. enable() pushes the car 20 along its right vector and
 * caps speed at 70% of current. loop() cuts speed above the cap as the cap falls 5 per second, and
 * disable() resumes movement and ends the attack event.
 */
using UnityEngine;

namespace Race
{
	public class BuffSlightImpact : BuffBase
	{
		float _target_speed = 20;
		CarMoveBase _move;
		Vector3 _centerPos;
		public BuffSlightImpact()
		{
			_id = BUFF_SLIGHTIMPACT;
			_during = 2f;
		}

		public override void loop(float dt){
			base.loop (dt);
			if (_car == null || _during <= 0) {
				return;
			}
			_during -= dt;
			var oldSpeed = _move.getSpeed ();
			// For example, entering at 50 gives a cap of 35; after 1 s the cap is 30, so a car at
			// 33 is cut to 30.
			if (oldSpeed > _target_speed) {
				_move.addSpeedImmediate (_target_speed - oldSpeed);
			}
			_target_speed -= dt * 5;

			if (_during <= 0) {
				disable ();
			}
		}
		//传入碰撞中心
		public void setCenterPos(Vector3 centerPos)
		{
			_centerPos = centerPos;
		}

		protected override void enable ()
		{
			_move = _car.getMoveComp ();
			_target_speed = _move.getSpeed () * 0.7f;
			_move.addExtSpeed (_car.getTarget ().right.normalized * 20);
			_car.onStart (Event.EVENT_ATTACK, _id);
		}

		public override void disable ()
		{
			if (_move != null) {
				_move.resume ();
				_move = null;
			}
			_car.onExit (Event.EVENT_ATTACK, _id);
			remFromCar ();
		}
	}
}
