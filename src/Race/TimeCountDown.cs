/*
 * Shows the knockout countdown digits and the win or lose banner on the race view. init loads the
 * ten digit sprites from the race UI atlas by name and hides both countdown images. Each
 * refreshCountDownNum call shows one image and starts a coroutine that hides it again half a
 * second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class TimeCountDown : IFirRacingItem
    {
        private FirRacingViewBase _view;
        private Image _timeCountDownNum;
        private Transform _timeCountDownTen;

        /// <summary>
        /// Keyed by sprite file name, as returned by the atlas load; refreshCountDownNum looks up
        /// digits through the sprites array.
        /// </summary>
        private Dictionary<string, Sprite> _itemSpriteDic = new Dictionary<string, Sprite>();
        private List<string> _textureNamesList = new List<string>();

        public void init(FirRacingViewBase _view)
        {
            this._view = _view;
            _itemSpriteDic = initItemSprites();
            initTranform();
        }

        private void initTranform()
        {
            _timeCountDownNum = _view._timeCountDownNum;
            _timeCountDownTen = _view._timeCountDownTen;

            _timeCountDownNum.gameObject.SetActive(false);
            _timeCountDownTen.gameObject.SetActive(false);
        }

        public void refreshCountDownNum(int countDownNum)
        {
            // Zero shows nothing. Values 1 to 9 use the digit sprite at that index, so the index-0
            // sprite is never shown here; 10 and negative values show the separate ten image
            // instead.
            if (countDownNum == 0)
            {
                return;
            }

            if (countDownNum > 0 && countDownNum != 10)
            {
                _timeCountDownNum.gameObject.SetActive(true);
                _timeCountDownNum.sprite = _itemSpriteDic[sprites[countDownNum]];
                CoroutineTool.startCoroutine(setActive());
            }
            else
            {
                _timeCountDownTen.gameObject.SetActive(true);
                CoroutineTool.startCoroutine(setActive());
            }
        }

        private string[] sprites = new string[]
        {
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

        public void timeResult(bool isWin)
        {
            if (isWin)
            {
                _view._playerVictory.gameObject.SetActive(true);
            }
            else
            {
                _view._playreFail.gameObject.SetActive(true);
            }
        }

        private System.Collections.IEnumerator setActive()
        {
            // Hides both images whichever one was shown, so one coroutine covers both branches.
            yield return new UnityEngine.WaitForSeconds(0.5f);

            if (_timeCountDownNum != null)
            {
                _timeCountDownNum.gameObject.SetActive(false);
            }

            if (_timeCountDownTen != null)
            {
                _timeCountDownTen.gameObject.SetActive(false);
            }
        }

        private Dictionary<string, Sprite> initItemSprites()
        {
            // The atlas loader is given the names as a list, and its result becomes
            // _itemSpriteDic.
            for (int i = 0; i < sprites.Length; i++)
            {
                _textureNamesList.Add(sprites[i]);
            }

            return Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _textureNamesList);
        }

        /// <summary>
        /// These interface members do nothing for this item.
        /// </summary>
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
