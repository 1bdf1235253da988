using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// One sound of Sound_data.xd. The loaded sounds are kept in two groups: car sounds (played by
    /// the cars) and UI sounds (played by AudioManager).
    /// </summary>
    public class SoundData
    {
        public static List<SoundData> _carSound = new List<SoundData>();
        public static List<SoundData> _uiSound = new List<SoundData>();

        public short _soundId;
        public string _soundPath;
        public bool _isLoop;
        public float _volume;

        public SoundData(short id, string path, bool isLoop, float volume)
        {
            _soundId = id;
            _soundPath = path;
            _isLoop = isLoop;
            _volume = volume;
        }

        public static void addCarSound(SoundData data)
        {
            _carSound.Add(data);
        }

        public static void addUISound(SoundData data)
        {
            _uiSound.Add(data);
        }
    }
}
