/*
 * Main menu screen shown over the garage. init loads it under the 2D UI root, shows the last-used
 * car's name image, wires the bottom buttons and grays out locked features. Most buttons follow
 * one pattern. They tell the resource bar to show, then send this view EVT_PARENTHIDE so onReceive
 * plays the slide-out animation. Then they open the target view with delayTime 0.2, or show a tip
 * if the feature is locked. onReceive also handles unlock changes, card refreshes and the
 * rank-view request, and every frame's updates go to the product scroll list.
 */
namespace Race {
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    /// <summary>
    /// UI主界面
    /// </summary>
    public class MainView : FirstBaseView {
        /// <summary>
        /// Animator state names that onReceive plays on the view's root Animator.
        /// </summary>
        private const string _inAm = "MoveInMain";
        private const string _outAm = "MoveOutMain";
        /// <summary>
        /// Event ids handled in onReceive; the navigation methods also send the hide id to this
        /// view itself.
        /// </summary>
        public const int EVT_PARENTSHOW = 10108, EVT_PARENTHIDE = 10105;
        public enum EventEnum { AWARD_ENTER = 10110 }
        private ScrollPage _scrollPage;
        private ScrollPageMark _scrollPageMark;
        private LicenseView _licenseView;
        private Button[] _itemBtn = new Button[3];
        private Button _licenseBtn;
        private Button _personBtn;
        private Button manyPepleBtn;
        private Image _carName;
        private ProductScrollView _scrollView;
        private Animator _resourceBarAm;

        public override void init() {
            base.init();
            this._viewID = ViewConstant.ViewId.MAIN;
            this.bindTarget("UI/Prefab/MainScene/Main/MainView", Singleton<ViewManager>.Instance._UIRoot2D);
            this._carName = this._viewObj.Find("CarAbout/CarName").GetComponent<Image>();
            // The sprite name is the last-used car's _carIcon plus ".png", looked up in the garage
            // atlas. SetNativeSize then sizes the Image to that sprite's pixel size.
            this._carName.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite(
                "UI/Texture/MainScene/Garage/garageAtlas",
                Singleton<BusinessManager>.Instance._mountBiz.getCarDataById(Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID)._carIcon + ".png");
            this._carName.SetNativeSize();
            this._licenseView = new LicenseView();
            Button btn = this._viewObj.Find("BottonBtn/CompeteBtn").GetComponent<Button>();
            UIHelper.addListener(btn, this.toLevelView);
            this._licenseBtn = this._viewObj.Find("BottonBtn/LicenseBtn").GetComponent<Button>();
            UIHelper.addListener(this._licenseBtn, this.toLicenseView);
            this._personBtn = this._viewObj.Find("BottonBtn/PersonBtn").GetComponent<Button>();
            UIHelper.addListener(this._personBtn, this.toPersonView);
            Button topBtn = this._viewObj.Find("CloseUp").GetComponent<Button>();
            UIHelper.addListener(topBtn, this.toCarBaseView);
            this.manyPepleBtn = this._viewObj.Find("BottonBtn/RankingBtn").GetComponent<Button>();
            UIHelper.addListener(this.manyPepleBtn, this.toManyPeopleRankView);
            // onUpdate and onLateUpdate call into this list every frame, so they depend on init
            // having run first.
            this._scrollView = new ProductScrollView(this);
            this._resourceBarAm = this._viewObj.GetComponent<Animator>();
            // Runs once here so the gray state of the buttons matches current unlocks when the
            // view opens; later changes arrive as EVT_REFRESH_UNLOCK_BTN_STATE.
            this.refreshUnlockBtnState();
        }

