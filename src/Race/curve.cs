/*
 * A MonoBehaviour that holds three animation curves set in the inspector and exposes them through
 * ICurve getters.
 */
using UnityEngine;

namespace Race
{
	public class curve : MonoBehaviour, ICurve
	{
		public AnimationCurve PositionCurve;

		public AnimationCurve ScaleCurve;

		public AnimationCurve ApaCurve;

		public AnimationCurve returnPositionCurve()
		{
			return PositionCurve;
		}

		public AnimationCurve returnScaleCurve()
		{
			return ScaleCurve;
		}

		public AnimationCurve returnApaCurve()
		{
			return ApaCurve;
		}
	}
}
