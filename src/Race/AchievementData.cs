using System.Collections.Generic;
using System.Xml.Serialization;
using Race;

namespace Race
{
    /// <summary>
    /// _complete and _rewardDic are filled from the text fields; _rewardDic pairs a prop type with
    /// an amount.
    /// </summary>
    public class AchievementData
    {
        /// <summary>
        /// 成就ID
        /// </summary>
        public byte _id { get; set; }

        /// <summary>
        /// 成就类型
        /// </summary>
        public AchievementConstant.AchievementType _type { get; set; }

        /// <summary>
        /// 成就类型名称
        /// </summary>
        public string _typeDes { get; set; }

        /// <summary>
        /// 成就描述
        /// </summary>
        public string _describe { get; set; }

        /// <summary>
        /// 达成条件描述
        /// </summary>
        public string _completeDes { get; set; }

        /// <summary>
        /// 成就达成条件
        /// </summary>
        public List<int> _complete { get; set; }

        /// <summary>
        /// 成就奖励
        /// </summary>
        public string _reward { get; set; }

        /// <summary>
        /// 成就奖励map
        /// </summary>
        public Dictionary<UserConstant.PropType, int> _rewardDic { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string _icon { get; set; }
    }
}
