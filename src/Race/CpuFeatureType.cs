/*
 * Enumerates CPU feature kinds, with UNKNOWN as zero, which is the default value.
 */
using Race;
using UnityEngine;

namespace Race
{
    public enum CpuFeatureType
    {
        UNKNOWN = 0,
        VFP = 1,
        VFPV3 = 2,
        NEON = 3
    }

}
