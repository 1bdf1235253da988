using System.Xml.Serialization;
using Race;

namespace Race
{
    public class LadderAIData
    {
        /// <summary>
        /// ID
        /// </summary>
        public short _id { get; set; }

        /// <summary>
        /// 难度区间
        /// </summary>
        public string _range { get; set; }
        /// <summary>
        /// These bounds are parsed from _range.
        /// </summary>
        public float _min;
        public float _max;

        /// <summary>
        /// 对应AI组
        /// </summary>
        public string _ai { get; set; }
        /// <summary>
        /// Parsed from _ai into a list of AI group ids.
        /// </summary>
        public int[] _aiGroup;
    }
}
