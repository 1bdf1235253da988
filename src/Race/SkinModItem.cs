/*
 * Drives one entry in the car shell (skin) list of the garage. SetInfor paints a two-colour
 * material and picks a state from ownership and the current car's fitted shell. Clicking the entry
 * previews the shell on the scene car through the garage's preview ids. The use button commits it
 * to the current car, the last-used car and the owned-car map and saves them. The buy button buys
 * and then commits, or opens the store on failure. The model's setUseItem and setIndexItem keep a
 * single used and a single selected entry across the list.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Race
{
	public class SkinModItem:ScrollViewItem<SkinModModel, ModData, SkinModItem>
	{
		private Image _colorImg;							//颜色图片
		private Button _skinBtn;			//蒙皮按钮
		private Button _useBtn;				//使用的按钮
		private Button _buyBtn;				//购买按钮
		private Text _price;					//价格文本
		private RectTransform _select;					//选择交互
		private RectTransform _lock;					//锁交互
		private RectTransform _index;                   //标记
        /// <summary>
        /// Holds the price text; shown only while an unowned shell is being previewed.
        /// </summary>
        private GameObject _valueBg;

		public SkinModItem(SkinModModel skinModModel, ScrollViewBase<SkinModModel, ModData, SkinModItem> ScrollViewBase):base (skinModModel, ScrollViewBase, "UI/Prefab/MainScene/Garage/SkinItem")
		{
			// Child lookups run right after the base constructor, which is given the SkinItem
			// prefab path.
			initView();
		}

		//初始化View
		public void initView()
		{
			// The root object carries both the colour image and the click button.
			_colorImg = obj.GetComponent<Image>();
			_skinBtn = obj.GetComponent<Button>();
			_useBtn = obj.transform.Find("UseBtn").GetComponent<Button>();
			_buyBtn = obj.transform.Find("BuyBtn").GetComponent<Button>();
            _price = obj.transform.Find("ValueBg/value").GetComponent<Text>();
            _select = obj.transform.Find("select").GetComponent<RectTransform>();
            _index = obj.transform.Find("index").GetComponent<RectTransform>();
            _lock = obj.transform.Find("lock").GetComponent<RectTransform>();
            _valueBg = obj.transform.Find("ValueBg").gameObject;

			_skinBtn.onClick.AddListener(skinBtnOnClick);
			_useBtn.onClick.AddListener(useBtnOnClick);
			_buyBtn.onClick.AddListener(buyBtnOnClick);
		}

		//设置信息
		protected override void SetInfor()
		{
			base.SetInfor();

            // The material is set before the state, and the state may register this item as the
            // model's used and selected entry.
            setView();
            setState();
 		}
        //设置颜色    用UGUI自己的shader 写入蒙皮颜色
        public void setView()
        {
            // A new material is created on each call, so one item's colours never change another
            // item's material.
            _colorImg.material = new Material(Resources.Load<Shader>("Shaders/UI/UGUI/UI_ColorMask2"));
            // _colorTwo holds two RGB triples in the 0–255 range: entries 0–2 give the left colour
            // and 3–5 the right. Each is divided by 255, so 255, 128, 0 becomes 1.0, 0.502, 0.0.
            // At least six entries are required.
            _colorImg.material.SetColor("_LeftColor",new Color(currentInfor._colorTwo[0]/255f,currentInfor._colorTwo[1]/255f,currentInfor._colorTwo[2]/255f));
            _colorImg.material.SetColor("_RightColor", new Color(currentInfor._colorTwo[3] / 255f, currentInfor._colorTwo[4] / 255f, currentInfor._colorTwo[5] / 255f));
        }
       
        public void setState()
        {
            // Three outcomes. Owned and fitted to the current car gives the used state and makes
            // this the used and selected entry. Owned but not fitted clears every marker. Not
            // owned shows the lock and fills in the price.
            if (Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod(ModConstant.ModType.SHELL,currentInfor._modID))
            {
                if(currentView._modModView._garageView._currentCar._modIds._carShell == currentInfor._modID)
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
        public void useBtnOnClick()
        {
            // Commits the shell to the current car: race and garage prefabs first, then the fitted
            // id and the preview id, so preview and fitted state agree.
            currentView._modModView._garageView._currentCar._carModInfo._carShell = currentInfor._gamePrefab;
            currentView._modModView._garageView._currentCar._carModInfo._carShellH = currentInfor._garagePrefab;
           
            currentView._modModView._garageView._currentCar._modIds._carShell = currentInfor._modID;
            currentView._modModView._garageView._modIdTemp._carShell = currentInfor._modID;

            short id = currentView._modModView._garageView._currentCar._carID;
            // The scene car is rebuilt from the preview ids, which also carry any wheel being
            // previewed.
            currentView._modModView._garageView.changeMainSceneCar(Singleton<BusinessManager>.Instance._modBiz.getCarModInfoByIds(currentView._modModView._garageView._modIdTemp, id),id);


            // The last-used car record is updated and saved only when the current car is that car.
            if (currentView._modModView._garageView.isLastCar())
            {
                Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carShell = currentInfor._modID;
                Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carShell = currentInfor._gamePrefab;
                Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carShellH = currentInfor._garagePrefab;
                Singleton<DaoManager>.Instance._mountDao.saveLastCar();
            }
            // On every use the owned-car map entry for this car is updated and saved.
            Singleton<EntityManager>.Instance._mountEntity._carOwnDic[currentView._modModView._garageView._currentCar._carID]._carShell = currentInfor._modID;
            Singleton<DaoManager>.Instance._mountDao.saveOwnCars();

            // The used marker moves first and resets the previous used entry; the selection
            // follows. The buttons and price are then hidden because the shell is now fitted.
            currentView.setUseItem(this);
            currentView.setIndexItem(this);

            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _valueBg.gameObject.SetActive(false);
        }
        public void buyBtnOnClick()
        {
            // buyMod reports whether the purchase succeeded; on failure the store view opens
            // instead.
            bool flag = Singleton<BusinessManager>.Instance._modBiz.buyMod(ModConstant.ModType.SHELL, currentInfor._modID);
            if (flag)
            {
                // Written before useBtnOnClick, which writes the same entry again and saves it.
                Singleton<EntityManager>.Instance._mountEntity._carOwnDic[currentView._modModView._garageView._currentCar._carID]._carShell = currentInfor._modID;

                useBtnOnClick();
                setUseState();
                currentView.setUseItem(this);
                currentView.setIndexItem(this);

                // Event 10102 goes to the resource bar after a successful purchase.
                ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
                Singleton<EventCenter>.Instance.send(viewEvent);
            }
            else
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
            }
         }

        public void skinBtnOnClick()
        {
            // Only a shell that differs from the current preview starts a new preview; clicking
            // the previewed shell again goes straight to the fitted check below.
            if (currentView._modModView._garageView._modIdTemp._carShell != currentInfor._modID)
            {
                currentView._modModView._garageView._modIdTemp._carShell = currentInfor._modID;
                short id = currentView._modModView._garageView._currentCar._carID;
                currentView._modModView._garageView.changeMainSceneCar(Singleton<BusinessManager>.Instance._modBiz.getCarModInfoByIds(currentView._modModView._garageView._modIdTemp, id), id);

                // setIndexItem hides the buttons and price through setSelectState, so the button
                // choice below must come after it.
                currentView.setIndexItem(this);
                if (Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod(ModConstant.ModType.SHELL, currentInfor._modID))
                {
                    _useBtn.gameObject.SetActive(true);
                    _valueBg.SetActive(false);
                    _buyBtn.gameObject.SetActive(false);
                }
                else
                {
                    _useBtn.gameObject.SetActive(false);
                    _buyBtn.gameObject.SetActive(true);
                    _valueBg.SetActive(true);
                }
            }
            // A shell that is already fitted never shows the use button, whether or not it was
            // just previewed.
            if (currentView._modModView._garageView._currentCar._modIds._carShell == currentInfor._modID)
            {
                _useBtn.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Selection frame and index marker are shown; lock, buttons and price are hidden.
        /// </summary>
        public void setUseState()
        {
            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _index.gameObject.SetActive(true);
            _lock.gameObject.SetActive(false);
            _select.gameObject.SetActive(true);
            _valueBg.SetActive(false);
         }
        /// <summary>
        /// Shows the lock and prepares the price text, so a price of 500 reads x500; the text stays
        /// hidden until the entry is clicked.
        /// </summary>
        public void setBuyState()
        {
            _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _index.gameObject.SetActive(false);
            _lock.gameObject.SetActive(true);
            _select.gameObject.SetActive(false);
            _valueBg.SetActive(false);
            _price.text = "x" + currentInfor._price.ToString();
        }
        public void setUnUseState()
        {
             _useBtn.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _index.gameObject.SetActive(false);
            _lock.gameObject.SetActive(false);
            _select.gameObject.SetActive(false);
            _valueBg.SetActive(false);
        }
        /// <summary>
        /// Unlike the used and unused states, selection changes leave the lock and index marker
        /// untouched.
        /// </summary>
        public void setSelectState()
        {
            _buyBtn.gameObject.SetActive(false);
            _valueBg.gameObject.SetActive(false);
            _useBtn.gameObject.SetActive(false);
            _select.gameObject.SetActive(true);
        }
        public void setUnSelectState()
        {
            _select.gameObject.SetActive(false);
            _buyBtn.gameObject.SetActive(false);
            _useBtn.gameObject.SetActive(false);
            _valueBg.gameObject.SetActive(false);
        }
	}
}
