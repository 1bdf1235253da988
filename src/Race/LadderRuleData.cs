using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Race
{
    /// <summary>
    /// 嘉奖数据
    /// </summary>
    public class LadderRuleData
    {
        /// <summary>
        /// The maps pair a prop type with an amount. They start empty rather than null, so lookups
        /// never need a null check.
        /// </summary>
        public string _tex;
        public List<SmallGradeData> _smallMap = new List<SmallGradeData>();
        public Dictionary<UserConstant.PropType, int> _awardMap = new Dictionary<UserConstant.PropType, int>();
        public string _awardDes = string.Empty;
        public Dictionary<UserConstant.PropType, int> _firAwardMap = new Dictionary<UserConstant.PropType, int>();
        public string _firAwardDes = string.Empty;
    }


    /// <summary>
    /// 段位
    /// </summary>
    public class BigGradeData
    {
        /// <summary>
        /// 段位
        /// </summary>
        public short _grade { get; set; }

        /// <summary>
        /// 包含段位
        /// </summary>
        public string _allGrade { get; set; }

        /// <summary>
        /// 段位图片
        /// </summary>
        public string _tex { get; set; }

        /// <summary>
        /// 首次排名奖励
        /// </summary>
        public string _firAward { get; set; }

        /// <summary>
        /// 首次排名奖励描述
        /// </summary>
        public string _firAwardDes { get; set; }

        /// <summary>
        /// 排名奖励
        /// </summary>
        public string _award { get; set; }

        /// <summary>
        /// 排名奖励描述
        /// </summary>
        public string _awardDes { get; set; }
    }

    /// <summary>
    /// 星级
    /// </summary>
    public class SmallGradeData : IComparable<SmallGradeData>
    {
        /// <summary>
        /// 所属星级
        /// </summary>
        public short _grade { get; set; }

        /// <summary>
        /// PR最小值
        /// </summary>
        public short _min { get; set; }

        /// <summary>
        /// PR最大值
        /// </summary>
        public short _max { get; set; }

        /// <summary>
        /// 星级描述
        /// </summary>
        public string _des { get; set; }

        /// <summary>
        /// 金币系数
        /// </summary>
        public float _goldCoefficient { get; set; }

        /// <summary>
        /// 改造系数
        /// </summary>
        public float _refitCoefficient { get; set; }

        /// <summary>
        /// PR积分间隔
        /// </summary>
        public float _k { get; set; }

        /// <summary>
        /// 愤怒ai id
        /// </summary>
        public int _rage { get; set; }

        /// <summary>
        /// 幽灵ai id
        /// </summary>
        public int _ghost { get; set; }

        /// <summary>
        /// 乖张ai id
        /// </summary>
        public int _bossy { get; set; }

        /// <summary>
        /// 不正常ai id
        /// </summary>
        public int _none { get; set; }
        /// <summary>
        /// Sorting uses only the PR minimum, so items with the same _min count as equal. For
        /// example, 10 sorts before 20.
        /// </summary>
        public int CompareTo(SmallGradeData other)
        {
            int value = 0;

            if (this._min < other._min)
            {
                value = -1;
            }
            else if (this._min > other._min)
            {
                value = 1;
            }
            else
            {
                value = 0;
            }

            return value;
        }
    }
    /// <summary>
    /// 天梯排名嘉奖数据
    /// </summary>
    public class LadderTopAwardData
    {

    }
    /// <summary>
    /// Both score bounds are ints.
    /// </summary>
    public class RankingData
    {
        public string _pictureName;
        public byte _grade;

        /// <summary>
        /// 最小分制
        /// </summary>
        public int _minScore;

        /// <summary>
        /// 最大分制
        /// </summary>
        public int _maxScore;
    }

}
