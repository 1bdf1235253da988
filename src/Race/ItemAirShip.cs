/*
 * Slows the cars that come before the user's car in the controller's car list, then stays ACTIVE
 * for a scaled duration before marking itself DEATH. pick stores the user car and controller and
 * starts the one-second wait. Once ItemBase.fixedUpdate has set PREPARED, use builds the target
 * list with getList, applies BuffSlow to each target and raises cut-in events through tip. The
 * user car is kept in _carbase, which this class reads instead of the inherited _userCar.
 */
using UnityEngine;
using System.Collections.Generic;
using Race;

namespace Race
{
    public class ItemAirShip : ItemAttack
    {
        private CarBase _carbase;
        private const float DURATION = 3f;
        private GameObject _ship;

        public ItemAirShip(RaceControllerBase ctrl)
            : base(ctrl)
        {
          this._ship = new GameObject();
          this._ship.name = "Ship";
          this.bindTarget(this._ship.transform);
          this._id = ITEM_AIRSHIP;
          this._target.parent = ctrl._sceneLoader._itemRootObj.transform;
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
        {
          base.pick(c, ctrl);
          this._carbase = c;
          this.fc = ctrl;
          this.waitOneSecondCanBeUsed();
          ctrl.addItem(this);
          return this;
        }

        public override bool use()
        {
          bool flag = false;
          if (this._state == STATE_PREPARED)
          {
            List<CarBase> list = this.getList();
            this._carbase.playSound(AudioManager.SOUND_AIR_SHIP);
            for (int index = 0; index < list.Count; ++index)
            {
              list[index].playSound(AudioManager.SOUND_AIRSHIPR_HIT);
              // If BuffSlow is refused and the car is already slowed, that buff's remaining time
              // is set to 4 seconds (replaced, not added), and the cut-in is still raised.
              bool add = list[index].addBuff(new BuffSlow());
              if (add)
              {
                this.tip(list[index]);
              }
              else
              {
                if (list[index].hasBuff(BuffBase.GetMask(BuffBase.BUFF_SLOW)))
                {
                  list[index].findBuff(BuffBase.BUFF_SLOW).setDuring(4f);
                  this.tip(list[index]);
                }
              }
            }
            if (this._carbase.isPlayer())
            {
              NotificationCenter.getInstance().notify(101, (object) null);
              ++Singleton<EntityManager>.Instance._statisticsEntity._itemAttackNum;
            }
            // Use succeeds even when the target list is empty.
            flag = true;
            // Example: with a debuff ratio of 0.5 the item stays ACTIVE for 1.5 seconds.
            this._duration_time = 3f * Singleton<BusinessManager>.Instance._roleBiz.getItemDebuffSubRatio();
            this._state = STATE_ACTIVE;
          }
          return flag;
        }

        /// <summary>
        /// Sends one event naming attacker and victim when either of them is the player, and a
        /// second event carrying only the item id when the victim is the player, so a player victim
        /// gets both.
        /// </summary>
        public void tip(CarBase ls)
        {
          if (this._carbase.isPlayer() || ls.isPlayer())
          {
            ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32901);
            AttackInfo attackInfo = new AttackInfo();
            attackInfo._laugh = this._carbase.getCarInfo()._curRoleId;
            attackInfo._laughName = this._carbase.getCarInfo()._nickName;
            attackInfo._cry = ls.getCarInfo()._curRoleId;
            attackInfo._cryName = ls.getCarInfo()._nickName;
            attackInfo._itemId = this._id;
            viewEvent._bundleData.PutObject((object) attackInfo);
            Singleton<EventCenter>.Instance.send(viewEvent);
          }
          if (!ls.isPlayer())
            return;
          ViewEvent viewEvent1 = new ViewEvent(ViewConstant.ViewId.RACE_CUT_IN, 32902);
          viewEvent1._bundleData.PutObject((object) this._id);
          Singleton<EventCenter>.Instance.send(viewEvent1);
        }

        public override void death()
        {
          base.death();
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

        public override bool canBePicked()
        {
          return this._state == STATE_IDLE;
        }

        public override bool canBeUsed()
        {
          return this._state == STATE_PREPARED;
        }

        /// <summary>
        /// Collects cars in list order up to, but not including, the user's car, compared by
        /// reference. If the user is first the result is empty, and if the user is absent every car
        /// is returned.
        /// </summary>
        private List<CarBase> getList()
        {
          List<CarBase> list = new List<CarBase>();
          List<CarBase> cars = this.fc.getCars();
          for (int index = 0; index < cars.Count; ++index)
          {
            if ((object) cars[index] == (object) this._carbase)
              break;
            list.Add(cars[index]);
          }
          return list;
        }
    }
}
