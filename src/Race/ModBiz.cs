using System.Collections.Generic;
using System.Text;

namespace Race
{
    /// <summary>
    /// Car parts: lookups in the part tables of ModDao, the parts the player owns (ModEntity
    /// _ownMod, saved with ModDao.saveData), buying parts, and the part lottery. The lottery parts
    /// are those with a lotteryIndex (spoiler, empennage, airport and air model); their draw order
    /// is fixed once in ModEntity._lotteryData, and draw n grants _lotteryData[n].
    /// </summary>
    public class ModBiz
    {
        private ModDao dao
        {
            get { return Singleton<DaoManager>.Instance._modDao; }
        }

        private ModEntity entity
        {
            get { return Singleton<EntityManager>.Instance._modEntity; }
        }

        #region 查询
        public ModData getshellDataById(short id)
        {
            return find(dao._shellDic, id);
        }

        public ModData getWheelDataById(short id)
        {
            return find(dao._wheelDic, id);
        }

        public ModData getSpoilerDataById(short id)
        {
            return find(dao._spoilerDic, id);
        }

        /// <summary>
        /// Null when there is no empennage with that id.
        /// </summary>
        public ModData getEmpennageDataById(short id)
        {
            return find(dao._empennageDic, id);
        }

        public ModData getAirPortDataById(short id)
        {
            return find(dao._airportDic, id);
        }

        public ModData getAirModelDataById(short id)
        {
            return find(dao._airModelDic, id);
        }

        public ModData getModDataByTypeAndId(ModConstant.ModType type, short id)
        {
            Dictionary<short, ModData> dic = getDic(type);
            return dic == null ? null : find(dic, id);
        }

        /// <summary>
        /// The parts of a type that fit the car: those with prefabs for it (shells and wheels, which
        /// have one prefab for all cars, all fit).
        /// </summary>
        public List<ModData> getModDataByType(ModConstant.ModType type, short carId)
        {
            List<ModData> result = new List<ModData>();
            Dictionary<short, ModData> dic = getDic(type);
            if (dic == null)
            {
                return result;
            }
            foreach (ModData data in dic.Values)
            {
                if (data._gamePrefabDic == null || data._gamePrefabDic.ContainsKey(carId))
                {
                    result.Add(data);
                }
            }
            return result;
        }

        /// <summary>
        /// The parts of a type with the given ids, in the order of ids; unknown ids are left out.
        /// </summary>
        public List<ModData> getModDataList(List<short> ids, ModConstant.ModType type)
        {
            List<ModData> result = new List<ModData>();
            for (int i = 0; i < ids.Count; i++)
            {
                ModData data = getModDataByTypeAndId(type, ids[i]);
                if (data != null)
                {
                    result.Add(data);
                }
            }
            return result;
        }

        /// <summary>
        /// The lottery parts keyed by their lotteryIndex (the lottery slots 0, 1, 2 ...).
        /// </summary>
        public Dictionary<short, ModData> getAllModData()
        {
            Dictionary<short, ModData> result = new Dictionary<short, ModData>();
            addLottery(result, dao._empennageDic);
            addLottery(result, dao._airportDic);
            addLottery(result, dao._spoilerDic);
            addLottery(result, dao._airModelDic);
            return result;
        }

        /// <summary>
        /// The part's performance bonus by key: 1 speed, 2 acceleration, 3 nos, 4 handling; all 0
        /// for an empty slot or an unknown id.
        /// </summary>
        public Dictionary<short, float> getModPerfoprmance(ModConstant.ModType type, short modId)
        {
            ModData data = getModDataByTypeAndId(type, modId);
            Dictionary<short, float> map = new Dictionary<short, float>();
            map[1] = data == null ? 0f : data._maxSpeed;
            map[2] = data == null ? 0f : data._maxAcc;
            map[3] = data == null ? 0f : data._nosPerformance;
            map[4] = data == null ? 0f : data._operationPerformance;
            return map;
        }

