/*
 * Homing missile aimed at the car just ahead of the user in the controller's car list. While the
 * missile is held, updateAim shows an aim marker on that car. use launches it, and fixedUpdate
 * steers it along its own waypoint track, homes in within 50 units, holds it 1.5 units above the
 * road and explodes it on contact. The explosion adds a pause and explode buff, cut-in notices and
 * sound, and the item ends 4 seconds later. pick must run before fixedUpdate, because it creates
 * the track that fixedUpdate reads and death destroys.
 */
using UnityEngine;

namespace Race
{
	public class ItemMissile : ItemAttack
	{
		private const float BLAST_CD = 4f;

		private const float TRACK_TIME = 5000f;

		private const float LOCK_DISTANCE = 25f;

		private const float HEIGHT = 1.5f;

		private WPTrack _track;

		/// <summary>
		/// Car chosen at launch; it stays fixed for the whole flight even if ranks change.
		/// </summary>
		protected CarBase _target_car;

		private bool _isblast;

		private float _timer;

		private bool _lock_target;

		private float _speed = 50f;

		private GameObject _explode;

		/// <summary>
		/// Car currently showing the aim marker, kept so the marker can be cleared when the aim
		/// moves.
		/// </summary>
		private CarBase _curAim;

		private float m_track_timer;

		public ItemMissile(RaceControllerBase ctrl) : base(ctrl)
		{
			base.bindTarget(MonoSingleton<PrefabPool>.Instance.getObject("Effect/Effect_Item_daodan").transform);
			this._explode = MonoSingleton<PrefabPool>.Instance.getObject("Effect/Effect_Item_baozha");
			this._id = ITEM_MISSILE;
			this._target.gameObject.layer = LayerManager.LAYER_ITEM;
			this._explode.SetActive(false);
			this._target.parent = ctrl._sceneLoader._itemRootObj.transform;
			this._explode.transform.parent = ctrl._sceneLoader._effectRootObj.transform;
		}

		public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
		{
			base.pick(c, ctrl);
			this._userCar = c;
			this.fc = ctrl;
			ctrl.addItem(this);
			base.waitOneSecondCanBeUsed();
			this._track = this.fc.genWPTrack();
			this.pickUp();
			return this;
		}

		public void updateAim()
		{
			// After the blast only the marker is cleared; while held the marker follows the car
			// ahead; in flight it stays on the locked target.
			if (this._isblast)
			{
				this.playAim(this._curAim, false);
			}
			else if (this._state == STATE_PREPARED)
			{
				CarBase previousCar = this.getPreviousCar();
				this.playAim(previousCar, true);
				if (previousCar != this._curAim)
				{
					this.playAim(this._curAim, false);
				}
				this._curAim = previousCar;
			}
			else if (this._state == STATE_ACTIVE)
			{
				if (this._curAim != this._target_car)
				{
					this.playAim(this._curAim, false);
					this._curAim = this._target_car;
				}
				this.playAim(this._target_car, true);
			}
		}

