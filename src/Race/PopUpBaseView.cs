/*
 * Pop-up base that leaves the pop-up manager's list before the base close runs, with an optional
 * delayed close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
	/// <summary>
	/// PopUp试图界面
	/// </summary>
	public class PopUpBaseView :BaseView
	{
		public PopUpBaseView()
		{
		}

		public override void close ()
		{
			remList ();
			base.close ();
		}

		/// <summary>
		/// 从弹窗留underview从上面移除
		/// </summary>
		public virtual void remList()
		{
			Singleton<ViewManager> .Instance._popUpViewManager.removeView(this);
		}

		public void delayClose(float time)
		{
			startCoroutine (deleyClose(time));
		}

		IEnumerator deleyClose(float time)
		{
			// WaitForSeconds uses scaled time, so a time scale of 0 holds the close back.
			yield return new WaitForSeconds(time);
			close();
		}
	}
}
