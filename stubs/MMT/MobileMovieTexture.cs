// Stand-in for Mobile Movie Texture's MobileMovieTexture: decodes nothing, so a movie that is started and unpaused finishes on its next frame.
using UnityEngine;

namespace MMT
{
    public class MobileMovieTexture : MonoBehaviour
    {
        public delegate void OnFinished(MobileMovieTexture sender);

        public event OnFinished onFinished;

        [SerializeField] private string m_path;
        private bool m_pause;
        private bool m_playing;

        public string Path { get { return m_path; } set { m_path = value; } }

        public bool Pause { get { return m_pause; } set { m_pause = value; } }

        // Plays on start, as the component's play-automatically default does.
        private void Start() { m_playing = true; }

        public void Stop() { m_playing = false; }

        private void Update()
        {
            if (!m_playing || m_pause)
                return;
            m_playing = false;
            if (onFinished != null)
                onFinished(this);
        }
    }
}
