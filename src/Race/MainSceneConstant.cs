/*
 * View event codes that MainView handles under the name MainSceneConstant, equal to the codes its
 * senders use: the day card received (StoreView), the ladder rank view (LadderProtocolController)
 * and the unlock buttons refresh (LevelView).
 */
namespace Race
{
    public static class MainSceneConstant
    {
        public const int EVT_RECEIVE_DAY_CARD = 10104;
        public const int EVT_SHOW_RANK_VIEW = 10106;
        public const int EVT_REFRESH_UNLOCK_BTN_STATE = 10107;
    }
}
