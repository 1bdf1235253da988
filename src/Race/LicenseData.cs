using System.Xml.Serialization;
namespace Race
{
    /// <summary>
    /// _level is the licence level, which is the same value UserDao saves under LicenseLevel.
    /// </summary>
    public class LicenseData
    {
        /// <summary>
        /// 等级
        /// </summary>
        public byte _level { get; set; }

        /// <summary>
        /// 解锁等级
        /// </summary>
        public byte _unlockRoleLevel { get; set; }

        /// <summary>
        /// 挑战等级
        /// </summary>
        public byte _challegeNeedLevel { get; set; }

        /// <summary>
        /// 开放条件
        /// </summary>
        public string _openDes { get; set; }

        /// <summary>
        /// 等级名称
        /// </summary>
        public string _name { get; set; }

        /// <summary>
        /// 过关条件
        /// </summary>
        public string _passCondition { get; set; }

        /// <summary>
        /// 过关奖励
        /// </summary>
        public string _passAward { get; set; }

        /// <summary>
        /// 过关时赠送赛车ID
        /// </summary>
        public byte _carId { get; set; }

        /// <summary>
        /// 车牌
        /// </summary>
        public string _iconFrame { get; set; }

        /// <summary>
        /// 车牌
        /// </summary>
        public byte _licenseId
        {
            get;
            set;
        }

        /// <summary>
        /// loby特设界面加载的资权限源
        /// </summary>
        public string _carSheelPrefab { get; set; }
    }
}
