namespace Race
{
    public class GameConstant
    {
        /// <summary>
        /// Car ids (rows of Car/mount_data.xd; car 0 is the BWM and car 2 the F40, which the code
        /// names by number) and role ids (rows of System/role_data.xd).
        /// </summary>
        public static class CarType
        {
            public const byte AE_86 = 1;
            public const byte GTR = 3;
            public const byte LBG = 4;
            public const byte BNFL_N = 5;
            public const byte DZ = 6;
            public const byte BJD = 7;

            public const byte LAO_ZI_XONG = 0;
            public const byte ZHANG_YA_XUAN = 1;
            public const byte SUN_HONG_LEI = 2;
        }
    }
}
