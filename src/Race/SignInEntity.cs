/*
 * Sign-in progress: last sign-in day as an int, whether today is done, and the running count.
 */
namespace Race
{
	public class SignInEntity
	{
		public SignInEntity ()
		{
		}
		/// <summary>
		/// 上次签到日期 只包含年月日
		/// </summary>
		public int _lastSignInDay{ get; set;}

		/// <summary>
		/// 是否已经签到
		/// </summary>
		public bool _isSignInToday { get; set;}

		/// <summary>
		/// 已经签到的次数
		/// </summary>
		public int _signInTimes { get; set;}
	}
}
