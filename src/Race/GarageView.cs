/*
 * Runs the garage screen: it binds the garage prefab, wires its buttons and moves between a far
 * car-list state, a near close-up, a mod state and a debug state, with the current one kept in
 * _returnType. Browsing sets _selectCar, while _currentCar holds the owned car on show;
 * changeMainSceneCar rebuilds the 3D car in the shared main scene and picks which purchase buttons
 * appear. Buying, using and leaving write to the entity, DAO and event singletons and send
 * resource-bar events. Transitions play clips on a black overlay animator, and IBlackAm callbacks
 * plus polling in onUpdate finish them. init must run before any handler, because it assigns the
 * UI fields they use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class GarageView :FirstBaseView
    {
        /// <summary>
        /// The screen state that a return press leaves from; returnBtnOnClick branches on it, going
        /// near to main, mod and debug to near, and lottery back to mod.
        /// </summary>
        public enum ReturnType
        {
            main,
            near,
            car,
            mod,
            debug,
            lottery,
        }

        /// <summary>
        /// Callback signatures handed to the black overlay's IBlackAm component in initView, one
        /// each for the near-to-far fade, the fade into mod and the fade out of mod.
        /// </summary>
        public delegate void BlackAmHandler();

        public delegate void ModBlackAmHandler();

        public delegate void ModModOutBlackAmHandler();

        public GameObject _modNode;

        public IBlackAm _blackAmInterface;

        /// <summary>
        /// Snapshot of _currentCar's mod ids taken when the mod state opens; on return it is
        /// compared with the live ids to decide whether the scene car must be rebuilt.
        /// </summary>
        public CarModIds _modIdTemp;

        public ReturnType _returnType;

        /// <summary>
        /// changeMainSceneCar sets this to rank or singin for cars that cannot be bought, and
        /// carGetBtnOnClick reads it to choose which tip to show.
        /// </summary>
        public BuyType _buyType;

        public enum BuyType
        {
            unKonw,
            gold,
            rmb,
            all,
            rank,
            singin
        }

        public GameObject _car;

        MainScene _scene;

        /// <summary>
        /// The owned car the garage is showing; it starts as a cloneSelf of the last car and is
        /// replaced by a clone of _selectCar after a purchase.
        /// </summary>
        public CarInfo _currentCar;

        public CarItemList _carItemList;

        /// <summary>
        /// The car currently browsed in the list, which may not be owned; purchase, name sprite and
        /// use-state checks all read its _carID.
        /// </summary>
        public CarInfo _selectCar;

        public Button _modBtn;

        public Button _nearBtn;

        public Button _leftBtn;

        public Button _rightBtn;

        public GameObject _rightObj;

        public Button _debugBtn;

        public Animator _blackAm;

        public Image _black;
        /// <summary>
        /// True only while the near-to-far fade runs; returnBtnOnClick sets it and blackAmCallBack
        /// clears it.
        /// </summary>
        public bool _isBlack;
        /// <summary>
        /// True while any overlay clip plays; onUpdate clears it when the clip ends, and onReceive
        /// ignores return events while it is set.
        /// </summary>
        public bool _isBlackAmPlay;


        public Button _useBtn;

        public Text _useBtnText;

        public GameObject _carInfoNode;

        public GameObject _carListNode;

        public GameObject _carBuySendReward;

        public RectTransform _carBuyBtnIcon;

        public CarInfoModel _carInfoModel;

        public DebugView _debugView;


        /// <summary>
        /// 购买按钮
        /// </summary>
        public Button _buyBtn;

        /// <summary>
        /// Records that the buy panel was visible when the far state was left, so farBtnOnClick can
        /// show it again and nearBtnOnClick grays the mod and debug buttons.
        /// </summary>
        public bool _isBuy;

        public Button _buyRMBBtn;

        public Button _carGetBtn;

        public GameObject _buyNode;

        public GameObject _orObj;

        public Text _goldText;

        public Text _RMBText;

        public GameObject _reminderText;

        public Image _carName;
        public GameObject _carNameBg;

        /// <summary>
        /// Read from the bundle in init; the value "MANYPEOPLE" makes the resource bar enter its
        /// many-people layout instead of the default one.
        /// </summary>
        string _viewName;

        ModModelView _modModView;

        /// <summary>
        /// Waits one frame and then tells the resource bar to slide in, so the ENTER event sent in
        /// init reaches it first.
        /// </summary>
        IEnumerator resourceBarMoveIn()
        {
            yield return null;
            Singleton<EventCenter>.Instance.send(
                new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.ENING_IN)
                );

        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        override public void init() {
            // base.init runs first, so _bundleData is available when VIEWNAME is read below.
            base.init();
            _viewID = ViewConstant.ViewId.GARAGE;

            // Must come before initView, since every Find there searches children of the _viewObj
            // this creates.
            bindTarget("UI/Prefab/MainScene/Garage/GarageView", Singleton<ViewManager>.Instance._UIRoot2D);
            _viewName = _bundleData.GetString("VIEWNAME");

            // Casts the active scene; if it is not a MainScene the cast throws
            // InvalidCastException.
            _scene = (MainScene)Singleton<LogicSceneManager>.Instance._curScene;

            _car = _scene._mainSceneManager._car;
            _scene._mainSceneManager.updateLightAlphaList();

            // Both cars begin as clones of the last car, so right after opening the shown car and
            // the browsed car match.
            _currentCar = Singleton<EntityManager>.Instance._mountEntity.getLastCar().cloneSelf();
            _selectCar = _currentCar.cloneSelf();

            // Runs after _currentCar is set, because initView passes it to CarInfoModel.setInfo.
            initView();

            if (_viewName == "MANYPEOPLE")
            {
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.ENTER_MANY));
            }
            else
            {
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.ENTER_DEFAULT));
            }

            //延迟一帧执行
            CoroutineTool.startCoroutine(resourceBarMoveIn());
        }

        /// <summary>
        /// init view
        /// </summary>
        public void initView() {
            // Each path must exist in the prefab; Transform.Find returns null for a missing child
            // and the GetComponent call after it then throws NullReferenceException.
            _modBtn = _viewObj.transform.Find("ModBtn").GetComponent<Button>();
            _nearBtn = _viewObj.transform.Find("NearBtn").GetComponent<Button>();
            _leftBtn = _viewObj.transform.Find("LeftBtn").GetComponent<Button>();
            _rightBtn = _viewObj.transform.Find("Right").GetComponent<Button>();

            _buyBtn = _viewObj.transform.Find("BuyNode/BuyBtn").GetComponent<Button>();
            _buyRMBBtn = _viewObj.transform.Find("BuyNode/RMBBuyBtn").GetComponent<Button>();

            _debugBtn = _viewObj.transform.Find("DebugBtn").GetComponent<Button>();

            _useBtn = _viewObj.transform.Find("UseBtn").GetComponent<Button>();
            _useBtnText = _viewObj.transform.Find("UseBtn/Text").GetComponent<Text>();
            _goldText = _viewObj.transform.Find("BuyNode/BuyBtn/icon/Text").GetComponent<Text>();
            _RMBText = _viewObj.transform.Find("BuyNode/RMBBuyBtn/Text").GetComponent<Text>();

            _carGetBtn = _viewObj.transform.Find("BuyNode/CarGetBtn").GetComponent<Button>();


            UIHelper.addListener(_modBtn, modBtnOnClick);
            UIHelper.addListener(_nearBtn, nearBtnOnClick);
            _leftBtn.onClick.AddListener(leftBtnOnClick);
            _rightBtn.onClick.AddListener(rightBtnOnClick);

            UIHelper.addListener(_buyBtn, buyBtnOnClick);
            UIHelper.addListener(_buyRMBBtn, buyRMBBtnOnClick);
            UIHelper.addListener(_debugBtn, debugBtnOnClick);
            UIHelper.addListener(_carGetBtn, carGetBtnOnClick);
            UIHelper.addListener(_useBtn, useBtnOnClick);

            // The car shown at open is the last used one, so the use button starts disabled with
            // its in-use label.
            _useBtn.enabled = false;
            _useBtnText.text = "使用中";

            _rightObj = _viewObj.transform.Find("RightBtn").gameObject;

            _carInfoNode = _viewObj.transform.Find("CarInfoNode").gameObject;

            _carListNode = _viewObj.transform.Find("CarList").gameObject;

            _carBuySendReward = _viewObj.transform.Find("BuyNode/RMBBuyBtn/Image").gameObject;

            _carBuyBtnIcon = _viewObj.transform.Find("BuyNode/BuyBtn/icon").GetComponent<RectTransform>();

            _buyNode = _viewObj.transform.Find("BuyNode").gameObject;

            _orObj = _viewObj.transform.Find("BuyNode/Text").gameObject;

            _black = _viewObj.transform.Find("Black").GetComponent<Image>();
            _blackAm = _black.transform.GetComponent<Animator>();

            // Registers the three fade-end callbacks with the overlay component; the fades
            // themselves are started with _blackAm.Play in the click handlers.
            _blackAmInterface = _black.gameObject.transform.GetComponent<IBlackAm>();
            _blackAmInterface.setDelete(new BlackAmHandler(blackAmCallBack));
            _blackAmInterface.setDelete(new ModBlackAmHandler(modBlackCallBack));
            _blackAmInterface.setModOutDelete(new ModModOutBlackAmHandler(modOutBlackCallBack));

            _carNameBg = _viewObj.transform.Find("CarNameBg").gameObject;

            _carName = _viewObj.transform.Find("CarNameBg/carName").GetComponent<Image>();

            _reminderText = _viewObj.transform.Find("Reminder").gameObject;

            _modNode = _viewObj.transform.Find("ModNode").gameObject;

            // The info panel and the car list both receive this view; the info panel starts out
            // showing _currentCar.
            _carInfoModel = new CarInfoModel(this);
            _carInfoModel.setInfo(_currentCar);

            _carItemList = new CarItemList(this);
        }


        /// <summary>
        /// Disables the button at once, then saves only when compareCarInfo(last used car,
        /// _currentCar) returns true: it stores a clone as the last used car, persists last car and
        /// owned cars, copies its PR value into the user entity and saves it, and finally tells the
        /// resource bar to refresh.
        /// </summary>
        public void useBtnOnClick()
        {
            _useBtn.enabled = false;
            _useBtnText.text = "使用中";

            bool isChange = Singleton<BusinessManager>.Instance._mountBiz.compareCarInfo(Singleton<EntityManager>.Instance._mountEntity._lastUseCar, _currentCar);

            if (isChange)
            {
                Singleton<EntityManager>.Instance._mountEntity._lastUseCar = _currentCar.cloneSelf();
                Singleton<DaoManager>.Instance._mountDao.saveLastCar();
                Singleton<DaoManager>.Instance._mountDao.saveOwnCars();
                Singleton<EntityManager>.Instance._userEntity._PRValue = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue();
                Singleton<DaoManager>.Instance._userDao.savePR();

                ViewEvent eventTemp = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.OnChange);

                Singleton<EventCenter>.Instance.send(eventTemp);
            }
        }

        /// <summary>
        /// Tries a purchase for the selected car. On success it makes that car current, hides the
        /// buy panel, marks it used through useBtnOnClick and opens the award view with one unit of
        /// the car's prop type (a dictionary such as {propType: 1}, with isMod false). On failure
        /// it opens the store and shows common tip 12.
        /// </summary>
        public void buyBtnOnClick()
        {
            bool bytSuccess = Singleton<BusinessManager>.Instance._mountBiz.buyCar(_selectCar._carID);
            if (bytSuccess)
            {
                _currentCar = _selectCar.cloneSelf();
                _buyNode.SetActive(false);
                useBtnOnClick();
                _useBtn.gameObject.SetActive(true);

                UserConstant.PropType propType = Singleton<BusinessManager>.Instance._payBiz.getPropTypeByCarId(_selectCar._carID);
                Dictionary<UserConstant.PropType, int> awardTemp = new Dictionary<UserConstant.PropType, int>();

                awardTemp.Add(propType, 1);
                Bundle _bundleData = new Bundle();
                _bundleData.PutObject(awardTemp);
                _bundleData.PutBoolean("isMod", false);

                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, _bundleData);

                ViewEvent eventTemp = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.OnChange);
                Singleton<EventCenter>.Instance.send(eventTemp);

                _carInfoModel.setInfo(_currentCar);

            }
            else
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[12]);
            }

        }

        /// <summary>
        /// Only starts the paid purchase; the result comes back as a BUY_SUCCESS event handled in
        /// onReceive.
        /// </summary>
        public void buyRMBBtnOnClick(){
            Singleton<BusinessManager>.Instance._mountBiz.buyCarOfRMB(_selectCar._carID);
        }

        /// <summary>
        /// Shows an auto-hiding tip (argument 3) for rank or singin cars; any other _buyType shows
        /// nothing.
        /// </summary>
        public void carGetBtnOnClick(){
            if(_buyType == BuyType.rank){
                Singleton<CommonViewManager>.Instance.createTipViewAutoHide(Singleton<DaoManager>.Instance._commonDao._commonDic[36], false, 3);
            }else if(_buyType == BuyType.singin){
                Singleton<CommonViewManager>.Instance.createTipViewAutoHide(Singleton<DaoManager>.Instance._commonDao._commonDic[37], false, 3);
            }

        }

        /// <summary>
        /// Replaces the scene car with a new one built from carModInfo and the prefab of entry id,
        /// then sets up the info panel and, for cars not owned, the purchase buttons.
        /// </summary>
        public void changeMainSceneCar(CarModInfo carModInfo, Int16 id)
        {
            // Unity's bool check on GameObject is false both for null and for an already destroyed
            // object, so a missing car is skipped.
            if (_car)
            {
                UnityEngine.GameObject.DestroyObject(_car);
            }

            _car = CarHelper.createCarForCarage(carModInfo, Singleton<DaoManager>.Instance._mountDao._playerls[id]._prefab);

            // The new car is stored on the scene manager too, so other scene code sees the same
            // object; the transform resets put it at the car node's origin with unit scale and no
            // rotation.
            _scene._mainSceneManager._car = _car;
            _car.transform.parent = _scene._mainSceneManager._carNode;
            _car.transform.localScale = Vector3.one;
            _car.transform.localPosition = Vector3.zero;
            _car.transform.localRotation = Quaternion.identity;
            _scene._mainSceneManager.updateLightAlphaList();

            //判断是不是拥有此车型
            bool isOwn = Singleton<BusinessManager>.Instance._mountBiz.isOwnOneCar(id);

            // Ownership is checked by id, but the not-owned branch reads the buy type of
            // _selectCar._carID.
            if (isOwn)
            {
                Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(_currentCar);
                _carInfoModel.setInfo(_currentCar);
            }
            else
            {
                Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(_selectCar);
                _carInfoModel.setInfoByMountData(id);
                // The first entry picks the layout, the second is the gold price and the third the
                // paid price. Example: [3, 5000, 30] shows both buttons with the "or" label, gold
                // at y -31 reading "5000" and the paid button at y -123 reading "￥30"; values 4
                // and 5 show only the get button.
                List<int> type = Singleton<BusinessManager>.Instance._mountBiz.getCarBuyType(_selectCar._carID);

                if(type[0] == 1){
                    _carGetBtn.gameObject.SetActive(false);
                    _orObj.SetActive(false);
                    _buyBtn.gameObject.SetActive(true);
                    _buyRMBBtn.gameObject.SetActive(false);
                    _buyBtn.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(-143,-123,0);
                    _goldText.text = type[1].ToString();
                    _carBuySendReward.SetActive(false);
                    // Measures the price text at size 30 with _RMBText's font and shifts the coin
                    // icon left by half of it: a width of 60 puts the icon at x -30.
                    var width = UIHelper.getTextWidth(type[1].ToString(), 30, _RMBText.font);
                    _carBuyBtnIcon.localPosition = new Vector3(width  / -2f, 0, 0);
                }else if(type[0] == 2){
                    _carGetBtn.gameObject.SetActive(false);
                    _orObj.SetActive(false);
                    _buyBtn.gameObject.SetActive(false);
                    _buyRMBBtn.gameObject.SetActive(true);
                    _buyRMBBtn.enabled = true;
                    _buyRMBBtn.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(-143, -123, 0);
                    _RMBText.text = "￥"+type[2].ToString();


                    // Only for BJD, the reward badge shows the gold and mod counts from that car's
                    // pay entry; SingleOrDefault throws if more than one entry matches, and the
                    // dictionary reads throw if either prop type is missing.
                    if (_selectCar._carID == ModConstant.CARID.BJD){//宝驾吊特殊
                        _carBuySendReward.SetActive(true);
                        var payInfo = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == Singleton<BusinessManager>.Instance._payBiz.getPIdByCarId(ModConstant.CARID.BJD))._propInfo;
                        var awardsDic = Singleton<BusinessManager>.Instance._userBiz.getPropMap(payInfo);
                        _carBuySendReward.transform.Find("icon1/Text").GetComponent<Text>().text = "x" + awardsDic[UserConstant.PropType.GOLD];
                        _carBuySendReward.transform.Find("icon2/Text").GetComponent<Text>().text = "x" + awardsDic[UserConstant.PropType.MOD];
                    }else{
                        _carBuySendReward.SetActive(false);
                    }
                }else if(type[0] == 3){
                    _carGetBtn.gameObject.SetActive(false);
                    _orObj.SetActive(true);
                    _buyBtn.gameObject.SetActive(true);
                    _buyRMBBtn.gameObject.SetActive(true);
                    _buyRMBBtn.enabled = true;
                    _buyBtn.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(-143, -31, 0);
                    _buyRMBBtn.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(-143, -123, 0);
                    _goldText.text = type[1].ToString();
                    _RMBText.text = "￥"+type[2].ToString();
                    _carBuySendReward.SetActive(false);
                    var width = UIHelper.getTextWidth(type[1].ToString(), 30, _RMBText.font);
                    _carBuyBtnIcon.localPosition = new Vector3(width / -2f, 0, 0);
                }else if(type[0] == 4){
                    _orObj.SetActive(false);
                    _buyBtn.gameObject.SetActive(false);
                    _buyRMBBtn.gameObject.SetActive(false);
                    _carBuySendReward.SetActive(false);
                    _carGetBtn.gameObject.SetActive(true);
                    // Remembered so carGetBtnOnClick can show the matching tip.
                    _buyType = BuyType.rank;
                }else if(type[0] == 5){
                    _orObj.SetActive(false);
                    _buyBtn.gameObject.SetActive(false);
                    _buyRMBBtn.gameObject.SetActive(false);
                    _carBuySendReward.SetActive(false);
                    _carGetBtn.gameObject.SetActive(true);
                    _buyType = BuyType.singin;
                }
            }
        }

        /// <summary>
        /// Applies one mod part from path to the existing scene car, using the prefab name of
        /// _currentCar; mod types without a case leave the car unchanged.
        /// </summary>
        public void changeMainSceneCarMod(ModConstant.ModType type, String path)
        {
            String carPrefabName = Singleton<DaoManager>.Instance._mountDao._playerls[_currentCar._carID]._prefab;
            switch (type){
                case ModConstant.ModType.EMPENNAGE:
                    CarHelper.setCarModForEmpennage(path, _car, carPrefabName);
                    break;
                case ModConstant.ModType.AIRPOART:
                    CarHelper.setCarModForAirPort(path, _car, carPrefabName);
                    break;
                case ModConstant.ModType.SPOILER:
                    CarHelper.setCarModForSpoiler(path, _car, carPrefabName);
                    break;
                case ModConstant.ModType.AIRMODEL:
                    CarHelper.setCarModForAirModel(path,_car, carPrefabName);
                    break;
            }
        }

        /// <summary>
        /// When refit is unlocked, starts the fade into mod, creates the mod view, hides the list
        /// and browse controls, snapshots the mod ids and stops main camera rotation; otherwise
        /// shows common tip 47. The resource bar is told to enter mod in both cases.
        /// </summary>
        public void modBtnOnClick()
        {
            var isOpen = Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.REFIT);
            if(isOpen)
            {
                _black.gameObject.SetActive(true);
                // Plays from normalized time 0 on layer 0 so the clip restarts even if it played
                // before; the mod node appears later, when the overlay calls modBlackCallBack.
                _blackAm.Play("Am_ModBlack", 0, 0);
                _isBlackAmPlay = true;

                _modModView = new ModModelView(this);


                _carNameBg.SetActive(false);
                _carInfoNode.SetActive(true);
                _carInfoModel.setPosition(new Vector3(117, 0, 0), new Vector3(48, -86, 0));
                _modBtn.gameObject.SetActive(false);
                _debugBtn.gameObject.SetActive(false);

                _carListNode.SetActive(false);
                _reminderText.SetActive(false);

                _leftBtn.gameObject.SetActive(false);
                _rightBtn.gameObject.SetActive(false);
                _rightObj.SetActive(false);

                _nearBtn.gameObject.SetActive(false);

                _returnType = ReturnType.mod;
                _modIdTemp = _currentCar._modIds.cloneSelf();

                _scene._mainSceneManager._cameraManager.setMainRotation(false);

                // Hides a visible buy panel and records that in _isBuy so farBtnOnClick can bring
                // it back.
                if (_buyNode.activeSelf)
                {
                    _isBuy = true;
                    _buyNode.SetActive(false);
                }
            }
            else
            {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[47]);
            }


            ViewEvent eventTemp = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.ENTER_MOD);
            Singleton<EventCenter>.Instance.send(eventTemp);
        }

        /// <summary>
        /// Called by the overlay component during the fade into mod: it shows the mod controls and
        /// moves the camera into the mod view.
        /// </summary>
        public void modBlackCallBack(){
            _modNode.SetActive(true);
            _scene._mainSceneManager._cameraManager.modViewIn();
        }

        /// <summary>
        /// The reverse of modBlackCallBack, used during the fade out of mod.
        /// </summary>
        public void modOutBlackCallBack(){
            _scene._mainSceneManager._cameraManager.modViewOut();
            _modNode.SetActive(false);
        }

        /// <summary>
        /// When debug is unlocked, freezes camera rotation and opens a DebugView that onUpdate then
        /// drives each frame; otherwise shows common tip 43. ENTER_MOD is sent to the resource bar
        /// either way.
        /// </summary>
        public void debugBtnOnClick()
        {
            if(Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.DEBUG))
            {
                setRotation(false);
                _debugView = new DebugView(this);
                _returnType = ReturnType.debug;
            }
            else
            {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[43]);
            }


            ViewEvent eventTemp = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.ENTER_MOD);
            Singleton<EventCenter>.Instance.send(eventTemp);
        }

        /// <summary>
        /// Steps back one screen state, chosen by _returnType; onReceive calls it for the
        /// MANYPEOPLE and MAIN events and passes their event type here.
        /// </summary>
        public void returnBtnOnClick(Int32 eventType)
        {
            if (_returnType == ReturnType.main)
            {
                // Leaving the garage opens the matching view; other event types open none but
                // still run the car restore below.
                if (eventType == ViewConstant.ViewEventUIRoot.MANYPEOPLE)
                {
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MANY_PEOPLE_RANK);
                }
                else if (eventType == ViewConstant.ViewEventUIRoot.MAIN)
                {
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MAIN);
                }

                // When compareCarInfo(_selectCar, last used car) returns true, the scene car is
                // rebuilt as the last used car, so the shared main scene does not keep showing a
                // car that was only browsed.
                bool isChange = Singleton<BusinessManager>.Instance._mountBiz.compareCarInfo(_selectCar, Singleton<EntityManager>.Instance._mountEntity._lastUseCar);

                if (isChange)
                {
                    changeMainSceneCar(Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo, Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID);
                }
            }
            else if (_returnType == ReturnType.mod)
            {
                _black.gameObject.SetActive(true);
                _blackAm.Play("Am_ModOutBlack", 0, 0);

                _isBlackAmPlay = true;

                // Destroys the mod view before the state changes, since onReceive's
                // ON_CHANGE_CLICK branch calls into _modModView.
                if (_modModView != null)
                {
                    _modModView.destory();
                    _modModView = null;
                }

                // The scene car is rebuilt only when the live mod ids differ from the snapshot
                // taken in modBtnOnClick.
                if (!Singleton<BusinessManager>.Instance._modBiz.modIdsIsqEqual(_currentCar._modIds, _modIdTemp))
                {
                    changeMainSceneCar(_currentCar._carModInfo, _currentCar._carID);
                }

                resetCameraRotationArea();
                _modBtn.gameObject.SetActive(true);
                _debugBtn.gameObject.SetActive(true);
                _returnType = ReturnType.near;
                _carInfoNode.SetActive(false);
                _carNameBg.SetActive(true);
                _carInfoModel.setAddActive(false);
                _carInfoModel.setAddPRShow(false);
            }
            else if (_returnType == ReturnType.near)
            {
                // The state flips to main at once, but the car list and browse buttons only
                // reappear when the overlay calls blackAmCallBack, which runs farBtnOnClick.
                _black.gameObject.SetActive(true);
                _blackAm.Play("Am_Black", 0, 0);
                _isBlack = true;
                _isBlackAmPlay = true;

                _carInfoModel.setPosition(new Vector3(215, 0, 0), new Vector3(0, 0, 0));
                _nearBtn.gameObject.SetActive(true);
                _debugBtn.gameObject.SetActive(true);
                _carNameBg.SetActive(false);
                _modBtn.gameObject.SetActive(false);
                _debugBtn.gameObject.SetActive(false);

                _returnType = ReturnType.main;
            }
            else if (_returnType == ReturnType.debug)
            {
                // Closes the debug view and clears the field so onUpdate stops forwarding to it,
                // then gives camera rotation back.
                _debugView.close();
                _debugView = null;
                _returnType = ReturnType.near;
                setRotation(true);
            }
            else if (_returnType == ReturnType.lottery)
            {
                // Returns to the mod state and tells the lottery view to close.
                _returnType = ReturnType.mod;
                ViewEvent eventTemp = new ViewEvent(ViewConstant.ViewId.LOTTERY, ViewConstant.ViewEventLottery.CLOSE);
                Singleton<EventCenter>.Instance.send(eventTemp);
            }
        }

        /// <summary>
        /// Restores the far car-list state. If a buy panel was hidden on the way in, it comes back
        /// and the use button stays hidden; otherwise the use button shows.
        /// </summary>
        public void farBtnOnClick()
        {
            _scene._mainSceneManager._cameraManager.cameraFromNearToFar();
            
            _returnType = ReturnType.main;
            _reminderText.SetActive(true);

            _carListNode.SetActive(true);
            _leftBtn.gameObject.SetActive(true);
            _rightBtn.gameObject.SetActive(true);

            _modBtn.gameObject.SetActive(false);
            _debugBtn.gameObject.SetActive(false);


            _rightObj.SetActive(true);
            if (_isBuy)
            {
                _buyNode.SetActive(true);
                _isBuy = false;
                _useBtn.gameObject.SetActive(false);
            }
            else
            {
                _useBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Moves to the close-up: hides the browse controls, stashes a visible buy panel in _isBuy,
        /// shows the selected car's name sprite and sets how the mod and debug buttons look and
        /// respond.
        /// </summary>
        public void nearBtnOnClick()
        {
            _modBtn.gameObject.SetActive(true);
            _debugBtn.gameObject.SetActive(true);
            _carListNode.SetActive(false);
            _reminderText.SetActive(false);
            _leftBtn.gameObject.SetActive(false);
            _rightBtn.gameObject.SetActive(false);
            _rightObj.SetActive(false);
            _carInfoNode.SetActive(false);

            _scene._mainSceneManager._cameraManager.cameraFromFarToNear();
            _scene._mainSceneManager._cameraManager._isMain = false;
            _returnType = ReturnType.near;

            _nearBtn.gameObject.SetActive(false);
            if (_buyNode.activeSelf)
            {
                _isBuy = true;
                _buyNode.SetActive(false);
            }

            _useBtn.gameObject.SetActive(false);

            _carNameBg.gameObject.SetActive(true);

            // The sprite name is the car's _carIcon plus ".png" in the garage atlas; SetNativeSize
            // then sizes the image to that sprite.
            _carName.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas", Singleton<DaoManager>.Instance._mountDao._playerls[_selectCar._carID]._carIcon + ".png");
            _carName.SetNativeSize();

            // A car still for sale cannot be modded or debugged, so both buttons are grayed and
            // disabled.
            if (_isBuy)
            {
                _modBtn.gameObject.transform.GetComponent<Image>().material = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                _modBtn.enabled = false;
                _debugBtn.gameObject.transform.GetComponent<Image>().material = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                _debugBtn.enabled = false;
            }
            else
            {
                _modBtn.gameObject.transform.GetComponent<Image>().material = null;
                _modBtn.enabled = true;
                _debugBtn.gameObject.transform.GetComponent<Image>().material = null;
                _debugBtn.enabled = true;

            }

            // Runs after the block above: a locked function gets the gray material but stays
            // enabled, so a click still reaches modBtnOnClick or debugBtnOnClick and shows the
            // locked tip.
            var refitValue = Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.REFIT);
            if(!refitValue)
            {
                _modBtn.gameObject.transform.GetComponent<Image>().material = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                _modBtn.enabled = true;
            }

            var debugValue = Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.DEBUG);
            if (!debugValue)
            {
                _debugBtn.gameObject.transform.GetComponent<Image>().material = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                _debugBtn.enabled = true;
            }

            ViewEvent eventTemp = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.ENTER_GARAGE);
            Singleton<EventCenter>.Instance.send(eventTemp);
        }

        public void leftBtnOnClick()
        {
            _carItemList.ToBefore();
        }

        public void rightBtnOnClick()
        {
            _carItemList.ToNext();
        }

        /// <summary>
        /// Advances the car list each frame, watches the overlay clip while one plays and forwards
        /// updates to an open DebugView.
        /// </summary>
        override public void onUpdate()
        {
            base.onUpdate();

            _carItemList.Update();

            if (_isBlackAmPlay)
            {
                AnimatorStateInfo info = _blackAm.GetCurrentAnimatorStateInfo(0);
                // normalizedTime passes 1.0 once the clip has played through; the end of Am_Black
                // also brings back the info panel and the near button.
                if (info.normalizedTime > 1.0f && info.IsName("Am_Black"))
                {
                    _isBlackAmPlay = false;

                    _carInfoNode.SetActive(true);

                    _black.gameObject.SetActive(false);
                    _nearBtn.gameObject.SetActive(true);
                }

                if (info.normalizedTime > 1.0f)
                {
                    // The mod fades only hide the overlay; their scene work is done in the mod
                    // callbacks.
                    if (info.IsName("Am_ModBlack") || info.IsName("Am_ModOutBlack"))
                    {
                        _isBlackAmPlay = false;

                        _black.gameObject.SetActive(false);
                    }
                }
            }

            if (_debugView != null)
            {
                _debugView.onUpdate();
            }

        }

        /// <summary>
        /// Called by the overlay component at the end of the near-to-far fade, after
        /// returnBtnOnClick has already set the state to main.
        /// </summary>
        public void blackAmCallBack()
        {
            farBtnOnClick();
            _isBlack = false;
        }

        override public void onLateUpdate()
        {
            base.onLateUpdate();
            _carItemList.LateUpdate();
        }

        /// <summary>
        /// Unsubscribes the list's MoveEnd handler after the base close.
        /// </summary>
        override public void close()
        {
            base.close();
            _carItemList.MoveEnd -= _carItemList.handleEvent;
        }

        override public void onReceive(ViewEvent e)
        {
            base.onReceive(e);

            if (e._eventType == ViewConstant.ViewEventUIRoot.MANYPEOPLE)
            {
                // Return events are ignored while an overlay clip or camera animation plays, so a
                // second press cannot start a transition in the middle of one.
                if ((_isBlackAmPlay) || (_scene._mainSceneManager._cameraManager._isPlayAm))
                {
                    return;
                }

                if (_returnType == ReturnType.main)
                {
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.ENTER_DEFAULT));
                }
                returnBtnOnClick(e._eventType);
            }
            else if (e._eventType == ViewConstant.ViewEventUIRoot.MAIN)
            {
                if ((_isBlackAmPlay) || (_scene._mainSceneManager._cameraManager._isPlayAm))
                {
                    return;
                }

                if (_returnType == ReturnType.main)
                {
                    // Leaving from the far state clears the car image pool, sends ENTER_RACE to
                    // the resource bar and schedules EXIT after a 0.2 delay.
                    Singleton<CarImagePool>.Instance.clear();
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.ENTER_RACE));
                    Singleton<EventCenter>.Instance.delaySend(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.EXIT), 0.2f);
                }

                returnBtnOnClick(e._eventType);
            }
            else if (e._eventType == ViewConstant.ViewEventModUp.ON_CHANGE_CLICK)
            {
                // Expects the bundle object to be ModData and _modModView to exist, which holds
                // only in the mod state.
                _modModView.UpdateView((ModData)e._bundleData.GetObject());
            }
            else if (e._eventType == ViewConstant.ViewEventModViewRight.UPDATE_PHYSICS.ENDDRAG)
            {
                // The end of a drag gives camera rotation back.
                setRotation(true);
            }
            else if (e._eventType == ViewConstant.ViewEventUIRoot.BUY_SUCCESS)
            {
                // Handles a completed paid purchase the same way buyBtnOnClick handles a gold one:
                // the selected car becomes current and is marked used.
                _currentCar = _selectCar.cloneSelf();
                _buyNode.SetActive(false);
                _useBtn.gameObject.SetActive(true);
                useBtnOnClick();

                // BJD shows every prop in its pay entry's reward map; any other car shows one unit
                // of its prop type.
                if (_currentCar._carID == ModConstant.CARID.BJD)
                {
                    var payInfo = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == PayConstant.ProductId.CAR_BJD)._propInfo;
                    var awardsDic = Singleton<BusinessManager>.Instance._userBiz.getPropMap(payInfo);
                    Bundle bundle = new Bundle();
                    bundle.PutObject(awardsDic);
                    bundle.PutBoolean("isMod", false);

                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
                }
                else
                {
                    Dictionary<UserConstant.PropType, int> awardTemp = new Dictionary<UserConstant.PropType, int>();
                    awardTemp.Add(Singleton<BusinessManager>.Instance._payBiz.getPropTypeByCarId(_currentCar._carID), 1);
                    Bundle _bundleData = new Bundle();
                    _bundleData.PutObject(awardTemp);
                    _bundleData.PutBoolean("isMod", false);

                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, _bundleData);
                }

                ViewEvent eventTemp = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEventResourceBar.OnChange);
                Singleton<EventCenter>.Instance.send(eventTemp);
                _carInfoModel.setInfo(_currentCar);

            }
        }

        /// <summary>
        /// These two set and clear the mask on the camera rotation component; the mod branch of
        /// returnBtnOnClick calls the reset.
        /// </summary>
        public void setCameraRotationArea()
        {
            _scene._mainSceneManager._cameraManager._cameraRotation.setMask();
        }

        public void resetCameraRotationArea()
        {
            _scene._mainSceneManager._cameraManager._cameraRotation.resetMask();
        }

        public void setRotation(bool isRotion)
        {
            _scene._mainSceneManager._cameraManager._isRotation = isRotion;
        }

        /// <summary>
        /// Compares only car ids with the last used car: the same id disables the button with the
        /// in-use label, and a different id enables it with the use label.
        /// </summary>
        public void setUseState()
        {
            if (_selectCar._carID == Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID)
            {
                _useBtn.enabled = false;
                _useBtnText.text = "使用中";
            }
            else
            {
                _useBtn.enabled = true;
                _useBtnText.text = "使用";
            }
        }

        //返回当前车是否是已使用的车
        public bool isLastCar()
        {
            // True when the browsed car's id equals the last used car's id, the same test
            // setUseState makes.
            if (Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID == _selectCar._carID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
