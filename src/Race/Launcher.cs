/*
 * Starts and keeps alive the game's frame loop. Awake sets up the ghost design data, the view
 * manager and the main loop, starts the life cycle, asks for the main scene and registers the
 * handler for notification 501. Every Unity frame callback then forwards to MainLoop and the other
 * manager singletons. receiveMsg takes platform messages in the form type, semicolon, JSON and
 * passes pay results to the SDK bridge.
 */
using Newtonsoft.Json;
using Race;
using SimpleFramework.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Race
{
/// <summary>
/// 入口
/// </summary>
public class Launcher : MonoBehaviour
{
    

    /// <summary>
    /// 初始化游戏管理器
    /// </summary>
    public void Awake()
    {
        GhostDataForDesgin.init();
        InitManager();
        // Keeping this object across scene loads keeps its Update driving the singletons after the
        // main scene loads.
        DontDestroyOnLoad(gameObject);  //防止销毁自己
        Singleton<LifeCycleManager>.Instance.launcheGame();
        initScene();
        NotificationCenter.getInstance().regNotify(501, addGroundGlassFilter);
        NotificationCenter.getInstance().regNotify(RegNotify.Resume, resume);
    }

    public void InitManager() {
        Singleton<ViewManager>.Instance.onStart();
        // MainLoop receives this MonoBehaviour as its host.
        Singleton<MainLoop>.Instance.init(this);
    }

    public void initScene() {

        MonoSingleton<SceneManager>.Instance.LoadScene(SceneType.MAINSCENE, false);
    }


    public void Update()
    {
        Singleton<MainLoop>.Instance.gameUpdate();
        Singleton<NetworkManager>.Instance.update();
        Singleton<CarImagePool>.Instance.update();
        Singleton<EventCenter>.Instance.update(Time.deltaTime);
        Singleton<GuideManager>.Instance.update();
        // 监听返回键, 仅做测试
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, Escape is raised by the back button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Singleton<PlatformManager>.Instance._sdkBridge.quitApp();
            }
        }
        Test();
    }

    public void FixedUpdate()
    {
        Singleton<MainLoop>.Instance.gameFixedUpdate();
        
    }

    public void LateUpdate()
    {
        Singleton<MainLoop>.Instance.gameLateUpdate();
    }    

    public void OnDestroy()
    {

    }

    public bool addGroundGlassFilter(int d, object o)
    {

        // Camera.allCameras lists only enabled cameras. Cameras that already have a filter are
        // skipped, so repeated 501 notifications add no second copy. Each new filter starts
        // disabled.
        for (int i = 0; i < Camera.allCameras.Length; i++)
        {
            var cam = Camera.allCameras[i];
            if (cam.gameObject.GetComponent<GroundGlassFilter>() == null)
            {
                GroundGlassFilter ggf = cam.gameObject.AddComponent<GroundGlassFilter>();
                ggf.setEnable(false);
            }

        }

        return false;
    }

    /// <summary>
    /// Each scene sends this on entry: game time runs again after a race paused it.
    /// </summary>
    public bool resume(int d, object o)
    {
        Time.timeScale = 1;
        return false;
    }

    public void receiveMsg(string msg) {
        // The first field names the message type, and the second must hold the JSON payload for
        // the handled types.
        string[] array= XDParseUtil.parseStringArray(msg, ';');
        DtType type = GenericityUtil.convertType<DtType>(array[0]);

        switch (type) {
            case DtType.PAY_CALLBACK:
                PayCallbackDto dto=JsonConvert.DeserializeObject<PayCallbackDto>(array[1]);                
                Singleton<PlatformManager>.Instance._sdkBridge.payCallback(dto);
                break;
            case DtType.QUIT_APP_CALLBACK:
                //应该能够什么都不做!                
                QuitAppCallbackDto dto1= JsonConvert.DeserializeObject<QuitAppCallbackDto>(array[1]);
                break;
        }
    }

    public void Test() {
    }
    

}
}
