/*
 * State for a card product: whether it was bought, how many days were claimed, and the last claim
 * day stored as an int.
 */
namespace Race
{
	public class CardProductEntity
	{
		public CardProductEntity ()
		{}

		/// <summary>
		/// 是否恶购买
		/// </summary>
		public bool _isBuy{get;set;}
		/// <summary>
		/// 已领取的天数
		/// </summary>
		public int _receivedDay {get;set;}
		/// <summary>
		/// 上次领取日期 只包含年月日 有时差问题 可以忽略
		/// </summary>
		public int _lastReceiveDay {get;set;}

	}
}
