/*
 * Shows a full-screen race loading pop-up with one of two random background textures and a random
 * tip, and closes it when notification channel 13 delivers the value 3. init binds the prefab,
 * fills the view and registers the handler, and unrefEvent unregisters the same handler, so the
 * two calls pair up over the view's lifetime.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace Race
{
    public class BlackLoadingView : PopUpBaseView
    {
        private RawImage _lodingBg;
        private Image _circle;
        private bool _isRota;
        public override void init()
        {
            base.init();
            // Opened as BLACK_LOADING (RaceScene), so its events use that id.
            _viewID = ViewConstant.ViewId.BLACK_LOADING;
 
            bindTarget("UI/Prefab/RaceScene/Loading/RaceLoadingView", Singleton<ViewManager>.Instance._UIRoot2D);

 
            _lodingBg = _viewObj.Find("Bg").GetComponent<RawImage>();



            loadingImg();
 
            _isRota = true;
            NotificationCenter.getInstance().regNotify(13, new NotificationCenter.func_notify(func_notify));
            bottomTip();
            // The background is scaled by the quality manager's screen ratio, equally in x and y,
            // with z kept at 1.
            _lodingBg.rectTransform.localScale = new Vector3(Singleton<QualityManager>.Instance.getScreenRatio(), Singleton<QualityManager>.Instance.getScreenRatio(), 1);
        }

        public bool func_notify(int a, object o)
        {
            int n = (int)o;
            switch (n)
            {
                case 3:
                    _isRota = false;
                    close();
                    break;

                default:
                    break;
            }
            return false;
        }

        public override void unrefEvent()
        {
            base.unrefEvent();
            NotificationCenter.getInstance().unregNotify(13,  new NotificationCenter.func_notify(func_notify));
        }

        private void loadingImg()
        {
            // System.Random.Next excludes its upper bound, so n is 1 or 2 and only the textures
            // ending in _1 or _2 are loaded.
            int n = new System.Random().Next(1, 3);
            _lodingBg.texture = MonoSingleton<PrefabPool>.Instance.getPrefab<Texture>("UI/Texture/RaceScene/Loading/jingSu_loading_" + n);
        }

        private void bottomTip()
        {
            // The tip list must not be empty: with zero tips Next returns 0 and the index lookup
            // throws.
            int n = new System.Random().Next(0, Singleton<DaoManager>.Instance._commonDao._tipList.Count);
            _viewObj.Find("BottomBg/Text").GetComponent<Text>().text = Singleton<DaoManager>.Instance._commonDao._tipList[n]._tip;
        }
    }
}
