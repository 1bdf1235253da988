/*
 * Holds the data for one stage button: ids, competition, name, recommended PR, list position and
 * icon. Pass conditions, rewards and condition results are kept both as raw strings and as parsed
 * collections, and nothing in this class keeps each pair in step.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
    public class StageBtnInfo
    {

        public byte _stageID { get; set; }//*** 关卡ID

        public StageConstant.CompetitionType _competitionType { get; set; }//*** 赛事类型

        public byte _competitionId { get; set; } //*** 赛事编号

        public string _name { get; set; }//*** 关卡名称

        public int _recommendPR { get; set; } //*** 推荐的PR值

        /// <summary>
        /// A plain field, unlike the properties around it.
        /// </summary>
        public int _listId;//*** 关卡列表中的位置

        public string _levelIcon { get; set; }//*** 关卡图标

        public string _passConditionStr { get; set; }//*** 通关条件字符串
       
        public List<StageCondition> _passCondition { get; set; }//*** 通关条件

        public string _passAwardStr { get; set; }//*** 通关奖励字符串

        public Dictionary<UserConstant.PropType,int> _passAward { get; set; }//*** 通关奖励

        public string _prefectAwardStr { get; set; }//***完美通关奖励字符串

        public Dictionary<UserConstant.PropType, int> _prefectAward { get; set; }//*** 完美通关奖励

        public string _conditionDesStr { get; set; }//*** 条件描述字符串

        public string[] _conditionDesArr { get; set; }//*** 通关条件描述

        public string _resultStatisticsStr { get; set; }//*** 条件结果统计字符串

        public StageConstant.ConditionType[] _resultStatisticsArr { get; set; }//*** 条件结果统计
        /// <summary>
        /// Reference to a LevelView; this class never sets it.
        /// </summary>
        public LevelView _levelView;
        
    }


}
