/*
 * Tracks one achievement's progress: byte id, category, current state and a float progress rate,
 * all public fields defaulting to zero.
 */
namespace Race
{
	public class AchievementInfoEntity
	{
		/// <summary>
		/// 成就唯一id
		/// </summary>
		public byte _Id;
		/// <summary>
		/// 成就类型
		/// </summary>
		public AchievementConstant.AchievementType _type;
		/// <summary>
		/// 成就状态
		/// </summary>
		public AchievementConstant.State _state;
		/// <summary>
		/// 成就进度
		/// </summary>
		public float _rate;

		public AchievementInfoEntity ()
		{
		}
	}
}
