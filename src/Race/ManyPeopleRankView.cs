/*
 * Runs the multiplayer ladder screen. It binds the prefab and fills the player, PR, grade and star
 * widgets. It wires buttons that open ladder popups, open the person and garage views, or start
 * matchmaking. Popups open through getView, which first closes every ladder popup by event and
 * then puts a blurred capture behind the new one. The popups shown here send event 10706 when they
 * close, so closeBlur can drop the capture. Matchmaking sends a request, then counts seconds in a
 * wait view each frame until event 10705 has supplied race data and more than three seconds have
 * passed, or it gives up after ten.
 */
namespace Race
{
    #region 引用
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    #endregion

    /*****************多人竞技界面 *********************/
    public class ManyPeopleRankView : FirstBaseView
    {
        /// <summary>
        /// BG object whose RawImage holds the blurred capture while a popup is open;
        /// openGroundGlass fills and shows it, and closeBlur hides and empties it.
        /// </summary>
        private Transform _blur;
        /// <summary>
        /// Taken from the view root, so AM_Ladder_MAIN_IN and AM_Ladder_MAIN_OUT animate the whole
        /// screen; every call plays on layer 0 from normalized time 0.
        /// </summary>
        private Animator _ani;
        private Text _pr;
        private Image _prImage;
        private Text _name;
        private Image _licenseGradeIcon;
        private Text _level;
        private Text _score;
        private Image _head;
        /// <summary>
        /// Seconds since start armed the matchmaking countdown; start and the ten-second timeout
        /// reset it to 0.
        /// </summary>
        private float _timer = 0;
        /// <summary>
        /// Gate for starGameUpdate. Only start sets it, and only when the device is online. It is
        /// cleared when the game starts or the wait times out.
        /// </summary>
        private bool _isStartCountDown;
        //显示当前游戏等级
        private Image _levelImage;
        private Image _roleImage;
        /// <summary>
        /// Race data delivered by event 10705; null means no opponent yet. start clears it, so only
        /// data received after the new request can launch a game.
        /// </summary>
        private RaceDataPVE _raceDataPVE;

        public ManyPeopleRankView()
        {
        }

