/*
 * Runs the blind-box lottery popup, where each draw hands out the next mod in a fixed pool in the
 * order the pool lists them. Opening a box costs one draw scroll, and the view offers to buy one
 * more scroll at a time. init builds the pool, UI and reward grid in a required order, and
 * buyBtnOnClick keeps the price on the buy button current. A press on the lottery button followed
 * by an upward swipe, detected in onUpdate, calls lotteryfuc to grant the mod and starts the chest
 * animation. Animation callbacks and againBtnOnClick then show the reward and reset the box for
 * the next draw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    /// <summary>
    /// 抽奖界面
    /// </summary>
    public class OpenBoxView : PopUpBaseView
    {
        public delegate void LotteryAmHandler();

        /// <summary>
        /// 拿到抽中的礼物后的回调事件
        /// </summary>
        public ILotteryBoxAm _lotteryAmInterface;
        /// <summary>
        /// 去抽奖按钮
        /// </summary>
        public Button _buyBtn;
        /// <summary>
        /// 剩余抽奖券
        /// </summary>
        public Text _surplusLotteryTime;
        /// <summary>
        /// 剩余抽奖商品数量文本
        /// </summary>
        public Text _surplusMod;
        /// <summary>
        /// 打开盲盒动画
        /// </summary>
        public Animation _openAm;
        /// <summary>
        /// 商品列表
        /// </summary>
        public Dictionary<ModData, LotteryItem> _lotteryItemDic;
        /// <summary>
        /// 抽奖商品父节点
        /// </summary>
        public RectTransform _rewardPool;

        /// <summary>
        /// 当前抽奖商品库
        /// </summary>
        private List<ModData> _lotteryPool;

        /// <summary>
        /// Price of the next scroll, set by checkBuy and passed to lotteryMod on purchase; it keeps
        /// its old value when checkBuy finds no more scrolls to sell.
        /// </summary>
        public int _lotteryCost;
        /// <summary>
        /// Lottery data.
        /// </summary>
        private ModData _lotteryData;
        /// <summary>
        /// 再来一次按钮
        /// </summary>
        public Button _againBtn;
        /// <summary>
        /// 价格文本
        /// </summary>
        public Text _price;
        /// <summary>
        /// Shown in place of the buy button when drawn mods plus held scrolls reach 12.
        /// </summary>
        public Text _reminder;
        /// <summary>
        /// Drag handle over the box image; a pointer down on it arms the swipe check in onUpdate.
        /// </summary>
        public Button _lotteryBtn;
        /// <summary>
        /// Set by lotteryBtnOnClick and cleared on release or once a swipe opens the box; onUpdate
        /// reads input only while it is true.
        /// </summary>
        public bool _isOpen = false;
        /// <summary>
        /// True between press and release of the current gesture, so the upward distance is
        /// measured only during an active drag.
        /// </summary>
        public bool _isTouch = false;
        /// <summary>
        /// Sprite in the 3D box scene that awardAmCallBack fills with the drawn mod's icon.
        /// </summary>
        public SpriteRenderer _reward;
        /// <summary>
        /// Found at the same path as _camera, so both refer to the box camera component.
        /// </summary>
        public Camera _boxCamera;

        public GameObject _box;
        /// <summary>
        /// 购买按钮价格图标
        /// </summary>
        public Image _priceIcon;
        public GameObject _particle7;
        public GameObject _particle2;
        public GameObject _particle6;
        public GameObject _particle9;
        public GameObject _particle8;
        /// <summary>
        /// Renders the 3D chest into the RenderTexture shown by _boxImage.
        /// </summary>
        public Camera _camera;
        public RawImage _boxImage;
        /// <summary>
        /// Screen position where the current press began, the baseline for the swipe distance.
        /// </summary>
        public Vector3 _pos;

        /// <summary>
        /// Set when the open clip starts; onUpdate polls the clip until it is nearly done and then
        /// finishes the draw.
        /// </summary>
        public bool _isOpening = false;

        public OpenBoxView()
            : base()
        { }

        /// <summary>
        /// The order matters: initData must fill the pool before any draw, and initView must create
        /// _lotteryItemDic, _rewardPool and the text components before initLotteryItem, setModTime
        /// and setLotteryTime use them.
        /// </summary>
        public override void init()
        {
            base.init();
            _lotteryPool = new List<ModData>();
            initData();
            initView();
            initLotteryItem();
            setModTime();
            setLotteryTime();
        }

        /// <summary>
        /// Binds the prefab under the 2D UI root, caches its components and wires buttons,
        /// animation callbacks and the render texture for the box.
        /// </summary>
        public void initView()
        {
            _viewID = ViewConstant.ViewId.LOTTERY;
            bindTarget("UI/Prefab/MainScene/Garage/OpenBoxView", Singleton<ViewManager>.Instance._UIRoot2D);
            _lotteryItemDic = new Dictionary<ModData, LotteryItem>();
            _buyBtn = _viewObj.Find("BG/BuyBtn").GetComponent<Button>();
            _surplusLotteryTime = _viewObj.Find("BG/Icon/Text").GetComponent<Text>();
            _surplusMod = _viewObj.Find("BG/RewardPool/Lotteryinfo").GetComponent<Text>();
            _openAm = _viewObj.Find("BG/Box/BoxShow/BoxPos/Effect_Item_Chest/Mod_Effect_Chest").GetComponent<Animation>();
            _rewardPool = _viewObj.Find("BG/RewardPool").GetComponent<RectTransform>();
            _againBtn = _viewObj.Find("BG/AgainBtn").GetComponent<Button>();
            _reminder = _viewObj.Find("BG/Reminder").GetComponent<Text>();
            // Moves the view to the first sibling slot, so sibling UI added later under the same
            // root draws over it.
            _viewObj.SetAsFirstSibling();
            UIHelper.addListener(_buyBtn, buyBtnOnClick);
            UIHelper.addListener(_againBtn, againBtnOnClick);
            _price = _viewObj.Find("BG/BuyBtn/Icon/Text").GetComponent<Text>();
            _lotteryBtn = _viewObj.Find("BG/RawImage/lotteryBtn").GetComponent<Button>();
            _openAm = _viewObj.Find("BG/Box/BoxShow/BoxPos/Effect_Item_Chest/Mod_Effect_Chest").GetComponent<Animation>();
            _box = _viewObj.Find("BG/Box").gameObject;
            _priceIcon = _viewObj.Find("BG/BuyBtn/Icon").GetComponent<Image>();
            // Runs before the particle and camera lookups because it only needs the buy button,
            // price and reminder, which are already found by this point.
            checkBuy();
            _particle2 = _viewObj.Find("BG/Box/BoxShow/BoxPos/Effect_Item_Chest/ParticleSystem2").gameObject;

            _particle6 = _viewObj.Find("BG/Box/BoxShow/BoxPos/Effect_Item_Chest/ParticleSystem6").gameObject;
            _particle7 = _viewObj.Find("BG/Box/BoxShow/BoxPos/Effect_Item_Chest/Mod_Effect_Chest/Bone007/Object017/ParticleSystem7").gameObject;
            _particle8 = _viewObj.Find("BG/Box/BoxShow/BoxPos/Effect_Item_Chest/ParticleSystem8").gameObject;
            _particle9 = _viewObj.Find("BG/Box/BoxShow/BoxPos/Effect_Item_Chest/ParticleSystem9").gameObject;
            _boxImage = _viewObj.Find("BG/RawImage").GetComponent<RawImage>();
            _camera = _viewObj.Find("BG/Box/BoxShow/Camera").GetComponent<Camera>();

            // The 512x512 texture has a 16-bit depth buffer so the 3D chest sorts correctly; the
            // RawImage then shows the camera output inside the UI.
            RenderTexture tmpRenderTexture = new RenderTexture(512, 512, 0)
            {
                antiAliasing = QualitySettings.antiAliasing,
                format = RenderTextureFormat.ARGB32,
                depth = 16,
                wrapMode = TextureWrapMode.Clamp,
                filterMode = FilterMode.Bilinear
            };
            _camera.targetTexture = tmpRenderTexture;
            //连接到UI上
            _boxImage.texture = tmpRenderTexture;
            _reward = _viewObj.Find("BG/Box/BoxShow/BoxPos/Reward/reward").GetComponent<SpriteRenderer>();
            //鼠标OnMouseDown事件
            UIHelper.bindEvent(_lotteryBtn, UnityEngine.EventSystems.EventTriggerType.PointerDown, lotteryBtnOnClick);
            //获取动画播放完的回调接口
            _lotteryAmInterface = _viewObj.Find("BG/Box/BoxShow/BoxPos/Effect_Item_Chest/Mod_Effect_Chest").GetComponent<ILotteryBoxAm>();
            //添加动画播放完后的点击事件
            _lotteryAmInterface.setDelete(setAmCallBack);
            //添加动画播放完后的点击事件
            _lotteryAmInterface.setAwardDelete(awardAmCallBack);
            // With no scrolls, the swipe handle starts hidden; buyBtnOnClick shows it again after
            // a purchase.
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL] == 0)
            {
                _lotteryBtn.gameObject.SetActive(false);
            }
            _boxCamera = _viewObj.Find("BG/Box/BoxShow/Camera").GetComponent<Camera>();
            Singleton<QualityManager>.Instance.screenAdapterForCamera(_boxCamera);
        }

        /// <summary>
        /// Asks the business layer to build the pool only when the draw index is 0, then points
        /// _lotteryPool at the entity's list so both refer to the same list object.
        /// </summary>
        public void initData()
        {
            if (Singleton<BusinessManager>.Instance._modBiz.getModByLottery() == 0 && _lotteryPool.Count == 0)
            {
                Singleton<BusinessManager>.Instance._modBiz.lotteryPool();
            }

            _lotteryPool = Singleton<EntityManager>.Instance._modEntity._lotteryData;
        }
        /// <summary>
        /// Lays the items out in three columns: x = 148 + (i % 3) * 112 and y = 122 - (i / 3) *
        /// 102, so i = 4 sits at (260, 20). The dictionary keys are read as shorts 0 to Count-1,
        /// and a missing key throws KeyNotFoundException. Mods already owned start grayed.
        /// </summary>
        public void initLotteryItem()
        {
            Dictionary<short, ModData> allModData = Singleton<BusinessManager>.Instance._modBiz.getAllModData();
            for (int i = 0; i < allModData.Count; i++)
            {
                Vector3 pos = new Vector3();
                pos.x = 148 + i % 3 * 112;
                pos.y = 122 - i / 3 * 102;
                pos.z = 0;

                LotteryItem modItem = new LotteryItem(allModData[(short)i], pos, _rewardPool);
                _lotteryItemDic[allModData[(short)i]] = modItem;

                if (Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod(allModData[(short)i]._modType, allModData[(short)i]._modID))
                {
                    modItem.setGray();
                }
            }
        }


        public void setLotteryTime()
        {
            // The count shown is the player's current EXTRACT_SCROLL value.
            _surplusLotteryTime.text = "x" + Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL];
        }

        public void setModTime()
        {
            // The text shows 12 minus the number of mods owned, so owning 5 shows x7.
            _surplusMod.text = "未获得改装件" + "x" + (12 - Singleton<BusinessManager>.Instance._modBiz.getModCount());
        }

        /// <summary>
        /// lotteryMod decides whether the purchase at _lotteryCost goes through. On success the
        /// player gains one scroll, it is saved, the resource bar is notified, and checkBuy
        /// reprices the next scroll. On failure the store view is requested and common text 40 is
        /// shown as a tip.
        /// </summary>
        public void buyBtnOnClick()
        {
            if (Singleton<BusinessManager>.Instance._modBiz.lotteryMod(_lotteryCost))
            {
                Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL] += 1;
                Singleton<DaoManager>.Instance._userDao.saveProp();
                var ve = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102
                    );
                Singleton<EventCenter>.Instance.send(ve);
                checkBuy();
                _lotteryBtn.gameObject.SetActive(true);
            }
            else /**<< 魔力币不足 */
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[40]);
            }
        }

        /// <summary>
        /// Resets the box after a draw. It shows either the buy button or the reminder, and hides
        /// the swipe handle once the draw index reaches 12. It switches off all particles, replays
        /// and stops the chest animation through waitForFixedUpdate, and hides the reward sprite.
        /// </summary>
        public void againBtnOnClick()
        {
            _againBtn.gameObject.SetActive(false);
            if (checkBuyBox())
            {
                _buyBtn.gameObject.SetActive(false);
                _reminder.gameObject.SetActive(true);
            }
            else
            {
                _buyBtn.gameObject.SetActive(true);
                _reminder.gameObject.SetActive(false);
            }

            if (Singleton<BusinessManager>.Instance._modBiz.getModByLottery() == 12)
            {
                _openAm.enabled = false;
                _lotteryBtn.gameObject.SetActive(false);
            }
            else
            {
                _lotteryBtn.gameObject.SetActive(true);
            }
            setAmCallBackGameObj(false);
            openBoxAm(false);
            CoroutineTool.startCoroutine(waitForFixedUpdate());
            _reward.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sums draws made and scrolls held. At 12 nothing more can be bought. Otherwise that sum
        /// is the key into the price table, so 3 draws plus 1 held scroll reads the price at key 4.
        /// A price of 0 shows the free label without the currency icon, with the text moved to
        /// suit.
        /// </summary>
        public void checkBuy()
        {
            int modLotteryIndex = Singleton<BusinessManager>.Instance._modBiz.getModByLottery();
            int surplusLotteryFree = Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL];
            if (modLotteryIndex + surplusLotteryFree == 12)
            {
                _buyBtn.gameObject.SetActive(false);
                _reminder.gameObject.SetActive(true);
            }
            else
            {
                _lotteryCost = Singleton<DaoManager>.Instance._lotteryDao._lotteryDataDir[(short)(modLotteryIndex + surplusLotteryFree)];
                if (_lotteryCost == 0)
                {
                    _price.gameObject.transform.localPosition = new Vector3(107, 0, 0);
                    _price.text = "免费";
                    _priceIcon.enabled = false;
                }
                else
                {
                    _price.text = "x" + _lotteryCost;
                    _price.gameObject.transform.localPosition = new Vector3(119, 0, 0);
                    _priceIcon.enabled = true;
                }
            }
            _againBtn.gameObject.SetActive(false);
            setLotteryTime();
        }

        /// <summary>
        /// Uses the same 12-total test as checkBuy, without touching the UI.
        /// </summary>
        public bool checkBuyBox()
        {
            int modLotteryIndex = Singleton<BusinessManager>.Instance._modBiz.getModByLottery();
            int surplusLotteryFree = Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL];
            if (modLotteryIndex + surplusLotteryFree == 12)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The draw index from getModByLottery picks the pool entry, and an index at or past the
        /// pool's Count throws ArgumentOutOfRangeException. It creates the owned list for that type
        /// if it is null and records the mod before saving and checking achievements. It then
        /// spends one scroll and refreshes both counters. Finally it sends the mod to the garage
        /// view in the event bundle.
        /// </summary>
        public void lotteryfuc()
        {
            //抽取奖励商品的索引
            int modLotteryIndex = Singleton<BusinessManager>.Instance._modBiz.getModByLottery();

            //抽取的商品数据
            _lotteryData = _lotteryPool[modLotteryIndex];

            //初始化当前类型的列表
            if (Singleton<EntityManager>.Instance._modEntity._ownMod[_lotteryData._modType] == null)
            {
                Singleton<EntityManager>.Instance._modEntity._ownMod[_lotteryData._modType] = new List<short>();
            }

            //保存抽到的商品数据
            Singleton<EntityManager>.Instance._modEntity._ownMod[_lotteryData._modType].Add(_lotteryData._modID);

            //写入存储
            Singleton<DaoManager>.Instance._modDao.saveData();
            Singleton<BusinessManager>.Instance._achievementBiz.checkAll();;

            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL] -= 1;
            Singleton<DaoManager>.Instance._userDao.saveProp();
            setLotteryTime();
            setModTime();
            var ve = new ViewEvent(ViewConstant.ViewId.GARAGE, 10201
                );
            ve._bundleData.PutObject(_lotteryData);
            Singleton<EventCenter>.Instance.send(ve);

            //显示再来一次相关按钮
            _againBtn.gameObject.SetActive(true);
            _buyBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// In the editor it reads mouse button 0; on a device it reads the first touch. Releasing
        /// before a swipe disarms the gesture and shows the handle again.
        /// </summary>
        public override void onUpdate()
        {
            base.onUpdate();
            if (_isOpen == true)
            {
                if (Application.isEditor == true)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        _isTouch = true;
                        _pos = Input.mousePosition;
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        _lotteryBtn.gameObject.SetActive(true);
                        _isTouch = false;
                        _isOpen = false;
                    }
                }
                if (Application.isEditor == false && Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        _pos = (Vector3)Input.GetTouch(0).position;
                        _isTouch = true;
                    }
                    if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                    {
                        _isOpen = false;
                        _isTouch = false;
                        _lotteryBtn.gameObject.SetActive(true);
                    }
                }
                if (_isTouch == true)
                {
                    Vector3 pos = new Vector3(0, 0, 0);
                    if (Application.isEditor == true)
                    {
                        pos = Input.mousePosition;
                    }
                    else if (Input.touchCount > 0)
                    {
                        pos = (Vector3)Input.GetTouch(0).position;
                    }
                    // Unity screen y grows upward, so this fires on an upward drag of more than 10
                    // pixels: a press at y 300 opens at 311 but not at 310.
                    if (pos.y - _pos.y > 10)
                    {
                        _openAm.Play("Take 001");
                        _isOpening = true;
                        _isOpen = false;
                        lotteryfuc();
                        _buyBtn.gameObject.SetActive(false);
                        _reminder.gameObject.SetActive(false);
                        _againBtn.gameObject.SetActive(true);
                        _lotteryBtn.gameObject.SetActive(false);
                        // Disabling the Button component blocks clicks on the again button until
                        // the open clip reaches 90 percent.
                        _againBtn.enabled = false;
                        openBoxAm(true);
                    }
                }
            }
            // At 90 percent of the open clip, the grid entry matching the drawn mod's ID and type
            // is grayed and the again button is enabled again. Keys are matched by field values,
            // not by reference.
            if (_isOpening == true && _openAm["Take 001"].normalizedTime >= 0.9)
            {
                _isOpening = false;
                foreach (ModData each in _lotteryItemDic.Keys)
                {
                    if (each._modID == _lotteryData._modID && each._modType == _lotteryData._modType)
                    {
                        _lotteryItemDic[each].setGray();
                        break;
                    }
                }
                _againBtn.enabled = true;
            }
        }

        /// <summary>
        /// Plays the default clip and stops it after one fixed update, so the chest returns to its
        /// first pose.
        /// </summary>
        public IEnumerator waitForFixedUpdate()
        {
            _openAm.Play();
            yield return new WaitForFixedUpdate();
            _openAm.Stop();
        }

        /// <summary>
        /// After the base close, the garage view is sent event 10206.
        /// </summary>
        public override void close()
        {
            base.close();

            var ve = new ViewEvent(ViewConstant.ViewId.GARAGE, 10206
                );
            Singleton<EventCenter>.Instance.send(ve);
        }

        /// <summary>
        /// Handles 10207 by closing the view, and 10208 and 10209 by hiding or showing the 3D box.
        /// </summary>
        public override void onReceive(ViewEvent e)
        {
            base.onReceive(e);
            switch (e._eventType)
            {
                //关闭当前抽奖界面。
                case 10207:
                    {
                        close();
                    }
                    break;
                //隐藏抽奖盒子
                case 10208:
                    {
                        showBox(false);
                    }
                    break;
                //展示抽奖盒子
                case 10209:
                    showBox(true);
                    break;
            }
        }

        /// <summary>
        /// Arms the swipe only when the player holds at least one scroll; otherwise the press does
        /// nothing.
        /// </summary>
        public void lotteryBtnOnClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL] > 0)
            {
                _isOpen = true;
            }
        }

        public void showBox(bool isShow)
        {
            _box.SetActive(isShow);
        }

        /// <summary>
        /// Registered through setDelete on the chest's animation interface, which calls it to
        /// switch on particle systems 7 and 6.
        /// </summary>
        public void setAmCallBack()
        {
            _particle7.SetActive(true);
            _particle6.SetActive(true);
        }

        /// <summary>
        /// Registered through setAwardDelete. It loads the icon named by _lotteryData plus ".png"
        /// from the mod atlas, so lotteryfuc must have run first.
        /// </summary>
        public void awardAmCallBack()
        {
            _reward.gameObject.SetActive(true);
            _reward.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/Mod/ModAtlas", _lotteryData._iconName + ".png");
        }

        /// <summary>
        /// Switches particle systems 7 and 6, the pair that setAmCallBack turns on.
        /// </summary>
        public void setAmCallBackGameObj(bool isShow)
        {
            _particle7.SetActive(isShow);
            _particle6.SetActive(isShow);
        }

        /// <summary>
        /// Switches particle systems 2, 8 and 9 together; a swipe turns them on and againBtnOnClick
        /// turns them off.
        /// </summary>
        public void openBoxAm(bool isShow)
        {
            _particle2.SetActive(isShow);
            _particle8.SetActive(isShow);
            _particle9.SetActive(isShow);
        }
    }
}
