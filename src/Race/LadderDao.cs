/*
 * Loads the ranked-ladder tables: big and small grades combined into LadderRuleData, ranking and
 * award rows grouped by picture name, AI opponent score ranges, ladder race data and ELO settings.
 * Each loader builds a fresh collection and reads only its own tables, so they can run in any
 * order. loadData and saveData move the player's LadderEntity between PlayerPrefsHelper and the
 * EntityManager under one fixed key.
 */
using System;
using System.Collections.Generic;

namespace Race
{
    public class LadderDao
    {
        public Dictionary<int, List<RankingData>> _ladder { get; private set; }
        public Dictionary<int,List<AwardData>> _awrad { get; private set; }
        /// <summary>
        /// Key shared by loadData and saveData; both must use the same value for saved progress to
        /// be found.
        /// </summary>
        private const string KEY_LADDER = "LadderEntity";
        //奖励显示数据
        private const string RANKING_PATH = "System/ranking_rangking.xd";
        //图片段位
        private const string AWRAD_PATH = "System/ranking_award.xd";
        //天梯ai数据
        private const string RANK_AI_PATH = "Item/ladderAI_data.xd";
        public List<LadderRaceData> _ladderData { get; private set; }
        private const string ladder_Race_Data = "Stage/stage_ladder.xd";
        //Elo数据配置表
        public List<ELOData> _ELODataMap { get; private set; }
        private const string ELO_Data_Path = "Item/ELO_data.xd";
        //系统信息数据
        public List<LadderRuleData> _ladderRuleMap { get; private set; }
        /// <summary>
        /// Small grades keyed by _grade, used while building _ladderRuleMap.
        /// </summary>
        public Dictionary<int,SmallGradeData> _smallMap { get; private set; }
        public List<BigGradeData> _bigMap { get; private set; }

        public List<LadderAIData> _ai { get; set; }

