using System.Collections.Generic;
using System.Xml.Serialization;
namespace Race
{
    /// <summary>
    /// _aiListStr holds the raw text from the table, and _aiList is filled from it elsewhere. Per
    /// the field note, the weights should add up to 100.
    /// </summary>
    public class AIGroupData
    {
        /// <summary>
        /// AI组ID
        /// </summary>
        public short _aiGroupId { get; set; }

        /// <summary>
        /// actor技能调用组 技能方案id：发动权重值（权重总和=100）
        /// </summary>
        public string _aiListStr { get; set; }

        /// <summary>
        /// actor技能调用组 技能方案id：发动权重值（权重总和=100）
        /// </summary>
        public Dictionary<AIConstant.AIType, short> _aiList { get; set; }
    }
}
