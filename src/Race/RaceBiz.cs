/*
 * Builds the RaceDataPVE setup for a race and records the current race's context on the instance
 * for other code to read: stage, map, car, role, competition type, car count and a snapshot of car
 * stats. The entry points call clear before filling that context; initTextbook does so only once
 * its competition is found. They read static tables from DaoManager, the player's saved car and
 * profile from EntityManager, and helpers from BusinessManager. initRace picks ghost or normal
 * setup from GhostData4Des._isGhost, while initLicense, initTextbook and initRank set up their own
 * modes. NPC portraits are drawn through valueOfRandom, whose used-index list each NPC loop seeds
 * before it runs and empties after.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    public class RaceBiz
    {
        /// <summary>
        /// Snapshot of the player car's stat fields. Every setup path except ghost replaces it with
        /// a new object; ghost setup leaves the previous one in place, because clear does not reset
        /// it.
        /// </summary>
        public TestData testData;

        public RaceBiz()
        {
        }

        public byte _stageId { get; set; }
        public short _carId { get; set; }
        public byte _roleId { get; set; }
        public StageConstant.CompetitionType _competitionType { get; set; }
        public byte _licenseLevel { get; set; }
        public bool _isWin { get; set; }
        public byte _mapId;
        public int _curWayId;
        public int _curWayIndex;//当前WayPoint点所在下标(为了显示当前所在多少名次);
        public int _carNum { get; set; }
        /// <summary>
        /// Not reset by clear; every setup path that succeeds assigns it.
        /// </summary>
        public CompetitionData _competitionData { get; set; }
        public bool _isLicenseFail { get; set; }

        /// <summary>
        /// 根据情况创建默认配置
        /// </summary>
        /// <param name="stageId"></param>
        public RaceDataPVE initRace(byte stageId)
        {
            // Reset before branching so neither mode inherits values from the previous race.
            // _stageId is then set for both branches, though only the normal path reads it.
            clear();

            _stageId = stageId;

            if (GhostData4Des._isGhost)
            {
                return initGhost();
            }
            else
            {
                return initNormal();
            }
        }

        /// <summary>
        /// 初始化普通对战
        /// </summary>
        /// <returns></returns>
        private RaceDataPVE initNormal()
        {
            // Stage ids are 1-based here, so stage 1 reads index 0. A stageId of 0 gives index -1,
            // which throws.
            StageData stage = Singleton<DaoManager>.Instance._stageDao._stageList[_stageId - 1];

            CompetitionData competition = Singleton<BusinessManager>.Instance._stageBiz
                .getCompetitionData(stage._competitionType, stage._competitionId);

            // Map data is indexed by the competition's _mapId directly, with no offset.
            MapData _map = Singleton<DaoManager>.Instance._stageDao._mapDataList[competition._mapId];
            _competitionData = competition;
            _mapId = _map._mapID;

            RaceDataPVE rdp = RaceData.createPVEData(stage._competitionType);
            rdp._competitionData = competition;

            //[绑定汽车数据]
            CarInfo carEntity = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.cloneSelf();

            // The mod performance pass runs on the object returned by cloneSelf, not on
            // _lastUseCar. testData below is read from this object after the pass, while _carId is
            // read from _lastUseCar.
            Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(carEntity);
            // Counts the player; the NPCs are added after the loop. For example, 5 NPC ids give
            // _carNum 6, and a null _npcArr leaves it at 1.
            _carNum = 1;

            //[绑定NPC汽车数据]
            if (competition._npcArr != null)
            {
                // Seeds the used-index list with the sentinel -3. Drawn indices lie in 0..count-1,
                // so the sentinel never blocks a draw, but it does count toward the reset
                // threshold in valueOfRandom.
                valueOfHeads.Add(valueOfLast);
                for (int i = 0; i < competition._npcArr.Length; i++)
                {
                    short npcCarID = competition._npcArr[i];
                    NpcCarData npcCarData = Singleton<DaoManager>.Instance._stageDao._npcCarList[npcCarID];
                    // randGetCar supplies the NPC's car. The NPC table entry contributes only its
                    // AI group and the data passed to getNPCCarPerformanceByMod.
                    CarInfo npcCarInfo = Singleton<BusinessManager>.Instance._mountBiz.randGetCar();

                    // valueOfRandom records each pick, so NPCs in one race share a portrait index
                    // only once every index is used, and never take the player's icon id.
                    npcCarInfo._headId = Singleton<DaoManager>.Instance._userDao._head[valueOfRandom()]._id;
                    npcCarInfo._nickName = Singleton<BusinessManager>.Instance._ladderBiz.getRandomName();
                    npcCarInfo._aiGroupId = npcCarData._aiGroupId;
                    Singleton<BusinessManager>.Instance._mountBiz.getNPCCarPerformanceByMod(npcCarInfo, npcCarData);

                    rdp._NPCList.Add(npcCarInfo);
                }
                this._carNum = _carNum + competition._npcArr.Length;
                // Emptied after the loop so the next setup starts from a fresh list; the sentinel
                // is added again at that point.
                valueOfHeads.Clear();
            }
            rdp._playerInfo = carEntity;
            rdp._playerInfo._nickName = Singleton<EntityManager>.Instance._userEntity._name;
            rdp._playerInfo._carUID = 0;

            rdp._prefab = _map._prefabName;
            rdp._wayInfo = _map._wayPointPath;
            rdp._mapName = _map._mapName;
            rdp._mapId = _map._mapID;
            rdp._stageId = stage._stageID;
            // The player keeps their own icon id, which is the id valueOfRandom keeps NPCs from
            // taking; initLicense instead draws a random portrait for the player.
            rdp._playerInfo._headId = Singleton<EntityManager>.Instance._userEntity._iconId;
            rdp._eventTable = _map._sceneEvent;
            testData = new TestData();
            testData._maxSpeed = carEntity._maxSpeed;
            testData._maxAcc = carEntity._maxAcc;
            testData._nosPerformance = carEntity._nosPerformance;
            testData._operationPerformance = carEntity._operationPerformance;
            testData._suspParam = carEntity._suspParam;
            testData._accRatio = carEntity._accRatio;
            testData._turnRatio = carEntity._turnRatio;
            testData._driftRatio = carEntity._driftRatio;
            testData._collisionRatio = carEntity._collisionRatio;
            // Same stage entry as at the top, read again by the same 1-based index.
            _competitionType = Singleton<DaoManager>.Instance._stageDao._stageList[_stageId - 1]._competitionType;
            _carId = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID;
            _roleId = Singleton<EntityManager>.Instance._roleEntity._curRoleId;

            return rdp;
        }

        /// <summary>
        /// 初始化鬼竞速
        /// </summary>
        /// <returns></returns>
        private RaceDataPVE initGhost()
        {
            // Ghost setup loads the car by GhostData4Des._carID and runs the init performance pass
            // rather than the mod pass. No NPCs are added here.
            RaceDataPVE rdp = RaceData.createPVEData(StageConstant.CompetitionType.GHOST);

            //[绑定汽车数据]
            rdp._playerInfo = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(GhostData4Des._carID);
            Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceInit(rdp._playerInfo);

            // The track comes from a license competition. GhostData4Des.stageId, cast to byte, is
            // used as the license level key, and that license's _licenseId selects the
            // competition.
            CompetitionData _competitionData = Singleton<BusinessManager>.Instance._stageBiz.getCompetitionData(StageConstant.CompetitionType.LICENSE,
                                                                                                                Singleton<DaoManager>.Instance._licenseDao._licenseMap[(byte)GhostData4Des.stageId]._licenseId);

            MapData _map = Singleton<DaoManager>.Instance._stageDao._mapDataList[_competitionData._mapId];
            // Only the returned data gets the map id. The instance's _mapId, _carId, _roleId and
            // _carNum keep the zeros set by clear, and testData is not rebuilt.
            rdp._mapId = _competitionData._mapId;
            rdp._prefab = _map._prefabName;
            rdp._wayInfo = _map._wayPointPath;
            this._competitionData = _competitionData;

            rdp._competitionData = _competitionData;
            _competitionType = StageConstant.CompetitionType.GHOST;

            return rdp;
        }


        /// <summary>
        /// [当日竞速创建数据]
        /// </summary>
        /// <returns></returns>
        private RaceDataPVE initTestbook()
        {
            // Returns the TEXTBOOK-typed data from createPVEData with no further fields set.
            RaceDataPVE rdp = RaceData.createPVEData(StageConstant.CompetitionType.TEXTBOOK);

            return rdp;
        }

        /// <summary>
        /// [创建排行榜数据]
        /// </summary>
        /// <param name="data"></param>
        public void initRank(RaceDataPVE data)
        {
            // Records a ladder race from data supplied by the caller instead of building one. The
            // instance is cleared, then mirrors data's map, type, competition and stage.
            clear();

            // The race time is stamped on data itself, so the ladder entry saved below carries it.
            data._raceTime = DateTimeUtil.getTodayByString();

            this._mapId = data._mapId;
            this._competitionType = data._raceType;
            this._competitionData = data._competitionData;
            this._carId = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID;
            this._roleId = Singleton<EntityManager>.Instance._roleEntity._curRoleId;
            // Fixed at six cars, whatever data's NPC list holds.
            this._carNum = 6;//这个是6个；
            this._stageId = data._stageId;

            testData = new TestData();
            // Stats come straight from _lastUseCar, with no clone and no mod pass, unlike
            // initNormal.
            testData._maxSpeed = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._maxSpeed;
            testData._maxAcc = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._maxAcc;
            testData._nosPerformance = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._nosPerformance;
            testData._operationPerformance = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._operationPerformance;
            testData._suspParam = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._suspParam;
            testData._accRatio = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._accRatio;
            testData._turnRatio = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._turnRatio;
            testData._driftRatio = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._driftRatio;
            testData._collisionRatio = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._collisionRatio;

            // data becomes the ladder entity's current entry and is saved immediately; nothing is
            // returned.
            Singleton<EntityManager>.Instance._ladderEntity._curData = data;
            Singleton<EntityManager>.Instance._ladderEntity.save();
        }


        /// <summary>
        /// [创建晋级赛配置]
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public RaceDataPVE initLicense(byte level)
        {
            clear();

            // The license level keys the license table. The license's _licenseId then selects the
            // competition, whose _mapId selects the map.
            LicenseData license = Singleton<DaoManager>.Instance._licenseDao._licenseMap[level];
            CompetitionData competition = Singleton<BusinessManager>.Instance._stageBiz.getCompetitionData(StageConstant.CompetitionType.LICENSE, license._licenseId);

            MapData _map = Singleton<DaoManager>.Instance._stageDao._mapDataList[competition._mapId];
            _mapId = _map._mapID;
            _competitionData = competition;

            RaceDataPVE rdp = RaceData.createPVEData(StageConstant.CompetitionType.LICENSE);
            rdp._competitionData = competition;

            //[绑定汽车数据]
            CarInfo carEntityBase = Singleton<BusinessManager>.Instance._mountBiz.getCarInfoByID(license._carId);
            // The rival is made with cloneSelf from the same car before the mod pass below, then
            // given the license's shell prefab. The player and the single NPC therefore both start
            // from the same car entry, with different shells.
            CarInfo carEntity = carEntityBase.cloneSelf();
            carEntity._carModInfo._carShell = license._carSheelPrefab;
            rdp._NPCList.Add(carEntity);

            // The player uses the object getCarInfoByID returned, not a clone, and
            // getCarPerformanceByMod is applied to it; testData is read from it afterward.
            rdp._playerInfo = carEntityBase;
            Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(rdp._playerInfo);
            rdp._playerInfo._nickName = Singleton<EntityManager>.Instance._userEntity._name;
            rdp._playerInfo._carUID = 0;

            rdp._prefab = _map._prefabName;
            rdp._wayInfo = _map._wayPointPath;
            rdp._mapName = _map._mapName;
            rdp._eventTable = _map._sceneEvent;
            rdp._mapId = _map._mapID;
            // Range with int bounds excludes the upper bound, so passing the count lets every
            // portrait be picked.
            rdp._playerInfo._headId = Singleton<DaoManager>.Instance._userDao._head[UnityEngine.Random.Range(0, Singleton<DaoManager>.Instance._userDao._head.Count)]._id;
            testData = new TestData();
            testData._maxSpeed = carEntityBase._maxSpeed;
            testData._maxAcc = carEntityBase._maxAcc;
            testData._nosPerformance = carEntityBase._nosPerformance;
            testData._operationPerformance = carEntityBase._operationPerformance;
            testData._suspParam = carEntityBase._suspParam;
            testData._accRatio = carEntityBase._accRatio;
            testData._turnRatio = carEntityBase._turnRatio;
            testData._driftRatio = carEntityBase._driftRatio;
            testData._collisionRatio = carEntityBase._collisionRatio;

            // _licenseLevel and _carId come from the license, not from the player's saved car.
            // _roleId and _stageId stay at the zeros set by clear.
            _licenseLevel = level;
            _carId = license._carId;
            _competitionType = StageConstant.CompetitionType.LICENSE;
            // The player plus the single rival.
            _carNum = 2;

            return rdp;
        }

        /// <summary>
        /// [创建课本地图配置]
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public RaceDataPVE initTextbook(byte id)
        {
            RaceDataPVE rdp = null;
            CompetitionData competition = Singleton<BusinessManager>.Instance._stageBiz.getTextbookCompetitionDataById(id);
            // If no textbook competition matches id, null is returned before clear runs. The
            // previous race context therefore stays intact, and callers must handle null.
            if (competition == null)
            {
                return rdp;
            }
            clear();
            MapData _map = Singleton<DaoManager>.Instance._stageDao._mapDataList[competition._mapId];
            _competitionData = competition;
            _mapId = _map._mapID;

            rdp = RaceData.createPVEData(StageConstant.CompetitionType.TEXTBOOK);
            rdp._competitionData = competition;

            //[绑定汽车数据]
            CarInfo carEntity = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.cloneSelf();

            Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(carEntity);
            _carNum = 1;

            //[绑定NPC汽车数据]
            if (competition._npcArr != null)
            {
                // Same portrait setup as initNormal: the sentinel goes in first and the list is
                // emptied after the loop.
                valueOfHeads.Add(valueOfLast);
                for (int i = 0; i < competition._npcArr.Length; i++)
                {
                    short npcCarID = competition._npcArr[i];
                    NpcCarData npcCarData = Singleton<DaoManager>.Instance._stageDao._npcCarList[npcCarID];
                    CarInfo npcCarInfo = Singleton<BusinessManager>.Instance._mountBiz.randGetCar();

                    npcCarInfo._headId = Singleton<DaoManager>.Instance._userDao._head[valueOfRandom()]._id;
                    npcCarInfo._nickName = Singleton<BusinessManager>.Instance._ladderBiz.getRandomName();
                    npcCarInfo._aiGroupId = npcCarData._aiGroupId;
                    Singleton<BusinessManager>.Instance._mountBiz.getNPCCarPerformanceByMod(npcCarInfo, npcCarData);

                    rdp._NPCList.Add(npcCarInfo);
                }
                this._carNum = _carNum + competition._npcArr.Length;
                valueOfHeads.Clear();
            }
            rdp._playerInfo = carEntity;
            rdp._playerInfo._nickName = Singleton<EntityManager>.Instance._userEntity._name;
            rdp._playerInfo._carUID = 0;

            rdp._prefab = _map._prefabName;
            rdp._wayInfo = _map._wayPointPath;
            rdp._mapName = _map._mapName;
            rdp._mapId = _map._mapID;
            // The competition's _id doubles as the stage id here, both on the data and on the
            // instance below.
            rdp._stageId = competition._id;
            rdp._playerInfo._headId = Singleton<EntityManager>.Instance._userEntity._iconId;
            rdp._eventTable = _map._sceneEvent;
            testData = new TestData();
            testData._maxSpeed = carEntity._maxSpeed;
            testData._maxAcc = carEntity._maxAcc;
            testData._nosPerformance = carEntity._nosPerformance;
            testData._operationPerformance = carEntity._operationPerformance;
            testData._suspParam = carEntity._suspParam;
            testData._accRatio = carEntity._accRatio;
            testData._turnRatio = carEntity._turnRatio;
            testData._driftRatio = carEntity._driftRatio;
            testData._collisionRatio = carEntity._collisionRatio;
            _stageId = competition._id;
            _competitionType = StageConstant.CompetitionType.TEXTBOOK;
            _carId = Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID;
            _roleId = Singleton<EntityManager>.Instance._roleEntity._curRoleId;

            return rdp;
        }

        /// <summary>
        /// Zeroes the race context and sets the type to UNKNOWN. _competitionData, testData and the
        /// portrait draw state are left as they are.
        /// </summary>
        public void clear()
        {
            _licenseLevel = 0;
            _competitionType = StageConstant.CompetitionType.UNKNOWN;
            _carId = 0;
            _isWin = false;
            _roleId = 0;
            _stageId = 0;
            _carNum = 0;
            _mapId = 0;
            _curWayId = 0;
            _curWayIndex = 0;
            _isLicenseFail = false;
        }

        #region NPC随机产生
        /// <summary>
        /// Last index drawn by valueOfRandom; -1 until the first draw.
        /// </summary>
        private int value = -1;
        /// <summary>
        /// Sentinel placed first in valueOfHeads after seeding or a reset; it cannot match any
        /// index from 0 to count-1.
        /// </summary>
        private int valueOfLast = -3;
        /// <summary>
        /// The player's icon is read when this object is built and again before each draw, so a
        /// later icon change is seen when excluding portraits.
        /// </summary>
        private int valueOfPlayer = Singleton<EntityManager>.Instance._userEntity._iconId;
        /// <summary>
        /// Indices already given to NPCs in the current race, plus the sentinel.
        /// </summary>
        private List<int> valueOfHeads = new List<int>();
        /// <summary>
        /// Loop flags: isSame tells the draw loop to retry, and isValue keeps the last compareValue
        /// result.
        /// </summary>
        private bool isSame;
        private bool isValue;

        private int valueOfRandom()
        {
            this.valueOfPlayer = Singleton<EntityManager>.Instance._userEntity._iconId;
            // Resets when the list, sentinel included, reaches the portrait count. Example with 4
            // portraits and the player's icon at index 2: from [-3] a draw gives 1. From [-3,1]
            // draws of 1 and 2 are rejected, then 0 is given. From [-3,1,0] a draw gives 3. At
            // [-3,1,0,3] the count of 4 triggers a reset before the next draw.
            if (this.valueOfHeads.Count >= Singleton<DaoManager>.Instance._userDao._head.Count)
            {
                this.valueOfHeads.Clear();
                // The sentinel is put back so the threshold counts the same way after each reset.
                this.valueOfHeads.Add(valueOfLast);
            }
            // Draws until an index is neither already used nor the player's icon; once every
            // drawable index is taken the used list starts over.
            do
            {
                // As above, the count is the exclusive upper bound, so every portrait can be drawn.
                value = UnityEngine.Random.Range(0, Singleton<DaoManager>.Instance._userDao._head.Count);
                if (compareValue(value))
                {
                    this.isSame = true;
                }
                else if (Singleton<DaoManager>.Instance._userDao._head[value]._id == this.valueOfPlayer)
                {
                    // Indices whose portrait id equals the player's icon are rejected but not
                    // recorded, so they never use up a slot.
                    this.isSame = true;
                }
                else
                {
                    this.isSame = false;
                    // Only accepted indices are recorded.
                    this.valueOfHeads.Add(value);
                }
            }
            while (this.isSame);
            return value;

        }

        /// <summary>
        /// Linear scan of valueOfHeads; the answer is stored in isValue as well as returned.
        /// </summary>
        private bool compareValue(int value)
        {
            for (int i = 0; i < valueOfHeads.Count; i++)
            {
                if (value == valueOfHeads[i])
                {
                    return this.isValue = true;
                }
            }
            return this.isValue = false;
        }
        #endregion


    }

}
