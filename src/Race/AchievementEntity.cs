/*
 * Holds the player's achievements in five dictionaries, one per category, each keyed by a byte
 * achievement id. The constructor creates all five empty, so reading or adding right after
 * construction never meets a null dictionary. The fields stay public, so any of them can still be
 * replaced later.
 */
using System.Collections.Generic;

namespace Race
{
	public class AchievementEntity
	{
		/// <summary>
		/// 经典成就成就列表
		/// </summary>
		public Dictionary<byte,AchievementInfoEntity> _clasicalMap;
		/// <summary>
		/// 道具成就成就列表
		/// </summary>
		public Dictionary<byte,AchievementInfoEntity> _itemMap;
		/// <summary>
		/// 人物成就列表
		/// </summary>
		public Dictionary<byte,AchievementInfoEntity> _roleMap;
		/// <summary>
		/// 飞机配件成就列表
		/// </summary>
		public Dictionary<byte,AchievementInfoEntity> _modMap;
		/// <summary>
		/// 其他类的成就列表
		/// </summary>
		public Dictionary<byte,AchievementInfoEntity> _otherMap;

		public AchievementEntity ()
		{
			_clasicalMap = new Dictionary<byte, AchievementInfoEntity> ();
			_itemMap = new Dictionary<byte, AchievementInfoEntity> ();
			_roleMap = new Dictionary<byte, AchievementInfoEntity> ();
			_modMap = new Dictionary<byte, AchievementInfoEntity> ();
			_otherMap = new Dictionary<byte, AchievementInfoEntity> ();
		}

	}
}
