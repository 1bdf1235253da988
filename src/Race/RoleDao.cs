/*
 * Moves the role entity between PlayerPrefsHelper and the EntityManager singleton. It also loads
 * two role tables: a list of role records and a map of upgrade records keyed by role and level.
 */
using System.Collections.Generic;

namespace Race
{
    public class RoleDao
    {
        public RoleDao()
        {
        }

        #region property
        public List<RoleData> _roleList { get; set; }
        public Dictionary<string, RoleUpgradeData> _roleUpgradeMap { get; set; }
        #endregion

        #region 常量
        private string KEY_ROLE = "RoleEntity";
        #endregion

        public void loadData()
        {
            // A null result leaves the _roleEntity EntityManager already holds in place.
            RoleEntity roleEntity = PlayerPrefsHelper.Get<RoleEntity>(KEY_ROLE);
            if (roleEntity != null)
            {
                Singleton<EntityManager>.Instance._roleEntity = roleEntity;
            }
        }

        public void saveData()
        {
            PlayerPrefsHelper.Save<RoleEntity>(KEY_ROLE, Singleton<EntityManager>.Instance._roleEntity);
        }

        /// <summary>
        /// 加载角色配置数据
        /// </summary>
        public void loadRoleData() {
            // Created only on the first call, so calling again appends the table a second time.
            if (_roleList == null)
                _roleList = new List<RoleData>();

            SReader sr = SReader.Create("System/role_data.xd");
            for (int i = 0; i < sr.RecordCount; i++)
            {
                RoleData data = new RoleData();
                data = (RoleData)ReflectionUtil.dezelizebile(data, ref sr);
                _roleList.Add(data);
            }
            sr.Close();
        }

        /// <summary>
        /// 加载角色升级数据
        /// </summary>
        public void loadRoleUpgradeData()
        {
            if (_roleUpgradeMap == null)
                _roleUpgradeMap = new Dictionary<string, RoleUpgradeData>();

            SReader sr = SReader.Create("System/role_upgrade.xd");
            for (int i = 0; i < sr.RecordCount; i++)
            {
                RoleUpgradeData data = new RoleUpgradeData();
                data = (RoleUpgradeData)ReflectionUtil.dezelizebile(data, ref sr);
                // The key joins role ID and level with an underscore, e.g. role 3 at level 2 gives
                // "3_2". Lookups must build the same string, and a repeated pair or a second call
                // throws on Add.
                string key = data._roleId + "_" + data._level;
                _roleUpgradeMap.Add(key, data);
            }
            sr.Close();
        }
    }
}
