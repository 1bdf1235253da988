/*
 * Starts the game's managers in the order they depend on each other. launcheGame runs in
 * Launcher.Awake, before the first scene loads; initStep1 to initStep4 and enterMain run at the
 * loading screen's steps 1, 3, 4, 68 and 69, around the table loading of steps 2 and 5 to 66.
 */
namespace Race
{
    public class LifeCycleManager : Singleton<LifeCycleManager>
    {
        public void launcheGame()
        {
            // The scene callbacks must be registered before any scene loads.
            Singleton<LogicSceneManager>.Instance.init();
            // The protocol controllers subscribe to the Http that NetworkManager creates.
            Singleton<NetworkManager>.Instance.init();
            Singleton<ProtocolControllerManager>.Instance.init();
            // The loading screen shows a random tip as soon as it opens, before step 1, and step 2
            // reads the device table into the store made here.
            Singleton<DaoManager>.Instance.init();
            Singleton<DaoManager>.Instance._commonDao.loadRandomTipData();
            // Replies can arrive from the first frames (the heartbeat asks for the marquee at once)
            // and go to the business modules; building those reads the user entity (RaceBiz), so
            // the entities come first. From step 5 on the save is read into these entities.
            Singleton<EntityManager>.Instance.init();
            Singleton<BusinessManager>.Instance.init();
        }

        /// <summary>
        /// Stores, entities and business modules are up since launcheGame; nothing is left for
        /// this step.
        /// </summary>
        public void initStep1()
        {
        }

        /// <summary>
        /// The device table is in (step 2); QualityManager matches the device against it by itself
        /// when a level is first read, so nothing is left to set up here.
        /// </summary>
        public void initStep2()
        {
        }

        /// <summary>
        /// Nothing waits on this step: the platform bridge sets itself up when first used.
        /// </summary>
        public void initStep3()
        {
        }

        /// <summary>
        /// All tables and the save are loaded: a returning player logs in (a new player logs in
        /// once the archive is made).
        /// </summary>
        public void initStep4()
        {
            Singleton<ProtocolControllerManager>.Instance._loginProtocolController.login();
        }

        /// <summary>
        /// The guides and the function unlocks start with the main city; they need the guide
        /// tables and the saved guide state.
        /// </summary>
        public void enterMain()
        {
            Singleton<GuideManager>.Instance.init();
        }
    }
}
