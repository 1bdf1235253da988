/*
 * Holds a 5-second energy shield. If the shield ends early while the car also has the shock-wave
 * buff, disable() gives the car a BuffDirAcc before detaching.
 */
using UnityEngine;

namespace Race
{
   //施放能量罩
	public class BuffShield : BuffBase
	{
		public BuffShield()
		{
			_id = BUFF_SHIELD;
			_during = 5f;
		}

		public override void loop(float dt){
			base.loop (dt);
			if (_car == null || _during <= 0) {
				return;
			}
			_during -= dt;
			if (_during <= 0) {
				disable ();
			}
		}
		protected override void enable ()
		{
		}

		public override void disable ()
		{
			if (_during > 0 && _car.hasBuff (BuffBase.GetMask(BUFF_SHOCK_WAVE))) {//如果能量罩还有时间，并且有冲击波，发加速buff
				_car.addBuff (new BuffDirAcc ());
			}
			remFromCar ();
		}
	}
}
