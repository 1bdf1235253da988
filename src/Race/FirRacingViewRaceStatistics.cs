/*
 * Fills the stage's pass-condition panel and updates it while the race runs; each row holds a
 * description, a current/target figure and a star. init looks up the stage by _view._stageId, and
 * initTransform binds each condition row to its UI children and writes the starting text.
 * updateStar is then fed an array of StarCondition results. It toggles each star and rewrites a
 * row's figure only when its value changed. The current (left) and target (right) parts are
 * formatted and cached separately, so an update only reformats the left part.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using System;

namespace Race
{
    public class FirRacingViewRaceStatistics : IFirRacingItem
    {

        #region 参数

        FirRacingViewBase _view;
        StageData _stageData;
        StringBuilder str = new StringBuilder();

        /// <summary>
        /// Set at construction; init indexes it with the 1-based stage id.
        /// </summary>
        List<StageData> _stageDataList = Singleton<DaoManager>.Instance._stageDao._stageList;
        Text[] _statistics = new Text[3];
        Text[] _currentNum = new Text[3];

        private string[] _statisticsLeftValue = new string[3];
        private string[] _statisticsRightValue = new string[3];
        

        private Image[] _star = new Image[3];
        /// <summary>
        /// The last value shown for each row, which updateStar uses to skip unchanged rows.
        /// </summary>
        private float[] _valueCache = new float[3];
        #endregion

        // @Override
        public void init(FirRacingViewBase baseview)
        {
            _view = baseview;

            // Stage ids are 1-based here, so stage 5 reads list index 4.
            _stageData = _stageDataList[_view._stageId - 1];

            initTransform();
        }

        void initTransform()
        {
            // The three-slot arrays limit this to three conditions. _conditionDesArr2 needs an
            // entry for each condition, and the children Statistics0..2 and StarBg0..2 must exist
            // under StatisticsInfo.
            for (int n = 0; n < _stageData._passCondition.Count; n++)
            {

                _statistics[n] = _view._statisticsInfo.Find("StatisticsInfo/Statistics" + Convert.ToString(n) + "/Content").GetComponent<Text>();
                _currentNum[n] = _view._statisticsInfo.Find("StatisticsInfo/Statistics" + Convert.ToString(n) + "/CurrentNum").GetComponent<Text>();

                //当前需求描述
                _statistics[n].text = _stageData._conditionDesArr2[n];


                StageConstant.ConditionType type = _stageData._passCondition[n]._type;
                _star[n] = _view._statisticsInfo.Find("StatisticsInfo/StarBg" + Convert.ToString(n) + "/Star").GetComponent<Image>();
                _star[n].gameObject.SetActive(initStarState(type));

                float value = _stageData._passCondition[n]._value;

                // The current value starts at 0, except for single-lap-time goals, which start at
                // the stage's recorded minimum lap time. That value only seeds the cache, because
                // the left text for SINGLE_CYCLE_TIME is always empty.
                float cacheAnyNeedValue = 0;
                if (type == StageConstant.ConditionType.SINGLE_CYCLE_TIME)
                {
                    cacheAnyNeedValue = Singleton<BusinessManager>.Instance._stageBiz.getSingleCycleMinTime(_stageData._stageID);
                }

                _statisticsLeftValue[n] = getFormatValueOfLeft(type, cacheAnyNeedValue);

                _valueCache[n] = cacheAnyNeedValue;

                _statisticsRightValue[n] = getFormatValueOfRight(type, value);

                // Example: DRIFT_METER with a target of 500 starts as "0" + "/500m" = "0/500m",
                // while MAX_SPEED with a target of 200 shows just "200km/h".
                _currentNum[n].text = _statisticsLeftValue[n] + _statisticsRightValue[n];
            }
        }

        public void updateStar(StarCondition[] arr)
        {
            // arr must hold at least as many entries as the stage has conditions, in the same
            // order.
            for (int n = 0; n < _stageData._passCondition.Count; n++)
            {
                if (arr[n]._isOk)
                {
                    _star[n].gameObject.SetActive(true);
                    
                }
                else
                {
                    _star[n].gameObject.SetActive(false);
                }


                // The type comes from arr, not from the stage data, so arr[n] must describe the
                // same condition as row n. Checking the cached value first avoids rebuilding
                // strings on every call.
                if (_valueCache[n]!=arr[n]._value)
                {
                    _valueCache[n] = arr[n]._value;
                    _statisticsLeftValue[n] =getFormatValueOfLeft(arr[n]._type, arr[n]._value);
         
                    _currentNum[n].text = _statisticsLeftValue[n] + _statisticsRightValue[n];

                }
            }
        }

        /// <summary>
        /// Only the two collision condition types start with the star shown. UNKNOWN, USE_CAR_STAR
        /// and any unlisted type return false.
        /// </summary>
        bool initStarState(StageConstant.ConditionType type)
        {
            bool isAddStar = false;
            switch (type)
            {
                    
                case StageConstant.ConditionType.UNKNOWN :

                    break;
                case StageConstant.ConditionType.COLLISION_TIMES:
                case StageConstant.ConditionType.COLLISION_WALL :
                    isAddStar = true;
                    break;
                case StageConstant.ConditionType.DRIFT_METER:
                case StageConstant.ConditionType.RANK:
                case StageConstant.ConditionType.NOS_TIME:
                case StageConstant.ConditionType.CD_OVERTAKE:
                case StageConstant.ConditionType.LIMIT_TIME:
                case StageConstant.ConditionType.LEAD_DISTANCE_PASS:
                case StageConstant.ConditionType.MAX_SPEED:
                case StageConstant.ConditionType.IN3_NOT_OUT3:
                case StageConstant.ConditionType.ACC_TIME:
                case StageConstant.ConditionType.FLY_TIMES:
                case StageConstant.ConditionType.FLY_TIME:
                    isAddStar = false;
                    break;
                case StageConstant.ConditionType.USE_CAR_STAR :

                    break;
            }
            return isAddStar;
        }

            /// <summary>
            /// Builds the target text for each condition type: a "/"-prefixed count, metres or
            /// seconds, a speed with no prefix, or a DateTimeUtil time string. RANK,
            /// LEAD_DISTANCE_PASS, USE_CAR_STAR, IN3_NOT_OUT3 and unlisted types give an empty
            /// string.
            /// </summary>
            string getFormatValueOfRight(StageConstant.ConditionType type,float value)
        {
            string valueResult = string.Empty;
           
            switch (type)
            {
                case StageConstant.ConditionType.RANK:
                case StageConstant.ConditionType.LEAD_DISTANCE_PASS:
                case StageConstant.ConditionType.USE_CAR_STAR :
                case StageConstant.ConditionType.IN3_NOT_OUT3:
                    break;
                case StageConstant.ConditionType.COLLISION_TIMES:
                case StageConstant.ConditionType.CD_OVERTAKE:
                case StageConstant.ConditionType.COLLISION_WALL :
                case StageConstant.ConditionType.FLY_TIMES :
                    valueResult =  "/" + value;
                    break;
                case StageConstant.ConditionType.DRIFT_METER :
                    valueResult = "/" + value + "m";
                    break;
                case StageConstant.ConditionType.NOS_TIME:
                case StageConstant.ConditionType.ACC_TIME:
                case StageConstant.ConditionType.FLY_TIME :
                    valueResult = "/" + value + "s";
                    break;
                case StageConstant.ConditionType.MAX_SPEED :
                    valueResult =value + "km/h";
                    break;
                case StageConstant.ConditionType.SINGLE_CYCLE_TIME:
                    // Both time cases format through the shared StringBuilder str.
                    valueResult = DateTimeUtil.getSecondToFormatTime(value,str);
                    break;
                case StageConstant.ConditionType.LIMIT_TIME :
                    valueResult = DateTimeUtil.getSecondToFormatTime(value, str);
                    break;

            }
            return valueResult;
        }

        /// <summary>
        /// Builds the current-value text. Counts and metres are rounded to whole numbers and
        /// seconds to one decimal. Math.Round rounds midpoints to even, so 2.5 shows "2" and 3.46
        /// seconds shows "3.5".
        /// </summary>
        string getFormatValueOfLeft(StageConstant.ConditionType type, float value)
        {
            string valueResult = string.Empty;
            switch (type)
            {
                case StageConstant.ConditionType.RANK:
                case StageConstant.ConditionType.USE_CAR_STAR:
                case StageConstant.ConditionType.MAX_SPEED:
                case StageConstant.ConditionType.LIMIT_TIME:
                case StageConstant.ConditionType.LEAD_DISTANCE_PASS:
                case StageConstant.ConditionType.IN3_NOT_OUT3:
                case StageConstant.ConditionType.SINGLE_CYCLE_TIME:
                    valueResult = string.Empty;
                    break;
                case StageConstant.ConditionType.COLLISION_TIMES:
                case StageConstant.ConditionType.DRIFT_METER:
                case StageConstant.ConditionType.CD_OVERTAKE:
                case StageConstant.ConditionType.COLLISION_WALL:
                case StageConstant.ConditionType.FLY_TIMES:
                    valueResult =System.Math.Round(value)+"";
                    break;
                case StageConstant.ConditionType.NOS_TIME:
                case StageConstant.ConditionType.ACC_TIME:
                case StageConstant.ConditionType.FLY_TIME:
                    valueResult = System.Math.Round(value,1) + "";
                    break;
            }
            return valueResult;
        }


        public void updata(float at)
        {
        }

        // @Override
        public void destroyObj()
        {

        }
        // @Override
        public void destroyEvent()
        {

        }
        // @Override
        public void update(float dt)
        {
        }
 
    }
}
