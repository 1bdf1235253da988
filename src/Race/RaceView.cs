/*
 * Drives the in-race HUD. init binds the 2D racing prefab, pulls a pooled 3D counterpart under the
 * 3D UI root, and hands both to a FirRacingViewBase that does the drawing. Both stay hidden until
 * notification 13 reports that resources have loaded. onReceive maps numeric event types to
 * countdowns, knockout ranks, results, pause and item data on that base view. close destroys the
 * 3D object separately, since it sits outside the 2D view's hierarchy.
 */
using UnityEngine;
namespace Race
{
	public class RaceView : FirstBaseView
	{
		private FirRacingViewBase m_view;

		private GameObject _viewObj2D;

		private GameObject _viewObj3D;

		private SmallMap   _smallMap;
		private RectTransform   _smallNode;


		private SpecialBuffData _specialBuffData;

		public RaceView()
		{
		}

		public override void init()
		{
			base.init();
			_viewID = ViewConstant.ViewId.RACE;
			bindTarget("UI/Prefab/RaceScene/RacingView", Singleton<ViewManager>.Instance._UIRoot2D);
			_viewObj2D = _viewObj.gameObject;
			
			_viewObj3D = MonoSingleton<PrefabPool>.Instance.getObject ("UI/Prefab/RaceScene/GSRacingView3D");

			// The 3D object is parented under the 3D root, and its RectTransform is then reset to
			// zero.
			_viewObj3D.transform.parent = Singleton<ViewManager>.Instance._UIRoot3D;
			UICommonTool.ResetZero(_viewObj3D.GetComponent<RectTransform>());
			m_view     = new FirRacingViewBase(_viewObj2D.transform);
			m_view.init3DTransform(_viewObj3D.transform);
			m_view.setDefaultDelegate();
			m_view.onInitFinish();

			_smallNode = _viewObj.Find("SmallMapNode").GetComponent<RectTransform>();
			_viewObj2D.gameObject.SetActive(false);
			_viewObj3D.gameObject.SetActive(false);


			// Removed again in unrefEvent; the handler always returns false.
			NotificationCenter.getInstance().regNotify(13, func_notify);
		}

		public override void close()
		{
			base.close();

			GameObject.Destroy(_viewObj3D);
		}

		public bool func_notify(int a, object o)
		{
			// The payload is unboxed as an int, so any other payload type throws
			// InvalidCastException.
			int b = (int)o;

			switch (b)
			{
				// Case 0 is a successful resource load: the small map is built only for license
				// races, and then the views are shown.
				case 0:

				//加载资源成功了
				if (m_view._type == StageConstant.CompetitionType.LICENSE)
				{
				    _smallMap = new SmallMap(_smallNode, m_view._cars, _smallNode.Find("SmallMap").GetComponent<RectTransform>());
				}

				showViews();

				break;

				case 1:

				// Case 1 builds the small map without showing the views.
				_smallMap = new SmallMap(_smallNode, m_view._cars, _smallNode.Find("SmallMap").GetComponent<RectTransform>());
				break;
			}
			return false;
		}

		public override void unrefEvent()
		{
			base.unrefEvent();
			NotificationCenter.getInstance().unregNotify(13, func_notify);
		}

		/// <summary>
		/// 显示界面。
		/// </summary>
		private void showViews()
		{
			_viewObj2D.gameObject.SetActive(true);
			_viewObj3D.gameObject.SetActive(true);
		}

		public override void onReceive(ViewEvent e)
		{
			base.onReceive(e);
			if (e._eventType == 2)
			{
				int temp = e._bundleData.GetInt("cutdown");
				m_view.knockOutCountDownNum(temp);

				AudioManager.Instance.play(AudioManager.SOUND_COUNTDOWN_1);

				// A countdown value of -1 also passes -1 to the knockout rank display.
				if (temp == -1)
				{
					m_view.knockOutRankNum(temp);
				}
			}
			else if (e._eventType == 3)
			{
				int rank = e._bundleData.GetInt("elimination_rank");
				m_view.knockOutRankNum(rank);
			}
			else if (e._eventType == 10401)
			{
				hideViews();
			}
			else
			{
				// Type 4 drives the countdown only in item and time races; in other race types it
				// does nothing.
				if (e._eventType == 4)
				{
					if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.ITEM)
					{
						int countDownNum = e._bundleData.GetInt("cutdown_normal");
						m_view.itemCountDownNum(countDownNum);
						AudioManager.Instance.play(AudioManager.SOUND_COUNTDOWN_1);
					}
					else if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.TIME)
					{

						int countDownNum = e._bundleData.GetInt("cutdown_normal");
						D.c(countDownNum);
						m_view.timeCountDownNum(countDownNum);
						AudioManager.Instance.play(AudioManager.SOUND_COUNTDOWN_1);
					}

				}
				else if (e._eventType == 10403)
				{
					int result = e._bundleData.GetInt("RACECOMPETE");
					m_view.itemResult(result);
				}
				else if (e._eventType == 10404)
				{
					m_view.setGamePause(true);
				}
				else if (e._eventType == 10405)
				{
					m_view.setGamePause(false);
				}
			}




			// These checks run after the chain above no matter how it branched, so each type from
			// 10406 to 10409 is handled on its own.
			if (e._eventType == 10406)
			{
				// The index comes from the bundle's keyless object and is unboxed as an int.
				int index = (int)e._bundleData.GetObject();
				m_view.tipDataOfCarRunning(index);
			}
			if (e._eventType == 10407)
			{
				bool isOver = e._bundleData.GetBoolean("isrunningover");
				// Time races report the finish through timeResult; every other race type uses
				// isRuningOver.
				if (Singleton<BusinessManager>.Instance._raceBiz._competitionType == StageConstant.CompetitionType.TIME)
				{
					m_view.timeResult(isOver);
				}
				else
				{
					m_view.isRuningOver(isOver);
				}

			}
			if (e._eventType == 10408)
			{
				bool over = e._bundleData.GetBoolean("raceknockoutshowvictory");
				m_view.knockOutShowVictory(over);
			}

			if (e._eventType == 10409)
			{
          		D.c("1111111111111111111");
				_specialBuffData = (SpecialBuffData)e._bundleData.GetObject();
				m_view.especialItemData(_specialBuffData);

			}
		}

		private void hideViews()
		{
			_viewObj2D.gameObject.SetActive(false);
			_viewObj3D.gameObject.SetActive(false);
		}
		private void isShowPropertyLoadingView()
		{
			Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.MATCH);
		}

		public override void onUpdate()
		{
			base.onUpdate();
			// The small map stays null until notification 13 builds it, and from then on it
			// refreshes every frame.
			if (_smallMap != null)
			{
			    _smallMap.Refresh();
			}
		}

		
		public override void onFixedUpdate()
		{
			base.onFixedUpdate();
			m_view.FixedUpdate();
		}
	}
}
