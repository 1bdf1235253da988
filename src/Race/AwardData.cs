using System.Xml.Serialization;

namespace Race
{
    /// <summary>
    /// 嘉奖数据
    /// </summary>
    public class AwardData
    {
        /// <summary>
        /// The picture file name for this award.
        /// </summary>
        public string _pictureName;
        /// <summary>
        /// 首次通关金币奖励
        /// </summary>
        public int _firstGoldAward;
        /// <summary>
        /// 首次通关钻石奖励
        /// </summary>
        public int _firstAppAward;
        /// <summary>
        /// 嘉奖描述
        /// </summary>
        public string _awardDes;
    }
}
