/*
 * Shared achievement enums: progress state, achievement category, and the task keys that
 * statistics are saved under.
 */
namespace Race
{
    public class AchievementConstant
    {
        public enum State
        {
            UNFINISH = 0,
            DRAW = 1,
            FINISH = 2
        }

        /// <summary>
        /// Only CLASICAL has an explicit value, so the rest follow on: ITEM=2, ROLE=3, MOD=4,
        /// OTHER=5. saveDataByType saves nothing for UNKNOWN.
        /// </summary>
        public enum AchievementType
        {
            UNKNOWN =0,
            CLASICAL = 1,
            ITEM ,
            ROLE,
            MOD,
            OTHER
        }

        /// <summary>
        /// The values are implicit and count up from 0, so inserting a member moves every member
        /// after it; for example, KEY_Gold is 20 and KEY_ModMoney is 21.
        /// </summary>
        public enum TaskType
        {
            KEY_FinishClasic=0,
            KEY_JoinItem,
            KEY_ItemNumOne,
            KEY_ItemNumLast,
            KEY_FinishItemRace,
            KEY_ItemAttack,
            KEY_ItemDefense,
            KEY_ItemAcc,
            KEY_ItemThreeWin,
            KEY_ItemFiveWin,
            KEY_ItemPickItemBox,
            KEY_RANK,
            KEY_Role,
            KEY_Licence,
            KEY_RoleOneTotalLevel,
            KEY_RoleThreeLevel,
            KEY_ModNum,
            KEY_ModOneSet,
            KEY_ModAll,
            KEY_ModShell,
            KEY_Gold,
            KEY_ModMoney,
            KEY_PR,
            KEY_Drift,
            KEY_AccTime,
            KEY_AirTime,
            KEY_AccTimes,
        }
    }
}
