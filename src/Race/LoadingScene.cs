/*
 * Loading scene that sets itself to the login scene type before the base enter runs and adds
 * nothing of its own on exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Race
{
    public class LoadingScene : BaseScene
    {

        public LoadingScene() { }

        public override void onEnter()
        {
            _type = SceneType.LOGINSCENE;
            base.onEnter();
        }

        public override void onExit()
        {
            base.onExit();
        }


    }
}
