/*
 * Turns scene-load notifications into scene state objects. init registers enterScene and exitScene
 * as callbacks with the scene manager. enterScene then builds a fresh scene object and category
 * for the loaded scene type and calls its onEnter, and exitScene calls onExit on whatever scene is
 * current.
 */
namespace Race
{
    public class LogicSceneManager : Singleton<LogicSceneManager>
    {
        public BaseScene _curScene { get; private set; }

        public ScenceType _type { get; set; }
    
        public void init()
        {
            _curScene = null;

            // Callbacks are registered only here, so init must run before any scene loads or no
            // state is built.
            MonoSingleton<SceneManager>.Instance.setDelegate(enterScene, exitScene);
        }
        /// <summary>
        /// 进入场景状态
        /// </summary>
        /// <param name="type"></param>
        public void enterScene(SceneType type)
        {
            switch (type)
            {
                case SceneType.UNKNOWN:
                    _curScene = null;
                    _type = ScenceType.Null;
                    break;
                case SceneType.LOGINSCENE:
                    _curScene = new LoginScene();
                    _type = ScenceType.Login;
                    break;
                case SceneType.MAINSCENE:
                    _curScene = new MainScene();
                    _type = ScenceType.EnterMain;
                    break;
                case SceneType.LOADSCENE:
                    _curScene = new LoadingScene();
                    _type = ScenceType.Loading;
                    break;
                case SceneType.RACESCENE:
                    _curScene = new RaceScene();
                    _type = ScenceType.Race;
                    break;
                case SceneType.EMPTYSCENE:
                    _curScene = null;
                    _type = ScenceType.Empty;
                    break;
                // An unlisted type leaves _curScene and _type as they were, so the existing
                // scene's onEnter runs again below.
                default:
                    break;
            }
            // UNKNOWN and EMPTYSCENE have no scene object, so they get no onEnter.
            if (_curScene != null)
            {
                _curScene.onEnter();
            }   
        }

        public void exitScene(SceneType type)
        {
            // The type argument is ignored, and _curScene is not cleared; it stays until the next
            // enterScene replaces it.
            if (_curScene != null)
            {
                _curScene.onExit();
            }
        }
    }
}
