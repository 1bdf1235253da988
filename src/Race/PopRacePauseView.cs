/*
 * Shows the in-race pause menu, whose layout depends on the competition type. init binds the
 * prefab, keeps it hidden, wires the buttons, and sets the sound toggle sprites. The menu appears
 * only when event 1 arrives: for non-ITEM races it waits for ShaderManager to return a blurred
 * screen texture, while for ITEM races it shows at once. Continue, give up and restart each tear
 * down the blur first, and non-ITEM teardown also releases the temporary RenderTexture. Restart
 * rebuilds race data for license or stage races and reloads the race scene. ITEM races offer no
 * restart and ask for confirmation before giving up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Race
{
    /// <summary>
    /// 比赛暂停的界面
    /// </summary>
    public class PopRacePauseView : PopUpBaseView
    {
        /// <summary>
        /// State name played on the root Animator each time the menu opens.
        /// </summary>
        public const string _anim = "MoveIn";

        /// <summary>
        /// The race view that opened this menu, taken from the bundle key "BaseView" in init. It
        /// supplies the stage id and competition type, and receives the pause and exit calls.
        /// </summary>
        FirRacingViewBase _view;
        //btn
        Button _goOnBtnOtherStage;

        Button _giveUpBtnOtherStage;

        Button _restartBtnOtherStage;

        Transform _OtherStage;

        Button _goOnBtnItemStage;

        Button _giveUpBtnItemStage;

        Transform _itemStage;

        Button _soundBtn;

        Image _soundBg0;
        Image _soundBg1;
        Image _soundIcon;

        RawImage _groundGlass;

        /// <summary>
        /// Index 1 is the sound-on sprite and index 0 the sound-off sprite, in this array and in
        /// _soundIconName.
        /// </summary>
        string[] _soundBgName = { "duoRen_lanSeAnNiu.png", "duoRen_chengSeAnNiu.png" };
        string[] _soundIconName = { "biSai_shengYinGuanBiTuBiao.png", "biSai_shengYinTuBiao.png" };
        bool _isSoundOpen;

        /// <summary>
        /// Copied from the race view in init and later passed to initRace when a normal stage is
        /// restarted.
        /// </summary>
        byte _stageId;

        Animator _animator;

        public PopRacePauseView()
        {
        }

        #region impliment abstract function
        public override void onReceive(ViewEvent e)
        {
            base.onReceive(e);
            // Event 1 opens the menu. It runs after base.onReceive, so base handling of the event
            // completes first.
            if (e._eventType == 1)
            {
                //截屏

                openBlur();


            }
        }
        public override void init()
        {
            base.init();
            _viewID = ViewConstant.ViewId.RACEPAUSE;
            bindTarget("UI/Prefab/RaceScene/RacePause/PauseView", Singleton<ViewManager>.Instance._UIRoot2D);

            // The cast yields null if "BaseView" is not a FirRacingViewBase, and the next line
            // would then throw.
            _view = _bundleData.GetObject("BaseView") as FirRacingViewBase;
            _stageId = _view._stageId;

            // Kept hidden until openBlur or its callback activates it, so the menu never shows
            // before the blurred background is ready.
            _viewObj.gameObject.SetActive(false);
            _groundGlass = _viewObj.Find("Bg").GetComponent<RawImage>();
            //进度界面
            _OtherStage = _viewObj.Find("OtherStage");
            _goOnBtnOtherStage = _viewObj.Find("OtherStage/GoOn/GoOnBtn").GetComponent<Button>();
            _giveUpBtnOtherStage = _viewObj.Find("OtherStage/GiveUp/GiveUpBtn").GetComponent<Button>();
            _restartBtnOtherStage = _viewObj.Find("OtherStage/Restart/RestartBtn").GetComponent<Button>();

            //道具界面
            _itemStage = _viewObj.Find("ItemStage");
            _goOnBtnItemStage = _viewObj.Find("ItemStage/GoOn/GoOnBtn").GetComponent<Button>();
            _giveUpBtnItemStage = _viewObj.Find("ItemStage/GiveUp/GiveUpBtn").GetComponent<Button>();


            _soundBtn = _viewObj.Find("Sound/SoundBtn").GetComponent<Button>();
            _soundBg0 = _viewObj.Find("Sound").GetComponent<Image>();
            _soundBg1 = _viewObj.Find("Sound/SoundBtn").GetComponent<Image>();
            _soundIcon = _soundBtn.transform.Find("Icon").GetComponent<Image>();

            UIHelper.addListener(_goOnBtnOtherStage, goOnGame);
            UIHelper.addListener(_giveUpBtnOtherStage, giveUp);
            UIHelper.addListener(_restartBtnOtherStage, restart);
            UIHelper.addListener(_goOnBtnItemStage, goOnGame);
            UIHelper.addListener(_giveUpBtnItemStage, giveUp);
            UIHelper.addListener(_soundBtn, refreshSoundState);

            initSoundState();
            isShowButtonByStage();

            _animator = _viewObj.GetComponent<Animator>();
        }

        void playAnim()
        {
            _animator.Play(_anim);
            // UnscaledTime lets the move-in animation advance regardless of Time.timeScale.
            _animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }

        /// <summary>
        /// 打开暂停界面模糊处理
        /// </summary>
        void openBlur()
        {
            if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.ITEM)
            {
                // Asynchronous: the menu is shown only from inside the openGroundGlass callback.
                Singleton<ShaderManager>.Instance.openGroundGlass(openGroundGlass, ShaderManager.GroundGlassType.GG_UI);
            }
            else
            {
                _groundGlass.enabled = true;
                _viewObj.gameObject.SetActive(true);
                playAnim();
            }
        }

        /// <summary>
        /// With a null texture, the RawImage keeps its previous texture and color but the menu
        /// still opens.
        /// </summary>
        void openGroundGlass(Texture tex)
        {
            if (tex != null)
            {
                _groundGlass.texture = tex;
                _groundGlass.color = Color.white;
            }
            _groundGlass.enabled = true;
            _viewObj.gameObject.SetActive(true);
            playAnim();
        }

        /// <summary>
        /// 关闭模糊处理
        /// </summary>
        void closeBlur()
        {
            // ITEM races never received a RenderTexture from openBlur, so only the non-ITEM branch
            // releases one.
            if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.ITEM)
            {
                _groundGlass.enabled = false;
            } else
            {  
                // Releases the texture obtained from ShaderManager and clears the reference, so a
                // later pause gets a new capture.
                RenderTexture.ReleaseTemporary(_groundGlass.texture as RenderTexture);
                _groundGlass.texture = null;
                _groundGlass.enabled = false;
            }
        }

        /// <summary>
        /// 按照关卡类型 显示不同按钮
        /// </summary>
        void isShowButtonByStage()
        {
            // Uses the race view's own _type, while the other methods use the business layer's
            // _competitionType.
            if (_view._type == StageConstant.CompetitionType.ITEM)
            {
                _itemStage.gameObject.SetActive(true);
                _OtherStage.gameObject.SetActive(false);
            } else
            {
                _OtherStage.gameObject.SetActive(true);
                _itemStage.gameObject.SetActive(false);
            }
        }
        #endregion

        /// <summary>
        /// 继续
        /// </summary>
        void goOnGame()
        {
            // Unpauses the race and hides the menu without closing the view, so a later event 1
            // can show it again.
            closeBlur();
            _view.setGamePause(false);
            _viewObj.gameObject.SetActive(false);
        }

        /// <summary>
        /// 放弃比赛
        /// </summary>
        void giveUp()
        {
            if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.ITEM)
            {
                // Non-ITEM races leave at once: they load the main scene and then broadcast
                // StopRace with NOTMATH.
                _view.removeHideCar();//从最新看到原始的顺序角色显示
                closeBlur();
                SceneManager.GetInstance().LoadScene(SceneType.MAINSCENE, false);
                GuideProcess.isBreak = true;
                NotificationCenter.getInstance().notify((int)NotificationCenter.Enum.StopRace, RaceControllerBase.GAMESTATE.NOTMATH );
            } else
            {
                // ITEM races only open a confirmation box here, and the real exit happens in
                // exitSureCallBack.
                Singleton<CommonViewManager>.Instance.showPopBoxView("强制放弃比赛会受到积分惩罚，是否放弃比赛。");
                Singleton<CommonViewManager>.Instance._popBoxView.setSureButtonCallback(exitSureCallBack);
            }
        }

        /// <summary>
        /// Confirmation handler for giving up an ITEM race. Unlike giveUp, it does not load a
        /// scene. It stops the race, hides the menu, and marks the view with _isExitGame.
        /// </summary>
        public void exitSureCallBack(PopBoxView sender)
        {
            _view.removeHideCar();//从最新看到原始的顺序角色显示
            _viewObj.gameObject.SetActive(false);
            closeBlur();
            GuideProcess.isBreak = true;
            NotificationCenter.getInstance().notify((int)NotificationCenter.Enum.StopRace, RaceControllerBase.GAMESTATE.NOTMATH );
            _view._isExitGame = true;
        }

        /// <summary>
        /// 重新开始比赛
        /// </summary>
        void restart()
        {
            // removeHideCar and closeBlur run before the type check, so for ITEM races they still
            // take effect although the method returns without restarting.
            _view.removeHideCar();
            closeBlur();
            RaceDataPVE data = null;
            if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.LICENSE)
            {
                data = Singleton<BusinessManager>.Instance._raceBiz.initLicense(Singleton<BusinessManager>.Instance._raceBiz._licenseLevel);
            }
            else if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.ITEM)
            {
                return;
            }
            else
            {
                data = Singleton<BusinessManager>.Instance._raceBiz.initRace(_stageId);
            }
            // Race data and test data are posted before the race scene is loaded.
            NotificationCenter.getInstance().postMessage((int)NotificationCenter.Enum.RaceData, data);//赛事数据传入
            NotificationCenter.getInstance().postMessage((int)NotificationCenter.Enum.TESTDATA, Singleton<BusinessManager>.Instance._raceBiz.testData);//赛事数据传入
            SceneManager.GetInstance().LoadScene(SceneType.RACESCENE, false);
            //通知需要立即执行  
            NotificationCenter.getInstance().notify((int)NotificationCenter.Enum.StopRace, RaceControllerBase.GAMESTATE.NOTMATH );
            GuideProcess.isBreak = true;
            GuideProcess.isRestart = true;
        }

        /// <summary>
        /// 初始化音效开闭
        /// </summary>
        void initSoundState()
        {
            // Takes the stored user preference, which refreshSoundState toggles from here on.
            _isSoundOpen = Singleton<EntityManager>.Instance._userEntity._isOpenSound;
            if (_isSoundOpen)
            {
                _soundBg0.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundBgName[1]);
                _soundBg1.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundBgName[1]);
                _soundIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundIconName[1]);
            }
            else
            {
                _soundBg0.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundBgName[0]);
                _soundBg1.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundBgName[0]);
                _soundIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundIconName[0]);
            }
        }
        /// <summary>
        /// 改变音效开闭
        /// </summary>
        void refreshSoundState()
        {
            // Flips the local flag, persists it through openSound, and then updates the sprites.
            // Turning sound on plays the button click and restarts the race background music,
            // while turning it off stops all audio.
            _isSoundOpen = !_isSoundOpen;
            Singleton<BusinessManager>.Instance._userBiz.openSound(_isSoundOpen);
            if (_isSoundOpen)
            {
                AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
                _soundBg0.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundBgName[1]);
                _soundBg1.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundBgName[1]);
                _soundIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundIconName[1]);
                AudioManager.Instance.playBG(AudioConstant.RACESCENE_BGM1); // BGM统一一个
            }
            else
            {
                _soundBg0.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundBgName[0]);
                _soundBg1.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundBgName[0]);
                _soundIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _soundIconName[0]);
                AudioManager.Instance.stopAll();
            }
        }
    }
}
