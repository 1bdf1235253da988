/*
 * Places an ice patch on the track that gives BuffIceRoad to cars that hit it, for an ACTIVE
 * window scaled by the debuff ratio. The id passed to the constructor selects the mode.
 * ITEM_ICE_ROAD waits a second after pick and is dropped ahead of the user along a waypoint track.
 * Any other id is usable right after pick, and ITEM_ICE_ROAD_RIGHTNOW is dropped at the user's
 * car. use binds the patch to the waypoint binder, fixedUpdate counts the window down to DEATH,
 * and death hides it before ItemBase returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using RaceBase;
using Race;

namespace Race
{
    public class ItemIceRoad : ItemAttack
    {
        private const string ITEM_RES_NAME = "Item_Ice_Road";

        private WPTrack _wpTrack;
        private List<CarBase> _usedCarList = new List<CarBase>();

        private ParticleSystem[] _particleSys;
        public ItemIceRoad(RaceControllerBase ctrl, short itemId)
            : base(ctrl)
        {
            this.bindTarget(MonoSingleton<PrefabPool>.Instance.getObject("Effect/Effect_Item_Road").transform);
            this._id = itemId;
            this._target.gameObject.layer = LayerManager.LAYER_ITEM;
            this._particleSys = this._target.GetComponentsInChildren<ParticleSystem>();
            this._target.parent = ctrl._sceneLoader._itemRootObj.transform;

        }

        public override void fixedUpdate(float dt)
        {
          base.fixedUpdate(dt);
          if (this._state != STATE_ACTIVE)
              return;
          this._duration_time -= dt;
          if (this._duration_time > 0.0)
            return;
          this._state = STATE_DEATH;
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
        {
            base.pick(c, ctrl);
            _userCar = c;
            ctrl.addItem(this);
            fc = ctrl;
            // alive shows the target while the item waits to be picked; from pick until use it
            // stays hidden.
            _target.gameObject.SetActive(false);
            if (_id == ITEM_ICE_ROAD)
            {
                waitOneSecondCanBeUsed();
            }
            else
            {
                _state = STATE_PREPARED;
            }
            return this;
        }

        public override bool use()
        {
          bool flag = false;
          if (this._state == STATE_PREPARED)
          {
            this._target.gameObject.SetActive(true);
            this.playEffect();
            if (this._id == ITEM_ICE_ROAD)
            {
              this._userCar.playSound(AudioManager.SOUND_FROZEN);
              WP wp = this._userCar.getCurrentWP();
              // The track is built once per item and reused on later uses.
              if (this._wpTrack == null)
                this._wpTrack = this.fc.genWPTrack();
              this._wpTrack.setWP(wp, wp._position);
              float t;
              // Looks 200 units ahead of the user's waypoint. If that yields no waypoint, the
              // track is restarted at the first waypoint of its first list and read again with the
              // t the failed lookup returned.
              WP startWp = this._wpTrack.getWP(200f, out t);
              if (startWp == null)
              {
                this._wpTrack.setWP(this._wpTrack.getWPList()[0][0], this._wpTrack.getWPList()[0][0]._position);
                startWp = this._wpTrack.getWP(t, out t);
              }
              Vector3 point1 = startWp._position + t * startWp._forward;
              // The patch is placed 0.1 above the point t along the waypoint's forward. It is then
              // snapped to the road by a ray along the waypoint's gravity, with its up set to the
              // road normal.
              this._target.position = point1 + new Vector3(0.0f, 0.1f, 0.0f);
              RaycastHit hitInfo1;
              if (CarHelper.rayCastRoad(this._target.position, out hitInfo1, startWp.getGravity(), false, false))
              {
                this._target.up = hitInfo1.normal;
                this._target.position = hitInfo1.point + hitInfo1.normal.normalized * 0.1f;
              }
            }
            else if (this._id == ITEM_ICE_ROAD_RIGHTNOW)
            {
              this._target.position = this._userCar.getTarget().position + this._userCar.getTarget().up;
              RaycastHit hitInfo1;
              // On a road hit only the position is snapped, 0.1 along the normal; on a miss the
              // patch takes the car's position and up.
              if (CarHelper.rayCastRoad(this._target.position, out hitInfo1))
              {
                this._target.position = hitInfo1.point + hitInfo1.normal.normalized * 0.1f;
              }
              else
              {
                this._target.position = this._userCar.getTarget().position;
                this._target.up = this._userCar.getTarget().up;
              }
              this._userCar.playSound(AudioManager.SOUND_FROZEN);
            }
            // Example: a debuff ratio of 0.8 gives an 8-second window.
            this._duration_time = 10f * Singleton<BusinessManager>.Instance._roleBiz.getItemDebuffSubRatio();
            this.fc._wpBinder.bindObj(this);
            this._state = STATE_ACTIVE;
            flag = true;
            this._target.gameObject.SetActive(true);
          }
          return flag;
        }

        public override bool canBeUsed()
        {
            return _state == STATE_PREPARED;
        }

        public override bool canBePicked()
        {
            return _state == STATE_IDLE;
        }

        /// <summary>
        /// Always returns true. A newly added buff triggers the sound and the cut-in events, and
        /// for a player user also a notice with the victim's name and an increase in the attack
        /// count. A refused buff on a car that is already iced just resets that buff's time.
        /// </summary>
        public override bool onHit(CarBase c)
        {
          if (c.addBuff(new BuffIceRoad()))
          {
            c.playSound(AudioManager.SOUND_ICE);
            if (this._userCar.isPlayer() || c.isPlayer())
            {
              ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32901);
              AttackInfo attackInfo = new AttackInfo();
              attackInfo._laugh = this._userCar.getCarInfo()._curRoleId;
              attackInfo._laughName = this._userCar.getCarInfo()._nickName;
              attackInfo._cry = c.getCarInfo()._curRoleId;
              attackInfo._cryName = c.getCarInfo()._nickName;
              // This cut-in names ITEM_ICE_ROAD whatever this item's id is, while the victim's
              // event below carries _id.
              attackInfo._itemId = ITEM_ICE_ROAD;
              viewEvent._bundleData.PutObject((object) attackInfo);
              Singleton<EventCenter>.Instance.send(viewEvent);
            }
            if (c.isPlayer())
            {
              ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32902);
              viewEvent._bundleData.PutObject((object) this._id);
              Singleton<EventCenter>.Instance.send(viewEvent);
            }
            if (this._userCar.isPlayer())
            {
              NotificationCenter.getInstance().notify(101, (object) c.getCarInfo()._nickName);
              ++Singleton<EntityManager>.Instance._statisticsEntity._itemAttackNum;
            }
          }
          else
          {
            if (c.hasBuff(BuffBase.GetMask(BuffBase.BUFF_ICE_ROAD)))
              c.findBuff(BuffBase.BUFF_ICE_ROAD).resetTime();
          }
          return true;
        }

        public override void death()
        {
            _duration_time = 0;
            _usedCarList.Clear();
            _target.gameObject.SetActive(false);
            base.death();
        }

        public override void alive()
        {
            _state = STATE_IDLE;
            _target.gameObject.SetActive(true);
        }

        private void playEffect()
        {
            // Simulate(0) rewinds each system to its start before Play, so a reused patch replays
            // its effect from the beginning.
            for (int i = 0; i < _particleSys.Length; i++)
            {
                _particleSys[i].Simulate(0);
                _particleSys[i].Play();
            }
        }
    }
}
