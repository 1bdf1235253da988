/*
 * Reuses item objects per item id. Each id has a queue of spare instances, and every instance ever
 * created is also indexed by its GameObject instance ID. init pre-creates landmines, missiles and
 * ItemAccProtect objects; pickEmptyItem takes a spare or creates one, putItemBack returns it, and
 * destroy tears everything down and drops the singleton. init must run first, since createItem
 * passes the stored controller to every constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
	public class ItemPool
	{
		private static ItemPool instance;

		private RaceControllerBase _raceCtroller;

		/// <summary>
		/// Every instance created, keyed by its GameObject instance ID, for lookups and teardown.
		/// </summary>
		private Dictionary<int, ItemBase> _item_index = new Dictionary<int, ItemBase>();

		/// <summary>
		/// Queues of spare instances, keyed by item id.
		/// </summary>
		private Dictionary<int, Queue<ItemBase>> _item_pool = new Dictionary<int, Queue<ItemBase>>(22);

		public static ItemPool Instance
		{
			get
			{
				if (ItemPool.instance == null)
				{
					ItemPool.instance = new ItemPool();
				}
				return ItemPool.instance;
			}
		}

		public void init(List<ItemData> items, RaceControllerBase ctrl)
		{
			this._raceCtroller = ctrl;
			// Pairs of item id and count: 10 of id 7, 8 of id 3 and 10 of id 11, 28 objects in
			// all.
			int[][] array = new int[][]
			{
				new int[]
				{
					7,
					10
				},
				new int[]
				{
					3,
					8
				},
				new int[]
				{
					11,
					10
				}
			};
			foreach (int[] array2 in array)
			{
				int num = array2[0];
				int num2 = array2[1];
				for (int j = 0; j < num2; j++)
				{
					this.createItemForCache(num);
				}
			}
		}

		public ItemBase pickEmptyItem(int item_id)
		{
			ItemBase itemBase = null;
			Queue<ItemBase> queue = null;
			bool flag = this._item_pool.TryGetValue(item_id, out queue);
			if (!flag)
			{
				queue = new Queue<ItemBase>(30);
				this._item_pool.Add(item_id, queue);
			}
			// Empty queue: a new instance is created, indexed and handed out; an unknown id
			// returns null and nothing is indexed.
			if (queue.Count <= 0)
			{
				itemBase = this.createItem(item_id);
				if (itemBase == null)
				{
					return null;
				}
				this._item_index.Add(itemBase.getTarget().gameObject.GetInstanceID(), itemBase);
			}
			else
			{
				itemBase = queue.Dequeue();
			}
			// alive() puts the instance back to its pickable state before it is returned.
			itemBase.alive();
			return itemBase;
		}

		public void putItemBack(ItemBase item)
		{
			if (item == null)
			{
				return;
			}
			Queue<ItemBase> queue = null;
			bool flag = this._item_pool.TryGetValue(item.getID(), out queue);
			if (!flag)
			{
				D.e("发现未在缓存列表中的道具对象");
				return;
			}
			// The item goes into the queue for its current getID, so that id decides which queue
			// it rejoins.
			queue.Enqueue(item);
		}

		public ItemBase findItemByID(int id)
		{
			ItemBase result = null;
			// Keyed by GameObject instance ID, not by item id.
			if (this._item_index.TryGetValue(id, out result))
			{
				return result;
			}
			return null;
		}

		public ItemBase createItemForCache(int item_id)
		{
			Queue<ItemBase> queue = null;
			if (!this._item_pool.TryGetValue(item_id, out queue))
			{
				queue = new Queue<ItemBase>();
				this._item_pool.Add(item_id, queue);
			}
			ItemBase itemBase = this.createItem(item_id);
			// Cached instances wait in the queue, ready to be picked.
			queue.Enqueue(itemBase);
			this._item_index.Add(itemBase.getTarget().gameObject.GetInstanceID(), itemBase);
			return itemBase;
		}

		protected ItemBase createItem(int item_id)
		{
			ItemBase result = null;
			// Unlisted ids leave the result null.
			switch (item_id)
			{
			case 1:
				result = new ItemBox(this._raceCtroller);
				break;
			case 2:
				result = new ItemNos(this._raceCtroller);
				break;
			case 3:
				result = new ItemMissile(this._raceCtroller);
				break;
			case 4:
				result = new ItemProtect(this._raceCtroller);
				break;
			case 5:
				result = new ItemImprison(this._raceCtroller);
				break;
			case 6:
				result = new ItemShelter(this._raceCtroller);
				break;
			case 7:
				result = new ItemLandmine(this._raceCtroller);
				break;
			case 8:
				result = new ItemIceRoad(this._raceCtroller, 8);
				break;
			case 9:
				result = new ItemAirShip(this._raceCtroller);
				break;
			case 10:
				result = new ItemRandomBox(this._raceCtroller);
				break;
			case 11:
				result = new ItemAccProtect(this._raceCtroller);
				break;
			case 50:
				result = new ItemIceRoad(this._raceCtroller, 50);
				break;
			case 51:
				result = new ItemLandmineForBox(this._raceCtroller);
				break;
			case 52:
				result = new ItemNosForBox(this._raceCtroller);
				break;
			case 53:
				result = new ItemImprisonForBox(this._raceCtroller);
				break;
			case 54:
				result = new ItemMissileRage(this._raceCtroller);
				break;
			case 55:
				result = new ItemLandmineRage(this._raceCtroller);
				break;
			case 101:
				result = new ItemGhost(this._raceCtroller);
				break;
			case 102:
				result = new ItemBossy(this._raceCtroller);
				break;
			case 103:
				result = new ItemRage(this._raceCtroller);
				break;
			}
			return result;
		}

		public void destroy()
		{
			// Clearing the static instance means the next Instance call builds a fresh pool.
			ItemPool.instance = null;
			this._item_pool.Clear();
			foreach (ItemBase current in this._item_index.Values)
			{
				current.destroy();
			}
			this._item_index.Clear();
		}
	}
}
