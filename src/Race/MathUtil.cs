/*
 * Compares floats by relative difference: equal values pass, otherwise the gap divided by the sum
 * of magnitudes must be under 0.0001, so 1.0 and 1.00005 match (0.00005 / 2.00005 ≈ 0.000025). A
 * zero operand switches to an absolute test.
 */
using System;

namespace Race
{
    public class MathUtil
    {
        public static bool NearlyEqual(float value1, float value2)
        {
            float unitsInLastPlace = 0.0001f;

            float absValue1 = Math.Abs(value1);
            float absValue2 = Math.Abs(value2);
            float difference = Math.Abs(value1 - value2);

            if (value1 == value2)
            {
                return true;
            }
            else
            if (value1 == 0 || value2 == 0 || difference < Single.Epsilon)
            {
                return difference < unitsInLastPlace;
            }

            return ((difference / (absValue1 + absValue2)) < unitsInLastPlace);
        }

    }
}
