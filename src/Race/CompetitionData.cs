using System.Xml.Serialization;
using Race;

namespace Race
{
    /// <summary>
    /// Each string field here sits beside a parsed field, for example _npcArrStr and _npcArr; only
    /// the parsed one is meant for use at run time.
    /// </summary>
    public class CompetitionData
    {
        /// <summary>
        /// ID
        /// </summary>
        public byte _id { get; set; }

        /// <summary>
        /// 比赛AI
        /// </summary>
        public string _npcArrStr { get; set; }

        /// <summary>
        /// 比赛AI
        /// </summary>
        public short[] _npcArr { get; set; }

        /// <summary>
        /// TrackID
        /// </summary>
        public byte _mapId { get; set; }

        /// <summary>
        /// 比赛圈数
        /// </summary>
        public byte _lap { get; set; }

        /// <summary>
        /// 车位ID
        /// </summary>
        public string _carPosition { get; set; }
    }

    /// <summary>
    /// 经典赛
    /// </summary>
    public class ClasicalCompetitionData : CompetitionData
    {

    }

    /// <summary>
    /// 计时赛
    /// </summary>
    public class TimeCompetitionData : CompetitionData
    {
        /// <summary>
        /// 总时间
        /// </summary>
        public float _totalTime { get; set; }

        /// <summary>
        /// 补时间间隔 
        /// </summary>
        public float _collIntervalTime { get; set; }

        /// <summary>
        /// 补时间间隔 
        /// </summary>
        public float _reduceTime { get; set; }
    }

    /// <summary>
    /// 汰出赛
    /// </summary>
    public class KnockoutCompetitionData : CompetitionData
    {
        /// <summary>
        /// 淘汰时间 只适用于 汰出赛
        /// </summary>
        public string _weedoutTimeStr { get; set; }

        /// <summary>
        /// 淘汰时间 只适用于 汰出赛
        /// </summary>
        public float[] _weedoutTimeArr { get; set; }
    }

    /// <summary>
    /// 追击赛
    /// </summary>
    public class PursuitCompetitionData : CompetitionData
    {
        /// <summary>
        /// 每过一条线老车速度增加 只适用于 追击赛
        /// </summary>
        public float _speedAdd { get; set; }
    }

    /// <summary>
    /// 道具赛
    /// </summary>
    public class ItemCompetitionData : CompetitionData
    {
        /// <summary>
        /// 道具AI组
        /// </summary>
        public string _itemGroupId { get; set; }

        /// <summary>
        /// 检测玩家位置线数
        /// </summary>
        public int _line { get; set; }

        /// <summary>
        /// 倒计时
        /// </summary>
        public float _countDown { get; set; }
    }

    /// <summary>
    /// 幻影赛
    /// </summary>
    public class LicenseCompetitionData : CompetitionData
    {
        /// <summary>
        /// 参照神文件
        /// </summary>
        public string _ghostFile { get; set; }

        /// <summary>
        /// 完成比赛时间
        /// </summary>
        public float _raceTime { get; set; }

        /// <summary>
        /// 胜负行程终点保底距离B
        /// </summary>
        public float _endDistanceB { get; set; }

        /// <summary>
        /// 胜负行程终点上线距离A
        /// </summary>
        public float _endDistanceA { get; set; }

        /// <summary>
        /// 操作中断时间
        /// </summary>
        public float _breakAotoDriveTime { get; set; }

        /// <summary>
        /// 恒定速度
        /// </summary>
        public float _speed { get; set; }

        /// <summary>
        /// 幻影位置
        /// </summary>
        public float _ghostPos { get; set; }
    }
}
