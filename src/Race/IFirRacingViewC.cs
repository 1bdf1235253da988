/*
 * Declares the contract of the racing screen. Its getters let racing code poll state held by the
 * screen, such as pause, acceleration, direction and item use. Its setters push race values into
 * the screen, such as time, circle counts, speed, rank, scores and car lists. The init, startGame,
 * destroy and onDestroy members mark the screen's lifecycle.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Race
{
    //接口化赛车界面视图
    public interface IFirRacingViewC
    {
        void FixedUpdate();
        void Update();

        /// <summary>
        /// The screen holds these flags and ids. Only _randomAnimSwitch, itemMap, _isExitGame,
        /// _specialItemCountDown and specialItemId have setters, and specialItemId can only be set.
        /// </summary>
        bool _isPause { get; }

        bool _randomAnimSwitch { get; set; }

        int useItemId { get; }

        Dictionary<int, int> itemMap { get; set; }

        bool isUseSpecialItem { get; }

        int specialItemId { set; }

        int _carDir { get; }


        bool _isDirt { get; }

        bool _isExitGame { get; set; }

        int _specialItemCountDown { get; set; }

        bool isAcc();

        void setTime(float time);

        void setCircle(int circle);

        void setTotalCircle(int circle);

        void setSpeed(float speed);

        void setRank(int rank);

        void setTotal(int total);

        void setMapInfor(string miniMapName, Transform player, List<Transform> other);
        //停止赛车
        void setGameEnd(bool isEnd);

        void init(StageConstant.CompetitionType type);

        void setStageId(byte stageId);
        //倒计时
        void setRemainTime(float time);
        void setScores(float scores);
        void setNOSBar(float num);

        bool resetDir();

        void setCarList(List<Transform> carTransforms, List<CarInfo> carInfos);

        void setCarBaseList(List<CarBase> cars);

        void setRankNameList(List<CarInfo> nameList);
        //这个界面需要销毁了，为了重进重布局
        void destroy();

        void OnUpdate();
        void startGame();
        void initTransform(Transform transform);

        void init3DTransform(Transform transform);

        void setDefaultDelegate();

        void onInitFinish();

        /// <summary>
        /// Receives view events together with the object that sent them.
        /// </summary>
        void onReceiveEvent(object sender, ViewEvent viewEvent);

        void onDestroy();

        void updateStar(StarCondition[] arr);

        void setDistance(float distance);

        void setFastestap(float time);

        void setIsCollision(bool isCollision);

        void setSceneLoader(SceneLoader loder);
    }
}
