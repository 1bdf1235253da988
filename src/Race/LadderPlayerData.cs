using System.Collections.Generic;
using System.Xml.Serialization;

namespace Race
{
    /// <summary>
    /// 天梯等级
    /// </summary>
    public class LadderPlayerData
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public string _id { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public byte _head { get; set; }

        /// <summary>
        /// 对战车id
        /// </summary>
        public short _carId { get; set; }

        /// <summary>
        /// 角色id
        /// </summary>
        public byte _roleId { get; set; }

        /// <summary>
        /// 角色等级
        /// </summary>
        public byte _roleLevel { get; set; }

        /// <summary>
        /// map key:-1 牌子等级 其他为具体角色等级
        /// </summary>
        public Dictionary<int, int> _roleMap { get; set; }

        /// <summary>
        /// 车壳
        /// </summary>
        public short _carShell { get; set; }

        /// <summary>
        /// 轮子
        /// </summary>
        public short _carWheel { get; set; }

        /// <summary>
        /// 尾翼
        /// </summary>
        public short _carSpoiler { get; set; }

        /// <summary>
        /// 引擎盖
        /// </summary>
        public short _carEmpennage { get; set; }

        /// <summary>
        /// 空块
        /// </summary>
        public short _carAirport { get; set; }

        /// <summary>
        /// 空气动力学模版
        /// </summary>
        public short _carAirModel { get; set; }

        // 调试用的玩家数据
        /// <summary>
        /// 最高速度 默认值执行算法
        /// </summary>
        public float _maxSpeedDebug { get; set; }

        /// <summary>
        /// 最大加速 默认值执行算法
        /// </summary>
        public float _maxAccDebug { get; set; }

        /// <summary>
        /// 氮气持续时间 默认值执行算法
        /// </summary>
        public float _nosTimeDebug { get; set; }

        /// <summary>
        /// 氮气动力 默认值执行算法
        /// </summary>
        public float _nosPerformanceDebug { get; set; }
    }
}
