/*
 * Explanation popup that loads common-text entry 41 into an inline text component inside a scroll
 * view. It resizes the scroll content to fit the text every frame. Closing by the button or by
 * event 334 sends event 10706, so the rank view drops its blur.
 */
namespace Race
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PopExplain : PopUpBaseView
    {
        private byte _btnId;
        private Button _closeBtn;
        private IText _content;
        private RectTransform _contentParent;
        private RectTransform _myText;
        public Animator _ani;

        public PopExplain()
        {
        }

        public override void init()
        {
            base.init();
            this.bindTarget("UI/Prefab/MainScene/Main/Explain", Singleton<ViewManager>.Instance._UIRoot2D);
            this._ani = _viewObj.GetComponent<Animator>();
            this._closeBtn = _viewObj.Find("Content/CloseBtnBg/CloseBtn").GetComponent<Button>();
            UIHelper.addListener(this._closeBtn, new UnityEngine.Events.UnityAction(onClickCloseBtn));
            this._content = _viewObj.Find("Content/AboutContent/ScrollView/Content/Text").gameObject.GetComponent<IText>();
            // When the prefab's text object has no IText, an InlieText is added so that _content
            // is usable.
            if (this._content == null)
            {
                this._content = _viewObj.Find("Content/AboutContent/ScrollView/Content/Text").gameObject.AddComponent<InlieText>();
            }
            this._contentParent = _viewObj.Find("Content/AboutContent/ScrollView/Content").GetComponent<RectTransform>();
            this._myText = _content.GetComponent<RectTransform>();
            string cont = Singleton<DaoManager>.Instance._commonDao._commonDic[(short)41];
            // The text is set and refreshed, then onUpdate runs at once so the container fits the
            // text before the first frame.
            this.TextSelfAdaptionSizeByContent(cont);
            _content.addListener(showInfo);
        }
        private void onClickCloseBtn()
        {
            this._content.text = string.Empty;
            ViewEvent evt = new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, 10706);
            Singleton<EventCenter>.Instance.send(evt);
            this._ani.Play("AM_Ladder_Eexpain_Out", 0, 0f);
            this.close();
        }
        public void showInfo(string s, Vector2 pos,bool a)
        {
        }

        private void TextSelfAdaptionSizeByContent(string cont)
        {
            this._content.text = cont;
            this._content.Refresh();
            onUpdate();
        }

        public override void onReceive(ViewEvent e)
        {
            int eventType = e._eventType;
            // 0x14e is 334, the code that ManyPeopleRankView.closeAllView sends for ITEM_EXPLAIN.
            if (eventType != 0x14e)
            {
            }
            else
            {
                this.close();
            }
        }

        /// <summary>
        /// Example: a 400 x 300 text gives the parent a size of 400 x 300 and anchors the text at
        /// (200, -150).
        /// </summary>
        public override void onUpdate()
        {
            //重置字体的大小，以此来调整框框
            this._contentParent.sizeDelta = this._content.GetComponent<RectTransform>().sizeDelta;
            //因calc时要用到sizedelta所以不shi设置两次内容的锚点和sidedelta
            this._myText.anchoredPosition = new Vector2(this._myText.sizeDelta.x / 2, -this._myText.sizeDelta.y / 2);
            base.onUpdate();
        }

        public override void close()
        {
            ViewEvent evt = new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, 10706);
            Singleton<EventCenter>.Instance.send(evt);
            base.close();
        }

    }
}
