/*
 * Shows the About pop-up. init binds the prefab under the 2D UI root, wires the close button, sets
 * the title and fills the scrollable text from common text entry 29, formatted with the app
 * version name. The scroll content's size is copied from the text's rect on init and again in
 * every onUpdate. Closing clears the text before the view closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace Race
{
    public class AboutView:PopUpBaseView
    {
        private byte _btnId;
        private Button _closeBtn;
        private Text _title;
        private Text _content;

        private RectTransform _contentParent;

        public AboutView()
            : base()
        {
        }

        public override void init()
        {
            base.init();
            this.bindTarget("UI/Prefab/MainScene/Main/AboutAndServiceView", Singleton<ViewManager>.Instance._UIRoot2D);
            _btnId = _bundleData.GetByte("btnId");
            //关闭按钮+
            _closeBtn = _viewObj.Find("Content/CloseBtnBg/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(_closeBtn, onClickCloseBtn);

            _title = _viewObj.Find("Content/TitleBg/Title").GetComponent<Text>();
            _content = _viewObj.Find("Content/AboutContent/ScrollView/Content/Text").GetComponent<Text>();
            _contentParent = _viewObj.Find("Content/AboutContent/ScrollView/Content").GetComponent<RectTransform>();
            _title.text = "关于";

            
            // The entry is used as a format string, so any {0} in it receives the version name
            // passed below.
            string aboutContent = Singleton<DaoManager>.Instance._commonDao._commonDic[29];
            TextSelfAdaptionSizeByContent(string.Format(aboutContent, Singleton<PlatformManager>.Instance._deviceInfo.getAppVersionName()));
        }
        private void onClickCloseBtn()
        {
            _content.text = string.Empty;
            close();
        }
        private void TextSelfAdaptionSizeByContent(string cont)
        {
            _content.text = cont;
            _contentParent.sizeDelta = _content.GetComponent<RectTransform>().sizeDelta;
        }
        public override void onUpdate()
        {
            // Repeated every frame so the scroll area keeps up when the text rect's size changes
            // after init.
            _contentParent.sizeDelta = _content.GetComponent<RectTransform>().sizeDelta;
            base.onUpdate();
        }
    }
}
