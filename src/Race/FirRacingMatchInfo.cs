/*
 * Keeps the race HUD's NOS gauge and speed readout in step with values on the shared
 * FirRacingViewBase. init must run first: it takes the view's _mathInfo root, shows or hides the
 * NOS bar by stage id, and looks up the fill image, speed text and the two gauge sprites. Each
 * update refreshes the gauge before anything else, so the early return for speed never skips it.
 * The speed text is only rewritten after a change of at least one unit. destroyObj just
 * deactivates the root and leaves every reference in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class FirRacingMatchInfo : IFirRacingItem
    {
        # region Variables

        // 常量
        private const float _nosFill = 1f;

        // 外部变量
        public Transform _carBlance;

        //私有变量
        private Transform _mathInfo;//整体

        //NOS条
        private Image _nosImg;               //NOS进度图片
        private GameObject _nosBar;          //NOS进度条

        //速度显示
        private Text _speedNum;

        private FirRacingViewBase _view;
        private List<Sprite> _uiNameSpList;

        private Transform _leftTrans;
        private Transform _rightTrans;
        private Transform _carBody;

        #endregion

        #region Methods

        //初始化方法，相应变量的注册或初始化
        public void init(FirRacingViewBase baseview)
        {
            _view = baseview;
            _mathInfo = _view._mathInfo;

            // _nosBar is only assigned inside this branch, so it stays null when _isSpeed is
            // false, while the NOS image below is still looked up and driven.
            if (_view._isSpeed)
            {
                if (Singleton<BusinessManager>.Instance._raceBiz._stageId == 100)
                {
                    //训练场 隐藏ui
                    _nosBar = _mathInfo.Find("NOS").gameObject;
                    _nosBar.SetActive(false);
                }
                else
                {
                    _nosBar = _mathInfo.Find("NOS").gameObject;
                    _nosBar.SetActive(true);
                }
            }

            _nosImg = _mathInfo.Find("NOS/NOS").GetComponent<Image>();

            //名字列表
            _uiNameSpList = RacingViewName.Instance().getNameList("common");

            //速度
            _speedNum = _mathInfo.Find("Speed/SpeedNum").GetComponent<Text>();

            curSprite1 = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", 
                "biSai_danQiTiao.png");
            curSprite2 = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI",
    "biSai_danQiTiao.png");
        }

        Sprite curSprite1,curSprite2;
        private float _amountOld = 0;

        /// <summary>
        /// Holds the speed last written to the text, not the last speed seen, so slow drift builds
        /// up until it reaches one unit.
        /// </summary>
        private float _lastSpeed = 0;
        float _dt;
        private float _lastNos;
        private float _starAlpha;
        private bool _isastShowState;
        private bool _isHasChange;
        private bool _isShow;
        private float _timer;
        private float _blinkTimer;
        private bool _isChange = true;
        private float _changCD = 0.25f;
        private float _blinkCD = 0.05f;

        public void update(float dt)
        {
            _dt = dt;

            refreshNosState();

            //速度
            if (System.Math.Abs(_view._carSpeed - _lastSpeed) < 1)
                return;

            // Example: the text shows 100 with _lastSpeed 100; at 100.7 the check above returns,
            // and at 101.2 this stores 101.2 and the text becomes 101.
            _lastSpeed = _view._carSpeed;
            // System.Math.Round without a mode rounds a half to the even neighbour, so 100.5 shows
            // as 100.
            _speedNum.text = System.Math.Round(_view._carSpeed) + "";
        }

        private void refreshNosState()
        {
            float amount = Mathf.Clamp((_view._nos), 0, 1);

            if (_lastNos != amount)
            {
                _nosImg.fillAmount = amount * _nosFill;
            }
            
            //进度条尽头10%变灰
            if (amount < 0.1f)
            {
                // The threshold uses the clamped amount, so 0.08 is gray and 0.1 is white, whether
                // or not the value is moving.
                _nosImg.color = Color.gray;
            }
            else
            {
                _nosImg.color = Color.white;
            }

            // This compares against _lastNos before it is overwritten at the end. A frame in which
            // NOS moved shows curSprite2, and the first still frame goes back to curSprite1. The
            // inequality checks keep the same sprite from being reassigned every frame.
            if (_lastNos != amount)
            {
                if (_nosImg.sprite != curSprite2)
                {
                    _nosImg.sprite = curSprite2;
                }
            }

            else if (_nosImg.sprite != curSprite1)
            {
                _nosImg.sprite = curSprite1;
            }

            float localPosX = Mathf.Lerp(-11,11,amount);
            localPosX = Mathf.Clamp(localPosX, -11, 11);

            float localPosY = Mathf.Lerp(10, -10, amount);
            localPosY = Mathf.Clamp(localPosX, 10, -10);

            // Must stay last, because both change checks above compare against the previous
            // frame's amount.
            _lastNos = amount;
        }


        public void destroyEvent()
        {
        }

        public void destroyObj()
        {
            if (_mathInfo != null)
            {
                _mathInfo.gameObject.SetActive(false);
            }
        }
        #endregion
    }

}