		public void playAim(CarBase car, bool isShow)
		{
			if (car != null)
			{
				// Markers show only when the player is the aimer or the aimed.
				if (car.isPlayer() || this._userCar.isPlayer())
				{
					car.playState(2048, isShow);
				}
			}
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
				this._target_car = this.getPreviousCar();
				if (this._target_car == null)
				{
					// No car ahead, meaning the user leads: the missile ends without flying, yet
					// use returns true.
					this._state = STATE_DEATH;
				}
				else
				{
					// Launch speed is 130, or 100 when a rage missile is fired alongside, and
					// rises to a cap of 180 in fixedUpdate.
					this._speed = 130f;
					this.useItem();
					this._state = STATE_ACTIVE;
					this._userCar.playSound(AudioManager.SOUND_ROCKET_LAUNCH);
					if (this._id == ITEM_MISSILE)
					{
						// The plain missile starts one unit above the car; other ids start one
						// further unit to the right.
						this._target.position = this._userCar.getStaticPart().position + this._userCar.getStaticPart().up;
						this._target.rotation = Quaternion.LookRotation(this._userCar.getCurrentWP()._forward, this._userCar.getCurrentWP()._up);
					}
					else
					{
						this._target.position = this._userCar.getStaticPart().position + this._userCar.getStaticPart().up + this._userCar.getStaticPart().right;
						this._target.rotation = Quaternion.LookRotation(this._userCar.getCurrentWP()._forward, this._userCar.getCurrentWP()._up);
					}
					this._track.setWP(this._userCar.getCurrentWP(), this._target.position);
					// With a mask-28 buff the user fires an extra ItemMissileRage at once, and
					// this missile launches slower, at 100.
					if (this._userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_RAGE)) && this._id == ITEM_MISSILE)
					{
						ItemBase itemBase = ItemPool.Instance.pickEmptyItem(ITEM_MISSILE_RAGE);
						this._speed = 100f;
						itemBase.pick(this._userCar, this.fc);
						itemBase.use();
					}
				}
				return true;
			}
			return false;
		}

		public int getRank()
		{
			// 1-based position of the user in the car list, 0 if absent.
			int result = 0;
			for (int i = 0; i < this.fc.getCars().Count; i++)
			{
				if (this.fc.getCars()[i] == this._userCar)
				{
					result = i + 1;
					break;
				}
			}
			return result;
		}

		public int getRank(CarBase bases)
		{
			int result = 0;
			for (int i = 0; i < this.fc.getCars().Count; i++)
			{
				if (this.fc.getCars()[i] == bases)
				{
					result = i + 1;
					break;
				}
			}
			return result;
		}

		public override bool onHit(CarBase c)
		{
			// Only the locked target triggers a hit; other cars are passed through.
			if (c == this._target_car)
			{
				if (this._userCar.isPlayer())
				{
					Singleton<EntityManager>.Instance._statisticsEntity._itemAttackNum++;
				}
				c.playSound(AudioManager.SOUND_ROCKET_EXPLODE);
				this.explode(c);
				return true;
			}
			return false;
		}

		public override void death()
		{
			// Clears the marker and destroys the track; the next pick makes a new one.
			this.playAim(this._curAim, false);
			this._track.destroy();
			this._track = null;
			this.deathItem();
			this._target.gameObject.SetActive(false);
			base.death();
		}

		public override void fixedUpdate(float dt)
		{
			// Aim and track updates run in every state, so _track must exist from pick onward.
			this.updateAim();
			base.fixedUpdate(dt);
			this._track.update(this._target.position, this._target.forward, dt);
			this._lock_target = this.isLock(dt);
			if (this._state != STATE_ACTIVE)
			{
				return;
			}
			// Speed grows by 10 per second: from 130 it reaches the 180 cap after 5 seconds.
			if (this._speed < 180f)
			{
				this._speed += dt * 10f;
			}
			// After the blast the missile only waits out the 4-second timer.
			if (this._isblast)
			{
				this._timer -= dt;
				if (this._timer <= 0f)
				{
					this._state = STATE_DEATH;
				}
				return;
			}
			// Within 5 units of a track edge, the missile turns 5 degrees a frame (positive near
			// the left edge, negative near the right) while heading within 45 degrees of the track
			// direction; in the middle of the track it lines up with the waypoint.
			if (this._track.getOffsetByLeft(this._target.position) < 5f)
			{
				if (Vector3.Angle(this._target.forward, this._track.getCurWP()._forward) < 45f)
				{
					this._target.RotateAround(this._target.position, this._track.getCurWP()._up, 5f);
				}
			}
			else if (this._track.getOffsetByRight(this._target.position) < 5f)
			{
				if (Vector3.Angle(this._target.forward, this._track.getCurWP()._forward) < 45f)
				{
					this._target.RotateAround(this._target.position, this._track.getCurWP()._up, -5f);
				}
			}
			else
			{
				this._target.rotation = Quaternion.LookRotation(this._track.getCurWP()._forward, this._track.getCurWP()._up);
			}
			// If the target is closer than one frame's travel, for example 2.6 units at speed 130
			// and dt 0.02, the missile snaps to it and explodes; within 50 units it flies straight
			// at the target, and beyond that along its own forward.
			float num = Vector3.Distance(this._target_car.getTarget().position, this._target.position);
			if (num < this._target.forward.magnitude * dt * this._speed)
			{
				this._target.position = this._target_car.getTarget().position;
				this.explode(this._target_car);
			}
			else if (num < 50f)
			{
				this._target.position += (this._target_car.getTarget().position - this._target.position).normalized * dt * this._speed;
			}
			else
			{
				this._target.position += this._target.forward * dt * this._speed;
			}
			Vector3 vector = this._target.position;
			RaycastHit raycastHit;
			// Raycasts 40 units along gravity from 10 units above the missile to find the road,
			// aiming for a point 1.5 units above it.
			if (Physics.Raycast(this._target.position + this._target.up * 10f, this._track.getCurWP().getGravity().normalized, out raycastHit, 40f, LayerManager.MASK_ALL_ROAD))
			{
				vector = raycastHit.point - this._track.getCurWP().getGravity().normalized * 1.5f;
			}
			// Height correction blends 10% a frame, and more when close to the road: at 0.75 units
			// the factor is 1 - 0.75/1.5 = 0.5.
			float num2 = 0.1f;
			if (Vector3.Distance(raycastHit.point, this._target.position) < 1.5f)
			{
				num2 = 1f;
				num2 = Mathf.Clamp(1f - Vector3.Distance(raycastHit.point, this._target.position) / 1.5f, 0.1f, 1f);
			}
			this._target.position = Vector3.Lerp(this._target.position, vector, num2);
		}

		private bool isLock(float delatime)
		{
			bool result = false;
			// Lock holds while the target is within 25 units and lies ahead along the missile's
			// forward, or once the track timer, set to 5000 seconds at pickup, runs out.
			if (this.m_track_timer >= 0f)
			{
				this.m_track_timer -= delatime;
			}
			if ((this._target_car != null && Vector3.Distance(this._target_car.getTarget().position, this._target.position) < 25f && Vector3.Dot(this._target.forward, (this._target_car.getTarget().position - this._userCar.getTarget().position).normalized) > 0f) || this.m_track_timer <= 0f)
			{
				result = true;
			}
			return result;
		}

		protected virtual CarBase getPreviousCar()
		{
			// Car list order is treated as rank; returns the car one index before the user, or
			// null when the user is first or absent.
			CarBase result = null;
			int num = -1;
			for (int i = 0; i < this.fc.getCars().Count; i++)
			{
				if (this.fc.getCars()[i] == this._userCar)
				{
					num = i;
				}
			}
			if (num > 0)
			{
				result = this.fc.getCars()[num - 1];
			}
			return result;
		}

		private void addbuff(CarBase carbase)
		{
			if (carbase != null)
			{
				BuffPause2LVL buffPause2LVL = new BuffPause2LVL();
				buffPause2LVL.setCenterPos(this._target.position);
				// Notices, the explode buff and the sound follow only if the pause buff was
				// accepted.
				if (carbase.addBuff(buffPause2LVL))
				{
					if (this._userCar.isPlayer() || carbase.isPlayer())
					{
						ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32901);
						AttackInfo attackInfo = new AttackInfo();
						attackInfo._laugh = this._userCar.getCarInfo()._curRoleId;
						attackInfo._laughName = this._userCar.getCarInfo()._nickName;
						attackInfo._cry = carbase.getCarInfo()._curRoleId;
						attackInfo._cryName = carbase.getCarInfo()._nickName;
						attackInfo._itemId = ITEM_MISSILE;
						viewEvent._bundleData.PutObject(attackInfo);
						Singleton<EventCenter>.Instance.send(viewEvent);
						if (carbase.isPlayer())
						{
							viewEvent = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32902);
							viewEvent._bundleData.PutObject(this._id);
							Singleton<EventCenter>.Instance.send(viewEvent);
						}
					}
					if (carbase.isPlayer())
					{
						NotificationCenter.getInstance().notify(21, new object[]
						{
							0
						});
					}
					carbase.addBuff(new BuffExplode());
					if (this._userCar.isPlayer() && carbase != this._userCar)
					{
						NotificationCenter.getInstance().notify(101, new object[]
						{
							carbase.getCarInfo()._nickName
						});
					}
					carbase.playSound(AudioManager.SOUND_ROCKET_EXPLODE);
					if (this._userCar.isPlayer())
					{
						ViewEvent viewEvent2 = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32902);
						viewEvent2._bundleData.PutObject(-10);
						Singleton<EventCenter>.Instance.send(viewEvent2);
					}
				}
			}
		}

		private void pickUp()
		{
			this._target.gameObject.SetActive(false);
			this.m_track_timer = 5000f;
			this._isblast = false;
		}

		private void useItem()
		{
			this._target.gameObject.SetActive(true);
			this._target.forward = this._track.getForwardDir();
		}

		protected void explode(CarBase carbase)
		{
			this.playAim(this._curAim, false);
			// Guarded by _isblast so buffs and effects apply once, even if onHit and the contact
			// check both fire.
			if (!this._isblast)
			{
				this._timer = 4f;
				this._isblast = true;
				this._explode.transform.position = this._target.position;
				this._explode.SetActive(true);
				this.playEffect();
				this.addbuff(carbase);
				this._target.gameObject.SetActive(false);
			}
		}

		public void playEffect()
		{
			// Simulate(0) restarts each particle system from its start before Play.
			ParticleSystem[] componentsInChildren = this._explode.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].Simulate(0f);
				componentsInChildren[i].Play();
			}
		}

		private void deathItem()
		{
			this._target.gameObject.SetActive(false);
		}
	}
}
