/*
 * Per-stage progress: id, unlock flag, star flags keyed by star index, and a new-unlock flag.
 * _gainStarMap is not created here, so it stays null until assigned.
 */
using System.Collections.Generic;

namespace Race
{
	public class StageInfoEntity
	{
		public StageInfoEntity ()
		{
		}

		public byte _stageId { get; set;}
		/// <summary>
		/// 是否解锁
		/// </summary>
		public bool _isUnlock{ get; set;}

		/// <summary>
		/// 是否获取了1-3星 false=没有获取 true=已获取
		/// </summary>
		public Dictionary<byte,bool> _gainStarMap { get; set;}

		/// <summary>
		/// 是否为新解锁要变灰 不变灰的bug
		/// </summary>
		/// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
		public bool _isNew { get; set; }
	}
}
