/*
 * Loading screen that spreads startup work over many frames. onUpdate calls loadLoop, which adds
 * Time.deltaTime to a timer. Once the timer reaches _maxEmptyLoopTime, it runs one step of
 * loadRes, resets the timer and shows _step as a percentage. loadRes is a switch over steps 1 to
 * 100: initialisation, device and table data, atlas preloads, main-scene setup, building hidden
 * main views and finally the audit view, after which _isLoadFinsh stops further steps. The
 * interval between steps shrinks as loading advances. changeScene closes this view, shows the main
 * view, resource bar and marquee, and sends the entry events one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    /// <summary>
    /// 登录界面 功能主要为加载资源
    /// </summary>
    public class LoginView : PopUpBaseView
    {
        bool _isChange = false;
        public LoginView()
        {
        }

        RawImage _lodingBg;
        Transform _waiting;
        float _dealyTime = 0f;
        Text _perc;
        bool _isLoadFinsh = false;
        /// <summary>
        /// Seconds since the last step ran; it is reset to 0 after each step.
        /// </summary>
        float _emptyLoopTime = 0;//空函数的循环时间
        /// <summary>
        /// Starts at 0.2 seconds; steps 4, 5 to 66 and 88 to 99 lower it so later steps run more
        /// often.
        /// </summary>
        float _maxEmptyLoopTime = 0.2f;
        /// <summary>
        /// Current load step, from 1 to 100; it also serves directly as the displayed percentage.
        /// </summary>
        int _step = 1;
        StringBuilder stepLog = new StringBuilder();
        /// <summary>
        /// 初始化loading界面
        /// </summary>
        public override void init()
        {
            base.init();
            _viewID = ViewConstant.ViewId.LOGIN;
            bindTarget("UI/Prefab/LoginScene/Login", Singleton<ViewManager>.Instance._UIRoot2D);
            _lodingBg = _viewObj.Find("Bg").GetComponent<RawImage>();
            // System.Random.Next has an exclusive upper bound, so index is 1 or 2 and picks one of
            // two loading backgrounds.
            int index = new System.Random().Next(1, 3);
            _lodingBg.texture = MonoSingleton<PrefabPool>.Instance.getPrefab<Texture>("UI/Texture/RaceScene/Loading/jingSu_loading_" + index);
            _waiting = _lodingBg.transform.Find("BottomBg/Waiting");
            _perc = _viewObj.Find("BottomBg/Perc").GetComponent<Text>();
            // Next(0, Count) yields a valid index into the tip list, which must therefore contain
            // at least one tip.
            int tipRandom = new System.Random().Next(0, Singleton<DaoManager>.Instance._commonDao._tipList.Count);
            _viewObj.transform.Find("BottomBg/Text").GetComponent<Text>().text = Singleton<DaoManager>.Instance._commonDao._tipList[tipRandom]._tip;

            // The background is scaled evenly on both axes by the screen ratio.
            _lodingBg.rectTransform.localScale = new Vector3(Singleton<QualityManager>.Instance.getScreenRatio(), Singleton<QualityManager>.Instance.getScreenRatio(), 1);
        }

        public override void onUpdate()
        {
            base.onUpdate();
            loadLoop();
        }

        void loadLoop()
        {
            if (!_isLoadFinsh)
            {

                // The timer is checked before it is increased. At about 60 frames per second, a
                // 0.2 second interval runs a step roughly every 12 frames, 0.02 roughly every
                // second frame, and 0.01 every frame.
                if (_emptyLoopTime >= _maxEmptyLoopTime)
                {
                    loadRes();
                    _emptyLoopTime = 0;
                    // updateView runs after loadRes, so the text shows the step number that will
                    // run next.
                    updateView();
                }
            }
            else if (_emptyLoopTime >= _maxEmptyLoopTime)
            {

            }

            // The timer keeps accumulating even after loading has finished, but nothing else
            // happens then.
            _emptyLoopTime += Time.deltaTime;

        }

        void updateView()
        {
            // There are exactly 100 steps, so the step number is shown as the percentage; it reads
            // "100%" once step 99 has run.
            _perc.text = _step + "%";
        }

        /// <summary>
        /// Shows the views that steps 85 and 86 built and hid. The current first view is cast to
        /// MainView and the current scene to MainScene, so both must be of those types by now.
        /// </summary>
        public void changeScene()
        {
            close();
            //屏幕适配
            Singleton<PlatformManager>.Instance.screenAdapter();
            Singleton<ViewManager>.Instance._firstViewManager._curView.show();
            (Singleton<ViewManager>.Instance._firstViewManager._curView as MainView).firstEnterMainView();
            Singleton<ViewManager>.Instance._popUpViewManager.getViewById(ViewConstant.ViewId.RESOURCE_BAR).show();
            Singleton<ViewManager>.Instance._popUpViewManager.getViewById(ViewConstant.ViewId.MARQUEE).show();
            (Singleton<LogicSceneManager>.Instance._curScene as MainScene).enterMainSceneCallback();
            CoroutineTool.startCoroutine(resourceBarMoveIn());
        }

        IEnumerator resourceBarMoveIn()
        {
            // Yielding null delays the two events until the next frame.
            yield return null;
            //HACK Main界面是_popUpViewManager管理ResourceBarView 不是_firstViewManager 只能通过这种方式再来一次 
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, (int)ResourceBarView.EventEnum.FIRST_ENTER));
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, (int)MainView.EventEnum.AWARD_ENTER));
        }

        void loadRes()
        {

            // Guards against a call after the final step, in addition to loadLoop's own check.
            if (_isLoadFinsh)
            {
                return;
            }
            //表格加载 利用时间分步加载
            switch (_step)
            {
                // Steps 1 to 4 run the initialisation stages in order, with device data loaded
                // between the first and second. Step 4 shortens the interval to 0.1 seconds.
                case 1:
                    Singleton<LifeCycleManager>.Instance.initStep1();
                    _step++;
                    break;
                case 2:
                    Singleton<DaoManager>.Instance._deviceDao.loadDeviceData();
                    _step++;
                    break;
                case 3:
                    Singleton<LifeCycleManager>.Instance.initStep2();
                    _step++;
                    break;
                case 4:
                    _maxEmptyLoopTime = 0.1f;
                    Singleton<LifeCycleManager>.Instance.initStep3();
                    _step++;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                case 36:
                case 37:
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:
                case 55:
                case 56:
                case 57:
                case 58:
                case 59:
                case 60:
                case 61:
                case 62:
                case 63:
                case 64:
                case 65:
                case 66:
                    // Steps 5 to 66 load data in 62 parts, passing _step - 4, which runs from 1 to
                    // 62. The interval is 0.02 seconds on a high CPU level and 0.1 seconds
                    // otherwise.
                    if (Singleton<QualityManager>.Instance._cpuLevel == QualityLevel.HIGH)
                    {
                        _maxEmptyLoopTime = 0.02f;
                    }
                    else
                    {
                        _maxEmptyLoopTime = 0.1f;
                    }
                    Singleton<DaoManager>.Instance.loadData(_step - 4);
                    _step++;
                    break;
                // Step 67 only advances the counter.
                case 67:
                    _step++;
                    break;
                case 68:
                    Singleton<LifeCycleManager>.Instance.initStep4();
                    _step++;
                    break;
                case 69:
                    Singleton<LifeCycleManager>.Instance.enterMain();
                    _step++;
                    break;
                case 70:
                    // Steps 70 to 79 each preload one atlas, so that later sprite lookups such as
                    // those in AchievementItem find it already loaded.
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon");
                    _step++;
                    break;
                case 71:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Ladder/manyPeople");
                    _step++;
                    break;
                case 72:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/License/license");
                    _step++;
                    break;
                case 73:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView");
                    _step++;
                    break;
                case 74:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas");
                    _step++;
                    break;
                case 75:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/AchievementAtlas");
                    _step++;
                    break;
                case 76:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI");
                    _step++;
                    break;
                case 77:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/GarageDebugAtlas");
                    _step++;
                    break;
                case 78:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/role");
                    _step++;
                    break;
                case 79:
                    Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Level/stage_pic");
                    _step++;
                    break;
                case 80:
                    Singleton<BusinessManager>.Instance._guideBiz.clearArchive();

                    _step++;
                    break;
                case 81:
                    NotificationCenter.getInstance().notify(601, RaceControllerBase.GAMESTATE.NOTMATH);
                    _step++;
                    break;


                // Creates the main scene manager on the current scene. Step 83 calls init on it,
                // so this step must run first.
                case 82:
                    (Singleton<LogicSceneManager>.Instance._curScene as MainScene)._mainSceneManager = new MainSceneManager();
                    (Singleton<LogicSceneManager>.Instance._curScene as MainScene)._mainSceneManager.setMainScene();
                    _step++;
                    break;
                case 83:
                    (Singleton<LogicSceneManager>.Instance._curScene as MainScene)._mainSceneManager.init();
                    NotificationCenter.getInstance().notify(501, null);
                    _step++;
                    break;
                case 84:
                    // Runs all achievement checks before the main views are built in steps 85 and
                    // 86.
                    Singleton<BusinessManager>.Instance._achievementBiz.checkAll();
                    _step++;
                    break;
                case 85:
                    // The resource bar and marquee are created now but hidden; changeScene shows
                    // them.
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RESOURCE_BAR);
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MARQUEE);
                    Singleton<ViewManager>.Instance._popUpViewManager.getViewById(ViewConstant.ViewId.RESOURCE_BAR).hide();
                    Singleton<ViewManager>.Instance._popUpViewManager.getViewById(ViewConstant.ViewId.MARQUEE).hide();
                    _step++;
                    break;
                case 86:
                    // changeScene later shows _firstViewManager._curView as the MainView, so this
                    // step must leave the main view as that current view. It is hidden until then.
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MAIN);
                    Singleton<ViewManager>.Instance._firstViewManager._curView.hide();
                    _step++;
                    break;
                case 87:
                    LogEntity.load();
                    _step++;
                    break;
                case 88:
                case 89:
                case 90:
                case 91:
                case 92:
                case 93:
                case 94:
                case 95:
                case 96:
                case 97:
                case 98:
                case 99:
                    // Steps 88 to 99 do no loading; they only shorten the interval to 0.01 seconds
                    // so the percentage climbs quickly to 100.
                    _maxEmptyLoopTime = 0.01f;
                    _step++;
                    break;
                case 100:
                    // The last step does not increase _step, so the counter stays at 100, and
                    // _isLoadFinsh stops any further steps.
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.AUDIT);
                    _isLoadFinsh = true;
                    break;

            }

        }


    }
}
