/*
 * Drives the race HUD's two regular item slots and its special item slot. init loads every item
 * icon in one atlas call, reads how many regular slots are unlocked and whether the special slot
 * is available, then sets the lock overlays and listeners. Each update, itemSelect compares the
 * view's itemMap with each slot's settled state. A new item first plays a short icon roll, then
 * shows its real icon and enables the button. refreshEspcialBtn re-syncs the special icon with
 * specialItemId, and a click sets isUseSpecialItem when the slot holds an item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Race
{
    public class ItemBtnAbout:IFirRacingItem
    {
        private FirRacingViewBase _view;
        /// <summary>
        /// These initializers read Time.deltaTime once, at construction. The value only serves as
        /// the first deadline, so the first animation step runs as soon as Time.time passes it.
        /// </summary>
        private float _startTime = Time.deltaTime;
        private float _startTime1 = Time.deltaTime;
        private float _delayTime = 0.05f;
        private int _timer;
        private int _timer1;
        /// <summary>
        /// The roll animation steps _iconId and _iconId1 through the icon ids 2 to 11.
        /// </summary>
        private int _iconId = 2;
        private int _iconId1 = 2;
        /// <summary>
        /// -2 marks a slot with no settled item. itemSelect shows the real icon only once the
        /// itemMap entry equals this state.
        /// </summary>
        private int _item1State = -2;
        private int _itemState =-2;
        private Dictionary<string, Sprite> _itemSpriteDic = new Dictionary<string, Sprite>();
        private List<string> _textureNamesList = new List<string>();
        private bool _isUseEspecialItem=false;
        /// <summary>
        /// The number of unlocked regular slots, read once in init; the code handles the values 1
        /// and 2.
        /// </summary>
        private int numOfItemUnlocked;
        /// <summary>
        /// True when the special slot is unlocked but holds no item; it blocks the click action.
        /// </summary>
        private bool _isItemNull=false;
        /// <summary>
        /// Built lazily by initItemSprites and shared with getItemSprite.
        /// </summary>
        private Dictionary<int, string> _itemIconDict=null;

        // @Override
        public void init(FirRacingViewBase baseview)
        {
            _view = baseview;
            initTranform();
        }

        private void initTranform()
        {
            // Loads all item icons before any slot is refreshed, because getItemSprite reads the
            // returned dictionary.
            _itemSpriteDic = initItemSprites();
            numOfItemUnlocked = Singleton<BusinessManager>.Instance._ladderBiz.getItemNum();
            _isUseEspecialItem = Singleton<BusinessManager>.Instance._ladderBiz.isHasSpecialItem();

            // refreshItemBtn runs only here, so the regular lock overlays are fixed after init;
            // refreshEspcialBtn also runs on every update.
            refreshItemBtn();
            refreshEspcialBtn();

            UIHelper.addListener(_view._itemBtnOfEspecial, onClickEspecialItem);
            UIHelper.addListener(_view._itemBtnOfEspecialLock,tipOfEspecialItemLocked);
        }

        private void refreshItemBtn()
        {
            //解锁的道具的个数
            if (numOfItemUnlocked == 1)
            {
                _view._itemLeftLock.gameObject.SetActive(false);
                _view._itemRightLock.gameObject.SetActive(true);

                UIHelper.addListener(_view._itemRightLock, tipOfItemLocked);
            }
            else if (numOfItemUnlocked == 2)
            {
                _view._itemLeftLock.gameObject.SetActive(false);
                _view._itemRightLock.gameObject.SetActive(false);
            }
        }

        private void refreshEspcialBtn()
        {
            //道具是否可用(二期UI改动,是否可用为空时也会解锁)
            if (_isUseEspecialItem)
            {
                _view._itemBtnOfEspecialLock.gameObject.SetActive(false);

                // A specialItemId above 0 shows its icon. A value of 0 or below hides the Image
                // and marks the slot empty, so clicks do nothing.
                if (_view.specialItemId > 0)
                {
                    _view._itemOfEspecial.sprite = getItemSprite(_view.specialItemId);
                    _view._itemOfEspecial.enabled = true;

                    _isItemNull = false;
                }
                else
                {
                    _view._itemOfEspecial.enabled = false;

                    _isItemNull = true;
                }
            }
            else
            {
                // When the special slot is locked, the lock is shown and the icon hidden;
                // _isItemNull keeps its value.
                _view._itemBtnOfEspecialLock.gameObject.SetActive(true);

                _view._itemOfEspecial.enabled = false;
            }
        }

        private void itemSelect()
        {
            // itemMap is read at keys 0 and 1, where -1 means an empty slot. A non-empty map must
            // contain key 0, and also key 1 when two slots are unlocked.
            if (_view.itemMap!=null && _view.itemMap.Count != 0)
            {
                if (_view.itemMap[0] != -1)
                {
                    if (_view._itemLeft.enabled == false)
                    {
                        _view._itemLeft.enabled = true;
                    }
                  
                    // A slot shows its item only after it has settled. A new value first goes to
                    // the else branch and plays the roll animation, which sets _itemState to the
                    // item when it ends; the button stays disabled meanwhile.
                    if (_view.itemMap[0] == _itemState)
                    {
                        // With the buff enabled and item id 103, the slot's highlight effect shows
                        // only for missile, armour, thunder and anti-missile items; in every other
                        // case it is hidden.
                        if (_view._specialBuffData.isEnableBuff && _view._specialBuffData.itemId == 103)
                        {
                            if (_view.itemMap[0] == (int)ItemColliderType.ListItem.MISSILE ||
                              _view.itemMap[0] == (int)ItemColliderType.ListItem.ARMOUR ||
                              _view.itemMap[0] == (int)ItemColliderType.ListItem.THUNDER ||
                             _view.itemMap[0] == (int)ItemColliderType.ListItem.ANTI_MISSILE)
                            {
                                _view._effectOfEspecialItemLeft.gameObject.SetActive(true);
                            }
                            else
                            {
                                _view._effectOfEspecialItemLeft.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            _view._effectOfEspecialItemLeft.gameObject.SetActive(false);
                        }

                        _view._itemLeftButton.enabled = true;
                        _view._itemLeft.sprite = getItemSprite(_view.itemMap[0]);
                    }
                    else
                    {
                        _view._itemLeftButton.enabled = false;
                        itemOfLoopAnimLeft();
                    }
                }
                else
                {
                    if (_view._itemLeft.enabled)
                    {
                        _view._itemLeft.enabled = false;
                    }
                    
                    // Emptying the slot resets its state, so the next item received plays the roll
                    // again.
                    _itemState = -2;
                    _view._effectOfEspecialItemLeft.gameObject.SetActive(false);
                }
               
                // The right slot is driven only when two slots are unlocked.
                if (numOfItemUnlocked==2)
                {
                    if (_view.itemMap[1] != -1)
                    {
                        if (_view._itemRight.enabled == false)
                        {
                            _view._itemRight.enabled = true;
                        }

                        if (_view.itemMap[1] == _item1State)
                        {
                            if (_view._specialBuffData.isEnableBuff && _view._specialBuffData.itemId == 103)
                            {
                                if (_view.itemMap[1] == (int)ItemColliderType.ListItem.MISSILE ||
                                    _view.itemMap[1] == (int)ItemColliderType.ListItem.ARMOUR ||
                                    _view.itemMap[1] == (int)ItemColliderType.ListItem.THUNDER ||
                                   _view.itemMap[1] == (int)ItemColliderType.ListItem.ANTI_MISSILE)
                                {
                                    _view._effectOfEspecialItemRight.gameObject.SetActive(true);
                                }
                                else
                                {
                                    _view._effectOfEspecialItemRight.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                _view._effectOfEspecialItemRight.gameObject.SetActive(false);
                            }

                            _view._itemRightButton.enabled = true;
                            _view._itemRight.sprite = getItemSprite(_view.itemMap[1]);
                        }
                        else
                        {
                            _view._itemRightButton.enabled = false;
                            itemOfLoopAnimRight();
                        }

                    }
                    else
                    {
                        if (_view._itemRight.enabled)
                        {
                            _view._itemRight.enabled = false;
                        }
                        
                        _item1State = -2;
                        _view._effectOfEspecialItemRight.gameObject.SetActive(false);
                    }


                }
            }
           
        }

        
        private void itemOfLoopAnimLeft()
        {
            // Takes one step per 0.05 s deadline, at most one per frame. The icon cycles 2, 3, …,
            // 11, 2. On the 11th step _timer passes 10, the cycle restarts at 2 and _itemState
            // takes the current item, so the roll lasts about 0.55 s before itemSelect shows the
            // real icon.
            if (Time.time > _startTime)
            {
                if (_view.itemMap[0] != -1 && _view.itemMap.ContainsKey(0))
                {
                    _view._itemLeft.sprite = getItemSprite(_iconId);
                }

               
                _iconId++;
                if (_iconId >11)
                {
                    _iconId = 2;
                }

                _timer++;
                if (_timer > 10)
                {
                    _timer = 0;
                    _iconId = 2;
                    _itemState = _view.itemMap[0];
                }

                _startTime = Time.time + _delayTime;
            }
        }
 
        private void itemOfLoopAnimRight()
        {
            // Steps the same way as the left slot, with its own deadline, counters and state.
            if (Time.time > _startTime1)
            {
                if (_view.itemMap[1] != -1&&_view.itemMap.ContainsKey(1))
                {
                    _view._itemRight.sprite = getItemSprite(_iconId1);
                }

               

                _iconId1++;
                if (_iconId1 > 11)
                {
                    _iconId1 = 2;
                }

                _timer1++;
                if (_timer1 > 10)
                {
                    _timer1 = 0;
                    _iconId1 = 2;
                    _item1State = _view.itemMap[1];
                }
                _startTime1 = Time.time + _delayTime;
            }
        }

        /// <summary>
        /// Fills the id-to-name table only once, but appends every name to _textureNamesList on
        /// each call. It then loads all those names from the race UI atlas in one call and returns
        /// the name-to-sprite map.
        /// </summary>
        private Dictionary<string, Sprite> initItemSprites()
        {
            if (_itemIconDict == null)
            {
               _itemIconDict = new Dictionary<int, string>();
                _itemIconDict.Add(2, "icon_danQi.png"); ;
                _itemIconDict.Add(3, "icon_paoDan.png");
                _itemIconDict.Add(4, "icon_huDun.png");
                _itemIconDict.Add(5, "icon_jinGu.png");
                _itemIconDict.Add(6, "icon_bihu.png");
                _itemIconDict.Add(7, "icon_diLei.png");
                _itemIconDict.Add(8, "icon_bingYu.png");
                _itemIconDict.Add(9, "icon_leiDa.png");
                _itemIconDict.Add(10, "icon_box.png");
                _itemIconDict.Add(11, "icon_jiaSuHuDun.png");
                _itemIconDict.Add((int)StageConstant.SpecialItemType.GHOST, "icon_ghost.png");
                _itemIconDict.Add((int)StageConstant.SpecialItemType.GAIN, "icon_gain.png");
                _itemIconDict.Add((int)StageConstant.SpecialItemType.FURY, "icon_fury.png");
            }

            foreach(KeyValuePair<int, string>  iconDict in _itemIconDict)
            {
                _textureNamesList.Add(iconDict.Value);
            }
            return Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _textureNamesList);
            
        }
        
        /// <summary>
        /// Returns null for ids with no icon name, such as -1. For a known id the sprite comes from
        /// _itemSpriteDic as filled in init, and the indexer throws if that map lacks the name.
        /// </summary>
        public Sprite getItemSprite(int id)
        {
            if (_itemIconDict == null)
            {
                initItemSprites();
            }
            Sprite sprite;
            string cachedKey = string.Empty;
            _itemIconDict.TryGetValue(id, out cachedKey);
            if (cachedKey != string.Empty && cachedKey != null)
            {
                sprite = _itemSpriteDic[_itemIconDict[id]];
            }
            else
            {
                sprite = null;
            }

            return sprite;
        }

        private void tipOfItemLocked()
        {
            //道具栏位置提示（二期改）
            Debug.Log("已经上锁了哦");

            // Shows the common-dictionary text with key 55; the special slot's tip uses key 56.
            Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[55]);
        }

        private void tipOfEspecialItemLocked()
        {
            //道具栏位置提示（二期改）
            Debug.Log("已经上锁了哦");

            Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[56]);
        }

        private void onClickEspecialItem()
        {
            // Acts only while the special slot holds an item, a state refreshEspcialBtn updates
            // every frame.
            if (!_isItemNull)
            {
                D.c(11111111111111111L);
                _view.isUseSpecialItem = true;
            }
            
        }

        // @Override
        public void update(float dt)
        {
            // Refreshes the regular slots first, then the special slot. dt is not used, because
            // the roll animation runs on Time.time.
            itemSelect();
            refreshEspcialBtn();
        }
        // @Override
        public void destroyObj()
        {
        }
        // @Override
        public void destroyEvent()
        {
        }

    }
}
