/*
 * Loads five achievement definition tables from .xd files into byte-keyed dictionaries. It also
 * loads or creates the player's progress for each achievement in the shared achievement entity,
 * saved through PlayerPrefsHelper under one key per category. On a first launch, loadDataFromXD
 * must run before loadData, because loadDefaultData builds progress entries from the definition
 * dictionaries; later launches read the saved maps instead. Each save method writes one whole
 * category map, and saveDataByType picks the category from an AchievementType.
 */
using System.Collections.Generic;

namespace Race {
    public class AchievementDao {
        /// <summary>
        /// Relative paths passed to SReader.Create, one definition table per category.
        /// </summary>
        private string _clasicalPath = "System/achievement_clasical.xd";
        private string _itemPath = "System/achievement_item.xd";
        private string _rolePath = "System/achievement_role.xd";
        private string _modPath = "System/achievement_mod.xd";
        private string _otherPath = "System/achievement_other.xd";
        /////////////////////////////////////////////////
        //clasical
        private string KEY_CLASICAL = "ClasicalAchievement";
        /// <summary>
        /// Keys for saved progress, one per category. Changing a key leaves progress saved under
        /// the old key unread.
        /// </summary>
        private string KEY_ITEM = "ItemAchievement";
        private string KEY_ROLE = "ROLEAchievement";
        private string KEY_MOD = "MODAchievement";
        private string KEY_OTHER = "OTHEREntityAchievement";
        /////////////////////////////////////////////////

        public Dictionary<byte, AchievementData> _clasicalDic;
        public Dictionary<byte, AchievementData> _itemDic;
        public Dictionary<byte, AchievementData> _roleDic;
        public Dictionary<byte, AchievementData> _modDic;
        public Dictionary<byte, AchievementData> _otherDic;

        /// <summary>
        /// The definition dictionaries start empty and are filled only by loadDataFromXD.
        /// </summary>
        public AchievementDao() {
            _clasicalDic = new Dictionary<byte, AchievementData>();
            _itemDic = new Dictionary<byte, AchievementData>();
            _roleDic = new Dictionary<byte, AchievementData>();
            _modDic = new Dictionary<byte, AchievementData>();
            _otherDic = new Dictionary<byte, AchievementData>();
        }

        /// <summary>
        /// Each table is loaded with Add, so calling this twice throws on the first repeated id.
        /// </summary>
        public void loadDataFromXD() {
            loadDataFromDataXD(_clasicalPath, _clasicalDic);
            loadDataFromDataXD(_itemPath, _itemDic);
            loadDataFromDataXD(_rolePath, _roleDic);
            loadDataFromDataXD(_modPath, _modDic);
            loadDataFromDataXD(_otherPath, _otherDic);
        }

        /// <summary>
        /// Reads every record in the file. Each record is deserialized, its completion text is
        /// parsed into an int list and its reward text into a prop-count dictionary, and it is
        /// stored by _id. A repeated _id makes Add throw before the reader is closed.
        /// </summary>
        public void loadDataFromDataXD(string path, Dictionary<byte, AchievementData> list) {
            SReader _sReader = SReader.Create(path);
            for (int index = 0; index < _sReader.RecordCount; index++) {
                AchievementData cur = new AchievementData();
                // The returned object replaces cur, so that object is what gets parsed and stored.
                cur = ReflectionUtil.dezelizebile(cur, ref _sReader);
                // The raw _completeDes and _reward strings are kept, and the parsed forms are
                // filled in once here so later code reads them directly.
                cur._complete = XDParseUtil.parseIntList(cur._completeDes);
                cur._rewardDic = XDParseUtil.parseDictionary<UserConstant.PropType, int>(cur._reward);
                list.Add(cur._id, cur);
            }
            _sReader.Close();

        }

        public void loadData() {
            // The first-launch check reloads the opened-game flag from storage. When the game has
            // not been opened yet, default progress is built and saved instead of reading saved
            // maps.
            if (!Singleton<BusinessManager>.Instance._userBiz.isUnFirstGame()) {
                loadDefaultData();
                return;
            }
            // Each saved map replaces the entity's map outright; nothing is merged with the
            // defaults.
            Dictionary<byte, AchievementInfoEntity> temp1 = PlayerPrefsHelper.Get<Dictionary<byte, AchievementInfoEntity>>(KEY_CLASICAL);
            Singleton<EntityManager>.Instance._achievementEntity._clasicalMap = temp1;
            Dictionary<byte, AchievementInfoEntity> temp2 = PlayerPrefsHelper.Get<Dictionary<byte, AchievementInfoEntity>>(KEY_ITEM);
            Singleton<EntityManager>.Instance._achievementEntity._itemMap = temp2;
            Dictionary<byte, AchievementInfoEntity> temp3 = PlayerPrefsHelper.Get<Dictionary<byte, AchievementInfoEntity>>(KEY_ROLE);
            Singleton<EntityManager>.Instance._achievementEntity._roleMap = temp3;
            Dictionary<byte, AchievementInfoEntity> temp4 = PlayerPrefsHelper.Get<Dictionary<byte, AchievementInfoEntity>>(KEY_MOD);
            Singleton<EntityManager>.Instance._achievementEntity._modMap = temp4;
            Dictionary<byte, AchievementInfoEntity> temp5 = PlayerPrefsHelper.Get<Dictionary<byte, AchievementInfoEntity>>(KEY_OTHER);
            Singleton<EntityManager>.Instance._achievementEntity._otherMap = temp5;
        }

