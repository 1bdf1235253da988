namespace Race
{
    /// <summary>
    /// The nitro effect and sound ids that the boost buffs play on their car. Effect ids are
    /// EffectType bits, so the four player-only nitro visuals answer only on the player's car.
    /// The two effects that removeAllAccBuff cuts at once with a single immediate stop are the
    /// ones whose play requests such a stop discards (NosWindLine, NosRadialBlur); the other two
    /// keep their own request counts. Sound ids are rows of Sound/Sound_data.xd.
    /// </summary>
    public static class CarArt
    {
        public const int NOS_EFFECT = (int)EffectType.Nos;
        public const int SINGLE_NOS_EFFECT = (int)EffectType.LightTrail;
        public const int SKY_EFFECT = (int)EffectType.NosWindLineByCam;
        public const int CURVE_EFFECT = (int)EffectType.NosWindLine;
        public const int BIG_NOS_EFFECT = (int)EffectType.NosRadialBlur;
        /// <summary>
        /// The ice look is the tyre marks: TireMask swaps to its ice set while the car has the
        /// ice road buff.
        /// </summary>
        public const int ICE_ROAD_EFFECT = (int)EffectType.TireMask;

        public const int NOS_SOUND = AudioManager.SOUNBD_NOS;
        public const int NOS_IGNITION_SOUND = AudioManager.SOUND_WIND_NOS;
    }
}
