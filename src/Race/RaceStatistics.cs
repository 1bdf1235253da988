/*
 * Collects one car's race statistics and feeds the star rating shown during the race. `update`
 * advances `_eclipse_time`, which stamps every begin/end pair (NOS, fly, acceleration,
 * correction), gates the top-3 and overtake tracking, and pushes a star refresh to the view each
 * frame. `addValue` folds events into running totals, minima or maxima, while `getValue` turns the
 * stored numbers into display strings with units. Coroutine timers add to the `_runtime*` counters
 * in 0.1 s steps while their flag is set. The parameterless constructor leaves `_ctrl` unset, so
 * `update` and the RANK and LIMIT_TIME cases need the other constructor.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;

namespace Race
{
	public class RaceStatistics
	{
		/// <summary>
		/// Race clock in seconds, advanced only by `update` and read as the timestamp for every
		/// begin/end pair and time gate below.
		/// </summary>
		public float _eclipse_time;
		/// <summary>
		/// Reusable buffer passed to `DateTimeUtil.getSecondToFormatTime` when formatting race
		/// time.
		/// </summary>
		private System.Text.StringBuilder str = new System.Text.StringBuilder();
		
		//=========statistics data
		private bool _isEnterTop3;
		private bool _isExitTop3;
		
		//特技持续时间
		private bool _isFly;
		private bool _isAcc;
		private bool _isNos;
		private bool _isDir;
		private float _duringTime;
		/// <summary>
		/// The NOS, fly and acceleration end methods pass these saved enumerators to
		/// `stopCoroutine`.
		/// </summary>
		private IEnumerator _nosRoutine, _flyRoutine, _accRoutine; // the running timers, so that stopCoroutine stops them
		
		public short[] _nosCount = new short[3];
		private RaceControllerBase _ctrl;
		
		//分析领先局部数据
		private int    m_seq_beyond_count;
		/// <summary>
		/// Race time of the latest overtake in the chain.
		/// </summary>
		private float  m_beyond_timestamp;

		public short _finalRank {set; get;} //最终排名
		public float _totalTime {set; get;} //用时
		public float _beyondSecond {set; get;} //领先第一名秒数
		public float _maxDriftLength {set; get;} //漂移总距离
		public short _beyondCount {set; get;} //超车次数
		public short _seriesBeyond {set; get;} //连续超越
		public int _collisionTimes {set; get;} //碰撞次数
		public int _collisionWallTimes {set; get;} //碰撞墙次数
		public float _nosBeginTime {set; get;} //Nos开始时间
		public float _nosEndTime {set; get;} //Nos结束时间
		public float _totalNosTime {set; get;} //Nos总时间
		public float _maxSpeed {set; get;} //最大时速
		public byte _carQuality {set; get;} //使用的赛车星级
		public float _beginFlyTime {set; get;} //起飞时间
		public float _endFlyTime {set; get;}    //落地时间
		public float _beginDirTime {set; get;} 	//开始矫正时间
		public float _endDirTime {set; get;}	    //结束矫正时间
		public float _totalFlyTime {set; get;} //滞空总时间
		public byte _flyTimes {set; get;} //起飞次数
		public bool _is3inNot3out {set; get;} //一直在前3名内
		public float _beginAccTime {set; get;} //开始加速时间
		public float _endAccTime {set; get;}   //结束加速时间
		public float _totalAccTime {set; get;} //加速总时间
		public int _accBorad {set; get;} //踩到加速板次数
		public float _runtimeDriftDis {set; get;} //持续漂移
		public float _runtimeNosTime {set; get;} //持续氮气
		public float _runtimeDirTime {set; get;} //持续矫正
		public float _runtimeAccTime {set; get;} //持续加速
		public float _runtimeFlyTime {set; get;} //持续飞行
		public float _singleCycleTime {set; get;} //单圈时间
		
		public RaceStatistics()
		{
			// Starts high so the first lap time passed to SINGLE_CYCLE_TIME becomes the minimum.
			_singleCycleTime = 10000f;
		}
		
		public RaceStatistics(RaceControllerBase ctrl)
		{
			_ctrl = ctrl;
			_singleCycleTime = 10000f;
		}

		public void addValue(StageConstant.ConditionType type,float v)
		{
			switch(type)
			{
				case StageConstant.ConditionType.SINGLE_CYCLE_TIME:
				// Keeps the best lap: laps of 42 then 39 give 39, and a later 41 leaves it at 39.
				_singleCycleTime = Mathf.Min(_singleCycleTime,v);
				break;
			case StageConstant.ConditionType.RANK:
				_finalRank = (short)v;
				// After the race ends, a new rank or time limit triggers one more star refresh
				// with the final values.
				if(_ctrl._isGameEnd != 0)
				{
					sendMsg2UI();
				}
				break;
			case StageConstant.ConditionType.DRIFT_METER:
				// Keeps only the longest single drift reported, not their sum.
				_maxDriftLength = Mathf.Max(_maxDriftLength,v);
				break;
			case StageConstant.ConditionType.NOS_TIME:
				_totalNosTime += v;
				break;
			case StageConstant.ConditionType.CD_OVERTAKE:
				_beyondCount += 1;
				break;
			case StageConstant.ConditionType.COLLISION_TIMES:
				_collisionTimes += 1;
				break;
			case StageConstant.ConditionType.USE_CAR_STAR:
				_carQuality = (byte)v;
				break;
			case StageConstant.ConditionType.MAX_SPEED://从m/s转换到km/hv=3.6m/s
				// 50 m/s becomes 180 km/h; only a higher value replaces the stored maximum.
				float maxSpeed = v * 3.6f;
				if(_maxSpeed < maxSpeed)
				{
					_maxSpeed = maxSpeed;
				}
				break;
			case StageConstant.ConditionType.LIMIT_TIME:
				if(_ctrl._isGameEnd != 0)
				{
					sendMsg2UI();
				}
				break;
			case StageConstant.ConditionType.LEAD_DISTANCE_PASS:
				_beyondSecond = v;
				break;
			case StageConstant.ConditionType.COLLISION_WALL:
				_collisionWallTimes += 1;
				break;
			case StageConstant.ConditionType.IN3_NOT_OUT3:
				// True only if the car entered the top 3 and never left it afterwards (see
				// `enterTop3` and `exitTop3`).
				if (_isEnterTop3 && !_isExitTop3)
				{
					_is3inNot3out = true;
				}
				else
				{
					_is3inNot3out = false;
				}
				break;
			case StageConstant.ConditionType.ACC_TIME:
				_totalAccTime += v;
				break;
			case StageConstant.ConditionType.FLY_TIMES:
				_flyTimes += 1;
				break;
			case StageConstant.ConditionType.FLY_TIME:
				_totalFlyTime += v;
				break;
			}
		}
		
		//获取统计数据
		public string getValue(StageConstant.ConditionType type)
		{
			string value = string.Empty;
			switch(type)
			{
			case StageConstant.ConditionType.RANK:
				value = Convert.ToString(_finalRank);
				break;
			case StageConstant.ConditionType.DRIFT_METER://四舍五入m
				// Drift, NOS, acceleration and fly values show the `_runtime*` counters, not the
				// totals built by `addValue`.
				value = getValueFormatTwo(_runtimeDriftDis);
				break;
			case StageConstant.ConditionType.NOS_TIME://四舍五入s
				value = getValueFormatThree(_runtimeNosTime);
				break;
			case StageConstant.ConditionType.CD_OVERTAKE:
				value = getValueFormatFour(_beyondCount);
				break;
			case StageConstant.ConditionType.COLLISION_TIMES:
				value = getValueFormatFour(_collisionTimes);
				break;
			case StageConstant.ConditionType.USE_CAR_STAR:
				value = Convert.ToString(_carQuality);
				break;
			case StageConstant.ConditionType.MAX_SPEED://km/h四舍五入
				value = getValueFormatOne(_maxSpeed);
				break;
			case StageConstant.ConditionType.LIMIT_TIME:
				if(Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.TIME)
				{
					// In a time competition each collision adds the stage's `_reduceTime`: 60 s
					// elapsed, 3 collisions and 2 s give 66 s.
					_totalTime = _eclipse_time + (_collisionTimes * ((Singleton<BusinessManager>.Instance._raceBiz._competitionData as TimeCompetitionData)._reduceTime));
					value = DateTimeUtil.getSecondToFormatTime(_totalTime,str);
				}
				else
				{
					value = DateTimeUtil.getSecondToFormatTime(_eclipse_time,str);
				}
				break;
			case StageConstant.ConditionType.LEAD_DISTANCE_PASS://四舍五入m
				value = getValueFormatTwo(_beyondSecond);
				break;
			case StageConstant.ConditionType.COLLISION_WALL:
				value = getValueFormatFour(_collisionWallTimes);
				break;
			case StageConstant.ConditionType.IN3_NOT_OUT3:
				value = Convert.ToString(_is3inNot3out);
				break;
			case StageConstant.ConditionType.ACC_TIME://四舍五入s
				value = getValueFormatThree(_runtimeAccTime);
				break;
			case StageConstant.ConditionType.FLY_TIMES:
				value = getValueFormatFour(_flyTimes);
				break;
			case StageConstant.ConditionType.FLY_TIME://四舍五入s
				value = getValueFormatThree(_runtimeFlyTime);
				break;
			case StageConstant.ConditionType.SINGLE_CYCLE_TIME:
				// Stays 10000 until a lap time is reported.
				value = Convert.ToString(_singleCycleTime);
				break;
			}
			
			return value;
		}
		
		private string getValueFormatOne(float value)
		{
			string resultValue = string.Empty;
			
			// Rounds to one decimal: 123.46 gives "123.5km/h". The helpers below differ only in
			// their unit suffix.
			resultValue = ((float)Math.Round(value,1)).ToString() + "km/h";
			
			return resultValue;
		}
		
		private string getValueFormatTwo(float value)
		{
			string resultValue = string.Empty;
			
			resultValue = ((float)Math.Round(value,1)).ToString() + "m";
			
			return resultValue;
		}
		
		private string getValueFormatThree(float value)
		{
			string resultValue = string.Empty;
			
			resultValue = ((float)Math.Round(value,1)).ToString() + "s";
			
			return resultValue;
		}
		
		private string getValueFormatFour(float value)
		{
			string resultValue = string.Empty;
			
			resultValue = ((float)Math.Round(value,1)).ToString() + "次";
			
			return resultValue;
		}
		
		//开始记录氮气时间
		public void beginNos()
		{
			_isNos = true;
			_nosBeginTime = _eclipse_time;
			// The enumerator is kept so `endNos` can stop this timer.
			CoroutineTool.startCoroutine(_nosRoutine = runtimeNosTime());
		}
		
		//结束记录氮气时间
		public void endNos()
		{
			_nosEndTime = _eclipse_time;
			_isNos = false;
			// Adds the elapsed time of this NOS burst to `_totalNosTime`; `_runtimeNosTime` keeps
			// the coroutine's 0.1 s count.
			addValue(StageConstant.ConditionType.NOS_TIME, _nosEndTime - _nosBeginTime);
			CoroutineTool.stopCoroutine(_nosRoutine);
		}
		
		//开始矫正
		public void beginDir()
		{
			// Only the correction counter is cleared on each begin; the NOS, fly and acceleration
			// counters keep adding up across uses.
			_runtimeDirTime = 0f;
			_beginDirTime = _eclipse_time;
			_isDir = true;
			CoroutineTool.stopCoroutine(runtimeDirTime());
		}
		
		//结束矫正
		public void endDir()
		{
			_endDirTime = _eclipse_time;
			_isDir = false;
			CoroutineTool.stopCoroutine(runtimeDirTime());
			// Replaces the correction counter with the exact span measured by the race clock.
			_runtimeDirTime = _endDirTime - _beginDirTime;
		}
		
		//开始起飞
		public void beginFly()
		{
			_isFly = true;
			_beginFlyTime = _eclipse_time;
			CoroutineTool.startCoroutine(_flyRoutine = runtimeFlyTime());
		}
		
		//结束起飞
		public void endFly()
		{
			_isFly = false;
			_endFlyTime = _eclipse_time;
			addValue(StageConstant.ConditionType.FLY_TIME, _endFlyTime - _beginFlyTime);
			CoroutineTool.stopCoroutine(_flyRoutine);
		}
		
		//开始加速
		public void beginAcc()
		{
			_isAcc = true;
			_beginAccTime = _eclipse_time;
			CoroutineTool.startCoroutine(_accRoutine = runtimeAccTime());
		}
		
		//结束加速
		public void endAcc()
		{
			_isAcc = false;
			_endAccTime = _eclipse_time;
			addValue(StageConstant.ConditionType.ACC_TIME, _endAccTime - _beginAccTime);
			CoroutineTool.stopCoroutine(_accRoutine);
		}
		
		//踩到加速板次数
		public void accBoardTimes()
		{
			_accBorad += 1;
		}
		
		protected void beyond(int v)
		{
			// Overtakes in the first 5 s of the race are ignored entirely.
			if (_eclipse_time < 5)
			{
				return;
			}
			
			// A zero or negative value breaks the current chain of overtakes.
			if (v <= 0)
			{
				m_seq_beyond_count      = 0;
				m_beyond_timestamp      = 0;
				return;
			}

			_beyondCount           += (short)v;
			m_seq_beyond_count     += v;

			// Trace: overtakes at 20 s, 24 s and 31 s give count 1 (stamp 20), then a gap of 4 s
			// that adds one series overtake, then a gap of 7 s that restarts the chain at 31.
			if (m_seq_beyond_count == 1)
			{
				m_beyond_timestamp  = _eclipse_time;
			}
			else if (_eclipse_time - m_beyond_timestamp > 6f)
			{
				// 时间超出了限制
				m_seq_beyond_count = 1;
				m_beyond_timestamp = _eclipse_time;
			}
			else
			{
				// 合法的连续超越
				m_beyond_timestamp = _eclipse_time;
				_seriesBeyond  += 1;
			}
		}
		
		public void update(float dt)
		{
			// Once the game has ended the clock freezes, so later end calls and timestamps use the
			// final time.
			if(_ctrl._isGameEnd != 0)
			{
				return;
			}
			
			_eclipse_time += dt;
			_duringTime += dt;
			
			if (_eclipse_time > 5f)
			{
				// After 5 s the top-3 flag is re-evaluated every frame.
				addValue(StageConstant.ConditionType.IN3_NOT_OUT3, 0f);
			}
			sendMsg2UI();
		}
		
		public virtual void destroy()
		{
		}
		
		public void enterTop3()
		{
			// Entering the top 3 counts only from 5 s, so the start grid does not count.
			if (_eclipse_time < 5f)
			{
				return;
			}

			_isEnterTop3 = true;
		}
		
		public void exitTop3()
		{
			// Leaving counts only from 10 s and only after a counted entry.
			if (_eclipse_time < 10f)
			{
				return;
			}

			if (_isEnterTop3)
			{
				_isExitTop3 = true;
			}
		}
		
		//持续漂移
		public void runtimeDriftDis(float dis)
		{
			_runtimeDriftDis += dis;
		}
		
		private IEnumerator runtimeNosTime()
		{
			// The do-while waits 0.1 s before each add, so even a flag cleared at once adds 0.1 s
			// once. The other three timers follow the same pattern.
			do
			{
				yield return new WaitForSeconds(0.1f);
				_runtimeNosTime += 0.1f;
			}while(_isNos);
		}
		
		private IEnumerator runtimeDirTime()
		{
			do
			{
				yield return new WaitForSeconds(0.1f);
				_runtimeDirTime += 0.1f;
			}while(_isDir);
		}
		
		private IEnumerator runtimeAccTime()
		{
			do
			{
				yield return new WaitForSeconds(0.1f);
				_runtimeAccTime += 0.1f;
			}while(_isAcc);
		}
		
		private IEnumerator runtimeFlyTime()
		{
			do
			{
				yield return new WaitForSeconds(0.1f);
				_runtimeFlyTime += 0.1f;
			}while(_isFly);
		}
		
		private void sendMsg2UI()
		{
			StageConstant.CompetitionType competitionType = Singleton<BusinessManager>.Instance._raceBiz._competitionType;
			// Item, license and ghost races show no stars; textbook races are also skipped below.
			if(competitionType == StageConstant.CompetitionType.ITEM || competitionType == StageConstant.CompetitionType.LICENSE || competitionType == StageConstant.CompetitionType.GHOST)
				return;
			
			if(_ctrl._view != null)
			{
				// Star state is computed from these statistics and the stage id, with a flag
				// saying whether the race has ended.
				if(Singleton<BusinessManager>.Instance._raceBiz._competitionType !=StageConstant.CompetitionType.TEXTBOOK) 
					_ctrl._view.updateStar(Singleton<BusinessManager>.Instance._stageBiz.
					                       getCurStarArrRuntime(this, _ctrl._raceData._stageId, _ctrl._isGameEnd != 0));
			}
		}	
	}	
}
