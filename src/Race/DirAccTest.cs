/*
 * Static timing and acceleration defaults that every caller shares and can change.
 */
namespace Race
{
	public class DirAccTest
    {
		public static float _waitTime = 0.18f;
		public static float _accAdd = 0.25f;
		public static float _during = 0.5f;
		public static float _dirDuring = 0.75f;
	}
}
