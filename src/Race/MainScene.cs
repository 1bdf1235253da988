/*
 * Enters and leaves the main city scene. The first entry only opens the CG view and sets
 * _isEnterMain. Later entries build a MainSceneManager, open the city views and finish in
 * enterMainSceneCallback. That callback either sends an unfinished guide straight into a textbook
 * race or sets up city audio, reward popups and guide prompts. onExit recycles the manager when
 * one was built.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Timers;

namespace Race
{
    public class MainScene : BaseScene
    {
        /// <summary>
        /// Stays null after a first entry, because only the second branch creates it.
        /// </summary>
        public MainSceneManager _mainSceneManager;
        public MainScene() { }

        public override void onEnter()
        {
            _type = SceneType.MAINSCENE;
            base.onEnter();

            if (Singleton<LifeCycleState>.Instance._isEnterMain)
            {
                Singleton<BusinessManager>.Instance._guideBiz.clearArchive();
                NotificationCenter.getInstance().notify(RegNotify.GameState, RaceControllerBase.GAMESTATE.NOTMATH);
                
                // On each new manager, setMainScene runs before init.
                _mainSceneManager = new MainSceneManager();
                _mainSceneManager.setMainScene();
                _mainSceneManager.init();
                NotificationCenter.getInstance().notify(RegNotify.Resume, null);

                //场景打开时进行成就检测
                Singleton<BusinessManager>.Instance._achievementBiz.checkAll();

                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RESOURCE_BAR);
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MARQUEE);

                Singleton<ViewManager>.Instance.getView();
                // The _viewId left by the previous scene decides the resource bar mode: MAIN,
                // which LoginScene sets on exit, shows the main layout, and any other value shows
                // the arena layout.
                if (Singleton<ViewManager>.Instance._viewId == ViewConstant.ViewId.MAIN)
                {
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEvent.SHOW_MAIN));
                }
                else
                {
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ViewEvent.SHOW_ARENA));
                }

                if (Singleton<BusinessManager>.Instance._raceBiz._isLicenseFail)
                { Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LICENSE); }

                // Runs only after all the city views above have been requested.
                enterMainSceneCallback();

            }
            else
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.CG);
                Singleton<LifeCycleState>.Instance._isEnterMain = true;
            }

        }

        public override void onExit()
        {
            base.onExit();

            // Covers the first-entry case, where no manager was built.
            if (_mainSceneManager != null)
            {
                _mainSceneManager.recycle();
            }
        }

        public void enterMainSceneCallback()
        {
            Singleton<BusinessManager>.Instance._guideBiz.cleanTextBookGuide();
            // Any unfinished guide sends the player into a race built from the first entry in
            // _unfinish. testData is posted before the PVE response message, then the race scene
            // loads and city music is swapped for guide music.
            if (Singleton<EntityManager>.Instance._guideEnity._unfinish.Count > 0)
            {
                RaceDataPVE msg = Singleton<BusinessManager>.Instance._raceBiz.initTextbook(Singleton<EntityManager>.Instance._guideEnity._unfinish[0]);
                NotificationCenter.getInstance().postMessage(NotifyEnum.NETWORK_MESSAGE_CLIENT_SERVERSENDDATA, Singleton<BusinessManager>.Instance._raceBiz.testData);
                NotificationCenter.getInstance().postMessage(NotifyEnum.NETWORK_MESSAGE_OPENPVE_RSP, msg);
                SceneManager.GetInstance().LoadScene(SceneType.RACESCENE, false);
                AudioManager.Instance.stop(AudioConstant.CITYBG);
                AudioManager.Instance.play(AudioConstant.GUIDEBGM);
            }
            else
            {
                AudioManager.Instance.playBG(AudioConstant.CITYBG);
                Singleton<LogicSceneManager>.Instance._type = ScenceType.Main;
                Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.awardCheck();
                // The main message popup opens only when a ladder reward exists with at least one
                // award, no such popup is already open, and all ladder guides are finished.
                if (Singleton<EntityManager>.Instance._ladderEntity._reward != null && Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo.Count > 0
                    && Singleton<ViewManager>.Instance._popUpViewManager.getViewById(ViewConstant.ViewId.MAIN_MASSAGE) == null
                    && Singleton<BusinessManager>.Instance._ladderBiz.isFinishAllGuide()
                    )
                {
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MAIN_MASSAGE);

                }
                Singleton<GuideManager>.Instance.update();
                // Guide choice opens only when _guideType is 0 and IS_HAS_GUIDE is set, and it is
                // checked after GuideManager has updated.
                if (Singleton<EntityManager>.Instance._guideEnity._guideType == 0 && GuideProcess.IS_HAS_GUIDE)
                {
                    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GUIDECHOOSE);
                }
            }
        }
    }
}
