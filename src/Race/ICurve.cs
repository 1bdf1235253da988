/*
 * Supplies three AnimationCurves: position, scale and Apa.
 */
using UnityEngine;

namespace Race
{
    public interface ICurve
    {
        AnimationCurve returnPositionCurve();
        AnimationCurve returnScaleCurve();
        AnimationCurve returnApaCurve();
    }
}
