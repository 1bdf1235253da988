/*
 * Intro movie shown on the first entry to the city. The CG prefab carries a CGPlayer; when the
 * movie ends (or is stopped) the view closes, remembers that the CG has been played, and opens the
 * loading view.
 */
namespace Race
{
    public class CGView : PopUpBaseView
    {
        public delegate void PlayerHandler();

        private ICGPlayer _player;

        public CGView()
        {
        }

        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/CG/CGView", Singleton<ViewManager>.Instance._UIRoot2D);
            _player = _viewObj.GetComponent<CGPlayer>();
            _player.setDelegate(onPlayFinished);
            _player.playCG();
        }

        private void onPlayFinished()
        {
            if (isClosed)
            {
                return;
            }
            PlayerPrefsHelper.SaveBool("CGPlayFinsh", true);
            close();
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LOGIN);
        }
    }
}
