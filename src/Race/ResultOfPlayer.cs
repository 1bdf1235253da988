/*
 * Shows the victory or failure marker on the racing view. init hides both markers, and
 * stateOfPassStar stores the pass conditions. isRuningOver(true) shows victory if the first
 * condition is met, otherwise failure.
 */
using UnityEngine;

namespace Race
{
	public class ResultOfPlayer : IFirRacingItem
	{
		FirRacingViewBase _view;

		bool _isOver;

		StarCondition[]   _arr;

		public ResultOfPlayer()
		{

		}

		public void init(FirRacingViewBase baseView)
		{
			_view         = baseView;
			initTranform();
		}

		private void initTranform()
		{
			_view._playerVictory.gameObject.SetActive(false);
			_view._playreFail.gameObject.SetActive(false);

		    _isOver = false;
		}

		public void isRuningOver(bool isOver)
		{
			_isOver    = isOver;
			showResultOfPlayer();
		}

		public void stateOfPassStar(StarCondition[] arr)
		{
			_arr       = arr;
		}

		private void showResultOfPlayer()
		{
			if (_isOver)
			{
				// stateOfPassStar must have been called first; otherwise _arr is null and this
				// line throws.
				if (_arr[0]._isOk)
				{
					_view._playerVictory.gameObject.SetActive(true);
				}
				else
				{
					_view._playreFail.gameObject.SetActive(true);
				}
			}
		}

		public void update(float dt)
		{
		}


		public void destroyObj()
		{
		}

		public void destroyEvent()
	    {
	    }
	}
}
