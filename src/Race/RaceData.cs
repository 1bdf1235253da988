/*
 * Holds a race's root settings: stage, mode, competition type, resource paths, competition data
 * and the player's car. _raceMode and _raceType can only be set inside the class hierarchy, so
 * createPVEData is where a PVE race gets its type. RaceDataPVE adds a race time and the NPC car
 * list.
 */
using System.Collections.Generic;
using Race;
namespace Race
{
    //比赛的根数据对象
    public class RaceData
    {
        /// <summary>
        /// Values for _raceMode.
        /// </summary>
        public const byte RM_PVE = 0;
        public const byte RM_PVP = 1;

        public byte _stageId
        {
            get;set;
        }

        public byte _raceMode
        {
            get;
            protected set;
        }

        public StageConstant.CompetitionType _raceType
        {
            get;
            protected set;
        }

        public string _prefab//场景中静态加模型资源
        {
            get;
            set;
        }

        public string _wayInfo//路径资源
        {
            get;
            set;
        }

        public string _mapName
        {
            get;
            set;
        }

        public byte _mapId
        {
            get;
            set;
        }

        public string _propTable//道具表格路径
        {
            get;
            set;
        }

        public string _eventTable//事件表格路径
        {
            get;
            set;
        }

        public CompetitionData _competitionData
        {
            get;
            set;
        }

        public CarInfo _playerInfo//玩家车的数据
        {
            get;
            set;
        }

        public int [] _itemUIDList;
        public static RaceDataPVE createPVEData(StageConstant.CompetitionType type)
        {
            RaceDataPVE pveVo = null;
            pveVo = new RaceDataPVE();
            // Overrides both constructor defaults: UNKNOWN from RaceData, then CLASICAL from
            // RaceDataPVE.
            pveVo._raceType = type;
            return pveVo;
        }

        public RaceData()
        {
            _raceType = StageConstant.CompetitionType.UNKNOWN;
        }
    }

    //PVE关卡的数据模型
    public class RaceDataPVE : RaceData
    {
        public string _raceTime;
        /// <summary>
        /// Starts with room for 8 entries; more can be added.
        /// </summary>
        public List<CarInfo> _NPCList = new List<CarInfo>(8);
        public RaceDataPVE()
        {
            _raceType = StageConstant.CompetitionType.CLASICAL;
        }

        public void updateHead()
        {
            for (int i = 0; i < _NPCList.Count; i++)
            {
                // Each NPC's UID is derived from its nickname's hash, so NPCs with the same
                // nickname get the same UID, and a null nickname throws.
                _NPCList[i]._carUID = _NPCList[i]._nickName.GetHashCode();
            }
        }
    }

    /// <summary>
    /// Plain record of whether a buff item is enabled, with its item ID, name and the car UID.
    /// </summary>
    public class SpecialBuffData
    {
        public bool isEnableBuff;
        public int itemId;

        public string name ;

        public long caruid;
    }
}
