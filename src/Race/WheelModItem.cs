/*
 * Drives one entry in the wheel list of the garage. It follows the same flow as the shell entries:
 * SetInfor picks a state and loads the wheel picture, a click previews the wheel through the
 * garage's preview ids, use commits and saves it, and buy purchases and then commits. Wheels
 * differ in two ways. While the player holds wheel scrolls, the price shows a scroll and the
 * purchase spends one. Previewing or fitting a wheel also recomputes the modification view's PR
 * bonus and added values.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Race
{
    public class WheelModItem : ScrollViewItem<WheelModModel, ModData, WheelModItem>
    {
        private Button _wheelBtn;			//车轮按钮
        private Button _useBtn;				//使用的按钮
        private Button _buyBtn;				//购买按钮
        private Text _price;					//价格文本
        private RectTransform _select;					//选择交互
        private RectTransform _lock;					//锁交互
        private RectTransform _index;                  //标记
        /// <summary>
        /// Picture of the wheel, loaded in SetInfor from the mod atlas.
        /// </summary>
        private Image _wheelIcon;
        private GameObject _valueBg;
        /// <summary>
        /// Currency icon next to the price; checkUseProp sets its sprite and position.
        /// </summary>
        private Image _icon;

        public WheelModItem(WheelModModel wheelModModel, ScrollViewBase<WheelModModel, ModData, WheelModItem> ScrollViewBase)
            : base(wheelModModel, ScrollViewBase, "UI/Prefab/MainScene/Garage/WheelItem")
        {
            initView();
        }

        //初始化View
        public void initView()
        {
            _wheelBtn = obj.GetComponent<Button>();
            _useBtn = obj.transform.Find("UseBtn").GetComponent<Button>();
            _buyBtn = obj.transform.Find("BuyBtn").GetComponent<Button>();
            // Icon and price text sit under ValueBg, so hiding ValueBg hides both.
            _icon = obj.transform.Find("ValueBg/icon").GetComponent<Image>();
            _price = obj.transform.Find("ValueBg/icon/value").GetComponent<Text>();
            _select = obj.transform.Find("select").GetComponent<RectTransform>();
            _index = obj.transform.Find("index").GetComponent<RectTransform>();
            _lock = obj.transform.Find("lock").GetComponent<RectTransform>();

            _wheelBtn.onClick.AddListener(wheelBtnOnClick);
            _useBtn.onClick.AddListener(useBtnOnClick);
            _buyBtn.onClick.AddListener(buyBtnOnClick);

            _wheelIcon = this.obj.transform.Find("Wheel").GetComponent<Image>();
            _valueBg = obj.transform.Find("ValueBg").gameObject;
        }

        //设置信息
        protected override void SetInfor()
        {
            base.SetInfor();
            // State is set before the sprite, so the price layout for unowned wheels runs first.
            // The sprite name adds .png to _iconName, so an icon name X loads X.png.
            setState();
            _wheelIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/Mod/ModAtlas", currentInfor._iconName + ".png");
        }

        public void setState()
        {
            // Owned and fitted gives the used state and makes this the used and selected entry;
            // owned but not fitted clears every marker; not owned shows the lock and prepares the
            // price.
            if (Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod(ModConstant.ModType.WHEEL, currentInfor._modID))
            {
                if (currentView._modModView._garageView._currentCar._modIds._carWheel == currentInfor._modID)
                {
                    setUseState();
                    currentView.setUseItem(this);
                    currentView.setIndexItem(this);
                }
                else
                {
                    setUnUseState();
                }
            }
            else
            {
                setBuyState();
            }
        }

        public void checkUseProp()
        {
            // While any wheel scrolls are held, the price shows the scroll icon and x1. Otherwise
            // it shows the icon of the prop type given by _priceType and the full price, so 300
            // reads x300. Both dictionary lookups need their keys to be present.
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.WHEEL_SCROLL] != 0)
            {
                _icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite(
                    "UI/Texture/Icon/Icon", 
                    Singleton<DaoManager>.Instance._propDao._propMap[UserConstant.PropType.WHEEL_SCROLL]._icon
                );
                _price.text = "x1";
            }
            else
            {
                _icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[(UserConstant.PropType)currentInfor._priceType]._icon);
                _price.text = "x" + currentInfor._price.ToString();
            }

            // Shifts the icon left by half the width of the price text at font size 25 so the icon
            // and text sit centred together. The width is measured from the text as it is
            // displayed.
            _icon.gameObject.transform.localPosition = new Vector3(-UIHelper.getTextWidth(_price.text, 25, _price.font) / 2f, 0, 0);
        }
        public void useBtnOnClick()
        {
            // Commits the wheel to the current car: race and garage prefabs first, then the fitted
            // and preview ids, so preview and fitted state agree.
            currentView._modModView._garageView._currentCar._carModInfo._carWheel = currentInfor._gamePrefab;
            currentView._modModView._garageView._currentCar._carModInfo._carWheelH = currentInfor._garagePrefab;

            currentView._modModView._garageView._currentCar._modIds._carWheel = currentInfor._modID;
            currentView._modModView._garageView._modIdTemp._carWheel = currentInfor._modID;

            short id = currentView._modModView._garageView._currentCar._carID;
            // The scene car is rebuilt from the preview ids, which also carry any shell being
            // previewed.
            currentView._modModView._garageView.changeMainSceneCar(Singleton<BusinessManager>.Instance._modBiz.getCarModInfoByIds(currentView._modModView._garageView._modIdTemp, id),id);

            // The last-used car record is updated and saved only when the current car is that car.
            if (currentView._modModView._garageView.isLastCar())
            {
                Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carWheel = currentInfor._modID;
                Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carWheel = currentInfor._gamePrefab;
                Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carWheelH = currentInfor._garagePrefab;
                Singleton<DaoManager>.Instance._mountDao.saveLastCar();
            }
            // On every use the owned-car map entry for this car is updated and saved.
            Singleton<EntityManager>.Instance._mountEntity._carOwnDic[currentView._modModView._garageView._currentCar._carID]._carWheel = currentInfor._modID;
            Singleton<DaoManager>.Instance._mountDao.saveOwnCars();

            currentView.setUseItem(this);
            currentView.setIndexItem(this);

            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _valueBg.gameObject.SetActive(false);

            // Once fitted, the PR bonus and added-value displays are recomputed.
            currentView._modModView.updatePRAdd();
            currentView._modModView.updateAddValue();
        }

        public void buyBtnOnClick()
        {
            bool buyFlag = false;
            // Chooses payment the same way checkUseProp chooses the price: any scroll held at
            // click time means a scroll purchase instead of buyMod.
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.WHEEL_SCROLL] != 0)
            {
                buyFlag = Singleton<BusinessManager>.Instance._modBiz.buyWheelModByScroll(currentInfor._modID);
            }
            else
            {
                buyFlag = Singleton<BusinessManager>.Instance._modBiz.buyMod(ModConstant.ModType.WHEEL, currentInfor._modID);
            }

            if (buyFlag)
            {
                // Written before useBtnOnClick, which writes the same entry again and saves it.
                Singleton<EntityManager>.Instance._mountEntity._carOwnDic[currentView._modModView._garageView._currentCar._carID]._carWheel = currentInfor._modID;

                useBtnOnClick();
                setUseState();
                currentView.setUseItem(this);
                currentView.setIndexItem(this);

                // Event 10102 goes to the resource bar after a successful purchase; on failure the
                // store view opens.
                ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
                Singleton<EventCenter>.Instance.send(viewEvent);
            }
            else
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
            }
        }

        public void wheelBtnOnClick()
        {
            // Only a wheel that differs from the current preview starts a new preview; clicking it
            // again goes straight to the fitted check below.
            if (currentView._modModView._garageView._modIdTemp._carWheel != currentInfor._modID)
            {
                currentView._modModView._garageView._modIdTemp._carWheel = currentInfor._modID;
                short id = currentView._modModView._garageView._currentCar._carID;
                currentView._modModView._garageView.changeMainSceneCar(Singleton<BusinessManager>.Instance._modBiz.getCarModInfoByIds(currentView._modModView._garageView._modIdTemp, id), id);

                // setIndexItem hides the buttons and price through setSelectState, so the button
                // choice below must come after it.
                currentView.setIndexItem(this);
                if (Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod(ModConstant.ModType.WHEEL, currentInfor._modID))
                {
                    _useBtn.gameObject.SetActive(true);
                    _buyBtn.gameObject.SetActive(false);
                    _valueBg.gameObject.SetActive(false);
                }
                else
                {
                    _useBtn.gameObject.SetActive(false);
                    _buyBtn.gameObject.SetActive(true);
                    _valueBg.gameObject.SetActive(true);
                }

                // The previewed wheel is reflected in the PR and added values before it is bought
                // or fitted.
                currentView._modModView.updatePRAdd();
                currentView._modModView.updateAddValue();
            }
            // A wheel that is already fitted never shows the use button.
            if (currentView._modModView._garageView._currentCar._modIds._carWheel == currentInfor._modID)
            {
                _useBtn.gameObject.SetActive(false);
            }
        }
        public void setUseState()
        {
            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _index.gameObject.SetActive(true);
            _lock.gameObject.SetActive(false);
            _select.gameObject.SetActive(true);
            _valueBg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Lock shown and price prepared through checkUseProp, while ValueBg stays hidden until the
        /// entry is clicked.
        /// </summary>
        public void setBuyState()
        {
            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _index.gameObject.SetActive(false);
            _lock.gameObject.SetActive(true);
            _select.gameObject.SetActive(false);
            _valueBg.gameObject.SetActive(false);
            checkUseProp();
        }

        public void setUnUseState()
        {
            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _index.gameObject.SetActive(false);
            _lock.gameObject.SetActive(false);
            _select.gameObject.SetActive(false);
            _valueBg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Selection changes leave the lock and index marker untouched.
        /// </summary>
        public void setSelectState()
        {
            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _valueBg.gameObject.SetActive(false);
            _select.gameObject.SetActive(true);	
        }

        public void setUnSelectState()
        {
            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _select.gameObject.SetActive(false);
            _valueBg.gameObject.SetActive(false);
        }
    }
}
