/*
 * Popup that lists three pre-race supply items, which the player buys with gold and then selects
 * for the next ladder race. Each slot's key 0–2 is both its Item1–Item3 prefab path and its
 * commodity id. Ownership counts and the selected id live in the ladder entity, which onclick
 * changes and saves. RefreshView redraws every slot from the commodity table and that entity; it
 * runs on finish, after each click and on a QUALIFYING_RESULT event. The Next button sends
 * QUALIFYING_RESULT to the many-people rank view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Race
{
    public class PopSupplyView:PopUpBaseView
    {
        Text _text;
        /// <summary>
        /// Slot widgets keyed by slot index, which is also the commodity id looked up in
        /// CommodityDic and _itemDic.
        /// </summary>
        Dictionary<short, SupplyInfo> _map = new Dictionary<short, SupplyInfo>();

        public PopSupplyView()
        {

        }
        public override void init()
        {
            bindTarget("UI/Prefab/MainScene/Ladder/SupplyView");
            base.init();
            initTransform();
        }

        public override void finish()
        {
            RefreshView();
        }

        public void initTransform()
        {
            for (short i = 0; i < 3; i++)
            {
                SupplyInfo info = new SupplyInfo();

                // Prefab children are numbered from 1 while keys start at 0, hence i + 1.
                info._choose = _viewObj.Find(string.Format("SupplyBg/Item{0}/Choose", i + 1)).gameObject;
                info._unchoose = _viewObj.Find(string.Format("SupplyBg/Item{0}/Unchoose", i + 1)).gameObject;
                info._buy = _viewObj.Find(string.Format("SupplyBg/Item{0}/Price", i + 1)).gameObject;
                info._priceType = _viewObj.Find(string.Format("SupplyBg/Item{0}/Price/Image", i + 1)).GetComponent<Image>();
                info._price = _viewObj.Find(string.Format("SupplyBg/Item{0}/Price/Num", i + 1)).GetComponent<Text>();
                info._name = _viewObj.Find(string.Format("SupplyBg/Item{0}/Name", i + 1)).GetComponent<Text>();
                info._des = _viewObj.Find(string.Format("SupplyBg/Item{0}/Des", i + 1)).GetComponent<Text>();
                info._num = _viewObj.Find(string.Format("SupplyBg/Item{0}/Num", i + 1)).GetComponent<Text>();
                Button btn = _viewObj.Find(string.Format("SupplyBg/Item{0}/Image", i + 1)).GetComponent<Button>();

                // The gold label is the same object for every slot, so each pass looks it up
                // again.
                _text = _viewObj.Find("SupplyBg/Gold/Num").GetComponent<Text>();
                // Each branch passes a constant instead of capturing i, because a lambda that
                // captures the for-loop variable would see its final value 3 when clicked.
                if (i==0)
                {
                    UIHelper.addListener(btn, () => { onclick(0); });
                }
                else if (i==1)
                {
                    UIHelper.addListener(btn, () => { onclick(1); });
                }
                else if (i == 2)
                {
                    UIHelper.addListener(btn, () => { onclick(2); });
                }
                _map.Add(i, info);
            }

            Button closeBtn = _viewObj.Find("SupplyBg/Close").GetComponent<Button>();
            UIHelper.addListener(closeBtn, ()=>{close();});
            Button next = _viewObj.Find("SupplyBg/Next").GetComponent<Button>();
            UIHelper.addListener(next, () => { startGame(); });
        }

        /// <summary>
        /// A click moves the item through three states. When the item is not owned, enough gold
        /// buys one unit. When it is owned but not selected, it becomes the selected item. When it
        /// is already selected, _curId becomes -1 and nothing is selected.
        /// </summary>
        public void onclick(short id)
        {
            // Missing entries are created with count 0 so the indexer below cannot throw.
            if (!Singleton<EntityManager>.Instance._ladderEntity._itemDic.ContainsKey(id))
            {
               Singleton<EntityManager>.Instance._ladderEntity._itemDic.Add(id, 0);
            }
            if (Singleton<EntityManager>.Instance._ladderEntity._itemDic[id] == 0)
            {
                // Example: with price 150 and 100 gold, the player gets the tip from common text
                // entry 12 and the store view is requested. With 200 gold the count becomes 1 and
                // 150 gold is spent. Buying does not select the item; a second click does.
                if (Singleton<DaoManager>.Instance._commodityDao.CommodityDic[id].price <= Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD])
                {
                    Singleton<EntityManager>.Instance._ladderEntity._itemDic[id]++;
                    Singleton<BusinessManager>.Instance._userBiz.useGoldMoney(Singleton<DaoManager>.Instance._commodityDao.CommodityDic[id].price);
                }
                else
                {
                    Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[12], false);
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
                }
            }
            else if (Singleton<EntityManager>.Instance._ladderEntity._curId != id)
            {
                Singleton<EntityManager>.Instance._ladderEntity._curId = id;
            }
            else
            {
                Singleton<EntityManager>.Instance._ladderEntity._curId = -1;
            }
            // Refresh and save run on every path, including a failed purchase.
            RefreshView();
            Singleton<EntityManager>.Instance._ladderEntity.save();
        }

        public void startGame()
        {
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, (int)ViewConstant.EventType.QUALIFYING_RESULT));
        }

        public override void RefreshView()
        {
            foreach (KeyValuePair<short, SupplyInfo> info in _map)
            {
                // Slots without a commodity entry are left untouched.
                if (Singleton<DaoManager>.Instance._commodityDao.CommodityDic.ContainsKey(info.Key))
                {
                    info.Value._name.text = Singleton<DaoManager>.Instance._commodityDao.CommodityDic[info.Key].name;
                    info.Value._des.text = Singleton<DaoManager>.Instance._commodityDao.CommodityDic[info.Key].des;
                    // All three state objects are hidden, then exactly one is shown: the price
                    // block when the count is 0, otherwise the chosen or unchosen marker.
                    info.Value._choose.SetActive(false);
                    info.Value._unchoose.SetActive(false);
                    info.Value._buy.SetActive(false);

                    if (!Singleton<EntityManager>.Instance._ladderEntity._itemDic.ContainsKey(info.Key))
                    {
                        Singleton<EntityManager>.Instance._ladderEntity._itemDic.Add(info.Key, 0);
                    }
                    if (Singleton<EntityManager>.Instance._ladderEntity._itemDic[info.Key]==0)
                    {
                        info.Value._buy.SetActive(true);
                        info.Value._price.text = Singleton<DaoManager>.Instance._commodityDao.CommodityDic[info.Key].price.ToString();
                        
                    }
                    else
                    {
                        if (Singleton<EntityManager>.Instance._ladderEntity._curId == info.Key)
                        {
                            info.Value._choose.SetActive(true);
                        }
                        else
                        {
                            info.Value._unchoose.SetActive(true);
                        }
                    }
                    // Example: a count of 2 is shown as x2.
                    info.Value._num.text = "x" + Singleton<EntityManager>.Instance._ladderEntity._itemDic[info.Key];
                }
            }
            // GOLD must have an entry in the player's prop map, or this read throws.
            _text.text = Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD].ToString();
            base.RefreshView();
        }

        public override void onReceive(ViewEvent e)
        {
            ViewConstant.EventType eventType = (ViewConstant.EventType)e._eventType;
            switch (eventType)
            {
                case ViewConstant.EventType.QUALIFYING_RESULT:
                    {
                        this.RefreshView();
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
            base.onReceive(e);
        }
    }

    public class SupplyInfo
    {
        public GameObject _choose;
        public GameObject _unchoose;
        public GameObject _buy;
        public Text _name;
        public Text _des;
        public Text _num;
        public Image _priceType;
        public Text _price;
    }

}
