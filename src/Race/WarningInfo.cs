/*
 * Warning payload; both fields stay at -1 until set.
 */
namespace Race
{
	public class WarningInfo
	{
		public float _userID = -1;
		public float _remainTime = -1;
	}
}
