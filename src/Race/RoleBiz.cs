/*
 * Manages the player's roles: buying and unlocking them, choosing the current one, upgrading
 * levels with gold, and answering level and unlock queries used by license challenges and bonuses.
 * Live state lives in EntityManager's role and user entities, while prices, caps and bonus values
 * come from DaoManager tables. Upgrade data is keyed by the string "roleId_level". Pricing reads
 * the current level and performance reads level minus 1, so entry "2_3" is both the cost to leave
 * level 3 and the performance at level 4. Methods that change state persist through the role DAO's
 * saveData.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    public class RoleBiz
    {
        public RoleBiz()
        {
        }


        public bool buyRole(byte roleId)
        {
            // Gold equal to the price is enough. The price is read from _roleList at position
            // roleId, while unlock state is keyed by roleId in _roleMap.
            if (Singleton<DaoManager>.Instance._roleDao._roleList[roleId]._goldPrice > Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD])
            {
                return false;
            }
            int price = Singleton<DaoManager>.Instance._roleDao._roleList[roleId]._goldPrice;
            // Gold is spent before the unlock is saved; with too little gold nothing changes.
            Singleton<BusinessManager>.Instance._userBiz.useGoldMoney(price);
            //保存角色
            gainRole(roleId);
            return true;
        }

        public void gainRole(byte roleId)
        {
            // The unlock is set and saved before checkRole runs, so that check counts this role.
            Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId]._isUnLock = true;
            Singleton<DaoManager>.Instance._roleDao.saveData();
            //[自动解锁限定组合成就]
            Singleton<BusinessManager>.Instance._achievementBiz.checkRole();
        }

        public void chooseRole(byte roleId)
        {
            RoleInfoEntity info = Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId];
            // Saves only when the choice changes; picking the current role does nothing.
            if (info._roleId != Singleton<EntityManager>.Instance._roleEntity._curRoleId)
            {
                Singleton<EntityManager>.Instance._roleEntity._curRoleId = roleId;
                Singleton<DaoManager>.Instance._roleDao.saveData();
            }
        }

        public void upgradeRole(byte roleId)
        {
            bool isCan = Singleton<BusinessManager>.Instance._roleBiz.isCanUpgradeByMoney(roleId);
            bool isMax = Singleton<BusinessManager>.Instance._roleBiz.isMaxLevel(roleId);
            // Both gold and the level cap are checked. If either fails, nothing changes and
            // nothing is reported.
            if (isCan && !isMax)
            {
                // The key uses the level before the increment: role 2 at level 3 reads "2_3" for
                // the price, then moves to level 4.
                string key = roleId + "_" + Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId]._roleLevel;
                Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId]._roleLevel += 1;
                short price = Singleton<DaoManager>.Instance._roleDao._roleUpgradeMap[key]._money;
                Singleton<BusinessManager>.Instance._userBiz.useGoldMoney(price);
                Singleton<DaoManager>.Instance._roleDao.saveData();
            }
        }

        public bool isCanUpgradeByMoney(byte roleId)
        {
            string key = roleId + "_" + Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId]._roleLevel;
            // Exact gold suffices. The key is the role's current level, matching the price
            // upgradeRole charges.
            return Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD] >= Singleton<DaoManager>.Instance._roleDao._roleUpgradeMap[key]._money;
        }

        public bool isMaxLevel(byte roleId)
        {
            // The initial 5 is always replaced below. With license level 0 the cap is license 1's
            // challenge level; otherwise it is the unlock role level of the player's current
            // license.
            byte maxLevel = 5;
            byte playerLevel = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
            if (playerLevel == 0)
            {
                maxLevel = Singleton<DaoManager>.Instance._licenseDao._licenseMap[1]._challegeNeedLevel;
            }
            else
            {
                maxLevel = Singleton<DaoManager>.Instance._licenseDao._licenseMap[playerLevel]._unlockRoleLevel;
            }
            // Only an exact match with the cap counts as max level.
            return Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId]._roleLevel == maxLevel;
        }

        /// <summary>
        /// 角色面板状态  1 正在使用 2 已解锁 3 未解锁
        /// </summary>
        public int roleStates(byte roleId)
        {
            RoleInfoEntity role = Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId];
            int state = -1;
            // While _isFirst is set, querying role 0 forces it unlocked and current in memory,
            // without saving.
            if (_isFirst && roleId == 0)
            {
                role._isUnLock = true;
                Singleton<EntityManager>.Instance._roleEntity._curRoleId = 0;
            }
            if (role._isUnLock == false)
            {
                state = 3;
            }
            else if (role._roleId == Singleton<EntityManager>.Instance._roleEntity._curRoleId)
            {
                state = 1;
                // The first time any role reports as in use, the role-0 forcing stops for this
                // instance.
                _isFirst = false;
            }
            else
            {
                state = 2;
            }
            return state;
        }

        public int getOwnRoleCount()
        {
            int count = 0;
            // Counts unlocked roles only.
            foreach (var item in Singleton<EntityManager>.Instance._roleEntity._roleMap.Values)
            {
                if (item._isUnLock)
                {
                    count++;
                }
            }
            return count;
        }

        public int getRoleMaxLevelCount()
        {
            int count = 0;
            foreach (var item in Singleton<EntityManager>.Instance._roleEntity._roleMap.Values)
            {
                // Locked roles count too, and each call to isMaxLevel looks up the cap again.
                if (isMaxLevel(item._roleId))
                {
                    count++;
                }
            }
            return count;
        }

        public int getRoleUpdateOneLevel(int level)
        {
            int count = 0;
            foreach (var item in Singleton<EntityManager>.Instance._roleEntity._roleMap.Values)
            {
                // Counts every role at or above level, locked or not.
                if (item._roleLevel >= level)
                {
                    count++;
                }
            }
            return count;
        }

        public bool isCanChallengeByLevel(byte level)
        {
            foreach (var item in Singleton<EntityManager>.Instance._roleEntity._roleMap)
            {
                // True as soon as one unlocked role reaches the challenge level of the given
                // license level; an empty map gives false.
                if (item.Value._isUnLock && item.Value._roleLevel >= Singleton<DaoManager>.Instance._licenseDao._licenseMap[level]._challegeNeedLevel)
                {
                    return true;
                }
            }
            return false;
        }

        public bool isChallengedLevel(byte level)
        {
            // Every license level up to and including the player's own counts as challenged.
            return Singleton<EntityManager>.Instance._userEntity._licenseLevel >= level;
        }

        private int getMaxRoleLevel()
        {
            // Includes locked roles; returns 0 when the map is empty.
            int level = 0;
            foreach (var item in Singleton<EntityManager>.Instance._roleEntity._roleMap)
            {
                if (item.Value._roleLevel > level)
                {
                    level = item.Value._roleLevel;
                }
            }
            return level;
        }

        public int getUpgradeNeedGold(byte roleId)
        {
            RoleInfoEntity role = Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId];
            string key = role._roleId + "_" + role._roleLevel;
            // Same key as upgradeRole, so this is the price the next upgrade will charge.
            RoleUpgradeData data = Singleton<DaoManager>.Instance._roleDao._roleUpgradeMap[key];
            return data._money;
        }

        public byte getCanChallengeMaxLicense()
        {
            int roleMaxLevel = getMaxRoleLevel();
            // Starts at 1 so a result is returned even if no license's requirement is met. Each
            // qualifying entry overwrites it, so the result is the _level of the last qualifying
            // entry in the map's enumeration order.
            byte maxLicenseLevel = 1;
            foreach (var item in Singleton<DaoManager>.Instance._licenseDao._licenseMap)
            {
                if (roleMaxLevel >= item.Value._challegeNeedLevel)
                {
                    maxLicenseLevel = item.Value._level;
                }
            }
            return maxLicenseLevel;
        }

        public string getCurrentRoleName()
        {
            string str = string.Empty;
            // Scans the whole list; the last matching entry wins, and an empty string is returned
            // if none matches.
            for (int i = 0; i < Singleton<DaoManager>.Instance._roleDao._roleList.Count; i++)
            {
                if (Singleton<DaoManager>.Instance._roleDao._roleList[i]._roleId == Singleton<EntityManager>.Instance._roleEntity._curRoleId)
                {
                    str = Singleton<DaoManager>.Instance._roleDao._roleList[i]._name;
                }
            }
            return str;
        }

        /// <summary>
        /// [获得当前角色等级]
        /// </summary>
        /// <returns></returns>
        public int getCurRoleLevel()
        {
            return Singleton<EntityManager>.Instance._roleEntity._roleMap[Singleton<EntityManager>.Instance._roleEntity._curRoleId]._roleLevel;
        }

        public RoleUpgradeData getCurrentRolePerformance()
        {
            RoleInfoEntity role = Singleton<EntityManager>.Instance._roleEntity._roleMap[Singleton<EntityManager>.Instance._roleEntity._curRoleId];
            // A locked current role yields null, so callers must handle it.
            if (role._isUnLock)
            {
                //[因等级是从1开始的%拉百分比性能升级数据是从0开始的为获取对应等级数据_roleLevel-1]
                string key = role._roleId + "_" + (role._roleLevel - 1);
                return Singleton<DaoManager>.Instance._roleDao._roleUpgradeMap[key];
            }
            return null;
        }

        public RoleUpgradeData getRolePerformance(byte roleId)
        {
            RoleInfoEntity role = Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId];
            // No unlock check here, unlike getCurrentRolePerformance; level 1 reads key
            // "roleId_0".
            string key = role._roleId + "_" + (role._roleLevel - 1);
            return Singleton<DaoManager>.Instance._roleDao._roleUpgradeMap[key];
        }

        public RoleUpgradeData getRolePerformance(byte roleId, int roleLevel)
        {
            // Same offset for an explicit level: roleId 3 with level 5 reads "3_4".
            string key = roleId + "_" + (roleLevel - 1);
            return Singleton<DaoManager>.Instance._roleDao._roleUpgradeMap[key];
        }

        /// <summary>
        /// 威尔森 N2O特效持续时间倍数
        /// </summary>
        /// <returns>The nos acc time ratio.</returns>
        public float getNosAccTimeRatio()
        {
            // Applies only when role 1 is current, unlocked and at level 11 or above; any other
            // case gives the neutral 1.0.
            if (Singleton<EntityManager>.Instance._roleEntity._curRoleId == 1
                && Singleton<EntityManager>.Instance._roleEntity._roleMap[1]._isUnLock
                && Singleton<EntityManager>.Instance._roleEntity._roleMap[1]._roleLevel >= 11)
            {
                // Invariant culture makes the decimal point parse the same way on any device
                // locale.
                return System.Convert.ToSingle(Singleton<DaoManager>.Instance._commonDao._commonDic[16], System.Globalization.CultureInfo.InvariantCulture);
            }
            return 1.0f;
        }

        /// <summary>
        /// 判断全部角色是否大于或等于相应等级
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public int isAllRoleLevel(int level)
        {
            // Counts roles at or above level regardless of lock state, the same rule as
            // getRoleUpdateOneLevel.
            int count = 0;
            foreach (var item in Singleton<EntityManager>.Instance._roleEntity._roleMap.Values)
            {
                if (item._roleLevel >= level)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 是否是全11级角色，全11级加性能
        /// </summary>
        /// <returns></returns>
        public bool isLimitcombination11()
        {
            // True only when the qualifying count equals the number of entries in _roleList.
            if (isAllRoleLevel(11) == Singleton<DaoManager>.Instance._roleDao._roleList.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否是全16级角色，全16级加性能
		/// </summary>
		/// <returns></returns>
		public bool isLimitcombination16()
        {
            if (isAllRoleLevel(16) == Singleton<DaoManager>.Instance._roleDao._roleList.Count)
            {
                return true;
            }
            return false;
        }

        public bool isLimitcombination11(Dictionary<int, int> roleMap)
        {
            // Same test on a map supplied by the caller, whose values are role levels.
            if (isAllRoleLevel(11, roleMap) == Singleton<DaoManager>.Instance._roleDao._roleList.Count)
            {
                return true;
            }
            return false;
        }

        public bool isLimitcombination16(Dictionary<int, int> roleMap)
        {
            if (isAllRoleLevel(16, roleMap) == Singleton<DaoManager>.Instance._roleDao._roleList.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断全部角色是否大于或等于相应等级
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public int isAllRoleLevel(int level, Dictionary<int, int> roleMap)
        {
            int count = 0;
            // Keys are ignored; only the level values are compared.
            foreach (int item in roleMap.Values)
            {
                if (item >= level)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 是否是限定组合
        /// </summary>
        /// <returns></returns>
        public bool isLimitcombination()
        {
            int count = 0;
            foreach (var item in Singleton<EntityManager>.Instance._roleEntity._roleMap)
            {
                if (item.Value._isUnLock)
                {
                    count++;
                }
            }
            // Exactly three unlocked roles, neither more nor fewer.
            return count == 3;
        }

        public float[] getLimitPrefAdd()
        {
            // Parses the common table entry into a float array; the two methods below read entries
            // 19 and 20 the same way.
            return XDParseUtil.parseArray<float>(Singleton<DaoManager>.Instance._commonDao._commonDic[18]);
        }

        public float[] getLimitPrefAdd_lv11()
        {
            return XDParseUtil.parseArray<float>(Singleton<DaoManager>.Instance._commonDao._commonDic[19]);
        }

        public float[] getLimitPrefAdd_lv16()
        {
            return XDParseUtil.parseArray<float>(Singleton<DaoManager>.Instance._commonDao._commonDic[20]);
        }

        /// <summary>
        /// 玲玲吃道具减速系数 
        /// </summary>
        /// <returns></returns>
        public float getItemDebuffSubRatio()
        {
            // Same gating as getNosAccTimeRatio, but for role 2 and common entry 17.
            if (Singleton<EntityManager>.Instance._roleEntity._curRoleId == 2
                && Singleton<EntityManager>.Instance._roleEntity._roleMap[2]._isUnLock
                && Singleton<EntityManager>.Instance._roleEntity._roleMap[2]._roleLevel >= 11)
            {
                return System.Convert.ToSingle(Singleton<DaoManager>.Instance._commonDao._commonDic[17], System.Globalization.CultureInfo.InvariantCulture);
            }
            return 1.0f;
        }

        /// <summary>
        /// Per instance, starts true; see roleStates.
        /// </summary>
        private bool _isFirst = true;
    }
}
