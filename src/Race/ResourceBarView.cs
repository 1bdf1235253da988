/*
 * Runs the top resource bar that stays over the other screens. It shows gold, the MOD asset, the
 * player's PR value, name, level, star photo and licence icon, and wires the settings, reward and
 * photo drop-downs that share its view object. init must run first: it binds the prefab, caches
 * its children and fills every label. After that, onReceive reacts to numeric events from the
 * EventCenter. It switches the bar between the main layout and the back-button layout, plays its
 * move animations and refreshes values. _bindViewId records which screen the bar sits over and
 * decides what the back button sends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Race
{

    public class ResourceBarView : PopUpBaseView
    {
        /// <summary>
        /// Animator state names: MoveIn is played on event 31714 and MoveOut on 31713, each
        /// restarted on layer 0 from normalized time 0.
        /// </summary>
        private const string _inAm = "MoveIn";

        private const string _outAm = "MoveOut";
        /// <summary>
        /// Same code as the 31714 case in onReceive, which reactivates the bar and plays MoveIn.
        /// </summary>
        public const int EVT_PARENTSHOW = 31714;
        /// <summary>
        /// These match the 31703 and 10102 cases in onReceive, but onReceive compares raw numbers,
        /// so changing a value here does not change the handling.
        /// </summary>
        public enum EventEnum { FIRST_ENTER = 31703, VALUE_CHANGE = 10102 }

        //views
        private SetDropDown _setDropDown;
        private RewardDropDown _rewardDropDown;
        private ChoosePhoto _choosePhoto;

        public Image _starPhoto;
        private Image _licenseGradeIcon;
        public Text _goldNum;
        public Text _assetNum;
        private Text _prValue;
        private Image _prIcon;
        private Text _playerName;
        private Text _playerLv;

        private Image _receiveTip;

        /// <summary>
        /// Screen the bar falls back to once the garage back-step count runs out; set only by
        /// events 31704 (GARAGE) and 31712 (MANY_PEOPLE_RANK).
        /// </summary>
        private ViewConstant.ViewId _lastViewId;

        /// <summary>
        /// Read from DaoManager when the view object is constructed, so the licence DAO must
        /// already be loaded; keyed by licence level.
        /// </summary>
        private Dictionary<byte, LicenseData> _licenseDic = Singleton<DaoManager>.Instance._licenseDao._licenseMap;

        /// <summary>
        /// Garage back-step counter: -1 means none pending. Events 31715, 31716 and 31717 set it to
        /// 100, 101 or 102, and each back press in the garage steps it down. For example, 102 takes
        /// three presses: 102 to 101, 101 to 100, then 100 restores _lastViewId and resets to -1.
        /// </summary>
        private int _viewIdOfChange;
        private Transform _mainTrans;
        private Transform _otherTrans;
        private Transform _monthCardEffect;
        private Transform _photoBg;

        private Button _backBtn;
        private Button _backBgBtn;

        /// <summary>
        /// Screen the bar is currently shown over; it picks the panel layout, the licence icon's
        /// visibility and the back button's action.
        /// </summary>
        private ViewConstant.ViewId _bindViewId;
        private Animator _resourceBarAm;

        public override void init()
        {

            _viewID = ViewConstant.ViewId.RESOURCE_BAR;
            // Must run before any Find below, since every lookup goes through _viewObj.
            bindTarget("UI/Prefab/MainScene/ResourceBarView/ResourceBar");

            //资源
            _goldNum = _viewObj.Find("ResourceBarView/GoldBg/num").GetComponent<Text>();
            _assetNum = _viewObj.Find("ResourceBarView/AssetBg/num").GetComponent<Text>();

            _prValue = _viewObj.Find("ResourceBarView/Pr/PRIcon/PrNum").GetComponent<Text>();
            _prIcon = _viewObj.Find("ResourceBarView/Pr/PRIcon").GetComponent<Image>();

            _playerName = _viewObj.Find("ResourceBarView/PlayerName").GetComponent<Text>();


            // With no licence the icon is never shown, so the name is shifted 28 units left into
            // its space; this happens only here, once.
            if (Singleton<EntityManager>.Instance._userEntity._licenseLevel == 0)
            {
                _playerName.rectTransform.localPosition = new Vector3(_playerName.rectTransform.localPosition.x - 28, _playerName.rectTransform.localPosition.y,
                    _playerName.rectTransform.localPosition.z);
            }
           
            _playerLv = _viewObj.Find("ResourceBarView/Bg/BgMain/InfoBG/LvBg/PlayerLv").GetComponent<Text>();

            //dropDown
            _setDropDown = new SetDropDown();
            _setDropDown._resourceBarView = this;

            _rewardDropDown = new RewardDropDown();
            _rewardDropDown._resourceBarView = this;

            _choosePhoto = new ChoosePhoto();
            _choosePhoto._resourceBarView = this;

            //侧边按钮

            Button _setBtn = _viewObj.Find("ResourceBarView/SetBg/SetBtn").GetComponent<Button>();
            UIHelper.addListener(_setBtn, _setDropDown.isDropDownShow);

            Button _rewardBtn = _viewObj.Find("ResourceBarView/Reward/Reward").GetComponent<Button>();
            UIHelper.addListener(_rewardBtn, _rewardDropDown.isDropDownShow);
            _receiveTip = _viewObj.Find("ResourceBarView/Reward/Tip").GetComponent<Image>();

            Button _goldBtn = _viewObj.Find("ResourceBarView/GoldBg/GoldBtn").GetComponent<Button>();
            Button _assetBtn = _viewObj.Find("ResourceBarView/AssetBg/AssetBtn").GetComponent<Button>();

            UIHelper.addListener(_assetBtn, onClickGoldBtnOrModBtn);
            UIHelper.addListener(_goldBtn, onClickGoldBtnOrModBtn);

            _backBtn = _viewObj.Find("ResourceBarView/Bg/BgOther/Back/BackBtn").GetComponent<Button>();
            UIHelper.addListener(_backBtn, onBackBtnClick);
            _backBgBtn = _viewObj.Find("ResourceBarView/Bg/BgOther/Back/BackBgBtn").GetComponent<Button>();
            UIHelper.addListener(_backBgBtn, onBackBtnClick);

            _mainTrans = _viewObj.Find("ResourceBarView/Bg/BgMain");
            _otherTrans = _viewObj.Find("ResourceBarView/Bg/BgOther");

            _photoBg = _mainTrans.Find("InfoBG/PhotoBg/MonthCardEffect");


            Button _confirmBPhotoBtn = _mainTrans.Find("InfoBG/PhotoBg/PhotoBtn").GetComponent<Button>();
            Button _choosePhotoReturnBtn = _mainTrans.Find("InfoBG/ChooseBg/ConfirmBg/Confirm").GetComponent<Button>();

            UIHelper.addListener(_confirmBPhotoBtn, _choosePhoto.isChooseShow);
            UIHelper.addListener(_choosePhotoReturnBtn, _choosePhoto.isConfirm);

            _starPhoto = _mainTrans.Find("InfoBG/StarPhoto/StarPhotoBg/Img").GetComponent<Image>();
            _licenseGradeIcon = _viewObj.Find("ResourceBarView/LicenseGradeIcon").GetComponent<Image>();
            // Kept hidden until refreshLicenseGradeIcon finds a licence level above zero and the
            // main layout.
            _licenseGradeIcon.gameObject.SetActive(false);

            _resourceBarAm = _viewObj.GetComponent<Animator>();

            //信息初始化
            initPlayerInfor();
            initStarPhoto();
            initNumsOfGoldAndAsset();

            refreshPRValue();
            initIsAddMonthCardEffect();
            initLicenseGradeIcon();
            refreshTip();

            _setDropDown.start();
            _rewardDropDown.start();
            _choosePhoto.start(_mainTrans);
            _choosePhoto.initHead();

            // No garage back steps pending at start.
            _viewIdOfChange = -1;


        }



        protected override void onStart()
        {
            base.onStart();
        }

        /// <summary>
        /// Polled every frame so that each open drop-down can close itself when the player clicks
        /// outside it.
        /// </summary>
        public override void onUpdate()
        {
            base.onUpdate();
            _setDropDown.isShow();
            _rewardDropDown.isShow();
            _choosePhoto.isShow();
        }

        /// <summary>
        /// The event code is checked against both switches, so one code could act in each.
        /// </summary>
        public override void onReceive(ViewEvent e)
        {
            base.onReceive(e);

            switch (e._eventType)
            {
                // FIRST_ENTER: shows the main layout, then moves the bar in one frame later
                // through the event center.
                case 31703:
                    refreshPlayerInfor();
                    changeView(ViewConstant.ViewId.MAIN);
                    CoroutineTool.startCoroutine(resourceBarMoveIn());
                    break;
                case 31704:
                    _lastViewId = ViewConstant.ViewId.GARAGE;
                    changeView(ViewConstant.ViewId.GARAGE);
                    break;
                case 31705:
                    changeView(ViewConstant.ViewId.LEVEL);
                    break;
                case 31706:
                    changeView(ViewConstant.ViewId.LICENSE);
                    break;
                case 31711:
                    // Hides the whole bar; event 31714 turns it back on.
                    _viewObj.gameObject.SetActive(false);
                    
                    break;
                case 31707:
                    changeView(ViewConstant.ViewId.PERSON);
                    break;
                case 31712:
                    _lastViewId = ViewConstant.ViewId.MANY_PEOPLE_RANK;
                    changeView(ViewConstant.ViewId.MANY_PEOPLE_RANK);
                    break;
                case 31714:
                    if (!_viewObj.gameObject.activeInHierarchy)
                    {
                        _viewObj.gameObject.SetActive(true);
                    }
                    // The animation restarts from its first frame even if it is already playing.
                    _resourceBarAm.Play(_inAm, 0, 0);
                    break;
                case 31713:
                    _resourceBarAm.Play(_outAm, 0, 0);
                    break;
                // Only 31715 also binds the bar to GARAGE; 31716 and 31717 change the counter
                // alone and leave _bindViewId as it was.
                case 31715:
                    _bindViewId = ViewConstant.ViewId.GARAGE;
                    _viewIdOfChange = 100;
                    break;
                case 31716:
                    _viewIdOfChange = 101;
                    break;
                case 31717:
                    _viewIdOfChange = 102;
                    break;
                default:
                    break;
            }

            // Value events; 10102 (VALUE_CHANGE) refreshes every number, the tip and the player
            // info together.
            switch (e._eventType)
            {
                case 10101:
                    // The role id arrives as a byte under the "roleId" key and indexes the role
                    // list.
                    refreshStarPhoto(e._bundleData.GetByte("roleId"));
                    break;
                case 10102:
                    refreshNumsOfGoldAndAsset();
                    refreshPRValue();
                    refreshTip();
                    refreshPlayerInfor();
                    break;
                case 10103:
                    addMonthCardEffect();
                    break;
                default:
                    break;
            }


        }

        private void initIsAddMonthCardEffect()
        {
            bool isIn = Singleton<BusinessManager>.Instance._payBiz.isBuyMonthCard();
            if (isIn)
            {
                addMonthCardEffect();
            }
        }

        /// <summary>
        /// Takes the particle effect from the pool and puts it under the photo's MonthCardEffect
        /// node at z = -30, so it draws in front of the photo. Each call takes another pooled
        /// object and replaces the _monthCardEffect reference.
        /// </summary>
        private void addMonthCardEffect()
        {
            _monthCardEffect = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Main/HeadUpGradeEffect/Effect_ui_lizi").transform;
            _monthCardEffect.transform.parent = _photoBg;
            _monthCardEffect.transform.localPosition = new Vector3(0, 0, -30);
            _monthCardEffect.transform.localScale = Vector3.one;
           

            Transform _effectTransform = _monthCardEffect.transform.Find("lizi");
            _effectTransform.transform.localPosition = new Vector3(0, 0, -30);
            _effectTransform.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// MAIN shows the info panel and the name and hides the back panel; any other screen does
        /// the reverse. Both cases make the root visible.
        /// </summary>
        private void changeView(ViewConstant.ViewId viewId)
        {
            _bindViewId = viewId;
            if (_bindViewId == ViewConstant.ViewId.MAIN)
            {
                _mainTrans.gameObject.SetActive(true);
                _playerName.gameObject.SetActive(true);
                _otherTrans.gameObject.SetActive(false);
                _viewObj.gameObject.SetActive(true);
            }
            else
            {
                _mainTrans.gameObject.SetActive(false);
                _otherTrans.gameObject.SetActive(true);
                _playerName.gameObject.SetActive(false);
                _viewObj.gameObject.SetActive(true);
            }
            // The icon's visibility depends on _bindViewId, so it is refreshed after every switch;
            // the bar is then raised to the top popup render order.
            refreshLicenseGradeIcon();
            Singleton<ViewManager>.Instance._popUpViewManager.topRenderOrder(this);

        }

        private void initStarPhoto()
        {
            byte roleId = Singleton<EntityManager>.Instance._roleEntity._curRoleId;
            refreshStarPhoto(roleId);
        }

        public  void refreshStarPhoto(byte roleId)
        {
            // The sprite name is the role's _photoName plus ".png", loaded from the main-view
            // atlas.
            RoleData roleData = Singleton<DaoManager>.Instance._roleDao._roleList[roleId];
            _starPhoto.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI", roleData._photoName + ".png");

        }

        private void initLicenseGradeIcon()
        {
            refreshLicenseGradeIcon();
        }

        /// <summary>
        /// With licence level 0 nothing changes, so the icon stays hidden from init. Otherwise the
        /// icon is shown only over MAIN, and its sprite comes from that level's _iconFrame.
        /// </summary>
        private void refreshLicenseGradeIcon()
        {
            byte license = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            if (license > 0)
            {
                if (_bindViewId == ViewConstant.ViewId.MAIN)
                {

                    _licenseGradeIcon.gameObject.SetActive(true);
                }
                else
                {
                    _licenseGradeIcon.gameObject.SetActive(false);
                }
                // The dictionary indexer throws if the level has no entry.
                _licenseGradeIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/License/license", _licenseDic[license]._iconFrame);
            }

        }

        /// <summary>
        /// The mod performance call and saveLastCar run before the PR value is read from the
        /// last-used car.
        /// </summary>
        public void refreshPRValue()
        {
            Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(Singleton<EntityManager>.Instance._mountEntity._lastUseCar);
            Singleton<DaoManager>.Instance._mountDao.saveLastCar();
            _prValue.text = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue() + "";
            // The icon sits left of the number: with a text width of 40 its x is 135 - 40 - 10 =
            // 85.
            _prIcon.rectTransform.localPosition = new Vector3(135 - UIHelper.getTextWidth(_prValue.text, _prValue.fontSize, _prValue.font) - 10,
                0, 0);
        }

        private void refreshTip()
        {
            bool isComplete = false;
            bool isAchievementComplete = false;
            if (Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.ACHIEVEMENT))
            {
                isAchievementComplete = Singleton<BusinessManager>.Instance._achievementBiz.checkIsFinishAchievement();
            }
            bool isLadderComplete = Singleton<EntityManager>.Instance._ladderEntity.getIsHasChange();
            
            // The ternary binds after ||, so this reads (sign-in || achievement) ? true : ladder,
            // which is true if any one of the three holds.
            isComplete = Singleton<BusinessManager>.Instance._signInBiz.isCanSignInToady() || isAchievementComplete ? true : isLadderComplete;
            _receiveTip.gameObject.SetActive(isComplete);
        }

        private void initPlayerInfor()
        {
            _playerLv.text = System.Convert.ToString("LV. " + Singleton<BusinessManager>.Instance._roleBiz.getCurRoleLevel());
            _playerName.text = System.Convert.ToString(Singleton<EntityManager>.Instance._userEntity._name);
        }

        private void refreshPlayerInfor()
        {
            _playerLv.text = System.Convert.ToString("LV. " + Singleton<BusinessManager>.Instance._roleBiz.getCurRoleLevel());
            _playerName.text = System.Convert.ToString(Singleton<EntityManager>.Instance._userEntity._name);
        }

        /// <summary>
        /// Also writes "PR  " plus _PRValue, which refreshPRValue then overwrites when it runs
        /// after this.
        /// </summary>
        private void initNumsOfGoldAndAsset()
        {
            _goldNum.text = formatValue(Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD]);
            _assetNum.text = formatValue(Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.MOD]);
            _prValue.text = "PR  " +formatValue( Singleton<EntityManager>.Instance._userEntity._PRValue);
        }

        private void refreshNumsOfGoldAndAsset()
        {
            _goldNum.text = formatValue(Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD]);
            _assetNum.text = formatValue(Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.MOD]);
            _prValue.text = "PR  " + formatValue(Singleton<EntityManager>.Instance._userEntity._PRValue);
        }

        private string formatValue(int value)
        {
            // N0 uses the current culture's group separator and no decimals, e.g. 1234567 becomes
            // "1,234,567" where that separator is a comma.
            return string.Format("{0:N0}", value);
        }

        private void onClickGoldBtnOrModBtn()
        {
            // Gold and asset buttons both open the store.
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
        }

        private void onBackBtnClick()
        {
            // Both back buttons stay disabled for 0.5 s (see unClickTime) so that repeated taps
            // cannot send the events twice.
            _backBgBtn.enabled = false;
            _backBtn.enabled = false;
            CoroutineTool.startCoroutine(unClickTime());
            switch (_bindViewId)
            {
            
                case ViewConstant.ViewId.LICENSE:
                    // The bar first plays MoveOut through its own 31713 event; the target screen
                    // gets its event 0.2 s later, after the bar starts leaving.
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31713));
                    Singleton<EventCenter>.Instance.delaySend(new ViewEvent(ViewConstant.ViewId.LICENSE, 30009), 0.2f);
                    break;
                case ViewConstant.ViewId.PERSON:
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31713));
                    Singleton<EventCenter>.Instance.delaySend(new ViewEvent(ViewConstant.ViewId.PERSON, 31708), 0.2f);
                    break;
                case ViewConstant.ViewId.LEVEL:
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31713));
                    Singleton<EventCenter>.Instance.delaySend(new ViewEvent(ViewConstant.ViewId.LEVEL, 30010), 0.2f);
                    break;

                case ViewConstant.ViewId.GARAGE:
                    // The garage is told immediately and the bar stays in; only the counter
                    // decides whether _bindViewId leaves GARAGE.
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.GARAGE, 10202));
                    if (_viewIdOfChange == 100)
                    {
                        // changeView is not called here, so the panels keep their layout until the
                        // next screen event.
                        _bindViewId = _lastViewId;
                        _viewIdOfChange = -1;
                    }
                    else if (_viewIdOfChange == 101)
                    {
                        _bindViewId = ViewConstant.ViewId.GARAGE;
                        _viewIdOfChange = 100;
                    }
                    else if (_viewIdOfChange == 102)
                    {
                        _bindViewId = ViewConstant.ViewId.GARAGE;
                        _viewIdOfChange = 101;
                    }
                    break;

                case ViewConstant.ViewId.MANY_PEOPLE_RANK:
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31713));
                    Singleton<EventCenter>.Instance.delaySend(new ViewEvent(ViewConstant.ViewId.GARAGE, 10204), 0.2f);
                    Singleton<EventCenter>.Instance.delaySend(new ViewEvent(ViewConstant.ViewId.PERSON, 10210), 0.2f);
                    break;
                default:
                    break;
            }
        }

        private IEnumerator unClickTime()
        {
            // The null checks cover buttons that are gone by the time the wait ends.
            yield return new WaitForSeconds(0.5f);
            if (_backBtn != null && _backBgBtn != null)
            {
                _backBtn.enabled = true;
                _backBgBtn.enabled = true;
            }
        }


        private IEnumerator resourceBarMoveIn()
        {
            // Waits one frame so that the layout set by changeView applies before the move-in
            // events go out.
            yield return null;
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31714));
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, 10108));
        }

    }




}