        public void firstEnterMainView() {
            // The car-scroll award view is requested before the sign-in view.
            this.checkLotteryCar();
            this.checkSignIn();
        }
        private void checkSignIn() {
            // Both conditions are required: sign-in still open today and the sign-in function
            // unlocked; otherwise nothing opens.
            if (Singleton<BusinessManager>.Instance._signInBiz.isCanSignInToady()
                && Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.SIGNIN)
            ) {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.SIGNIN);
            }
        }

        private void checkLotteryCar() {
            // Any positive car-scroll count opens the award view with a count of 1, so a player
            // holding 3 scrolls still sees a single one.
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_SCROLL] > 0) {
                System.Collections.Generic.Dictionary<UserConstant.PropType, int> getList
                    = new System.Collections.Generic.Dictionary<UserConstant.PropType, int>();
                getList.Add(UserConstant.PropType.CAR_SCROLL, 1);
                Bundle bundle = new Bundle();
                bundle.PutObject(getList);
                bundle.PutBoolean("isMod", false);
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
            }
        }

        protected override void onStart() {
            base.onStart();
        }

        public override void onUpdate() {
            base.onUpdate();
            _scrollView.Update();
        }

        public override void onLateUpdate() {
            base.onLateUpdate();
            _scrollView.LateUpdate();
        }

        public override void close() {
            base.close();
        }

        private void toLevelView() {
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ResourceBarView.EVT_PARENTSHOW));
            // Sent to this view's own id; onReceive answers it by playing the slide-out animation.
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, MainView.EVT_PARENTHIDE));
            Bundle bundle = new Bundle();
            // Every navigation from this view passes the same delayTime of 0.2 to the view it
            // opens.
            bundle.PutFloat("delayTime", 0.2f);
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LEVEL, bundle);
        }
        //天梯排行
        private void toManyPeopleRankView() {
            // Unlock is checked before connectivity, so a locked ladder shows the unlock tip even
            // when offline. No view opens here; this method only starts the season-award request.
            if (!Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.LADDER)) {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.LADDER_UNLOCK_TIP]);
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.NOT_NETWORK]);
                return;
            }
            Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.awardSeason();
        }
        private void toLicenseView() {
            if (Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.LICENSE)) {
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ResourceBarView.EVT_PARENTSHOW));
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, MainView.EVT_PARENTHIDE));
                Bundle bundle = new Bundle();
                bundle.PutFloat("delayTime", 0.2f);
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LICENSE, bundle);
            }
            else {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.LICENSE_UNLOCK_TIP]);
            }
        }

        private void toPersonView() {
            if (Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.ROLE)) {
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ResourceBarView.EVT_PARENTSHOW));
                Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, MainView.EVT_PARENTHIDE));
                Bundle bundle = new Bundle();
                bundle.PutFloat("delayTime", 0.2f);
                // Only the person and garage views also get VIEWNAME set to "MAINVIEW".
                bundle.Putstring("VIEWNAME", "MAINVIEW");
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.PERSON, bundle);
            }
            else {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.ROLE_UNLOCK_TIP]);
            }
        }

        private void toCarBaseView() {
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ResourceBarView.EVT_PARENTSHOW));
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, MainView.EVT_PARENTHIDE));
            Bundle bundle = new Bundle();
            bundle.PutFloat("delayTime", 0.2f);
            bundle.Putstring("VIEWNAME", "MAINVIEW");
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GARAGE, bundle);
        }

        public override void onReceive(ViewEvent e) {
            base.onReceive(e);
            switch (e._eventType) {
                case MainSceneConstant.EVT_RECEIVE_DAY_CARD:
                    this.refreshReceiveCardState();
                    break;
                case MainSceneConstant.EVT_REFRESH_UNLOCK_BTN_STATE:
                    this.refreshUnlockBtnState();
                    break;
                case MainSceneConstant.EVT_SHOW_RANK_VIEW:
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ResourceBarView.EVT_PARENTSHOW));
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, MainView.EVT_PARENTHIDE));
                    Bundle bundle = new Bundle();
                    bundle.PutFloat("delayTime", 0.2f);
                    // Before the rank view opens, delStrongBack runs on the ladder business
                    // object, after the same show and hide messages the buttons send.
                    Singleton<BusinessManager>.Instance._ladderBiz.delStrongBack();
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MANY_PEOPLE_RANK, bundle);
                    break;
                case ViewEvent.SHOW_VIEW:
                    this.show();
                    break;
                case MainView.EVT_PARENTSHOW:
                    // Playing from normalized time 0 on layer 0 restarts the animation even when
                    // it is already mid-play.
                    this._resourceBarAm.Play(MainView._inAm, 0, 0);
                    break;
                case MainView.EVT_PARENTHIDE:
                    this._resourceBarAm.Play(MainView._outAm, 0, 0);
                    break;
            }
        }

        private void refreshReceiveCardState() {
            this._scrollView.refreshItem();
        }

        /// <summary>
        /// Each gated button gets the gray effect while its function is locked and the default UI
        /// material once unlocked. The compete and car buttons are never grayed here.
        /// </summary>
        private void refreshUnlockBtnState() {
            if (!Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.ROLE)) {
                Singleton<ShaderManager>.Instance.openGrayEffect(this._personBtn.transform, true);
            }
            else {
                Singleton<ShaderManager>.Instance.setUIDefaultMaterial(this._personBtn.transform, true);
            }
            if (!Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.LICENSE)) {
                Singleton<ShaderManager>.Instance.openGrayEffect(this._licenseBtn.transform, true);
            }
            else {
                Singleton<ShaderManager>.Instance.setUIDefaultMaterial(this._licenseBtn.transform, true);
            }
            if (!Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.LADDER)) {
                Singleton<ShaderManager>.Instance.openGrayEffect(this.manyPepleBtn.transform, true);
            }
            else {
                Singleton<ShaderManager>.Instance.setUIDefaultMaterial(this.manyPepleBtn.transform, true);
            }
        }
    }
}
