namespace Race
{
    /// <summary>
    /// The buff ids that CarPlayer looks for, by what the buff does to the car.
    /// </summary>
    public static class BuffManager
    {
        public const int BUFF_EFFECT_UPSPEED_CONST = BuffBase.BUFF_NOSADDSPEED;
        public const int BUFF_EFFECT_DIR_UP_SPEED = BuffBase.BUFF_DIR_ACC;
        public const int BUFF_EFFECT_UPSPEED_TRIAL_LV1 = BuffBase.BUFF_ACCLV1;
        public const int BUFF_EFFECT_UPSPEED_TRIAL_LV1_FLOOR_2 = BuffBase.BUFF_ACCLV2;
        public const int BUFF_EFFECT_UPSPEED_TRIAL_LV1_FLOOR_3 = BuffBase.BUFF_ACCLV3;
        /// <summary>
        /// The invincible shield keeps the car's speed in collisions.
        /// </summary>
        public const int BUFF_EFFECT_INVINCIBLE = BuffBase.BUFF_SHIELD;
        /// <summary>
        /// An imprisoned car cannot steer.
        /// </summary>
        public const int BUFF_EFFECT_FORBID_ROLL = BuffBase.BUFF_IMPRISON;
        /// <summary>
        /// On an ice road the brake is held, so the car drifts, as CarNPC does while it has the
        /// ice road buff.
        /// </summary>
        public const int BUFF_EFFECT_FORBID_DRIFT = BuffBase.BUFF_ICE_ROAD;
    }
}
