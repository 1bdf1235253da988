/*
 * One reward line: a prop type and the amount granted.
 */
namespace Race
{
	public class AchievementRewardData
	{
		public UserConstant.PropType _type;
		public int _value;

		public AchievementRewardData ()
		{}
	}
}
