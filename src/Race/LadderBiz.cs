/*
 * Runs the ranked ladder for races. It reads tables from DaoManager and changes the player's
 * ladder state in EntityManager. A finished race goes through getScore, which computes an
 * ELO-style rating change from the score gap, the result and the player's band K factor. The
 * change then goes through protect, which sets a floor, and updateScore, which adds it to the
 * integral and recomputes the grade. Records and best times are saved with addRecord and addFast,
 * and getGold and getRefit work out and grant rewards scaled by the band the integral falls in.
 * Band lookups scan _smallMap, whose bands carry _min/_max ranges; a negative _max, or one below
 * _min, marks the open-ended top band. delStrongBack chains the same steps for an abandoned race,
 * scored as a last-place, unfinished result against every NPC.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Race
{
    public class LadderBiz
    {
        /// <summary>
        /// Multiplier on the score gap before the ELO table lookup; getScore overwrites it from
        /// config on every call, so a value set from outside does not last.
        /// </summary>
        public float k1 = 1f;
        public float k2 = 20f;

        public LadderBiz()
        {
        }

        /// <summary>
        /// Builds a name from one random entry of each list, picked with Random.Range, whose
        /// integer upper bound is exclusive. It returns an empty string if the dao or either list
        /// is missing or empty.
        /// </summary>
        public string getRandomName()
        {
            string name = string.Empty;
            UserDao dao = Singleton<DaoManager>.Instance._userDao;
            if (dao == null) return name;

            if (dao._firstName == null || dao._firstName.Count == 0) return name;
            if (dao._secondtName == null || dao._secondtName.Count == 0) return name;
            int index = UnityEngine.Random.Range(0, dao._firstName.Count);
            name += dao._firstName[index];

            index = UnityEngine.Random.Range(0, dao._secondtName.Count);
            name += dao._secondtName[index];

            return name;
        }

        /// <summary>
        /// Stops at the first listed word found as a substring, logs it and returns true; an empty
        /// word list returns false.
        /// </summary>
        public bool isHadBadWorld(string name)
        {
            bool ret = false;
            for(int i = 0; i < Singleton<DaoManager>.Instance._commonDao._badWordMap.Count; i++)
            {
                ret = name.Contains(Singleton<DaoManager>.Instance._commonDao._badWordMap[i]);
                if(ret)
                {
                    D.c("含有脏字:" + Singleton<DaoManager>.Instance._commonDao._badWordMap[i]);
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 添加赛事信息
        /// </summary>
        /// <param name="record"></param>
        /// <param name="id"></param>
        public void getRaceInfo(ref LadderRecord record, int id)
        {
            // getLadderData returns null for an unknown id, so the id must exist in _ladderData or
            // this line throws.
            LadderRaceData data = getLadderData(id);
            record._trackName = data._name;
        }

        /// <summary>
        /// 添加天梯比赛记录
        /// </summary>
        /// <param name="record"></param>
        public bool addRecord(LadderRecord record)
        {
            bool ret = false;

            // Returns false without saving when there is no ladder entity; otherwise the method
            // always returns true.
            if (Singleton<EntityManager>.Instance._ladderEntity == null) return ret;
            // The newest record goes to index 0, so isWinningStreak reads the first num entries as
            // the most recent races.
            Singleton<EntityManager>.Instance._ladderEntity._recount.Insert(0, record);

            // Only a first place counts toward the win counters and triggers saving the streak
            // statistics.
            if (record._rank == 1)
            {
                Singleton<EntityManager>.Instance._statisticsEntity._threeCount += 1;
                // The item award fires only at the moment the counter equals exactly 3; wins that
                // push it past 3 add nothing here.
                if (Singleton<EntityManager>.Instance._statisticsEntity._threeCount == 3)
                {
                    Singleton<EntityManager>.Instance._statisticsEntity._itemThreeWin++;
                }

                Singleton<EntityManager>.Instance._statisticsEntity._fiveCount += 1;
                // Same rule as above with 5: one award when the counter reaches exactly 5.
                if (Singleton<EntityManager>.Instance._statisticsEntity._fiveCount == 5)
                {
                    Singleton<EntityManager>.Instance._statisticsEntity._itemFiveWin++;
                }

                Singleton<DaoManager>.Instance._statisticsDao.saveWinStreak();
                Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ItemThreeWin);
                Singleton<DaoManager>.Instance._statisticsDao.SaveData(AchievementConstant.TaskType.KEY_ItemFiveWin);
            }

            ret = true;
            Singleton<DaoManager>.Instance._ladderDao.saveData();
            return ret;
        }

        /// <summary>
        /// 添加快速记录
        /// </summary>
        /// <param name="stageId"></param>
        /// <param name="time"></param>
        public void addFast(int stageId, float time)
        {
            // Keeps the lowest positive time per stage; a stored value of zero or less counts as
            // no time, so any positive time replaces it.
            if (Singleton<EntityManager>.Instance._ladderEntity._fastRecord.ContainsKey(stageId))
            {
                // Example: stored 40 and new 42.5 leaves 40; stored -1 and new 42.5 saves 42.5; a
                // new time of zero or less never replaces an entry.
                if (time > 0 && (Singleton<EntityManager>.Instance._ladderEntity._fastRecord[stageId] <= 0 || time < Singleton<EntityManager>.Instance._ladderEntity._fastRecord[stageId]))
                {
                    Singleton<EntityManager>.Instance._ladderEntity._fastRecord[stageId] = time;
                    Singleton<DaoManager>.Instance._ladderDao.saveData();
                }
            }
            else
            {
                // A stage seen for the first time is stored whatever the time, including -1 from
                // delStrongBack, so the first positive time later replaces it.
                Singleton<EntityManager>.Instance._ladderEntity._fastRecord.Add(stageId, time);
                Singleton<DaoManager>.Instance._ladderDao.saveData();
            }
        }

        /// <summary>
        /// 计算比赛所获得的段位积分
        /// </summary>
        /// <param name="playerScore"></param>
        /// <param name="playerRank"></param>
        /// <param name="otherScore"></param>
        /// <param name="otherRank"></param>
        /// <returns></returns>
        public int getScore(float playerScore, int playerRank, float otherScore, int otherRank, bool playeriIsFinish, bool otherIsFinish)
        {
            float score = 0.0f;

            // Comma-separated config: entry 0 is k1, and entries 2 and 3 are reduction fractions
            // used only when the player did not finish. In that case at least four entries must be
            // present.
            string[] paramStr = Singleton<DaoManager>.Instance._commonDao._commonDic[9].Split(',');
            k1 = Convert.ToSingle(paramStr[0], CultureInfo.InvariantCulture);

            // Gap between the player's and the opponent's scores, scaled by k1; its sign decides
            // whether getELO returns a win or a lose value.
            float elo = (playerScore - otherScore) * k1;
            int rank;
            // Actual outcome: 1 when the player placed ahead or tied (equal or lower rank number),
            // 0 when behind.
            if(playerRank > otherRank)
            {
                rank = 0;
            }
            else
            {
                rank = 1;
            }
            // Rating change = (actual − expected) × K. Example: if the table gives 0.64 for a gap
            // of 100 and K is 20, a win gives (1−0.64)×20 = 7.2 and a loss gives −12.8.
            score = (rank - getELO(elo)) * getLadderK(playerScore);
            if(!playeriIsFinish)
            {
                // When the opponent finished and the player did not, both gains and losses are
                // scaled by (1 − entry 2).
                if(otherIsFinish)
                {
                    score *= 1 - Convert.ToSingle(paramStr[2], CultureInfo.InvariantCulture);
                }
                else
                {
                    // When neither finished, only a gain is reduced by (1 − entry 3); a loss stays
                    // as it is.
                    score = score > 0 ? score * (1 - Convert.ToSingle(paramStr[3], CultureInfo.InvariantCulture)) : score;
                }
            }
            // Mathf.RoundToInt rounds a .5 value to the even integer, so 7.2 gives 7 and −12.8
            // gives −13.
            return UnityEngine.Mathf.RoundToInt(score);
        }

        /// <summary>
        /// 更新得分
        /// </summary>
        /// <param name="score"></param>
        public void updateScore(int score)
        {
            // Adds the change directly; callers that want the floor must pass the value through
            // protect first.
            Singleton<EntityManager>.Instance._ladderEntity._integral += score;

            // Sets the persistent flag once the integral goes strictly above commonDic[53].
            // Nothing here clears it, so a later drop below the threshold keeps it set.
            if(!PlayerPrefsHelper.GetBool("IS_HAS_ENABLE_SEPCIAL") && 
                    Convert.ToInt32(Singleton<DaoManager>.Instance._commonDao._commonDic[53]) < Singleton<EntityManager>.Instance._ladderEntity._integral)
            {
                PlayerPrefsHelper.SaveBool("IS_HAS_ENABLE_SEPCIAL", true);
            }

            // The grade is recomputed after every change, so it always matches the new integral.
            Singleton<EntityManager>.Instance._ladderEntity._grade = getGrade(Singleton<EntityManager>.Instance._ladderEntity._integral);
        }

        /// <summary>
        /// 获取段位
        /// </summary>
        /// <param name="score"></param>
        public int getGrade(int score)
        {
            // Returns the index of the first band whose range holds the score, or the open-ended
            // band (max below min) once score ≥ min. It returns 0 when nothing matches, for
            // example for a score below every band. Keys must run 0..Count−1, or dic[i] throws.
            int ret = 0;
            Dictionary<int, SmallGradeData> dic = Singleton<DaoManager>.Instance._ladderDao._smallMap;
            for (int i = 0; i < dic.Count; i++)
            {
                if ((score <= dic[i]._max && score >= dic[i]._min) ||
                    (dic[i]._max < dic[i]._min && score >= dic[i]._min)) // 最后一个小段位的描述
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取当前积分小段位
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        private SmallGradeData getSmall(int score)
        {
            // Unlike getGrade, this marks the open-ended band by a negative _max and returns null
            // when no band matches.
            SmallGradeData data = null;
            Dictionary<int, SmallGradeData> dic = Singleton<DaoManager>.Instance._ladderDao._smallMap;
            for (int i = 0; i < dic.Count; i++)
            {
                if (score <= dic[i]._max && score >= dic[i]._min)
                {
                    data = dic[i];
                    break;
                }
                else if (dic[i]._max < 0 && score >= dic[i]._min)
                {
                    data = dic[i];
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// 获取金币加成系数
        /// </summary>
        /// <returns></returns>
        private float getGoldCoefficient(int score)
        {
            SmallGradeData data = getSmall(score);
            // With no matching band the gold multiplier is 1, leaving the reward unscaled.
            return data == null? 1:data._goldCoefficient;
        }

        /// <summary>
        /// 获取改装件加成系数
        /// </summary>
        /// <returns></returns>
        private float getRefitCoefficient(int score)
        {
            SmallGradeData data = getSmall(score);
            // Same fallback as the gold coefficient: a multiplier of 1 when no band matches.
            return data == null? 1:data._refitCoefficient;
        }

        /// <summary>
        /// 获取天梯描述
        /// </summary>
        /// <returns></returns>
        public string getGradeDes(int grade)
        {
            // grade must be an existing _smallMap key; any other value throws
            // KeyNotFoundException.
            return Singleton<DaoManager>.Instance._ladderDao._smallMap[grade]._des;
        }

        /// <summary>
        /// 获取天梯描述
        /// </summary>
        /// <returns></returns>
        public string getGradeDesByInternal(int grade)
        {
            // The parameter is matched against band ranges as an integral value. The loop does not
            // break, so the last matching band wins, and the result is empty when none matches.
            string ret = string.Empty;
            for(int i = 0; i < Singleton<DaoManager>.Instance._ladderDao._smallMap.Count; i++)
            {
                if (Singleton<DaoManager>.Instance._ladderDao._smallMap[i]._min <= grade)
                {
                    if(grade <= Singleton<DaoManager>.Instance._ladderDao._smallMap[i]._max || Singleton<DaoManager>.Instance._ladderDao._smallMap[i]._max < 0)
                    {
                        ret = Singleton<DaoManager>.Instance._ladderDao._smallMap[i]._des;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取小段位数据
        /// </summary>
        /// <returns></returns>
        public SmallGradeData getSmallMap(int grade)
        {
            // Same scan as getGradeDesByInternal but returns the band itself; null when nothing
            // matches, and the last match wins.
            SmallGradeData data = null;
            for (int i = 0; i < Singleton<DaoManager>.Instance._ladderDao._smallMap.Count; i++)
            {
                if (Singleton<DaoManager>.Instance._ladderDao._smallMap[i]._min <= grade)
                {
                    if (grade <= Singleton<DaoManager>.Instance._ladderDao._smallMap[i]._max || Singleton<DaoManager>.Instance._ladderDao._smallMap[i]._max < 0)
                    {
                        data = Singleton<DaoManager>.Instance._ladderDao._smallMap[i];
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// ELO计算
        /// </summary>
        /// <returns></returns>
        private float getELO(float f)
        {
            // Looks up |f| in the ELO ranges; a positive f takes the win value, and zero or
            // negative takes the lose value. Later matching rows override earlier ones, and no
            // match returns 0, which makes the expected outcome 0.
            float ret = 0;

            List<ELOData> list = Singleton<DaoManager>.Instance._ladderDao._ELODataMap;
            float delta = Mathf.Abs(f);
            for(int i = 0; i < list.Count; i++)
            {
                if(delta >= list[i].min && delta <= list[i].max)
                {
                    ret = (f > 0) ? list[i].win : list[i].lose;
                }
            }

            return ret;
        }

        /// <summary>
        /// K comes from the first band, in dictionary enumeration order, whose range holds |f|. No
        /// match returns 0, which turns every getScore result into 0.
        /// </summary>
        private float getLadderK(float f)
        {
            float ret = 0;

            Dictionary<int, SmallGradeData> map = Singleton<DaoManager>.Instance._ladderDao._smallMap;
            float delta = Mathf.Abs(f);
            foreach(KeyValuePair<int, SmallGradeData> pair in map)
            {
                if(delta >= pair.Value._min && 
                    (delta <= pair.Value._max || pair.Value._max < 0))
                {
                    ret = pair.Value._k;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 是否连胜
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public bool isWinningStreak(int num)
        {
            // True only when the latest num records are all first places; fewer records than num
            // gives false. A num of zero or less gives true because the loop never runs.
            bool ret = false;
            List<LadderRecord> list = Singleton<EntityManager>.Instance._ladderEntity._recount;
            if(list.Count < num)
            {
                return ret;
            }

            ret = true;
            for (int i = 0; i < num; i++)
            {
                if (list[i]._rank != 1)
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 计算金币
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="isFinish">是否在上一次比赛完成</param>
        /// <returns></returns>
        public int[] getGold(int rank, bool isFinish, int integral)
        {
            // commonDic[5] holds two base amounts: entry 0 for a finished race, entry 1 otherwise.
            int[] ret = new int[2];
            string[] paramStr = Singleton<DaoManager>.Instance._commonDao._commonDic[5].Split(',');
            float[] param = new float[2];
            param[0] = Convert.ToSingle(paramStr[0]);
            param[1] = Convert.ToSingle(paramStr[1]);

            float s = isFinish ? param[0] : param[1];
            // Scales linearly with place: rank 1 gives the full amount and rank 6 gives one sixth.
            // Example: coefficient 1.2, base 100, rank 1 → 120; rank 6 → 20.
            ret[0] = Convert.ToInt32(Mathf.RoundToInt(getGoldCoefficient(integral) * (7 - rank)/6 * s));
            // Bonus from the player's gold ratio above 1; Convert.ToInt32 on a float rounds to
            // nearest, with ties to even. Base and bonus are granted together in one addGold call.
            ret[1] = Convert.ToInt32(ret[0] * (Singleton<BusinessManager>.Instance._userBiz.getGlodAddRatio() - 1));
            Singleton<BusinessManager>.Instance._userBiz.addGold(ret[1] + ret[0]);

            return ret;
        }

        /// <summary>
        /// 获取改装件
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="isFinish"></param>
        /// <param name="integral"></param>
        public int getRefit(int rank, bool isFinish, int integral)
        {
            int ret = 0;
            // commonDic[6] holds the finished and unfinished base amounts, used with the same
            // place scaling as gold but with no ratio bonus.
            string[] paramStr = Singleton<DaoManager>.Instance._commonDao._commonDic[6].Split(',');
            float[] param = new float[2];
            param[0] = Convert.ToSingle(paramStr[0]);
            param[1] = Convert.ToSingle(paramStr[1]);

            float s = isFinish ? param[0] : param[1];
            ret = Mathf.RoundToInt(getRefitCoefficient(integral) * (7 - rank)/6 * s);
            Singleton<BusinessManager>.Instance._userBiz.addModMoney(ret);

            return ret;
        }

        /// <summary>
        /// 获取天梯数据表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public LadderRaceData getLadderData(int id)
        {
            // Linear search by _id that returns the first match, or null.
            LadderRaceData data = null;
            for (int i = 0; i < Singleton<DaoManager>.Instance._ladderDao._ladderData.Count; i++)
            {
                if (Singleton<DaoManager>.Instance._ladderDao._ladderData[i]._id == id)
                {
                    data = Singleton<DaoManager>.Instance._ladderDao._ladderData[i];
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// 获取星星数量
        /// </summary>
        /// <param name="intenal"></param>
        /// <returns></returns>
        public int getStar(int intenal)
        {
            // Returns the 1-based position of the sub-band holding the value within the first rule
            // group that contains it. For example, with bands 0–59, 60–119 and 120–179, the value
            // 75 gives 2. A single-band group reached with the value ≥ its _max gives 0, and no
            // match gives −1.
            int ret = -1;
            foreach(LadderRuleData data in Singleton<DaoManager>.Instance._ladderDao._ladderRuleMap)
            {
                int index = 0;
                for(int j = 0;j < data._smallMap.Count;j ++)
                {
                    index++;
                    if (data._smallMap[j]._min <= intenal && intenal <= data._smallMap[j]._max)
                    {
                        ret = index;
                        break;
                    }
                    else if (data._smallMap.Count == 1 && intenal >= data._smallMap[j]._max)
                    {
                        ret = 0;
                        break;
                    }
                }
                if(ret != -1)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="intenal"></param>
        /// <returns></returns>
        public LadderRuleData getLevelData(int intenal)
        {
            // Returns the first rule group with a sub-band holding the value; for a single-band
            // group it only needs value ≥ _min. Returns null if nothing matches.
            LadderRuleData ret = null;
            foreach (LadderRuleData data in Singleton<DaoManager>.Instance._ladderDao._ladderRuleMap)
            {
                for (int j = 0; j < data._smallMap.Count; j++)
                {
                    if (data._smallMap[j]._min <= intenal && intenal <= data._smallMap[j]._max)
                    {
                        ret = data;
                        break;
                    }
                    else if (data._smallMap.Count == 1 && intenal >= data._smallMap[j]._min)
                    {
                        ret = data;
                        break;
                    }
                }
                if (ret != null)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 是否完成所有新手引导
        /// </summary>
        /// <returns></returns>
        public bool isFinishAllGuide()
        {
            // True only when all three guide collections are empty.
            bool ret = true;
            if (Singleton<EntityManager>.Instance._guideEnity._unFinishMap.Count > 0)
            {
                ret = false;
            }
            else if (Singleton<EntityManager>.Instance._guideEnity._waitMap.Count > 0)
            {
                ret = false;
            }
            else if (Singleton<EntityManager>.Instance._guideEnity._waitingArchive.Count > 0)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 获取道具数量
        /// </summary>
        /// <param name="ladderScore"></param>
        /// <returns></returns>
        public int getItemNum(int ladderScore)
        {
            int ret = 1;
            // Two items when the integral is strictly above commonDic[52], otherwise one.
            int retIntergal = Convert.ToInt32(Singleton<DaoManager>.Instance._commonDao._commonDic[52]);
            if(retIntergal < ladderScore)
            {
                ret = 2;
            }
            return ret;
        }

        /// <summary>
        /// 获取道具
        /// </summary>
        /// <returns></returns>
        public int getItemNum()
        {
            return getItemNum(Singleton<EntityManager>.Instance._ladderEntity._integral);
        }

        /// <summary>
        /// 是否拥有爱心道具
        /// </summary>
        /// <returns></returns>
        public bool isHasSpecialItem()
        {
            bool ret = false;
            // Uses the same threshold as the flag in updateScore, but is checked live, so it turns
            // false again if the integral falls back.
            int retIntergal = Convert.ToInt32(Singleton<DaoManager>.Instance._commonDao._commonDic[53]);
            if(retIntergal < Singleton<EntityManager>.Instance._ladderEntity._integral)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public List<SmallGradeData> getData(int start, int end)
        {
            // Collects the bands crossed moving from start to end. Going up takes bands whose _min
            // lies strictly between them; for example, from 50 to 130 with minimums 0, 60 and 120,
            // it takes the 60 and 120 bands. Equal values take the downward branch. The list is
            // ordered by SmallGradeData's own comparison.
            bool delta = (end - start) > 0 ? true : false;
            List<SmallGradeData> data = new List<SmallGradeData>();
            foreach(KeyValuePair<int, SmallGradeData> pair in Singleton<DaoManager>.Instance._ladderDao._smallMap)
            {
                if (delta)
                {
                    if (start < pair.Value._min)
                    {
                        if (end > pair.Value._min || (pair.Value._max < 0 && end > pair.Value._min))
                        {
                            data.Add(pair.Value);
                        }
                    }
                }
                else
                {
                    // Going down takes bands with _min ≤ start and _max > end; an open-ended band
                    // (negative _max) is taken only when end is below its _max.
                    if(end < pair.Value._max && start >= pair.Value._min)
                    {
                        data.Add(pair.Value);
                    }
                }
            }
            data.Sort();
            return data;
        }

        /// <summary>
        /// 通过数据获取当前分配的第几颗星
        /// </summary>
        /// <param name="smallGradeData"></param>
        /// <returns></returns>
        public int getNum(SmallGradeData smallGradeData)
        {
            // Matches the band by _min across the rule groups and returns its 1-based position in
            // its group, or 0 for the open-ended band. If no band matches, ret holds the size of
            // the last group scanned, and an empty rule list gives 0.
            int ret = 0;
            bool isFound = false;
            List<LadderRuleData> list = Singleton<DaoManager>.Instance._ladderDao._ladderRuleMap;
            for(int i = 0; i < list.Count; i++)
            {
                ret = 0;
                for (int j = 0; j < list[i]._smallMap.Count; j++)
                {
                    ret++;
                    if(list[i]._smallMap[j]._min == smallGradeData._min)
                    {
                        if(smallGradeData._max < 0)
                        {
                            ret = 0;
                        }
                        isFound = true;
                        break;
                    }
                }

                if(isFound)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 段位保护
        /// </summary>
        /// <param name="ret"></param>
        /// <returns></returns>
        public int protect(int ret)
        {
            // 段位预期为180, 现在段位没到180， 并且计算返回的天梯积分小于零
            if (Singleton<EntityManager>.Instance._ladderEntity._integral + ret < 180 && ret < 0)
            {
                // Example: an integral of 190 with −25 is clamped to −10, landing on 180. An
                // integral of 150 with −5 becomes 0. Positive changes pass through unchanged.
                if (Singleton<EntityManager>.Instance._ladderEntity._integral > 180)
                {
                    ret = 180 - Singleton<EntityManager>.Instance._ladderEntity._integral;
                }
                else
                {
                    ret = 0;
                }
            }
            return ret;
        }

        /// <summary>
        /// 扣积分
        /// </summary>
        public void delStrongBack()
        {
            // Returns at once when no race is stored. Because _curData is cleared below, a second
            // call does nothing.
            if (Singleton<EntityManager>.Instance._ladderEntity._curData == null) return;

            List<CarInfo> data = Singleton<EntityManager>.Instance._ladderEntity._curData._NPCList;
            int i = 0;
            int ret = 0;
            for (i = 0; i < data.Count; i++)
            {
                // Scores the player as an unfinished sixth place against each NPC as a finished
                // first, so each term takes the rank-0 branch scaled by (1 − entry 2). The terms
                // are summed.
                ret += getScore(Singleton<EntityManager>.Instance._ladderEntity._integral, 6, data[i]._integral, 1, false, true);
            }
            ret = Singleton<BusinessManager>.Instance._ladderBiz.protect(ret);
            Singleton<BusinessManager>.Instance._ladderBiz.updateScore(ret);
            LadderRecord record = new LadderRecord();
            Singleton<BusinessManager>.Instance._ladderBiz.getRaceInfo(ref record, Singleton<EntityManager>.Instance._ladderEntity._curData._stageId);
            record._rank = 6;
            record._getGrade = ret;
            record._carId = Singleton<EntityManager>.Instance._ladderEntity._curData._playerInfo._carID;
            // A time of −1 marks no finish; addFast stores it only for a stage with no entry yet
            // and otherwise ignores it.
            record._time = -1;
            record._date = DateTimeUtil.getTodayByString();
            record._date = Singleton<EntityManager>.Instance._ladderEntity._curData._raceTime;
            Singleton<BusinessManager>.Instance._ladderBiz.addRecord(record);
            Singleton<BusinessManager>.Instance._ladderBiz.addFast(Singleton<EntityManager>.Instance._ladderEntity._curData._stageId, record._time);
            // The race is cleared before saving so the stored state no longer holds a pending
            // race; the protocol controller is notified only after the local save.
            Singleton<EntityManager>.Instance._ladderEntity._curData = null;
            Singleton<EntityManager>.Instance._ladderEntity.save();
            Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.rankSettle();
        }
    }
}
