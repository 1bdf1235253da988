/*
 * Keeps a 4-second shelter on the car and plays its start effect on enable. loop() ends it on
 * timeout or once the car no longer holds this buff. disable() then plays the end effect on
 * timeout; when cut short, it plays the collect effect plus a cut-in close-up for the player's
 * car.
 */
using UnityEngine;

namespace Race
{//施放掩体

	public class BuffShelter : BuffBase
	{
		public BuffShelter()
		{
			_id = BUFF_SHELTER;
			_during = 4f;
		}

		public override void loop(float dt){
			base.loop (dt);
			if (_car == null) {
				return;
			}
			if (_during > 0) {
				_during -= dt;
			} 
			if (_during <= 0 || !_car.hasBuff(this)) {
				disable ();
			}
		}

		protected override void enable ()
		{
			base.enable ();
			_car._art.play (1048576, "Ani_Effect_bihukaishi");
		}

		public override void disable ()
		{
			
			if (_during <= 0) {
				_car._art.play (1048576, "Ani_Effect_bihujieshu");
			} else {
				if (_car.isPlayer ()) {
					ViewEvent evt = new ViewEvent (ViewConstant.ViewId.RACE_CUT_IN, NotificationId.RACE_SHOW_CUT_IN);
					evt._bundleData.PutObject ((short)6);	//6、掩体//显示镜头特写
					Singleton<EventCenter>.Instance.send (evt);
				}
				_car._art.play (1048576, "Ani_Effect_bihushouji");
			}
			base.disable ();
			remFromCar ();
		}
	}
}
