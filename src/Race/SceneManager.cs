/*
 * Switches the game between its engine scenes. LoadScene tells the logic scene manager at once
 * that the current scene is left, has the engine load the scene of the new type (built from
 * Resources/Scenes/<name>), and tells it that the new scene is entered once the load is done. The
 * callbacks come from LogicSceneManager.init through setDelegate.
 */
using System.Collections;
using UnityEngine;

namespace Race
{
    public class SceneManager : MonoSingleton<SceneManager>
    {
        private SceneLoadDelegate _onEnter;
        private SceneLoadDelegate _onExit;
        private int _loadId;

        public SceneType _curType { get; private set; } = SceneType.UNKNOWN;

        public static SceneManager GetInstance()
        {
            return Instance;
        }

        public void setDelegate(SceneLoadDelegate onEnter, SceneLoadDelegate onExit)
        {
            _onEnter = onEnter;
            _onExit = onExit;
        }

        /// <summary>
        /// No caller passes true for flag, so it changes nothing.
        /// </summary>
        public void LoadScene(SceneType type, bool flag = false)
        {
            if (_onExit != null)
            {
                _onExit(_curType);
            }
            _curType = type;
            _loadId++;
            string name = getSceneName(type);
            if (name == null)
            {
                enter(type);
                return;
            }
            // The engine loads the scene at the end of the frame, destroying every object that is
            // not kept across loads. The new scene is entered once the load is done, so what it
            // builds is not destroyed by the load.
            AsyncOperation load = global::UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
            StartCoroutine(enterWhenLoaded(type, _loadId, load));
        }

        private IEnumerator enterWhenLoaded(SceneType type, int loadId, AsyncOperation load)
        {
            yield return load;
            // A later LoadScene made during the wait enters its own scene instead.
            if (loadId == _loadId)
            {
                enter(type);
            }
        }

        private void enter(SceneType type)
        {
            if (_onEnter != null)
            {
                _onEnter(type);
            }
        }

        /// <summary>
        /// Engine scene of each type, named like the logic scene classes (LoginScene, MainScene,
        /// LoadingScene, RaceScene) and the UI prefab folders of those scenes.
        /// </summary>
        private static string getSceneName(SceneType type)
        {
            switch (type)
            {
                case SceneType.LAUNCHER: return "Launcher";
                case SceneType.LOGINSCENE: return "LoginScene";
                case SceneType.MAINSCENE: return "MainScene";
                case SceneType.LOADSCENE: return "LoadingScene";
                case SceneType.RACESCENE: return "RaceScene";
                case SceneType.EMPTYSCENE: return "EmptyScene";
                default: return null;
            }
        }
    }
}