        public override void init()
        {
            base.init();
            this._viewID = ViewConstant.ViewId.MANY_PEOPLE_RANK;
            // bindTarget creates _viewObj, and every Find here, in initTrasform and in bindEvent
            // depends on it, so it must run first.
            this.bindTarget("UI/Prefab/MainScene/Ladder/ManyPeopleRankView", Singleton<ViewManager>.Instance._UIRoot2D);
            this._blur = _viewObj.Find("BG");
            this.initTrasform();
            // bindEvent ends by calling refresh, which reads the fields initTrasform has just
            // looked up, so this order is required.
            this.bindEvent();
            this.showRandomNameView();
            // Event 10709 sends this same resource-bar code when the screen comes back; toMainView
            // sends 31703 instead when leaving.
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31712));
        }

        private void initTrasform()
        {
            this._pr = _viewObj.Find("ManyPeopleRankBg/Top/Pr/PRIcon/PrNum").GetComponent<Text>();
            this._prImage = _viewObj.Find("ManyPeopleRankBg/Top/Pr/PRIcon").GetComponent<Image>();
            this._name = _viewObj.Find("ManyPeopleRankBg/Top/Name").GetComponent<Text>();
            this._level = _viewObj.Find("ManyPeopleRankBg/LeftAbout/Level").GetComponent<Text>();
            this._score = _viewObj.Find("ManyPeopleRankBg/LeftAbout/Score").GetComponent<Text>();
            this._head = _viewObj.Find("ManyPeopleRankBg/Top/Photo").GetComponent<Image>();
            this._levelImage = _viewObj.Find("ManyPeopleRankBg/LeftAbout/LevelImage").GetComponent<Image>();
            this._licenseGradeIcon = _viewObj.Find("ManyPeopleRankBg/Top/LicenseGradeIcon").GetComponent<Image>();
            this._roleImage = _viewObj.Find("ManyPeopleRankBg/LeftAbout/Head/Head").GetComponent<Image>();
            this._ani = this._viewObj.GetComponent<Animator>();
            //没有证书
            if (Singleton<EntityManager>.Instance._userEntity._licenseLevel == 0)
            {
                // Moves the name 28 units left, keeping y and z, into the space the license icon
                // would take; refresh only shows that icon for license levels above 0.
                _name.rectTransform.localPosition = new Vector3(_name.rectTransform.localPosition.x - 28, _name.rectTransform.localPosition.y, _name.rectTransform.localPosition.z);
            }

        }

        private void bindEvent()
        {
            Button backBtn = _viewObj.Find("ManyPeopleRankBg/Top/BackBtn/BackBtn").GetComponent<Button>();
            // Back plays the OUT clip and waits 0.2 s before switching to the main view; see
            // toMainView.
            UIHelper.addListener(backBtn, delegate
            {
                startCoroutine(toMainView(0.2f));
            }
                );
            Button levelBtn = _viewObj.Find("ManyPeopleRankBg/ButtomBtns/LevelBtn/Btn").GetComponent<Button>();
            UIHelper.addListener(levelBtn, delegate
            {
                this.getView(ViewConstant.ViewId.LADDER_LEVEL);
    
    }
    );
            Button recentBtn = _viewObj.Find("ManyPeopleRankBg/Top/ReacentRecordBtn/Btn").GetComponent<Button>();
            UIHelper.addListener(recentBtn, delegate
            {
                this.getView(ViewConstant.ViewId.LADDER_RECENT);
            }
                );
            Button awardBtn = _viewObj.Find("ManyPeopleRankBg/Top/RewardBtn/Btn").GetComponent<Button>();
            UIHelper.addListener(awardBtn, delegate
            {
                this.getView(ViewConstant.ViewId.LADDER_AWARD);
            }
                );
            Button itemBtn = _viewObj.Find("ManyPeopleRankBg/Top/ItemBtn/Btn").GetComponent<Button>();
            UIHelper.addListener(itemBtn, delegate
            {
                this.getView(ViewConstant.ViewId.ITEM_EXPLAIN);
            }
                );
            Button matchBtn = _viewObj.Find("ManyPeopleRankBg/ButtomBtns/MatchBtn/Btn").GetComponent<Button>();
            UIHelper.addListener(matchBtn, delegate
            {
                this.onClickMatch();
            }
                );
            Button ruleBtn = _viewObj.Find("ManyPeopleRankBg/Top/RuleBtn/Btn").GetComponent<Button>();
            UIHelper.addListener(ruleBtn, delegate
            {
                this.getView(ViewConstant.ViewId.LADDER_RULE);
            }
                );
            Button rankBtn = _viewObj.Find("ManyPeopleRankBg/Top/RankBtn/Btn").GetComponent<Button>();
            UIHelper.addListener(rankBtn, delegate
            {
                this.getView(ViewConstant.ViewId.LADDER_TOP);
            }
                );
            Button changePeopleBtn = _viewObj.Find("ManyPeopleRankBg/ButtomBtns/ChangePeopleBtn/Btn").GetComponent<Button>();
            // The person and garage buttons both close every ladder popup and pass delayTime 0.2
            // and VIEWNAME MANYPEOPLE to the next view. The only difference is that the garage
            // button starts the OUT clip before opening its view, and this one starts it after.
            UIHelper.addListener(changePeopleBtn, delegate
            {
                this.closeAllView();
                Bundle bundle = new Bundle();
                bundle.PutFloat("delayTime", 0.2f);
                bundle.Putstring("VIEWNAME", "MANYPEOPLE");

                //显示玩家界面关闭按钮
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.PERSON, bundle);
                this._ani.Play("AM_Ladder_MAIN_OUT", 0, 0f);
            }
                );
            Button backBtn2 = _viewObj.Find("ManyPeopleRankBg/ButtomBtns/ChangeCarsBtn/Btn").GetComponent<Button>();
            Text timeText = _viewObj.Find("ManyPeopleRankBg/RightAbout/Time").GetComponent<Text>();
            // The season range is written once here from the ladder entity's start and end times
            // as "start-end"; refresh does not update it.
            timeText.text = Singleton<EntityManager>.Instance._ladderEntity._startTime + "-" + Singleton<EntityManager>.Instance._ladderEntity._endTime;
            UIHelper.addListener(backBtn2, delegate
            {
                this.closeAllView();
                Bundle bundle = new Bundle();
                //回车库前播出场动画
                this._ani.Play("AM_Ladder_MAIN_OUT", 0, 0f);
                bundle.PutFloat("delayTime", 0.2f);
                bundle.Putstring("VIEWNAME", "MANYPEOPLE");

                //显示玩家界面关闭按钮
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GARAGE, bundle);
            }
                );
            // First fill of the widgets; event 10707 runs refresh again later.
            this.refresh();
        }

        //点击匹配
        public void onClickMatch()
        {
            // When the PlayerPrefs flag IS_HAS_ENABLE_SEPCIAL is true, the supply view opens
            // instead of matchmaking. Event 10710 calls start directly, without this check.
            if (PlayerPrefsHelper.GetBool("IS_HAS_ENABLE_SEPCIAL"))
            {
                //显示补给界面
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.SUPPLY);
            }
            else
            {
                this.start();
            }
        }

        public void start()
        {
            // Cleared before the request, so a result from an earlier match can't satisfy the new
            // countdown.
            this._raceDataPVE = null;
            // getBlur sends the match request when online, or shows the no-network tip. The
            // reachability check below then returns before the countdown is armed, so an offline
            // tap only shows the tip.
            this.getBlur();
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable) return;
            // Arms the countdown from 0; the first starGameUpdate tick shows the wait view with
            // the count 1.
            this._isStartCountDown = true;
            this._timer = 0;
            AudioManager.Instance.play(AudioManager.SOUND_CAR_START);
        }


        //显示随机改名界面
        private void showRandomNameView()
        {
            if (Singleton<EntityManager>.Instance._userEntity._isFirstRanking)
            {
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RANDOMNAME);
            }
        }

        /// <summary>
        /// Reads every widget value again from the entity and business singletons, so it can run
        /// each time event 10707 arrives.
        /// </summary>
        public void refresh()
        {
            byte tempLicenseLevel = Singleton<EntityManager>.Instance._userEntity._licenseLevel;
       
            if(tempLicenseLevel > 0)
            {
                _licenseGradeIcon.gameObject.SetActive(true);
                // The icon frame name comes from the license table entry keyed by the user's
                // current license level.
                _licenseGradeIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/License/license", Singleton<DaoManager>.Instance._licenseDao._licenseMap[Singleton<EntityManager>.Instance._userEntity._licenseLevel]._iconFrame);
            }
            //4个随机角色区分
            this._roleImage.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Ladder/manyPeople", "duoRen_mingXingTouXiang" + (Singleton<EntityManager>.Instance._roleEntity._curRoleId + 1) + ".png");

            // PR is read from the last car used. The icon is then placed at x = 135 - text width -
            // 10, so a number 40 units wide puts it at 85, just left of the digits.
            this._pr.text = Singleton<EntityManager>.Instance._mountEntity._lastUseCar.getPRValue().ToString();
            this._name.text = Singleton<EntityManager>.Instance._userEntity._name;
            // The grade text, the grade image and the star count below are all derived from the
            // same ladder integral.
            this._level.text = Singleton<BusinessManager>.Instance._ladderBiz.getGradeDesByInternal(Singleton<EntityManager>.Instance._ladderEntity._integral);
            this._score.text = Singleton<EntityManager>.Instance._ladderEntity._integral + "";
            this._head.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<BusinessManager>.Instance._userBiz.getHeadSpriteName());
            //岗位级别
            this._levelImage.sprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>("UI/Texture/MainScene/Ladder/" + Singleton<BusinessManager>.Instance._ladderBiz.getLevelData(Singleton<EntityManager>.Instance._ladderEntity._integral)._tex);
            //改变prIcon位置
            this._prImage.rectTransform.localPosition = new Vector3(135 - UIHelper.getTextWidth(this._pr.text, this._pr.fontSize, this._pr.font) - 10, 0, 0);
            // Stars 1 to 4 are hidden first, so a lower count than last time leaves no stars from
            // the earlier value.
            for (int i = 0; i < 4; i++)
            {
                _viewObj.Find(string.Format("ManyPeopleRankBg/LeftAbout/Star/{0}", (i + 1))).gameObject.SetActive(false);
            }
            // Example: star 3 activates Star/1, Star/2 and Star/3, while star 0 activates only
            // Star/4.
            int star = Singleton<BusinessManager>.Instance._ladderBiz.getStar(Singleton<EntityManager>.Instance._ladderEntity._integral);
            if (star != 0)
            {
                for (int i = 0; i < star; i++)
                {
                    _viewObj.Find(string.Format("ManyPeopleRankBg/LeftAbout/Star/{0}", (i + 1))).gameObject.SetActive(true);
                }
            }
            else
            {
                _viewObj.Find("ManyPeopleRankBg/LeftAbout/Star/4").gameObject.SetActive(true);
            }

        }


        /*************点击后的新界面出来时关闭所有界面*************/
        public void getView(ViewConstant.ViewId viewId)
        {
            // Offline, only the award and top-ranking popups are blocked with the tip; the other
            // popups still open.
            if (Application.internetReachability == NetworkReachability.NotReachable && (viewId == ViewConstant.ViewId.LADDER_AWARD || viewId == ViewConstant.ViewId.LADDER_TOP))
            {
                notNetworkTip();
                return;
            }
            // Closing first keeps at most one ladder popup open; the blur is requested before the
            // new view is opened.
            closeAllView();
            openBlur();
            Singleton<ViewManager>.Instance.getView(viewId);
        }

        /// <summary>
        /// Sends one event per ladder popup id and then closes the common tip. PopLevel closes on
        /// 31101 and PopExplain on 334 (written there as 0x14e), matching the codes sent here.
        /// </summary>
        private void closeAllView()
        {
            ViewEvent evt = new ViewEvent(ViewConstant.ViewId.LADDER_AWARD, 31001);
            Singleton<EventCenter>.Instance.send(evt);
            evt = new ViewEvent(ViewConstant.ViewId.LADDER_LEVEL, 31101);
            Singleton<EventCenter>.Instance.send(evt);
            evt = new ViewEvent(ViewConstant.ViewId.LADDER_RECENT, 30901);
            Singleton<EventCenter>.Instance.send(evt);
            evt = new ViewEvent(ViewConstant.ViewId.LADDER_RULE, 30701);
            Singleton<EventCenter>.Instance.send(evt);
            evt = new ViewEvent(ViewConstant.ViewId.LADDER_TOP, 30801);
            Singleton<EventCenter>.Instance.send(evt);
            evt = new ViewEvent(ViewConstant.ViewId.ITEM_EXPLAIN, 334);
            Singleton<EventCenter>.Instance.send(evt);
            Singleton<CommonViewManager>.Instance.closeTipView();
        }

        public void ladderRequest()
        {
            //天梯排行请求
            Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.ladderTop();
        }

        /// <summary>
        /// Plays OUT and waits `time` seconds so the clip runs before the screen is swapped for
        /// MAIN; resource-bar event 31703 follows the switch.
        /// </summary>
        private IEnumerator toMainView(float time)
        {
            this._ani.Play("AM_Ladder_MAIN_OUT", 0, 0f);
            yield return new WaitForSeconds(time);
            this.closeAllView();
            //返回主界面
            Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MAIN);
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31703));
        }

        public void openBlur()
        {
            // ShaderManager hands the captured texture back through openGroundGlass, which fills
            // the BG RawImage.
            Singleton<ShaderManager>.Instance.openGroundGlass(new ShaderManager.TextureCallback(this.openGroundGlass), ShaderManager.GroundGlassType.GG_3D);
        }

        private void openGroundGlass(Texture texture)
        {
            this._blur.GetComponent<RawImage>().texture = texture;
            this._blur.gameObject.SetActive(true);
            // The hide coroutine defers hideCamera(false) to the end of the frame; closeBlur later
            // calls hideCamera(true).
            startCoroutine(hide());
        }

        IEnumerator hide()
        {
            yield return new WaitForEndOfFrame();
            (Singleton<LogicSceneManager>.Instance._curScene as MainScene)._mainSceneManager.hideCamera(false);
        }
    
        public void closeBlur()
        {
            this._blur.gameObject.SetActive(false);
            // The texture is released as a temporary RenderTexture before the reference is set to
            // null, since the release needs that reference; closeBlur runs on event 10706 from
            // closing popups.
            UnityEngine.RenderTexture.ReleaseTemporary(this._blur.GetComponent<RawImage>().texture as RenderTexture);
            this._blur.GetComponent<RawImage>().texture = null;
            (Singleton<LogicSceneManager>.Instance._curScene as MainScene)._mainSceneManager.hideCamera(true);
        }

        public void notNetworkTip()
        {
            // The tip shows common-text entry 33; the wait text in starGameUpdate uses entry 39 as
            // a format string.
            Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[(short)33]);
        }

        public void getBlur()
        {
            if (UnityEngine.Application.internetReachability != NetworkReachability.NotReachable)
            {
                this.starGameRequest();
            }
            else
            {
                this.notNetworkTip();
            }
        }

        private void postGroundGlass(Texture texture)
        {
            NotificationCenter.getInstance().postMessage(16, texture);
            this.starGameRequest();
        }


        public void starGameRequest()
        {
            //开始匹配
            Singleton<ProtocolControllerManager>.Instance._ladderProtocolController.mathOpponent();
        }

        /// <summary>
        /// Race data goes out under messages 11 and 15, and the race business test data under 405;
        /// all three are posted before LoadScene is called.
        /// </summary>
        public void startGame(RaceDataPVE racedata)
        {
            NotificationCenter.getInstance().postMessage(11, racedata);
            NotificationCenter.getInstance().postMessage(15, racedata);
            NotificationCenter.getInstance().postMessage(405, Singleton<BusinessManager>.Instance._raceBiz.testData);
            SceneManager.GetInstance().LoadScene(SceneType.RACESCENE, false);
        }
        public override void onUpdate()
        {
            base.onUpdate();
            // Advances the matchmaking countdown once per frame by the frame time.
            this.starGameUpdate(Time.deltaTime);
        }

        /*************************开启匹配等待对手计时器***********************/
        public void starGameUpdate(float dt)
        {
            if (!_isStartCountDown) return;
            float oldTimer = _timer;
            // The wait text updates only when the whole-second part changes, or on the first tick,
            // where _timer - dt is exactly 0. Example: going from 0.98 to 1.01 changes the floor
            // from 0 to 1 and shows 2, while the first tick shows 1.
            _timer += dt;
            //秒数变化
            if (Mathf.FloorToInt(oldTimer) != Mathf.FloorToInt(_timer) || _timer-dt==0)
            {
                // Entry 39 is used as a format string, and the number shown is floor(_timer) + 1.
                string cont = string.Format(Singleton<DaoManager>.Instance._commonDao._commonDic[(short)39], Mathf.FloorToInt(this._timer + 1));
                Singleton<CommonViewManager>.Instance.showWaitView(true, cont);
            }

            // A game starts on the first tick where data exists and _timer is above 3. Data that
            // arrives at 1.2 s still waits until just past 3 s.
            if (_raceDataPVE != null)
            {
                //先匹配别人三秒
                if (_timer > 3)
                {
                    Singleton<CommonViewManager>.Instance.showWaitView(false);
                    // The countdown is disarmed here, so startGame runs only once per match.
                    _isStartCountDown = false;
                    startGame(_raceDataPVE);
                }
            }

            // After 10 seconds without a start, the wait view closes and all countdown state
            // resets. Data arriving after that is cleared by the next start.
            if(_timer>10)
            {
                Singleton<CommonViewManager>.Instance.showWaitView(false);
                _isStartCountDown = false;
                _raceDataPVE = null;
                _timer = 0f;
            }
        }

        public override void close()
        {
            base.close();
        }

        /// <summary>
        /// Event 10705 only stores the data, and starGameUpdate decides when to start. 10706 drops
        /// the blur, 10708 leaves for the main view, and 10709 replays the IN clip along with the
        /// resource-bar event.
        /// </summary>
        public override void onReceive(ViewEvent e)
        {
            base.onReceive(e);
            switch (e._eventType)
            {
                case 10701:
                    break;
                case 10707:
                    this.refresh();
                    break;
                case 10705:
                    this._raceDataPVE = (RaceDataPVE)e._bundleData.GetObject();
                    break;
                case 10706:
                    this.closeBlur();
                    break;
                case 10708:
                    startCoroutine(this.toMainView(0.2f));
                    break;
                case 10709:
                    Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31712));
                    this._ani.Play("AM_Ladder_MAIN_IN", 0, 0f);
                    break;
                case 10710:
                    this.start();
                    break;
            }
        }
    }
}
