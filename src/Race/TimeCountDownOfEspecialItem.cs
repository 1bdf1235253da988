/*
 * Shows a one- or two-digit special-item countdown as sprite digits. It polls the view's
 * _specialItemCountDown every update and redraws only when the value changes. init must run first:
 * it loads the ten digit sprites from the race UI atlas, takes the image slots from the view and
 * hides every digit image. refreshCountDownNum picks the one-digit or two-digit slots, sets their
 * sprites and starts a coroutine that hides them half a second later, so each new value flashes
 * briefly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Race
{
    public class TimeCountDownOfEspecialItem : IFirRacingItem
    {
        private FirRacingViewBase _view;
        private Image _timeCountDown1Num0 ;
        private Image _timeCountDown2Num00 ;    
        private Image _timeCountDown2Num0 ;
        private Transform _timeCountDown2Num;
        /// <summary>
        /// Starts at -1 so that the first update differs from any real count and triggers a draw.
        /// </summary>
        private int _lastNum = -1;
        private Dictionary<string, Sprite> _itemSpriteDic = new Dictionary<string, Sprite>();
        private List<string> _textureNamesList = new List<string>();
        /// <summary>
        /// Index i holds the name for digit i, so the digit value itself is used as the index into
        /// this array.
        /// </summary>
        private string[] sprites = new string[] { "biSai_teShuDaoJu0.png" ,
            "biSai_teShuDaoJu1.png" ,
            "biSai_teShuDaoJu2.png" ,
            "biSai_teShuDaoJu3.png" ,
            "biSai_teShuDaoJu4.png" ,
            "biSai_teShuDaoJu5.png" ,
            "biSai_teShuDaoJu6.png" ,
            "biSai_teShuDaoJu7.png" ,
            "biSai_teShuDaoJu8.png" ,
            "biSai_teShuDaoJu9.png" };
        public TimeCountDownOfEspecialItem() { }

        public void init(FirRacingViewBase _view)
        {
            this._view = _view;
            _itemSpriteDic = initItemSprites();
            initTranform();
        }

        private void initTranform() 
        {
            _timeCountDown1Num0 = _view._timeCountDown1Num0;
            _timeCountDown2Num0 = _view._timeCountDown2Num0;
            _timeCountDown2Num00 = _view._timeCountDown2Num00;
            _timeCountDown2Num = _view._timeCountDown2Num;
            _timeCountDown1Num0.gameObject.SetActive(false );
            _timeCountDown2Num0.gameObject.SetActive(false);
            _timeCountDown2Num00.gameObject.SetActive(false);
            _timeCountDown2Num.gameObject.SetActive(true);
        }
        
        public void refreshCountDownNum(int countDownNum) 
        {
            // Zero and negative counts change nothing on screen.
            if (countDownNum <=0)
            {
                return;
            }

            if (countDownNum > 0 && countDownNum < 10)
            {
                _timeCountDown1Num0.gameObject.SetActive(true);
                _timeCountDown1Num0.sprite = _itemSpriteDic[sprites[countDownNum]];
                CoroutineTool.startCoroutine(setActive());
            }
            else if (countDownNum >=10 && countDownNum <100)
            {
                // Splits the count into tens and units: 47 gives shi 4 and ge 7, so the units slot
                // shows digit 7 and the tens slot shows digit 4. Values of 100 or more match
                // neither branch and show nothing.
                int shi = countDownNum / 10;
                int ge = countDownNum - shi * 10;

                _timeCountDown2Num0.gameObject.SetActive(true);
                _timeCountDown2Num00.gameObject.SetActive(true);
                _timeCountDown2Num0.sprite = _itemSpriteDic[sprites[ge]];
                _timeCountDown2Num00.sprite = _itemSpriteDic[sprites[shi]];
                CoroutineTool.startCoroutine(setActive());
            } 
        }


        private IEnumerator setActive()
        {
            yield return new WaitForSeconds(0.5f);
            // The null checks cover the case where the images are destroyed during the half-second
            // wait.
            if (_timeCountDown1Num0 != null)
            {
                _timeCountDown1Num0.gameObject.SetActive(false);
            }

            if (_timeCountDown2Num00 != null && _timeCountDown2Num0 != null)
            {
                _timeCountDown2Num00.gameObject.SetActive(false);
                _timeCountDown2Num0.gameObject.SetActive(false);
            }
        }


        private Dictionary<string, Sprite> initItemSprites()
        {
            for (int i = 0; i < sprites.Length; i++) 
            {
                _textureNamesList.Add(sprites[i]);
            }
            // The returned lookup is keyed by the same file names held in sprites, which
            // refreshCountDownNum indexes into.
            return Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _textureNamesList);
        }

        public void update(float dt)
        {
            if (_lastNum != _view._specialItemCountDown)
            {
                refreshCountDownNum(_view._specialItemCountDown);
                _lastNum = _view._specialItemCountDown; 
            }
            
        }

        public void destroyObj() { }

        public void destroyEvent() { }
    }
}
