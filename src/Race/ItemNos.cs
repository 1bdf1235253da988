/*
 * Speed boost: use adds a BuffAddSpeed to the user or, when a mask-2 buff is already present,
 * lengthens it. fixedUpdate keeps the item active for its duration before moving to state 5. death
 * restores the 3-second duration for pooled reuse.
 */
using UnityEngine;

namespace Race
{
	public class ItemNos : ItemAttack
	{
		private GameObject _nos2;

		private float _duration = 3f;

		public ItemNos(RaceControllerBase ctrl) : base(ctrl)
		{
			this._nos2 = new GameObject();
			this._nos2.name = "Nos";
			base.bindTarget(this._nos2.transform);
			this._id = ITEM_NOS;
			this._clash_buff_mask = 0u;
			this._target.parent = ctrl._sceneLoader._itemRootObj.transform;
		}

		public override void fixedUpdate(float dt)
		{
			base.fixedUpdate(dt);
			// Once the duration runs out the item stops counting, so state 5 is set only once.
			if (this._duration <= 0f)
			{
				return;
			}
			if (this._state == STATE_ACTIVE)
			{
				this._duration -= dt;
				if (this._duration <= 0f)
				{
					this._state = STATE_DEATH;
				}
			}
		}

		public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
		{
			base.pick(c, ctrl);
			this._userCar = c;
			ctrl.addItem(this);
			base.waitOneSecondCanBeUsed();
			return this;
		}

		public override bool canBeUsed()
		{
			return this._state == STATE_PREPARED;
		}

		public override bool canBePicked()
		{
			return this._state == STATE_IDLE;
		}

		public override bool use()
		{
			if (this._state == STATE_PREPARED)
			{
				this._state = STATE_ACTIVE;
				// Boost statistics count only for the player, and only when no acceleration buff
				// is active yet.
				if (this._userCar.isPlayer() && !this._userCar.hasAccBuff())
				{
					Singleton<EntityManager>.Instance._statisticsEntity._itemAcc++;
					(this._userCar as CarPlayer).getStatistics().beginAcc();
				}
				if (this._userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_ADDSPEED)))
				{
					this._state = STATE_ACTIVE;
					// Extension scales with the car's ratio: a ratio of 1.5 gives 4.5 extra
					// seconds.
					this._duration = 3f * this._userCar.getCarInfo()._nosDuringRatio;
					BuffBase buffBase = this._userCar.findBuff(BuffBase.BUFF_ADDSPEED);
					buffBase.addDuring(this._duration);
				}
				// Without a clashing buff a new BuffAddSpeed is tried; if it is refused while a
				// mask-2 buff exists, that buff gets 3 more seconds.
				if (!base.hasClashBuff(this._userCar) && !this._userCar.addBuff(new BuffAddSpeed()) && this._userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_ADDSPEED)))
				{
					this._userCar.findBuff(BuffBase.BUFF_ADDSPEED).addDuring(3f);
				}
			}
			return true;
		}

		public override bool onHit(CarBase c)
		{
			return true;
		}

		public override void death()
		{
			this._duration = 3f;
			base.death();
		}

		public override void alive()
		{
			this._state = STATE_IDLE;
		}
	}
}
