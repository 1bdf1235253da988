/*
 * Plays an intro movie through a MobileMovieTexture and reports its end to a handler given by
 * setDelegate. The movie starts paused and runs only after playCG. A natural finish and stopCG
 * both call the handler.
 */
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 播放CG
    /// </summary>
    public class CGPlayer : MonoBehaviour, ICGPlayer
    {
        private const string FIRST_GAME = "CG_FIRST";
        private MMT.MobileMovieTexture _movieTexture;
        private CGView.PlayerHandler _delegate;

        void Awake()
        {
            _movieTexture = GetComponent<MMT.MobileMovieTexture>();
            _movieTexture.onFinished += OnFinished;
            _movieTexture.Pause = true;

            // Before the first finished playback, sound is forced on; after that, the IsPlaySound
            // setting decides.
            if (PlayerPrefsHelper.GetBool("CGPlayFinsh"))
            {
                bool volume = PlayerPrefsHelper.GetBool("IsPlaySound");
                GetComponent<AudioSource>().enabled = volume;
            }
            else
            {
                GetComponent<AudioSource>().enabled = true;
            }
        }

        void OnDestroy()
        {
            // Unsubscribes so that the movie texture keeps no reference to this destroyed
            // component.
            _movieTexture.onFinished -= OnFinished;
        }

        void OnFinished(MMT.MobileMovieTexture sender)
        {
            Debug.Log(sender.Path + " has finished ");
            playFinshCallback();
        }

        /// <summary>
        /// 终止当前CG，停止播放
        /// </summary>
        public void stopCG()
        {
            _movieTexture.Pause = true;
            _movieTexture.Stop();
            ///播放结束回调
            playFinshCallback();
        }

        /// <summary>
        /// 暂停当前的CG，在播放前需要预处理
        /// </summary>
        public void pauseCG()
        {
        }

        /// <summary>
        /// 播放结束回调,外部提供的callback
        /// </summary>
        public void playFinshCallback()
        {
            // setDelegate must have been called first; invoking the handler when none is set
            // throws.
            _delegate();
        }

        /// <summary>
        /// 开始播放Call
        /// </summary>
        public void playCG()
        {
            _movieTexture.Pause = false;
        }

        public void setDelegate(CGView.PlayerHandler handler)
        {
            _delegate = handler;
        }
    }
}
