/*
 * Carries one screen event, made of a target view id, an integer event type, a Bundle of data and
 * a delay; the two-argument constructor starts it with an empty Bundle.
 */
using com.tencent.pandora;

namespace Race
{
	public class ViewEvent
	{
		public const int SHOW_VIEW = 10109;
		public enum EventType { RESOURCE_BAR_HIDE = 31711, RESOURCE_BAR_HIDE_MANYPEOPLE = 31711, RESOURCE_BAR_SHOW = 31707, RESOURCE_BAR_SHOW_Fors = 31703, ROLE_SEASON_BUY_SUCCESS = 30101, ROLE_UPGRADE_SUCCESS = 30102, LEVEL_LOAD_BACK_TO_MAIN = 31708, START_BATTLE_REQUEST = 10210, MAIN_ROLEVIEW_VIEW = SHOW_VIEW, MAIN_ROLEVIEW_VIEW_SHOW = 10709, MANY_PEOPLE_RANKING_HIDE = 10701 }

		public ViewEvent(ViewConstant.ViewId viewId, int eventType)
		{
			_viewID = viewId;
			_eventType = eventType;
			_bundleData = new Bundle();
		}

		public ViewEvent(ViewConstant.ViewId viewId, int eventType, Bundle bundleData)
		{
			_viewID = viewId;
			_eventType = eventType;
			_bundleData = bundleData;
		}

		public ViewConstant.ViewId _viewID
		{
			get;
			set;
		}

		public int _eventType
		{
			get;
			set;
		}

		public Bundle _bundleData
		{
			get;
			set;
		}

		public float _delayTime
		{
			get;
			set;
		}
	}
}
