/*
 * Scene base with a type tag that only subclasses set. The default exit closes the first-level
 * view and all pop-ups, so overrides should call base.onExit.
 */
using UnityEngine;

namespace Race
{
	/// <summary>
	/// 场景的基类
	/// </summary>
	public class BaseScene
	{
		public BaseScene()
		{
		}

		/// <summary>
		/// 场景类型
		/// </summary>
		public SceneType _type { get; protected set;}
	
		public virtual void onEnter()
		{
			Debug.Log("进入场景");
		}
	
		public virtual void onExit()
		{

			Singleton<ViewManager>.Instance._firstViewManager.closeView();
			Singleton<ViewManager>.Instance._popUpViewManager.closeAll();
			Debug.Log("退出场景");
		}


	}
}