        /// <summary>
        /// The prefab names of the parts ids on car carId: shells and wheels have one prefab, the
        /// other parts one per car. A part without a prefab for the car stays null.
        /// </summary>
        public CarModInfo getCarModInfoByIds(CarModIds ids, short carId)
        {
            CarModInfo info = new CarModInfo();
            ModData shell = getshellDataById(ids._carShell);
            if (shell != null)
            {
                info._carShell = shell._gamePrefab;
                info._carShellH = shell._garagePrefab;
            }
            ModData wheel = getWheelDataById(ids._carWheel);
            if (wheel != null)
            {
                info._carWheel = wheel._gamePrefab;
                info._carWheelH = wheel._garagePrefab;
            }
            info._carSpoiler = prefabFor(getSpoilerDataById(ids._carSpoiler), carId, false);
            info._carSpoilerH = prefabFor(getSpoilerDataById(ids._carSpoiler), carId, true);
            info._carEmpennage = prefabFor(getEmpennageDataById(ids._carEmpennage), carId, false);
            info._carEmpennageH = prefabFor(getEmpennageDataById(ids._carEmpennage), carId, true);
            info._carAirport = prefabFor(getAirPortDataById(ids._carAirport), carId, false);
            info._carAirportH = prefabFor(getAirPortDataById(ids._carAirport), carId, true);
            info._carAirModel = prefabFor(getAirModelDataById(ids._carAirModel), carId, false);
            info._carAirModelH = prefabFor(getAirModelDataById(ids._carAirModel), carId, true);
            return info;
        }

        /// <summary>
        /// Name of the car's large picture under UI/Texture/Pay.
        /// </summary>
        public string getCarProductIcon(short carId)
        {
            return Singleton<DaoManager>.Instance._mountDao._playerls[carId]._productIcon;
        }

        public bool modIdsIsqEqual(CarModIds a, CarModIds b)
        {
            return a._carShell == b._carShell && a._carWheel == b._carWheel && a._carSpoiler == b._carSpoiler
                && a._carEmpennage == b._carEmpennage && a._carAirport == b._carAirport && a._carAirModel == b._carAirModel;
        }
        #endregion

        #region 拥有
        public bool isOwnOneMod(ModConstant.ModType type, short modId)
        {
            List<short> own;
            return entity._ownMod.TryGetValue(type, out own) && own != null && own.Contains(modId);
        }

        /// <summary>
        /// Owned lottery parts.
        /// </summary>
        public int getModCount()
        {
            int count = 0;
            foreach (ModData data in getAllModData().Values)
            {
                if (isOwnOneMod(data._modType, data._modID))
                {
                    count++;
                }
            }
            return count;
        }

        public bool isOwnAllMod()
        {
            return getModCount() == getAllModData().Count;
        }

        /// <summary>
        /// Full sets owned: one lottery part of each lottery type makes a set.
        /// </summary>
        public int getModPets()
        {
            Dictionary<ModConstant.ModType, int> perType = new Dictionary<ModConstant.ModType, int>();
            foreach (ModData data in getAllModData().Values)
            {
                if (!perType.ContainsKey(data._modType))
                {
                    perType[data._modType] = 0;
                }
                if (isOwnOneMod(data._modType, data._modID))
                {
                    perType[data._modType]++;
                }
            }
            int sets = -1;
            foreach (int n in perType.Values)
            {
                sets = sets < 0 ? n : System.Math.Min(sets, n);
            }
            return sets < 0 ? 0 : sets;
        }

        /// <summary>
        /// Draws made so far: the parts at the front of the draw order that are owned. A part of
        /// that order got some other way is passed over, so no draw grants an owned part.
        /// </summary>
        public int getModByLottery()
        {
            int n = 0;
            while (n < entity._lotteryData.Count && isOwnOneMod(entity._lotteryData[n]._modType, entity._lotteryData[n]._modID))
            {
                n++;
            }
            return n;
        }

        /// <summary>
        /// Adds the part to the owned ones (once) and saves them.
        /// </summary>
        public void saveMod(ModConstant.ModType type, short modId)
        {
            if (!entity._ownMod.ContainsKey(type) || entity._ownMod[type] == null)
            {
                entity._ownMod[type] = new List<short>();
            }
            if (!entity._ownMod[type].Contains(modId))
            {
                entity._ownMod[type].Add(modId);
            }
            dao.saveData();
        }

