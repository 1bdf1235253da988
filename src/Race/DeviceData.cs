using System.Xml.Serialization;

namespace Race
{
    /// <summary>
    /// 手机设备信息配置表 <see cref="XDeviceConfig"/>
    /// </summary>
    public class DeviceData
    {
        /// <summary>
        /// id
        /// </summary>
        public short _id { get; set; }

        /// <summary>
        /// cpu类型
        /// </summary>
        public string _cpu { get; set; }

        /// <summary>
        /// gpu类型
        /// </summary>
        public string _gpu { get; set; }

        /// <summary>
        /// 配置等级
        /// </summary>
        public QualityLevel _level { get; set; }

        /// <summary>
        /// 是否开启防抖动滤波
        /// </summary>
        public bool _isOpenFilter { get; set; }
    }
}
