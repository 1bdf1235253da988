/*
 * Owns one instance of each data store and loads their tables one numbered step at a time. init
 * must run before loadData, because it creates every store that loadData calls, and until then
 * each property is null. Each call to loadData does only the work for the step it is given. Steps
 * 0 to 12 pass the step number itself to the user store. Steps 13 to 51 read the stage, ladder,
 * mod, mount, role, license, sound, prop, device, common, achievement, pay, statistics, sign-in,
 * lottery and name tables. Steps 52 to 60 load tutorial groups only when the tutorial is enabled,
 * and step 62 ends loading by marking the game as opened.
 */
using UnityEngine;
using Race;
using System;

namespace Race
{
    /// <summary>
    /// 数据库管理类
    /// </summary>
    public class DaoManager : Singleton<DaoManager>
    {
        /// <summary>
        /// 关卡数据库管理类
        /// </summary>
        public StageDao _stageDao { get; private set; }
        /// <summary>
        /// 坐骑数据库管理类
        /// </summary>
        public MountDao _mountDao { get; private set; }

        /// <summary>
        /// 用户数据库管理类
        /// </summary>
        public UserDao _userDao { get; private set; }

        /// <summary>
        /// Like every store here, it is assigned only inside init because the setter is private.
        /// </summary>
        public ModDao _modDao { get; private set; }

        public LadderDao _ladderDao { get; private set; }

        public RoleDao _roleDao { get; private set; }

        /// <summary>
        /// The tutorial store is used by steps 52 to 60 for tutorial groups and by the final step
        /// 62.
        /// </summary>
        public GuideDao _guideDao { get; private set; }
        public LicenseDao _licenseDao { get; private set; }
        public PropDao _propDao { get; private set; }
        public DeviceDao _deviceDao { get; private set; }
        public CommonDao _commonDao { get; private set; }

        public AchievementDao _achievementDao { get; private set; }
        public StatisticsDao _statisticsDao { get; private set; }
        public SignInDao _signInDao { get; private set; }
        public LotteryDao _lotteryDao { get; private set; }
        public PayDao _payDao { get; private set; }
        public SoundDao _soundDao { get; private set; }
        public CommodityDao _commodityDao { get; private set; }

