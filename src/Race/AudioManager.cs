/*
 * Plays sound effects and background music, using one AudioSource per sound id on a persistent
 * AudioRoot object. The sources are kept in a dictionary built once, when the lazily created
 * singleton is first used. play and playOneShot refuse the two background ids, which only playBG
 * starts, and every start is gated by the user's sound setting. A second group of methods works on
 * a map of sources owned by the caller, for example a car's, and also depends on the effect
 * switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    public class AudioManager : GameObj
    {
        protected static AudioManager s_instance;

        private Dictionary<int, AudioSource> _soundMap;
        private Transform _audioRootTrans;
        private List<AudioSource> _audioSources = new List<AudioSource>();
        bool _bg_switch = true;
        bool _effect_switch = true;

        public const int SOUND_GAME_IN_BG = 1;
        public const int SOUND_GAME_OUT_BG = 2;
        public const int SOUND_ROCKET_EXPLODE = 3;
        public const int SOUND_ROCKET_LAUNCH = 4;
        public const int SOUND_SHIELD = 5;
        public const int SOUND_COUNTDOWN_1 = 6;
        public const int SOUND_COUNTDOWN_2 = 7;
        public const int SOUND_COUNTDOWN_3 = 8;
        public const int SOUND_BUTTON = 9;
        public const int SOUND_DRIFT = 10;
        public const int SOUDN_CRUSH = 11;
        public const int SOUNBD_NOS = 12;
        public const int SOUND_ITEM_PICK_UP = 13;
        public const int SOUND_LANDMINDE_SET = 14;
        public const int SOUND_WIN_SETTLE = 15;
        public const int SOUND_FAIL_SETTLE = 16;
        public const int SOUND_TOGROUND = 17;
        public const int SOUND_AIR_SHIP = 18;
        public const int SOUND_FROZEN = 19;
        public const int SOUND_ICE = 20;
        public const int SOUND_ANGEL = 21;
        public const int SOUND_CONFINE = 22;
        public const int SOUND_PROSIT_GET = 23;
        public const int SOUND_CAR_START = 24;
        public const int SOUND_MOTOR = 25;
        public const int SOUND_LANDMINDE_EXPLODE = 26;
        public const int SOUND_TYRESLIP = 27;
        public const int SOUND_PUTBOX = 28;
        public const int SOUND_AIRSHIPR_HIT = 29;
        public const int SOUND_CONFINE_HIT = 30;
        public const int SOUND_LOTTERY = 31;
        public const int SOUND_WIND_NOS = 32;
        public const int SOUND_TYPE_WRITER = 33;

        /// <summary>
        /// Created on first access; the constructor loads every clip, so that first access carries
        /// the loading cost.
        /// </summary>
        public static AudioManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new AudioManager();
                }
                return s_instance;
            }
        }

        public AudioManager()
        {
            // Reuses an AudioRoot already in the scene; only a root created here is marked to
            // survive scene loads.
            GameObject a = UnityEngine.GameObject.Find("AudioRoot");
            if (a == null)
            {
                a = new GameObject("AudioRoot");
                UnityEngine.Object.DontDestroyOnLoad(a);
            }
            _audioRootTrans = a.transform;
            _soundMap = new Dictionary<int, AudioSource>();

            List<SoundData> soundDataList = SoundData._uiSound;
            // Any exception, for example a repeated id rejected by Dictionary.Add, ends loading at
            // that point and keeps the sounds added so far.
            try
            {
                for(int i = 0 ; i < soundDataList.Count; ++ i)
                {
                    // A resource that is not found gives a null clip, which is still registered
                    // under its id.
                    add(soundDataList[i]._soundId, Resources.Load(soundDataList[i]._soundPath, typeof(AudioClip)) as AudioClip, soundDataList[i]._isLoop, soundDataList[i]._volume);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void fixedUpdate(float dt)
        {
        }

        public override void update(float dt)
        {
        }
        public bool getBgSwitch()
        {
            return _bg_switch;
        }

        public bool getEffectSwitch()
        {
            return _effect_switch;
        }
        public void stopAll()
        {
            foreach(var soundMap in _soundMap)
            {
                soundMap.Value.Stop();
            }
        }
        /// <summary>
        /// Pauses every registered source, music included.
        /// </summary>
        public void playPause()
        {
            List<int> soundIDs = new List<int>(_soundMap.Keys);
            for(int i = 0 ; i < soundIDs.Count; ++ i)
            {
                if(_soundMap[soundIDs[i]] != null)
                {
                    _soundMap[soundIDs[i]].Pause();
                }
            }
        }
        /// <summary>
        /// Each sound gets its own component on the root so that several can play at once;
        /// playOnAwake is off so nothing sounds when it is added.
        /// </summary>
        private void add(int sfx, AudioClip clip, bool isLoop, float volume)
        {
            AudioSource audio = _audioRootTrans.gameObject.AddComponent<AudioSource>();
            audio.playOnAwake = false;
            audio.clip = clip;
            audio.loop = isLoop;
            audio.volume = volume;
            _soundMap.Add(sfx, audio);

        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an unregistered id; stop behaves
        /// the same way.
        /// </summary>
        public AudioSource getAudioSource(int sfx)
        {
            return _soundMap[sfx];
        }
        
        public void play(int sfx)
        {
            AudioSource audio = null;
            // Background ids are refused here so that music only starts through playBG.
            if (sfx == SOUND_GAME_IN_BG || sfx == SOUND_GAME_OUT_BG)
            {
                return;
            }
            if (!Singleton<EntityManager>.Instance._userEntity._isOpenSound)
            {
                return;
            }
            if (_soundMap.TryGetValue(sfx, out audio) && null != audio)
            {
                audio.Play();
            }
        }

        public void playOneShot(int sfx)
        {
            AudioSource audio = null;
            if (sfx == SOUND_GAME_IN_BG || sfx == SOUND_GAME_OUT_BG)
            {
                return;
            }
            if (!Singleton<EntityManager>.Instance._userEntity._isOpenSound)
            {
                return;
            }
            if (_soundMap.TryGetValue(sfx, out audio) && null != audio)
            {
                // PlayOneShot lets repeated calls overlap instead of restarting the clip.
                audio.PlayOneShot(audio.clip, audio.volume);
            }
        }

        public void playBG(int sfx)
        {
            // Music stops before the sound setting is checked, so with sound off, or for an id
            // that is not background music, this call only silences the music.
            stopBG();
            AudioSource audio = null;
            switch (sfx)
            {
                case SOUND_GAME_IN_BG:
                case SOUND_GAME_OUT_BG:
                    if (!Singleton<EntityManager>.Instance._userEntity._isOpenSound)
                    {
                        break;
                    }
                    if (_soundMap.TryGetValue(sfx, out audio) && null != audio)
                    {
                        audio.Play();
                    }
                    break;
            }
        }

        public void playForCar(Dictionary<int, AudioSource> soundMap, int sfx)
        {
            if (!Singleton<EntityManager>.Instance._userEntity._isOpenSound)
            {
                return;
            }
            if (soundMap.ContainsKey(sfx) && null != soundMap[sfx])
            {
                // Starts the sound only if it is not already playing, so repeated calls do not
                // restart it.
                if (!soundMap[sfx].isPlaying && _effect_switch)
                {
                    soundMap[sfx].Play();
                }
            }
        }
        /// <summary>
        /// Pausing and resuming ignore the sound setting and depend only on the effect switch.
        /// </summary>
        public void pauseForCar(Dictionary<int, AudioSource> soundMap, int sfx)
        {
            if (soundMap.ContainsKey(sfx) && null != soundMap[sfx])
            {
                if(_effect_switch)
                {
                    soundMap[sfx].Pause();
                }                
            }
        }

        public void unPauseForCar(Dictionary<int, AudioSource> soundMap, int sfx)
        {
            if(soundMap.ContainsKey(sfx) && null != soundMap[sfx])
            {
                if(_effect_switch)
                {
                    soundMap[sfx].UnPause();
                }
            }
        }

        /// <summary>
        /// Stopping is not gated, so it always silences a registered sound.
        /// </summary>
        public void stopForCar(Dictionary<int, AudioSource> soundMap, int sfx)
        {
            if (soundMap.ContainsKey(sfx) && null != soundMap[sfx])
            {
                soundMap[sfx].Stop();                
            }
        }

        public void stop(int sfx)
        {
            if (_soundMap[sfx] != null)
            {
                _soundMap[sfx].Stop();
            }
        }

        /// <summary>
        /// Stops only the two background ids; effect sounds keep playing.
        /// </summary>
        public void stopBG()
        {
            List<int> soundIDs =new List<int>(_soundMap.Keys);
            for(int i = 0 ; i < soundIDs.Count; ++ i)
            {
                if (_soundMap[soundIDs[i]] != null)
                {
                    if(soundIDs[i] == SOUND_GAME_IN_BG || soundIDs[i] == SOUND_GAME_OUT_BG)
                    _soundMap[soundIDs[i]].Stop();
                }
            }
        }
    }
}
