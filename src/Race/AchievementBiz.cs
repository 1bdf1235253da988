/*
 * Decides, for each of five achievement categories (classic, item, role, modification and other),
 * which achievements are claimable, unfinished or finished, and refreshes their state from the
 * player's current progress. Each category is a pair of collections keyed by the same byte id: a
 * map of per-player AchievementInfoEntity state held by EntityManager, and a dictionary of
 * AchievementData definitions held by DaoManager. The check methods run update, which calls
 * isFinish on each definition, promotes reached goals to DRAW and stores progress; checkAll then
 * saves only the categories that changed. The get methods run sort to build display lists from
 * those states, so a check pass must come first for the lists to reflect current progress.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace Race
{
    /// <summary>
    /// 成就业务逻辑类
    /// </summary>
    public class AchievementBiz
    {
        /// <summary>
        /// 获取经典成就列表数据
        /// </summary>
        /// <returns></returns>
        public AchievementSortData getClasical()
        {
            // Every getter pairs the state map and the definition dictionary of one category, and
            // sort needs each id in the map to also be a key of the dictionary.
            return sort(EntityManager.Instance._achievementEntity._clasicalMap, DaoManager.Instance._achievementDao._clasicalDic);
        }

        /// <summary>
        /// 获取道具成就列表数据
        /// </summary>
        /// <returns></returns>
        public AchievementSortData getItem()
        {
            return sort(EntityManager.Instance._achievementEntity._itemMap, DaoManager.Instance._achievementDao._itemDic);
        }

        /// <summary>
        /// 获取角色成就列表数据
        /// </summary>
        /// <returns></returns>
        public AchievementSortData getRole()
        {
            return sort(EntityManager.Instance._achievementEntity._roleMap, DaoManager.Instance._achievementDao._roleDic);
        }

        /// <summary>
        /// 获取改装成就列表数据
        /// </summary>
        /// <returns></returns>
        public AchievementSortData getMod()
        {
            return sort(EntityManager.Instance._achievementEntity._modMap, DaoManager.Instance._achievementDao._modDic);
        }

        /// <summary>
        /// 获取其他成就列表数据
        /// </summary>
        /// <returns></returns>
        public AchievementSortData getOther()
        {
            return sort(EntityManager.Instance._achievementEntity._otherMap, DaoManager.Instance._achievementDao._otherDic);
        }

        /// <summary>
        /// Merges the five categories grouped by state rather than by category: every claimable
        /// entry from all categories first, then all unfinished ones, then all finished ones, each
        /// group in classic, item, role, mod, other order. For example, a claimable role
        /// achievement comes before an unfinished classic one here, whereas each category's own
        /// _sortDataList only orders entries within that category.
        /// </summary>
        public List<AchievementData> getTotalData()
        {
            List<AchievementData> userDataList = new List<AchievementData>();
            // Each call runs a full sort of its category, and none of them changes any achievement
            // state.
            AchievementSortData clasicalSortData = getClasical();
            AchievementSortData itemSortData = getItem();
            AchievementSortData roleSortData = getRole();
            AchievementSortData modSortData = getMod();
            AchievementSortData otherSortData = getOther();

            userDataList.AddRange(clasicalSortData._drawDataList);
            userDataList.AddRange(itemSortData._drawDataList);
            userDataList.AddRange(roleSortData._drawDataList);
            userDataList.AddRange(modSortData._drawDataList);
            userDataList.AddRange(otherSortData._drawDataList);


            userDataList.AddRange(clasicalSortData._noFinishDataList);
            userDataList.AddRange(itemSortData._noFinishDataList);
            userDataList.AddRange(roleSortData._noFinishDataList);
            userDataList.AddRange(modSortData._noFinishDataList);
            userDataList.AddRange(otherSortData._noFinishDataList);


            userDataList.AddRange(clasicalSortData._finishDataList);
            userDataList.AddRange(itemSortData._finishDataList);
            userDataList.AddRange(roleSortData._finishDataList);
            userDataList.AddRange(modSortData._finishDataList);
            userDataList.AddRange(otherSortData._finishDataList);
            return userDataList;
        }

        /// <summary>
        /// Splits one category into three lists using the state map. Entries in DRAW go to
        /// _drawDataList and entries in FINISH go to _finishDataList. Every definition in neither
        /// state goes to _noFinishDataList, including definitions with no state entry at all.
        /// Within each list the order is the enumeration order of the dictionaries, not a sort by
        /// id.
        /// </summary>
        public AchievementSortData sort(Dictionary<byte, AchievementInfoEntity> infoMap, Dictionary<byte, AchievementData> list)
        {
            AchievementSortData sortData = new AchievementSortData();
            IEnumerable<AchievementInfoEntity> drawInfoList;
            IEnumerable<AchievementInfoEntity> finishInfoList;
            {
                // These Where filters are lazy and are only evaluated by the ToList calls that
                // follow.
                IEnumerable<AchievementInfoEntity> allInfoList = infoMap.Values.Where(data => data._state == AchievementConstant.State.DRAW);
                finishInfoList = infoMap.Values.Where(data => data._state == AchievementConstant.State.FINISH);
                drawInfoList = allInfoList.ToList();
            }

            List<AchievementInfoEntity> drawInfoTempList = drawInfoList.ToList();
            List<AchievementInfoEntity> finishInfoTempList = finishInfoList.ToList();

            // The copy starts with every definition, so removing the DRAW and FINISH ids leaves
            // exactly the unfinished ones, and the caller's dictionary is not modified. Example:
            // definitions 1, 2, 3 and 4, with 2 in DRAW and 4 in FINISH, leave 1 and 3 as
            // unfinished.
            Dictionary<byte, AchievementData> noFinishDic = new Dictionary<byte, AchievementData>(list);
            for (int i = 0; i < drawInfoTempList.Count; i++)
            {
                // The indexer throws KeyNotFoundException if a state entry has an id that is
                // missing from the definitions.
                sortData._drawDataList.Add(list[drawInfoTempList[i]._Id]);
                noFinishDic.Remove(drawInfoTempList[i]._Id);
            }
            for (int i = 0; i < finishInfoTempList.Count; i++)
            {
                sortData._finishDataList.Add(list[finishInfoTempList[i]._Id]);
                noFinishDic.Remove(finishInfoTempList[i]._Id);
            }
            // Replaces the field with a fresh list holding only the definitions left over after
            // both removal loops.
            sortData._noFinishDataList = new List<AchievementData>(noFinishDic.Values);
            // _sortDataList is the single display order for this category: claimable first, then
            // unfinished, then finished.
            sortData._sortDataList.AddRange(sortData._drawDataList);
            sortData._sortDataList.AddRange(sortData._noFinishDataList);
            sortData._sortDataList.AddRange(sortData._finishDataList);
            return sortData;
        }

        /// <summary>
        /// 判断成就是否已经完成
        /// </summary>
        public AchievementFinishData isFinish(AchievementData data)
        {
            // _complete[0] selects the task type, and for most types _complete[1] is the target
            // that the current value must reach or exceed. _rate holds the raw current value, not
            // a fraction, except for the classic stage type, which uses 1 or 0. Example: a target
            // of 10 with _itemRaceNum at 7 gives _isFinish false and _rate 7; at 12 it gives true
            // and 12. Unknown types fall to the default and report false with 0.
            AchievementFinishData finishData = new AchievementFinishData();
            switch ((AchievementConstant.TaskType)data._complete[0])
            {
                case AchievementConstant.TaskType.KEY_FinishClasic:
                    {
                        // Looks up the stage whose id equals _complete[1] and counts the stars
                        // gained on it, reading keys 0 up to the map's count minus one.
                        for (int i = 0; i < EntityManager.Instance._stageEntity._stageInfoList.Count; i++)
                        {
                            if (EntityManager.Instance._stageEntity._stageInfoList[i]._stageId == data._complete[1])
                            {
                                int cur_star = 0;
                                for (int j = 0; j < EntityManager.Instance._stageEntity._stageInfoList[i]._gainStarMap.Count; j++)
                                {
                                    if (EntityManager.Instance._stageEntity._stageInfoList[i]._gainStarMap[(byte)j])
                                    {
                                        cur_star++;
                                    }
                                }
                                // Only all three stars finish the task. Example: gained flags
                                // true, true, false give cur_star 2, so the loop goes on and the
                                // result stays false with _rate 0, because _rate is set only on
                                // success.
                                if (cur_star == 3)
                                {
                                    finishData._isFinish = true;
                                    finishData._rate = 1f;
                                    return finishData;
                                }
                            }
                        }
                    }
                    break;
                
                case AchievementConstant.TaskType.KEY_JoinItem:
                    // The goal is met as soon as the counter equals the target; every counting
                    // case below uses the same test, target less than or equal to current.
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemRaceNum)
                    {
                        finishData._isFinish = true;
                    }
                    // _rate is set whether or not the goal is met, so the caller can show progress
                    // such as 7 of 10.
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemRaceNum;
                    break;
                
                case AchievementConstant.TaskType.KEY_ItemNumOne:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemRankFirst)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemRankFirst;
                    break;

                case AchievementConstant.TaskType.KEY_ItemNumLast:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemRankLast)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemRankLast;
                    break;

                case AchievementConstant.TaskType.KEY_ItemAttack:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemAttackNum)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemAttackNum;
                    break;

                case AchievementConstant.TaskType.KEY_ItemDefense:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemDefenseNum)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemDefenseNum;
                    break;

                case AchievementConstant.TaskType.KEY_ItemAcc:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemAcc)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemAcc;
                    break;

                case AchievementConstant.TaskType.KEY_ItemThreeWin:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemThreeWin)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemThreeWin;
                    break;

                case AchievementConstant.TaskType.KEY_ItemFiveWin:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemFiveWin)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemFiveWin;
                    break;

                case AchievementConstant.TaskType.KEY_ItemPickItemBox:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._itemPickItemBox)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._itemPickItemBox;
                    break;

                case AchievementConstant.TaskType.KEY_RANK:
                    // Ladder points are compared against the target in the same way as the
                    // statistics counters.
                    if (data._complete[1] <= EntityManager.Instance._ladderEntity._integral)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._ladderEntity._integral;
                    break;
                case AchievementConstant.TaskType.KEY_Role:
                    // getOwnRoleCount is called twice, once for the test and once for the progress
                    // value.
                    if (data._complete[1] <= BusinessManager.Instance._roleBiz.getOwnRoleCount())
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = BusinessManager.Instance._roleBiz.getOwnRoleCount();
                    break;
                case AchievementConstant.TaskType.KEY_Licence:
                    if (data._complete[1] <= EntityManager.Instance._userEntity._licenseLevel)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._userEntity._licenseLevel;
                    break;
                case AchievementConstant.TaskType.KEY_RoleOneTotalLevel:
                    if (data._complete[1] <= BusinessManager.Instance._roleBiz.getRoleMaxLevelCount())
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = BusinessManager.Instance._roleBiz.getRoleMaxLevelCount();
                    break;
                case AchievementConstant.TaskType.KEY_RoleThreeLevel:
                    // Here _complete[1] is passed to getRoleUpdateOneLevel as an argument and
                    // _complete[2] is the target, so this type reads three entries of _complete.
                    if (data._complete[2] <= BusinessManager.Instance._roleBiz.getRoleUpdateOneLevel(data._complete[1]))
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = BusinessManager.Instance._roleBiz.getRoleUpdateOneLevel(data._complete[1]);
                    break;
                case AchievementConstant.TaskType.KEY_ModNum:
                    if (data._complete[1] <= BusinessManager.Instance._modBiz.getModCount())
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = BusinessManager.Instance._modBiz.getModCount();
                    break;
                case AchievementConstant.TaskType.KEY_ModOneSet:
                    if (data._complete[1] <= BusinessManager.Instance._modBiz.getModPets())
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = BusinessManager.Instance._modBiz.getModPets();
                    break;
                case AchievementConstant.TaskType.KEY_ModShell:
                    // The target is compared with the owned shell count minus the number of
                    // entries in _carOwnDic, and _rate below reports the same adjusted count.
                    // Example: 8 shells and 3 owned cars give 5 for both the test and _rate.
                    if (data._complete[1] <= EntityManager.Instance._modEntity._ownMod[ModConstant.ModType.SHELL].Count - EntityManager.Instance._mountEntity._carOwnDic.Count)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._modEntity._ownMod[ModConstant.ModType.SHELL].Count - EntityManager.Instance._mountEntity._carOwnDic.Count;
                    break;

                case AchievementConstant.TaskType.KEY_Gold:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._gold)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._gold;
                    break;
                case AchievementConstant.TaskType.KEY_ModMoney:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._modMoney)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._modMoney;
                    break;
                case AchievementConstant.TaskType.KEY_PR:
                    if (data._complete[1] <= EntityManager.Instance._userEntity._PRValue)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._userEntity._PRValue;
                    break;
                case AchievementConstant.TaskType.KEY_AccTime:
                    // The comparison uses the unrounded value; only the progress value is rounded.
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._accTime)
                    {
                        finishData._isFinish = true;
                    }
                    // The value is turned into text and parsed as a decimal so it can be rounded
                    // to one decimal place, then cast back to float. decimal.Round with no mode
                    // rounds halves to even. Example: 12.34 becomes 12.3 and 12.25 becomes 12.2.
                    finishData._rate = (float)decimal.Round(decimal.Parse(EntityManager.Instance._statisticsEntity._accTime.ToString()), 1);
                    break;
                case AchievementConstant.TaskType.KEY_AirTime:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._airTime)
                    {
                        finishData._isFinish = true; 
                    }
                    // Uses the same text round trip and one-place rounding as the acceleration
                    // time.
                    finishData._rate = (float)decimal.Round(decimal.Parse(EntityManager.Instance._statisticsEntity._airTime.ToString()), 1);
                    break;
                case AchievementConstant.TaskType.KEY_AccTimes:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._accTimes)
                    {
                        finishData._isFinish = true;
                    }
                    finishData._rate = EntityManager.Instance._statisticsEntity._accTimes;
                    break;
                case AchievementConstant.TaskType.KEY_Drift:
                    if (data._complete[1] <= EntityManager.Instance._statisticsEntity._drift)
                    {
                        finishData._isFinish = true;
                    }
                    // Drift progress is rounded the same way as the two time values, while the
                    // test above uses the unrounded value.
                    finishData._rate = (float)decimal.Round(decimal.Parse(EntityManager.Instance._statisticsEntity._drift.ToString()), 1);
                    break;
                default:
                    finishData._isFinish = false;
                    finishData._rate = 0;
                    break;
            }
            return finishData;
        }

        /// <summary>
        /// 检查经典成就集合
        /// </summary>
        public bool checkClasical()
        {
            return update(EntityManager.Instance._achievementEntity._clasicalMap, DaoManager.Instance._achievementDao._clasicalDic);
        }

        /// <summary>
        /// 检查道具成就集合
        /// </summary>
        public bool checkItem()
        {
            return update(EntityManager.Instance._achievementEntity._itemMap, DaoManager.Instance._achievementDao._itemDic);
        }

        /// <summary>
        /// 检查改装成就集合
        /// </summary>
        public bool checkMod()
        {
            return update(EntityManager.Instance._achievementEntity._modMap, DaoManager.Instance._achievementDao._modDic);
        }

        /// <summary>
        /// 检查角色成就集合
        /// </summary>
        public bool checkRole()
        {
            return update(EntityManager.Instance._achievementEntity._roleMap, DaoManager.Instance._achievementDao._roleDic);
        }

        /// <summary>
        /// 检查其他成就集合
        /// </summary>
        public bool checkOther()
        {
            return update(EntityManager.Instance._achievementEntity._otherMap, DaoManager.Instance._achievementDao._otherDic);
        }

        /// <summary>
        /// 检查所有成就集合
        /// </summary>
        public void checkAll()
        {
            // Each category is checked and saved on its own. The if statements are separate, so a
            // change in one category never skips checking the next. A save method runs only for a
            // category whose update reported a change, so unchanged categories are not rewritten.
            if (checkClasical())
            {
                DaoManager.Instance._achievementDao.saveClasicalData();
            }
            if (checkItem())
            {
                DaoManager.Instance._achievementDao.saveItemData();
            }
            if (checkMod())
            {
                DaoManager.Instance._achievementDao.saveModData();
            }
            if (checkOther())
            {
                DaoManager.Instance._achievementDao.saveOtherData();
            }
            if (checkRole())
            {
                DaoManager.Instance._achievementDao.saveRoleData();
            }
        }

        /// <summary>
        /// 更新成就是否可以领取，返回是否更新
        /// </summary>
        /// <returns></returns>
        public bool update(Dictionary<byte, AchievementInfoEntity> o, Dictionary<byte, AchievementData> d)
        {
            // Walks every state entry of one category and evaluates its definition. Only NO_FINISH
            // can move to DRAW; DRAW and FINISH entries keep their state, so a claimed achievement
            // is never offered again. The result is true only when at least one state moved, while
            // _rate is refreshed for every entry, so progress alone does not count as an update.
            // Example: entries in NO_FINISH, DRAW and FINISH that have all reached their goals
            // give one promotion and true.
            bool update = false;
            foreach (AchievementInfoEntity entity in o.Values)
            {
                // The indexer throws KeyNotFoundException if a state entry's id has no definition
                // in d.
                AchievementFinishData fd = isFinish(d[entity._Id]);
                if (entity._state == AchievementConstant.State.UNFINISH && fd._isFinish)
                {
                    entity._state = AchievementConstant.State.DRAW;
                    update = true;
                }
                // Progress is stored even for entries whose goal is not yet met, and for entries
                // already claimed.
                entity._rate = fd._rate;
            }
            return update;
        }

        /// <summary>
        /// 判断是否可以领取任务，有可以领取的任务return true
        /// </summary>
        /// <returns></returns>
        public bool checkIsFinishAchievement()
        {
            // Returns at the first DRAW entry found; the order in which categories are scanned
            // only changes how early it stops, not the result. It reads only states that are
            // already set, so newly reached goals count only after a check pass.
            foreach (AchievementInfoEntity entity in EntityManager.Instance._achievementEntity._clasicalMap.Values)
            {
                if (entity._state == AchievementConstant.State.DRAW)
                {
                    return true;
                }
            }
            foreach (AchievementInfoEntity entity in EntityManager.Instance._achievementEntity._itemMap.Values)
            {
                if (entity._state == AchievementConstant.State.DRAW)
                {
                    return true;
                }
            }
            foreach (AchievementInfoEntity entity in EntityManager.Instance._achievementEntity._modMap.Values)
            {
                if (entity._state == AchievementConstant.State.DRAW)
                {
                    return true;
                }
            }
            foreach (AchievementInfoEntity entity in EntityManager.Instance._achievementEntity._roleMap.Values)
            {
                if (entity._state == AchievementConstant.State.DRAW)
                {
                    return true;
                }
            }
            foreach (AchievementInfoEntity entity in EntityManager.Instance._achievementEntity._otherMap.Values)
            {
                if (entity._state == AchievementConstant.State.DRAW)
                {
                    return true;
                }
            }
            return false;
        }

        [Obsolete]
        public void d()
        {
            string REGEX_PATTERN = "[1]{3,}";
            int lucky = 0;
            int valid = 0;
            bool flag = true;
            List<byte> arr = new List<byte>(100);
            for (int i = 0; i < arr.Count; i++)
            {
                if (arr[i] == 1)
                {
                    valid++;
                }
                else
                {
                    valid = 0;
                    flag = true;
                }
                if (flag && valid >= 3)
                {
                    lucky++;
                    flag = false;
                }
            }
        }
    }

    /// <summary>
    /// 成就排序数据
    /// </summary>
    public class AchievementSortData
    {
        /// <summary>
        /// Definitions whose state is FINISH.
        /// </summary>
        public List<AchievementData> _finishDataList;
        /// <summary>
        /// Definitions whose state is neither DRAW nor FINISH.
        /// </summary>
        public List<AchievementData> _noFinishDataList;
        /// <summary>
        /// Definitions whose state is DRAW, ready to be claimed.
        /// </summary>
        public List<AchievementData> _drawDataList;
        /// <summary>
        /// The three lists above joined in claimable, unfinished, finished order.
        /// </summary>
        public List<AchievementData> _sortDataList;

        /// <summary>
        /// _noFinishDataList is not created here and stays null until sort assigns it.
        /// </summary>
        public AchievementSortData()
        {
            _drawDataList = new List<AchievementData>();
            _finishDataList = new List<AchievementData>();
            _sortDataList = new List<AchievementData>();
        }
    }

    /// <summary>
    /// 任务完成情况数据
    /// </summary>
    public class AchievementFinishData
    {
        /// <summary>
        /// True when the current value has reached the target.
        /// </summary>
        public bool _isFinish;
        /// <summary>
        /// The current progress value shown with the achievement: a raw count or amount for most
        /// types, and 1 or 0 for the classic stage type.
        /// </summary>
        public float _rate;
    }
}
