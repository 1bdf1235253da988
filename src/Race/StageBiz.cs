/*
 * Evaluates races against stage rules, records progress and works out gold rewards, reading stage
 * configuration from the DaoManager singleton and player progress from the EntityManager
 * singleton. Stage ids are 1-based, so every list lookup by stage uses stageId-1. getCurStarArr is
 * the end-of-race path: it evaluates the stage's pass conditions, unlocks the next stage, merges
 * earned stars into the saved star map and then saves. getCurStarArrRuntime only reads, evaluating
 * conditions mid-race into a shared cached array. The gold methods combine per-stage parameter
 * arrays with the race statistics, and only gainTotalResultAwardGlod credits the user.
 */
using System;
namespace Race{
	public class StageBiz {
		/// <summary>
		/// Reused by getCurStarArrRuntime, so every call returns this same instance and the
		/// previous result is overwritten. A stage with more than three pass conditions would index
		/// past its end there.
		/// </summary>
		private StarCondition[] _starArr=new StarCondition[3];
		public StageBiz ()
		{
		}
		/// <summary>
		/// Returns null for GHOST and for any type without a case. The id is used directly as a
		/// list index, not matched against an id field, so an id beyond the list throws.
		/// </summary>
		public CompetitionData getCompetitionData(StageConstant.CompetitionType type,byte id){
			CompetitionData cd=null;
			switch(type){
			case StageConstant.CompetitionType.GHOST:
				break;
			case StageConstant.CompetitionType.CLASICAL:
				cd=Singleton<DaoManager>.Instance._stageDao._clasicalList[id];
				break;
			case StageConstant.CompetitionType.TIME:
				cd=Singleton<DaoManager>.Instance._stageDao._timeList[id];
				break;
			case StageConstant.CompetitionType.KNOCKOUT:
				cd=Singleton<DaoManager>.Instance._stageDao._knockoutList[id];
				break;
			case StageConstant.CompetitionType.PURSUIT:
				cd=Singleton<DaoManager>.Instance._stageDao._pursuitList[id];
				break;
			case StageConstant.CompetitionType.ITEM:
				cd=Singleton<DaoManager>.Instance._stageDao._itemList[id];
				break;
			case StageConstant.CompetitionType.LICENSE:
				cd=Singleton<DaoManager>.Instance._stageDao._licenseList[id];
				break;
			}
			return cd;
		}
		/// <summary>
		/// Conditions are checked in list order with isGameEnd true, giving one star flag for each
		/// of the first three. The stage's _isNew flag is cleared as a side effect.
		/// </summary>
		public bool[] getCurStarArr(RaceStatistics stat,byte stageId){
			bool[] starArr=new bool[3];
			int index=0;
			StageData stageData=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1];
			StageInfoEntity stageInfo=Singleton<EntityManager>.Instance._stageEntity._stageInfoList[stageId-1];
			stageInfo._isNew=false;
			foreach (StageCondition sc in stageData._passCondition) {
				bool isGainStar=isGainStarRuntime(stat,sc,true);
				// Conditions after the third are still evaluated, and can still unlock, but get no
				// star slot.
				if (index<starArr.Length) {
					starArr[index]=isGainStar;
				}
				if (sc._isPassCondition) {
					if (isGainStar) {
						// Because stageId is 1-based, index stageId in the 0-based list is the
						// next stage; the last stage has nothing to unlock.
						if (stageId<Singleton<DaoManager>.Instance._stageDao._stageList.Count) {
							StageInfoEntity stageInfo2=Singleton<EntityManager>.Instance._stageEntity._stageInfoList[stageId];
							// Unlocking happens only once, so replaying a stage does not raise the
							// next stage's _isNew flag again.
							if (!stageInfo2._isUnlock) {
								stageInfo2._isUnlock=true;
								stageInfo2._isNew=true;
								// The role grant is tied to the stage being unlocked having
								// _stageId 3, so it fires only on that stage's first unlock.
								if(stageInfo2._stageId==3){//解锁角色
									Singleton<BusinessManager>.Instance._roleBiz.gainRole(0);
								}
							}
						}		
					}else{
						// A failed pass condition stops the loop, so later conditions are never
						// evaluated and their star flags stay false.
						break;
					}
				}
				index++;
			}
			// Stars only accumulate: a saved true is never reset. For example, a run of
			// {true,false,true} over a saved {true,true,false} gives {true,true,true}.
			for (int i = 0; i < starArr.Length; i++) {
				//是新获取之前没有获取过的星星并且之前已经没有被获取
				if(i==0){
					// If the first star was not earned this run, the loop exits and nothing is
					// written to the saved map, even when later stars were earned.
					if(starArr[i]==false)
						break;
					if(stageInfo._gainStarMap[(byte)i]==false){
						stageInfo._gainStarMap[(byte)i]=starArr[i];
					}
				}else{
					if(stageInfo._gainStarMap[(byte)i]==false){
						stageInfo._gainStarMap[(byte)i]=starArr[i];
					}
				}
			}
			// Saving happens on every call, including when nothing in the star map changed.
			Singleton<DaoManager>.Instance._stageDao.saveData();
			return starArr;
		}
		/// <summary>
		/// Searches by the _stageId field instead of indexing, and returns null when no entry
		/// matches.
		/// </summary>
		public StageInfoEntity getStageInfo(int stageId){
			StageInfoEntity stageInfo=null;
			for (int i = 0; i < Singleton<EntityManager>.Instance._stageEntity._stageInfoList.Count; i++) {
				if(stageId==Singleton<EntityManager>.Instance._stageEntity._stageInfoList[i]._stageId){
					stageInfo=Singleton<EntityManager>.Instance._stageEntity._stageInfoList[i];
					break;
				}
			}
			return stageInfo;
		}
		/// <summary>
		/// Array.Clear nulls all three slots first, so a stage with fewer conditions leaves the
		/// trailing slots null. Each filled slot pairs the pass flag with the current raw statistic
		/// for display.
		/// </summary>
		public StarCondition[] getCurStarArrRuntime(RaceStatistics stat,byte stageId,bool isGameEnd){
			Array.Clear(_starArr, 0, _starArr.Length);
			StageData stageData=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1];
			StageInfoEntity stageInfo=Singleton<EntityManager>.Instance._stageEntity._stageInfoList[stageId-1];
			for (int i = 0; i < stageData._passCondition.Count; i++) {
				StageCondition sc=stageData._passCondition[i];
				bool isGainStar=isGainStarRuntime(stat,sc,isGameEnd);

				StarCondition star=new StarCondition();
				star._isOk=isGainStar;
				star._type=sc._type;
				float starValue=getStarValueRuntime(stat,sc);
				star._value=starValue;
				_starArr[i]=star;
			}
			return _starArr;
		}

		/// <summary>
		/// Uses the same comparisons as isGainStarRuntime but always evaluates RANK, LIMIT_TIME and
		/// LEAD_DISTANCE_PASS. Rank, collision and time limits pass when the statistic is at or
		/// below the value; the other numeric conditions pass when it is at or above. UNKNOWN is
		/// always false.
		/// </summary>
		public bool isGainStar(RaceStatistics stat,StageCondition sc){
			bool isOk=false;
			switch(sc._type){
			case StageConstant.ConditionType.UNKNOWN:
				break;
			case StageConstant.ConditionType.RANK:
				isOk=stat._finalRank<=sc._value;
				break;
			case StageConstant.ConditionType.DRIFT_METER:
					isOk=stat._runtimeDriftDis>=sc._value;
				break;
			case StageConstant.ConditionType.NOS_TIME:
				isOk=stat._runtimeNosTime>=sc._value;
				break;
			case StageConstant.ConditionType.CD_OVERTAKE:
				isOk=stat._beyondCount>=sc._value;
				break;
			case StageConstant.ConditionType.COLLISION_TIMES:
				isOk=stat._collisionTimes<=sc._value;
				break;
			case StageConstant.ConditionType.USE_CAR_STAR:
				isOk=false;
				// Passes when any listed value, cast to byte, equals the car quality; an empty
				// list never passes.
				for (int i = 0; i < sc._valueArr.Length; i++) {
					byte star=(byte)sc._valueArr[i];
					if(star==stat._carQuality){
						isOk=true;
						break;
					}
				}
				break;
			case StageConstant.ConditionType.MAX_SPEED:
				isOk=stat._maxSpeed>=sc._value;
				break;
			case StageConstant.ConditionType.LIMIT_TIME:
				float gameTime=0f;
				// In a TIME competition each collision adds _reduceTime to the elapsed time. For
				// example, 60 elapsed, 2 collisions and a _reduceTime of 3 give 66, which fails a
				// limit of 65.
				if(Singleton<BusinessManager>.Instance._raceBiz._competitionType==StageConstant.CompetitionType.TIME){
					gameTime=stat._eclipse_time+stat._collisionTimes*((Singleton<BusinessManager>.Instance._raceBiz._competitionData as TimeCompetitionData)._reduceTime);
				}else{
					gameTime=stat._eclipse_time;
				}

				isOk=gameTime <= sc._value;
				break;
			case StageConstant.ConditionType.LEAD_DISTANCE_PASS:
				isOk=stat._beyondSecond >= sc._value;
				break;
			case StageConstant.ConditionType.COLLISION_WALL:
				isOk=stat._collisionWallTimes<= sc._value;
				break;
			case StageConstant.ConditionType.IN3_NOT_OUT3:
				isOk=stat._is3inNot3out;
				break;
			case StageConstant.ConditionType.ACC_TIME:
				isOk=stat._runtimeAccTime >= sc._value;
				break;
			case StageConstant.ConditionType.FLY_TIMES:
				isOk=stat._flyTimes>= sc._value;
				break;
			case StageConstant.ConditionType.FLY_TIME:
				isOk=stat._runtimeFlyTime>= sc._value;
				break;
			case StageConstant.ConditionType.SINGLE_CYCLE_TIME:
				isOk=stat._singleCycleTime<= sc._value;
				break;
			}
			return isOk;
		}
		
		/// <summary>
		/// When isGameEnd is false, RANK, LIMIT_TIME and LEAD_DISTANCE_PASS are left false, because
		/// those results are only settled at race end. Every other condition is evaluated live.
		/// </summary>
		public bool isGainStarRuntime(RaceStatistics stat,StageCondition sc,bool isGameEnd){
			bool isOk=false;
			switch(sc._type){
			case StageConstant.ConditionType.UNKNOWN:
				break;
			case StageConstant.ConditionType.RANK:
				if(isGameEnd){
					//上次此处名次未在游戏奖杯前判定名次
					isOk=stat._finalRank<=sc._value;
				}
				break;
			case StageConstant.ConditionType.DRIFT_METER:
					isOk=stat._runtimeDriftDis>=sc._value;
				break;
			case StageConstant.ConditionType.NOS_TIME:
					isOk=stat._runtimeNosTime>=sc._value;
				break;
			case StageConstant.ConditionType.CD_OVERTAKE:
				isOk=stat._beyondCount>=sc._value;
				break;
			case StageConstant.ConditionType.COLLISION_TIMES:
				isOk=stat._collisionTimes<=sc._value;
				break;
			case StageConstant.ConditionType.USE_CAR_STAR:
				isOk=false;
				for (int i = 0; i < sc._valueArr.Length; i++) {
					byte star=(byte)sc._valueArr[i];
					if(star==stat._carQuality){
						isOk=true;
						break;
					}
				}
				break;
			case StageConstant.ConditionType.MAX_SPEED:
				isOk=stat._maxSpeed>=sc._value;
				break;
			case StageConstant.ConditionType.LIMIT_TIME:

				if(isGameEnd){
					float gameTime=0;
					if(Singleton<BusinessManager>.Instance._raceBiz._competitionType==StageConstant.CompetitionType.TIME){
						gameTime=stat._eclipse_time+stat._collisionTimes*((Singleton<BusinessManager>.Instance._raceBiz._competitionData as TimeCompetitionData)._reduceTime);
					}else{
						gameTime=stat._eclipse_time;
					}
					isOk=gameTime <= sc._value;
				}
				break;
			case StageConstant.ConditionType.LEAD_DISTANCE_PASS:
				if(isGameEnd){
					isOk=stat._beyondSecond >= sc._value;
				}
				break;
			case StageConstant.ConditionType.COLLISION_WALL:
				isOk=stat._collisionWallTimes<= sc._value;
				break;
			case StageConstant.ConditionType.IN3_NOT_OUT3:
				isOk=stat._is3inNot3out;
				break;
			case StageConstant.ConditionType.ACC_TIME:
				isOk=stat._runtimeAccTime >= sc._value;
				break;
			case StageConstant.ConditionType.FLY_TIMES:
				isOk=stat._flyTimes>= sc._value;
				break;
			case StageConstant.ConditionType.FLY_TIME:
				isOk=stat._runtimeFlyTime>= sc._value;
				break;
			case StageConstant.ConditionType.SINGLE_CYCLE_TIME:
				isOk=stat._singleCycleTime<= sc._value;
				break;
			}
			return isOk;
		}
		/// <summary>
		/// Returns the statistic each condition is compared against. LIMIT_TIME reports _totalTime
		/// rather than the collision-adjusted time used by the pass check. IN3_NOT_OUT3 becomes 1
		/// or 0.
		/// </summary>
		public float getStarValueRuntime(RaceStatistics stat,StageCondition sc){
			float starValue=0;
			switch(sc._type){
			case StageConstant.ConditionType.UNKNOWN:
				break;
			case StageConstant.ConditionType.RANK:
				starValue=stat._finalRank;
				break;
			case StageConstant.ConditionType.DRIFT_METER:
				starValue=stat._runtimeDriftDis;
				break;
			case StageConstant.ConditionType.NOS_TIME:
				starValue=stat._runtimeNosTime;
				break;
			case StageConstant.ConditionType.CD_OVERTAKE:
				starValue=stat._beyondCount;
				break;
			case StageConstant.ConditionType.COLLISION_TIMES:
				starValue=stat._collisionTimes;
				break;
			case StageConstant.ConditionType.USE_CAR_STAR:
				starValue=stat._carQuality;
				break;
			case StageConstant.ConditionType.MAX_SPEED:
				starValue=stat._maxSpeed;
				break;
			case StageConstant.ConditionType.LIMIT_TIME:
				starValue=stat._totalTime;
				break;
			case StageConstant.ConditionType.LEAD_DISTANCE_PASS:
				starValue=stat._beyondSecond;
				break;
			case StageConstant.ConditionType.COLLISION_WALL:
				starValue=stat._collisionWallTimes;
				break;
			case StageConstant.ConditionType.IN3_NOT_OUT3:
				starValue=Convert.ToInt32(stat._is3inNot3out);
				break;
			case StageConstant.ConditionType.ACC_TIME:
				starValue=stat._runtimeAccTime;
				break;
			case StageConstant.ConditionType.FLY_TIMES:
				starValue=stat._flyTimes;
				break;
			case StageConstant.ConditionType.FLY_TIME:
				starValue=stat._runtimeFlyTime;
				break;
			case StageConstant.ConditionType.SINGLE_CYCLE_TIME:
				starValue=stat._singleCycleTime;
				break;
			}
			return starValue;
		}
		/// <summary>
		/// Takes the first LIMIT_TIME condition's value, or 0 if the stage has none.
		/// </summary>
		public float getLimitTime(byte stageId){
			float limitTime=0;
			StageData stageData=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1];
			for (int i = 0; i < stageData._passCondition.Count; i++) {
				StageCondition sc=stageData._passCondition[i];
				if(sc._type==StageConstant.ConditionType.LIMIT_TIME){
					limitTime=sc._value;
					break;
				}
			}
			return limitTime;
		}
		/// <summary>
		/// Takes the first SINGLE_CYCLE_TIME condition's value, or 0 if the stage has none.
		/// </summary>
		public float getSingleCycleMinTime(byte stageId){
			float singleTime=0;
			StageData stageData=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1];
			for (int i = 0; i < stageData._passCondition.Count; i++) {
				StageCondition sc=stageData._passCondition[i];
				if(sc._type==StageConstant.ConditionType.SINGLE_CYCLE_TIME){
					singleTime=sc._value;
					break;
				}
			}
			return singleTime;
		}
		/// <summary>
		/// Counts the true entries; for example, {true,false,true} gives 2.
		/// </summary>
		public int getStarCount(bool[] starArr){
			int count=0;
			for (int i = 0; i < starArr.Length; i++) {
				if(starArr[i]){
					count++;
				}
			}
			return count;
		}
		/// <summary>
		/// 获取通关以及附加的金币
		/// </summary>
		/// <returns>The total result award glod.</returns>
		/// <param name="stageId">Stage identifier.</param>
		/// <param name="rank">Rank.</param>
		/// <param name="type">Type.</param>
		/// <param name="stat">Stat.</param>
		public int gainTotalResultAwardGlod(byte stageId,int rank,StageConstant.CompetitionType type,RaceStatistics stat){
			// Sums the placement reward, the statistics gold and the gold-ratio bonus, then
			// credits that sum to the user. The month-card, week-card and role bonuses are not
			// part of this sum.
			int gainGold=getResultAwardGold(stageId,rank,type);
			int gStatGlod=getTotalStatisticsGold(stageId,stat);
			int addGlod=getAddGold(stageId,rank,type);
			int total=gainGold+gStatGlod+addGlod;
			Singleton<BusinessManager>.Instance._userBiz.addGold(total);
			return total;
		}
		public int getAddGold(byte stageId,int rank,StageConstant.CompetitionType type){
			int gainGold=getResultAwardGold(stageId,rank,type);
			// Subtracting the base leaves only the extra amount. For example, a base of 100 with a
			// ratio of 1.5 gives 50. Convert.ToInt32 rounds to the nearest integer, with ties
			// going to the even one.
			gainGold=Convert.ToInt32(Singleton<BusinessManager>.Instance._userBiz.getGlodAddRatio()*gainGold-gainGold);
			return gainGold;
		}
		public int getMonthCardAddGold(byte stageId,int rank,StageConstant.CompetitionType type){
			int gainGold=getResultAwardGold(stageId,rank,type);
			// The ratio is parsed from common configuration entry 22 with the invariant culture,
			// so "." is the decimal separator whatever the device locale. The result is ratio
			// times the base and is only returned, not credited.
			float ratio=Convert.ToSingle(Singleton<DaoManager>.Instance._commonDao._commonDic[(short)22], System.Globalization.CultureInfo.InvariantCulture); 
			gainGold=Convert.ToInt32(ratio*gainGold);
			return gainGold;
		}
		public int getWeekCardAddGold(byte stageId,int rank,StageConstant.CompetitionType type){
			int gainGold=getResultAwardGold(stageId,rank,type);
			// Same as the month-card bonus, but reads common configuration entry 21.
			float ratio=Convert.ToSingle(Singleton<DaoManager>.Instance._commonDao._commonDic[(short)21], System.Globalization.CultureInfo.InvariantCulture); 
			gainGold=Convert.ToInt32(ratio*gainGold);
			return gainGold;
		}
		public int getRoleAddGold(byte stageId,int rank,StageConstant.CompetitionType type){
			int gainGold=getResultAwardGold(stageId,rank,type);
			float ratio=0;
			// The ratio stays 0, so the bonus is 0, unless role 0 is both the current role and
			// unlocked at level 11 or higher. It is then read from common configuration entry 15.
			if(Singleton<EntityManager>.Instance._roleEntity._curRoleId==0&&
			   Singleton<EntityManager>.Instance._roleEntity._roleMap[(byte)0]._isUnLock&&
			   Singleton<EntityManager>.Instance._roleEntity._roleMap[(byte)0]._roleLevel>=11){
				ratio=Convert.ToSingle(Singleton<DaoManager>.Instance._commonDao._commonDic[(short)15], System.Globalization.CultureInfo.InvariantCulture); 
			}
			gainGold=Convert.ToInt32(ratio*gainGold);
			return gainGold;
		}
		/// <summary>
		/// 根据赛场类型获取通关奖励
		/// </summary>
		/// <returns>The result award.</returns>
		/// <param name="stageId">Stage identifier.</param>
		/// <param name="type">Type.</param>
		public int getResultAwardGold(byte stageId,int rank,StageConstant.CompetitionType type){
			// Both parameters come from the stage's _passArawdParamsArr. The (int) casts truncate
			// toward zero.
			int gainGold=0;
			float param1=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1]._passArawdParamsArr[0];
			float param2=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1]._passArawdParamsArr[1];
			switch(type){
			case StageConstant.CompetitionType.CLASICAL:
			case StageConstant.CompetitionType.KNOCKOUT:
				// Linear in rank. For example, param1 = -10 and param2 = 60 give 40 gold for rank
				// 2.
				gainGold=(int)(rank*param1+param2);
				break;
			// ITEM, and every type without a case such as GHOST or LICENSE, yields 0.
			case StageConstant.CompetitionType.ITEM:
				break;
			case StageConstant.CompetitionType.TIME:
			case StageConstant.CompetitionType.PURSUIT:
				// Only first place gets param1; every other rank gets param2.
				if(rank==1){
					gainGold=(int)param1;
				}else{
					gainGold=(int)param2;
				}
				break;
			}
			return gainGold;
		}
		public int getTotalStatisticsGold(byte stageId,RaceStatistics stat){
			// Adds up gold for each statistic type listed for the stage; a repeated type is
			// counted each time it appears.
			StageConstant.ConditionType[] typeArr= Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1]._resultStatisticsArr;
			int totalStatGlod=0;
			for (int i = 0; i < typeArr.Length; i++) {
				StageConstant.ConditionType ct=typeArr[i];
				totalStatGlod+=getStatisticsGlod(stageId,stat,ct);
			}
			return totalStatGlod;
		}
		/// <summary>
		/// For the statistics that pay out, gold is param1 times the statistic, capped at param2,
		/// plus param3. For example, param1 2, param2 50, param3 10 and a drift of 80 give 2*50+10
		/// = 110. Types without a formula yield 0.
		/// </summary>
		public int getStatisticsGlod(byte stageId,RaceStatistics stat,StageConstant.ConditionType type){
			int glod=0;
			float param1=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1]._resultStatisticsParamsArr[0];
			float param2=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1]._resultStatisticsParamsArr[1];
			float param3=Singleton<DaoManager>.Instance._stageDao._stageList[stageId-1]._resultStatisticsParamsArr[2];
			switch(type){
			case StageConstant.ConditionType.RANK:
				break;
			case StageConstant.ConditionType.CD_OVERTAKE:
				break;
			case StageConstant.ConditionType.USE_CAR_STAR:
				break;
			case StageConstant.ConditionType.MAX_SPEED:
				break;
			case StageConstant.ConditionType.LIMIT_TIME:
				break;
			case StageConstant.ConditionType.LEAD_DISTANCE_PASS:
				break;
			case StageConstant.ConditionType.COLLISION_WALL:
				break;
			case StageConstant.ConditionType.IN3_NOT_OUT3:
				break;
			case StageConstant.ConditionType.ACC_TIME:
				break;	
			case StageConstant.ConditionType.FLY_TIME:
				if(stat._totalFlyTime<=param2){
					glod=(int)(param1*stat._totalFlyTime+param3);
				}else{
					glod=(int)(param1*param2+param3);
				}
				break;
			case StageConstant.ConditionType.FLY_TIMES:
				if(stat._flyTimes<=param2){
					glod=(int)(param1*stat._flyTimes+param3);
				}else{
					glod=(int)(param1*param2+param3);
				}
				break;
			case StageConstant.ConditionType.DRIFT_METER:
				if(stat._runtimeDriftDis<=param2){
					glod=(int)(param1*stat._runtimeDriftDis+param3);
				}else{
					glod=(int)(param1*param2+param3);
				}
				break;
			case StageConstant.ConditionType.NOS_TIME:
				if(stat._totalNosTime<=param2){
					glod=(int)(param1*stat._totalNosTime+param3);
				}else{
					glod=(int)(param1*param2+param3);
				}
				break;
			case StageConstant.ConditionType.COLLISION_TIMES:
				// Unlike the capped cases, exceeding param2 collisions drops the gold to zero
				// rather than capping it.
				if(stat._collisionTimes<= param2){
					glod=(int)(param1*stat._collisionTimes+param3);
				}else{
					glod=0;
				}
				break;			
			}
			return glod;
		}
		/// <summary>
		/// Returns the highest _stageId among unlocked stages, and 1 when none are unlocked.
		/// </summary>
		public byte getCurUnlockMaxStage(){
			byte maxStage=1;
			for (int i = 0; i < Singleton<EntityManager>.Instance._stageEntity._stageInfoList.Count; i++) {
				StageInfoEntity sie=Singleton<EntityManager>.Instance._stageEntity._stageInfoList[i];
				if(sie._isUnlock){
					if(sie._stageId > maxStage){
						maxStage = sie._stageId;
					}
				}
			}
			return maxStage;
		}
		/// <summary>
		/// Unlike getCompetitionData, this matches the _id field rather than indexing, and returns
		/// null when no entry matches.
		/// </summary>
		public CompetitionData getTextbookCompetitionDataById(byte id){
			CompetitionData cd=null;
			for (int i = 0; i < Singleton<DaoManager>.Instance._stageDao._textbookList.Count; i++) {
				if(Singleton<DaoManager>.Instance._stageDao._textbookList[i]._id==id){
					cd=Singleton<DaoManager>.Instance._stageDao._textbookList[i];
					break;
				}
			}
			return cd;
		}
	}
}
