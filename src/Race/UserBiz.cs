/*
 * Adds and spends the player's gold, mod money, clips, scrolls and other props. These counts live
 * in the shared user entity's prop map, and each change is saved through the user DAO. Gold and
 * mod money gains also add to lifetime statistics, saved under the matching achievement task key.
 * Those gains and spends also send a resource-bar view event after the save. The map form of
 * addProp applies a whole reward map and can pass three item types to the ladder entity, but it
 * saves nothing itself; gainPropAndSave follows it with saveProp. The remaining methods read or
 * save profile settings and help build reward maps: parsing, merging, the gold bonus ratio and the
 * icon lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race {
    public class UserBiz {

        /// <summary>
        /// Only gains feed the statistics total: useGoldMoney lowers the balance without touching
        /// it. So with 100 earned and 40 spent, the balance shows 60 while the statistic keeps 100.
        /// </summary>
        public void addGold( int gold )
        {
            // The += on the indexer needs GOLD to be a key already; a missing key throws
            // KeyNotFoundException instead of starting from zero.
            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD] += gold;
            Singleton<DaoManager>.Instance._userDao.saveProp();
            //统计
            Singleton<EntityManager>.Instance._statisticsEntity._gold += gold;
            Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_Gold);
            // Every currency change here sends the same view id and code, after the map and the
            // saves are updated.
            ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
            Singleton<EventCenter>.Instance.send(viewEvent);
        }

        /// <summary>
        /// The subtraction is applied as given: a balance of 50 minus 80 stores -30, because
        /// nothing here compares the amount with the balance.
        /// </summary>
        public void useGoldMoney(int gold)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD] -= gold;
            Singleton<DaoManager>.Instance._userDao.saveProp();
            ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
            Singleton<EventCenter>.Instance.send(viewEvent);
        }

        /// <summary>
        /// Same path as addGold for the MOD key: balance, save, statistics total under
        /// KEY_ModMoney, then the resource-bar event.
        /// </summary>
        public void addModMoney(int mod)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.MOD] += mod;
            Singleton<DaoManager>.Instance._userDao.saveProp();
            Singleton<EntityManager>.Instance._statisticsEntity._modMoney += mod;
            Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ModMoney);
            ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
            Singleton<EventCenter>.Instance.send(viewEvent);
        }

        /// <summary>
        /// Unlike the single-type methods, a key that isn't in the map yet is added instead of
        /// throwing, a null map does nothing, and no resource-bar event is sent. User props aren't
        /// saved here, so callers that need them stored use gainPropAndSave.
        /// </summary>
        public void addProp(Dictionary< UserConstant.PropType, int> propMap )
        {
            if (null != propMap){
                foreach (KeyValuePair<UserConstant.PropType, int> element in propMap){
                    if (Singleton<EntityManager>.Instance._userEntity._propMap.ContainsKey(element.Key)){
                        Singleton<EntityManager>.Instance._userEntity._propMap[element.Key] += element.Value;
                    }
                    else{
                        Singleton<EntityManager>.Instance._userEntity._propMap.Add(element.Key, element.Value);
                    }
                    // Only GOLD and MOD update statistics, just as addGold and addModMoney do;
                    // other types change the prop map alone.
                    if (element.Key == UserConstant.PropType.GOLD){
                        //统计
                        Singleton<EntityManager>.Instance._statisticsEntity._gold += element.Value;
                        Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_Gold);
                    }
                    else if (element.Key == UserConstant.PropType.MOD){
                        Singleton<EntityManager>.Instance._statisticsEntity._modMoney += element.Value;
                        Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ModMoney);
                    }
                    else if (element.Key == UserConstant.PropType.ITEM_BOSSY || element.Key == UserConstant.PropType.ITEM_RAGE || element.Key == UserConstant.PropType.ITEM_GHOST ){
                        Singleton<EntityManager>.Instance._ladderEntity.addItem(element.Key ,element.Value);
                    }
                }
            }
        }

        public void useModMoney(int mod)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.MOD] -= mod;
            Singleton<DaoManager>.Instance._userDao.saveProp();
            ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);
            Singleton<EventCenter>.Instance.send(viewEvent);
        }

        /// <summary>
        /// Clip changes save the balance but send no resource-bar event and record no statistic;
        /// the same holds for the scroll methods below.
        /// </summary>
        public void addClipMoney(int clip)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CLIP] += clip;
            Singleton<DaoManager>.Instance._userDao.saveProp();
        }

        public void useClipMoney(int clip)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CLIP] -= clip;
            Singleton<DaoManager>.Instance._userDao.saveProp();
        }

        public void addWheelScroll(int num)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.ROLL_WHEEL] += num;
            Singleton<DaoManager>.Instance._userDao.saveProp();
        }

        public void addExtractScroll(int num)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.ROLL_EXTRACT] += num;
            Singleton<DaoManager>.Instance._userDao.saveProp();
        }

        /// <summary>
        /// Takes any prop type but, like the fixed-type methods, needs the key already in the map
        /// and sends no event.
        /// </summary>
        public void addProp(UserConstant.PropType type, int num)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[type] += num;
            Singleton<DaoManager>.Instance._userDao.saveProp();
        }

        public void useProp(UserConstant.PropType type, int num)
        {
            Singleton<EntityManager>.Instance._userEntity._propMap[type] -= num;
            Singleton<DaoManager>.Instance._userDao.saveProp();
        }

        /// <summary>
        /// Reloads the stored flag into the entity before reading it, so the result reflects what
        /// was saved. It is false until openedGame has run.
        /// </summary>
        public bool isUnFirstGame()
        {
            Singleton<DaoManager>.Instance._userDao.loadFisrtGame();
            return Singleton<EntityManager>.Instance._userEntity._isOpenedGame;
        }

        /// <summary>
        /// Sets the flag in memory and in storage together, so a later isUnFirstGame call, which
        /// reloads from storage, agrees with it.
        /// </summary>
        public void openedGame()
        {
            Singleton<EntityManager>.Instance._userEntity._isOpenedGame = true;
            Singleton<DaoManager>.Instance._userDao.saveOpenedGame(true);
        }

        public void upgradeLicense()
        {
            // Caps the license at 4: level 3 becomes 4 and is saved, while level 4 stays unchanged
            // and nothing is saved.
            if (4 > Singleton<EntityManager>.Instance._userEntity._licenseLevel ){
                Singleton<EntityManager>.Instance._userEntity._licenseLevel += 1;
                Singleton<DaoManager>.Instance._userDao.saveLicenseLevel();
            }
        }
        public void saveHead(int headId)
        {
            Singleton<EntityManager>.Instance._userEntity._iconId = headId;
            Singleton<DaoManager>.Instance._userDao.saveHead();
        }

        /// <summary>
        /// Scans the whole head list without stopping early. If several entries share the id, the
        /// last one wins; if none matches, the result stays string.Empty.
        /// </summary>
        public string getHeadSpriteName(int headId)
        {
            string spriteName = string.Empty;
            for (int i = 0; i < Singleton<DaoManager>.Instance._userDao._head.Count; i++) {
                if (Singleton<DaoManager>.Instance._userDao._head[i]._id == headId) {
                    spriteName = Singleton<DaoManager>.Instance._userDao._head[i]._pictureName;
                }
            }
            return spriteName;
        }

        public string getHeadSpriteName()
        {
            return getHeadSpriteName(Singleton<EntityManager>.Instance._userEntity._iconId);
        }

        //for the first
        public void savePlayerName(string name)
        {
            // Only the first call sets the name, because it clears _isFirstRanking; later calls
            // change nothing. Both the flag and the name are saved.
            if (Singleton<EntityManager>.Instance._userEntity._isFirstRanking){
                Singleton<EntityManager>.Instance._userEntity._name = name;
                Singleton<EntityManager>.Instance._userEntity._isFirstRanking = false;
                Singleton<DaoManager>.Instance._userDao.saveFirstRanking();
                Singleton<DaoManager>.Instance._userDao.savePlayerName();
            }
        }

        public void openSound( bool isOpen)
        {
            Singleton<EntityManager>.Instance._userEntity._isOpenSound = isOpen;
            Singleton<DaoManager>.Instance._userDao.saveSoundState();
        }

        /// <summary>
        ///将创建的字符串转换回来
        /// </summary>
        public Dictionary<UserConstant.PropType, int> getPropMap(string propStr)
        {
            // Splits the string on ';' into entries, then splits each entry with XDParseUtil's
            // default separator. Part 0 is read as the prop type and part 1 as the count. A
            // repeated type makes Add throw, and an entry with fewer than two parts fails on
            // infos[1].
            var propMap = new Dictionary<UserConstant.PropType, int>();
            var strs = XDParseUtil.parseStringArray(propStr, ';');
            foreach (var str in strs) {
                var infos = XDParseUtil.parseStringArray(str);
                UserConstant.PropType type = GenericityUtil.convertType<UserConstant.PropType>(infos[0]);
                int num = GenericityUtil.convertType<int>(infos[1]);
                propMap.Add(type, num);
            }
            return propMap;
        }

        public void gainPropAndSave(Dictionary<UserConstant.PropType, int> propMap)
        {
            // addProp changes the prop map and possibly the ladder entity, and saveProp then
            // stores both.
            addProp(propMap);
            saveProp();
        }

        public void saveProp()
        {
            // Saves the ladder entity as well as user props, because the map form of addProp can
            // add items to both.
            Singleton<DaoManager>.Instance._userDao.saveProp();
            Singleton<EntityManager>.Instance._ladderEntity.save();
        }

        public float getGlodAddRatio()
        {
            // Starts at 1 and adds bonuses. The month card is checked before the week card, and
            // the else means only one card bonus applies. If the month-card entry is 0.2 and the
            // role bonus is 0.1, the ratio is 1.3.
            float ratio = 1f;
            if (Singleton<EntityManager>.Instance._payEntity._monthCardEntity._isBuy){
                ratio += Convert.ToSingle(Singleton<DaoManager>.Instance._commonDao._commonDic[22], System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (Singleton<EntityManager>.Instance._payEntity._weekCardEntity._isBuy){
                ratio += Convert.ToSingle(Singleton<DaoManager>.Instance._commonDao._commonDic[21], System.Globalization.CultureInfo.InvariantCulture);
            }
            //加金币比例
            if ( 0 == Singleton<EntityManager>.Instance._roleEntity._curRoleId
                && Singleton<EntityManager>.Instance._roleEntity._roleMap[0]._isUnLock 
                && Singleton<EntityManager>.Instance._roleEntity._roleMap[0]._roleLevel>=11) {
                var cur = Convert.ToSingle(Singleton<DaoManager>.Instance._commonDao._commonDic[15], System.Globalization.CultureInfo.InvariantCulture);
                ratio += cur;
            }
            return ratio;
        }

        /// <summary>
        /// Sums values per key across all the maps and returns a new dictionary; the inputs stay
        /// unchanged. For example, {GOLD:100} and {GOLD:50, MOD:5} give {GOLD:150, MOD:5}. A null
        /// map in the array throws in the foreach.
        /// </summary>
        public Dictionary<UserConstant.PropType, int> combinePropMap(params Dictionary<UserConstant.PropType, int>[] propMapArr)
        {
            var newPropMap = new Dictionary<UserConstant.PropType, int>();
            for(int i=0;i<propMapArr.Length;i++) {
                var cur = propMapArr[i];
                foreach(KeyValuePair<UserConstant.PropType,int> item in cur) {
                    if (newPropMap.ContainsKey(item.Key)) {
                        newPropMap[item.Key] += item.Value;
                    }
                    else {
                        newPropMap.Add(item.Key, item.Value);
                    }
                }
            }
            return newPropMap;
        }

        public UnityEngine.Sprite getSprite(UserConstant.PropType type)
        {
            // The type must be a key in the prop DAO's map, or this indexer throws before any
            // sprite is loaded.
            string spPath =  Singleton<DaoManager>.Instance._propDao._propMap[type]._icon;
            return Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", spPath);
        }
    }
}
