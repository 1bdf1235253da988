/*
 * Builds a garage tuning panel from a pooled prefab and lets the player adjust one of two per-car
 * offsets. The speed offset is set by dragging a dial needle; it raises top speed and lowers
 * acceleration by the same fraction. The nos offset is set by dragging a marker along a stepped
 * bar. Pointer-down on the needle or marker button arms dragging, and onUpdate, called from
 * outside each frame, follows mouse or touch input and previews the resulting stats. The confirm
 * button writes the offset into the car's mount entry and the current car, saves, charges 175 gold
 * and refreshes the garage info.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;

namespace Race
{
    public class DebugView
    {
        /// <summary>
        /// Which offset the panel edits. nosBtnOnClick and speedBtnOnClick switch it and swap the
        /// visible widgets, and the update, reset and confirm paths each branch on it.
        /// </summary>
        public enum ModelType
        {
            speed = 0,
            nos = 1,
        }
        public ModelType _modelType;
        /// <summary>
        /// Needle angles from angle_360 that lie strictly between _minAngle and this value form a
        /// dead zone the needle cannot enter.
        /// </summary>
        private float _maxAngle = 110;
        /// <summary>
        /// Width of one nos step in bar-local units; updateNos only accepts steps -68 to 68 around
        /// the bar's centre.
        /// </summary>
        private float _stepWidth = 7.5f ;
        public Button _debugBtn;
        public Button _nosBtn;
        public Button _speedBtn;
        public Button _desBtn;
        public Button _resetBtn;

        public Button _needleBtn;
        public Button _nosIndexBtn;

        public Text _accText;
        public Text _speedText;
        public Text _timeText;
        public Text _nosText;

        public Image _yellowImage;
        public Image _blueImage;
        public GameObject _needleObj;
        public GameObject _needInit;
        public GameObject _needBtnInit;

        public GameObject _maxSpeedObj;
        public GameObject _maxAccObj;
        public GameObject _timeObj;
        public GameObject _nosObj;

        public GameObject _watctObj;
        public GameObject _nosMObj;
        public GameObject _debugDes;

        public RectTransform _indexObj;

        public RectTransform _viewObj;
        public GarageView _garageView;
        public MountData _mountData;
        public float _debugSpeed = 0;
        /// <summary>
        /// Offset last loaded or applied. debugBtnOnClick charges nothing and returns while
        /// _debugSpeed still equals it.
        /// </summary>
        public float _debugSpeedTemp = 0;
        /// <summary>
        /// True while the description panel is open; onUpdate closes it on the next click or touch.
        /// </summary>
        public bool _isDes = false;
        /// <summary>
        /// Tracks whether the pointer is held, read from raw mouse or touch input rather than UI
        /// events, and shared by the speed and nos drag paths.
        /// </summary>
        private bool _isTouch;
        /// <summary>
        /// Set by pointer-down on the needle button and cleared by pointer-up; updateMaxSpeed does
        /// nothing while it is false.
        /// </summary>
        private bool _isbengin;
        private float _minAngle = 0;
        /// <summary>
        /// Same role as _isbengin, for the nos marker button.
        /// </summary>
        private bool _isNosBegin;

        

        private Vector3 _pos;
        private Vector3 _initPos = new Vector3(3,0,0);
        private Vector2 _screenLocalVec;
        
        private float _nosDebugValue;
        /// <summary>
        /// Nos offset last loaded or applied, compared in debugBtnOnClick the same way as
        /// _debugSpeedTemp.
        /// </summary>
        private float _nosDebugValueTemp;

        private Canvas _canvas;

        public float _initSpeed;
        public float _initNos;

        public DebugView(GarageView view)
        {
            _garageView = view;
            _modelType = ModelType.speed;
            // init must run first, because initSpeed reads the needle, fill image and text widgets
            // it looks up. initSpeed also sets _mountData, which initNos later uses without
            // reloading.
            init();
            initSpeed();
        }

        public void init()
        {
            // Takes the panel from the prefab pool and attaches it under the 2D UI root's First
            // child. Every Find below is relative to this panel, so the prefab's hierarchy names
            // must match these paths.
            _viewObj = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Garage/DebugView").GetComponent<RectTransform>();
            UIHelper.setParent(_viewObj, Singleton<ViewManager>.Instance._UIRoot2D.FindChild("First"));

            _debugBtn = _viewObj.Find("bg/debugBtn").GetComponent<Button>();
            _nosBtn = _viewObj.Find("bg/nosBtn").GetComponent<Button>();
            _speedBtn = _viewObj.Find("bg/speedBtn").GetComponent<Button>();
            _desBtn = _viewObj.Find("bg/desBtn").GetComponent<Button>();
            _resetBtn = _viewObj.Find("bg/resetBtn").GetComponent<Button>();

            _needleBtn = _viewObj.Find("bg/watch/needle/needle/Button").GetComponent<Button>();
            _nosIndexBtn = _viewObj.Find("bg/nos/Index/Button").GetComponent<Button>();
            _indexObj = _viewObj.Find("bg/nos/Index").GetComponent<RectTransform>();

            _maxSpeedObj = _viewObj.Find("bg/maxSpeed").gameObject;
            _maxAccObj = _viewObj.Find("bg/acc").gameObject;
            _timeObj = _viewObj.Find("bg/time").gameObject;
            _nosObj = _viewObj.Find("bg/nosd").gameObject;


            _watctObj = _viewObj.Find("bg/watch").gameObject;
            _nosMObj = _viewObj.Find("bg/nos").gameObject;

            _debugDes = _viewObj.Find("bg/des").gameObject;
            // Fills the description text from the common string table once; desBtnOnClick only
            // toggles its visibility.
            _debugDes.gameObject.transform.Find("Text").GetComponent<Text>().text = Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.GARAGE_DEBUG_DES];

            _accText = _viewObj.Find("bg/acc/value").GetComponent<Text>();
            _speedText = _viewObj.Find("bg/maxSpeed/value").GetComponent<Text>();
            _nosText = _viewObj.Find("bg/nosd/value").GetComponent<Text>();

            _timeText = _viewObj.Find("bg/time/value").GetComponent<Text>();

            _yellowImage = _viewObj.Find("bg/watch/yellow").GetComponent<Image>();
            _blueImage = _viewObj.Find("bg/watch/blue").GetComponent<Image>();

            _needleObj = _viewObj.Find("bg/watch/needle/needle").gameObject;
            _needInit = _viewObj.Find("bg/watch/needle").gameObject;
            _needBtnInit = _viewObj.Find("bg/watch/needle/Button").gameObject;

            UIHelper.addListener(_debugBtn, debugBtnOnClick);
            UIHelper.addListener(_nosBtn, nosBtnOnClick);
            UIHelper.addListener(_speedBtn, speedBtnOnClick);
            UIHelper.addListener(_desBtn, desBtnOnClick);
            UIHelper.addListener(_resetBtn, resetBtnOnClick);

            // Needle and marker buttons use pointer down and up rather than click, so dragging
            // stays armed for as long as the press lasts.
            UIHelper.bindEvent(_needleBtn, EventTriggerType.PointerDown, needleBtnClickDown);
            UIHelper.bindEvent(_needleBtn, EventTriggerType.PointerUp, needleBtnOnClickUp);

            UIHelper.bindEvent(_nosIndexBtn, EventTriggerType.PointerDown, nosIndexBtnOnClickDown);
            UIHelper.bindEvent(_nosIndexBtn, EventTriggerType.PointerUp, nosIndexBtnOnClickUp);

            _screenLocalVec = Vector2.zero;
        }

        /// <summary>
        /// The class is not a MonoBehaviour, so this must be driven externally each frame. Each
        /// drag updater returns early unless its mode is active and its button is pressed, so at
        /// most one of them acts.
        /// </summary>
        public void onUpdate()
        {
            updateMaxSpeed();
            updateNos();
            if (_isDes == true)
            {
                // In the editor any left mouse press closes the description; on device, the first
                // touch entering Began does. Re-enabling _desBtn lets desBtnOnClick open it again.
                if (Application.isEditor)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        _debugDes.gameObject.SetActive(false);
                        _desBtn.enabled = true;
                        _isDes = false;
                    }
                }
                else
                {
                    if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        _debugDes.gameObject.SetActive(false);
                        _desBtn.enabled = true;
                        _isDes = false;
                    }
                } 
            }
        }

        /// <summary>
        /// 更新极速
        /// </summary>
        public void updateMaxSpeed()
        {
            //取消激活的时候不能往下走
            if (_isbengin == false || _modelType != ModelType.speed) return;

            // In the editor the mouse drives _isTouch. The touch block below also runs there, so
            // either source can set or clear it.
            if (Application.isEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    _isTouch = true;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    _isTouch = false;
                }
            }

            if (Input.touchCount > 0)
            {

                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    _isTouch = true;
                }

                if (Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended)
                {
                    _isTouch = false;
                }
            }

            if (_isTouch)
            {
                Vector3 m;

                // Converts the pointer to world space with the UI camera. fro is the needle's rest
                // direction (button start point relative to the pivot) and cur is the direction to
                // the pointer, both flattened to the XY plane.
                m = Singleton<ViewManager>.Instance._UI2DCamera.ScreenToWorldPoint(Input.mousePosition);

                Vector3 fro = _needBtnInit.transform.position - _needInit.transform.position;

                Vector3 cur = m - _needInit.transform.position;

                fro.z = 0;
                cur.z = 0;
                // x is the sweep from rest to pointer mapped to (0, 360]; a pointer exactly along
                // the rest direction gives 360.
                float x = angle_360(fro, cur);

                // Angles inside the dead zone leave the needle and all values unchanged.
                if (x > _minAngle && x < _maxAngle)
                {
                    return;
                }

                _needleObj.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, x));

                // Fill grows as x falls: x = 360 gives 0.15, x = 180 gives 0.15 + 0.5 = 0.65, and
                // x = 110 gives about 0.844. The clamp bounds fill to [0.15, 0.85].
                float _addV = +0.15f + (360 - x) / 360;

                if (_addV > 0.85)
                    _addV = 0.85f;
                else if (_addV < 0.15)
                    _addV = 0.15f;

                _yellowImage.fillAmount = _addV;

                // Maps fill linearly to an offset in [-0.05, 0.05], with 0.5 as zero. For example,
                // fill 0.65 gives 0.15 / 0.35 * 0.05 ≈ 0.0214; initSpeed applies the inverse.
                _debugSpeed = (_addV - 0.5f) / 0.35f * 0.05f;

                setSpeedValue();
            }
        }

        /// <summary>
        /// 更新Nos
        /// </summary>
        public void updateNos()
        {
            //取消激活的时候不能往下走
            if (_isNosBegin == false || _modelType != ModelType.nos) return;

            if (Application.isEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    _isTouch = true;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    _isTouch = false;
                }
            }
            // Unlike updateMaxSpeed, this path reads touch input only outside the editor.
            if(Application.isEditor==false && Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    _isTouch = true;
                }

                Touch touch2 = Input.GetTouch(0);
                if (touch2.phase == TouchPhase.Ended)
                {
                    _isTouch = false;
                }
            }

            if (_isTouch)
            {
                if (Application.isEditor)
                {
                    _pos = Input.mousePosition;
                }
                else if (Input.touchCount > 0)
                {
                    _pos = Input.GetTouch(0).position;
                }
                
                _screenLocalVec = Vector3.zero;

                // Converts the pointer into the nos bar's local space through the UI camera.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(_nosMObj.GetComponent<RectTransform>(), Input.mousePosition, Singleton<ViewManager>.Instance._UI2DCamera, out _screenLocalVec);


                // The cast truncates toward zero, so step 0 covers local x from -7.5 to 7.5 and x
                // = 40 gives step 5. Steps of magnitude 69 or more are ignored, which keeps the
                // marker within -68 to 68.
                int x = (int)(_screenLocalVec.x / _stepWidth);

                if (x >= 69 || x <= -69) {
                    return;
                }

                // The offset is negative right of centre: step 5 gives about -0.0036 and step 68
                // about -0.0493.
                _nosDebugValue = 0.0007246377f * x * -1;

                // Places the marker in the middle of its step, half a step further from centre.
                // Step 5 lands at 5 * 7.5 + 3.75 = 41.25 and step -5 at -41.25; step 0 lands at
                // 3.75.
                float _num = _stepWidth/2f;

                if (x < 0)
                {
                    _num = -_num;
                }

                _indexObj.localPosition = new Vector3(0+x*_stepWidth+_num,0,0);

                setNosValue();
            }
        }

        /// <summary>
        /// 设置文本信息
        /// </summary>
        public void setSpeedValue()
        {
            // Top speed and acceleration move by the same fraction in opposite directions. An
            // offset of 0.02 on a max speed of 200 shows 204, and acceleration drops by 2 percent.
            setSpeedText(_mountData._maxSpeed + _mountData._maxSpeed * _debugSpeed);

            setAccText(_mountData._maxAcc + _mountData._maxAcc * (-_debugSpeed));
        }

        public void setNosValue()
        {
            // The setters show both nos stats times 1000. With performance 0.5 and offset 0, time
            // is 5 / 4.5 ≈ 1.111, shown as 1111. A negative offset lowers nos and lengthens time.
            setnosText(_mountData._nosPerformance * (1 + _nosDebugValue));

            setTimeText(5f / (3 * (1 + _mountData._nosPerformance)) * (1 - _nosDebugValue));
        }

        /// <summary>
        /// 初始化nos
        /// </summary>
        public void initNos()
        {
            // Reads the car's stored nos offset and places the marker by inverting the step
            // mapping: -_num / 0.05 * 69 steps times the step width, without the half-step
            // centring that updateNos adds.
            float _num = Singleton<EntityManager>.Instance._mountEntity._mountInfoDic[_garageView._currentCar._carID]._nosDebug;

            float _handleX = (-_num/0.05f*69f)*_stepWidth;

            _indexObj.anchoredPosition = new Vector3(0+_handleX,0,0);

            setnosText(_mountData._nosPerformance * (1 + _num));

            setTimeText(5f / (3 * (1 + _mountData._nosPerformance)) * (1 - _num));

            // Resets both live and applied values to the stored one, so confirm does nothing until
            // the marker is dragged.
            _nosDebugValue = _num;

            _nosDebugValueTemp = _num;
        }

        public void initSpeed()
        {
            // Reloads the car's base data; _mountData stays as set here for both modes.
            _mountData = Singleton<DaoManager>.Instance._mountDao._cars[_garageView._currentCar._carID];

            float _num = Singleton<EntityManager>.Instance._mountEntity._mountInfoDic[_garageView._currentCar._carID]._speedDebug;

            // Inverts the mapping in updateMaxSpeed. Offset 0 gives fill 0.5, fill angle 360 *
            // 0.35 = 126 and needle rotation 234, which updateMaxSpeed maps back to fill 0.5.
            float _addV = _num * 0.35f / 0.05f + 0.5f;

            if (_addV > 0.85)
                _addV = 0.85f;
            else if (_addV < 0.15)
                _addV = 0.15f;

            float _fillAngle = 360*(_addV-0.15f);

            _needleObj.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 360-_fillAngle));

            _yellowImage.fillAmount = _addV;

            // Live and applied offsets both take the stored value, so reset discards any
            // unconfirmed drag.
            _debugSpeed = _num;

            _debugSpeedTemp = _num;

            setSpeedValue();
        }

        /// <summary>
        /// 调试
        /// </summary>
        public void debugBtnOnClick()
        {
            // Unchanged offsets are neither charged nor saved.
            if (_modelType == ModelType.nos && _nosDebugValue == _nosDebugValueTemp) {
                return;
            }

            if (_modelType == ModelType.speed && _debugSpeed == _debugSpeedTemp) {
                return;
            }

            // With under 175 gold, the store view is requested, a tip is shown and nothing is
            // written.
            if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.GOLD] < 175)
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.ROLE_GOLD_TIP]);
                return;
            }

            if (_modelType == ModelType.speed)
            {
                // Stores the speed offset on the per-car entry for saving and applies it to the
                // current car as +offset on max speed and -offset on acceleration, then
                // recalculates performance before saving.
                Singleton<EntityManager>.Instance._mountEntity._mountInfoDic[_garageView._currentCar._carID]._speedDebug = _debugSpeed;

                _garageView._currentCar._maxSpeedDebug = _debugSpeed;

                _garageView._currentCar._maxAccDebug = -_debugSpeed;

                _debugSpeedTemp = _debugSpeed;

                Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(_garageView._currentCar);

                Singleton<DaoManager>.Instance._mountDao.saveMountInfo();
            }
            else if (_modelType == ModelType.nos)
            {
                // Nos mirrors the speed branch: the offset goes to nos time and its negation to
                // nos performance.
                Singleton<EntityManager>.Instance._mountEntity._mountInfoDic[_garageView._currentCar._carID]._nosDebug = _nosDebugValue;

                _garageView._currentCar._nosTimeDebug = _nosDebugValue;

                _garageView._currentCar._nosPerformanceDebug = -_nosDebugValue;

                _nosDebugValueTemp = _nosDebugValue;

                Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(_garageView._currentCar);

                Singleton<DaoManager>.Instance._mountDao.saveMountInfo();
            }

            // Gold is charged only after the offset is saved. The event then refreshes the
            // resource bar, performance is recalculated again, and the car info panel is redrawn.
            Singleton<BusinessManager>.Instance._userBiz.useGoldMoney(175);

            ViewEvent ve = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);

            Singleton<EventCenter>.Instance.send(ve);

            Singleton<CommonViewManager>.Instance.showTip("调试成功");

            Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(_garageView._currentCar);

            _garageView._carInfoModel.setInfo(_garageView._currentCar);
        }

        /// <summary>
        /// Nos
        /// </summary>
        public void nosBtnOnClick()
        {
            // Acts only in speed mode, so pressing the active tab does nothing. Shows the nos bar
            // and its two readouts, hides the dial and its readouts, swaps the two button sprites,
            // then loads the stored nos offset.
            if (_modelType == ModelType.speed)
            {
                _modelType = ModelType.nos;

                _watctObj.SetActive(false);
                _nosMObj.SetActive(true);

                _nosObj.SetActive(true);
                _timeObj.SetActive(true);


                _maxSpeedObj.SetActive(false);
                _maxAccObj.SetActive(false);

                _modelType = ModelType.nos;

                _nosBtn.gameObject.transform.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/GarageDebugAtlas", "tiaoShi_danQiAnNiu.png");

                _speedBtn.gameObject.transform.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/GarageDebugAtlas", "tiaoShi_xiTongAnNiuJiHuo.png");

                initNos();
            }
        }

        /// <summary>
        /// 加速
        /// </summary>
        public void speedBtnOnClick()
        {
            // Mirror of nosBtnOnClick for the dial; initSpeed restores the stored speed offset,
            // needle and fill.
            if (_modelType == ModelType.nos)
            {
                _modelType = ModelType.speed;

                _watctObj.SetActive(true);
                _nosMObj.SetActive(false);

                _nosObj.SetActive(false);
                _timeObj.SetActive(false);


                _maxSpeedObj.SetActive(true);
                _maxAccObj.SetActive(true);

                _modelType = ModelType.speed;

                _nosBtn.gameObject.transform.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/GarageDebugAtlas", "tiaoShi_danQianAnNiuJiHuo.png");

                _speedBtn.gameObject.transform.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/GarageDebugAtlas", "tiaoShi_xiTongAnNiu.png");

                initSpeed();
            }
        }

        /// <summary>
        /// 详
        /// </summary>
        public void desBtnOnClick()
        {
            // Guarded so a second press cannot reopen the panel; the button stays disabled until
            // onUpdate closes it.
            if (_isDes == false)
            {
                _debugDes.gameObject.SetActive(true);
                _desBtn.enabled = false;
                _isDes = true;
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void resetBtnOnClick()
        {
            // Reloads the stored offset for the active mode, discarding the unconfirmed drag.
            if (_modelType == ModelType.nos)
            {
                initNos();
            }
            else if (_modelType == ModelType.speed)
            {
                initSpeed();
            }
        }



        #region 拖动method
        /// <summary>
        /// 拖动极速
        /// </summary>
        /// <param name="eventData"></param>
        public void needleBtnOnClickUp(PointerEventData eventData)
        {
            // Press and release only arm and disarm updateMaxSpeed; the movement itself is read
            // from global input.
            _isbengin = false;
        }

        public void needleBtnClickDown(PointerEventData eventData)
        {
            _isbengin = true;
        }

        /// <summary>
        /// 拖动Nos
        /// </summary>
        /// <param name="eventData"></param>
        public void nosIndexBtnOnClickUp(PointerEventData eventData)
        {
            _isNosBegin = false;
        }

        public void nosIndexBtnOnClickDown(PointerEventData eventData)
        {
            _isNosBegin = true;
        }
        #endregion

        /// <summary>
        /// 设置极速
        /// </summary>
        /// <param name="speedText"></param>
        public void setSpeedText(float speedText)
        {
            _speedText.text = Mathf.RoundToInt(speedText).ToString();
        }

        public void setAccText(float accText)
        {
            // Rounds acceleration to one decimal by parsing the float's string form as a decimal.
            // decimal.Round rounds midpoints to even, so 12.25 shows 12.2.
            _accText.text = decimal.Round(decimal.Parse(accText.ToString()), 1).ToString();
        }

        public void setTimeText(float time)
        {
            // Time and nos are displayed in thousandths, rounded to whole numbers.
            time = time * 1000;
            _timeText.text = Mathf.RoundToInt(time).ToString();
        }

        public void setnosText(float nos)
        {
            nos = nos * 1000;
            _nosText.text = Mathf.RoundToInt(nos).ToString();
        }

        public float angle_360(Vector3 from, Vector3 to)
        {
            // Vector3.Angle gives 0 to 180 degrees and the cross product's z sign picks the side.
            // The result covers (0, 360]: opposite directions give 180 and identical directions
            // give 360.
            Vector3 v3 = Vector3.Cross(from, to);

            if (v3.z > 0)
                return Vector3.Angle(from, to);
            else
                return 360 - Vector3.Angle(from, to);
        }

        public void close()
        {
            // Destroys the panel's root object and drops the reference to it.
            UnityEngine.GameObject.Destroy(_viewObj.gameObject);
            _viewObj = null;
        }
    }
}
