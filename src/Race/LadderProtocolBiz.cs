/*
 * Turns ladder (ranked) server responses into local game state. createRaceData builds a PVE race:
 * it picks a random ladder stage, turns each opponent's car status string into an NPC car, weakens
 * the NPCs for low-scoring players, and adds the player's own car. Car status strings share one
 * semicolon-separated layout that ladderPlayer2String and getRandomCarString write and
 * string2LadderPlayer reads, so the three must change together. Other methods refresh the season
 * results, marquee queue, top list and reward mail, writing into the EntityManager ladder entity
 * and saving through the ladder DAO.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    public class LadderProtocolBiz
    {

        public string _rewardInfo;

        /// <summary>
        /// Filled by updateMarquee, which only appends, so messages pile up across calls until
        /// something else dequeues them.
        /// </summary>
        public Queue<MarqueeData> _marqueeQueue = new Queue<MarqueeData>();
        /// <summary>
        /// Replaced with a fresh list on every initSeasonResult call.
        /// </summary>
        public List<LadderAwardInfo> _ladderAwardInfo = new List<LadderAwardInfo>();
        public string startTime = string.Empty;
        public string endTime = string.Empty;
        public string cont = string.Empty;
        public string endRewardTime = string.Empty;
        public string startRewardTime = string.Empty;
        /// <summary>
        /// The NPCs are built and, if needed, weakened before the player's car is added, so the
        /// damping below never touches the player.
        /// </summary>
        public RaceDataPVE createRaceData(LadderSelectList response)
        {
            LadderRaceData data = randomLadderRaceData();
            CompetitionData competition = Singleton<BusinessManager>.Instance._stageBiz.getCompetitionData(
                data._competitionType, data._competitionId);
            RaceDataPVE raceData = RaceData.createPVEData(data._competitionType);
            raceData._stageId = data._id;
            for (int i = 0; i < response.selectLists.Count; i++)
            {
                // The local player's integral is passed in, not the opponent's, so the AI
                // difficulty group follows the player's score.
                CarInfo playerInfo = math2CarInfo(response.selectLists[i], Singleton<EntityManager>.Instance._ladderEntity._integral);

                Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceForRank(playerInfo, getRole(response.selectLists[i].carStatus));
                raceData._NPCList.Add(playerInfo);
            }
            // Entry 49 of the common table is read as "threshold,factor". For example, with
            // "100,0.9" and a player on 100 points or fewer, every NPC's max speed, acceleration
            // and nitro performance are multiplied by 0.9. Above the threshold the NPCs keep their
            // full stats.
            if (Singleton<EntityManager>.Instance._ladderEntity._integral <= System.Convert.ToInt32(
                   Singleton<DaoManager>.Instance._commonDao._commonDic[49].Split(',')[0]))
            {
                // Parsed with the invariant culture so a '.' decimal point reads the same on every
                // device locale.
                float decrea = System.Convert.ToSingle(
                    Singleton<DaoManager>.Instance._commonDao._commonDic[49].Split(',')[1], System.Globalization.CultureInfo.InvariantCulture);
                for (int i = 0; i < raceData._NPCList.Count; i++)
                {
                    raceData._NPCList[i]._maxSpeed *= decrea;
                    raceData._NPCList[i]._maxAcc *= decrea;
                    raceData._NPCList[i]._nosPerformance *= decrea;
                }
            }
            // Performance from mods is applied to the value returned by cloneSelf, not to
            // _lastUseCar itself.
            CarInfo info = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.cloneSelf();
            Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(info);
            raceData._playerInfo = info;
            raceData._playerInfo._nickName = Singleton<EntityManager>.Instance._userEntity._name;
            raceData._playerInfo._id = Singleton<EntityManager>.Instance._userEntity._deviceId;
            info._headId = Singleton<EntityManager>.Instance._userEntity._iconId;
            info._curRoleId = Singleton<EntityManager>.Instance._roleEntity._curRoleId;
            info._integral = Singleton<EntityManager>.Instance._ladderEntity._integral;
            // Indexes the map list directly by the competition's map id, so that id must be a
            // valid position in _mapDataList.
            MapData map = Singleton<DaoManager>.Instance._stageDao._mapDataList[competition._mapId];
            raceData._prefab = map._prefabName;
            raceData._wayInfo = map._wayPointPath;
            raceData._mapName = map._mapName;
            raceData._competitionData = competition;
            raceData._mapId = map._mapID;

            return raceData;
        }

        /// <summary>
        /// The time and contact fields are rewritten only when at least one differs from the log,
        /// and any null in the log becomes an empty string. The award list is rebuilt from
        /// seasonLists on every call, whether or not anything changed.
        /// </summary>
        public void initSeasonResult(SeasonResults log)
        {
            if (this.startTime != log.startTime || this.endTime != log.endTime || this.cont != log.contactInfo||
                this.endRewardTime != log.endRewardTime || this.startRewardTime != log.startRewardTime)
            {
                this.startTime = log.startTime != null ? log.startTime : string.Empty;
                this.endTime = log.endTime != null ? log.endTime : string.Empty; ;
                this.cont = log.contactInfo != null ? log.contactInfo : string.Empty;
                this.endRewardTime = log.endRewardTime != null ? log.endRewardTime : string.Empty;
                this.startRewardTime = log.startRewardTime != null ? log.startRewardTime : string.Empty;
            }
            this._ladderAwardInfo = new List<LadderAwardInfo>();
            for (int i = 0; i < log.seasonLists.Count; i++)
            {
                LadderAwardInfo info = new LadderAwardInfo();
                info._name = log.seasonLists[i].nickName;
                info._id = log.seasonLists[i].machineId;
                info._items = log.seasonLists[i].items;
                this._ladderAwardInfo.Add(info);
            }
        }

        /// <summary>
        /// Every notice item is converted and queued in order. The queue is not cleared first.
        /// </summary>
        public void updateMarquee(NoticeMsgRes noticeMsgRes)
        {
            for (int i = 0; i < noticeMsgRes.msgItem.Count; i++)
            {
                MarqueeData data = getMarqueeData(noticeMsgRes.msgItem[i]);
                this._marqueeQueue.Enqueue(data);
            }
        }
        /// <summary>
        /// Both type and desc arrive as strings and must hold integers. type is cast to
        /// MarqueeType, and a non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        public MarqueeData getMarqueeData(NoticeMsgRes.NoticeMsgItem item)
        {
            return new MarqueeData((MarqueeType)System.Convert.ToInt32(item.type), item.palyerName,System.Convert.ToInt32(item.desc));
        }

        /// <summary>
        /// Reads only the third field of a car status string, a flat list of role id and level
        /// pairs. For example, "0;5;1,3,2,7;..." gives {1:3, 2:7}. An odd number of entries runs
        /// past the array end, and a repeated role id makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<int, int> getRole(string data)
        {
            Dictionary<int, int> map = new Dictionary<int, int>();
            string[] str = data.Split(';');
            string[] subStr = str[2].Split(',');
            for (int i = 0; i < subStr.Length; i += 2)
            {
                map.Add(System.Convert.ToInt32(subStr[i]), System.Convert.ToInt32(subStr[i + 1]));
            }
            return map;
        }
        /// <summary>
        /// UnityEngine.Random.Range with int arguments excludes the upper bound, so each row is a
        /// valid pick. An empty table leaves no valid index and the lookup throws.
        /// </summary>
        public LadderRaceData randomLadderRaceData()
        {
            List<LadderRaceData> list = Singleton<DaoManager>.Instance._ladderDao._ladderData;
            int index = UnityEngine.Random.Range(0, list.Count);
            LadderRaceData data = list[index];
            return data;
        }
        /// <summary>
        /// Expects at least 14 semicolon-separated fields, in this order: role id; role level; role
        /// pairs; car id; shell; wheel; spoiler; empennage; airport; air model; max speed; max acc;
        /// nos time; nos performance. Bytes and shorts overflow if the text holds larger numbers.
        /// The last four fields are parsed with the current culture.
        /// </summary>
        public LadderPlayerData string2LadderPlayer(string data)
        {
            string[] dataArray = data.Split(';');
            LadderPlayerData playerData = new LadderPlayerData();
            playerData._roleId = System.Convert.ToByte(dataArray[0]);
            playerData._roleLevel = System.Convert.ToByte(dataArray[1]);
            playerData._roleMap = new Dictionary<int, int>();
            string[] dataRole = dataArray[2].Split(',');
            for (int i = 0; i < dataRole.Length; i += 2)
            {
                playerData._roleMap.Add(System.Convert.ToInt32(dataRole[i]), System.Convert.ToInt32(dataRole[i + 1]));
            }
            playerData._carId = System.Convert.ToInt16(dataArray[3]);
            playerData._carShell = System.Convert.ToInt16(dataArray[4]);
            playerData._carWheel = System.Convert.ToInt16(dataArray[5]);
            playerData._carSpoiler = System.Convert.ToInt16(dataArray[6]);
            playerData._carEmpennage = System.Convert.ToInt16(dataArray[7]);
            playerData._carAirport = System.Convert.ToInt16(dataArray[8]);
            playerData._carAirModel = System.Convert.ToInt16(dataArray[9]);
            playerData._maxSpeedDebug = System.Convert.ToSingle(dataArray[10]);
            playerData._maxAccDebug = System.Convert.ToSingle(dataArray[11]);
            playerData._nosTimeDebug = System.Convert.ToSingle(dataArray[12]);
            playerData._nosPerformanceDebug = System.Convert.ToSingle(dataArray[13]);
            return playerData;

        }
        /// <summary>
        /// Writes the local player's car status in the layout string2LadderPlayer reads, with
        /// unlocked roles as the pair field. The current role must be a key in _roleMap, otherwise
        /// the lookup throws.
        /// </summary>
        public string ladderPlayer2String()
        {
            string data = string.Empty;
            byte roleID = Singleton<EntityManager>.Instance._roleEntity._curRoleId;
            data += roleID + ";";

            data += Singleton<EntityManager>.Instance._roleEntity._roleMap[roleID]._roleLevel + ";";
            foreach (KeyValuePair<byte, RoleInfoEntity> kvp in Singleton<EntityManager>.Instance._roleEntity._roleMap)
            {
                if (kvp.Value._isUnLock)
                {
                    data += kvp.Key + ",";
                    data += kvp.Value._roleLevel + ",";
                }
            }
            // Drops the trailing comma left by the pair loop. For example, "2;4;1,5,2,7," becomes
            // "2;4;1,5,2,7" before ";" is appended. If no role is unlocked, the last character is
            // already ';', nothing is trimmed, and the pair field ends up empty.
            if (data.ToCharArray()[data.ToCharArray().Length - 1] != ';')
            {
                data = data.Substring(0, data.Length - 1);
            }
            data += ";";
            data += Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carShell + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carWheel + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carSpoiler + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carEmpennage + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carAirport + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carAirModel + ";";
            // All four stat fields are looked up in _mountInfoDic by the last-used car's id, so
            // that car must be in the dictionary.
            data += Singleton<EntityManager>.Instance._mountEntity._mountInfoDic[
                    Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID]._speedDebug + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._mountInfoDic[
                    Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID]._speedDebug + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._mountInfoDic[
                    Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID]._nosDebug + ";";
            data += Singleton<EntityManager>.Instance._mountEntity._mountInfoDic[
                    Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID]._nosDebug;
            return data;
        }

        /// <summary>
        /// The result is an NPC whose identity comes from the opponent's machine id. _carUID is
        /// that id's hash code, so the same id gives the same UID within a run. The opponent's own
        /// integral is stored, while the AI group comes from the integral passed in.
        /// </summary>
        public CarInfo math2CarInfo(LadderSelectList.LadderSelectListItem response, int integral)
        {
            D.c("设备ID：" + response.machineId+"  玩家名字："+
                response.nikeName+"  字符串："+response.carStatus);
            CarInfo info = getBaseCarinfo(response.carStatus);
            info._carUID = response.machineId.GetHashCode();
            info._carType = CarInfo.CarType.NPC;
            info._nickName = response.nikeName;
             info._aiGroupId = randomAIGround(integral);
            info._integral = response.integral;
            info._id = response.machineId;
            info._headId = response.portrait;

            return info;
        }

        /// <summary>
        /// Used for top-list entries. The AI group is fixed at 1, and no integral or id is copied.
        /// </summary>
        public CarInfo top2carInfo(LadderTopList.LadderTopListItem item)
        {
            CarInfo info = getBaseCarinfo(item.carStatus);
            info._carUID = item.machineId.GetHashCode();
            info._carType = CarInfo.CarType.NPC;
            info._nickName = item.nikeName;
            info._aiGroupId = 1;

            return info;
        }
        /// <summary>
        /// Uses the first AI row whose half-open range [min, max) contains the integral, then picks
        /// a random group from that row. For example, with rows [0,100) {2,3} and [100,200) {4}, 50
        /// gives 2 or 3 and 150 gives 4. If no row matches, the result stays 1.
        /// </summary>
        public short randomAIGround(int integral)
        {
            short value = 1;

            List<LadderAIData> list = Singleton<DaoManager>.Instance._ladderDao._ai;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i]._min <= integral && list[i]._max > integral)
                {
                    value = (short)list[i]._aiGroup[UnityEngine.Random.Range(0, list[i]._aiGroup.Length)];
                    break;
                }
            }
            return value;
        }
        /// <summary>
        /// Parses the status string and fills ids, debug stats and prefab names. A mod lookup that
        /// returns null leaves its prefab fields unset.
        /// </summary>
        private CarInfo getBaseCarinfo(string carStatus)
        {
            CarInfo info = new CarInfo();
            LadderPlayerData playerData = string2LadderPlayer(carStatus);
            MountData mountData = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById(playerData._carId);
            ModData wheel = Singleton<BusinessManager>.Instance._modBiz.getWheelDataById(playerData._carWheel);
            ModData shell = Singleton<BusinessManager>.Instance._modBiz.getshellDataById(playerData._carShell);
            ModData spoiler = Singleton<BusinessManager>.Instance._modBiz.getSpoilerDataById(playerData._carSpoiler);
            ModData empennage = Singleton<BusinessManager>.Instance._modBiz.getEmpennageDataById(playerData._carEmpennage);
            ModData airPort = Singleton<BusinessManager>.Instance._modBiz.getAirPortDataById(playerData._carAirport);
            ModData Airmodel = Singleton<BusinessManager>.Instance._modBiz.getAirModelDataById(playerData._carAirModel);

            info._carID = playerData._carId;
            info._curRoleId = playerData._roleId;
            info._modIds._carShell = playerData._carShell;
            info._modIds._carWheel = playerData._carWheel;
            info._modIds._carSpoiler = playerData._carSpoiler;
            info._modIds._carEmpennage = playerData._carEmpennage;
            info._modIds._carAirport = playerData._carAirport;
            info._modIds._carAirModel = playerData._carAirModel;

            info._maxSpeedDebug = playerData._maxSpeedDebug;
            info._maxAccDebug = playerData._maxAccDebug;
            info._nosTimeDebug = playerData._nosTimeDebug;
            info._nosPerformanceDebug = playerData._nosPerformanceDebug;

            if (shell != null)
            {
                info._carModInfo._carShell = shell._gamePrefab;
                info._carModInfo._carShellH = shell._garagePrefab;
            }
            if (wheel != null)
            {
                info._carModInfo._carWheel = wheel._gamePrefab;
                info._carModInfo._carWheelH = wheel._garagePrefab;
            }
            if (spoiler != null)
            {
                // Spoiler, empennage, airport and air model keep prefabs per car, so a missing
                // entry for this car id throws. Shell and wheel have a single prefab.
                info._carModInfo._carSpoiler = spoiler._gamePrefabDic[playerData._carId];
                info._carModInfo._carSpoilerH = spoiler._garagePrefabDic[playerData._carId];
            }
            if (empennage != null)
            {
                info._carModInfo._carEmpennage = empennage._gamePrefabDic[playerData._carId];
                info._carModInfo._carEmpennageH = empennage._garagePrefabDic[playerData._carId];
            }
            if (airPort != null)
            {
                info._carModInfo._carAirport = airPort._gamePrefabDic[playerData._carId];
                info._carModInfo._carAirportH = airPort._garagePrefabDic[playerData._carId];
            }
            if (Airmodel != null)
            {
                info._carModInfo._carAirModel = Airmodel._gamePrefabDic[playerData._carId];
                info._carModInfo._carAirModelH = Airmodel._garagePrefabDic[playerData._carId];
            }
            return info;
        }

        /// <summary>
        /// 更新排行榜
        /// </summary>
        public void updateTopList(List<LadderTopList.LadderTopListItem> list)
        {
            // The whole list is rebuilt from the response, so players missing from the new list
            // disappear.
            Singleton<EntityManager>.Instance._ladderEntity._topListList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                LadderPlayerData playerData = string2LadderPlayer(list[i].carStatus);
                LadderPlayer player = new LadderPlayer();
                player._machineId = list[i].machineId;
                player._head = list[i].portrait;
                player._grade = list[i].grading;
                // Overwritten two lines below by the role level parsed from the status string.
                player._roleLevel = (byte)list[i].level;
                player._integral = list[i].integral;
                player._roleLevel = playerData._roleLevel;
                player._name = list[i].nikeName;
                player._carInfo = top2carInfo(list[i]);
                // top2carInfo copies the role id from field 0 of the status string, so this
                // matches playerData._roleId.
                player._roleId = (byte)player._carInfo._curRoleId;
                Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceForRank(player._carInfo, playerData._roleMap);
                Singleton<EntityManager>.Instance._ladderEntity._topListList.Add(player);
            }
            // The saved DAO data is written after the entity list has been rebuilt.
            Singleton<DaoManager>.Instance._ladderDao.saveData();
        }

        /// <summary>
        /// 用于更新邮件
        /// </summary>
        public void updateMail(RewardRes log)
        {
            // The change flag is set only when there is at least one reward, and an empty response
            // does not clear it.
            if (log.msgItem.Count > 0)
            {
                Singleton<EntityManager>.Instance._ladderEntity.saveIsHasChange(true);
            }
            // Each call replaces the previous reward set, so only the latest response is kept.
            Singleton<EntityManager>.Instance._ladderEntity._reward = new LadderAward();
            for (int i = 0; i < log.msgItem.Count; i++)
            {
                AwardInfo info = new AwardInfo();
                info.id = log.msgItem[i].rewardId;
                info.seasonId = log.msgItem[i].season;
                info.des = log.msgItem[i].desc;
                //解析items
                string[] awardtype = log.msgItem[i].items.Split('_');
                D.c("赛季奖励：" + log.msgItem[i].items);
                for (int j = 0; j < awardtype.Length; j++)
                {
                    string[] value = awardtype[j].Split(':');
                    int[] intValue = System.Array.ConvertAll<string, int>(value, s => System.Convert.ToInt32(s));
                    info._awardMap.Add((UserConstant.PropType)intValue[0], intValue[1]);
                }
                Singleton<EntityManager>.Instance._ladderEntity._reward._awardInfo.Add(info);
            }
            Singleton<DaoManager>.Instance._ladderDao.saveData();
            Singleton<EntityManager>.Instance._ladderEntity.save();
        }

        /// <summary>
        /// Sets _reward to null after the mail is claimed, so code that reads _reward later must
        /// handle null.
        /// </summary>
        public void updateMailGet()
        {
            Singleton<EntityManager>.Instance._ladderEntity._reward = null;
            Singleton<DaoManager>.Instance._ladderDao.saveData();
        }
        /// <summary>
        /// Produces a status string in the same layout as ladderPlayer2String, with random role
        /// data and a car from randGetCar, so string2LadderPlayer can parse it.
        /// </summary>
        public string getRandomCarString()
        {
            string data = string.Empty;
            byte roleID = (byte)RandomUtil.getRandomInteger(0, 3);
            data += roleID + ";";

            data += RandomUtil.getRandomInteger(0, 20)+";";
           int num = RandomUtil.getRandomInteger(2, 4);
            // Role ids start at 1 and rise by one. Levels come from UnityEngine.Random.Range(1,
            // 20), which yields 1 to 19.
            for (int i = 1; i < num; i++)
            {
                data += i + ",";
                data += UnityEngine.Random.Range(1, 20) + ",";
            }
            // Trims the comma after the last pair. If the loop added no pair, the string ends in
            // ';' and nothing is trimmed.
            if (data.ToCharArray()[data.ToCharArray().Length - 1] == ',')
            {
                data = data.Substring(0, data.Length - 1);
            }
            data += ";";
            CarInfo info = Singleton<BusinessManager>.Instance._mountBiz.randGetCar();
            data += info._carID + ";";
            data += info._modIds._carShell + ";";
            data += info._modIds._carWheel + ";";
            data += info._modIds._carSpoiler + ";";
            data += info._modIds._carEmpennage + ";";
            data += info._modIds._carAirport + ";";
            data += info._modIds._carAirModel + ";";
            // The float stats are written with default ToString, so they use the same current
            // culture that string2LadderPlayer parses with.
            data += info._maxSpeedDebug + ";";
            data += info._maxAccDebug + ";";
            data += info._nosTimeDebug + ";";
            data += info._nosPerformanceDebug;
            return data;
        }


        /// <summary>
        /// 判定当前是否有新的
        /// </summary>
        public bool isHasNewResult()
        {
            bool is_NewResult = false;

            return is_NewResult;
        }
    }
}
