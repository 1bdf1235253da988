/*
 * Periodically hands the user car a random item while the race is running, with weights read from
 * the loot table for the current number of cars. pick loads the table and the list of item ids 2
 * to 11, and use switches to ACTIVE and announces the skill. fixedUpdate counts an 18-second timer
 * down only during racing, passing the remaining time to the race view when the user is the
 * player. It then rolls an item by the car's rank and resets the timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Race;

namespace Race
{
    public class ItemBossy : ItemBase
    {
        public CarBase _userCar;
        public RaceControllerBase _ctrl;
        /// <summary>
        /// Seconds between grants, and also the first wait, because the constructor starts _timer
        /// at this value.
        /// </summary>
        private float _cd = 18f;
        private float _timer;
        private int[][] s_PROB_LIST;
        private List<short> _itemTypeList;

        public ItemBossy(RaceControllerBase ctrl)
            : base(ctrl)
        {
          this._state = STATE_PREPARED;
          this._id = ITEM_BOSSY;
          this.bindTarget(GameObject.CreatePrimitive(PrimitiveType.Sphere).transform);
          this._target.gameObject.SetActive(false);
          this._timer = this._cd;
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
        {
          // The table list is indexed by car count minus 2, so a four-car race uses index 2.
          this.s_PROB_LIST = ItemHelp.loadItemProbability()[ctrl.getCars().Count - 2];
          this._itemTypeList = new List<short>();
          this._itemTypeList.Add((short) 2);
          this._itemTypeList.Add((short) 3);
          this._itemTypeList.Add((short) 4);
          this._itemTypeList.Add((short) 5);
          this._itemTypeList.Add((short) 6);
          this._itemTypeList.Add((short) 7);
          this._itemTypeList.Add((short) 8);
          this._itemTypeList.Add((short) 9);
          this._itemTypeList.Add((short) 10);
          this._itemTypeList.Add((short) 11);
          this._userCar = c;
          this._ctrl = ctrl;
          // ItemBase.pick returns null, so this pick does too.
          return base.pick(c, ctrl);
        }

        public override bool use()
        {
          this._state = STATE_PREPARE;
          if (this._state == STATE_PREPARE)
          {
            this._state = STATE_ACTIVE;
            ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RACE, EventID.RACE_NOT_ACTIVE_SKILL);
            SpecialBuffData specialBuffData = new SpecialBuffData();
            specialBuffData.itemId = (short) 102;
            specialBuffData.isEnableBuff = true;
            viewEvent._bundleData.PutObject((object) specialBuffData);
            specialBuffData.name = this._userCar.getCarInfo()._nickName;
            specialBuffData.caruid = this._userCar.getCarInfo()._carUID;
            Singleton<EventCenter>.Instance.send(viewEvent);
          }
          // Returns false from ItemBase.use even though the item has been switched on.
          return base.use();
        }

        public override void fixedUpdate(float dt)
        {
          base.fixedUpdate(dt);
          if (this._state != STATE_ACTIVE)
            return;
          if (this._ctrl._raceState == RaceControllerBase.GAMESTATE.RACING)
          {
            this._timer -= dt;
          }
          //如果玩家
          if (this._userCar.isPlayer() && _timer > 0.0f)
          {
              this._userCar._race.cutDownView( _timer );
          }
          // The roll happens only once the timer goes below zero, and the timer resets to the
          // cooldown whether or not an item was granted.
          if (this._timer >= 0.0)
            return;
          int idx = getRnadomItemID(this._userCar.getRank());
          ItemBase freeItem = (ItemBase) null;
          if (this._userCar.isCanPickItem() && idx > 0)
          {
            freeItem = ItemPool.Instance.pickEmptyItem(idx);
            freeItem.pick(this._userCar, this._ctrl);
            this._userCar.addItem(freeItem);
          }
          this._timer = this._cd;
        }

        /// <summary>
        /// Weighted roll over the rank's column: sum the weights, draw a number from 1 to the sum,
        /// then subtract row by row until the draw fits. Example: with weights 5 and 15 and a draw
        /// of 12, the first row is skipped (12 &gt; 5, leaving 7) and the second id, 3, is
        /// returned. Rank 0 or below returns 0.
        /// </summary>
        protected int getRnadomItemID(int rank)
        {
          if (rank <= 0)
            return 0;
          int index1 = rank - 1;
          int num1 = 0;
          int length = this.s_PROB_LIST.Length;
          for (int index2 = 0; index2 < length; ++index2)
            num1 += this.s_PROB_LIST[index2][index1];
          int num2 = UnityEngine.Random.Range(1, num1 + 1);
          for (int index2 = 0; index2 < length; ++index2)
          {
            if (num2 <= this.s_PROB_LIST[index2][index1])
              return this._itemTypeList[index2];
            num2 -= this.s_PROB_LIST[index2][index1];
          }
          return 0;
        }

        public override void death()
        {
            base.death();
        }
    }
}