        /// <summary>
        /// For the log: owned part ids as "type:id,id;type:id".
        /// </summary>
        public string getOwnMod()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<ModConstant.ModType, List<short>> pair in entity._ownMod)
            {
                if (sb.Length > 0)
                {
                    sb.Append(';');
                }
                sb.Append((int)pair.Key).Append(':');
                if (pair.Value != null)
                {
                    sb.Append(string.Join(",", pair.Value));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// For the log: the part ids on the car in use, "shell,wheel,spoiler,empennage,airport,airModel".
        /// </summary>
        public string getCurMod()
        {
            CarInfo car = Singleton<EntityManager>.Instance._mountEntity._lastUseCar;
            if (car == null || car._modIds == null)
            {
                return string.Empty;
            }
            CarModIds ids = car._modIds;
            return string.Join(",", ids._carShell, ids._carWheel, ids._carSpoiler, ids._carEmpennage, ids._carAirport, ids._carAirModel);
        }
        #endregion

        #region 购买与抽奖
        /// <summary>
        /// Buys the part at its price (price type 2 in gold, otherwise in mod money). False, with
        /// nothing spent, when the part cannot be bought or the balance is short.
        /// </summary>
        public bool buyMod(ModConstant.ModType type, short modId)
        {
            ModData data = getModDataByTypeAndId(type, modId);
            if (data == null || isOwnOneMod(type, modId))
            {
                return false;
            }
            UserConstant.PropType currency = data._priceType == 2 ? UserConstant.PropType.GOLD : UserConstant.PropType.MOD;
            if (Singleton<EntityManager>.Instance._userEntity._propMap[currency] < data._price)
            {
                return false;
            }
            if (currency == UserConstant.PropType.GOLD)
            {
                Singleton<BusinessManager>.Instance._userBiz.useGoldMoney(data._price);
            }
            else
            {
                Singleton<BusinessManager>.Instance._userBiz.useModMoney(data._price);
            }
            saveMod(type, modId);
            return true;
        }

        /// <summary>
        /// Buys the wheel with one wheel scroll; false when none is held.
        /// </summary>
        public bool buyWheelModByScroll(short modId)
        {
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.WHEEL_SCROLL] <= 0
                || isOwnOneMod(ModConstant.ModType.WHEEL, modId))
            {
                return false;
            }
            Singleton<BusinessManager>.Instance._userBiz.useProp(UserConstant.PropType.WHEEL_SCROLL, 1);
            saveMod(ModConstant.ModType.WHEEL, modId);
            return true;
        }

        /// <summary>
        /// Fixes the draw order once: the lottery parts already owned first, then the others in
        /// random order; saved with the mod lottery data.
        /// </summary>
        public void lotteryPool()
        {
            List<ModData> owned = new List<ModData>();
            List<ModData> rest = new List<ModData>();
            foreach (ModData data in getAllModData().Values)
            {
                (isOwnOneMod(data._modType, data._modID) ? owned : rest).Add(data);
            }
            for (int i = rest.Count - 1; i > 0; i--)
            {
                int j = RandomUtil.getRandomInteger(0, i + 1);
                ModData t = rest[i];
                rest[i] = rest[j];
                rest[j] = t;
            }
            owned.AddRange(rest);
            entity._lotteryData = owned;
            dao.saveLotteyData();
        }

        /// <summary>
        /// Pays one draw in mod money; false, with nothing spent, when the balance is short. The
        /// caller grants the drawn part.
        /// </summary>
        public bool lotteryMod(int cost)
        {
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.MOD] < cost)
            {
                return false;
            }
            Singleton<BusinessManager>.Instance._userBiz.useModMoney(cost);
            return true;
        }

        /// <summary>
        /// Pays one draw with a lottery scroll; false when none is held. The caller grants the part.
        /// </summary>
        public bool lotteryBySroll()
        {
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL] <= 0)
            {
                return false;
            }
            Singleton<BusinessManager>.Instance._userBiz.useProp(UserConstant.PropType.EXTRACT_SCROLL, 1);
            return true;
        }
        #endregion

        private static ModData find(Dictionary<short, ModData> dic, short id)
        {
            ModData data;
            return dic.TryGetValue(id, out data) ? data : null;
        }

        private Dictionary<short, ModData> getDic(ModConstant.ModType type)
        {
            switch (type)
            {
                case ModConstant.ModType.SHELL: return dao._shellDic;
                case ModConstant.ModType.WHEEL: return dao._wheelDic;
                case ModConstant.ModType.SPOILER: return dao._spoilerDic;
                case ModConstant.ModType.EMPENNAGE: return dao._empennageDic;
                case ModConstant.ModType.AIRPOART: return dao._airportDic;
                case ModConstant.ModType.AIRMODEL: return dao._airModelDic;
            }
            return null;
        }

        private static void addLottery(Dictionary<short, ModData> result, Dictionary<short, ModData> dic)
        {
            foreach (ModData data in dic.Values)
            {
                if (data._lotteryIndex >= 0)
                {
                    result[data._lotteryIndex] = data;
                }
            }
        }

        private static string prefabFor(ModData data, short carId, bool garage)
        {
            Dictionary<short, string> dic = data == null ? null : (garage ? data._garagePrefabDic : data._gamePrefabDic);
            string name;
            return dic != null && dic.TryGetValue(carId, out name) ? name : null;
        }
    }
}
