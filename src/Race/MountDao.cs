/*
 * Loads car (mount) definitions from a .xd table into three views and loads or creates the
 * player's saved car state in the EntityManager singleton's _mountEntity. loadData picks one of
 * two paths. On a first game it builds and saves defaults: the last used car, the owned cars,
 * per-car info and the PR value. On later games it reads three stored values back. loadDataFromXd
 * must run before loadDefaultMountData, which builds one MountInfo per player car in _playerls.
 * Each save method writes the current _mountEntity field under its own key.
 */
using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// 座驾数据加载类
    /// </summary>
    public class MountDao
    {
        public string _path = "Car/mount_data.xd";

        private string KEY_MOUNT_OWNCARS = "OwnCars";
        private string KEY_MOUNT_LASTCAR = "LastCar";
        private string KET_MOUNT_INFO = "MountInfo";

        public MountDao()
        {
        }

        #region 属性接口
        /// <summary>
        /// All three stay null until loadDataFromXd runs.
        /// </summary>
        public List<MountData> _cars { get; private set; }              //座驾数据源
        public Dictionary<short, MountData> _playerls { get; private set; }   //玩家座驾源
        public List<MountData> _ghostls { get; private set; }           //幽灵座驾源 
        #endregion

        #region  XD数据加载
        /// <summary>
        /// XD数据的解析（玩家的座驾）
        /// </summary>
        public void loadDataFromXd()
        {
            // Fresh collections on every call, so reloading the table replaces earlier results
            // instead of adding to them.
            _playerls = new Dictionary<short, MountData>();
            _ghostls = new List<MountData>();
            _cars = new List<MountData>();

            SReader sr = SReader.Create(_path);
            for (int i = 0; i < sr.RecordCount; i++)
            {
                MountData data = new MountData();
                data = (MountData)ReflectionUtil.dezelizebile(data, ref sr);
                // Each of the six mod-ID strings is parsed into a list of short IDs kept next to
                // its raw string.
                data._shellList = XDParseUtil.parseShortList(data._shell);
                data._wheelList = XDParseUtil.parseShortList(data._wheel);
                data._spoilerList = XDParseUtil.parseShortList(data._spoiler);
                data._empennageList = XDParseUtil.parseShortList(data._empennage);
                data._airportList = XDParseUtil.parseShortList(data._airport);
                data._airModelList = XDParseUtil.parseShortList(data._airModel);

                // Every record lands in _cars whatever its _cartype; the switch only adds extra
                // views. Type 1 goes into _playerls keyed by _mountID, where a repeated ID throws.
                // Type 3 goes into _ghostls. Type 2 and any other value stay in _cars only.
                _cars.Add(data);

                switch (data._cartype)
                {
                    case 1:
                        _playerls.Add(data._mountID, data);
                        break;
                    case 2:
                        break;
                    case 3:
                        _ghostls.Add(data);
                        break;
                }
            }
            sr.Close();
        }
        #endregion

        #region 座驾PlayerPrefs数据加载

        /// <summary>
        /// 加载PlayerPrefs数据
        /// </summary>
        public void loadData()
        {
            // A false result from isUnFirstGame means a first game, so defaults are built and
            // saved; otherwise the three stored values are read back.
            if (!Singleton<BusinessManager>.Instance._userBiz.isUnFirstGame())
            {
                loadDefaultMountData();
            }
            else
            {
                loadOwnCars();
                loadLastCar();
                loadMountInfo();
            }
        }

        /// <summary>
        /// 加载用户拥有的座驾
        /// </summary>
        public void loadOwnCars()
        {
            // Assigned with no null check, unlike ModDao.loadData, so whatever Get returns
            // replaces the current map.
            Singleton<EntityManager>.Instance._mountEntity._carOwnDic = PlayerPrefsHelper.Get<Dictionary<short, CarModIds>>(KEY_MOUNT_OWNCARS);
        }

        /// <summary>
        /// 最后一次使用的车
        /// </summary>
        public void loadLastCar()
        {
            Singleton<EntityManager>.Instance._mountEntity._lastUseCar = PlayerPrefsHelper.Get<CarInfo>(KEY_MOUNT_LASTCAR);
        }

        /// <summary>
        /// 加载所有车的数值信息
        /// </summary>
        public void loadMountInfo() {
            Singleton<EntityManager>.Instance._mountEntity._mountInfoDic = PlayerPrefsHelper.Get<Dictionary<short, MountInfo>>(KET_MOUNT_INFO);
        }

        /// <summary>
        /// 加载第一次游戏的默认座驾
        /// </summary>
        public void loadDefaultMountData()
        {
            // Car 0 is the first-game default; getCarInfoByID(0) must return a car, or the
            // cloneSelf call throws.
            CarInfo defaultCarInfo = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(0).cloneSelf();

            //上次使用的车（开始界面的预览车）
            Singleton<EntityManager>.Instance._mountEntity._lastUseCar = defaultCarInfo.cloneSelf();
            // Runs on _lastUseCar before saveLastCar, so whatever it sets on that car is what gets
            // stored; the PR value at the end is read from this same car.
            Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(Singleton<EntityManager>.Instance._mountEntity._lastUseCar);
            Singleton<DaoManager>.Instance._mountDao.saveLastCar();

            //拥有的座驾
            if (Singleton<EntityManager>.Instance._mountEntity._carOwnDic==null) {
                Singleton<EntityManager>.Instance._mountEntity._carOwnDic = new Dictionary<short, CarModIds>();
            }
            //保存第一辆车
            Singleton<EntityManager>.Instance._mountEntity._carOwnDic.Add(defaultCarInfo._carID, Singleton<BusinessManager>.Instance._mountBiz.getCarModIds(defaultCarInfo._carID));
            // In debug mode cars 1 and 2 are owned too and their shells and wheels pass through
            // saveMod; these Adds also throw on an ID already present.
            if (DebugConfig.s_isDebugMode)
            {
                //让玩家能够直接用多辆车
                CarInfo defaultCarInfo1 = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(1).cloneSelf();
                CarInfo defaultCarInfo2 = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(2).cloneSelf();
                Singleton<EntityManager>.Instance._mountEntity._carOwnDic.Add(defaultCarInfo1._carID, Singleton<BusinessManager>.Instance._mountBiz.getCarModIds(defaultCarInfo1._carID));
                Singleton<EntityManager>.Instance._mountEntity._carOwnDic.Add(defaultCarInfo2._carID, Singleton<BusinessManager>.Instance._mountBiz.getCarModIds(defaultCarInfo2._carID));

                Singleton<BusinessManager>.Instance._modBiz.saveMod(ModConstant.ModType.SHELL, defaultCarInfo1._modIds._carShell);
                Singleton<BusinessManager>.Instance._modBiz.saveMod(ModConstant.ModType.WHEEL, defaultCarInfo1._modIds._carWheel);
                Singleton<BusinessManager>.Instance._modBiz.saveMod(ModConstant.ModType.SHELL, defaultCarInfo2._modIds._carShell);
                Singleton<BusinessManager>.Instance._modBiz.saveMod(ModConstant.ModType.WHEEL, defaultCarInfo2._modIds._carWheel);
            }
            // Saved after the debug block, so the stored map includes the extra debug cars when
            // that mode is on.
            Singleton<DaoManager>.Instance._mountDao.saveOwnCars();

            //修改当前使用的物件
            Singleton<BusinessManager>.Instance._modBiz.saveMod(ModConstant.ModType.SHELL, defaultCarInfo._modIds._carShell);
            Singleton<BusinessManager>.Instance._modBiz.saveMod(ModConstant.ModType.WHEEL, defaultCarInfo._modIds._carWheel);

            //座驾初始化
            Singleton<EntityManager>.Instance._mountEntity._mountInfoDic = new Dictionary<short, MountInfo>();
            foreach(MountData mountData in Singleton<DaoManager>.Instance._mountDao._playerls.Values) {
                MountInfo mountInfo = new MountInfo();
                mountInfo._carId = mountData._mountID;
                mountInfo._speedDebug = 0;
                mountInfo._nosDebug = 0;
                Singleton<EntityManager>.Instance._mountEntity._mountInfoDic.Add(mountData._mountID, mountInfo);
            }
            saveMountInfo();

            // PR is read from _lastUseCar after getCarPerformanceByMod ran on it, then saved
            // through the user DAO.
            Singleton<EntityManager>.Instance._userEntity._PRValue = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue();
            Singleton<DaoManager>.Instance._userDao.savePR();
        }

        /// <summary>
        /// 保存玩家拥有的座驾
        /// </summary>
        public void saveOwnCars()
        {
            PlayerPrefsHelper.Save<Dictionary<short, CarModIds>>(KEY_MOUNT_OWNCARS, Singleton<EntityManager>.Instance._mountEntity._carOwnDic);
        }

        /// <summary>
        /// 保存玩家最后一次使用的座驾
        /// </summary>
        public void saveLastCar()
        {
            PlayerPrefsHelper.Save<CarInfo>(KEY_MOUNT_LASTCAR, Singleton<EntityManager>.Instance._mountEntity._lastUseCar);
        }

        /// <summary>
        /// 保持座驾的值
        /// </summary>
        public void saveMountInfo() {
            PlayerPrefsHelper.Save<Dictionary<short, MountInfo>>(KET_MOUNT_INFO, Singleton<EntityManager>.Instance._mountEntity._mountInfoDic);
        }
        #endregion
    }
}
