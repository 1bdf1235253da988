/*
 * One row of a character's upgrade table, identified by role id and level, with the cost held as a
 * short. The speed, climb and nitro values are stored as raw strings that must be parsed before
 * use, whereas handling is already a float.
 */
namespace Race
{
    public class RoleUpgradeData
    {
        /// <summary>
        /// 人物id
        /// </summary>
        public byte _roleId { get; set; }

        /// <summary>
        /// 人物等级
        /// </summary>
        public byte _level { get; set; }

        /// <summary>
        /// 美元金额
        /// </summary>
        public short _money { get; set; }

        /// <summary>
        /// 最大飞行速度百分比
        /// </summary>
        public string _maxSpeed { get; set; }

        /// <summary>
        /// 最大爬升速度百分比
        /// </summary>
        public string _maxAcc { get; set; }

        /// <summary>
        /// 氮气性能
        /// </summary>
        public string _nosPerformance { get; set; }

        /// <summary>
        /// 操纵性能
        /// </summary>
        public float _operationPerformance { get; set; }
    }

}
