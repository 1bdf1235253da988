using System.Xml.Serialization;
using Race;
namespace Race
{
    /// <summary>
    /// _aiGroupId refers to AIGroupData._aiGroupId.
    /// </summary>
    public class NpcCarData
    {
        /// <summary>
        /// 赛车ID
        /// </summary>
        public short _carId { get; set; }

        /// <summary>
        /// AI组ID
        /// </summary>
        public short _aiGroupId { get; set; }

        /// <summary>
        /// 加速度比率
        /// </summary>
        public float _accRatio { get; set; }

        /// <summary>
        /// 转向比率
        /// </summary>
        public float _turnRatio { get; set; }

        /// <summary>
        /// 漂移比率
        /// </summary>
        public float _driftRatio { get; set; }

        /// <summary>
        /// 碰撞系数
        /// </summary>
        public float _collisionRatio { get; set; }

        /// <summary>
        /// 最大操控限速
        /// </summary>
        public float _maxSpeed { get; set; }

        /// <summary>
        /// 最大加速度
        /// </summary>
        public float _maxAcc { get; set; }

        /// <summary>
        /// 氮气倍率
        /// </summary>
        public float _nosPerformance { get; set; }

        /// <summary>
        /// 操控性
        /// </summary>
        public float _operationPerformance { get; set; }
    }
}
