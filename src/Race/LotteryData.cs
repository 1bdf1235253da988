using System.Xml.Serialization;
using Race;
namespace Race
{
    /// <summary>
    /// _index matches ModData and MountData's _lotteryIndex.
    /// </summary>
    public class LotteryData
    {
        /// <summary>
        /// 车牌
        /// </summary>
        public short _index { get; set; }

        /// <summary>
        /// 花费
        /// </summary>
        public int _cost { get; set; }
    }
}
