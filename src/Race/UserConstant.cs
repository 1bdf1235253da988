namespace Race
{
    /// <summary>
    /// Player constants. PropType numbers are the prop ids of System/prop_data.xd and of the reward
    /// strings ("type,count;..."). 0 to 5 are left free: mod rewards reuse the ModType value
    /// (0-5) as their key. Data-only props (badges and the like) may use negative ids.
    /// </summary>
    public class UserConstant
    {
        public enum PropType
        {
            UNKNOWN = -1,
            GOLD = 10,
            MOD = 11,
            CLIP = 12,
            EXTRACT_SCROLL = 13,
            WHEEL_SCROLL = 14,
            CAR_SCROLL = 15,
            ROLL_WHEEL = 16,
            ROLL_EXTRACT = 17,
            CAR_GTR = 20,
            CAR_LBG = 21,
            CAR_BNFLN = 22,
            CAR_DZ = 23,
            CAR_BJD = 24,
            CAR_BWM = 25,
            CAR_AE86 = 26,
            CAR_F40 = 27,
            ROLE_SHL = 30,
            ROLE_ZYX = 31,
            ROLE_LZX = 32,
            WEEK_CARD = 40,
            MONTH_CARD = 41,
            ITEM_GHOST = 50,
            ITEM_BOSSY = 51,
            ITEM_RAGE = 52,
        }

        /// <summary>
        /// Achievement task kinds (AchievementConstant.TaskType values in _complete[0]) whose
        /// progress target is not _complete[1]: A and AA1 are done-or-not tasks (target 1), AA2
        /// reads its target from _complete[2].
        /// </summary>
        public enum Grading
        {
            A = (int)AchievementConstant.TaskType.KEY_FinishClasic,
            AA1 = (int)AchievementConstant.TaskType.KEY_ModAll,
            AA2 = (int)AchievementConstant.TaskType.KEY_RoleThreeLevel,
        }
    }
}
