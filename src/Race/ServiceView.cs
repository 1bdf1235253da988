/*
 * Shows the customer-service pop-up. init binds its prefab, wires the close and extra buttons, and
 * picks the first text block by comparing the device's channel id with the numeric value of
 * Channel members. DIAN_XIN shows the extra button and uses common text 50. SHAN_XUN_ANDROID shows
 * the button with a new label and uses text 30. Any other channel hides the button and uses text
 * 30. The title and both text blocks are filled only when the bundle's btnId is 1. The scroll
 * content is then sized from the taller text, on init and every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace Race
{
    public class ServiceView:PopUpBaseView
    {
        private byte _btnId;
        private Button _closeBtn;
        private Transform _moreBtnBg;
        private Button _moreBtn;
        private Text _title;
        private Text _content;
        private Text _content2;
        private RectTransform _contentParent;

        public ServiceView()
            : base()
        {
        }

        public override void init()
        {
            base.init();

            this.bindTarget("UI/Prefab/MainScene/Main/ServiceView", Singleton<ViewManager>.Instance._UIRoot2D);
            _btnId = _bundleData.GetByte("btnId");
            //关闭按钮+
            _closeBtn = _viewObj.Find("Content/CloseBtnBg/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(_closeBtn, onClickCloseBtn);

            _moreBtnBg = _viewObj.Find("Content/MoreBtnGg");
            _moreBtn = _moreBtnBg.Find("Btn").GetComponent<Button>();
            UIHelper.addListener(_moreBtn, onClickMoreBtn);
            Debug.Log("ChannelId=" + Singleton<PlatformManager>.Instance._deviceInfo.getChannelId());
            Debug.Log("Dianxin=" + Channel.DIAN_XIN.ToString());

            _title = _viewObj.Find("Content/TitleBg/Title").GetComponent<Text>();
            _content = _viewObj.Find("Content/AboutContent/ScrollView/Content/Text1").GetComponent<Text>();
            _content2 = _viewObj.Find("Content/AboutContent/ScrollView/Content/Text2").GetComponent<Text>();
            _contentParent = _viewObj.Find("Content/AboutContent/ScrollView/Content").GetComponent<RectTransform>();
            string str1 = string.Empty;

            // Channel ids arrive as strings, so the enum is cast to int and formatted before
            // comparing.
            if (Singleton<PlatformManager>.Instance._deviceInfo.getChannelId().Equals(((int)Channel.DIAN_XIN).ToString()))
            {
                _moreBtnBg.gameObject.SetActive(true);
                str1 = Singleton<DaoManager>.Instance._commonDao._commonDic[50];
            }
            else if (Singleton<PlatformManager>.Instance._deviceInfo.getChannelId().Equals(((int)Channel.SHAN_XUN_ANDROID).ToString()))
            {
                _moreBtnBg.gameObject.SetActive(true);
                _moreBtn.GetComponentInChildren<Text>().text = "切换账号";
                str1 = Singleton<DaoManager>.Instance._commonDao._commonDic[30];
            }
            else
            {
                _moreBtnBg.gameObject.SetActive(false);
                str1 = Singleton<DaoManager>.Instance._commonDao._commonDic[30];
            }

            if (_btnId == 1)
            {
                _title.text = "客服";
                string str2 = Singleton<DaoManager>.Instance._commonDao._commonDic[32];
                TextSelfAdaptionSizeByContent(str1, str2);
            }
        }
        private void onClickCloseBtn()
        {
            // Only the first text block is cleared before closing.
            _content.text = string.Empty;
            close();
        }
        private void onClickMoreBtn()
        {
            // Forwards to the SDK bridge's moreGame, whatever label the button shows.
            Singleton<PlatformManager>.Instance._sdkBridge.moreGame();
        }

        private void TextSelfAdaptionSizeByContent(string cont, string cont2)
        {
            _content.text = cont;
            _content2.text = cont2;
            // For example, text heights of 300 and 420 give a content rect of 700 by 420; the
            // width is always 700.
            float height = _content.GetComponent<RectTransform>().sizeDelta.y;
            float height2 = _content2.GetComponent<RectTransform>().sizeDelta.y;
            float maxHeight = height > height2 ? height : height2;
            _contentParent.sizeDelta = new Vector2(700, maxHeight);
        }
        public override void onUpdate()
        {
            // Recomputed every frame so the scroll area follows the text rects when their heights
            // change after init.
            float height = _content.GetComponent<RectTransform>().sizeDelta.y;
            float height2 = _content2.GetComponent<RectTransform>().sizeDelta.y;
            float maxHeight = height > height2 ? height : height2;
            _contentParent.sizeDelta = new Vector2(700, maxHeight);
            base.onUpdate();
        }
    }
}
