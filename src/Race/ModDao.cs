/*
 * Keeps six dictionaries of mod records keyed by mod ID, filled from .xd table files, and moves
 * the mod entity and the lottery list between PlayerPrefsHelper and the EntityManager singleton.
 * LoadDataFromXD fills the dictionaries through two per-record loaders. One loader also builds
 * prefab maps and lottery position and scale values, and the other parses color lists for shell
 * records. The PlayerPrefs methods share EntityManager's _modEntity, so it must be non-null before
 * loadLotteryData or saveLotteyData runs.
 */
using System.Collections.Generic;

namespace Race
{
    public class ModDao
    {
        private string _empennagePath = "Car/mod_empennage.xd";
        private string _wheelPath = "Car/mod_wheel.xd";
        private string _spoilerPath = "Car/mod_spoiler.xd";
        private string _airPortPath = "Car/mod_airport.xd";
        private string _shellPath = "Car/mod_shell.xd";
        private string _airModelPath = "Car/mod_shovel.xd";

        /// <summary>
        /// Storage keys for PlayerPrefsHelper; data saved under one of these strings is only read
        /// back under the same string.
        /// </summary>
        private string KEY_MOD = "ModEntity";
        private string KEY_MOD_LOTTERY = "ModLottery";
        
        /// <summary>
        /// All six dictionaries are created here and nothing else in this class reassigns them, so
        /// callers reading the properties below always see these same instances.
        /// </summary>
        public ModDao()
        {
            _wheelDic = new Dictionary<short, ModData>();
            _spoilerDic = new Dictionary<short, ModData>();
            _empennageDic = new Dictionary<short, ModData>();
            _airportDic = new Dictionary<short, ModData>();
            _shellDic = new Dictionary<short, ModData>();
            _airModelDic = new Dictionary<short, ModData>();
        }

        public Dictionary<short, ModData> _wheelDic { get; private set; }
        public Dictionary<short, ModData> _empennageDic { get; private set; }
        public Dictionary<short, ModData> _spoilerDic { get; private set; }
        public Dictionary<short, ModData> _airportDic { get; private set; }
        public Dictionary<short, ModData> _shellDic { get; private set; }
        public Dictionary<short, ModData> _airModelDic { get; private set; }

        #region XD数据加载
        /// <summary>
        /// XD数据的解析
        /// </summary>
        public void LoadDataFromXD()
        {
            // Every loader adds with Dictionary.Add, so calling LoadDataFromXD a second time on
            // the same instance throws on the first mod ID already present. Wheel and shell go
            // through the second loader, and the other four go through the common one.
            loadCommonModDataFromDataXD(_empennagePath, _empennageDic, ModConstant.ModType.EMPENNAGE);
            loadCommonModDataFromDataXD(_spoilerPath, _spoilerDic, ModConstant.ModType.SPOILER);
            loadCommonModDataFromDataXD(_airPortPath, _airportDic, ModConstant.ModType.AIRPOART);
            loadDataFromDataXD(_wheelPath, _wheelDic, ModConstant.ModType.WHEEL);
            loadDataFromDataXD(_shellPath, _shellDic, ModConstant.ModType.SHELL);
            loadCommonModDataFromDataXD(_airModelPath, _airModelDic, ModConstant.ModType.AIRMODEL);
        }
        /// <summary>
        /// 加载通用的物件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dataList"></param>
        /// <param name="type"></param>
        public void loadCommonModDataFromDataXD(string path, Dictionary<short, ModData> dataList, ModConstant.ModType type)
        {
            SReader sr = SReader.Create(path);
            // One pass per record: a fresh ModData is handed with the reader to
            // ReflectionUtil.dezelizebile, and the returned object is cast back and kept.
            for (int i = 0; i < sr.RecordCount; i++)
            {
                ModData data = new ModData();
                data = (ModData)ReflectionUtil.dezelizebile(data, ref sr);
                // Derived fields are built from the raw string fields just filled: short-keyed
                // garage and game prefab maps, then the lottery position and scale.
                data._garagePrefabDic = XDParseUtil.parseSVDictionary<short>(data._garagePrefab);
                data._gamePrefabDic = XDParseUtil.parseSVDictionary<short>(data._gamePrefab);

                data._lotteryPosition = XDParseUtil.parseVector2(data._lotteryPositionStr);
                data._lotteryScale = XDParseUtil.parseVector2(data._lotteryScaleStr);
                // Keyed by _modID, so a repeated ID within one file throws ArgumentException.
                dataList.Add(data._modID, data);
            }
            sr.Close();
        }

        /// <summary>
        /// 加载外壳和轮胎的数据
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dataList"></param>
        /// <param name="type"></param>
        public void loadDataFromDataXD(string path, Dictionary<short, ModData> dataList, ModConstant.ModType type)
        {
            SReader sr = SReader.Create(path);
            for (int i = 0; i < sr.RecordCount; i++)
            {
                ModData data = new ModData();
                data = (ModData)ReflectionUtil.dezelizebile(data, ref sr);
                // The test uses the record's own _modType, and only shell records get the two
                // float color lists; other records keep just their raw strings.
                if (data._modType == ModConstant.ModType.SHELL)
                {
                    data._color = XDParseUtil.parseFloatList(data._iconName);
                    data._colorTwo = XDParseUtil.parseFloatList(data._iconColorTwo);
                }
                dataList.Add(data._modID, data);
            }
            sr.Close();
        }
        #endregion
        #region PlayerPrefs数据加载

        /// <summary>
        /// 加载物件数据
        /// </summary>
        public void loadData()
        {
            ModEntity data = PlayerPrefsHelper.Get<ModEntity>(KEY_MOD);
            // A null result leaves whatever _modEntity EntityManager already holds in place.
            if (data != null)
            {
                Singleton<EntityManager>.Instance._modEntity = data;
            }
        }

        /// <summary>
        /// 保存物件数据
        /// </summary>
        public void saveData() {
            PlayerPrefsHelper.Save<ModEntity>(KEY_MOD, Singleton<EntityManager>.Instance._modEntity);
        }

        /// <summary>
        /// 加载抽奖时的物件
        /// </summary>
        public void loadLotteryData()
        {
            List<ModData> data = PlayerPrefsHelper.Get<List<ModData>>(KEY_MOD_LOTTERY);
            if (data != null)
            {
                // This line dereferences _modEntity, so it must already be non-null; a null stored
                // list leaves the current _lotteryData unchanged.
                Singleton<EntityManager>.Instance._modEntity._lotteryData = data;
            }
        }

        /// <summary>
        /// 保存前7个抽到的奖励
        /// </summary>
        public void saveLotteyData() {
            // Saves the list held by the current _modEntity under its own key, separate from the
            // entity saved by saveData.
            PlayerPrefsHelper.Save<List<ModData>>(KEY_MOD_LOTTERY, Singleton<EntityManager>.Instance._modEntity._lotteryData);
        } 
        #endregion

    }
}
