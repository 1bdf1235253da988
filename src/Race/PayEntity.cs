/*
 * Groups the week and month card states, both created in the constructor so they are not null
 * unless replaced, plus _showCarIdx.
 */
using Race;

namespace Race
{
	public class PayEntity
	{
		public PayEntity ()
		{
			_weekCardEntity = new WeekCardEntity ();
			_monthCardEntity = new MonthCardEntity ();
		}

		/// <summary>
		/// 周卡数据实体
		/// </summary>
		/// <value>The week card entity.</value>
		public WeekCardEntity _weekCardEntity{get;set;}
		/// <summary>
		/// 月卡数据实体
		/// </summary>
		/// <value>The month card entity.</value>
		public MonthCardEntity _monthCardEntity{get;set;}

		public int _showCarIdx
		{
			get;
			set;
		}
	}
}