        /// <summary>
        /// Builds one progress entry per definition, with the same id and type, state UNFINISH and
        /// rate 0. The entity maps must already exist, and Add throws if an id is already present,
        /// so this can't run twice on the same maps.
        /// </summary>
        public void loadDefaultData() {
            foreach (AchievementData data in _clasicalDic.Values) {
                AchievementInfoEntity _item = new AchievementInfoEntity();
                _item._Id = data._id;
                _item._type = data._type;
                _item._state = AchievementConstant.State.UNFINISH;
                _item._rate = 0f;
                Singleton<EntityManager>.Instance._achievementEntity._clasicalMap.Add(_item._Id, _item);
            }

            foreach (AchievementData data in _itemDic.Values) {
                AchievementInfoEntity _item = new AchievementInfoEntity();
                _item._Id = data._id;
                _item._type = data._type;
                _item._state = AchievementConstant.State.UNFINISH;
                _item._rate = 0f;
                Singleton<EntityManager>.Instance._achievementEntity._itemMap.Add(_item._Id, _item);
            }

            foreach (AchievementData data in _roleDic.Values) {
                AchievementInfoEntity _item = new AchievementInfoEntity();
                _item._Id = data._id;
                _item._type = data._type;
                _item._state = AchievementConstant.State.UNFINISH;
                _item._rate = 0f;
                Singleton<EntityManager>.Instance._achievementEntity._roleMap.Add(_item._Id, _item);
            }

            foreach (AchievementData data in _modDic.Values) {
                AchievementInfoEntity _item = new AchievementInfoEntity();
                _item._Id = data._id;
                _item._type = data._type;
                _item._state = AchievementConstant.State.UNFINISH;
                _item._rate = 0f;
                Singleton<EntityManager>.Instance._achievementEntity._modMap.Add(_item._Id, _item);
            }

            foreach (AchievementData data in _otherDic.Values) {
                AchievementInfoEntity _item = new AchievementInfoEntity();
                _item._Id = data._id;
                _item._type = data._type;
                _item._state = AchievementConstant.State.UNFINISH;
                _item._rate = 0f;
                Singleton<EntityManager>.Instance._achievementEntity._otherMap.Add(_item._Id, _item);
            }

            // Saves straight away, so that the next loadData call after the first launch finds all
            // five keys.
            saveClasicalData();
            saveItemData();
            saveRoleData();
            saveModData();
            saveOtherData();
        }

        public void saveClasicalData() {
            PlayerPrefsHelper.Save<Dictionary<byte, AchievementInfoEntity>>(KEY_CLASICAL, Singleton<EntityManager>.Instance._achievementEntity._clasicalMap);
        }

        public void saveItemData() {
            PlayerPrefsHelper.Save<Dictionary<byte, AchievementInfoEntity>>(KEY_ITEM, Singleton<EntityManager>.Instance._achievementEntity._itemMap);
        }

        public void saveRoleData() {
            PlayerPrefsHelper.Save<Dictionary<byte, AchievementInfoEntity>>(KEY_ROLE, Singleton<EntityManager>.Instance._achievementEntity._roleMap);
        }

        public void saveModData() {
            PlayerPrefsHelper.Save<Dictionary<byte, AchievementInfoEntity>>(KEY_MOD, Singleton<EntityManager>.Instance._achievementEntity._modMap);
        }

        public void saveDataByType(AchievementConstant.AchievementType type) {
            // Only the five named categories match a case; UNKNOWN, or any other value, saves
            // nothing.
            switch(type) {
                case AchievementConstant.AchievementType.CLASICAL:
                    saveClasicalData();
                    break;
                case AchievementConstant.AchievementType.ITEM:
                    saveItemData();
                    break;
                case AchievementConstant.AchievementType.MOD:
                    saveModData();
                    break;
                case AchievementConstant.AchievementType.ROLE:
                    saveRoleData();
                    break;
                case AchievementConstant.AchievementType.OTHER:
                    saveOtherData();
                    break;
            }
        }

        /// <summary>
        /// Writes all five categories; each uses its own key, so the order doesn't matter.
        /// </summary>
        public void saveData() {
            saveClasicalData();
            saveItemData();
            saveModData();
            saveRoleData();
            saveOtherData();
        }

        public void saveOtherData() {
            PlayerPrefsHelper.Save<Dictionary<byte, AchievementInfoEntity>>(KEY_OTHER, Singleton<EntityManager>.Instance._achievementEntity._otherMap);
        }

    }
}