        /// <summary>
        /// 加载天梯类的位置
        /// </summary>
        public void loadLadderRuleData()
        {
            // Reads big grades first, then small grades keyed by _grade, then builds one
            // LadderRuleData per big grade in _bigMap order.
            SReader _reader = SReader.Create("Item/ladder_long.xd");
            _bigMap = new List<BigGradeData>();
            for (int i = 0; i < _reader.RecordCount; i=i+1)
            {
                BigGradeData _bGradeData = new BigGradeData();
                _bGradeData = ReflectionUtil.dezelizebile<BigGradeData>(_bGradeData, ref _reader);
                _bigMap.Add(_bGradeData);
            }
            _reader.Close();
            SReader _SReader = SReader.Create("Item/ladder_short.xd");
            _smallMap = new Dictionary<int, SmallGradeData>();
            for (int j = 0; j < _SReader.RecordCount; j=j+1)
            {
                SmallGradeData _sGrade = new SmallGradeData();
                _sGrade = ReflectionUtil.dezelizebile<SmallGradeData>(_sGrade, ref _SReader);
                // On a repeated _grade the first record wins, and later ones are dropped without
                // error.
                if (!_smallMap.ContainsKey(_sGrade._grade))
                {
                    _smallMap.Add(_sGrade._grade,_sGrade);
                }
            }

            _ladderRuleMap = new List<LadderRuleData>();
            for (int i = 0; i < _bigMap.Count; i=i+1)
            {
                LadderRuleData _l = new LadderRuleData();
                _l._awardDes = _bigMap[i]._awardDes;
                _l._awardMap = XDParseUtil.parseDictionary<UserConstant.PropType,int>(_bigMap[i]._award);
                _l._firAwardDes = _bigMap[i]._firAwardDes;
                _l._firAwardMap = XDParseUtil.parseDictionary<UserConstant.PropType, int>(_bigMap[i]._firAward);
                _l._tex = _bigMap[i]._tex;
                // _allGrade lists small-grade IDs separated by commas. Blank entries, such as the
                // one left by "1,2,", are skipped, but each listed ID must be in _smallMap or
                // KeyNotFoundException is thrown.
                string[] _gGrade = _bigMap[i]._allGrade.Split(',');
                for (int j = 0; j < _gGrade.Length; j=j+1)
                {
                    if (string.IsNullOrEmpty(_gGrade[j]))
                    {
                        continue;
                    }
                    _l._smallMap.Add(_smallMap[Convert.ToInt32(_gGrade[j])]);
                }
                _ladderRuleMap.Add(_l);
            }
            _SReader.Close();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void loadDataFromRankingData()
        {
            SReader _reader = SReader.Create(RANKING_PATH);
            // Consecutive records with the same _pictureName go into one list, and a new picture
            // starts the next index. Pictures A, A, B, A give {0: [A, A], 1: [B], 2: [A]}, so a
            // picture forms a single group only if its rows are adjacent.
            _ladder = new Dictionary<int, List<RankingData>>();
            RankingData _tempData = null;
            int _index = 0;
            for (int i = 0; i < _reader.RecordCount; i=i+1)
            {
                RankingData _data = new RankingData();
                _reader.readShort();
                _data._pictureName = _reader.readString();
                _data._grade =_reader.readByte();
                // The score range is "min,max" or just "min"; with one value, _maxScore keeps its
                // default.
                string[] _rank = _reader.readString().Split(',');
                _data._minScore = int.Parse(_rank[0]);
                if (_rank.Length > 1)
                {
                    _data._maxScore = int.Parse(_rank[1]);
                }
                if (_tempData == null || _tempData._pictureName != _data._pictureName)
                {
                    _ladder.Add(_index, new List<RankingData>());
                    _index = _index + 1;
                }
                _ladder[_index - 1].Add(_data);
                _tempData = _data;
            }
            _reader.Close();
        }
        /// <summary>
        /// 加载天梯ai数据
        /// </summary>
        public void loadDataFromRankingAIData()
        {
            SReader _reader = SReader.Create(RANK_AI_PATH);
            _ai = new List<LadderAIData>();
            for (int i = 0; i < _reader.RecordCount; i=i+1)
            {
                LadderAIData _data = new LadderAIData();
                _data = ReflectionUtil.dezelizebile<LadderAIData>(_data,ref _reader);
                string[] _k = _data._range.Split(',');
                _data._min = Convert.ToInt32(_k[0]);
                // _range must have two integer parts, so "1000,1500" sets _min to 1000 and _max to
                // 1500.
                _data._max = Convert.ToInt32(_k[1]);
                _k = _data._ai.Split(',');
                // _ai is a comma list of integers, so "3,5,8" becomes [3, 5, 8].
                _data._aiGroup = Array.ConvertAll(_k,ss=>Convert.ToInt32(ss));
                _ai.Add(_data);
            }
            _reader.Close();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void loadDataFromAwardData()
        {
            SReader _reader = SReader.Create(AWRAD_PATH);
            // Grouped by adjacent _pictureName exactly like _ladder.
            _awrad = new Dictionary<int, List<AwardData>>();
            AwardData _tempData = null;
            int _index = 0;
            for (int i = 0; i < _reader.RecordCount; i=i+1)
            {
                AwardData _data = new AwardData();
                _reader.readShort();
                _data._pictureName = _reader.readString();
                string _rank = _reader.readString();
                // Both comma parts are required: "100,5" sets _firstGoldAward to 100 and
                // _firstAppAward to 5, and a single value throws IndexOutOfRangeException.
                string[] _k = _rank.Split(',');
                _data._firstGoldAward = int.Parse(_k[0]);
                _data._firstAppAward = int.Parse(_k[1]);
                _data._awardDes = _reader.readString();
                if (_tempData == null || _tempData._pictureName != _data._pictureName)
                {
                    _awrad.Add(_index, new List<AwardData>());
                    _index = _index + 1;
                }
                _awrad[_index - 1].Add(_data);
                _tempData = _data;
            }
            _reader.Close();
        }

        public void loadRaceData()
        {
            SReader _reader = SReader.Create(ladder_Race_Data);
            _ladderData = new List<LadderRaceData>();
            for (int i = 0; i < _reader.RecordCount; i++)
            {
                LadderRaceData data = new LadderRaceData();
                data = ReflectionUtil.dezelizebile<LadderRaceData>(data, ref _reader);
                _ladderData.Add(data);
            }
            _reader.Close();
        }

        public void loadELOData()
        {
            SReader _reader = SReader.Create(ELO_Data_Path);
            _ELODataMap = new List<ELOData>();
            for (int i = 0; i < _reader.RecordCount; i=i+1)
            {
                ELOData _data = new ELOData();
                _data = ReflectionUtil.dezelizebile<ELOData>(_data, ref _reader);
                _ELODataMap.Add(_data);
            }
            _reader.Close();
        }

        public void loadLadderData()
        {
           
        }
        public void loadData()
        {
            // When Get returns null, the current _ladderEntity is left untouched.
            LadderEntity entity = PlayerPrefsHelper.Get<LadderEntity>(KEY_LADDER);
            if (entity != null)
            {
                Singleton<EntityManager>.Instance._ladderEntity = entity;
            }
        }

        public void saveData()
        {
            // Stores whatever _ladderEntity currently holds, for loadData to restore later.
            PlayerPrefsHelper.Save<LadderEntity>(KEY_LADDER,Singleton<EntityManager>.Instance._ladderEntity);
        }
    }
}
