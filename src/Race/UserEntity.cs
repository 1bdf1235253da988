/*
 * Holds the player's profile and settings: device and player ids, name, icon, first-run flags,
 * license level, sound switch, performance value and a map of currency and prop totals. The
 * constructor sets nothing, so _propMap and _name stay null until assigned.
 */
using System.Collections.Generic;

namespace Race
{
	public class UserEntity
	{
		public const string defaultName = "你";

		public UserEntity() {}

        public string _deviceId
		{
			get;
			set;
		}

        public int playerId { get; set; }

		public string _name
		{
			get;
			set;
		}
		public int _iconId
		{
			get;
			set;
		}
		/// <summary>
		/// 游戏已开启
		/// </summary>
		public bool _isOpenedGame
		{
			get;
			set;
		}


		public bool _isFirstRanking
		{
			get;
			set;
		}

		public byte _licenseLevel
		{
			get;
			set;
		}

		public bool _isOpenSound { get; set; }
        /// <summary>
        /// 整体赛车能力指标
        /// </summary>
        public int _PRValue { get; set; }
        /// <summary>
        /// 货币和道具的总资产
        /// </summary>
        public Dictionary<UserConstant.PropType, int> _propMap { get; set; }
	}
}
