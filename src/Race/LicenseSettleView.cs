/*
 * Result popup after a license race. layout builds the victory panel with the raced license's car
 * on display and a buy button. onReceive reacts to event codes by showing the victory, failure or
 * other panel and storing the scene loader sent with the event. Victory fills the old and new
 * license icons, the role-unlock text and the car price; failure schedules a return to the main
 * scene. onUpdate drives the car display each frame, and the buy button sends a payment request
 * unless the car is already owned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

namespace Race {
    public class LicenseSettleView:PopUpBaseView {
        /// <summary>
        /// The victory panel's RawImage. It is also the root that every victory child lookup starts
        /// from.
        /// </summary>
        private RawImage _groundGlass;
        //执照通关提示
        private Text _firstGainTip;
        private Image _arrow;
        private Image _curIcon;		//原来执照
        private Image _nextIcon;	//现在执照
        private Text _roleUpTip;
        private Transform _carMount;
        private Transform _failView;
        private Transform _victoryView;
        private Transform _UnFailView;
        /// <summary>
        /// Set by showFailView and canCloseBtn. failClose loads the main scene only when this is
        /// true.
        /// </summary>
        private bool _isCanClose;
        private CarExhibition _carExhibitionView;
        private Button _buyBtn;
        private Text _priceText;
        private SceneLoader _sceneLoader;

		public LicenseSettleView() : base() {
		}

        public override void init() {
            base.init();
            layout();
        }

        /// <summary>
        /// Everything here keys off _raceBiz._licenseLevel, the license just raced, which must be a
        /// key of _licenseMap. Its _carId selects the car whose icon, extra props, price and model
        /// are shown.
        /// </summary>
        private void layout() {
            bindTarget("UI/Prefab/MainScene/License/LicenseSettleView", Singleton<ViewManager>.Instance._UIRoot2D);
            //关闭按钮
            UIHelper.addListener(_viewObj.Find("VictoryBg/SureBtn/Btn").GetComponent<Button>(), close);
			
            _groundGlass = _viewObj.Find("VictoryBg").GetComponent<RawImage>();
            _victoryView = _groundGlass.transform;
            _failView = _viewObj.Find("FailBg");
            _UnFailView = _viewObj.Find("UnFailBg");
            _firstGainTip = _groundGlass.transform.Find("Victory/Tip").GetComponent<Text>();
            _arrow = _groundGlass.transform.Find("Victory/Arrow").GetComponent<Image>();
            _curIcon = _groundGlass.transform.Find("Victory/CurIcon").GetComponent<Image>();
            _nextIcon = _groundGlass.transform.Find("Victory/NextIcon").GetComponent<Image>();
            _roleUpTip = _groundGlass.transform.Find("RoleUpTip").GetComponent<Text>();
            _carMount = _groundGlass.transform.Find("CarPos/CarMount");
            _buyBtn = _groundGlass.transform.Find("CarPos/Bg").GetComponent<Button>();
            _priceText = _groundGlass.transform.Find("CarPos/Bg/PriceBg/Text").GetComponent<Text>();
            Image carName = _groundGlass.transform.Find("CarPos/Bg/Bg/CarName").GetComponent<Image>();
            short carId = Singleton<DaoManager>.Instance._licenseDao._licenseMap[Singleton<BusinessManager>.Instance._raceBiz._licenseLevel]._carId;
            carName.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Pay/pay", Singleton<DaoManager>.Instance._mountDao._playerls[carId]._carIcon + ".png");
			carName.SetNativeSize();
            Transform extraProp = _groundGlass.transform.Find("CarPos/Bg/ExtraProp");
            if (Singleton<BusinessManager>.Instance._raceBiz._licenseLevel == 4) {  //注意！这里是硬编码传奇级别，如果填加CarID，需要修改传奇ID，以便不为7时激活额外道具部分
                extraProp.gameObject.SetActive(true);
                PayConstant.ProductId pid = Singleton<BusinessManager>.Instance._payBiz.getPIdByCarId(carId);
                // The pay table must hold exactly one entry for this product id: SingleOrDefault
                // throws on duplicates and returns null when there is none. The entry's _propInfo
                // is parsed into prop counts.
                string info = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == pid)._propInfo;
                Dictionary<UserConstant.PropType, int> propMap = Singleton<BusinessManager>.Instance._userBiz.getPropMap(info);
                Text goldNum = extraProp.Find("GoldIcon/Num").GetComponent<Text>();
                // propMap must contain both GOLD and MOD, or the dictionary indexer throws.
                goldNum.text = "x" + propMap[UserConstant.PropType.GOLD];
                Text modNum = extraProp.Find("ModIcon/Num").GetComponent<Text>();
                modNum.text = "x" + propMap[UserConstant.PropType.MOD];
            }
            else {
                extraProp.gameObject.SetActive(false);
            }
            // Ownership overrides the level check: for an owned car both the extra-prop block and
            // the price are hidden, leaving the model and name.
            if (Singleton<BusinessManager>.Instance._mountBiz.isOwnOneCar(carId)) {
                extraProp.gameObject.SetActive(false);
                _groundGlass.transform.Find("CarPos/Bg/PriceBg").gameObject.SetActive(false);
            }
            UIHelper.addListener(_buyBtn, onBuyBtnClick);
            // Type 2 picks this screen's display prefab, and changeCar then loads the raced
            // license's car into it.
            _carExhibitionView = new CarExhibition(_carMount, 2);
            _carExhibitionView.changeCar(Singleton<BusinessManager>.Instance._raceBiz._licenseLevel);
            refreshPrice();
        }

        /// <summary>
        /// Every event first stops sound 1. Event 31605 is tested by its own if, outside the
        /// else-if chain that follows, and matches none of that chain's cases. Codes 31601, 31602
        /// and 31605 carry a SceneLoader in the bundle under "SceneLoader"; the as cast leaves
        /// _sceneLoader null if the object is of another type.
        /// </summary>
        public override void onReceive(ViewEvent e) {
            base.onReceive(e);
            AudioManager.Instance.stop(1);
            if (e._eventType == 31605) {
                _sceneLoader = e._bundleData.GetObject("SceneLoader") as SceneLoader;
                showUnFailView();
            }
            if (e._eventType == 31601) {
                UNshowUnFailView();
                AudioManager.Instance.play(15);
                _sceneLoader = e._bundleData.GetObject("SceneLoader") as SceneLoader;
                showVictoryView();
            }
            else if (e._eventType == 31602) {
                AudioManager.Instance.play(16);
                _sceneLoader = e._bundleData.GetObject("SceneLoader") as SceneLoader;
                showFailView();
            }
            else if (e._eventType == 31603) {
                _carMount.gameObject.SetActive(true);
            }
            else if (e._eventType == 31604) {
                // Toggles from activeInHierarchy, so while a parent is hidden the mount is
                // switched on even if it was already active itself.
                _carMount.gameObject.SetActive(!_carMount.gameObject.activeInHierarchy);
            }
            else if (e._eventType == 10205) {
                //这里是硬编码所有传奇级别购买的车子都有激活的道具，所以这样写，否则应该时CarID,当车子与道具类型一致时不需要这样写
                short carId = Singleton<DaoManager>.Instance._licenseDao._licenseMap[Singleton<BusinessManager>.Instance._raceBiz._licenseLevel]._carId;
                // Car id 7 takes its prop counts from the CAR_BJD pay entry. Any other car gets a
                // map with one entry, count 1, of the prop type the pay logic links to that car.
                // Both branches open the prop award view with "isMod" false, and the car mount is
                // hidden afterwards.
                if (carId == 7) {
                    string info = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == PayConstant.ProductId.CAR_BJD)._propInfo;
                    Dictionary<UserConstant.PropType, int> propMap = Singleton<BusinessManager>.Instance._userBiz.getPropMap(info);
                    Bundle bundle = new Bundle();
                    bundle.PutObject(propMap);
                    bundle.PutBoolean("isMod", false);
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
                }
                else {
                    Dictionary<UserConstant.PropType, int> propMap = new Dictionary<UserConstant.PropType, int>();
                    propMap.Add(Singleton<BusinessManager>.Instance._payBiz.getPropTypeByCarId(carId), 1);
                    Bundle bundle = new Bundle();
                    bundle.PutObject(propMap);
                    bundle.PutBoolean("isMod", false);
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
                }
                _carMount.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reads the player's license level after the race. At level 1 only the new icon and the
        /// first-gain tip are shown, so newLicenseGrade - 1 is never looked up as 0. At level 3,
        /// icons for levels 2 and 3 go into the current and next slots, and the arrow between them
        /// is shown.
        /// </summary>
        private void refreshLicenseIcon() {
            byte newLicenseGrade = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            string licenseFrame = string.Empty;
            if (newLicenseGrade == 1) {
                licenseFrame = Singleton<DaoManager>.Instance._licenseDao._licenseMap[newLicenseGrade]._iconFrame;
                _firstGainTip.gameObject.SetActive(true);
                _nextIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/License/license", licenseFrame);
            }
            else {
                licenseFrame = Singleton<DaoManager>.Instance._licenseDao._licenseMap[(byte)(newLicenseGrade - 1)]._iconFrame;
                string licenseFrame2 = Singleton<DaoManager>.Instance._licenseDao._licenseMap[newLicenseGrade]._iconFrame;
                _curIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/License/license", licenseFrame);
                _nextIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/License/license", licenseFrame2);
                _curIcon.gameObject.SetActive(true);
                _arrow.gameObject.SetActive(true);
            }
        }

        private void refreshRoleUpLabel() {
            // Common text entry 8 is formatted with the unlock role level of the player's current
            // license.
            int unlockRoleLevel = Singleton<DaoManager>.Instance._licenseDao._licenseMap[Singleton<EntityManager>.Instance._userEntity._licenseLevel]._unlockRoleLevel;
            _roleUpTip.text = string.Format(Singleton<DaoManager>.Instance._commonDao._commonDic[8], unlockRoleLevel);
        }

        private void refreshPrice() {
            short carId = Singleton<DaoManager>.Instance._licenseDao._licenseMap[Singleton<BusinessManager>.Instance._raceBiz._licenseLevel]._carId;
            // Called from layout and again on victory. The shown text is the "￥" sign followed by
            // the price the pay logic returns for the car.
            _priceText.text = "￥" + Singleton<BusinessManager>.Instance._payBiz.getCarPrice(carId);
        }

        private void showVictoryView() {
            openBlur();
        }

        /// <summary>
        /// Shows the failure panel and sets _isCanClose before scheduling failClose, so that
        /// delayed call does load the main scene.
        /// </summary>
        private void showFailView() {
            _viewObj.gameObject.SetActive(true);
            _failView.gameObject.SetActive(true);
            _isCanClose = true;
            // The delayed call with argument 3 runs failClose, which returns to the main scene.
            XTool.DelayCall(3, failClose);
        }

        private void showUnFailView() {
            _UnFailView.gameObject.SetActive(true);
        }

        private void UNshowUnFailView() {
            _UnFailView.gameObject.SetActive(false);
        }

        private void openBlur() {
            _viewObj.gameObject.SetActive(true);
            _victoryView.gameObject.SetActive(true);
            refreshLicenseIcon();
            refreshRoleUpLabel();
            refreshPrice();
        }

        /// <summary>
        /// Another victory entry that also puts a supplied texture on the victory RawImage. It
        /// calls stopRender on the stored scene loader, so an event must already have set
        /// _sceneLoader.
        /// </summary>
        private void openGroundGlass(Texture tex) {
            _groundGlass.texture = tex;
            _groundGlass.enabled = true;
            _viewObj.gameObject.SetActive(true);
            _victoryView.gameObject.SetActive(true);
            refreshLicenseIcon();
            refreshRoleUpLabel();
            refreshPrice();
            _sceneLoader.stopRender();
        }

        private void closeBlur() {
            // Whatever the RawImage holds is treated as a temporary RenderTexture and returned to
            // Unity's pool before the image is cleared and disabled.
            RenderTexture.ReleaseTemporary(_groundGlass.texture as RenderTexture);
            _groundGlass.texture = null;
            _groundGlass.enabled = false;
        }

        //执照关闭
        private void close() {
            // Clears the victory image before the main scene load that ends this popup.
            closeBlur();
            MonoSingleton<SceneManager>.Instance.LoadScene(SceneType.MAINSCENE);
        }

        private void failClose() {
            if (_isCanClose) {
                MonoSingleton<SceneManager>.Instance.LoadScene(SceneType.MAINSCENE);
            }
        }

        /// <summary>
        /// Ownership is checked again at click time. An owned car gets common text 31 instead of a
        /// payment request for the car's product id.
        /// </summary>
        private void onBuyBtnClick() {
            short carId = Singleton<DaoManager>.Instance._licenseDao._licenseMap[Singleton<BusinessManager>.Instance._raceBiz._licenseLevel]._carId;
            if (Singleton<BusinessManager>.Instance._mountBiz.isOwnOneCar(carId)) {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[31]);
                return;
            }
            Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(Singleton<BusinessManager>.Instance._payBiz.getPIdByCarId(carId));
        }

		/// <summary>
		/// Drives the car display's rotation and light fading each frame; without this the model
		/// would stay still.
		/// </summary>
		public override void onUpdate () {
			base.onUpdate ();

			if(_carExhibitionView != null){
				_carExhibitionView.update(Time.deltaTime);
			}
		}

        private void canCloseBtn() {
            _isCanClose = true;
        }
    }

}
