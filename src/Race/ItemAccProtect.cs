/*
 * Gives the user car a speed buff and a protect buff together, then keeps a four-second ACTIVE
 * window before marking itself DEATH. After pick it waits one second, which ItemBase.fixedUpdate
 * turns into PREPARED. use only works from PREPARED, and this class's fixedUpdate counts the
 * window down to DEATH. death plays the closing effect and stops effect 1 before the base returns
 * the item to the pool.
 */
using UnityEngine;
using Race;

namespace Race
{
    public class ItemAccProtect : ItemDefense
    {
        private const float CD = 4f;
        private GameObject _zhuti;

        public ItemAccProtect(RaceControllerBase ctrl)
            : base(ctrl)
        {
          this._id = ITEM_ACCPROTECT;
          // Replaces the clash mask inherited from ItemDefense instead of adding to it.
          this._clash_buff_mask = BuffBase.GetMask(4);
          // The target is a new empty GameObject, which ItemBase.bindTarget hides at once.
          this.bindTarget(new GameObject().transform);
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
          this._userCar = c;
          this.waitOneSecondCanBeUsed();
          ctrl.addItem(this);
          return this;
        }

        public override void alive()
        {
          base.alive();
          this._state = STATE_IDLE;
        }

        public override bool use()
        {
          if (this._state != STATE_PREPARED)
            return false;
          // Statistics count only a player car that has no acceleration buff yet, so using this on
          // a running boost is not counted again.
          if (this._userCar.isPlayer() && !this._userCar.hasAccBuff())
          {
            ++Singleton<EntityManager>.Instance._statisticsEntity._itemAcc;
            ((CarPlayer) this._userCar).getStatistics().beginAcc();
          }
          // When addBuff refuses a new buff and the car already has one of that kind, the existing
          // buff is lengthened instead: 3 seconds for speed, 4 for protect.
          if (!this._userCar.addBuff(new BuffAddSpeed()))
          {
            if (this._userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_ADDSPEED)))
              this._userCar.findBuff(BuffBase.BUFF_ADDSPEED).addDuring(3f);
          }
          if (!this._userCar.addBuff(new BuffProtect()))
          {
            if (this._userCar.hasBuff(BuffBase.GetMask(BuffBase.BUFF_PROTECT)))
              this._userCar.findBuff(BuffBase.BUFF_PROTECT).addDuring(4f);
          }
          this._userCar.playEffect(8388608, "Ani_Effect_dun_kaishi");
          this._userCar.playEffect(1);
          this._state = STATE_ACTIVE;
          this._duration_time = 4f;
          return true;
        }

        public override void death()
        {
          this._userCar.playEffect(8388608, "Ani_Effect_dun_jieshu");
          this._userCar.stopEffect(1);
          base.death();
        }

        public override bool canBePicked()
        {
          return this._state == STATE_IDLE;
        }

        public override bool canBeUsed()
        {
          return this._state == STATE_PREPARED;
        }

        public override bool onHit(CarBase c)
        {
          return false;
        }
    }
}
