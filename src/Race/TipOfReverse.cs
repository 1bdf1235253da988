/*
 * Shows the elimination countdown overlay, made of an info element and a number sprite taken from
 * the race UI atlas. Callers drive it through isShowTipOfReverse, because update does nothing.
 * init must run first to load the sprites and hide both elements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace Race
{
    public class TipOfReverse : IFirRacingItem
    {
        private FirRacingViewBase _view;

        /// <summary>
        /// Filled by init from the atlas and keyed by the names in sprites.
        /// </summary>
        private Dictionary<string, Sprite> _itemSpriteDic = new Dictionary<string, Sprite>();
        private List<string> _textureNamesList = new List<string>();
        /// <summary>
        /// Indexes 1 to 5 hold numbered names, so the count itself picks the entry; the first and
        /// last entries hold other names.
        /// </summary>
        private string[] sprites = new string[] { "biSai_taoTaiDiJiMingTaoTai.png" ,
            "biSai_taoTaiJiShi1.png",
            "biSai_taoTaiJiShi2.png",
            "biSai_taoTaiJiShi3.png",
            "biSai_taoTaiJiShi4.png",
            "biSai_taoTaiJiShi5.png",
            "biSai_taoTaiNiYiBeiTaoTai.png" };
        public TipOfReverse() { }

        public void init(FirRacingViewBase baseview)
        {
            _view = baseview;
            _itemSpriteDic = initItemSprites();
            initTransform();
        }

        private void initTransform()
        {
            _view._tipOfReverseInfor.gameObject.SetActive(false);
            _view._tipOfReverseNum.gameObject.SetActive(false);
        }


        public void isShowTipOfReverse(int numOfReverse) 
        {
            // Only counts 1 to 3 show the tip; for example, 2 picks sprites[2]. Any other count,
            // including 0, hides both elements.
            if (numOfReverse > 0 && numOfReverse < 4)
            {
                _view._tipOfReverseInfor.gameObject.SetActive(true);
                _view._tipOfReverseNum.gameObject.SetActive(true);
                _view._tipOfReverseNum.sprite = _itemSpriteDic[sprites[numOfReverse]];
                // The coroutine hides only the number after half a second; the info element stays
                // visible until a call with a count outside 1 to 3.
                CoroutineTool.startCoroutine(setActive());
            }
            else
            {
                _view._tipOfReverseInfor.gameObject.SetActive(false);
                _view._tipOfReverseNum.gameObject.SetActive(false);
            }

        }
        private Dictionary<string, Sprite> initItemSprites()
        {
            for (int i = 0; i < sprites.Length; i++) 
            {
                _textureNamesList.Add(sprites[i]);
            }
            return Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/RaceScene/RaceUI/raceUI", _textureNamesList);
        }

        private IEnumerator setActive()
        {
            yield return new WaitForSeconds(0.5f);
            if (_view._tipOfReverseNum != null)
            {
                _view._tipOfReverseNum.gameObject.SetActive(false);
            }
        }
        public void update(float dt) { }

        public void destroyObj() { }

        public void destroyEvent() { }
    }
}
