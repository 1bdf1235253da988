/*
 * Opens screens by id and ticks them. onStart builds the UI roots from a prefab that lives for the
 * whole game. getView creates the view class of an id, gives it the id and bundle, runs init and
 * finish, and hands it to the first-level manager (one screen at a time) or the pop-up manager (a
 * stack drawn on top). A "delayTime" float in the bundle postpones the open, so that the caller's
 * move-out animation can play first. MainLoop calls onUpdate, onFixedUpdate and onLateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// The transforms, camera and both managers are set only in onStart, so onStart must run before
    /// getView, hasView or the tick methods; before it those fields are null and the calls would
    /// fail on them.
    /// </summary>
    public class ViewManager : Singleton<ViewManager>
    {
        /// <summary>
        /// Path given to Resources.Load, so the prefab has to sit under a Resources folder and is
        /// named without its extension. It must have children named UIRoot2D, UIRoot3D and
        /// UICamera, or the lookups in onStart come back null.
        /// </summary>
        private const string UI_ROOT_PATH = "UI/Prefab/Root/UIRoot";
        /// <summary>
        /// Bundle key read by getView; a missing key, zero or a negative value opens the view at
        /// once.
        /// </summary>
        private const string DELAY_TIME = "delayTime";

        public Transform _UIRoot2D;
        public Transform _UIRoot3D;
        public Camera _UI2DCamera;

        public FirstViewManager _firstViewManager;
        public PopUpViewManager _popUpViewManager;

        /// <summary>
        /// The first-level view that getView() opens, chosen by whoever leaves a scene.
        /// </summary>
        public ViewConstant.ViewId _viewId { get; set; }

        /// <summary>
        /// One postponed open: the id and bundle are kept as given, and _time is the seconds left,
        /// counted down by onUpdate.
        /// </summary>
        private class DelayedOpen
        {
            public ViewConstant.ViewId _id;
            public Bundle _bundle;
            public float _time;
        }

        /// <summary>
        /// Postponed opens in request order; entries that fall due in the same frame open in list
        /// order.
        /// </summary>
        private List<DelayedOpen> _delayedList = new List<DelayedOpen>();

        public ViewManager()
        {
            // With no scene setting _viewId, the parameterless getView opens the main view.
            _viewId = ViewConstant.ViewId.MAIN;
        }

        public void onStart()
        {
            GameObject root = Object.Instantiate(Resources.Load<GameObject>(UI_ROOT_PATH));
            root.name = "UIRoot";
            // The root survives scene loads, so the roots, camera and views under them stay valid
            // across scenes.
            Object.DontDestroyOnLoad(root);
            _UIRoot2D = root.transform.Find("UIRoot2D");
            _UIRoot3D = root.transform.Find("UIRoot3D");
            _UI2DCamera = root.transform.Find("UICamera").GetComponent<Camera>();

            _firstViewManager = new FirstViewManager();
            _firstViewManager.init();
            _popUpViewManager = new PopUpViewManager();
            _popUpViewManager.init();
        }

        public BaseView getView(ViewConstant.ViewId id)
        {
            return getView(id, null);
        }

        /// <summary>
        /// Returns null both when the open is postponed and when the id has no view class, so
        /// callers must check the result. Example: a bundle with delayTime 0.5 is queued and null
        /// is returned; the view opens in the first onUpdate where the remaining time reaches 0 or
        /// less.
        /// </summary>
        public BaseView getView(ViewConstant.ViewId id, Bundle bundle)
        {
            if (bundle != null && bundle.ContainsKey(DELAY_TIME))
            {
                float delay = bundle.GetFloat(DELAY_TIME);
                if (delay > 0)
                {
                    DelayedOpen open = new DelayedOpen();
                    open._id = id;
                    // The same bundle object is kept and still holds delayTime, but openView does
                    // not read that key, so the open is not queued again.
                    open._bundle = bundle;
                    open._time = delay;
                    _delayedList.Add(open);
                    return null;
                }
            }
            return openView(id, bundle);
        }

        /// <summary>
        /// Opens the first-level view named by _viewId.
        /// </summary>
        public void getView()
        {
            // The result is dropped, so a postponed or failed open is not reported here.
            getView(_viewId);
        }

        /// <summary>
        /// Only the current first-level view and the open pop-ups count; an open still waiting in
        /// _delayedList gives false until it opens.
        /// </summary>
        public bool hasView(ViewConstant.ViewId id)
        {
            BaseView cur = _firstViewManager._curView;
            if (cur != null && cur._viewID == id)
            {
                return true;
            }
            return _popUpViewManager.getViewById(id) != null;
        }

        private BaseView openView(ViewConstant.ViewId id, Bundle bundle)
        {
            BaseView view = createView(id);
            if (view == null)
            {
                Debug.LogError("ViewManager: no view class for " + id);
                return null;
            }
            view._viewID = id;
            // A view always gets a bundle, so its code can read keys without a null check.
            view._bundleData = bundle != null ? bundle : new Bundle();
            // Whether a view is a pop-up comes from its class, not from the range of its id. It is
            // registered before init, so a new first-level view has already closed the old screen,
            // and hasView finds it while init runs.
            if (view is PopUpBaseView)
            {
                _popUpViewManager.addView((PopUpBaseView)view);
            }
            else
            {
                _firstViewManager.openView(view);
            }
            view.init();
            // init may close the view itself; finish is then skipped, but the closed view is still
            // returned.
            if (!view.isClosed)
            {
                view.finish();
            }
            return view;
        }

        /// <summary>
        /// A new id needs a case here; an id without one gets null, and openView logs an error and
        /// returns null.
        /// </summary>
        private BaseView createView(ViewConstant.ViewId id)
        {
            switch (id)
            {
                case ViewConstant.ViewId.CG: return new CGView();
                case ViewConstant.ViewId.LOGIN: return new LoginView();
                case ViewConstant.ViewId.AUDIT: return new AuditView();
                case ViewConstant.ViewId.MAIN: return new MainView();
                case ViewConstant.ViewId.GARAGE: return new GarageView();
                case ViewConstant.ViewId.MANY_PEOPLE_RANK: return new ManyPeopleRankView();
                case ViewConstant.ViewId.RACE: return new RaceView();
                // RaceView opens MATCH as its property loading screen.
                case ViewConstant.ViewId.MATCH: return new PropertyLoadingView();
                case ViewConstant.ViewId.ABOUT: return new AboutView();
                case ViewConstant.ViewId.SERVICE: return new ServiceView();
                case ViewConstant.ViewId.SIGNIN: return new SignInView();
                case ViewConstant.ViewId.ACHIEVEMENT: return new AchievementView();
                case ViewConstant.ViewId.STORE: return new StoreView();
                case ViewConstant.ViewId.PERSON: return new RoleView();
                case ViewConstant.ViewId.LEVEL: return new LevelView();
                case ViewConstant.ViewId.LICENSE: return new LicenseView();
                case ViewConstant.ViewId.LICENSE_SETTEL: return new LicenseSettleView();
                // The lottery events (10207-10209) are handled by OpenBoxView.
                case ViewConstant.ViewId.LOTTERY: return new OpenBoxView();
                case ViewConstant.ViewId.PRODUCT_CAR: return new CarProductView();
                case ViewConstant.ViewId.GAIN_PROP_AWARD: return new GainPropView();
                case ViewConstant.ViewId.RETURN_GARAGE_POPVIEW: return new ReturnGarageView();
                case ViewConstant.ViewId.ROLE_UPGRADE_BY_DRIVELI_TIP: return new UpGradeByDriLicense();
                case ViewConstant.ViewId.RESOURCE_BAR: return new ResourceBarView();
                case ViewConstant.ViewId.MARQUEE: return new PopMarquee();
                case ViewConstant.ViewId.MAIN_MASSAGE: return new PopMessage();
                case ViewConstant.ViewId.SEASON_REWARD_INFO: return new PopLadderInfoView();
                case ViewConstant.ViewId.LADDER_TOP: return new PopRankingList();
                case ViewConstant.ViewId.LADDER_RECENT: return new PopRecentRecord();
                case ViewConstant.ViewId.LADDER_RULE: return new PopRule();
                case ViewConstant.ViewId.LADDER_AWARD: return new PopReward();
                case ViewConstant.ViewId.LADDER_LEVEL: return new PopLevel();
                case ViewConstant.ViewId.LADDER_LOADING: return new PopLoadingView();
                case ViewConstant.ViewId.SUPPLY: return new PopSupplyView();
                case ViewConstant.ViewId.RANDOMNAME: return new RandomName();
                case ViewConstant.ViewId.ITEM_EXPLAIN: return new PopExplain();
                case ViewConstant.ViewId.ITEM_SETTLE: return new PopItemSettle();
                case ViewConstant.ViewId.RACESETTLE: return new PopRaceSettleView();
                case ViewConstant.ViewId.RACEPAUSE: return new PopRacePauseView();
                case ViewConstant.ViewId.RACE_BLACK: return new PopRaceBlack();
                case ViewConstant.ViewId.RACE_CUT_IN: return new PopCutIn();
                case ViewConstant.ViewId.FINISH_BLACK: return new RaceFinishBlackView();
                case ViewConstant.ViewId.START: return new PopStartView();
                case ViewConstant.ViewId.GUIDECHOOSE: return new GuideChooseView();
                case ViewConstant.ViewId.BLACK_LOADING: return new BlackLoadingView();
                default: return null;
            }
        }

        public void onUpdate()
        {
            // The index moves on only when nothing is removed. Example: [A 0.1, B 0.5] with
            // deltaTime 0.2: A reaches -0.1 and is removed, B shifts to index 0 and drops to 0.3.
            // Count is read on each pass, so an entry queued by a view's init during this loop is
            // counted down in the same frame.
            for (int i = 0; i < _delayedList.Count; )
            {
                DelayedOpen open = _delayedList[i];
                open._time -= Time.deltaTime;
                if (open._time <= 0)
                {
                    // The entry is removed before openView so the index stays right even if the
                    // opened view queues more opens.
                    _delayedList.RemoveAt(i);
                    openView(open._id, open._bundle);
                }
                else
                {
                    i++;
                }
            }
            // Postponed opens run before the ticks, so a view opened here gets its first
            // tickUpdate in the same frame.
            _firstViewManager.onUpdate();
            _popUpViewManager.onUpdate();
        }

        public void onFixedUpdate()
        {
            _firstViewManager.onFixedUpdate();
            _popUpViewManager.onFixedUpdate();
        }

        public void onLateUpdate()
        {
            _firstViewManager.onLateUpdate();
            _popUpViewManager.onLateUpdate();
        }
    }

    /// <summary>
    /// Holds the one first-level screen; opening another closes it.
    /// </summary>
    public class FirstViewManager : BaseViewManager
    {
        /// <summary>
        /// Null when no first-level screen is open.
        /// </summary>
        public BaseView _curView;

        public void openView(BaseView view)
        {
            // The old screen is closed before the new one takes the slot, so only one first-level
            // view is ever ticked.
            closeView();
            _curView = view;
        }

        public void closeView()
        {
            if (_curView != null)
            {
                BaseView view = _curView;
                // The slot is cleared before close runs, so the removeView call coming back from
                // close finds nothing to change.
                _curView = null;
                view.close();
            }
        }

        /// <summary>
        /// Called by BaseView.close: the slot empties when its view closes.
        /// </summary>
        public void removeView(BaseView view)
        {
            // Only the current view clears the slot; an older view closing later leaves the newer
            // screen in place.
            if (_curView == view)
            {
                _curView = null;
            }
        }

        public void onUpdate()
        {
            if (_curView != null)
            {
                _curView.tickUpdate();
            }
        }

        public void onFixedUpdate()
        {
            if (_curView != null)
            {
                _curView.tickFixedUpdate();
            }
        }

        public void onLateUpdate()
        {
            if (_curView != null)
            {
                _curView.tickLateUpdate();
            }
        }
    }

    /// <summary>
    /// The open pop-ups, oldest first. The same id may be open more than once.
    /// </summary>
    public class PopUpViewManager : BaseViewManager
    {
        /// <summary>
        /// The last entry is the newest pop-up.
        /// </summary>
        public List<PopUpBaseView> _popUp2DViewList = new List<PopUpBaseView>();

        public void addView(PopUpBaseView view)
        {
            _popUp2DViewList.Add(view);
        }

        /// <summary>
        /// The newest open pop-up with this id, or null.
        /// </summary>
        public PopUpBaseView getViewById(ViewConstant.ViewId id)
        {
            // Searching from the end returns the newest pop-up with the id when several are open.
            for (int i = _popUp2DViewList.Count - 1; i >= 0; i--)
            {
                if (_popUp2DViewList[i]._viewID == id)
                {
                    return _popUp2DViewList[i];
                }
            }
            return null;
        }

        public void removeView(PopUpBaseView view)
        {
            // List.Remove drops only the first match and does nothing if the view is absent.
            _popUp2DViewList.Remove(view);
        }

        public void closeAll()
        {
            // Closing works on a copy so that close calls which change the list do not disturb the
            // loop; views close newest first and Clear empties whatever is left.
            List<PopUpBaseView> views = new List<PopUpBaseView>(_popUp2DViewList);
            for (int i = views.Count - 1; i >= 0; i--)
            {
                views[i].close();
            }
            _popUp2DViewList.Clear();
        }

        /// <summary>
        /// Draws the view above its siblings.
        /// </summary>
        public void topRenderOrder(BaseView view)
        {
            Transform obj = view._viewObj;
            if (obj != null && obj.parent != null)
            {
                // The last sibling is drawn last, so the view ends up on top of the others under
                // the same parent only.
                obj.SetSiblingIndex(obj.parent.childCount - 1);
            }
        }

        public void onUpdate()
        {
            // The loop walks a snapshot: a pop-up opened during a tick waits until the next frame,
            // while one closed during the pass is still ticked if it comes later in the snapshot.
            foreach (PopUpBaseView view in _popUp2DViewList.ToArray())
            {
                view.tickUpdate();
            }
        }

        public void onFixedUpdate()
        {
            foreach (PopUpBaseView view in _popUp2DViewList.ToArray())
            {
                view.tickFixedUpdate();
            }
        }

        public void onLateUpdate()
        {
            foreach (PopUpBaseView view in _popUp2DViewList.ToArray())
            {
                view.tickLateUpdate();
            }
        }
    }
}
