/*
 * Quality tiers from WORST to HIGH, with zero meaning unknown.
 */
using UnityEngine;


namespace Race
{
    public enum QualityLevel
    {
        UNONWN = 0,
        WORST = 1,
        LOW = 2,
        MID = 3,
        HIGH = 4,
    }
}
