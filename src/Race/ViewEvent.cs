/*
 * Carries one screen event, made of a target view id, an integer event type, a Bundle of data and
 * a delay; the two-argument constructor starts it with an empty Bundle.
 */
using com.tencent.pandora;

namespace Race
{
	public class ViewEvent
	{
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
