using System.Xml.Serialization;
using Race;

namespace Race
{
    /// <summary>
    /// _competitionId picks a record within the competition type, so the same id can mean different
    /// races under different types.
    /// </summary>
    public class LadderRaceData
    {

        /// <summary>
        /// 比赛id
        /// </summary>
        public byte _id { get; set; }

        /// <summary>
        /// 比赛类型
        /// </summary>
        public StageConstant.CompetitionType _competitionType { get; set; }

        /// <summary>
        /// 不同比赛方式的id
        /// </summary>
        public byte _competitionId { get; set; }

        /// <summary>
        /// 战场名字
        /// </summary>
        public string _name { get; set; }

        /// <summary>
        /// 战场等级图片
        /// </summary>
        public string _levelIcon { get; set; }

        /// <summary>
        /// 比赛时长
        /// </summary>
        public string _length { get; set; }
    }
}
