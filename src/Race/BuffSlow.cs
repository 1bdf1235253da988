/*
 * Slows the car for 4 seconds. enable() turns on the slow effect, registers a speed modifier with
 * the alpha system under this buff's id for the remaining duration, and removes half the current
 * speed at once. disable() turns the effect off and removes that modifier, and loop() calls it on
 * timeout or when the car drops the buff.
 */
using UnityEngine;

namespace Race
{
	public class BuffSlow : BuffBase
	{
		protected float _alphaSpeed = -0.5f;//减速公式为：alpha * speed + addSpeed，
		protected float _acc = -1;
		protected float _addspeed = -0.5f;
		CarMoveBase _move;
		public BuffSlow()
		{
			_id = BUFF_SLOW;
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

		public override void setDuring (float dt)
		{
			base.setDuring (dt);
			_car._art.play (2097152, "Ani_Effect_UFO");
		}
		protected override void enable ()
		{
			_car._art.playState (2097152, true);
			_move = _car.getMoveComp ();
			//添加限速buff
			_car.getAlphaSystem ().addSpeedAddtition (_alphaSpeed, _acc, _during, _id);
			//权重速度
			_car.getMoveComp ().addSpeedImmediate(getCar().getMoveComp().getSpeed() * _addspeed );
	
		}

		public override void disable ()
		{
			_car._art.playState (2097152, false);
			_car.getAlphaSystem ().removeAlphaByBuffId (_id);
			remFromCar ();
		}

		public override void addDuring (float dt)
		{
			base.addDuring (dt);
		}
	}
}
