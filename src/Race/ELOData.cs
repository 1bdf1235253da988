using System.Xml.Serialization;
namespace Race
{
    /// <summary>
    /// 对应规则
    /// </summary>
    public class ELOData
    {
        /// <summary>
        /// 最小值
        /// </summary>
        public int min { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public int max { get; set; }

        /// <summary>
        /// 赢的时候分数
        /// </summary>
        public float win { get; set; }

        /// <summary>
        /// 输的时候所扣分数
        /// </summary>
        public float lose { get; set; }
    }
}