        /// <summary>
        /// 初始化数据管理类
        /// </summary>
        public void init()
        {
            // Calling init again replaces every store with a new instance, so callers that kept a
            // reference to an old store still hold the old object.
            _stageDao = new StageDao();
            _mountDao = new MountDao();
            _userDao = new UserDao();
            _ladderDao = new LadderDao();
            _modDao = new ModDao();
            _roleDao = new RoleDao();
            _licenseDao = new LicenseDao();
            _propDao = new PropDao();
            _deviceDao = new DeviceDao();
            _commonDao = new CommonDao();
            _achievementDao = new AchievementDao();
            _statisticsDao = new StatisticsDao();
            _signInDao = new SignInDao();
            _lotteryDao = new LotteryDao();
            _payDao = new PayDao();
            _guideDao = new GuideDao();
            _soundDao = new SoundDao();
            
            // The commodity store is created here but has no load step of its own; it is loaded at
            // step 32 together with mod data.
            _commodityDao = new CommodityDao();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="step"></param>
        public void loadData(int step)
        {
            // A step with no case, such as a negative number or anything above 62, matches nothing
            // and does no work.
            switch (step)
            {
                // Steps 0 through 12 share one call and pass the raw step number on, so step 7
                // becomes loadUserData(7) and the user store sees the values 0 to 12 in turn.
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    _userDao.loadUserData(step);
                    break;
                // Steps 13 to 23 fill the stage store: the map and stage tables, then per-mode,
                // item, NPC car and AI tables.
                case 13:
                    _stageDao.loadDataFromMapDataXD();
                    break;
                case 14:
                    _stageDao.loadDataFromStageDataXD();
                    break;
                case 15:
                    _stageDao.loadClasicalData();
                    break;
                case 16:
                    _stageDao.loadItemData();
                    break;
                case 17:
                    _stageDao.loadKnockoutData();
                    break;
                case 18:
                    _stageDao.loadLicenseData();
                    break;
                case 19:
                    _stageDao.loadPursuitData();
                    break;
                case 20:
                    _stageDao.loadTimeData();
                    break;
                case 21:
                    _stageDao.loadNpcCarData();
                    break;
                case 22:
                    _stageDao.loadAIGroupData();
                    // This forces a full garbage collection so garbage left by the loads so far is
                    // reclaimed before the next step. The same happens at steps 32, 42, 51 and 62,
                    // and each call blocks until the collection finishes.
                    System.GC.Collect();
                    break;
                case 23:
                    _stageDao.loadAIData();
                    break;
                case 24:
                    // Steps 24 to 30 fill the ladder store from its award, ranking, rule, race,
                    // ELO and ranking-AI tables.
                    _ladderDao.loadDataFromAwardData();
                    break;
                case 25:
                    _ladderDao.loadDataFromRankingData();
                    break;
                case 26:
                    _ladderDao.loadLadderRuleData();
                    break;
                case 27:
                    _ladderDao.loadRaceData();
                    break;
                case 28:
                    _ladderDao.loadELOData();
                    break;
                case 29:
                    _ladderDao.loadData();
                    break;
                case 30:
                    _ladderDao.loadDataFromRankingAIData();
                    break;
                case 31:
                    _modDao.LoadDataFromXD();
                    break;
                case 32:
                    _modDao.loadData();
                    // Step 32 does two loads, mod data and then commodity data, before it collects
                    // garbage.
                    _commodityDao.loadData();
                    System.GC.Collect();
                    break;
                case 33:
                    _modDao.loadLotteryData();
                    break;
                case 34:
                    _mountDao.loadDataFromXd();
                    break;
                case 35:
                    _roleDao.loadRoleData();
                    break;
                case 36:
                    _roleDao.loadRoleUpgradeData();
                    break;
                case 37:
                    _licenseDao.loadLicenseData();
                    break;
                case 38:
                    _soundDao.loadDataFromXd();
                    break;
                case 39:
                    _propDao.loadPropData();
                    break;
                case 40:
                    _stageDao.loadTextBookData();
                    break;
                case 41:
                    _deviceDao.loadResolutionData();
                    break;
                case 42:
                    _commonDao.loadCommonData();
                    System.GC.Collect();
                    break;
                case 43:
                    _commonDao.loadBadEWordData();
                    break;
                case 44:
                    _achievementDao.loadDataFromXD();
                    break;
                case 45:
                    _achievementDao.loadData();
                    break;
                case 46:
                    _payDao.loadPayInfo();
                    break;
                case 47:
                    _statisticsDao.loadData();
                    break;
                case 48:
                    _signInDao.loadSignInData();
                    break;
                case 49:
                    _lotteryDao.loadDataFromXD();
                    break;
                case 50:
                    // Both name tables are read in the same step, the first-name table before the
                    // second-name table.
                    _userDao.loadDataFromFirstNameXD();
                    _userDao.loadDataFromSecondNameXD();
                    break;
                case 51:
                    _userDao.loadHeadDataFromXD();
                    System.GC.Collect();
                    break;
                case 52:
                    // Steps 52 to 60 each load one tutorial group, where the group number is the
                    // step minus 51; for example, step 55 loads group 4. When IS_HAS_GUIDE is
                    // false these nine steps do nothing. The call goes through the singleton
                    // instance rather than the field on this object.
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(1);
                    }
                    break;
                case 53:
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(2);
                    }
                    break;
                case 54:
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(3);
                    }
                    break;
                case 55:
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(4);
                    }
                    break;
                case 56:
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(5);
                    }
                    break;
                case 57:
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(6);
                    }
                    break;
                case 58:
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(7);
                    }
                    break;
                case 59:
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(8);
                    }
                    break;
                case 60:
                    if (GuideProcess.IS_HAS_GUIDE)
                    {
                        Singleton<DaoManager>.Instance._guideDao.loadGuide(9);
                    }
                    break;
                case 61:
                    // This is a second mount load, separate from the table read at step 34, and it
                    // runs after every earlier step has completed.
                    _mountDao.loadData();
                    break;
                ////最后一个
                case 62:
                    // The final step runs whatever IS_HAS_GUIDE is set to. It loads function data
                    // through the tutorial store and then reports to the user business layer that
                    // the game was opened.
                    Singleton<DaoManager>.Instance._guideDao.loadFuction();
                    Singleton<BusinessManager>.Instance._userBiz.openedGame();
                    System.GC.Collect();
                    break;
            }
        }
    }
}
