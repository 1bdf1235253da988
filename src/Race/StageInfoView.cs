/*
 * Fills the selected-stage panel of a LevelView and handles its Go button. refreshStageData writes
 * the _recommendPR value and three condition texts. refreshStageView caches the progress entry and
 * grays or ungrays the Go button and stars. isGameStart reads that cached entry, so
 * refreshStageView must run before the button is pressed; starting a race posts race data and
 * loads the race scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class StageInfoView
    {
        private LevelView _levelView;
        private StageData _stageData;
        private StageInfoEntity _stageInfoEntity;
        private int _listId;
        private byte _stageId;
        private Text _condition;
        private Text _achieve;
        private Text _surTime;
        private Text _PrNum;
        private Image _star;

        private Button _goBtn;

        /// <summary>
        /// Must run once before either refresh, since both write to the controls found here.
        /// </summary>
        public void init(LevelView levelView)
        {
            _levelView = levelView;

            _condition = _levelView._viewObj.Find("Bg/CurChooseViewInfo/About/Condition/Num").GetComponent<Text>();
            _achieve = _levelView._viewObj.Find("Bg/CurChooseViewInfo/About/Achieve/Num").GetComponent<Text>();
            _surTime = _levelView._viewObj.Find("Bg/CurChooseViewInfo/About/SurTime/Num").GetComponent<Text>();
            _PrNum = _levelView._viewObj.Find("Bg/Recommend/Num").GetComponent<Text>();

            _goBtn = _levelView._viewObj.Find("Bg/GoBtn").GetComponent<Button>();

            UIHelper.addListener(_goBtn, isGameStart);
        }
        /// <summary>
        /// 刷新关卡信息 数据
        /// </summary>
        /// <param name="listId"></param>
        public void refreshStageData(int listId)
        {
            _listId = listId;
            _stageData = DaoManager.Instance._stageDao._stageList[listId];
            _stageId = _stageData._stageID;

            _PrNum.text = _stageData._recommendPR.ToString();
            // The condition array must hold at least three entries, shown in the Condition,
            // Achieve and SurTime fields in that order.
            _condition.text= _stageData._conditionDesArr[0];
            _achieve.text = _stageData._conditionDesArr[1];
             _surTime.text=  _stageData._conditionDesArr[2];
        }
        /// <summary>
        /// 刷新按钮 信息
        /// </summary>
        /// <param name="listId"></param>
        public void refreshStageView(int listId)
        {
            _listId = listId;
            _stageData = DaoManager.Instance._stageDao._stageList[listId];
            _stageId = _stageData._stageID;
            // Progress entries are indexed by stage ID minus one.
            _stageInfoEntity = EntityManager.Instance._stageEntity._stageInfoList[_stageId - 1];


            //刷新界面
            if (_stageInfoEntity._isUnlock)
            {
                // Clearing the material removes any gray effect left by a previously shown locked
                // stage.
                _goBtn.image.material = null;

            }
            else
            {
                //灰色
                ShaderManager.Instance.openGrayEffect(_goBtn.transform, false);
            }

            for (int i = 0; i < _stageInfoEntity._gainStarMap.Count; i++)
            {
                // Star i maps to child Star0, Star1 and so on; gained stars clear their material
                // and the others are grayed.
                _star = _levelView._viewObj.Find("Bg/CurChooseViewInfo/About/Star" + Convert.ToString(i)).GetComponent<Image>();
                if (_stageInfoEntity._gainStarMap[Convert.ToByte(i)])
                {
                    _star.material = null;

                }
                else
                {
                    //灰色
                    ShaderManager.Instance.openGrayEffect(_star.transform, false);

                }
            }
        }
        /// <summary>
        /// 是否可以开启比赛
        /// </summary>
        private void isGameStart()
        {
            // A locked stage shows common tip 13 instead of starting.
            if (_stageInfoEntity._isUnlock)
            {
                AudioManager.Instance.stop(AudioConstant.CITYBG);
                AudioManager.Instance.play(AudioManager.SOUND_CAR_START);
                startGameBtnOnClick();

            }
            else
            {
                CommonViewManager.Instance.showTip(DaoManager.Instance._commonDao._commonDic[13], false);
            }

        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void startGameBtnOnClick()
        {
            // Builds race data for the stage and posts it as message 11, posts the race business
            // test data as message 405, then loads the race scene.
            RaceDataPVE dataRace = BusinessManager.Instance._raceBiz.initRace(_stageId);
            NotificationCenter.getInstance().postMessage(11, dataRace);
            NotificationCenter.getInstance().postMessage(405, BusinessManager.Instance._raceBiz.testData);
            SceneManager.GetInstance().LoadScene(SceneType.RACESCENE, false);
            Debug.Log("开始游戏");
        }
    }
}
