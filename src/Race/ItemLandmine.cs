/*
 * Landmine dropped at the user's car, snapped onto the road by a raycast and bound to the
 * controller's waypoint binder so cars can hit it. onHit gives each car a pause and explode buff
 * once, sends cut-in notices through tip, and swaps the mine model for the explosion effect;
 * fixedUpdate ends the item 0.5 seconds later. A 3-second protection window keeps the dropping car
 * from hitting its own mine. When the user has a mask-28 buff, use also drops two ItemLandmineRage
 * mines, one on each side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
	public class ItemLandmine : ItemAttack
	{
		private const float _PROTECTED_CD = 3f;

		private const float _EXPLODE_CD = 3f;

		/// <summary>
		/// Seconds left during which the user's own car passes over the mine without effect.
		/// </summary>
		protected float _protectedTimer;

		protected bool _isExplode;

		/// <summary>
		/// Runs down only after a hit; reaching zero ends the item.
		/// </summary>
		protected float _explodeTimer = 0.5f;

		/// <summary>
		/// Cars already hit, so buffs and notices reach each car once per placement.
		/// </summary>
		protected List<CarBase> _carsHited = new List<CarBase>();

		private GameObject _explodeObj;

		private RaceControllerBase _ctrl;

		/// <summary>
		/// Side offset for the non-plain ids: 1 places the mine to the right, -1 to the left, and
		/// any other value leaves it where it was.
		/// </summary>
		private int _pos;

		private WPTrack _track;

		public ItemLandmine(RaceControllerBase ctrl) : base(ctrl)
		{
			base.bindTarget(MonoSingleton<PrefabPool>.Instance.getObject("Effect/Effect_Item_dileijishi").transform);
			this._explodeObj = MonoSingleton<PrefabPool>.Instance.getObject("Effect/Effect_Item_dilaibaozha");
			this._explodeObj.SetActive(false);
			this._id = ITEM_LANDMINE;
			this._target.gameObject.layer = LayerManager.LAYER_ITEM;
			this._target.parent = ctrl._sceneLoader._itemRootObj.transform;
			this._explodeObj.transform.parent = ctrl._sceneLoader._effectRootObj.transform;
			// Each mine owns a waypoint track, used to measure side placement against the track
			// edges.
			this._track = ctrl.genWPTrack();
		}

		public override void fixedUpdate(float dt)
		{
			base.fixedUpdate(dt);
			if (this._protectedTimer > 0f)
			{
				this._protectedTimer -= dt;
			}
			if (this._isExplode)
			{
				this._explodeTimer -= dt;
			}
			if (this._explodeTimer <= 0f)
			{
				this._state = STATE_DEATH;
			}
		}

		/// <summary>
		/// Unlike the other items, this does not call base.pick; both the mine and the explosion
		/// objects stay hidden until use.
		/// </summary>
		public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
		{
			this._userCar = c;
			ctrl.addItem(this);
			base.waitOneSecondCanBeUsed();
			this._explodeObj.SetActive(false);
			this._target.gameObject.SetActive(false);
			this._ctrl = ctrl;
			return this;
		}

		public override bool use()
		{
			this._userCar.playSound(AudioManager.SOUND_LANDMINDE_SET);
			// Only the plain landmine drops at the car's own position; the box and rage ids take
			// the branch below.
			if (this._id == ITEM_LANDMINE)
			{
				this._target.position = this._userCar.getTarget().position + new Vector3(0f, 1f, 0f);
				this._target.rotation = this._userCar.getTarget().rotation;
				if (this._userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_RAGE)))
				{
					ItemLandmineRage itemLandmineRage = (ItemLandmineRage)ItemPool.Instance.pickEmptyItem(ITEM_LANDMINE_RAGE);
					itemLandmineRage.pick(this._userCar, this._ctrl);
					itemLandmineRage.setPosition(1);
					itemLandmineRage.use();
					itemLandmineRage = (ItemLandmineRage)ItemPool.Instance.pickEmptyItem(ITEM_LANDMINE_RAGE);
					itemLandmineRage.pick(this._userCar, this._ctrl);
					itemLandmineRage.setPosition(-1);
					itemLandmineRage.use();
				}
			}
			else
			{
				// These ids skip the usability wait and go straight to state 3.
				this._unable_time = 0f;
				this._state = STATE_PREPARED;
				this._track.setWP(this._userCar._track.getCurWP(), this._target.position);
				if (this._pos == 1)
				{
					// Placed 4 units right of the car; if that leaves less than 1 unit to the
					// right edge, it moves to 8 units left of the car instead.
					this._target.position = this._userCar.getTarget().position + this._track.getCurWP()._right.normalized * 4f + new Vector3(0f, 1f, 0f);
					if (this._track.getOffsetByRight(this._target.position) < 1f)
					{
						this._target.position = this._userCar.getTarget().position + this._track.getCurWP()._left.normalized * 8f + new Vector3(0f, 1f, 0f);
					}
					float offsetByRight = this._track.getOffsetByRight(this._target.position);
					this._target.rotation = this._userCar.getTarget().rotation;
				}
				else if (this._pos == -1)
				{
					this._target.position = this._userCar.getTarget().position + this._track.getCurWP()._left.normalized * 4f + new Vector3(0f, 1f, 0f);
					if (this._track.getOffsetByLeft(this._target.position) < 1f)
					{
						this._target.position = this._userCar.getTarget().position + this._track.getCurWP()._right.normalized * 8f + new Vector3(0f, 1f, 0f);
					}
					this._target.rotation = this._userCar.getTarget().rotation;
				}
			}
			RaycastHit hitInfo;
			// Sets the mine on the road surface, tilted to the surface normal and lifted 0.1
			// units.
			if (CarHelper.rayCastRoad(this._target, out hitInfo))
			{
				this._target.up = hitInfo.normal;
				this._target.position = hitInfo.point + hitInfo.normal.normalized * 0.1f;
			}
			this._explodeObj.transform.position = this._target.position;
			this._state = STATE_ACTIVE;
			// Per-placement reset of the protection window and hit list, followed by binding so
			// cars can find the mine.
			this._protectedTimer = 3f;
			this._carsHited.Clear();
			this._ctrl._wpBinder.bindObj(this);
			this._target.gameObject.SetActive(true);
			return true;
		}

		public override bool canBeUsed()
		{
			return this._state == STATE_PREPARED;
		}

		public override bool canBePicked()
		{
			return this._state == STATE_IDLE;
		}

		public override bool onHit(CarBase c)
		{
			// Within the protection window the user's own car is ignored and the mine stays armed.
			if (this._protectedTimer > 0f && c == this._userCar)
			{
				return false;
			}
			if (!this._carsHited.Contains(c))
			{
				BuffPause buffPause = new BuffPause();
				buffPause.setCenterPos(c.getTarget().position + c.getTarget().forward);
				// The explode buff and notices follow only if the pause buff was accepted; if
				// explode is refused but a mask-5 buff exists, that buff gets addDuring(0) and the
				// notices are still sent.
				bool flag = c.addBuff(buffPause);
				if (flag)
				{
					if (c.addBuff(new BuffExplode()))
					{
						this.tip(c);
					}
					else if (c.hasBuff(5u))
					{
						c.findBuff(BuffBase.BUFF_EXPLODE).addDuring(0f);
						this.tip(c);
					}
				}
			}
			// Any contact, even a repeat or one whose buff was refused, sets the mine off and
			// shows the explosion.
			this._carsHited.Add(c);
			c.playSound(AudioManager.SOUND_LANDMINDE_EXPLODE);
			this._isExplode = true;
			this._target.gameObject.SetActive(false);
			this._explodeObj.SetActive(true);
			return false;
		}

		protected void tip(CarBase c)
		{
			// Attack cut-in when either car is the player; the victim also gets an item notice,
			// and the user gets an event carrying -10.
			if (this._userCar.isPlayer() || c.isPlayer())
			{
				ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32901);
				AttackInfo attackInfo = new AttackInfo();
				attackInfo._laugh = this._userCar.getCarInfo()._curRoleId;
				attackInfo._laughName = this._userCar.getCarInfo()._nickName;
				attackInfo._cry = c.getCarInfo()._curRoleId;
				attackInfo._cryName = c.getCarInfo()._nickName;
				attackInfo._itemId = ITEM_LANDMINE;
				viewEvent._bundleData.PutObject(attackInfo);
				Singleton<EventCenter>.Instance.send(viewEvent);
			}
			if (c.isPlayer())
			{
				ViewEvent viewEvent2 = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32902);
				viewEvent2._bundleData.PutObject(this._id);
				Singleton<EventCenter>.Instance.send(viewEvent2);
			}
			if (this._userCar.isPlayer())
			{
				ViewEvent viewEvent3 = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32902);
				viewEvent3._bundleData.PutObject(-10);
				Singleton<EventCenter>.Instance.send(viewEvent3);
			}
			if (c.isPlayer())
			{
				NotificationCenter.getInstance().notify(21, new object[]
				{
					0
				});
			}
		}

		private void playEffect()
		{
			ParticleSystem[] componentsInChildren = this._explodeObj.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].Simulate(0f);
				componentsInChildren[i].Play();
			}
		}

		public void setPosition(int pos)
		{
			this._pos = pos;
		}

		public override void death()
		{
			this._target.gameObject.SetActive(false);
			// Resets the explosion state so the pooled instance can be placed again.
			this._explodeTimer = 0.5f;
			this._isExplode = false;
			if (this._carsHited != null)
			{
				this._carsHited.Clear();
			}
			base.death();
			// Removes the mine from the waypoint binder so cars stop meeting it.
			this._ctrl._wpBinder.unbindObj(this);
		}

		public override void alive()
		{
			this._state = STATE_IDLE;
		}
	}
}
