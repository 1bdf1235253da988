/*
 * Confirm box with a text, an OK and a Cancel button. OK calls the callback set with
 * setSureButtonCallback; both buttons close the box.
 */
using UnityEngine.UI;

namespace Race
{
    public class PopBoxView : PopUpBaseView
    {
        public delegate void SureButtonCallback(PopBoxView sender);

        private Text _text;
        private SureButtonCallback _sureCallback;

        public PopBoxView()
        {
        }

        public override void init()
        {
            base.init();
            bindTarget("UI/Prefab/Common/PopBoxView");
            // Find returns null when the prefab lacks that child, and GetComponent then throws, so
            // these paths must match the prefab.
            _text = _viewObj.Find("Bg/Text").GetComponent<Text>();
            UIHelper.addListener(_viewObj.Find("Bg/SureBtn").GetComponent<Button>(), onSure);
            UIHelper.addListener(_viewObj.Find("Bg/CancelBtn").GetComponent<Button>(), close);
        }

        /// <summary>
        /// _text is set only in init, so calling setText before init throws.
        /// </summary>
        public void setText(string text)
        {
            _text.text = text;
        }

        public void setSureButtonCallback(SureButtonCallback callback)
        {
            _sureCallback = callback;
        }

        private void onSure()
        {
            // Closing first clears CommonViewManager's _popBoxView before the callback runs, so a
            // box the callback opens stays registered.
            close();
            if (_sureCallback != null)
            {
                _sureCallback(this);
            }
        }

        public override void close()
        {
            base.close();
            // The shared reference is cleared only while it still names this box, so closing an
            // older box leaves a newer one in place.
            if (Singleton<CommonViewManager>.Instance._popBoxView == this)
            {
                Singleton<CommonViewManager>.Instance._popBoxView = null;
            }
        }
    }
}
