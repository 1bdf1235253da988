/*
 * Traps the race leader. After pickup the item waits until it can be used. use() then takes the
 * car at the head of the controller's car list, and fixedUpdate counts down a 2-second delay
 * before adding a BuffImprison to that car and raising cut-in events, notifications and attack
 * statistics. A separate duration timer also ends the item. death and alive reset the timers and
 * state so a pooled instance can be reused. State 1 allows picking, 3 allows use, 4 is the active
 * countdown, and 5 is set when the item ends.
 */
using UnityEngine;

namespace Race
{
	public class ItemImprison : ItemAttack
	{
		private const float DELAY_TIME = 2f;

		private const float ITEM_DURATIME = 4.5f;

		protected CarBase _targetCar;

		protected GameObject _ship;

		protected float _delayTimer = 1f;

		protected float _durationTimer = ItemImprison.ITEM_DURATIME;

		public ItemImprison(RaceControllerBase ctrl) : base(ctrl)
		{
			this._ship = new GameObject();
			this._ship.name = "Ship";
			base.bindTarget(this._ship.transform);
			this._id = ITEM_IMPRISON;
			this._target.parent = ctrl._sceneLoader._itemRootObj.transform;
		}

		public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
		{
			base.pick(c, ctrl);
			this._userCar = c;
			ctrl.addItem(this);
			base.waitOneSecondCanBeUsed();
			this._delayTimer = 2f;
			// Duration scales with the role's debuff ratio; a ratio of 0.8 gives 4.5 × 0.8 = 3.6
			// seconds.
			this._durationTimer = 4.5f * Singleton<BusinessManager>.Instance._roleBiz.getItemDebuffSubRatio();
			return this;
		}

		public override void fixedUpdate(float dt)
		{
			base.fixedUpdate(dt);
			if (this._state == STATE_ACTIVE)
			{
				this._durationTimer -= dt;
				if (this._durationTimer <= 0f)
				{
					this._state = STATE_DEATH;
				}
				// After the frame on which the delay goes negative this branch is skipped, so in
				// the usual case the trap fires once.
				if (this._delayTimer >= 0f)
				{
					this._delayTimer -= dt;
					WarningInfo warningInfo = new WarningInfo();
					warningInfo._userID = this._id;
					warningInfo._remainTime = this._delayTimer;
					if (this._delayTimer <= 0f)
					{
						this.trigger(this._targetCar);
						BuffImprison buffImprison = new BuffImprison();
						this._targetCar.playSound(AudioManager.SOUND_CONFINE_HIT);
						bool flag = this._targetCar.addBuff(buffImprison);
						// Counts as a hit if the new buff was accepted or the car already holds a
						// mask-17 buff; in the second case the existing buff's duration is set to
						// 2 seconds instead.
						if (flag || this._targetCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_IMPRISON)))
						{
							if (this._targetCar.isPlayer())
							{
								ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32902);
								viewEvent._bundleData.PutObject(this._id);
								Singleton<EventCenter>.Instance.send(viewEvent);
							}
							if (!flag)
							{
								this._targetCar.findBuff(BuffBase.BUFF_IMPRISON).setDuring(2f);
							}
							buffImprison.SetCenterPos(this._targetCar.getTarget().position + this._targetCar.getTarget().forward);
							if (this._userCar.isPlayer() && flag)
							{
								NotificationCenter.getInstance().notify(101, new object[]
								{
									this._userCar.getCarInfo()._nickName
								});
							}
							if (this._userCar.isPlayer())
							{
								Singleton<EntityManager>.Instance._statisticsEntity._itemAttackNum++;
							}
							if (this._userCar.isPlayer() || this._targetCar.isPlayer())
							{
								ViewEvent viewEvent2 = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32901);
								AttackInfo attackInfo = new AttackInfo();
								attackInfo._laugh = this._userCar.getCarInfo()._curRoleId;
								attackInfo._laughName = this._userCar.getCarInfo()._nickName;
								attackInfo._cry = this._targetCar.getCarInfo()._curRoleId;
								attackInfo._cryName = this._targetCar.getCarInfo()._nickName;
								attackInfo._itemId = ITEM_IMPRISON;
								viewEvent2._bundleData.PutObject(attackInfo);
								Singleton<EventCenter>.Instance.send(viewEvent2);
							}
						}
					}
					// Once the delay has passed, the item ends at once if the target holds no
					// mask-17 buff, without waiting for the duration timer.
					if (this._delayTimer <= 0f && !this._targetCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_IMPRISON)))
					{
						this._state = STATE_DEATH;
					}
				}
			}
		}

		public override bool use()
		{
			if (this._state == STATE_PREPARED)
			{
				// getCars()[0] is taken as the leader; if the user already leads there is no one
				// to trap, so the item ends, but use still reports success.
				if (this.fc.getCars()[0] == this._userCar)
				{
					this._state = STATE_DEATH;
					return true;
				}
				this._targetCar = this.fc.getCars()[0];
				this._userCar.playSound(AudioManager.SOUND_CONFINE);
				this._state = STATE_ACTIVE;
			}
			return true;
		}

		protected virtual void trigger(CarBase c)
		{
			if (this._userCar.isPlayer() && c != this._userCar)
			{
				NotificationCenter.getInstance().notify(101, new object[]
				{
					c.getCarInfo()._nickName
				});
			}
		}

		public override void death()
		{
			// Restores the 2-second delay so a reused instance starts its countdown afresh.
			this._delayTimer = 2f;
			base.death();
		}

		public override void alive()
		{
			this._state = STATE_IDLE;
		}

		public override bool canBeUsed()
		{
			return this._state == STATE_PREPARED;
		}

		public override bool canBePicked()
		{
			return this._state == STATE_IDLE;
		}
	}
}
