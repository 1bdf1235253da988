/*
 * Login scene that opens the CG view after the base enter. On exit it sets the view manager's
 * _viewId to MAIN, which MainScene later reads to choose the resource bar mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Race
{
    public class LoginScene : BaseScene
    {


        public LoginScene() { }

        public override void onEnter()
        {
            _type = SceneType.LOGINSCENE;
            base.onEnter();
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.CG);
        }

        public override void onExit()
        {
            base.onExit();
            Singleton<ViewManager>.Instance._viewId = ViewConstant.ViewId.MAIN;
        }
    }
}
