/*
 * Holds shared text IDs and loads three startup tables from binary records. constant_data pairs a
 * short ID with a string in _commonDic. tip_data fills _tipList with RandomTipData, and
 * bad_word_data fills _badWordMap with one word per record. Each load method creates a fresh
 * collection, so calling it again replaces the previous contents instead of appending. The short
 * constants below have the same type as the keys of _commonDic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    //公用资源
    public class CommonDao
    {
        //文本
        public const short LADDER_TEXT = 2;
        //证书提示
        public const short LICENSE_TIP = 3;
        //证书升阶不可挑战
        public const short LICENSE_CANNOT_CHALLENGE = 4;
        public const short LADDER_GOLD = 5;
        public const short LADDER_REFIT= 6;
        //证书升阶已挑战
        public const short LICENSE_CHALLENGED = 7;
        //证书角色升级
        public const short LICENSE_ROLE_LEVEL = 8;
        //天梯分数
        public const short LADDER_ELO = 9;
        //角色升阶
        public const short ROLE_UP_GRADE = 10;
        //角色屏幕上中文提示
        public const short ROLE_TIP = 11;
        public const short ROLE_GOLD_TIP = 12;
        //赛程解锁提示
        public const short STAGE_UNLOCK_TIP = 13;
        //活动解锁提示
        public const short ACTIVITY_UNLOCK = 14;
        //角色技能分部(指的1号位上下阵效果)
        public const short ROLE_1_SKILL_VALUE = 15;
        public const short ROLE_2_SKILL_VALUE = 16;
        public const short ROLE_3_SKILL_VALUE = 17;
        public const short ROLE_ALL_VALUE = 18;
        public const short ROLE_ALL_11_VALUE = 19;
        public const short ROLE_ALL_16_VALUE = 20;
        //周卡金
        public const short WEEK_CARD_GOLD_ADD = 21;
        //月卡金
        public const short MONTH_CARD_GOLD_ADD= 22;
        //签到今日已领取
        public const short SIGN_IN_TODAY_RECEIVED = 23;
        //天数已过
        public const short SIGN_IN_DAY_CANNOT_RECEIVE= 24;
        //商店周卡和月卡已领取
        public const short STORE_WEEK_CARD_OR_MONTH_CARD_RECEIVED= 25;
        public const short ROLE_ALL_UNLOCK_TIP = 26; //全员加成未解锁
        public const short ROLE_ALL_UNLOCK_LV11_TIP = 27; //全员加成11级解锁提示
        public const short ROLE_ALL_UNLOCK_LV16_TIP = 28; //全员加成16级解锁提示

        //主界面 信息下拉（关于）
        public const short MAIN_SET_DROP_DOWN_ABOUT = 29;
        //主界面 信息下拉（服务）
        public const short MAIN_SET_DROP_DOWN_SERVICE= 30;

        //证书购买赛车提示
        public const short LICENSE_SETTLE_BUYED_CAR = 31;
        //主界面 信息下拉（服务2）
        public const short MAIN_SET_DROP_DOWN_SERVICE2 = 32;

        //没有网络请重试
        public const short NOT_NETWORK = 33;

        //车库已满提示
        public const short CAR_LOTTERY_FULL = 34;
        //赛车服重建描述
        public const short GARAGE_DEBUG_DES = 35;

        public const short GARAGE_BUY_RANK = 36;
        public const short GARAGE_BUY_SINGIN = 37;

        public const short LADDER_CAR = 38;

        //倒计时
        public const short COUNT_DOWN = 39;

        public const short MOD_MONEY_NOT = 40;
        public const short ITEM_EXPLAIN = 41;
        public const short CEMERA_POSITION = 42;
        //按钮通用锁
        public const short DEBUG_LOCK = 43;

        //证书开启提示
        public const short LICENSE_UNLOCK_TIP = 44;

        //角色开启提示
        public const short ROLE_UNLOCK_TIP = 45;

        //零件开启提示
        public const short MOD_UNLOCK_TIP = 47;

        //天梯开启提示
        public const short LADDER_UNLOCK_TIP = 48;

        //NPC速递员台词
        public const short NPC_LOWER = 49;

        //主界面 信息下拉（服务 - Egame）
        public const short MAIN_SET_DROP_DOWN_SERVICE_EGAME = 50;

        //双倍奖励
        public const short DOUBLE_ITEM = 52;

        //特殊奖励
        public const short SPECIAL_ITEM = 53;
        public const short ACHIEVEMENT_LOCK = 54;
        
        //商店左边tip
        public const short UNLOCK_TIP_ITEM = 55;
        public const short UNLOCK_TIP_ESPECIAL_ITEM = 56;

        /// <summary>
        /// Relative path of the constant text table opened by loadCommonData; the other two loaders
        /// pass their paths inline.
        /// </summary>
        private const string COMMON_PATH = "System/constant_data.xd";
        /// <summary>
        /// Null until loadCommonData runs. Keys are the short read first in each record.
        /// </summary>
        public Dictionary<short, string> _commonDic { get; private set; }
        public List<RandomTipData> _tipList { get;private set; }
        public List<string> _badWordMap { get;private set; }

        /// <summary>
        /// Rebuilds _commonDic from scratch. Each record is a short followed by a string, read in
        /// that order, so both reads must stay paired for every record or all later records are
        /// misread.
        /// </summary>
        public void loadCommonData()
        {
            _commonDic = new Dictionary<short, string>();
            SReader reader = SReader.Create(COMMON_PATH);
            for (int i = 0; i < reader.RecordCount; i+=1)
            {
                short _type = reader.readShort();

                string _value = reader.readString();
                // Dictionary.Add throws ArgumentException if the table holds the same short twice,
                // which ends the load before the reader is closed.
                _commonDic.Add(_type,_value);
            }
            reader.Close();
        }

        public void loadRandomTipData()
        {
            _tipList = new List<RandomTipData>();
            SReader reader = SReader.Create("System/tip_data.xd");
            for (int i = 0; i < reader.RecordCount;i+=1)
            {
                RandomTipData _t = new RandomTipData();
                // ReflectionUtil.dezelizebile takes the reader by ref and returns the filled
                // object, and that returned object is what gets stored.
                _t = ReflectionUtil.dezelizebile<RandomTipData>(_t, ref reader);
                _tipList.Add(_t);
            }
            reader.Close();
        }

        public void loadBadEWordData()
        {
            _badWordMap = new List<string>();
            SReader reader = SReader.Create("System/bad_word_data.xd");
            for (int i = 0; i < reader.RecordCount;i+=1)
            {
                // The leading int of each record is read and discarded only to move past it to the
                // word string.
                reader.readInt();
                _badWordMap.Add(reader.readString());
            }
            reader.Close();
        }
    }
}
