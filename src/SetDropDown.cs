/*
 * Runs the resource bar's settings drop-down, which has sound, About and Service entries. start
 * needs _resourceBarView set first. It finds the list, hooks the three buttons, shows the sound
 * icon that matches the saved setting, and makes the list transparent at once. isDropDownShow
 * toggles the list with staggered item fades. While the list is open, isShow closes it on any
 * mouse press that does not hit the list's own collider. The About and Service buttons open their
 * views with btnId 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Share.BaseDao.Data;
using Share.BaseDao.Dao;
using Race;

public class SetDropDown
{
    private bool _isDropDownShow;
    private Transform _dropDownList;
    private Transform _setSound;
    private Transform _setAbout;
    private Transform _setService;
    private Button _soundBtn;
    private Button _aboutBtn;
    private Button _serviceBtn;
    private Image _soundOn;
    private Image _soundOff;
    private bool _isSoundOpen;
    public ResourceBarView _resourceBarView;

    private float _time;
    private float _time0;
    private int _indexNum;
    private byte _btnId;
    private GameObject curObj;
    public SetDropDown()
        : base()
    {
    }

    public void start()
    {
        _isDropDownShow = false;
        _dropDownList = _resourceBarView._viewObj.Find("ResourceBarView/SetDropDown");
        _soundBtn = _dropDownList.Find("Sound/SoundBtn").GetComponent<Button>();
        UIHelper.addListener(_soundBtn, refreshSoundState);
        _aboutBtn = _dropDownList.Find("About/AboutBtn").GetComponent<Button>();
        UIHelper.addListener(_aboutBtn, onClickSetAboutBtn);
        _serviceBtn = _dropDownList.Find("Service/ServiceBtn").GetComponent<Button>();
        UIHelper.addListener(_serviceBtn, onClickSetServiceBtn);
        _soundOn = _dropDownList.Find("Sound/On").GetComponent<Image>();
        _soundOff = _dropDownList.Find("Sound/Off").GetComponent<Image>();
        _setAbout = _dropDownList.Find("About");
        _setService = _dropDownList.Find("Service");
        _setSound = _dropDownList.Find("Sound");
        // Both icons start hidden, and initSoundState then turns exactly one of them on.
        _soundOn.gameObject.SetActive(false);
        _soundOff.gameObject.SetActive(false);
        _time = Time.deltaTime;
        _time0 = _time;
        _indexNum = 0;
        initSoundState();
        TweenUtil.fade(_dropDownList.gameObject, 0f, 0f);
    }
    /// <summary>
    /// Opening activates the list before fading in, so the fades run on a visible object. Closing
    /// only starts the fades and deactivates the list later.
    /// </summary>
    public void isDropDownShow()
    {
        _isDropDownShow = !_isDropDownShow;
        if (_isDropDownShow)
        {
            _dropDownList.gameObject.SetActive(_isDropDownShow);
            fadeIn();
        }
        else
        {
            fadeOut();
        }
    }
    private void fadeIn()
    {
        // Sound, About and Service fade in that order, at delays of 0, 0.04 and 0.08 s over 0.2 s.
        // fadeOut reverses the order.
        TweenUtil.fade(this._setSound.gameObject, 1.0f, 0.2f, 0f);
        TweenUtil.fade(this._setAbout.gameObject, 1.0f, 0.2f, 0.04f);
        TweenUtil.fade(this._setService.gameObject, 1.0f, 0.2f, 0.08f);
    }
    private void fadeOut()
    {
        TweenUtil.fade(this._setSound.gameObject, 0f, 0.2f, 0.08f);
        TweenUtil.fade(this._setAbout.gameObject, 0f, 0.2f, 0.04f);
        TweenUtil.fade(this._setService.gameObject, 0f, 0.2f, 0.0f);
        // Deactivation waits the 0.2 s the fades take.
        XTool.DelayCall(0.2f, hideView);
        
    }
    private void hideView()
    {
        // Uses the current flag rather than false, so a list reopened during the delay stays
        // active.
        this._dropDownList.gameObject.SetActive(_isDropDownShow);
    
    }
    public void isShow()
    {
        if (!_isDropDownShow)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Casts a ray from the 2D UI camera through the mouse, up to 100 units, against the UI
            // layer only. A hit on anything but the list object itself, or no hit at all, flips
            // the flag and fades the list out.
            int mask = LayerMask.GetMask(new string[] { "UI" });
            Ray ray = Singleton<ViewManager>.Instance._UI2DCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray.origin, ray.direction, out hit, 100f,mask))
            {
                curObj = hit.collider.gameObject;
                if (curObj.GetInstanceID() != _dropDownList.gameObject.GetInstanceID())
                {
                    _isDropDownShow = !_isDropDownShow;
                    fadeOut();
                }
                
            }
            else
            {
                _isDropDownShow = !_isDropDownShow;
                fadeOut();
            }
        }
    }

    private void initSoundState()
    {
        _isSoundOpen = Singleton<EntityManager>.Instance._userEntity._isOpenSound;
        if (_isSoundOpen)
        {
            _soundOn.gameObject.SetActive(true);
            _soundOff.gameObject.SetActive(false);
        }
        else
        {
            _soundOff.gameObject.SetActive(true);
            _soundOn.gameObject.SetActive(false);
        }
        
    }
    private void refreshSoundState()
    {
        // The new state is saved through the user business layer before the audio changes. Turning
        // sound on plays the button click and then the city background music. Turning it off stops
        // all audio.
        _isSoundOpen = !_isSoundOpen;
        Singleton<BusinessManager>.Instance._userBiz.openSound(_isSoundOpen);
        
        if (_isSoundOpen)
        {
            AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
            _soundOn.gameObject.SetActive(true);
            _soundOff.gameObject.SetActive(false);
            AudioManager.Instance.playBG(AudioConstant.CITYBG);
        }

        else
        {
            _soundOff.gameObject.SetActive(true);
            _soundOn.gameObject.SetActive(false);
            AudioManager.Instance.stopAll();
        
        }
    }

    private void onClickSetAboutBtn()
    {
        Bundle bundle = new Bundle();
        // ServiceView fills its text only when btnId is 1, so About passes 0 and Service passes 1.
        _btnId = 0;
        bundle.PutByte("btnId", _btnId);
        Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.ABOUT, bundle);
    }

    private void onClickSetServiceBtn()
    {
        Bundle bundle = new Bundle();
        _btnId = 1;
        bundle.PutByte("btnId", _btnId);
        Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.SERVICE, bundle);
    }
}
