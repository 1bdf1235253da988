/*
 * Holds the player's ranked ladder state: score, grade, leaderboard, race records, best times,
 * season info and ladder item counts. setSeasonId syncs season and score from a config entry and
 * saves through the ladder DAO when something changed. The addItem overloads all funnel into
 * _itemDic, which accepts only three item ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
	public class LadderEntity
	{
		public const string IS_HAS_ENABLE_SEPCIAL = "IS_HAS_ENABLE_SEPCIAL";

		public const string IS_HAS_CHANGE = "IS_HAS_CHANGE";

		/// <summary>
		/// Collections start empty and _seasonId empty; _reward, the time strings and _curData stay
		/// null.
		/// </summary>
		public LadderEntity ()
		{
			_topListList = new List<LadderPlayer>();
			_recount = new List<LadderRecord>();
			_fastRecord = new Dictionary<int, float>();
			_seasonId = string.Empty;
			_itemDic = new Dictionary<short, int> ();
		}

		public int _integral { get; set; }

		public int _grade { get; set; }

		public List<LadderPlayer> _topListList { get; set; }

		public List<LadderRecord> _recount { get; set; }

		public Dictionary<int, float> _fastRecord { get; set; }

		public LadderAward _reward {get;set;}

		public string _seasonId { get; set;}

		public string _startTime { get; set;}

		public string _endTime { get; set;}

		public string _seasonAwardInfo {get;set;}

		public Dictionary<short, int> _itemDic
		{
			get;
			set;
		}

		public short _curId
		{
			get;
			set;
		}

		public RaceDataPVE _curData
		{
			get;
			set;
		}
        public void save()
        {
            Singleton<DaoManager>.Instance._ladderDao.saveData();
        }

		/// <summary>
		/// 根据赛季保存季度重排的排行榜
		/// </summary>
		public void setSeasonId(SeasonConfigRes log)
		{
			// Collects season field changes so a single save can run at the end.
			bool needSave = false;
			if (_startTime != log.startTime || _endTime != log.endTime || _seasonAwardInfo != log.desc)
			{
				_startTime = log.startTime;
				_endTime = log.endTime;
				_seasonAwardInfo = log.desc;
				needSave = true;
			}

			// Falls back to the score on EntityManager's ladder entity when the config has no
			// integral value.
			var integral = Singleton<EntityManager>.Instance._ladderEntity._integral;
			if (!string.IsNullOrEmpty(log.integral))
				integral = Convert.ToInt32(log.integral);
			if (_integral != integral)
			{
				_integral = integral;
				// Saves at once on a score change, so one call can save twice.
				save();
			}

			// Before the unfirstLogin flag is set, the incoming id is adopted directly, so the
			// check below sees no change and the id alone triggers no save.
			var has = PlayerPrefsHelper.GetBool("unfirstLogin");
			if (!has)
			{
				_seasonId = log.id;
			}

			if(_seasonId != log.id)
			{
				_seasonId = log.id;
				needSave = true;
			}

			if (needSave)
				save();
		}

		/// <summary>
		/// Accepts only BossyId, GhostId and RageId; a missing key starts at 0. Example: two calls
		/// with GhostId and 2 leave _itemDic[GhostId] at 4.
		/// </summary>
		public void addItem(short type, int num)
		{
			if (type == LadderConstant.BossyId || type == LadderConstant.GhostId || type == LadderConstant.RageId)
            {
                if (!_itemDic.ContainsKey(type))
                {
                    _itemDic.Add(type, 0);
                }
                _itemDic[type] += num;
            }
		}

		/// <summary>
		/// Maps the three matching prop types to ladder ids and ignores every other type.
		/// </summary>
		public void addItem(UserConstant.PropType type, int num)
		{
            if (type == UserConstant.PropType.ITEM_GHOST)
            {
                addItem((short)LadderConstant.GhostId, num);
            }
            else if (type == UserConstant.PropType.ITEM_RAGE)
            {
                addItem((short)LadderConstant.RageId, num);
            }
            else if (type == UserConstant.PropType.ITEM_BOSSY)
            {
                addItem((short)LadderConstant.BossyId, num);
            }
		}

        /// <summary>
        /// Goes through the short overload, so unknown ids are skipped; a null dic throws.
        /// </summary>
        public void addItem(Dictionary<short, int> dic)
        {
            foreach (var item in dic)
            {
                addItem(item.Key, item.Value);
            }
        }

		/// <summary>
		/// Kept in PlayerPrefs, apart from the DAO save.
		/// </summary>
		public void saveIsHasChange(bool ishas)
		{
			PlayerPrefsHelper.SaveBool(IS_HAS_CHANGE, ishas);
		}

		public bool getIsHasChange()
		{
			return PlayerPrefsHelper.GetBool(IS_HAS_CHANGE);
		}
    }

	public class LadderPlayer
	{
		/// <summary>
		/// 设备号
		/// </summary>
		public string _machineId;
		/// <summary>
		/// 人物头像
		/// </summary>
		public int _head;
		/// <summary>
		/// 人物Id
		/// </summary>
		public byte _roleId;
		/// <summary>
		/// 猫本身的级别
		/// </summary>
		public byte _roleLevel;
		/// <summary>
		/// 积分
		/// </summary>
		public int _integral;
		/// <summary>
		/// 段位
		/// </summary>
		public int _grade;
		/// <summary>
		/// 玩家名字
		/// </summary>
		public string _name;
		/// <summary>
		/// 车辆信息
		/// </summary>
		public CarInfo _carInfo;
	}

	public class LadderRecord
	{
		/// <summary>
		/// 飞机图片链接
		/// </summary>
		public string _pictureName;
		/// <summary>
		/// 跑道图片链接
		/// </summary>
		public string _trackName;
		/// <summary>
		/// 名次
		/// </summary>
		public int _rank;
		/// <summary>
		/// 获得积分
		/// </summary>
		public float _getGrade;
		/// <summary>
		/// 飞机Id
		/// </summary>
		public int _carId;
		/// <summary>
		/// 跑步时间
		/// </summary>
		public float _time;
		/// <summary>
		/// 跑步日期
		/// </summary>
		public string _date;
	}

	public class LadderAward
	{
		public List<AwardInfo> _awardInfo = new List<AwardInfo>();
	}

	/// <summary>
	/// One reward tier; the prop-to-amount map starts empty.
	/// </summary>
	public class AwardInfo
	{
		public int id;

		public int seasonId;

		public string des;

		public Dictionary<UserConstant.PropType, int> _awardMap = new Dictionary<UserConstant.PropType, int>();
	}

	public class AwardDes
	{
		public string _des;

		public Dictionary<UserConstant.PropType,int> _num = new Dictionary<UserConstant.PropType, int>();
	}
}
