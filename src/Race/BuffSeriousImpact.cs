/*
 * Applies a heavy collision for 2 seconds. setCenterPos() must give the collision centre before
 * enable(), which pushes the car away from that centre and sets a speed cap at 80% of current
 * speed. loop() cuts any speed above the cap as the cap falls 5 per second, and disable() resumes
 * movement and ends the attack event.
 */
using UnityEngine;

namespace Race
{
	public class BuffSeriousImpact : BuffBase
	{
		float _target_speed = 20;
		CarMoveBase _move;
		Vector3 _centerPos;
		public BuffSeriousImpact()
		{
			_id = BUFF_SERIOUSIMPACT;
			_during = 2f;
		}

		public override void loop(float dt){
			base.loop (dt);
			if (_car == null || _during <= 0) {
				return;
			}
			_during -= dt;
			var oldSpeed = _move.getSpeed ();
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
			_target_speed = _move.getSpeed () * 0.8f;
			// Push strength is ten times the distance from the centre, capped at 20: 1.5 units
			// away gives 15, and 3 units gives 20.
			_move.addExtSpeed ((_car.getTarget ().position - _centerPos).normalized 
				* Mathf.Min((_car.getTarget ().position - _centerPos).magnitude * 10f, 20));
			_car.onStart (Event.EVENT_ATTACK, _id);
			_car.playAnim ("roll_back");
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
