/*
 * Defines a stage's configuration and the conditions used to judge it. StageData keeps many
 * settings twice, as the raw config string and as its parsed array, list or dictionary. Nothing
 * here builds the parsed forms, so they stay null until loading code fills them.
 */
using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// Value type: a copy taken from a list or array is independent, so changing _isOk on it leaves
    /// the stored element unchanged unless the whole struct is written back.
    /// </summary>
    public struct StarCondition
    {
        /// <summary>
        /// Result of checking this star's condition; defaults to false.
        /// </summary>
        public bool _isOk { get; set; }
        public StageConstant.ConditionType _type { get; set; }
        /// <summary>
        /// Single parameter read according to _type.
        /// </summary>
        public float _value { get; set; }
    }

    /// <summary>
    /// Reference type, unlike StarCondition, so setting _isPassCondition through a list element
    /// updates the stored object. A condition uses _value or _valueArr; the unused one keeps 0 or
    /// null.
    /// </summary>
    public class StageCondition
    {
        /// <summary>
        /// 整个关卡是否满足过关条件
        /// </summary>
        public bool _isPassCondition;
        /// <summary>
        /// 过关条件类型     
        /// </summary>
        public StageConstant.ConditionType _type { get; set; }
        /// <summary>
        /// 过关条件参数  单一参数
        /// </summary>
        public float _value { get; set; }

        /// <summary>
        /// 过关条件参数  多个参数
        /// </summary>
        public float[] _valueArr { get; set; }
    }
    /// <summary>
    /// Static definition of one stage. The three result-statistics arrays line up by index, so
    /// entry i of the type, parameter and description arrays describes the same statistic.
    /// </summary>
    public class StageData
    {
        public byte _stageID { get; set; }

        /// <summary>
        /// Kind of competition; _competitionId picks the event within it.
        /// </summary>
        public StageConstant.CompetitionType _competitionType { get; set; }
        /// <summary>
        /// 此关的赛事id
        /// </summary>
        public byte _competitionId { get; set; }
        /// <summary>
        /// 此关卡的名称
        /// </summary>
        public string _name { get; set; }
        /// <summary>
        /// 此关卡的类型名称 简单 中等 困难
        /// </summary>
        public string _typeName { get; set; }
        /// <summary>
        /// 推荐赛车性能系数
        /// </summary>
        public int _recommendPR { get; set; }
        /// <summary>
        /// 等级图片
        /// </summary>
        public string _levelIcon { get; set; }
        /// <summary>
        /// 过关条件  字符串
        /// </summary>
        public string _passConditionStr { get; set; }
        /// <summary>
        /// 过关条件  list
        /// </summary>
        public List<StageCondition> _passCondition { get; set; }
        /// <summary>
        /// 过关奖励  字符串
        /// </summary>
        public string _passAwardStr { get; set; }
        /// <summary>
        /// 过关奖励  字典
        /// </summary>
        public Dictionary<UserConstant.PropType, int> _passAward { get; set; }
        /// <summary>
        /// 过关奖励情况下的参数 字符串
        /// </summary>
        public string _passArawdParamStr { get; set; }
        /// <summary>
        /// 根据此参数生成过关奖励口号文字
        /// </summary>
        public float[] _passArawdParamsArr { get; set; }
        /// <summary>
        /// 过关条件文案  字符串
        /// </summary>
        public string _conditionDesStr { get; set; }
        /// <summary>
        /// 过关条件文案  数组
        /// </summary>
        public string[] _conditionDesArr { get; set; }
        /// <summary>
        /// 结算界面统计信息 字符串
        /// </summary>
        public string _resultStatisticsStr { get; set; }
        /// <summary>
        /// 结算界面统计信息  数组
        /// </summary>
        public StageConstant.ConditionType[] _resultStatisticsArr { get; set; }
        /// <summary>
        /// 结算界面统计信息的参数  字符串
        /// </summary>
        public string _resultStatisticsParamStr { get; set; }
        /// <summary>
        /// 结算界面统计信息的参数  一维数组 对应各个统计信息
        /// </summary>
        public float[] _resultStatisticsParamsArr { get; set; }
        /// <summary>
        /// 结算界面统计信息的参数的文案描述  字符串
        /// </summary>
        public string _resultStatisticsDesStr { get; set; }
        /// <summary>
        /// 结算界面统计信息的参数的文案描述  一维数组 对应各个统计信息
        /// </summary>
        public string[] _resultStatisticsDesArr { get; set; }
        /// <summary>
        /// 过关条件描述 字符串
        /// </summary>
        public string _conditionDesStr2 { get; set; }
        /// <summary>
        /// 过关条件描述 数组
        /// </summary>
        public string[] _conditionDesArr2 { get; set; }
    }
}
