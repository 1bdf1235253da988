namespace Race
{
    /// <summary>
    /// Sound ids of Sound/Sound_data.xd (UI group) for single effects.
    /// </summary>
    public class AudioClipNames
    {
        public const int BOOM_EFFECT = 36;
    }
}
