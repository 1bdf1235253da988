/*
 * Owns the item decisions for one computer-controlled car. At init it reads the car's AI group
 * from the stage data, builds one ItemBehaviour per configured item type and binds each to the car
 * and race controller. Picked items pass through pickItem to changeState, which either hands the
 * item straight to the car or restarts the matching behaviour and adds it to the active list. loop
 * then ticks the active behaviours each frame and drops finished ones. Warnings and buffs are
 * forwarded to the active behaviours and to a SpecialItemAI that is created once the car holds a
 * special item.
 */
using System.Collections.Generic;

namespace Race
{
    public class CarItemAI
    {
        public const byte IDLE = 1;
        public const byte ACTIVE = 2;

        private CarBase _car;

        private RaceControllerBase _ctrl;

        /// <summary>
        /// Holds one behaviour instance per AI type, built once in initCompenent; the same instance
        /// is reused for every item of that type.
        /// </summary>
        protected Dictionary<AIConstant.AIType, ItemBehaviour> _behaviour;

        protected SpecialItemAI _specialItemAI;

        /// <summary>
        /// Items picked up and not yet finished; entries leave only through death.
        /// </summary>
        private List<ItemBase> _item = new List<ItemBase>();

        /// <summary>
        /// Behaviours currently running, in pickup order, ticked by loop.
        /// </summary>
        protected List<ItemBehaviour> _curBhv = new List<ItemBehaviour>();

        public void init(CarBase car, RaceControllerBase ctrl, short aiGroupId)
        {
            _car = car;
            _ctrl = ctrl;
            // The group id indexes the stage's AI group list, which says which item AI types this
            // car has and which data entry to use for each.
            AIGroupData aiGroupData = Singleton<DaoManager>.Instance._stageDao._aiGroupList[aiGroupId];
            initCompenent(aiGroupData);
        }

