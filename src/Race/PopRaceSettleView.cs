/*
 * Shows the end-of-race settlement popup. init reads the stage by its id, binds the prefab, builds
 * one statistics row per result statistic and one reward icon per pass award, then hides the view.
 * An event of type 1 delivers the race statistics and scene loader, shows the view and plays the
 * intro animation. Once that clip has played through, onUpdate pushes the statistics into every
 * row and icon, sets the pass or fail stars and sound, and may open a car product offer. A
 * fixed-step loop fades the bottom tip in and out, and the screen button returns to the main
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace Race
{
	public class PopRaceSettleView : PopUpBaseView
	{
		/// <summary>
		/// Read when the view object is constructed; init indexes it by the 1-based stage id.
		/// </summary>
		private List<StageData> _stageDataList = Singleton<DaoManager>.Instance._stageDao._stageList;
		private StageData _stageData;
		/// <summary>
		/// +1 while the tip fades in and -1 while it fades out; tipTwinkle flips it at either end.
		/// </summary>
		private int _twinkleDir = 1;

		/// <summary>
		/// Sized for three stars; init fills only the first _passCondition.Count slots.
		/// </summary>
		private Image[] _starLeft = new Image[3];

		private Image[] _starRight = new Image[3];

		public Transform _rightContent;

		public Transform _leftContent;

		public Transform _leftPart;

		private Text[] _statistics = new Text[3];

		public Button _screenBtn;

		/// <summary>
		/// Read from the bundle in init; the row and icon objects read it back to work out gold.
		/// </summary>
		public  byte  _stageId = 0;

		private Text _tip;
		private float _twinkleValue = 0f;

		/// <summary>
		/// onUpdate waits for this intro clip to finish before it fills in the results.
		/// </summary>
		private const string _startAm = "Am_RaceSettle_Star";
		private const string _start1Am = "Am_RaceSettle_Star1";
		private const string _start2Am = "Am_RaceSettle_Star2";
		private const string _start3Am = "Am_RaceSettle_Star3";

		private RaceStatistics _raceStatistics;

		private List<RaceSettleStatisticsInfo> _statisticsInfoList = new List<RaceSettleStatisticsInfo>();
		private List<RaceSettlePropInfo> _PropInfoList = new List<RaceSettlePropInfo>();

		private SceneLoader   _sceneLoader;
		private RawImage      _groundGlass;

		private Image         _playerResultPass;
		private Image         _playerResultUnPass;

		/// <summary>
		/// Set at the end of init and cleared after the first refresh, so the settle data is filled
		/// only once.
		/// </summary>
		private bool          _isAnimOver = false;

		private Animator      _resourceBarAm;

		private StageBiz _stageBiz = Singleton<BusinessManager>.Instance._stageBiz;

		public override void onReceive(ViewEvent e)
		{
			base.onReceive(e);
			// Type 1 carries the race data; it must arrive before the intro clip ends, because the
			// refresh reads _raceStatistics.
			if (e._eventType == 1)
			{
				_raceStatistics = e._bundleData.GetObject("raceStatistics") as RaceStatistics;
				_sceneLoader    = e._bundleData.GetObject("SceneLoader") as SceneLoader;

				_viewObj.gameObject.SetActive(true);
				_resourceBarAm.Play(_startAm, 0, 0);
			}
		}

		public override void init()
		{
			base.init();
			_viewID      = ViewConstant.ViewId.RACESETTLE;
			_stageId     = (byte)_bundleData.GetByte("stageId");

			bindTarget("UI/Prefab/RaceScene/RaceSettle/RaceSettle", Singleton<ViewManager>.Instance._UIRoot2D);
			_tip                   = _viewObj.Find("Bottom/Tip").GetComponent<Text>();
			_screenBtn             = _viewObj.Find("ScreenBtn").GetComponent<Button>();
			_groundGlass           = _viewObj.Find("Middle/Bg").GetComponent<RawImage>();

			_playerResultPass      = _viewObj.Find("Top/PlayerResult/Pass").GetComponent<Image>();
			_playerResultUnPass    = _viewObj.Find("Top/PlayerResult/NoPass").GetComponent<Image>();

			UIHelper.addListener(_screenBtn, toMainScene);

			// Stays hidden until the event of type 1 shows it.
			_viewObj.gameObject.SetActive(false);

			_twinkleValue          = 0f;
			// Stage ids are 1-based here, so stageId 3 reads list index 2.
			_stageData             = _stageDataList[_stageId - 1];

			// The text and star arrays hold three entries, so a stage can have at most three pass
			// conditions.
			for (int i = 0; i < _stageData._passCondition.Count; i++)
			{
				_statistics[i]     = _viewObj.Find("Top/StatisticsInfo/Statistics" + i).GetComponent<Text>();
				_statistics[i].text= _stageData._conditionDesArr[i];

				_starLeft[i]       = _viewObj.Find("Top/Star/Star" + Convert.ToString(i) + "/Star").GetComponent<Image>();
				_starRight[i]      = _viewObj.Find("Top/StatisticsInfo/StarBg" + i + "/Star").GetComponent<Image>();
			}
			_rightContent          = _viewObj.Find("Middle/Right/ScrollView/Content");
			_leftContent           = _viewObj.Find("Middle/Left/ScrollView/Content");
			_leftPart              = _viewObj.Find("Middle/Left");
			_resourceBarAm         = _viewObj.GetComponent<Animator>();

			// This runs after the content transforms are bound, because each new row and icon
			// parents itself under _leftContent or _rightContent and reads _leftPart.
			initTtansformInfo();
			initTransformIcon();
			_isAnimOver            = true;
		}

		public override void onUpdate()
		{
			base.onUpdate();
			var info               = _resourceBarAm.GetCurrentAnimatorStateInfo(0);
			// A normalizedTime above 1 means the intro clip on layer 0 has played through once;
			// the flag stops the refresh from repeating on later frames.
			if ((info.normalizedTime > 1) && info.IsName(_startAm) && _isAnimOver)
			{
				refreshSettleData();
				openBlur();
				_isAnimOver      = false;
			}
		}

		/// <summary>
		/// Shows the view and checks the car offer; unlike openGroundGlass, it sets no background
		/// texture.
		/// </summary>
		private void openBlur()
		{
			_viewObj.gameObject.SetActive(true);

			showCarProductView();
		}

		/// <summary>
		/// Shows the given texture as the background and stops scene rendering through the loader
		/// before checking the car offer.
		/// </summary>
		private void openGroundGlass(Texture tex)
		{
			_groundGlass.texture = tex;
			_groundGlass.enabled = true;

			_viewObj.gameObject.SetActive(true);

			_sceneLoader.stopRender();

			showCarProductView();
		}

		private void showCarProductView()
		{
			// On the LIAN_TONG channel, race stages 1 to 3 skip the offer, and raceBiz._isWin is
			// left as it was.
			if (GenericityUtil.convertType<Channel>(Singleton<PlatformManager>.Instance._deviceInfo.getChannelId()) == Channel.LIAN_TONG
				&& Singleton<BusinessManager>.Instance._raceBiz._stageId <= 3)
			{
				return;
			}

            // Entry 0 is the overall pass flag; the win flag is stored for the race logic before
            // the offer is checked.
            bool[] winArr = _stageBiz.getCurStarArr(_raceStatistics, _stageId);
            Singleton<BusinessManager>.Instance._raceBiz._isWin = winArr[0];
			if (!Singleton<BusinessManager>.Instance._raceBiz._isWin)
			{
				PayConstant.ProductId productId = Singleton<BusinessManager>.Instance._payBiz.getCurShowCarProductId();
				// UNKNWON means there is no product to show, so no view opens and the counter
				// stays unchanged.
				if (productId != PayConstant.ProductId.UNKNWON)
				{
					// The show counter is advanced and saved before the product view opens.
					Singleton<EntityManager>.Instance._payEntity._showCarIdx++;
					Singleton<DaoManager>.Instance._payDao.saveData();


					Bundle bundle = new Bundle();
					bundle.PutInt("productId", (int)productId);
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.PRODUCT_CAR, bundle);
				}
			}
		}

		private void closeBlur()
		{
			// Returns the background render texture to Unity's temporary pool and clears the
			// image, so the frame is not kept after leaving.
			RenderTexture.ReleaseTemporary(_groundGlass.texture as RenderTexture);
			_groundGlass.texture  = null;
			_groundGlass.enabled  = false;
		}


		/// <summary>
		/// Each row and icon was built holding an empty RaceStatistics; the real statistics are
		/// assigned here before each one redraws.
		/// </summary>
		private void refreshSettleData()
		{
			for (int i = 0; i < _statisticsInfoList.Count; i++)
			{
				var statisticInfo                  = _statisticsInfoList[i];
				statisticInfo._raceStatistics      = _raceStatistics;
				statisticInfo.refreshStatisticsInfo();
			}

			for (int i = 0; i < _PropInfoList.Count; i++)
			{
				var propInfo           = _PropInfoList[i];
				propInfo._raceStatistics = _raceStatistics;
				propInfo.refreshPropInfo();
			}

			changeStarState();
		}

		private void changeStarState()
		{
			#region ArrDataOfCombinationOfStars
			AudioManager.Instance.stop(AudioConstant.RACESCENE_BGM1);
			var winArr                   = _stageBiz.getCurStarArr(_raceStatistics, _stageId);

			// Entry 0 of winArr decides pass or fail; the other entries line up with the pass
			// conditions, one star each.
			if (winArr[0])
			{
				
				AudioManager.Instance.play(AudioManager.SOUND_WIN_SETTLE);

				_playerResultPass.gameObject.SetActive(true);
				_playerResultUnPass.gameObject.SetActive(false);

				// The star count picks the matching star animation; any other count plays none.
				int starCount                = Singleton<BusinessManager>.Instance._stageBiz.getStarCount(winArr);
				if (starCount == 1)
				{
					_resourceBarAm.Play(_start1Am, 0, 0);
				}
				else if (starCount == 2)
				{
					_resourceBarAm.Play(_start2Am, 0, 0);
				}
				else if (starCount == 3)
				{
					_resourceBarAm.Play(_start3Am, 0, 0);
				}

				// Only the stars bound in init are set, one per pass condition.
				for (int i = 0; i < _stageData._passCondition.Count; i++)
				{
					_starRight[i].gameObject.SetActive(winArr[i]);
				}
			}
			else
			{
				// On a fail every star bound in init is hidden, both the top row and the ones
				// beside the statistics.
				AudioManager.Instance.play(AudioManager.SOUND_FAIL_SETTLE);

				_playerResultUnPass.gameObject.SetActive(true);
				_playerResultPass.gameObject.SetActive(false);

				for (int i = 0; i < _stageData._passCondition.Count; i++)
				{
					_starLeft[i].gameObject.SetActive(false);
					_starRight[i].gameObject.SetActive(false);
				}
			}

			#endregion
		}

		public override void onFixedUpdate()
		{
			base.onFixedUpdate();
			tipTwinkle();
		}

		private void tipTwinkle()
		{
			// Called from the fixed step, where Time.deltaTime is the fixed step length, so alpha
			// moves 1/3 per second and one fade takes about three seconds.
			_twinkleValue     += _twinkleDir * Time.deltaTime / 3;
			_twinkleValue      = Mathf.Clamp(_twinkleValue, 0, 1);
			// After clamping, hitting either end reverses direction; for example 0.99 + 0.02
			// clamps to 1 and the direction becomes -1.
			if (_twinkleValue >= 1 || _twinkleValue <= 0)
			{
				_twinkleDir   *= -1;
			}
			_tip.color         = new Color(1, 1, 1, _twinkleValue);
		}

		/// <summary>
		/// One row per description; _resultStatisticsArr must be at least as long, because it is
		/// indexed in step with it.
		/// </summary>
		private void initTtansformInfo()
		{
			if (_stageData._resultStatisticsDesArr != null)
			{
				for (int i = 0; i < _stageData._resultStatisticsDesArr.Length; i++ )
				{
					RaceSettleStatisticsInfo info      = new RaceSettleStatisticsInfo(); 
					info._resultStatisticsDes          = _stageData._resultStatisticsDesArr[i];
					info._resultStatisticsType         = _stageData._resultStatisticsArr[i];
					info.init(this);
					_statisticsInfoList.Add(info);
				}
			}
		}

		private void initTransformIcon()
		{
			// One icon per award key, each with a reward of 1; the gold icon later shows the
			// computed gold amount instead.
			foreach (var pair in _stageData._passAward)
			{
				RaceSettlePropInfo icon            = new RaceSettlePropInfo();
				icon._iconType                     = pair.Key;
				icon._rewardValue                  = 1;
				icon.init(this);
				_PropInfoList.Add(icon);
			}
		}

		/// <summary>
		/// The background texture is released before the main scene loads.
		/// </summary>
		private  void toMainScene()
		{
			 closeBlur();
			MonoSingleton<SceneManager>.Instance.LoadScene(SceneType.MAINSCENE, false);
 		}
	}
}
