/*
 * Runs a roadside box that, when a car drives into it, rolls an item for that car by rank, plays a
 * collect effect that follows the car, and refills itself two seconds later. pick hides the box,
 * unbinds it from the waypoint binder and starts the timer. fixedUpdate counts the timer down and
 * calls rest, which shows the box again, rebinds it and returns to IDLE, the only state in which
 * canBePicked allows another pickup. fixedUpdate also handles distance hiding and does not call
 * the base, so the one-second use delay plays no part here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Race;

namespace Race
{
    public class ItemBox : ItemBase
    {
        protected const string ITEMBOX_TRANS = "Item_Box";
        protected const string COLLECTITEM_TRANS = "CollectItem";
        protected CarBase _car;

        /// <summary>
        /// Seconds until rest refills the box; zero or less means no refill is pending.
        /// </summary>
        protected float _restBoxTime = 0;
        protected GameObject _boxGameObj;
        protected GameObject _collectEffectGameObj;
        protected Transform _target_follow;

        /// <summary>
        /// Rows line up with _itemTypeList (ids 2..11) and columns with rank 1..8; the roll reads
        /// only the rows that have an item. Column 1 of those sums to 98, so item 2 comes up 60/98
        /// of the time for the leader.
        /// </summary>
        public static int[][] s_PROB_LIST = new int[][] {
            new int[] { 60, 50, 30, 10, 10, 1, 1, 1 }, new int[] { 1, 10, 40, 40, 20, 1, 1, 1 }, new int[] { 1, 1, 20, 50, 60, 30, 1, 1 }, new int[] { 1, 1, 10, 20, 40, 60, 1, 1 },
            new int[] { 1, 10, 30, 50, 30, 10, 10, 1 }, new int[] { 1, 10, 40, 50, 20, 10, 1, 1 }, new int[] { 30, 30, 20, 20, 10, 1, 1, 1 }, new int[] { 1, 20, 40, 40, 40, 30, 1, 1 },
            new int[] { 1, 1, 10, 10, 20, 50, 70, 1 }, new int[] { 1, 1, 1, 1, 1, 20, 50, 60 }, new int[] { 30, 30, 20, 20, 10, 1, 1, 1 }
        };

        protected bool _pvpFlag;
        private List<int> _itemTypeList = new List<int>();

        public ItemBox(RaceControllerBase ctrl)
          : base(ctrl)
        {
          this.bindTarget(MonoSingleton<PrefabPool>.Instance.getObject("Effect/Effect_Item_Box").transform);
          this._target.parent = ctrl._sceneLoader._itemRootObj.transform;
          this.fc = ctrl;
          this._boxGameObj = this._target.FindChild("Item_Box").gameObject;
          this._collectEffectGameObj = this._target.FindChild("CollectItem").gameObject;
          this._target.parent = ctrl._sceneLoader._itemRootObj.transform;
          this._itemTypeList.Add(2);
          this._itemTypeList.Add(3);
          this._itemTypeList.Add(4);
          this._itemTypeList.Add(5);
          this._itemTypeList.Add(6);
          this._itemTypeList.Add(7);
          this._itemTypeList.Add(8);
          this._itemTypeList.Add(9);
          this._itemTypeList.Add(10);
          this._itemTypeList.Add(11);
          this._id = ITEM_RANDOMBOX;
          this.IntitializeHideOutOf();
        }

        public override void fixedUpdate(float dt)
        {
          this.updateHideOutOf();
          if (this._restBoxTime > 0.0)
          {
            this._restBoxTime -= dt;
            if (this._restBoxTime <= 0.0)
              this.rest();
          }
          if (!(this._target_follow != (Transform) null))
            return;
          // The effect is not reparented to the car; its world position and rotation are copied
          // from the car's effect transform every fixed step.
          this._collectEffectGameObj.transform.position = this._target_follow.position;
          this._collectEffectGameObj.transform.rotation = this._target_follow.rotation;
        }

        public override ItemBase pick(CarBase c, RaceControllerBase ctrl)
        {
          base.pick(c, ctrl);
          this._car = c;
          this._car.playSound(AudioManager.SOUND_ITEM_PICK_UP);
          // The rolled item is picked for the car only when the car can take items and the roll
          // gave an id. Otherwise null is returned, and the box still goes empty.
          int rnadomItemId = this.getRnadomItemID(c.getRank());
          ItemBase itemBase = (ItemBase) null;
          if (this._car.isCanPickItem() && rnadomItemId > 0)
          {
            itemBase = this.randomItem(rnadomItemId);
            itemBase.pick(c, ctrl);
          }
          this._collectEffectGameObj.SetActive(true);
          this._target_follow = this._car.getEffectTrans(1);
          this._collectEffectGameObj.transform.localPosition = Vector3.zero;
          this._collectEffectGameObj.transform.localEulerAngles = Vector3.zero;
          this._restBoxTime = 2f;
          this._boxGameObj.SetActive(false);
          this._state = STATE_PREPARED;
          this.fc._wpBinder.unbindObj(this);
          return itemBase;
        }

        /// <summary>
        /// Virtual so a derived box can choose how the rolled id becomes an item.
        /// </summary>
        protected virtual ItemBase randomItem(int itemID)
        {
          return ItemPool.Instance.pickEmptyItem(itemID);
        }

        /// <summary>
        /// Same weighted roll as ItemBossy, but over the static table and ten rows. Rank must be 1
        /// to 8, the columns the table has, and rank 0 or below returns 0. Example for rank 1: a
        /// draw of 61 passes the first row (61 &gt; 60, leaving 1) and returns the second id, 3.
        /// </summary>
        protected int getRnadomItemID(int rank)
        {
          if (rank <= 0)
            return 0;
          int index1 = rank - 1;
          int num1 = 0;
          int length = this._itemTypeList.Count;
          for (int index2 = 0; index2 < length; ++index2)
            num1 += ItemBox.s_PROB_LIST[index2][index1];
          int num2 = UnityEngine.Random.Range(1, num1 + 1);
          for (int index2 = 0; index2 < length; ++index2)
          {
            if (num2 <= ItemBox.s_PROB_LIST[index2][index1])
              return this._itemTypeList[index2];
            num2 -= ItemBox.s_PROB_LIST[index2][index1];
          }
          return 0;
        }

        public override bool canBePicked()
        {
          return this._state == STATE_IDLE;
        }

        public override void alive()
        {
          this._state = STATE_IDLE;
          this._target.gameObject.SetActive(true);
          this._boxGameObj.SetActive(true);
        }

        protected void rest()
        {
          this._state = STATE_IDLE;
          this._boxGameObj.SetActive(true);
          this._target_follow = (Transform) null;
          this._collectEffectGameObj.SetActive(false);
          // Puts the collect effect back under the box target at its origin, ready for the next
          // pickup.
          this._collectEffectGameObj.transform.parent = this._target;
          this._collectEffectGameObj.transform.localPosition = Vector3.zero;
          this.fc._wpBinder.bindObj(this);
        }
    }
}
