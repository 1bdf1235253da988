/*
 * Persists the local player's progress to Unity PlayerPrefs through PlayerPrefsHelper and rebuilds
 * it into the entities held by the EntityManager singleton; it also reads name and avatar tables
 * from XD files via SReader. Startup drives loadUserData one step number at a time, and on a first
 * run the same step is routed to loadDefaultData instead, which builds default entities at step 1
 * and writes them to storage in later steps. Each save/load pair shares one key constant and one
 * field on the shared user entity, so both halves must agree on key and stored type. The XD
 * loaders build a new list on each call and expose it read-only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
namespace Race
{
    /// <summary>
    /// 本地用户数据to玩家PRef文件
    /// </summary>
    /// 
    public class UserDao
    {
        /// <summary>
        /// Storage keys, one per persisted value; renaming one leaves data saved under the old key
        /// unreachable on load.
        /// </summary>
        private const string KEY_USER = "UserEntity";
        private const string KEY_PROP = "PropMap";
        private const string KEY_OPENED_GAME = "IsOpenedGame";
        private const string KEY_HEAD_POINT = "HeadPoint";
        private const string KEY_PLAYER_NAME = "PlayerName";
        private const string KEY_PLAYER_ID = "PlayerId";
        private const string KEY_PR = "UserPR";
        private const string KEY_GUIDE = "GuideInfo";
        /// <summary>
        /// Public, unlike the other keys, so it can be referenced outside this class.
        /// </summary>
        public const string KEY_IS_PlAY_SOUND = "IsPlaySound";
        private const string KEY_FIRST_RANKING = "IsFirstRanking";
        private const string KEY_LICENSE_LEVEL = "LicenseLevel";

        /// <summary>
        /// Relative paths handed to SReader.Create; each XD loader below opens one of them.
        /// </summary>
        private string _firstNamePath = "System/name_first.xd";
        private string _secondNamePath = "System/name_second.xd";
        private string path = "System/head_data.xd";

        /// <summary>
        /// These lists are null until their matching loader runs, and the private setters mean only
        /// this class can replace them.
        /// </summary>
        public List<string> _firstName { get; private set; }
        public List<string> _secondtName { get; private set; }
        public List<HeadData> _head { get; private set; }

        /// <summary>
        /// 保存用户数据
        /// </summary>
        [System.ObsoleteAttribute]
        public void save()
        {
            // Stores the whole user entity under one key, apart from the per-field keys the other
            // save methods use.
            PlayerPrefsHelper.Save(KEY_USER, Singleton<EntityManager>.Instance._userEntity);
        }

        /// <summary>
        /// 加载用户数据
        /// </summary>
        [System.ObsoleteAttribute]
        public void load()
        {
            UserEntity userEntity = PlayerPrefsHelper.Get<UserEntity>(KEY_USER);

            // Only a non-null result replaces the in-memory user entity; otherwise the current one
            // is kept.
            if (userEntity != null)
            {
                Singleton<EntityManager>.Instance._userEntity = userEntity;
            }
        }

        /// <summary>
        /// Performs one slice of loading per call, selected by step; steps 1 to 12 are handled and
        /// any other value does nothing. Returning players restore saved data here, while first
        /// runs are sent to loadDefaultData with the same number, whose steps mean different
        /// things.
        /// </summary>
        public void loadUserData(int step)
        {
            //第一次运行游戏时，读取初始化的数据
            if (!Singleton<BusinessManager>.Instance._userBiz.isUnFirstGame())
            {
                loadDefaultData(step);
                // Returning here keeps a new player from also running the saved-data branch for
                // the same step.
                return;
            }

            //表示已经初始化成功，读取save的数据
            switch (step)
            {
                case 1:
                    // Each step from 1 to 8 restores one value or group from its own key into the
                    // user or guide entity.
                    loadProp();             //加载玩家道具信息
                    break;
                case 2:
                    loadHead();             //读取头像Icon信息
                    break;
                case 3:
                    loadFirstRanking();     //是否第一次排名
                    break;
                case 4:
                    loadPlayerName();       // 加载玩家用户名
                    break;
                case 5:
                    loadSoundState();       // 加载声音状态
                    break;
                case 6:
                    loadPR();               //加载PR值
                    break;
                case 7:
                    loadLicenseLevel();     //加载特技赛练习次数
                    break;
                case 8:
                    loadGuide();            //加载新手指导信息
                    break;
                case 9:
                    // Steps 9 to 12 hand off to the other DAOs, which restore their own entities.
                    Singleton<DaoManager>.Instance._roleDao.loadData();       //加载当前角色
                    break;
                case 10:
                    Singleton<DaoManager>.Instance._stageDao.loadData();      //加载当前关卡
                    break;
                case 11:
                    Singleton<DaoManager>.Instance._signInDao.loadData();     //签到信息
                    break;
                case 12:
                    Singleton<DaoManager>.Instance._payDao.loadData();        //支付信息
                    break;
            }
        }

        /// <summary>
        /// 新玩家，加载默认数据
        /// </summary>
        /// <param name="step">Step.</param>
        private void loadDefaultData(int step)
        {
            // Step 1 must run first: it sets the default user fields and creates the role, stage,
            // sign-in and pay entities, and steps 2 to 11 only write those in-memory values to
            // storage. Skipping step 1 would save whatever the entities held before.
            switch (step)
            {
                case 1: //初始化玩家数据
                    Singleton<EntityManager>.Instance._userEntity._deviceId = string.Empty;
                    Singleton<EntityManager>.Instance._userEntity._iconId = 1;// 1、男孩
                    Singleton<EntityManager>.Instance._userEntity._name = "你";
                    // A player id of -1 is the value saved by step 2 for a new player.
                    Singleton<EntityManager>.Instance._userEntity.playerId = -1;
                    Singleton<EntityManager>.Instance._userEntity._isFirstRanking = true;
                    Singleton<EntityManager>.Instance._userEntity._isOpenSound = true;
                    // New players start with a PR of 1000 and license level 0.
                    Singleton<EntityManager>.Instance._userEntity._PRValue = 1000;

                    Singleton<EntityManager>.Instance._userEntity._licenseLevel = 0;

                    //初始化玩家道具信息
                    Singleton<EntityManager>.Instance._userEntity._propMap = new Dictionary<UserConstant.PropType, int>();
                    // Every listed prop type gets an explicit zero count, so indexing the map by
                    // any of these keys finds an entry.
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CLIP] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.MOD] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.WHEEL_SCROLL] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_GTR] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_LBG] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_BNFLN] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_DZ] = 0;

                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_BJD] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_BWM] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_AE86] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.ROLE_SHL] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.ROLE_ZYX] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.CAR_SCROLL] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.WEEK_CARD] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.MONTH_CARD] = 0;
                    Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.ROLE_LZX] = 0;

                    //初始化角色信息
                    Singleton<EntityManager>.Instance._roleEntity = new RoleEntity();
                    // Three roles with ids 0, 1 and 2, each locked at level 1; the capacity of 3
                    // matches the loop bound.
                    Singleton<EntityManager>.Instance._roleEntity._roleMap = new Dictionary<byte, RoleInfoEntity>(3);
                    for (byte roleId = 0; roleId < 3; roleId++)
                    {
                        RoleInfoEntity roleInfo = new RoleInfoEntity();
                        roleInfo._roleId = roleId;
                        roleInfo._isUnLock = false;
                        roleInfo._roleLevel = 1;
                        Singleton<EntityManager>.Instance._roleEntity._roleMap.Add(roleId, roleInfo);
                    }

                    //初始化关卡信息
                    Singleton<EntityManager>.Instance._stageEntity = new StageEntity();
                    Singleton<EntityManager>.Instance._stageEntity._stageInfoList = new List<StageInfoEntity>();
                    // Creates 12 stages with ids i + 1, so 1 to 12; only stage 1 starts unlocked
                    // and marked new, the rest keep the type's default flags.
                    for (int i = 0; i < 12; i++)
                    {
                        StageInfoEntity stageInfo = new StageInfoEntity();
                        stageInfo._stageId = (byte)(i + 1);
                        if (stageInfo._stageId == 1)
                        {
                            stageInfo._isUnlock = true;
                            stageInfo._isNew = true;
                        }

                        // Each stage gets three star slots, keys 0 to 2, all not yet gained.
                        stageInfo._gainStarMap = new Dictionary<byte, bool>(3);
                        for (byte star = 0; star < 3; star++)
                        {
                            stageInfo._gainStarMap[star] = false;
                        }

                        Singleton<EntityManager>.Instance._stageEntity._stageInfoList.Add(stageInfo);
                    }

                    //初始化签到信息
                    Singleton<EntityManager>.Instance._signInEntity = new SignInEntity();
                    // Sign-in starts with no sign-in today, last day 0 and a count of 0.
                    Singleton<EntityManager>.Instance._signInEntity._isSignInToday = false;
                    Singleton<EntityManager>.Instance._signInEntity._lastSignInDay = 0;
                    Singleton<EntityManager>.Instance._signInEntity._signInTimes = 0;

                    //初始化支付信息
                    Singleton<EntityManager>.Instance._payEntity = new PayEntity();

                    // Runs after every entity above exists, because the debug overrides write into
                    // the role and stage entities just created.
                    loadTestMode();
                    break;
                case 2:
                    // Writes the sound-on flag and the -1 player id chosen in step 1.
                    saveSoundState();
                    savePlayerId(); //保存pleyerid
                    break;
                case 3:
                    savePlayerName(); //保存名字
                    break;
                case 4:
                    saveHead();
                    break;
                case 5:
                    saveFirstRanking();
                    break;
                case 6:
                    saveProp();
                    break;
                case 7:
                    saveLicenseLevel();
                    break;
                case 8:
                    // Steps 8 to 11 have the other DAOs save the entities built in step 1; no step
                    // here saves PR, guide or ladder data.
                    Singleton<DaoManager>.Instance._stageDao.saveData();            // 保存stage数据

                    break;
                case 9:
                    Singleton<DaoManager>.Instance._roleDao.saveData();             // 保存角色数据

                    break;
                case 10:
                    Singleton<DaoManager>.Instance._signInDao.saveData();           // 保存签到数据
                    break;
                case 11:
                    Singleton<DaoManager>.Instance._payDao.saveData();              // 保存支付数据

                    break;
            }
        }

        /// <summary>
        /// 读取d测试模式版数据
        /// </summary>
        private void loadTestMode()
        {
            // Outside debug mode this returns at once and the defaults stay as built.
            if (!DebugConfig.s_isDebugMode) {
                return;
            }

            //自动开放特技赛
            Singleton<EntityManager>.Instance._userEntity._licenseLevel = 4;

            //默认开放角色
            Singleton<EntityManager>.Instance._roleEntity._roleMap[0]._isUnLock = true;
            // Only role 0 is unlocked and raised to level 20; the loop then unlocks every stage in
            // the list, all 12 after step 1.
            Singleton<EntityManager>.Instance._roleEntity._roleMap[0]._roleLevel = 20;
            for (int i = 0; i < Singleton<EntityManager>.Instance._stageEntity._stageInfoList.Count; i++)
            {
                StageInfoEntity stageInfo = Singleton<EntityManager>.Instance._stageEntity._stageInfoList[i];
                stageInfo._isUnlock = true;
            }

            //赠送积分
            Singleton<EntityManager>.Instance._ladderEntity._integral = 181;
            // The ladder entity is saved here directly, since none of loadDefaultData's steps save
            // it, so the 181 points are persisted by this call.
            Singleton<DaoManager>.Instance._ladderDao.saveData();
        }

        /// <summary>
        /// 保存道具信息
        /// </summary>
        public void saveProp()
        {
            // Stores the whole prop dictionary under one key; loadProp reads it back as the same
            // dictionary type.
            PlayerPrefsHelper.Save<Dictionary<UserConstant.PropType, int>>(KEY_PROP, Singleton<EntityManager>.Instance._userEntity._propMap);
        }

        /// <summary>
        /// 加载道具信息
        /// </summary>
        public void loadProp()
        {
            // The map read back replaces the entity's map as a whole; entries are not merged with
            // the current one.
            Singleton<EntityManager>.Instance._userEntity._propMap = PlayerPrefsHelper.Get<Dictionary<UserConstant.PropType, int>>(KEY_PROP);
        }

        /// <summary>
        /// 保存头像
        /// </summary>
        public void saveHead()
        {
            // The icon id is stored as an int and loadHead reads it back under the same key.
            PlayerPrefsHelper.SaveInt(KEY_HEAD_POINT, Singleton<EntityManager>.Instance._userEntity._iconId);
        }

        /// <summary>
        /// 读取头像
        /// </summary>
        public void loadHead()
        {
            Singleton<EntityManager>.Instance._userEntity._iconId = PlayerPrefsHelper.GetInt(KEY_HEAD_POINT);
        }

        /// <summary>
        /// 保存第一次游戏标志
        /// </summary>
        public void saveOpenedGame(bool isOpenedGame)
        {
            // Stored under its own key and read back by loadFisrtGame into the user entity's
            // _isOpenedGame flag.
            PlayerPrefsHelper.SaveBool(KEY_OPENED_GAME, isOpenedGame);
        }

        /// <summary>
        /// 首次游戏标志
        /// </summary>
        public void loadFisrtGame()
        {
            Singleton<EntityManager>.Instance._userEntity._isOpenedGame = PlayerPrefsHelper.GetBool(KEY_OPENED_GAME);
        }

        /// <summary>
        /// 保存首次排名标志
        /// </summary>
        public void saveFirstRanking()
        {
            // The first-ranking flag starts true for new players and is saved by step 5 of
            // loadDefaultData.
            PlayerPrefsHelper.SaveBool(KEY_FIRST_RANKING, Singleton<EntityManager>.Instance._userEntity._isFirstRanking);
        }

        /// <summary>
        /// 读取首次排名标志
        /// </summary>
        public void loadFirstRanking()
        {
            Singleton<EntityManager>.Instance._userEntity._isFirstRanking = PlayerPrefsHelper.GetBool(KEY_FIRST_RANKING);
        }

        /// <summary>
        /// License level is saved as an int and narrowed back to byte on load.
        /// </summary>
        public void saveLicenseLevel()
        {
            PlayerPrefsHelper.SaveInt(KEY_LICENSE_LEVEL, Singleton<EntityManager>.Instance._userEntity._licenseLevel);
        }

        public void loadLicenseLevel()
        {
            // The byte cast keeps only the low 8 bits, so a stored 260 would load as 4.
            Singleton<EntityManager>.Instance._userEntity._licenseLevel = (byte)PlayerPrefsHelper.GetInt(KEY_LICENSE_LEVEL);
        }

        /// <summary>
        /// 加载本地玩家名称
        /// </summary>
        public void loadPlayerName()
        {
            // Reads the name written by savePlayerName; step 3 of loadDefaultData saves the
            // default name set in step 1.
            Singleton<EntityManager>.Instance._userEntity._name = PlayerPrefsHelper.GetString(KEY_PLAYER_NAME);
        }

        /// <summary>
        /// 加载本地玩家id
        /// </summary>
        public void loadPlayerId()
        {
            Singleton<EntityManager>.Instance._userEntity.playerId = PlayerPrefsHelper.GetInt(KEY_PLAYER_ID);
        }

        /// <summary>
        /// 保存本地玩家id
        /// </summary>
        public void savePlayerId()
        {
            PlayerPrefsHelper.SaveInt(KEY_PLAYER_ID, Singleton<EntityManager>.Instance._userEntity.playerId);
        }

        /// <summary>
        /// 保存本地玩家用户名
        /// </summary>
        public void savePlayerName()
        {
            PlayerPrefsHelper.SaveString(KEY_PLAYER_NAME, Singleton<EntityManager>.Instance._userEntity._name);
        }


        /// <summary>
        /// 保存新手指导信息
        /// </summary>
        public void saveGuide()
        {
            // Stores the guide entity as one object; loadGuide is its counterpart.
            PlayerPrefsHelper.Save<GuideEnity>(KEY_GUIDE, Singleton<EntityManager>.Instance._guideEnity);
        }


        public void loadGuide()
        {
            // A stored guide replaces the current one, otherwise a new GuideEnity is created; in
            // both cases initStep runs afterwards, so the guide entity is set up before use.
            GuideEnity tmpGuideEntity = PlayerPrefsHelper.Get<GuideEnity>(KEY_GUIDE);
            if (tmpGuideEntity != null)
            {
                Singleton<EntityManager>.Instance._guideEnity = tmpGuideEntity;
            }
            else
            {
                Singleton<EntityManager>.Instance._guideEnity = new GuideEnity();
            }

            Singleton<EntityManager>.Instance._guideEnity.initStep();
        }

        /// <summary>
        /// 读取声音是否开启
        /// </summary>
        public void loadSoundState()
        {
            // Reads the flag saved by saveSoundState; new players have it saved as true in step 2
            // of loadDefaultData.
            Singleton<EntityManager>.Instance._userEntity._isOpenSound = PlayerPrefsHelper.GetBool(KEY_IS_PlAY_SOUND);
        }

        /// <summary>
        /// 保存声音开关状态
        /// </summary>
        public void saveSoundState()
        {
            PlayerPrefsHelper.SaveBool(KEY_IS_PlAY_SOUND, Singleton<EntityManager>.Instance._userEntity._isOpenSound);
        }

        public void loadPR()
        {
            // PR is stored as an int under KEY_PR; savePR writes it back under the same key.
            Singleton<EntityManager>.Instance._userEntity._PRValue = PlayerPrefsHelper.GetInt(KEY_PR);
        }

        public void savePR()
        {
            PlayerPrefsHelper.SaveInt(KEY_PR, Singleton<EntityManager>.Instance._userEntity._PRValue);
        }

        /// <summary>
        /// 读取姓名数据，从XD文件
        /// </summary>
        public void loadDataFromFirstNameXD()
        {
            // Each record holds a short followed by a string; the short is read and discarded to
            // move the reader to the name, so the read order must match the file layout.
            SReader sr = SReader.Create(_firstNamePath);

            // A fresh list is made on every call, so loading again replaces the names rather than
            // appending to them.
            _firstName = new List<string>();
            for (int i = 0; i < sr.RecordCount; i++)
            {
                sr.readShort();
                _firstName.Add(sr.readString());
            }
            // The reader is closed after all RecordCount records have been consumed.
            sr.close();
        }

        /// <summary>
        /// 读取姓名数据，从XD文件
        /// </summary>
        public void loadDataFromSecondNameXD()
        {
            SReader sr = SReader.Create(_secondNamePath);

            // Same record layout as the first-name file: a skipped short, then the name string.
            _secondtName = new List<string>();
            for (int i = 0; i < sr.RecordCount; i++)
            {
                sr.readShort();
                _secondtName.Add(sr.readString());
            }
            sr.close();
        }

        /// <summary>
        /// 读取头像数据，从XD文件
        /// </summary>
        public void loadHeadDataFromXD()
        {
            SReader sr = SReader.Create(path);

            // Each call builds a new avatar list, replacing any earlier one.
            _head = new List<HeadData>();
            for (int i = 0; i < sr.RecordCount; i++)
            {
                HeadData data = new HeadData();
                // Fields are read in file order, the short id then two strings, filling HeadData's
                // three fields.
                data._id = sr.readShort();
                data._pictureName = sr.readString();
                data._racePictureName = sr.readString();
                _head.Add(data);
            }
            sr.close();
        }
    }
}
