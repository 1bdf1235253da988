/*
 * Builds and drives the race heads-up display. The constructor takes mode-specific 2D widgets from
 * the prefab pool, using the competition type in the shared race state, and init3DTransform does
 * the same for the 3D layer. init then creates helper views, passes each one this instance, and
 * adds them to _viewList; FixedUpdate ticks every view there and turns the left/right press
 * counters into a steering direction. Touch handlers and keyboardControl set input flags; isAcc,
 * resetDir and useItemId clear their flag when read, so each press is used once. Expected order:
 * constructor, init3DTransform, init, setDefaultDelegate, onInitFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
namespace Race
{
	/// <summary>
	/// Holds two kinds of state: widget references, which the helper views reach through the
	/// instance given to their init, and per-frame input flags that game code polls.
	/// </summary>
	public class FirRacingViewBase : IFirRacingViewC
	{

		public List<Transform> _carTransforms;
		/// <summary>
		/// Filled by setCarBaseList; removeHideCar walks this list, so that setter must run before
		/// it.
		/// </summary>
		public List<CarBase> _cars;
		public List<CarInfo> _carInfos;
		/// <summary>
		/// The helper views below are created by init only for certain competition types and stay
		/// null otherwise. The forwarding methods that use them are only valid in those types.
		/// </summary>
		FirRacingViewRaceStatistics _statistics;
		ResultOfPlayer _resultOfPlayer;
		KnockOutCountDown _knockOutCountDown;
		ItemCountDown _itemCountDown;
		TimeCountDownOfEspecialItem _timeCountDownOfEspecialItem;
		TimeCountDown _timeCountDown;
		TipOfReverse _tipOfReverse;
		ItemBtnAbout _itemBtnAbout;
		/// <summary>
		/// Always created by init. It is the first entry in _viewList, and especialItemData relies
		/// on it.
		/// </summary>
		FirRacingViewBaseShow show;
		/// <summary>
		/// Views are updated in FixedUpdate and torn down in onDestroy/destroy in the order they
		/// were added: the base show, the 3D effect, match info, the reverse tip, then the
		/// mode-specific views.
		/// </summary>
		public List<IFirRacingItem> _viewList = new List<IFirRacingItem>();
		/// <summary>
		/// Replaced only by a buff whose name matches the local user's name; buffs for other cars
		/// do not change it.
		/// </summary>
		public SpecialBuffData _specialBuffData = new SpecialBuffData();

		/// <summary>
		/// First set by the constructor from the race state, then overwritten by init's argument
		/// and again by init3DTransform.
		/// </summary>
		public StageConstant.CompetitionType _type;
		private Image _accRight;
		private Image _accLeft;
		public bool _isDestroy;
		private bool _isRes;
		private bool _isEnd;
		private Image _uiLeftFire;
		private Image _uiRightFire;
		private Image _dirLeftIcon;
		private Image _dirRightIcon;
		private Image _driftLeftIcon;
		private Image _driftRightIcon;
		private GameObject _itemBtn;
		private GameObject _accBtn;
		private Transform _stages2D;
		private Transform _stages3D;
		/// <summary>
		/// Press counters for steering. A press sets its own side to one more than the other side,
		/// so the latest press wins. A release sets that side to 0.
		/// </summary>
		private int _carLeft;
		private int _carRight;
		public Image _itemLeft;
		public Image _itemRight;
		public Image _itemOfEspecial;
		private Text _delay;

		/// <summary>
		/// Leaves every widget reference null, because none of the child lookups in the other
		/// constructor run.
		/// </summary>
		public FirRacingViewBase()
		{
		}

		/// <summary>
		/// Needs the race state's competition type and car count before it is called. Each Find
		/// path must exist under the given transform, or the chained GetComponent call throws on
		/// the null result.
		/// </summary>
		public FirRacingViewBase(Transform transform)
		{
			this._transform = transform;
			//为了ios引导显示策划添加节点嵌套，因此处理UI时需要进行一次查询
			_stages2D = _transform.Find("Stages2D");

            // Starts empty so readers get an empty list before setRankNameList or setCarList
            // supplies one.
            _carInfoList = new List<CarInfo>();


            // The mode comes from the shared race state, not from a parameter. It decides which
            // pooled widgets are fetched and reparented under Stages2D.
            _type = Singleton<BusinessManager>.Instance._raceBiz._competitionType;
            switch (_type)
            {
                // Nothing is created here, so every mode-specific 2D widget stays null for this
                // type.
                case StageConstant.CompetitionType.GHOST://移动端不处理幽灵模式
                    break;
                case StageConstant.CompetitionType.CLASICAL:
                    // Child lookups use paths relative to each fetched widget, so they can run
                    // before the widget is reparented below.
                    _accBtn = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/AccBtn");
                    _accRightButton = _accBtn.transform.Find("AccButtonRight").GetComponent<Button>();
                    _accLeftButton = _accBtn.transform.Find("AccButtonLeft").GetComponent<Button>();
                    _uiLeftFire = _accLeftButton.transform.Find("Fire").GetComponent<Image>();
                    _uiRightFire = _accRightButton.transform.Find("Fire").GetComponent<Image>();
                    _statisticsInfo = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/StatisticsInfo").transform;
                    _gameTime = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/GameTime").transform;
                    _gametimeNum = _gameTime.Find("GameTime/Time").GetComponent<Text>();
                    UIHelper.setParent(_accBtn.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_statisticsInfo.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_gameTime.GetComponent<RectTransform>(), _stages2D);
                    break;
                // Same set as CLASICAL, plus the time countdown panel and the time tip text.
                case StageConstant.CompetitionType.TIME:
                    _accBtn = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/AccBtn");
                    _accRightButton = _accBtn.transform.Find("AccButtonRight").GetComponent<Button>();
                    _accLeftButton = _accBtn.transform.Find("AccButtonLeft").GetComponent<Button>();
                    _uiLeftFire = _accLeftButton.transform.Find("Fire").GetComponent<Image>();
                    _uiRightFire = _accRightButton.transform.Find("Fire").GetComponent<Image>();
                    _timeCountDownNumInfor = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/TimeCountDown").transform;
                    _timeCountDownNum = _timeCountDownNumInfor.Find("TimeCountDown/TimeCountDownNum").GetComponent<Image>();
                    _timeCountDownTen = _timeCountDownNumInfor.Find("TimeCountDown/TimeCountDownTen");
                    _statisticsInfo = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/StatisticsInfo").transform;
                    _gameTime = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/GameTime").transform;
                    _gametimeNum = _gameTime.Find("GameTime/Time").GetComponent<Text>();
                    _timeTip = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/TimeTip").transform;
                    _timeTipCont = _timeTip.Find("TimeTip/Text").GetComponent<Text>();

                    UIHelper.setParent(_accBtn.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_statisticsInfo.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_gameTime.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_timeTip.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_timeCountDownNumInfor.GetComponent<RectTransform>(), _stages2D);
                    break;
                // Same set as CLASICAL, plus the knockout panel. Its countdown, "you out" image
                // and rank text are used by the knockout helper view.
                case StageConstant.CompetitionType.KNOCKOUT:
                    _accBtn = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/AccBtn");
                    _accRightButton = _accBtn.transform.Find("AccButtonRight").GetComponent<Button>();
                    _accLeftButton = _accBtn.transform.Find("AccButtonLeft").GetComponent<Button>();
                    _uiLeftFire = _accLeftButton.transform.Find("Fire").GetComponent<Image>();
                    _uiRightFire = _accRightButton.transform.Find("Fire").GetComponent<Image>();
                    _statisticsInfo = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/StatisticsInfo").transform;
                    _gameTime = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/GameTime").transform;
                    _gametimeNum = _gameTime.Find("GameTime/Time").GetComponent<Text>();
                    _knockOut = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/KnockOUt").transform;
                    _knockOutCountDownNum = _knockOut.Find("KnockOut/KnockOutCountDownNum").GetComponent<Image>();
                    _knockOutCountDownImg = _knockOut.Find("KnockOut/KnockOutCountDown").GetComponent<Image>();
                    _youOut = _knockOut.Find("KnockOut/YouOut").GetComponent<Image>();
                    _knockOutRank = _knockOut.Find("KnockOut/KnockOutRank").GetComponent<Text>();
                    UIHelper.setParent(_accBtn.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_statisticsInfo.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_gameTime.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_knockOut.GetComponent<RectTransform>(), _stages2D);


                    break;
                // The 2D set matches CLASICAL. The pursuit distance tip is added later by
                // init3DTransform.
                case StageConstant.CompetitionType.PURSUIT:
                    _accBtn = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/AccBtn");
                    _accRightButton = _accBtn.transform.Find("AccButtonRight").GetComponent<Button>();
                    _accLeftButton = _accBtn.transform.Find("AccButtonLeft").GetComponent<Button>();
                    _uiLeftFire = _accLeftButton.transform.Find("Fire").GetComponent<Image>();
                    _uiRightFire = _accRightButton.transform.Find("Fire").GetComponent<Image>();
                    _statisticsInfo = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/StatisticsInfo").transform;
                    _gameTime = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/GameTime").transform;
                    _gametimeNum = _gameTime.Find("GameTime/Time").GetComponent<Text>();
                    UIHelper.setParent(_accBtn.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_statisticsInfo.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_gameTime.GetComponent<RectTransform>(), _stages2D);
                    break;
                // No accelerator buttons in this mode, so _accLeftButton and _accRightButton stay
                // null. Item, lock and special-item widgets are built instead.
                case StageConstant.CompetitionType.ITEM:
                    _itemBtn = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/ItemBtn");
                    _itemLeftButton = _itemBtn.transform.Find("ItemButtonLeft").GetComponent<Button>();
                    _itemRightButton = _itemBtn.transform.Find("ItemButtonRight").GetComponent<Button>();
                    _itemLeft = _itemLeftButton.transform.Find("Item").GetComponent<Image>();
                    _itemRight = _itemRightButton.transform.Find("Item").GetComponent<Image>();
                    _itemLeftLock = _itemBtn.transform.Find("ItemBtnLeftLock").GetComponent<Button>();
                    _itemRightLock = _itemBtn.transform.Find("ItemBtnRightLock").GetComponent<Button>();
                    _effectOfEspecialItemLeft = _itemBtn.transform.Find("ItemButtonLeft/EffectOfEspecialItemLeftBtn").transform;
                    _effectOfEspecialItemRight = _itemBtn.transform.Find("ItemButtonRight/EffectOfEspecialItemRightBtn").transform;
                    // Both special-item effects start hidden until an item view turns them on.
                    _effectOfEspecialItemRight.gameObject.SetActive(false);
                    _effectOfEspecialItemLeft.gameObject.SetActive(false);
                    _itemBtnOfEspecial = _itemBtn.transform.Find("ItemBtnOfEspecial").GetComponent<Button>();
                    _itemOfEspecial = _itemBtnOfEspecial.transform.Find("Item").GetComponent<Image>();
                    _itemBtnOfEspecialLock = _itemBtn.transform.Find("ItemBtnOfEspecialLock").GetComponent<Button>();
                    _timeCountDownNumOfEspecialInfo = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/TimeCountDownOfEspecialItem").transform;
                    _timeCountDown1Num0 = _timeCountDownNumOfEspecialInfo.Find("TimeCountDownOfEspecialItem/TimeCountDownNum0").GetComponent<Image>();
                    _timeCountDown2Num = _timeCountDownNumOfEspecialInfo.Find("TimeCountDownOfEspecialItem/TimeCountDown00");
                    _timeCountDown2Num0 = _timeCountDown2Num.Find("0").GetComponent<Image>();
                    _timeCountDown2Num00 = _timeCountDown2Num.Find("00").GetComponent<Image>();
                    _itemStatisticsInfo = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/ItemStatisticsInfo").transform;
                    _itemCountDownNumInfor = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/ItemCountDown").transform;
                    _itemCountDownNum = _itemCountDownNumInfor.Find("ItemCountDown/ItemCountDownNum").GetComponent<Image>();
                    _victory = _itemCountDownNumInfor.Find("ItemCountDown/Victory").GetComponent<Image>();
                    _complete = _itemCountDownNumInfor.Find("ItemCountDown/Complete").GetComponent<Image>();
                    _unCompelet = _itemCountDownNumInfor.Find("ItemCountDown/UnComplete").GetComponent<Image>();
                    _itemCountDownTen = _itemCountDownNumInfor.Find("ItemCountDown/ItemCountDownTen");
                    UIHelper.setParent(_itemBtn.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_timeCountDownNumOfEspecialInfo.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_itemStatisticsInfo.GetComponent<RectTransform>(), _stages2D);
                    UIHelper.setParent(_itemCountDownNumInfor.GetComponent<RectTransform>(), _stages2D);

                    break;
                // LICENSE and TEXTBOOK get only the accelerator buttons, so _statisticsInfo and
                // _gameTime stay null for them.
                case StageConstant.CompetitionType.LICENSE:
                    _accBtn = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/AccBtn");
                    _accRightButton = _accBtn.transform.Find("AccButtonRight").GetComponent<Button>();
                    _accLeftButton = _accBtn.transform.Find("AccButtonLeft").GetComponent<Button>();
                    _uiLeftFire = _accLeftButton.transform.Find("Fire").GetComponent<Image>();
                    _uiRightFire = _accRightButton.transform.Find("Fire").GetComponent<Image>();
                    UIHelper.setParent(_accBtn.GetComponent<RectTransform>(), _stages2D);

                    break;
                case StageConstant.CompetitionType.TEXTBOOK:
                    _accBtn = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant2D/AccBtn");
                    _accRightButton = _accBtn.transform.Find("AccButtonRight").GetComponent<Button>();
                    _accLeftButton = _accBtn.transform.Find("AccButtonLeft").GetComponent<Button>();
                    _uiLeftFire = _accLeftButton.transform.Find("Fire").GetComponent<Image>();
                    _uiRightFire = _accRightButton.transform.Find("Fire").GetComponent<Image>();
                    UIHelper.setParent(_accBtn.GetComponent<RectTransform>(), _stages2D);

                    break;
            }
			// Widgets from here on are looked up for every competition type, directly under the
			// root transform.
			_resultOfPlayerInfor = _transform.Find("ResultOfPlayer");
			_playerVictory = _resultOfPlayerInfor.Find("Victory").GetComponent<Image>();
			_playreFail = _resultOfPlayerInfor.Find("Fail").GetComponent<Image>();

			_attackInfo = _transform.Find("Attack");
			_headPoint = _transform.Find("HeadPoint");
			_driftLeftButton = _transform.Find("DriftLeftButton").GetComponent<Button>();
			_driftRightButton = _transform.Find("DriftRightButton").GetComponent<Button>();
			_dirLeftButton = _transform.Find("LeftButton").GetComponent<Button>();
			_dirRightButton = _transform.Find("RightButton").GetComponent<Button>();

			// Settings, reset and camera each have an outer button and an inner Icon button.
			// setDefaultDelegate wires both to the same handler, so a click on either one works.
			_setButton = _transform.Find("SetBtn").GetComponent<Button>();
			_setBtn = _setButton.transform.Find("Icon").GetComponent<Button>();
			_reSetButton = _transform.Find("ResetBtn").GetComponent<Button>();
			_reSetBtn = _reSetButton.transform.Find("Icon").GetComponent<Button>();
			_cameraViewButton = _transform.Find("CameraView").GetComponent<Button>();
			_cameraViewBtn = _cameraViewButton.transform.Find("Icon").GetComponent<Button>();
			_tipOfReverseInfor = _transform.Find("TipOfReverse/Tip").GetComponent<Image>();
			_tipOfReverseNum = _transform.Find("TipOfReverse/TipCountDownNum").GetComponent<Image>();
			_dirLeftIcon = _dirLeftButton.transform.Find("Icon").GetComponent<Image>();
			_dirRightIcon = _dirRightButton.transform.Find("Icon").GetComponent<Image>();
			_driftLeftIcon = _driftLeftButton.transform.Find("Icon").GetComponent<Image>();
			_driftRightIcon = _driftRightButton.transform.Find("Icon").GetComponent<Image>();
			_delay = _transform.Find("Delay").GetComponent<Text>();
			// Rows under RankList are named by index ("0", "1", …). The loops below address them
			// by that name.
			_rankList = _transform.Find("RankList");
			//排名显示初始化
			for (int i = 0; i < Singleton<BusinessManager>.Instance._raceBiz._carNum; i++)
			{
				// Turns on one row per car. For example, a car count of 4 activates rows 0 to 3;
				// later rows keep whatever active state the prefab gives them.
				_rankList.Find(i + "").gameObject.SetActive(true);
			}
			// The four per-row lists are filled in row order, so index i in each list refers to
			// rank row i.
			for (int ob = 0; ob < Singleton<BusinessManager>.Instance._raceBiz._carNum; ob++)
			{
				string nameStr = "RankList/" + ob + "/Name";
				_rankInfoList.Add(_transform.Find(nameStr).GetComponent<Text>());
				string bgStr = "RankList/" + ob + "/Bg";
				_rankInfoBgList.Add(_transform.Find(bgStr).GetComponent<Image>());
				string headStr = "RankList/" + ob + "/HeadFrame/Image";
				_rankInfoHeadList.Add(_transform.Find(headStr).GetComponent<Image>());
				string especialIconStr = "RankList/" + ob + "/EspecialItemIcon";
				_rankInfoEspecialList.Add(_transform.Find(especialIconStr).GetComponent<Image>());
			}
			//主界面屏蔽
			if (Singleton<BusinessManager>.Instance._raceBiz._stageId == 100)
			{
				_driftLeftButton.gameObject.SetActive(false);
				_driftRightButton.gameObject.SetActive(false);
				_accBtn.gameObject.SetActive(false);
				_setButton.gameObject.SetActive(false);
				_rankList.gameObject.SetActive(false);
				_transform.Find("SmallMapNode").gameObject.SetActive(false);
			}
			// Stage 101 keeps drift and accelerator controls but hides the settings button and the
			// rank list.
			if (Singleton<BusinessManager>.Instance._raceBiz._stageId == 101)
			{
				_setButton.gameObject.SetActive(false);
				_rankList.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Race time plus _colisionTime, recomputed on every setTime call.
		/// </summary>
		public float _time { get; private set; }

		/// <summary>
		/// Added into _time only when setTime runs, so a change here shows up on the next setTime
		/// call.
		/// </summary>
		public float _colisionTime { get; set; }

		public int _rank { get; private set; }

		public int _totalRank { get; private set; }

		public List<CarInfo> _carInfoList { get; private set; }

		/// <summary>
		/// One-based lap shown to the player, capped at _totalCircleNum by setCircle.
		/// </summary>
		public int _circleNum { get; private set; }
		public int _totalCircleNum { get; private set; }

		public float _nos { get; private set; }

		public float _carDistance { get; private set; }

		public float _fastestLapTime { get; private set; }

		/// <summary>
		/// Start countdown in seconds. init sets it to 5, countDown notifications snap it to 3, 2
		/// or 1, and FixedUpdate lowers it until it drops below 0.
		/// </summary>
		public float _startTimer { get; private set; }

		public float _remainTime { get; private set; }

		public bool _isCollisoin { get; private set; }

		public virtual bool _randomAnimSwitch { get; set; }

		/// <summary>
		/// Steering result worked out each FixedUpdate: -1 when left leads, 1 when right leads, 0
		/// when neither is held.
		/// </summary>
		public virtual int _carDir { get; private set; }

		/// <summary>
		/// True while a drift button or Space is held.
		/// </summary>
		public virtual bool _isDirt { get; private set; }

		public virtual bool _isPause { get; private set; }

		/// <summary>
		/// Set by the reset button and cleared by resetDir, so each click yields one true read.
		/// </summary>
		private bool reset;

		/// <summary>
		/// Defaults to 0. init puts this value into the settle view's bundle, so setStageId must
		/// run before init for that bundle to carry the real id.
		/// </summary>
		public byte _stageId { get; private set; }

		public SceneLoader _sceneLoader { get; private set; }

		public void setGamePause(bool isPause)
		{
			_isPause = isPause;
		}

		/// <summary>
		/// One-shot read: returns true once per pending press and clears the flag. Two presses
		/// before a read still give only one true.
		/// </summary>
		public bool isAcc()
		{

			if (_isAcc)
			{
				_isAcc = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// True for every mode except ITEM. It chooses the accelerator or item path in init,
		/// setNOSBar and keyboardControl.
		/// </summary>
		public bool _isSpeed { get; private set; }

		/// <summary>
		/// Public, so other code can also raise or clear it directly; isAcc consumes it.
		/// </summary>
		public bool _isAcc = false;

		private bool _isUseItem = false;


		/// <summary>
		/// Run after the constructor, because it reads the fire images found there. The type
		/// argument replaces _type; most later checks in this method, however, read the race
		/// state's type rather than the argument.
		/// </summary>
		public void init(StageConstant.CompetitionType type)
		{
			_type = type;
			if (type != StageConstant.CompetitionType.ITEM)
			{
				// Left false for ITEM, which sends init into the item-only branch at the end.
				_isSpeed = true;
			}

			_startTimer = 5;

			show = new FirRacingViewBaseShow();
			show.init(this);
			_viewList.Add(show);

			FirRacingView3DEffect view3DEffect = new FirRacingView3DEffect();
			view3DEffect.init(this);
			_viewList.Add(view3DEffect);
			FirRacingMatchInfo matchInfoEffect = new FirRacingMatchInfo();
			matchInfoEffect.init(this);
			_viewList.Add(matchInfoEffect);

			// The pause view gets this instance under the "BaseView" key.
			Bundle pauserBundle = new Bundle();
			pauserBundle.PutObject("BaseView", this);
			Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RACEPAUSE, pauserBundle);


			_tipOfReverse = new TipOfReverse();
			_tipOfReverse.init(this);
			_viewList.Add(_tipOfReverse);

			if (_isSpeed)
			{
				// Both accelerator fire images share one sprite. The null checks cover modes whose
				// constructor branch created no accelerator buttons.
				Sprite rightItemSp = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_danQiTuBiao.png");
				if (_uiRightFire != null)
				{
					_uiRightFire.sprite = rightItemSp;
				}
				if (_uiLeftFire != null)
				{
					_uiLeftFire.sprite = rightItemSp;
				}
				if (type == StageConstant.CompetitionType.TIME)
				{//计时赛专属
					TimeTipView timeTipView = new TimeTipView();
					timeTipView.init(this);
					_viewList.Add(timeTipView);
				}
				// PURSUIT and LICENSE are the two modes for which init3DTransform creates the
				// _tipDistance widgets this view uses.
				if (type == StageConstant.CompetitionType.PURSUIT || type == StageConstant.CompetitionType.LICENSE)
				{//追击专属
					TipDistanceOfTheFrontCat tipDistanceOfTheFrontCat = new TipDistanceOfTheFrontCat();
					tipDistanceOfTheFrontCat.init(this);
					_viewList.Add(tipDistanceOfTheFrontCat);
				}
				//道具赛没有统计界面
				if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.ITEM
					&& Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.LICENSE
					&& Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.GHOST 
					&& Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.TEXTBOOK)
				{
					// Statistics and the settle view are made for every non-ITEM mode except
					// LICENSE, GHOST and TEXTBOOK. The bundle carries _stageId as it stands right
					// now.
					Bundle bundleSettle = new Bundle();
					bundleSettle.PutByte("stageId", _stageId);
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.RACESETTLE, bundleSettle);

					_statistics = new FirRacingViewRaceStatistics();
					_statistics.init(this);
					_viewList.Add(_statistics);
					//擂台赛没有通关星星的显示
					if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.KNOCKOUT)
					{
						// Stays null in KNOCKOUT, which is why isRuningOver null-checks it and
						// updateStar checks the type.
						_resultOfPlayer = new ResultOfPlayer();
						_resultOfPlayer.init(this);
						_viewList.Add(_resultOfPlayer);
					}

					if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.TIME)
					{//计时赛专属
						// Created only for TIME, so timeCountDownNum and timeResult work only in
						// that mode.
						_timeCountDown = new TimeCountDown();
						_timeCountDown.init(this);
						_viewList.Add(_timeCountDown);
					}
				}

				//执照赛倒计时专属
				if (type == StageConstant.CompetitionType.LICENSE)
				{
					// LICENSE gets its own countdown view and opens the license settle view. It
					// has no statistics or result-of-player view.
					LicenseCountDown licenseCountDown = new LicenseCountDown();
					licenseCountDown.init(this);
					_viewList.Add(licenseCountDown);
					//结算界面
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LICENSE_SETTEL);
				}
				else if (type == StageConstant.CompetitionType.KNOCKOUT)
				{//擂台赛专属
					// Created only for KNOCKOUT, so the knockOut forwarding methods are valid only
					// in that mode.
					_knockOutCountDown = new KnockOutCountDown();
					_knockOutCountDown.init(this);
					_viewList.Add(_knockOutCountDown);
				}
				else if (type == StageConstant.CompetitionType.LICENSE)
				{//执照赛结算界面
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LICENSE_SETTEL);
				}
			}
			else
			{//道具赛专属
				// ITEM mode uses these views in place of the statistics, result and settle views
				// built for racing modes, so _statistics stays null here.
				ItemStatisticsInfo itemStatisticsInfo = new ItemStatisticsInfo();
				itemStatisticsInfo.init(this);
				_viewList.Add(itemStatisticsInfo);
				_itemCountDown = new ItemCountDown();
				_itemCountDown.init(this);
				_viewList.Add(_itemCountDown);
				Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.ITEM_SETTLE);

				_itemBtnAbout = new ItemBtnAbout();
				_itemBtnAbout.init(this);
				_viewList.Add(_itemBtnAbout);

				_timeCountDownOfEspecialItem = new TimeCountDownOfEspecialItem();
				_timeCountDownOfEspecialItem.init(this);
				_viewList.Add(_timeCountDownOfEspecialItem);
			}
			// Every mode registers countDown, which snaps _startTimer to the value sent with the
			// notification.
			NotificationCenter.getInstance().regNotify(13, countDown);
		}
		//擂台显示
		public void knockOutCountDownNum(int countDownNum)
		{
			// Forwards directly without a null check, so it requires KNOCKOUT mode.
			_knockOutCountDown.refreshCountDownNum(countDownNum);
		}
		//倒车出入信息
		public void tipDataOfCarRunning(int numOfReverse)
		{
			// _tipOfReverse is created in every mode, so this forward is always backed after init.
			_tipOfReverse.isShowTipOfReverse(numOfReverse);
		}
		//比赛结束
		public void isRuningOver(bool isOver)
		{
			if (_resultOfPlayer != null)
			{
				_resultOfPlayer.isRuningOver(isOver);
			}
		}
		//擂台赛排名
		public void knockOutRankNum(int knockOutrankNum)
		{
			_knockOutCountDown.refreshKnockOutRank(knockOutrankNum);
		}
		//擂台赛排名判定
		public void knockOutShowVictory(bool isshow)
		{
			_knockOutCountDown.showVictory(isshow);
		}

		/// <summary>
		/// Every buff goes to the show view, but only one with the local user's name replaces
		/// _specialBuffData.
		/// </summary>
		public void especialItemData(SpecialBuffData sbd)
		{
			show.getEspecialItemData(sbd);
			if (sbd.name == Singleton<EntityManager>.Instance._userEntity._name)
			{
				_specialBuffData = sbd;
			}
		}

		//道具赛倒计时显示
		public void itemCountDownNum(int countDownNum)
		{
			// Requires ITEM mode, the only mode in which _itemCountDown exists.
			_itemCountDown.refreshCountDownNum(countDownNum);
		}

		public void itemResult(int result)
		{
			_itemCountDown.itemResult(result);
		}
		//计时赛倒计时显示
		public void timeCountDownNum(int countDownNum)
		{
			// Requires TIME mode, the only mode in which _timeCountDown exists.
			_timeCountDown.refreshCountDownNum(countDownNum);
		}

		//计时赛结果
		public void timeResult(bool isWin)
		{
			_timeCountDown.timeResult(isWin);
		}

		public void setStageId(byte stageId)
		{
			_stageId = stageId;
		}
		/// <summary>
		/// The payload must be a boxed int, or the cast throws. Values other than 3, 2 and 1 leave
		/// _startTimer unchanged.
		/// </summary>
		bool countDown(int i, object o)
		{
			switch ((int)o)
			{
				case 3:
					_startTimer = 3.0f;
					break;
				case 2:
					_startTimer = 2.0f;
					break;
				case 1:
					_startTimer = 1.0f;
					break;
			}
			return false;
		}

		public Transform _player { get; private set; } //player

		public List<Transform> _others { get; private set; } //others

		public string _mapName { get; private set; }

		public virtual void setMapInfor(string mapName, Transform player, List<Transform> others)
		{
			this._player = player;
			this._others = others;
			this._mapName = mapName;
		}

		/// <summary>
		/// Adds the collision time on top, so a time of 42.5 with _colisionTime 3 stores 45.5.
		/// </summary>
		public virtual void setTime(float time)
		{
			this._time = time + this._colisionTime;
		}

		public void setRemainTime(float time)
		{
			this._remainTime = time;
		}

		/// <summary>
		/// Only checks for destruction; scores are not stored here.
		/// </summary>
		public virtual void setScores(float scores)
		{
			if (this._isDestroy)
			{
				return;
			}
		}

		/// <summary>
		/// Negative input is clamped to 0, then the one-based lap is capped at the total. With a
		/// total of 3: input 0 gives 1, input 2 gives 3, input 5 gives 3, input -1 gives 1. If
		/// setTotalCircle has not run, the total is 0 and the result is 0.
		/// </summary>
		public virtual void setCircle(int circle)
		{
			if (this._isDestroy)
			{
				return;
			}
			if (circle < 0)
			{
				circle = 0;
			}
			//当前圈数加一，如果当前圈数+1比总圈数大，那么使用总圈数，不然值为当前圈数加一


			this._circleNum = (circle + 1 <= _totalCircleNum) ? circle + 1 : _totalCircleNum;


		}

		/// <summary>
		/// Must run before setCircle, because that method caps against this value.
		/// </summary>
		public virtual void setTotalCircle(int circle)
		{
			if (this._isDestroy)
			{
				return;
			}
			_totalCircleNum = circle;
		}

		public float _carSpeed { get; private set; }

		/// <summary>
		/// Unlike most setters, this one has no destruction check.
		/// </summary>
		public virtual void setSpeed(float speed)
		{
			_carSpeed = speed;
		}

		public virtual void setRank(int rank)
		{
			if (this._isDestroy)
			{
				return;
			}
			this._rank = rank;
		}

		/// <summary>
		/// Stores the total, then has UIPrintTool render it into the _totalRankList images using
		/// the "common" name list.
		/// </summary>
		public virtual void setTotal(int total)
		{
			if (this._isDestroy)
			{
				return;
			}
			this._totalRank = total;
			UIPrintTool.PrintFromRight(this._totalRank, this._totalRankList, RacingViewName.Instance().getNameList("common"));
		}

		/// <summary>
		/// Only non-ITEM modes store the value. Above 0.1 the fire icons turn white, otherwise
		/// gray: 0.1 gives gray, 0.15 gives white. The null checks cover modes without accelerator
		/// buttons.
		/// </summary>
		public virtual void setNOSBar(float num)
		{
			if (this._isDestroy)
			{
				return;
			}

			if (_isSpeed)
			{
				_nos = num;
				if (num > 0.1f)
				{
					if (_uiLeftFire != null)
					{
						_uiLeftFire.color = Color.white;
					}
					if (_uiRightFire != null)
					{
						_uiRightFire.color = Color.white;
					}
				}
				else
				{
					if (_uiLeftFire != null)
					{
						_uiLeftFire.color = Color.gray;
					}
					if (_uiRightFire != null)
					{
						_uiRightFire.color = Color.gray;
					}
				}

			}
		}





		/// <summary>
		/// Stores the caller's list reference, so later changes the caller makes to that list are
		/// visible here.
		/// </summary>
		public void setRankNameList(List<CarInfo> nameList)
		{
			if (this._isDestroy)
			{
				return;
			}
           
			this._carInfoList = nameList;       


		}

		/// <summary>
		/// Shares _carInfoList with setRankNameList; whichever of the two runs last decides the
		/// list.
		/// </summary>
		public void setCarList(List<Transform> carTransforms, List<CarInfo> carInfos)
		{
			this._carTransforms = carTransforms;
			this._carInfoList = carInfos;
		}

		/// <summary>
		/// The start timer runs before the destruction check, so it keeps counting down after the
		/// view is destroyed.
		/// </summary>
		public virtual void FixedUpdate()
		{
			if (_startTimer >= 0)
			{
				_startTimer -= Time.fixedDeltaTime;
			}

			if (this._isDestroy)
			{
				return;
			}
			for (int k = 0; k < _viewList.Count; k++)
			{
				_viewList[k].update(Time.deltaTime);
			}

			// Example: hold left (left 1, right 0), then press right (right 2) and the result is
			// 1. Release right (right 0) and it goes back to -1. Both sides are equal only when
			// both are 0.
			if (_carLeft > _carRight)
			{
				_carDir = -1;
			}
			else if (_carRight > _carLeft)
			{
				_carDir = 1;
			}
			else
			{
				_carDir = 0;
			}
		}

		public virtual void Update()
		{

			if (this._isDestroy)
			{
				return;
			}
		}

		public void setDistance(float distance)
		{
			this._carDistance = distance;
		}

		/// <summary>
		/// Key polling must happen once per rendered frame, because Input.GetKeyDown and GetKeyUp
		/// are true only on the frame of the change.
		/// </summary>
		public void OnUpdate()
		{
			if (this._isDestroy)
			{
				return;
			}

			keyboardControl();
		}

		public void startGame()
		{
			this._isPause = false;
		}

		/// <summary>
		/// Event type 1 clears pause and shows both the 2D and 3D roots again; other types are
		/// ignored.
		/// </summary>
		public void onReceiveEvent(object sender, ViewEvent viewEvent)
		{
			switch (viewEvent._eventType)
			{
				case 1:
					this._isPause = false;
					this.setShow(true);
					break;
			}
		}

		public void setGameEnd(bool isEnd)
		{
			this._isEnd = isEnd;
		}
		/// <summary>
		/// Needs the 3D root to contain Shake/Stages3D and Shake/nos. The 3D widgets are fetched by
		/// the race state's type, just like the constructor does for 2D.
		/// </summary>
		public void init3DTransform(Transform transform)
		{
			this._transform3D = transform;
			//为了ios引导显示策划添加节点嵌套，因此处理UI时需要进行一次查询
			_stages3D = _transform3D.Find("Shake/Stages3D");
			_type = Singleton<BusinessManager>.Instance._raceBiz._competitionType;
			switch (_type)
			{
				case StageConstant.CompetitionType.GHOST://移动端不处理幽灵模式
					break;
				case StageConstant.CompetitionType.CLASICAL:
					_circle = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/Circle").transform;
					_circleInfo = _circle.Find("Circle/CircleInfo").GetComponent<Text>();
					_n2o = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/N2O").transform;

					//自动驾驶
					if (DebugConfig.s_isDebugMode)
					{
						// Outside ITEM, the auto-drive widget is built only in debug mode, so
						// _autoDriveBtn can stay null in release builds.
						_autoDrive = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/AutoDrive").transform;
						_autoDriveBtn = _autoDrive.transform.Find("AutoDrive").GetComponent<Button>();
						_autoDriveIcon = _autoDriveBtn.transform.Find("Icon").GetComponent<Image>();
						_autoDriveIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_ziDong.png");
						// Auto-drive starts off, with its plain icon, every time the widget is
						// built.
						isAuto = false;
						UIHelper.setParent(_autoDrive.GetComponent<RectTransform>(), _stages3D);
					}
					UIHelper.setParent(_circle.GetComponent<RectTransform>(), _stages3D);
					UIHelper.setParent(_n2o.GetComponent<RectTransform>(), _stages3D);

					break;
				case StageConstant.CompetitionType.TIME:
					_circle = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/Circle").transform;
					_circleInfo = _circle.Find("Circle/CircleInfo").GetComponent<Text>();
					_n2o = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/N2O").transform;
					if (DebugConfig.s_isDebugMode)
					{
						_autoDrive = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/AutoDrive").transform;
						_autoDriveBtn = _autoDrive.transform.Find("AutoDrive").GetComponent<Button>();
						_autoDriveIcon = _autoDriveBtn.transform.Find("Icon").GetComponent<Image>();
						_autoDriveIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_ziDong.png");
						isAuto = false;
						UIHelper.setParent(_autoDrive.GetComponent<RectTransform>(), _stages3D);
					}
					UIHelper.setParent(_circle.GetComponent<RectTransform>(), _stages3D);
					UIHelper.setParent(_n2o.GetComponent<RectTransform>(), _stages3D);

					break;
				case StageConstant.CompetitionType.KNOCKOUT:
					// KNOCKOUT has no lap widget, so _circle stays null in this mode.
					_n2o = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/N2O").transform;
					if (DebugConfig.s_isDebugMode)
					{
						_autoDrive = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/AutoDrive").transform;
						_autoDriveBtn = _autoDrive.transform.Find("AutoDrive").GetComponent<Button>();
						_autoDriveIcon = _autoDriveBtn.transform.Find("Icon").GetComponent<Image>();
						_autoDriveIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_ziDong.png");
						isAuto = false;
						UIHelper.setParent(_autoDrive.GetComponent<RectTransform>(), _stages3D);
					}
					UIHelper.setParent(_n2o.GetComponent<RectTransform>(), _stages3D);
					break;
				case StageConstant.CompetitionType.PURSUIT:
					_circle = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/Circle").transform;
					_circleInfo = _circle.Find("Circle/CircleInfo").GetComponent<Text>();
					_n2o = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/N2O").transform;
					if (DebugConfig.s_isDebugMode)
					{
						_autoDrive = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/AutoDrive").transform;
						_autoDriveBtn = _autoDrive.transform.Find("AutoDrive").GetComponent<Button>();
						_autoDriveIcon = _autoDriveBtn.transform.Find("Icon").GetComponent<Image>();
						_autoDriveIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_ziDong.png");
						isAuto = false;
						UIHelper.setParent(_autoDrive.GetComponent<RectTransform>(), _stages3D);
					}
					_tipDistance = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/TipDistanceOfTheFrontCar").transform;
					_tipDistanceIfor = _tipDistance.Find("TipDistanceOfTheFrontCar").GetComponent<Text>();
					UIHelper.setParent(_circle.GetComponent<RectTransform>(), _stages3D);
					UIHelper.setParent(_n2o.GetComponent<RectTransform>(), _stages3D);
					UIHelper.setParent(_tipDistance.GetComponent<RectTransform>(), _stages3D);

					break;
				// ITEM always gets auto-drive and never gets the N2O widget.
				case StageConstant.CompetitionType.ITEM:
					_circle = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/Circle").transform;
					_circleInfo = _circle.Find("Circle/CircleInfo").GetComponent<Text>();
					_autoDrive = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/AutoDrive").transform;
					_autoDriveBtn = _autoDrive.transform.Find("AutoDrive").GetComponent<Button>();
					_autoDriveIcon = _autoDriveBtn.transform.Find("Icon").GetComponent<Image>();
					_autoDriveIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_ziDong.png");
					isAuto = false;
					UIHelper.setParent(_circle.GetComponent<RectTransform>(), _stages3D);
					UIHelper.setParent(_autoDrive.GetComponent<RectTransform>(), _stages3D);
					break;
				// LICENSE has no lap widget; its countdown and distance tip take its place.
				case StageConstant.CompetitionType.LICENSE:
					_liceseCountDown = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/LicenseCountDown").transform;
					_tipDistance = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/TipDistanceOfTheFrontCar").transform;
					_tipDistanceIfor = _tipDistance.Find("TipDistanceOfTheFrontCar").GetComponent<Text>();
					_n2o = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/N2O").transform;
					UIHelper.setParent(_n2o.GetComponent<RectTransform>(), _stages3D);
					UIHelper.setParent(_liceseCountDown.GetComponent<RectTransform>(), _stages3D);
					UIHelper.setParent(_tipDistance.GetComponent<RectTransform>(), _stages3D);
					break;
				case StageConstant.CompetitionType.TEXTBOOK:
					_circle = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/Circle").transform;
					_circleInfo = _circle.Find("Circle/CircleInfo").GetComponent<Text>();
					_n2o = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/RaceScene/StagesConstant3D/N2O").transform;
					UIHelper.setParent(_circle.GetComponent<RectTransform>(), _stages3D);
					UIHelper.setParent(_n2o.GetComponent<RectTransform>(), _stages3D);
					break;
			}
			_nosPoint = _transform3D.Find("Shake/nos");
			// The nos prefab is added as a child of the Shake/nos node; _mathInfo keeps the new
			// child's transform.
			_mathInfo = UIHelper.addChild(_nosPoint.gameObject, "UI/Prefab/RaceScene/nos").transform;
			_shake = _transform3D.Find("Shake");
			// Same stage ids as the 2D checks in the constructor: 100 hides both the lap and N2O
			// widgets, 101 hides only the lap widget.
			if (Singleton<BusinessManager>.Instance._raceBiz._stageId == 100)
			{
				_circle.gameObject.SetActive(false);
				_n2o.gameObject.SetActive(false);
			}
			if (Singleton<BusinessManager>.Instance._raceBiz._stageId == 101)
			{
				_circle.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Call after both the constructor and init3DTransform, because it binds buttons created by
		/// each. Item buttons use PointerDown, so an item fires on press, not on release.
		/// </summary>
		public void setDefaultDelegate()
		{
			UIHelper.addListener(_setButton, onClickSet);
			UIHelper.addListener(_setBtn, onClickSet);
			UIHelper.addListener(_reSetButton, onClickReset);
			UIHelper.addListener(_reSetBtn, onClickReset);
			if (_type == StageConstant.CompetitionType.ITEM)
			{
				UIHelper.BindButtonEvent(_itemLeftButton, EventTriggerType.PointerDown, baseEventData =>
				{
					onClickItem(0);
				});
				UIHelper.BindButtonEvent(_itemRightButton, EventTriggerType.PointerDown, baseEventData =>
				{
					onClickItem(1);
				});
			}
			else
			{
				if (_accLeftButton != null)
				{
					UIHelper.BindButtonEvent(_accLeftButton, EventTriggerType.PointerDown, onClickAccBtn);
				}

				if (_accRightButton != null)
				{
					UIHelper.BindButtonEvent(_accRightButton, EventTriggerType.PointerDown, onClickAccBtn);
				}
			}
			UIHelper.addListener(_cameraViewButton, onClickCameView);
			UIHelper.addListener(_cameraViewBtn, onClickCameView);
			// && binds tighter than ||, so this reads ITEM, or debug mode in any type except
			// LICENSE. That mirrors where init3DTransform builds _autoDriveBtn.
			if (_type == StageConstant.CompetitionType.ITEM || DebugConfig.s_isDebugMode && _type != StageConstant.CompetitionType.LICENSE)
			{
				UIHelper.BindButtonEvent(_autoDriveBtn, EventTriggerType.PointerUp, onClickAutoCameView);
			}
			// Both drift buttons share the same handlers, so pressing either one swaps both drift
			// icons.
			UIHelper.BindButtonEvent(_driftLeftButton, EventTriggerType.PointerDown, onClickDownDrift);
			UIHelper.BindButtonEvent(_driftLeftButton, EventTriggerType.PointerUp, onClickUpDrift);
			UIHelper.BindButtonEvent(_driftRightButton, EventTriggerType.PointerDown, onClickDownDrift);
			UIHelper.BindButtonEvent(_driftRightButton, EventTriggerType.PointerUp, onClickUpDrift);
			UIHelper.BindButtonEvent(_dirLeftButton, EventTriggerType.PointerDown, onClickDownLeft);
			UIHelper.BindButtonEvent(_dirLeftButton, EventTriggerType.PointerUp, onClickUpDirLeft);
			UIHelper.BindButtonEvent(_dirRightButton, EventTriggerType.PointerDown, onClickDownRight);
			UIHelper.BindButtonEvent(_dirRightButton, EventTriggerType.PointerUp, onClickUpDirRight);
		}

		/// <summary>
		/// Loads the rank digit sprites, turns on random animation, shows the 2D root and posts
		/// notification 101 with this instance as its payload.
		/// </summary>
		public void onInitFinish()
		{
			initName();
			this._randomAnimSwitch = true;
			this._transform.gameObject.SetActive(true);
			NotificationCenter.getInstance().postMessage(101, this);
		}

		/// <summary>
		/// Sets the flag before calling each view's destroyObj, so the setters and update loops
		/// stop even while the teardown is running.
		/// </summary>
		public void onDestroy()
		{
			this._isDestroy = true;
			for (int i = 0; i < _viewList.Count; i++)
			{
				_viewList[i].destroyObj();
			}
		}

		/// <summary>
		/// Calls each view's destroyEvent first and sets the flag afterwards; it does not call
		/// destroyObj.
		/// </summary>
		public void destroy()
		{
			for (int i = 0; i < _viewList.Count; i++)
			{
				_viewList[i].destroyEvent();
			}
			this._isDestroy = true;
		}

		//道具赛道具点击
		public Button _itemLeftButton { get; private set; }

		public Button _itemRightButton { get; private set; }

		public Button _itemBtnOfEspecial { get; private set; }

		public Button _itemBtnOfEspecialLock { get; private set; }

		public Button _itemLeftLock { get; private set; }

		public Button _itemRightLock { get; private set; }

		//加速/普通模式
		public Button _accRightButton { get; private set; }

		public Button _accLeftButton { get; private set; }

		//漂移
		public Button _driftLeftButton { get; private set; }

		public Button _driftRightButton { get; private set; }

		//方向控制
		public Button _dirLeftButton { get; private set; }

		public Button _dirRightButton { get; private set; }

		public Button _pauseButton { get; private set; }

		public Button _setButton { get; private set; }

		public Button _setBtn { get; private set; }

		public Button _reSetButton { get; private set; }

		public Button _reSetBtn { get; private set; }

		public Button _cameraViewButton { get; private set; }

		public Button _cameraViewBtn { get; private set; }

		public bool _isExitGame{ get; set; }

		//自动驾驶
		public Transform _autoDrive { get; private set; }

		public Button _autoDriveBtn { get; private set; }

		/// <summary>
		/// The four rank-row lists are filled in row order by the constructor; _totalRankList is
		/// the target of setTotal's printing.
		/// </summary>
		public List<Image> _totalRankList = new List<Image>();
		public List<Text> _rankInfoList = new List<Text>();
		public List<Image> _rankInfoBgList = new List<Image>();
		public List<Image> _rankInfoHeadList = new List<Image>();
		public List<Image> _rankInfoEspecialList = new List<Image>();
		/// <summary>
		/// As a field initializer, this reads the user head data before any constructor body runs.
		/// </summary>
		private List<HeadData> _headData = Singleton<DaoManager>.Instance._userDao._head;
		private List<Sprite> _currentRankNameList = new List<Sprite>();
		private List<Sprite> _totalRankName = new List<Sprite>();
		public Transform _transform { get; private set; }
		public Transform _transform3D { get; private set; }
		public Transform _resultOfPlayerInfor { get; private set; }
		public Image _playerVictory { get; private set; }
		public Image _playreFail { get; private set; }
		public Transform _shake { get; private set; }

		public Transform _attackInfo { get; private set; }

		public Transform _headPoint { get; private set; }

		public Transform _nosPoint { get; private set; }

		public Transform _mathInfo { get; private set; }

		//对战信息UI
		public Transform _statisticsInfo { get; private set; }

		public Transform _itemStatisticsInfo { get; private set; }

		//比赛时间定义
		public Transform _gameTime { get; private set; }

		public Text _gametimeNum { get; set; }

		//擂台
		public Transform _knockOut { get; private set; }

		public Image _knockOutCountDownNum { get; set; }

		public Image _knockOutCountDownImg { get; set; }

		public Image _youOut { get; set; }

		public Text _knockOutRank { get; set; }

		//道具赛专属
		public Transform _timeCountDownNumOfEspecialInfo { get; private set; }

		public Image _timeCountDown1Num0 { get; set; }

		public Image _timeCountDown2Num0 { get; set; }

		public Image _timeCountDown2Num00 { get; set; }

		public Transform _timeCountDown2Num { get; set; }

		public Transform _effectOfEspecialItemLeft { get; set; }

		public Transform _effectOfEspecialItemRight { get; set; }

		public Transform _timeCountDownNumInfor { get; private set; }

		public Image _timeCountDownNum { get; set; }

		public Transform _timeCountDownTen { get; set; }

		public Transform _itemCountDownNumInfor { get; private set; }

		public Image _itemCountDownNum { get; set; }

		public Image _victory { get; set; }

		public Image _complete { get; set; }

		public Image _unCompelet { get; set; }

		public Image _autoDriveIcon { get; set; }

		public Transform _itemCountDownTen { get; set; }

		//追击倒计时消息
		public Transform _tipDistance { get; private set; }

		public Text _tipDistanceIfor { get; set; }

		//排名列表
		private Transform _rankList { get; set; }

		public Transform _circle { get; set; }


		//执照倒计时
		public Transform _liceseCountDown { get; set; }
		public Text _circleInfo { get; set; }

		public Transform _n2o { get; private set; }

		public Text _timeTipCont { get; set; }
		public Transform _timeTip { get; set; }

		//倒车出入
		public Image _tipOfReverseInfor { get; private set; }
		public Image _tipOfReverseNum { get; set; }


		/// <summary>
		/// Holds the pending item slot (0 left, 1 right), or -1 once it has been read.
		/// </summary>
		private int _useItemId { get; set; }

		/// <summary>
		/// One-shot read. After pressing the right item it returns 1 and resets to -1, and later
		/// reads return -1 until the next press.
		/// </summary>
		public int useItemId
		{
			get
			{
				if (_useItemId >= 0)
				{
					int usItemId = _useItemId;
					_useItemId = -1;
					return usItemId;
				}
				return _useItemId;
			}
		}
		public Dictionary<int, int> itemMap { get; set; }


		public bool isUseSpecialItem { get; set; }

		public int specialItemId { get; set; }

		public int _specialItemCountDown { get; set; }

		/// <summary>
		/// Appends ten sprites named an-rank-0 to an-rank-9 in order, so index i holds the sprite
		/// for digit i. Each call appends another ten.
		/// </summary>
		private void initName()
		{

			string initStr;
			Sprite loadSprite;

			for (int i = 0; i < 10; i++)
			{
				initStr = "UITexture/RaceScene/Base/RaceTextures/an-rank-" + i.ToString();
				loadSprite = MonoSingleton<PrefabPool>.Instance.getPrefab<Sprite>(initStr);
				this._currentRankNameList.Add(loadSprite);
			}

		}

		//道具响应了
		void onClickItem(int id)
		{
			_useItemId = id;
		}

		/// <summary>
		/// Setting left to one more than right makes left the newest press. For example, with right
		/// at 2, left becomes 3 and wins.
		/// </summary>
		void onClickDownLeft(BaseEventData eventData)
		{
			_carLeft = _carRight + 1;
			_dirLeftIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_fangXiangJianAnXia.png");
		}

		/// <summary>
		/// Releasing sets the counter to 0, so a side that is still held takes over.
		/// </summary>
		void onClickUpDirLeft(BaseEventData eventData)
		{
			_carLeft = 0;
			_dirLeftIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_fangXiangJian.png");
		}

		void onClickDownRight(BaseEventData eventData)
		{
			_carRight = _carLeft + 1;
			_dirRightIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_fangXiangJianAnXia.png");
		}

		void onClickUpDirRight(BaseEventData eventData)
		{
			_carRight = 0;
			_dirRightIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_fangXiangJian.png");
		}

		void onClickDownDrift(BaseEventData eventData)
		{
			_isDirt = true;
			_driftLeftIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_shaCheAnJianAnXia.png");
			_driftRightIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_shaCheAnJianAnXia.png");
		}

		void onClickUpDrift(BaseEventData eventData)
		{
			_isDirt = false;
			_driftLeftIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_shaCheAnJian.png");
			_driftRightIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_shaCheAnJian.png");
		}

		/// <summary>
		/// Always sends the pause view event, but in ITEM mode the local pause flag is left
		/// unchanged.
		/// </summary>
		void onClickSet()
		{
			AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
			if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.ITEM)
			{
				setGamePause(true);
			}
			ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.RACEPAUSE, 1);
			Singleton<EventCenter>.Instance.send(viewEvent);
		}

		/// <summary>
		/// Only raises the flag; resetDir reports and clears it.
		/// </summary>
		void onClickReset()
		{
			reset = true;
			AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
		}

		void onClickCameView()
		{
			NotificationCenter.getInstance().notify(23, null);
		}
		bool isAuto = false;

		/// <summary>
		/// Flips the flag, notifies 24 with the new value, and swaps the icon to match.
		/// </summary>
		void onClickAutoCameView(BaseEventData eventData)
		{
			isAuto = !isAuto;
			NotificationCenter.getInstance().notify(24, isAuto);
			if (isAuto)
			{
				_autoDriveIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_ziDongXuanZhong.png");
			}
			else
			{
				_autoDriveIcon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", "biSai_ziDong.png");
			}
		}

		void onClickAccBtn(BaseEventData eventData)
		{
			_isAcc = true;
		}

		/// <summary>
		/// Mirrors the touch controls. Space drives drift without changing icons. The up arrow uses
		/// item slot 0 in ITEM mode and accelerates in other modes, while the down arrow acts only
		/// in ITEM mode.
		/// </summary>
		void keyboardControl()
		{
			//right
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				onClickDownRight(null);
			}
			else if (Input.GetKeyUp(KeyCode.RightArrow))
			{
				onClickUpDirRight(null);
			}

			//left
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				onClickDownLeft(null);
			}
			else if (Input.GetKeyUp(KeyCode.LeftArrow))
			{
				onClickUpDirLeft(null);
			}

			//drift
			if (Input.GetKeyDown(KeyCode.Space))
			{
				_isDirt = true;
			}
			else if (Input.GetKeyUp(KeyCode.Space))
			{
				_isDirt = false;
			}

			//道具点击
			if (Input.GetKeyUp(KeyCode.UpArrow) && !_isSpeed)
			{
				onClickItem(0);
			}
			if (Input.GetKeyUp(KeyCode.DownArrow) && !_isSpeed)
			{
				onClickItem(1);
			}

			//acc
			if (Input.GetKeyUp(KeyCode.UpArrow) && _isSpeed)
			{
				onClickAccBtn(null);
			}
		}

		/// <summary>
		/// Shows or hides both roots together, so the 3D root must be set by init3DTransform before
		/// this runs.
		/// </summary>
		void setShow(bool isShow)
		{
			_transform.gameObject.SetActive(isShow);
			_transform3D.gameObject.SetActive(isShow);
		}

		/// <summary>
		/// Requires _statistics, so it cannot be used in ITEM, LICENSE, GHOST or TEXTBOOK. The
		/// KNOCKOUT check matches init, which creates no _resultOfPlayer for that mode.
		/// </summary>
		public void updateStar(StarCondition[] arr)
		{
			_statistics.updateStar(arr);
			if (Singleton<BusinessManager>.Instance._raceBiz._competitionType != StageConstant.CompetitionType.KNOCKOUT)
			{
				_resultOfPlayer.stateOfPassStar(arr);
			}
		}

		public void setFastestap(float time)
		{
			this._fastestLapTime = time;
		}



		/// <summary>
		/// One-shot read of the reset click: it returns true once, then false until the next click.
		/// </summary>
		public bool resetDir()
		{
			bool reset = false;
			if (this.reset)
			{
				this.reset = false;
				reset = true;
			}

			return reset;
		}

		public void initTransform(Transform transform)
		{
		}

		public void setIsCollision(bool isCollison)
		{
			_isCollisoin = isCollison;
		}

		public void setCarBaseList(List<CarBase> cars)
		{
			_cars = cars;
		}

		public void setSceneLoader(SceneLoader loader)
		{
			_sceneLoader = loader;
		}
		/// <summary>
		/// Unregisters notification 22 for the first car reporting itself as the player, then
		/// stops; the other cars keep their registration.
		/// </summary>
		public void removeHideCar()
		{
			foreach (CarBase car in _cars)
			{
				if (car.isPlayer())
				{
					NotificationCenter.getInstance().unregNotify(22, car.hideCar);
					break;
				}
			}
		}


	}
}
