/*
 * Sets up a fixed designer ghost race. init resets the static defaults for stage, car, speed,
 * start position and ghost path. It turns the guide on and the debug and free modes off, sets the
 * settle and camera-follow timings, then calls initData. initData copies the ghost fields into
 * GhostData4Des and posts message 50 with the path.
 */
using LitJson;
using Race;
using UnityEngine;

public static class GhostDataForDesgin
{
    static int stageId = 0;
    static bool _isGhost = false;
    static RaceData _raceData = new RaceData();
    static CarInfo car = new CarInfo();
    static short _carID = 0;

    /// <summary>
    /// These are public, but init overwrites them, so changes made before init are lost.
    /// </summary>
    public static float _speed = 40;
    public static float _initPos = 20;

    static string _path = string.Empty;

    public static void init()
    {
        _isGhost = false;
        stageId = 2;
        _speed = 40;
        _initPos = 20; // 初始位置20米
        _carID = 3;
        _path = "Ghost/rank1.xd";

        Race.GuideProcess.IS_HAS_GUIDE = true;

        // 关闭 调试模式
        Race.DebugConfig.s_isDebugMode = false;
        Race.DebugConfig.s_isFree = false;
        // 自由模式结算设置
        Race.RaceControllerBase.s_winDealySettle = 3;
        Race.RaceControllerBase.s_failDealySettle = 3.5f;
        Race.RaceControllerBase.s_camera_follow_time = 2.5f;
        Race.RaceControllerBase.s_camera_follow_delay = 0;

        initData();
    }

    public  static void initData()
    {
        // 传ghostdata数据
        GhostData4Des._isGhost = _isGhost;
        GhostData4Des.stageId = stageId;
        GhostData4Des._carID = _carID;
        GhostData4Des._path = _path;

        NotificationCenter.getInstance().postMessage(50, _path);
    }
}
