   /// <summary>
   /// Main-scene view registered under the MATCH view id; init binds the MatchView prefab under the
   /// view manager's 2D UI root.
   /// </summary>
   public class MatchView : Race.FirstBaseView
    {
        public MatchView()
        {

        }
        public override void init()
        {
            base.init();
            _viewID = Race.ViewConstant.ViewId.MATCH;
            bindTarget("UI/Prefab/MainScene/Views/MatchView", Race.Singleton<Race.ViewManager>.Instance._UIRoot2D);
        }
    }
