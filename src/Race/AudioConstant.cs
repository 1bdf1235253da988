namespace Race
{
    /// <summary>
    /// Sound ids of Sound/Sound_data.xd (UI group) for the background music.
    /// </summary>
    public class AudioConstant
    {
        public const int CITYBG = AudioManager.SOUND_GAME_OUT_BG;
        public const int RACESCENE_BGM1 = AudioManager.SOUND_GAME_IN_BG;
        public const int RACESCENE_BGM2 = 34;
        public const int GUIDEBGM = 35;
    }
}
