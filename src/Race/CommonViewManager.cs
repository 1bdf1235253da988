/*
 * The common overlays drawn above every screen: a tip that hides itself after a few seconds, a
 * waiting view with an optional text that blocks input while a request runs, and a confirm box.
 * They are built on first use under the 2D UI root and kept across scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class CommonViewManager : Singleton<CommonViewManager>
    {
        private const string TIP_PATH = "UI/Prefab/Common/TipView";
        private const string WAIT_PATH = "UI/Prefab/Common/WaitView";
        private const float TIP_TIME = 2f;

        public PopBoxView _popBoxView;

        private Transform _tipView;
        private Text _tipText;
        private GameObject _tipMask;
        /// <summary>
        /// Counts the tips shown, so that only the latest tip's timer hides the tip.
        /// </summary>
        private int _tipCount = 0;

        private Transform _waitView;
        private Text _waitText;

        public void showTip(string text)
        {
            createTipViewAutoHide(text, true, TIP_TIME);
        }

        public void showTip(string text, bool isMask)
        {
            createTipViewAutoHide(text, isMask, TIP_TIME);
        }

        /// <summary>
        /// Shows text for seconds. isMask puts a full-screen blocker behind the tip.
        /// </summary>
        public void createTipViewAutoHide(string text, bool isMask, float seconds)
        {
            if (_tipView == null)
            {
                _tipView = createOverlay(TIP_PATH);
                _tipText = _tipView.Find("Bg/Text").GetComponent<Text>();
                _tipMask = _tipView.Find("Mask").gameObject;
            }
            _tipText.text = text;
            _tipMask.SetActive(isMask);
            _tipView.gameObject.SetActive(true);
            toTop(_tipView);
            _tipCount++;
            CoroutineTool.startCoroutine(hideTipLater(_tipCount, seconds));
        }

        public void closeTipView()
        {
            if (_tipView != null)
            {
                _tipCount++;
                _tipView.gameObject.SetActive(false);
            }
        }

        private IEnumerator hideTipLater(int tip, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (tip == _tipCount && _tipView != null)
            {
                _tipView.gameObject.SetActive(false);
            }
        }

        public void showWaitView(bool isShow)
        {
            showWaitView(isShow, string.Empty);
        }

        public void showWaitView(bool isShow, string text)
        {
            if (!isShow)
            {
                if (_waitView != null)
                {
                    _waitView.gameObject.SetActive(false);
                }
                return;
            }
            if (_waitView == null)
            {
                _waitView = createOverlay(WAIT_PATH);
                _waitText = _waitView.Find("Text").GetComponent<Text>();
            }
            _waitText.text = text;
            _waitView.gameObject.SetActive(true);
            toTop(_waitView);
        }

        /// <summary>
        /// Opens a confirm box with text; the caller then sets its OK callback on _popBoxView.
        /// </summary>
        public void showPopBoxView(string text)
        {
            if (_popBoxView != null)
            {
                _popBoxView.close();
            }
            _popBoxView = new PopBoxView();
            _popBoxView._bundleData = new Bundle();
            Singleton<ViewManager>.Instance._popUpViewManager.addView(_popBoxView);
            _popBoxView.init();
            _popBoxView.setText(text);
        }

        private Transform createOverlay(string path)
        {
            Transform view = MonoSingleton<PrefabPool>.Instance.getObject(path).transform;
            UIHelper.setParent(view, Singleton<ViewManager>.Instance._UIRoot2D);
            return view;
        }

        private void toTop(Transform view)
        {
            view.SetSiblingIndex(view.parent.childCount - 1);
        }
    }
}
