/*
 * Drives the reward drop-down under the resource bar, which holds the achievement, sign-in and
 * activity buttons and their red-dot tips. start must run after ResourceBarView sets
 * _resourceBarView, because it finds its nodes under that view's object. The settings button calls
 * isDropDownShow to open and close the list with a fade. ResourceBarView calls isShow each frame,
 * which closes the list when a click lands outside both list nodes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Race;

public class RewardDropDown
{

    public Race.ResourceBarView _resourceBarView;

    /// <summary>
    /// Desired open state; hideView reads it when the delayed call runs, not when the fade starts.
    /// </summary>
    private bool _isDropDownShow;

    private Transform _dropDownList;
    private Transform _dropDownList1;
    private Button _achievementBtn;
    private Button _signInBtn;
    private Button _activityBtn;

    //提示
    private Image _signInReceiveTip;
    private Image _activeTip;
    private Image _achievementReceiveTip;

    private GameObject curObj;

    public RewardDropDown()
    {
        
    }
    public void start()
    {
        _isDropDownShow = false;
        _dropDownList = _resourceBarView._viewObj.Find("ResourceBarView/RewardDropDown");
        _dropDownList1 = _resourceBarView._viewObj.Find("ResourceBarView/RewardDropDown1");

        _achievementBtn = _dropDownList.Find("Achieve").GetComponent<Button>();
        _achievementReceiveTip = _achievementBtn.transform.Find("Tip").GetComponent<Image>();
        UIHelper.addListener(_achievementBtn, achievementBtnOnCkick);

        _signInBtn = _dropDownList.Find("Sign").GetComponent<Button>();
        UIHelper.addListener(_signInBtn, onClickSignInBtn);

        _activityBtn = _dropDownList.Find("Activity").GetComponent<Button>();
        _signInReceiveTip = _signInBtn.transform.Find("Tip").GetComponent<Image>();
        _activeTip = _activityBtn.transform.Find("Tip").GetComponent<Image>();
        UIHelper.addListener(_activityBtn, onClickActivityBtn);

        // Starts fully transparent, with zero duration.
        TweenUtil.fade(_dropDownList.gameObject, 0f, 0f);

        
    }
    /// <summary>
    /// The achievement tip is updated only once that function is unlocked; before that it keeps
    /// whatever state it had.
    /// </summary>
    public void refreshTip()
    {
        bool isCompleteYaesoVal = Singleton<BusinessManager>.Instance._signInBiz.isCanSignInToady();
        _signInReceiveTip.gameObject.SetActive(isCompleteYaesoVal);

        _activeTip.gameObject.SetActive(Singleton<EntityManager>.Instance._ladderEntity.getIsHasChange());

        if (Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.ACHIEVEMENT))
        {
            isCompleteYaesoVal = Singleton<BusinessManager>.Instance._achievementBiz.checkIsFinishAchievement();
            _achievementReceiveTip.gameObject.SetActive(isCompleteYaesoVal);
        }
    }
    /// <summary>
    /// Opening activates the list before the instant fade-in. Closing fades out over 0.2 s and
    /// deactivates afterwards. Tips refresh on both paths.
    /// </summary>
    public void isDropDownShow()
    {
        _isDropDownShow = !_isDropDownShow;
        if (_isDropDownShow)
        {
            _dropDownList.gameObject.SetActive(_isDropDownShow);
            fadeIn();
        } else
        {
            fadeOut();
        }
        refreshTip();
    }
    private void fadeIn()
    {
        TweenUtil.fade(_dropDownList.gameObject, 1f, 0f);
    }
    private void fadeOut()
    {
        TweenUtil.fade(_dropDownList.gameObject, 0f, 0.2f);
        // If the list is reopened within the 0.2 s, _isDropDownShow is true again and hideView
        // leaves it active.
        XTool.DelayCall(0.2f, hideView);
    }


    private void hideView()
    {
        _dropDownList.gameObject.SetActive(_isDropDownShow);
    }

    /// <summary>
    /// Returns at once while closed. A left press is raycast from the UI camera up to 100 units
    /// against the UI layer. Hitting either list node keeps it open, and any other hit or no hit
    /// closes it. The raycast needs colliders on those nodes.
    /// </summary>
    public void isShow()   //排除点击区域
    {
        if (!_isDropDownShow)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            int layer = LayerMask.GetMask("UI");
            Ray ray = Singleton<ViewManager>.Instance._UI2DCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray.origin, ray.direction, out hit, 100, layer))
            {
                curObj = hit.collider.gameObject;
                if (curObj.GetInstanceID() == _dropDownList.gameObject.GetInstanceID() || curObj.GetInstanceID() == _dropDownList1.gameObject.GetInstanceID())
                {

                }
                else
                {
                    if (curObj.GetInstanceID() != _dropDownList.gameObject.GetInstanceID() || curObj.GetInstanceID() != _dropDownList1.gameObject.GetInstanceID())
                    {
                        _isDropDownShow = !_isDropDownShow;
                        fadeOut();
                    }

                }

            } else
            {
                _isDropDownShow = !_isDropDownShow;
                fadeOut();
            }

        }
    }

    ///------------ onClickBtn

    public void achievementBtnOnCkick()
    {
        // Locked achievements show common text entry 54 instead of opening the view.
        if (Singleton<BusinessManager>.Instance._guideBiz.isUnlockFunction(Function.ACHIEVEMENT))
        {
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE, 30011));
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LOTTERY, 10208));
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.ACHIEVEMENT);
        }
        else
        {
            Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[54]);
        }
    }
    private void onClickSignInBtn()
    {
        // Sends the same two events as the achievement button before opening sign-in.
        Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE, 30011));
        Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LOTTERY, 10208));
        Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.SIGNIN);
    }

    private void onClickActivityBtn()
    {
        // The activity button only asks the ladder protocol controller to settle rewards; no view
        // is opened here.
        Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.rewardSettle();
    }

    

   
}