        public void initCompenent(AIGroupData aiGroup)
        {
            _behaviour = new Dictionary<AIConstant.AIType, ItemBehaviour>();
            // Each group entry maps an AI type to an index into that type's data list. Types
            // absent from the stage AI map are skipped, and list[value] needs the index to be
            // within the list.
            using (Dictionary<AIConstant.AIType, short>.Enumerator enumerator = aiGroup._aiList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<AIConstant.AIType, short> current = enumerator.Current;
                    AIConstant.AIType key = current.Key;
                    short value = current.Value;
                    if (Singleton<DaoManager>.Instance._stageDao._aiMap.ContainsKey(key))
                    {
                        List<AIData> list = Singleton<DaoManager>.Instance._stageDao._aiMap[key];
                        AIData aIData = list[value];
                        initAI(current.Key, aIData);
                    }
                }
            }
            // Binding runs after every behaviour exists, so each one gets the car and controller
            // and caches the controller's car list.
            using (Dictionary<AIConstant.AIType, ItemBehaviour>.Enumerator enumerator2 = _behaviour.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    KeyValuePair<AIConstant.AIType, ItemBehaviour> current2 = enumerator2.Current;
                    _behaviour[current2.Key].initCar(_car, _ctrl);
                }
            }
        }

        /// <summary>
        /// Stores a new behaviour under the type and passes it its data; the cast inside initAIData
        /// throws unless the entry is that behaviour's data type. Types not listed in the switch
        /// leave no dictionary entry.
        /// </summary>
        private void initAI(AIConstant.AIType type, AIData AIData)
        {
            ItemBehaviour itemBehaviour = null;
            AIConstant.AIType aIType = type;
            switch (aIType)
            {
                case AIConstant.AIType.ITEM_NOS:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_NOS] = new NOSItemAI());
                    break;
                case AIConstant.AIType.ITEM_MISSILE:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_MISSILE] = new MissileItemAI());
                    break;
                case AIConstant.AIType.ITEM_PROTECT:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_PROTECT] = new ProtectItemAI());
                    break;
                case AIConstant.AIType.ITEM_IMPRISON:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_IMPRISON] = new ImprisonItemAI());
                    break;
                case AIConstant.AIType.ITEM_SHELTER:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_SHELTER] = new ShelterItemAI());
                    break;
                case AIConstant.AIType.ITEM_LANDMINE:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_LANDMINE] = new LandmineItemAI());
                    break;
                case AIConstant.AIType.ITEM_ICE_ROAD:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_ICE_ROAD] = new IceRoadItemAI());
                    break;
                case AIConstant.AIType.ITEM_AIRSHIP:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_AIRSHIP] = new AirShipItemAI());
                    break;
                case AIConstant.AIType.ITEM_RANDOMITEMBOX:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_RANDOMITEMBOX] = new RandomItemBoxItemAI());
                    break;
                case AIConstant.AIType.ITEM_ACCPROTECT:
                    itemBehaviour = (_behaviour[AIConstant.AIType.ITEM_ACCPROTECT] = new AccProtectItemAI());
                    break;
            }
            if (itemBehaviour != null)
            {
                itemBehaviour.initAIData(AIData);
            }
        }

        /// <summary>
        /// Ticks each active behaviour. When a behaviour's delegate has been cleared, it is removed
        /// through death and the pass stops there because the list has just shrunk; the behaviours
        /// after it are ticked next frame.
        /// </summary>
        public void loop(float dt)
        {
            for (int i = 0; i < _curBhv.Count; i++)
            {
                if (_curBhv[i] == null)
                {
                    break;
                }
                if (_curBhv[i].checkEnd())
                {
                    death(_curBhv[i]);
                    break;
                }
                _curBhv[i].loop(dt);
            }
            // The SpecialItemAI is created lazily on the first frame the car holds a special item,
            // and is then kept.
            if (_car._specialItem != null && _specialItemAI == null)
            {
                _specialItemAI = new SpecialItemAI();
                _specialItemAI.init(_car);
            }
        }

        /// <summary>
        /// An item with no matching behaviour is used at once. If a behaviour for the same item id
        /// is already running, its held item is used now and the behaviour leaves the active list.
        /// The same instance is then restarted with the new item. Example: a missile (id 3) is
        /// waiting in check and a second missile is picked up; the first one is fired, and the
        /// behaviour starts over at start for the second.
        /// </summary>
        public void changeState(ItemBase item)
        {
            if (!hasBegaviour(item))
            {
                _car.useItem(item);
                return;
            }
            ItemBehaviour itemBehaviour = hasSameBhv(item);
            if (itemBehaviour != null)
            {
                itemBehaviour.use();
                _curBhv.Remove(itemBehaviour);
            }
            // This lookup succeeds because hasBegaviour found a behaviour with this id, and the
            // ids set in initAIData match those in itemId2AItype.
            ItemBehaviour itemBehaviour2 = _behaviour[itemId2AItype(item.getID())];
            itemBehaviour2.init(item);
            _curBhv.Add(itemBehaviour2);
        }

        /// <summary>
        /// Linear search of the active list for the first behaviour whose item id equals the
        /// item's; returns null when none is running.
        /// </summary>
        public ItemBehaviour hasSameBhv(ItemBase item)
        {
            ItemBehaviour result = null;
            for (int i = 0; i < _curBhv.Count; i++)
            {
                if (_curBhv[i]._itemId == item.getID())
                {
                    result = _curBhv[i];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// True when any configured behaviour handles this item id; a null item gives false.
        /// </summary>
        private bool hasBegaviour(ItemBase item)
        {
            bool result = false;
            using (Dictionary<AIConstant.AIType, ItemBehaviour>.Enumerator enumerator = _behaviour.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<AIConstant.AIType, ItemBehaviour> current = enumerator.Current;
                    if (item != null && current.Value != null && current.Value.getItemId() == item.getID())
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Item ids 2 to 11 map to the item AI types; any other id gives UNKNOWN, which never has a
        /// behaviour entry.
        /// </summary>
        private AIConstant.AIType itemId2AItype(int itemId)
        {
            AIConstant.AIType result = AIConstant.AIType.UNKNOWN;
            switch (itemId)
            {
                case 2:
                    result = AIConstant.AIType.ITEM_NOS;
                    break;
                case 3:
                    result = AIConstant.AIType.ITEM_MISSILE;
                    break;
                case 4:
                    result = AIConstant.AIType.ITEM_PROTECT;
                    break;
                case 5:
                    result = AIConstant.AIType.ITEM_IMPRISON;
                    break;
                case 6:
                    result = AIConstant.AIType.ITEM_SHELTER;
                    break;
                case 7:
                    result = AIConstant.AIType.ITEM_LANDMINE;
                    break;
                case 8:
                    result = AIConstant.AIType.ITEM_ICE_ROAD;
                    break;
                case 9:
                    result = AIConstant.AIType.ITEM_AIRSHIP;
                    break;
                case 10:
                    result = AIConstant.AIType.ITEM_RANDOMITEMBOX;
                    break;
                case 11:
                    result = AIConstant.AIType.ITEM_ACCPROTECT;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Drops a finished behaviour from the active list and its item from the held items;
        /// List.Remove does nothing when the entry is absent.
        /// </summary>
        public void death(ItemBehaviour itemBehaviour)
        {
            if (_curBhv.Contains(itemBehaviour))
            {
                _curBhv.Remove(itemBehaviour);
            }
            _item.Remove(itemBehaviour._item);
        }

        /// <summary>
        /// Tells the special item AI about the pickup first, then records the item and routes it
        /// through changeState.
        /// </summary>
        public void pickItem(ItemBase item)
        {
            if (_specialItemAI != null)
            {
                _specialItemAI.pickItem(item.getID());
            }
            _item.Add(item);
            changeState(item);
        }

        public void tip(int itemID, int remainTime)
        {
        }

        /// <summary>
        /// Passes a warning to each active behaviour; the base behaviour ignores warnings.
        /// </summary>
        public void warning(WarningInfo info)
        {
            if (_item == null)
            {
                return;
            }
            if (_curBhv != null)
            {
                for (int i = 0; i < _curBhv.Count; i++)
                {
                    _curBhv[i].warning(info);
                }
            }
        }

        /// <summary>
        /// Buffs reach only the special item AI, so they are dropped until the car has one.
        /// </summary>
        public void addBuff(int buffId)
        {
            if (_specialItemAI != null)
            {
                _specialItemAI.addBuff(buffId);
            }
        }
    }
}
