/*
 * Runs the stage-selection popup. init binds the prefab under the 2D UI root, builds the stage
 * scroll control, sends event 31705 to the resource bar and event 31714 one frame later, then
 * requests a blurred 3D backdrop. The view is set active in the blur callback, which then hands
 * hiding the garage to XTool.DelayCallEndOfFrame. Event 30010 reverses this: it releases the blur,
 * closes the view, opens the main view, shows the garage again and notifies the resource bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


namespace Race
{
    public class LevelView : PopUpBaseView
   {
        /// <summary>
        /// Created by initStageInfo and null until then, so refreshStageInfo does nothing before
        /// that call.
        /// </summary>
        private StageInfoView _stageInfoView;
        /// <summary>
        /// Created only in init; onUpdate and close dereference it, so they rely on init having run
        /// first.
        /// </summary>
        private StageScrollView _uiControl;
        [SerializeField]
        public int _stageId;
        public StageDao _stage;

        private RawImage _groundGlass;

        public Transform _carScrollView;
        /// <summary>
        /// List position last passed to refreshStageInfo.
        /// </summary>
        private int _listId;
        
        //init
        public override void init()
        {
            base.init();
            _viewID = ViewConstant.ViewId.LEVEL;
            bindTarget(
                "UI/Prefab/MainScene/Main/LevelView",
                Singleton<ViewManager>.Instance._UIRoot2D
            );
            _carScrollView = _viewObj.Find("Bg/Mask/ScrollView");
            //init blur
            _groundGlass = _viewObj.Find("Bg/BgGroundGlass").GetComponent<RawImage>();
           

            _uiControl = new StageScrollView();
            _uiControl.intiScrollView(this);

            Singleton<EventCenter>.Instance.send(
                new ViewEvent(
                    ViewConstant.ViewId.RESOURCE_BAR,
                    31705
                )
            );

            // The second resource bar event goes through a coroutine so that it is sent a frame
            // after the first.
            CoroutineTool.startCoroutine(resourceBarMoveIn());

            // Blur is requested last; the view is shown only once the blurred texture reaches
            // openGroundGlass.
            openBlur();
        }
        private IEnumerator resourceBarMoveIn()
        {
            // Waits one frame, so 31714 always follows 31705 from init.
            yield return null;
            Singleton<EventCenter>.Instance.send(
                new ViewEvent(
                    ViewConstant.ViewId.RESOURCE_BAR,
                    31714
                )
            );
        }
        private void openBlur()
        {
            // openGroundGlass is the callback that receives the GG_3D blurred texture.
            Singleton<ShaderManager>.Instance.openGroundGlass(
                openGroundGlass,
                ShaderManager.GroundGlassType.GG_3D
            );
        }
        private void openGroundGlass(Texture tex)
        {
            _groundGlass.texture = tex;
            _groundGlass.enabled = true;
            _viewObj.gameObject.SetActive(true);
            XTool.DelayCallEndOfFrame(hideMainScene);
        }
        private void hideMainScene()
        {
            // Expects the current logic scene to be a MainScene; the as-cast yields null for any
            // other scene type.
            MainScene mainScene = Singleton<LogicSceneManager>.Instance._curScene as MainScene;
            mainScene._mainSceneManager.hideOrShowGarage(false);
        }
        private void closeBlur()
        {
            // Returns the blur texture to Unity's temporary render-texture pool; the image is
            // cleared and disabled before close runs.
            RenderTexture.ReleaseTemporary(_groundGlass.texture as RenderTexture);
            _groundGlass.texture = null;
            _groundGlass.enabled = false;
            close();
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // Both scroll steps run inside onUpdate, upDate before lateUpdate; onLateUpdate adds
            // nothing beyond the base call.
            _uiControl.upDate();
            _uiControl.lateUpdate();
        }

        public override void onLateUpdate()
        {
            base.onLateUpdate();
        }

        //初始化关卡信息
        public void initStageInfo(int listId)
        {
            // Each call replaces any earlier StageInfoView with a new one.
            _stageInfoView = new StageInfoView();
            _stageInfoView.init(this);
            refreshStageInfo(listId);
        }
        //刷新关卡信息
        public void refreshStageInfo(int listId)
        {
            // Calls made before initStageInfo leave _listId unchanged.
            if (_stageInfoView != null)
            {
                _listId = listId;
                _stageInfoView.refreshStageData(_listId);
                _stageInfoView.refreshStageView(_listId);
            }
            
        }
        //返回MainView
       private void toMainView()
        {
            // Releases the blur and closes this view before the main view is requested.
            closeBlur();
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MAIN);

            MainScene mainScene = Singleton<LogicSceneManager>.Instance._curScene as MainScene;
            mainScene._mainSceneManager.hideOrShowGarage(true);

            // Asks the main view to refresh its unlock button state.
            ViewEvent eventReceive = new ViewEvent(ViewConstant.ViewId.MAIN, MainSceneConstant.EVT_REFRESH_UNLOCK_BTN_STATE);
            Singleton<EventCenter>.Instance.send(eventReceive);
        }

         public override void onReceive(ViewEvent e)
        {
            base.onReceive(e);
            int type = e._eventType;
            switch (type)
            {
                // Event 30010 returns to the main view and then sends 31703 to the resource bar;
                // every other event type is ignored here.
                case 30010:
                    toMainView();
                    Singleton<EventCenter>.Instance.send(
                        new ViewEvent(
                            ViewConstant.ViewId.RESOURCE_BAR,
                            31703
                        )
                    );
                    break;
                default:
                    break;

            }
        }
        public override void close()
        {
            base.close();
            // Detaches the scroll control's handler from its MoveEnd event so it stops reacting
            // after the view closes.
            _uiControl.MoveEnd -= _uiControl.handleEvent;
        }
    }


}
