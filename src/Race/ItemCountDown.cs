/*
 * Drives the countdown digits and the completed and not-completed result images on the race HUD,
 * reusing image objects owned by the view. init must run first: it loads the ten digit sprites
 * from the race UI atlas and hides every image. Each countdown refresh shows one image and starts
 * a coroutine that hides the digit images 0.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Race;
using UnityEngine.UI;

namespace Race
{
    public class ItemCountDown : IFirRacingItem
    {
        private FirRacingViewBase _view;
        private Image _itemCountDownNum;
        private Image _victory;
        private Image _complete;
        private Image _unCompelet;
        private Dictionary<string, Sprite> _itemSpriteDic = new Dictionary<string, Sprite>();
        private Transform _itemCountDownTen;

        /// <summary>
        /// Filled from sprites and passed to the atlas loader, whose returned dictionary
        /// refreshCountDownNum indexes by these same file names.
        /// </summary>
        private List<string> _textureNamesList = new List<string>();
 
        private string[] sprites = new string[] {
            "biSai_taoTaiJiShi0.png",
            "biSai_taoTaiJiShi1.png",
            "biSai_taoTaiJiShi2.png",
            "biSai_taoTaiJiShi3.png",
            "biSai_taoTaiJiShi4.png",
            "biSai_taoTaiJiShi5.png",
            "biSai_taoTaiJiShi6.png",
            "biSai_taoTaiJiShi7.png",
            "biSai_taoTaiJiShi8.png",
            "biSai_taoTaiJiShi9.png",
            };

		public ItemCountDown()
		{

		}

        public void init(FirRacingViewBase _view){
			this._view = _view;
			_itemSpriteDic = initItemSprites ();
			initTranform ();
		}

		private void initTranform(){
			_itemCountDownNum = _view._itemCountDownNum;
			_victory = _view._victory;
			_complete = _view._complete;
			_unCompelet = _view._unCompelet;
			_itemCountDownTen = _view._itemCountDownTen;
			_itemCountDownNum.gameObject.SetActive (false);
			_victory.gameObject.SetActive (false);
			_complete.gameObject.SetActive (false);
			_unCompelet.gameObject.SetActive (false);
			_itemCountDownTen.gameObject.SetActive (false);
		}

        public void refreshCountDownNum(int countDownNum)
        {
            // Values 1 to 9 pick the digit sprite at that index, so 7 shows
            // biSai_taoTaiJiShi7.png. The value 10, zero and negative values show the separate ten
            // image instead. A value above 10 would index past the array and throw.
            if (countDownNum > 0 && countDownNum !=10)
            {
                _itemCountDownNum.gameObject.SetActive(true);
				_itemCountDownNum.sprite = _itemSpriteDic[this.sprites[countDownNum]];
				// Each call starts its own timer, so a timer from an earlier call can hide an
				// image that was shown less than 0.5 s ago.
				CoroutineTool.startCoroutine(setActive());
			}
            else
            {
                _itemCountDownTen.gameObject.SetActive(true);
				CoroutineTool.startCoroutine(setActive());
			}
        }

        public void itemResult(int result)
        {
            // Only 0 and 1 are handled. Any other result shows nothing, and this class never hides
            // the result images again.
            if (result == 0)
            {
                _unCompelet.gameObject.SetActive(true);          
            }
            else if(result == 1)
            {
                _complete.gameObject.SetActive(true);
            }
        }

        private IEnumerator setActive()
        {
            yield return new WaitForSeconds(0.5f);

			if (_itemCountDownNum != null) {
				_itemCountDownNum.gameObject.SetActive (false);
			}

            if (_itemCountDownTen != null) {
				_itemCountDownTen.gameObject.SetActive (false);
			}
		}

		private Dictionary<string, Sprite> initItemSprites(){
            for (int i = 0; i < this.sprites.Length; i++)
            {
                _textureNamesList.Add(this.sprites[i]);
            }

            return Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _textureNamesList);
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
