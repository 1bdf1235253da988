/*
 * Drives a race scene by swapping which method runs each frame. First prepare waits for race data,
 * then init steps the controller's loading, then the controller's own update and fixedUpdate take
 * over. prepare reads the race data from notification channel 11 and posts it back on the same
 * channel. It then picks the first view and builds either a ghost controller or a PVE controller
 * chosen by race type. init spaces loading steps at least 0.2 s apart and reports progress to the
 * loading view. OnDestroy clears both delegates and destroys the controller.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using Race;
using Socket;
using RENRELOR;
using UnityEngine.SceneManagement;

public class Just4Test : MonoBehaviour
{



    /// <summary>
    /// Seconds gathered since the last init step; set back to 0 after each stepInit call.
    /// </summary>
    float _emptyLoopTime = 0;
    /// <summary>
    /// Least gap in seconds between loading steps, and before loading is finished.
    /// </summary>
    float _maxEmptyLoopTime = 0.2f;
    RaceData m_race_data;
    RaceControllerBase controller;
    delegate void Function_Delegate(float dt);
    /// <summary>
    /// Holds the current phase: prepare, then init, then controller.update.
    /// </summary>
    Function_Delegate update_func;
    /// <summary>
    /// Stays null until loading finishes, so FixedUpdate does nothing before then.
    /// </summary>
    Function_Delegate fixed_update_func;

    // Use this for initialization
    void Start()
    {

       
        update_func = prepare;
    }

    // Update is called once per frame
    void Update()
    {
       
        update_func?.Invoke(Time.deltaTime);
    }

    protected void prepare(float dt)
    {
        if (controller == null)
        {
            // Without race data, prepare returns and runs again next frame; controller stays null
            // until data arrives.
            m_race_data = NotificationCenter.getInstance().recvMessage(11) as RaceData;
            if (m_race_data == null)
                return;
            // Only ITEM races open on the many-people rank view; every other type opens on the
            // main view.
            if (m_race_data._raceType == StageConstant.CompetitionType.ITEM)
                Singleton<ViewManager>.Instance._viewId = ViewConstant.ViewId.MANY_PEOPLE_RANK;
            else
                Singleton<ViewManager>.Instance._viewId = ViewConstant.ViewId.MAIN;
            NotificationCenter.getInstance().postMessage(11, m_race_data);
            if (GhostData4Des._isGhost) {
                controller = new RaceControllerGhost();
                (controller as RaceControllerGhost).setInitSpeed(GhostDataForDesgin._speed);
                (controller as RaceControllerGhost).setPos(GhostDataForDesgin._initPos);
            } else {
                (m_race_data as RaceDataPVE).updateHead();
                controller = createPVEController(m_race_data._raceType);
            }
            

            // prepare runs only until a controller exists; from here init runs instead.
            update_func = init;
        }


    }

    protected void init(float dt)
    {
        if (!controller.initFinish())
        {
            // With 60 fps frames, about 12 frames pass between steps.
            if (_emptyLoopTime >= _maxEmptyLoopTime)
            {
                int progress = controller.stepInit();
                ViewEvent e = new ViewEvent(ViewConstant.ViewId.LOADING, 10301);
                // The step result is scaled by 10, so a stepInit return of 7 reports 70.
                e._bundleData.PutFloat("loadingProgress", progress * 10);
                Singleton<EventCenter>.Instance.send(e);
                _emptyLoopTime = 0;
            }

        }
        else
        {
            // The timer is not reset after the last step, so finishing still waits out the 0.2 s
            // gap.
            if (_emptyLoopTime >= _maxEmptyLoopTime)
            {
                //准备完成
                controller.onLoadingFinish();
                // Once update_func is switched away from init, onLoadingFinish is called only
                // once.
                update_func = controller.update;
                fixed_update_func = controller.fixedUpdate;

            }
        }
    // Reads Time.deltaTime directly; it equals dt, because Update passes that same value.
    _emptyLoopTime += Time.deltaTime;
   

    }

    

    protected RaceControllerPVE createPVEController(StageConstant.CompetitionType type)
    {
        RaceControllerPVE ctrler = null;
        // ITEM and any unlisted type both get RaceControllerNormal.
        switch (type)
        {
            case StageConstant.CompetitionType.CLASICAL:
                ctrler = new RaceControllerNormalChase();
              Debug.Log("6人经典竞速赛");
                break;
            case StageConstant.CompetitionType.TIME:
                ctrler = new RaceControllerNormalTimeMatch();
               Debug.Log("计时赛（安全赛）");
                break;
            case StageConstant.CompetitionType.KNOCKOUT:
                ctrler = new RaceControllerElimination();               
               Debug.Log("6人淘汰赛");
                break;
            case StageConstant.CompetitionType.PURSUIT:
                ctrler = new RaceControllerPursuit();
                Debug.Log("1v1追逐赛");
                break;
            case StageConstant.CompetitionType.ITEM:
                ctrler = new RaceControllerNormal();
                Debug.Log("PVE道具赛");
                break;
            case StageConstant.CompetitionType.LICENSE:
                ctrler = new RaceControllerLiscense();
                Debug.Log("驾照幽灵赛");
                break;
            case StageConstant.CompetitionType.TEXTBOOK:
                ctrler = new RaceControllerTextBook();
                Debug.Log("教学关");
                break;
            default:
                ctrler = new RaceControllerNormal();
                Debug.Log("PVE道具赛");
                break;
        }
        

        return ctrler;
    }

  


    // Fixed补间调用
    void FixedUpdate()
    {


        fixed_update_func?.Invoke(Time.fixedDeltaTime);
    }

    void OnDestroy()
    {

        update_func = null;
        fixed_update_func = null;
        // The null check covers a scene closed before race data arrived.
        controller?.destroy();
        controller = null;

    }

}
