namespace Race
{
    /// <summary>
    /// Payloads of the race camera notifications: the size of a hit shake and whether the car is
    /// drifting.
    /// </summary>
    public class CarAlphaSystem
    {
        /// <summary>
        /// MIN is a light hit (short shake), MAX a heavy one such as landing.
        /// </summary>
        public enum AlphaHit
        {
            MIN,
            MAX
        }

        public enum AlphaShader
        {
            kNormal,
            kDrift
        }
    }
}
