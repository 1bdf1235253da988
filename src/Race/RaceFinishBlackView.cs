/*
 * Fades a full-screen black block when a race finishes. Event 33801 for FINISH_BLACK stores the
 * scene loader and win flag and sets _state to 1. onUpdate then fades to black, starts the car
 * finish animation, switches to state 2, fades back to clear and hides at state 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
	/// <summary>
	/// 跑完看见黑黑的效果。
	/// </summary>
	public class RaceFinishBlackView : PopUpBaseView
	{
		public Image _block;

		float _curAlpha;

		int _state;

		SceneLoader _sceneLoader;
		bool        _isWin;

		public override void init()
		{
			bindTarget("UI/Prefab/RaceScene/PopRaceBlock");
			_block = _viewObj.GetComponent<Image>();
			_viewObj.name = "FinishBlackView";
			_block.color = new Color(0, 0, 0, 0);
			hide();
		}

		public RaceFinishBlackView()
		{
		}

		public override void onUpdate()
		{
			base.onUpdate();
			if (_state == 1)
			{
				fadeIn();
			}
			else if (_state == 2)
			{
				fadeOut();
			}
		}

		public override void onReceive(ViewEvent e)
		{
			if (e._viewID == ViewConstant.ViewId.FINISH_BLACK)
			{
				if (e._eventType == 33801)
				{
					show();
					_sceneLoader  = e._bundleData.GetObject("SceneLoader") as SceneLoader;
					_isWin        = e._bundleData.GetBoolean("RaceIsWin");
					_state = 1;
				}
			}
		}

		public void fadeIn()
		{
			// Lerp clamps its factor to 1, so any frame longer than 25 ms (deltaTime × 40 ≥ 1)
			// jumps straight to black.
			_block.color = Color.Lerp(_block.color, Color.black, Time.deltaTime * 40);
			if (Mathf.Approximately(_block.color.a, 1))
			{
				_state = 2;

				_sceneLoader.playCarFinshAnim(_isWin);
			}
		}

		public void fadeOut()
		{
			_block.color = Color.Lerp(_block.color, new Color(0, 0, 0, 0), Time.deltaTime * 40);
			if (Mathf.Approximately(_block.color.a, 0))
			{
				_state = 0;
				hide();
			}
		}
	}
}
