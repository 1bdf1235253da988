/*
 * Gives the car a protect buff for one second, counting down in loop() and detaching through
 * disable() once time runs out.
 */
using UnityEngine;

namespace Race
{
   //获得保护，然后消失
	public class BuffTeslaProtect : BuffBase
	{
		public BuffTeslaProtect()
		{
			_id = BUFF_TESLAPROTECT;
			_during = 1f;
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
       
		public override void disable ()
		{
			remFromCar ();
		}
	}
}
