/*
 * Reads the sound table field by field, builds a SoundData for each record and registers it as a
 * car or UI sound through SoundData's static methods.
 */
namespace Race{
    public class SoundDao{

        public SoundDao()
        { 
            
        }
        /// <summary>
        /// 加载声音资源
        /// </summary>
        public void loadDataFromXd()
        {
            SReader sr = SReader.Create("Sound/Sound_data.xd");
            for (int i = 0; i < sr.RecordCount; i++)
            {
                SoundTemData data = new SoundTemData();
                // Fields are read in a fixed order that must match the record layout in the file:
                // short ID, string path, signed-byte loop flag, float volume, byte car flag.
                data._soundId = sr.ReadShort();
                data._soundPath = sr.ReadString();
                // Only 1 means looping; any other value gives false.
                if (sr.ReadSByte() == 1)
                {
                    data._isLoop = true;
                }
                else
                {
                    data._isLoop = false;
                }
                data._volume = sr.ReadFloat();
                data._isCarSound = sr.ReadByte();
                SoundData soundData = new SoundData(data._soundId, data._soundPath, data._isLoop, data._volume);
                // Car flag 1 registers a car sound; every other value registers a UI sound.
                if (data._isCarSound == 1)
                {
                    SoundData.addCarSound(soundData);
                }
                else
                {
                    SoundData.addUISound(soundData);
                }           
            }
            sr.Close();
        }
    }

    /// <summary>
    /// Holds one record's raw fields until they are passed to the SoundData constructor.
    /// </summary>
    public class SoundTemData{
        public short _soundId;
        public string _soundPath =string.Empty;
        public bool _isLoop;
        public float _volume;
        public byte _isCarSound;

        public SoundTemData()
        {

        }
    }
}
