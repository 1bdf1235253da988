namespace Race
{
    /// <summary>
    /// A further bit of RaceControllerBase._pause_flag, beside RACE_PAUSE, RACE_NOT_START and
    /// RACE_END_AWARD (0x1 to 0x4): while FLAG_CAMERA is set the race camera is not updated.
    /// </summary>
    public static class PAUSE_FLAG
    {
        public const uint FLAG_CAMERA = 0x00000008;
    }
}
