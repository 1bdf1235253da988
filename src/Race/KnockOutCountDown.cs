/*
 * Shows the knockout countdown, the knocked-out rank and the _youOut image on the race HUD, using
 * image and text objects owned by the view. init loads the atlas sprites listed in sprites, then
 * hides those images and the view's victory image. Each countdown or rank refresh shows its images
 * and starts a coroutine that hides all of them 0.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Race;
using UnityEngine.UI;

namespace Race
{
    public class KnockOutCountDown : IFirRacingItem
    {
        private FirRacingViewBase _view;
        private Image _knockOutCountDownNum;
        private Image _knockOutCountImg;
        private Image _youOut;
        private Text _knockRankNum;
        private Dictionary<string, Sprite> _itemSpriteDic = new Dictionary<string, Sprite>();
        private List<string> _textureNamesList = new List<string>();

        
        private string[] sprites = new string[] {
            "biSai_taoTaiDiJiMingTaoTai.png",
            "biSai_taoTaiJiShi1.png",
            "biSai_taoTaiJiShi2.png",
            "biSai_taoTaiJiShi3.png",
            "biSai_taoTaiJiShi4.png",
            "biSai_taoTaiJiShi5.png",
            "biSai_taoTaiNiYiBeiTaoTai.png"
            };

		public KnockOutCountDown()
		{

		}

        public void init(FirRacingViewBase _view){
			this._view = _view;
			_itemSpriteDic = initItemSprites ();
			initTranform ();
		}

		private void initTranform(){
			_knockOutCountDownNum = _view._knockOutCountDownNum;
			_knockOutCountImg = _view._knockOutCountDownImg;
			_youOut = _view._youOut;
			_knockRankNum = _view._knockOutRank;
			_knockOutCountDownNum.gameObject.SetActive (false);
			_knockOutCountImg.gameObject.SetActive (false);
			_knockRankNum.gameObject.SetActive (false);
			_youOut.gameObject.SetActive (false);
			_view._playerVictory.gameObject.SetActive (false);
		}

		public void refreshCountDownNum(int countDownNum){
			
			// countDownNum is used directly as an index into sprites, so the positive values 1 to
			// 6 are valid, and 3 shows biSai_taoTaiJiShi3.png. Zero and negative values do
			// nothing.
			if (countDownNum > 0) {
				_knockOutCountDownNum.gameObject.SetActive(true);
				_knockOutCountDownNum.sprite = _itemSpriteDic[this.sprites[countDownNum]];
				// SetNativeSize resizes the image to the pixel size of the sprite just assigned.
				_knockOutCountDownNum.SetNativeSize();
				CoroutineTool.startCoroutine(setActive());
			}
		}

		/// <summary>
		/// The victory image stays on, because setActive never hides it.
		/// </summary>
		public void showVictory(bool isshow){
			_view._playerVictory.gameObject.SetActive (true);
		}

		public void refreshKnockOutRank(int knockOutrankNum){
			// -1 means the player is out. Any other value is written as the rank number next to
			// its label image.
			if (knockOutrankNum != -1) {
				_knockRankNum.gameObject.SetActive(true);
				_knockOutCountImg.gameObject.SetActive(true);
				_knockRankNum.text = Convert.ToString(knockOutrankNum);
				
				CoroutineTool.startCoroutine(setActive());
			} else {
				_youOut.gameObject.SetActive(true);
				CoroutineTool.startCoroutine(setActive());
			}
		}

		/// <summary>
		/// Every call starts a separate timer, so a timer started earlier can hide images that were
		/// shown less than 0.5 s ago.
		/// </summary>
		private IEnumerator setActive(){
			yield return new WaitForSeconds (0.5f);
			if (_knockOutCountDownNum != null) {
				_knockOutCountDownNum.gameObject.SetActive(false);
			}
			
			if (_knockOutCountImg != null && _knockRankNum != null) {
				_knockOutCountImg.gameObject.SetActive(false);
				_knockRankNum.gameObject.SetActive(false);
			}
			
			if (_youOut != null) {
				_youOut.gameObject.SetActive(false);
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
