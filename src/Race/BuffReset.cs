/*
 * Recovers a crashed car. reset() stops it, places it at the given position and facing, and stores
 * its body object. loop() then counts down 2 seconds while blinking that body, and disable() shows
 * it again and detaches the buff. reset() must run before the first tick, because the blink uses
 * the body it stores.
 */
using UnityEngine;

namespace Race
{
	public class BuffReset : BuffBase
	{
		CarMoveBase _move;
		GameObject _carHull;
		float _CD = 2;//冲撞的眩晕时间
		float _blinkCD = 0.15f;//闪烁cd
		public BuffReset()
		{
			_id = BUFF_RESET;
			_during = _CD;
		}

		public override void loop(float dt){
			base.loop (dt);
			if (_during < 0) {
				return;
			}
			_during -= dt;
			if (_during < 0) {
				disable ();
			}
			blink (dt);
		}

		public override void disable ()
		{
			base.disable ();
			setCarHull (true);
			remFromCar ();
		}

		public void reset(Vector3 pos, Vector3 forward)
		{
			_move = _car.getMoveComp();
			_move.addSpeedImmediate (-_move.getSpeed());
			_car.getTarget().position = pos;
			_car.getTarget().forward = forward; 
			_carHull = _car.getBody ().gameObject;

		}

		protected void blink(float dt)
		{
			// The body toggles every 0.15 s. At 1.0 s left, 1.0 / 0.15 = 6.67 and mod 2 gives
			// 0.67, so it is hidden. At 0.5 s left, 3.33 mod 2 gives 1.33, so it shows.
			int parity = (int)Mathf.Floor (_during / _blinkCD % 2);
			if (_car == null) {
				return;
			}
			if (parity == 1) {
				setCarHull (true);
			} else {
				setCarHull (false);
			}
		}

		protected void setCarHull(bool active)
		{
			if (_carHull.activeSelf != active) {
				_carHull.SetActive (active);
			}
		}

		
	}
}
