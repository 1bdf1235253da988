/*
 * Builds the achievements popup from its prefab, wires six category tabs and a close button, and
 * keeps exactly one tab drawn as selected. _btnType records the selected tab. Each tab handler
 * pages the AchievementScroll to a fixed page index, restores the old tab through openBtnImage and
 * then marks the new one through closeBtnImage, so those two calls must sit on either side of the
 * assignment. onUpdate polls the scroll's vertical value every frame to show or hide the arrow.
 * openBlur and closeBlur work as a pair: the first fills the root RawImage with a blurred texture
 * and shows the view, and the second hides the view and releases that texture.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Race
{
    /// <summary>
    /// 成就界面
    /// </summary>
    public class AchievementView : PopUpBaseView
    {
        /// <summary>
        /// Created in init with this view as its owner; onUpdate and every tab handler reach into
        /// it, so it must exist before the first update.
        /// </summary>
        public AchievementScroll _achievementScroll;
        /// <summary>
        /// Tab buttons; a disabled background Image on a button marks it as the selected tab, see
        /// closeBtnImage.
        /// </summary>
        public Button _totalBtn;
        public Button _clasticBtn;
        public Button _itemBtn;
        public Button _roleBtn;
        public Button _modBtn;
        public Button _otehrBtn;
        public Button _closeBtn;
        /// <summary>
        /// Labels found as the child named Text under each tab button; white text marks the
        /// selected tab and black text the others.
        /// </summary>
        public Text _totalText;
        public Text _clasticText;
        public Text _itemText;
        public Text _roleText;
        public Text _modText;
        public Text _otehrText;
        /// <summary>
        /// 之前按键
        /// </summary>
        public btnType _btnType;
        public GameObject _arrow;

        /// <summary>
        /// init
        /// </summary>
        public AchievementView()
        {
            // Runs before init, so the achievement check is done before AchievementScroll is
            // built.
            Singleton<BusinessManager>.Instance._achievementBiz.checkAll();
            init();
        }

        /// <summary>
        /// init
        /// </summary>
        public void init()
        {
            this._viewID = ViewConstant.ViewId.ACHIEVEMENT;
            // Every Find below is resolved under _viewObj once bindTarget has attached the prefab
            // to the 2D UI root, so the path strings must match that prefab's hierarchy; a wrong
            // path makes Find return null and the GetComponent after it throw.
            this.bindTarget("UI/Prefab/MainScene/Main/AchievemenView", Singleton<ViewManager>.Instance._UIRoot2D);
            this._totalBtn = this._viewObj.Find("bg/TotalBg/Total").GetComponent<Button>();
            this._clasticBtn = this._viewObj.Find("bg/TotalBg/Clastic").GetComponent<Button>();
            this._itemBtn = this._viewObj.Find("bg/TotalBg/Item").GetComponent<Button>();
            this._roleBtn = this._viewObj.Find("bg/TotalBg/Role").GetComponent<Button>();
            this._modBtn = this._viewObj.Find("bg/TotalBg/Mod").GetComponent<Button>();
            this._otehrBtn = this._viewObj.Find("bg/TotalBg/Other").GetComponent<Button>();
            this._closeBtn = this._viewObj.Find("bg/TotalBg/CloseBtn").GetComponent<Button>();
            this._totalText = this._totalBtn.gameObject.transform.Find("Text").GetComponent<Text>();
            this._clasticText = this._clasticBtn.gameObject.transform.Find("Text").GetComponent<Text>();
            this._itemText = this._itemBtn.gameObject.transform.Find("Text").GetComponent<Text>();
            this._roleText = this._roleBtn.gameObject.transform.Find("Text").GetComponent<Text>();
            this._modText = this._modBtn.gameObject.transform.Find("Text").GetComponent<Text>();
            this._otehrText = this._otehrBtn.gameObject.transform.Find("Text").GetComponent<Text>();
            this._arrow = this._viewObj.Find("bg/TotalBg/Arrow").gameObject;

            UIHelper.addListener(this._closeBtn, closeBtnOnClick);
            UIHelper.addListener(this._totalBtn, totalBtnOnClick);
            UIHelper.addListener(this._clasticBtn, clasticBtnOnClick);
            UIHelper.addListener(this._itemBtn, itemBtnOnClick);
            UIHelper.addListener(this._roleBtn, roleBtnOnClick);
            UIHelper.addListener(this._modBtn, modBtnOnClick);
            UIHelper.addListener(this._otehrBtn, otherBtnOnClick);

            // The scroll is built after the buttons are wired; _btnType starts at all, and
            // closeBtnImage(all) only draws the total tab as selected, without calling setPage.
            this._achievementScroll = new AchievementScroll(this);
            this._btnType = btnType.all;
            closeBtnImage(this._btnType);
        }

        /// <summary>
        /// open blur
        /// </summary>
        public void openBlur()
        {
            // Asks ShaderManager for a GG_3D ground glass texture; the view is shown only when
            // that texture arrives in openGroundGlass.
            Singleton<ShaderManager>.Instance.openGroundGlass(openGroundGlass, ShaderManager.GroundGlassType.GG_3D);
        }

        /// <summary>
        /// open ground glass
        /// </summary>
        /// <param name="texture"></param>
        private void openGroundGlass(Texture texture)
        {
            // The texture is stored on the root RawImage before the view is activated, so it does
            // not appear with an empty background.
            this._viewObj.GetComponent<RawImage>().texture = texture;
            this._viewObj.gameObject.SetActive(true);
        }

        /// <summary>
        /// close blture
        /// </summary>
        public void closeBlur()
        {
            this._viewObj.gameObject.SetActive(false);
            // Hides the view first, then returns the texture to Unity's temporary render texture
            // pool and clears the reference so the RawImage does not keep a released texture; the
            // as cast yields null when the texture is not a RenderTexture.
            RenderTexture.ReleaseTemporary(this._viewObj.GetComponent<RawImage>().texture as RenderTexture);
            this._viewObj.GetComponent<RawImage>().texture = null;
        }

        /// <summary>
        /// onUpdate
        /// </summary>
        public override void onUpdate()
        {
            base.onUpdate();
            // Exact comparison: a value of 0 hides the arrow and any other value, for example
            // 0.01, shows it. This runs every frame.
            if (this._achievementScroll._scrollViewBase._vertical.value == 0)
            {
                this.setAcitive(false);
            }
            else
            {
                this.setAcitive(true);
            }
        }

        /// <summary>
        /// 控制上下滚动箭头
        /// </summary>
        /// <param name="isShow"></param>
        public void setAcitive(bool isShow)
        {
            // Toggles only when the state differs, so the per-frame call from onUpdate does no
            // work while the arrow is already in the right state.
            if (this._arrow.gameObject.activeSelf != isShow)
            {
                this._arrow.gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// 当总类按钮按下
        /// </summary>
        public void totalBtnOnClick()
        {
            // Clicking the tab that is already selected does nothing. Page indexes follow the tab
            // order: all 0, clastic 1, item 2, role 3, mod 4, other 5. Trace from clastic:
            // setPage(0), then openBtnImage(clastic) restores its image and black text, _btnType
            // becomes all, and closeBtnImage(all) hides the total image and turns its text white.
            if (this._btnType != btnType.all)
            {
                this._achievementScroll.getScrollViewBase().setPage(0);
                openBtnImage(this._btnType);
                this._btnType = btnType.all;
                closeBtnImage(this._btnType);
            }
        }

        /// <summary>
        /// 当克莱斯特按下
        /// </summary>
        public void clasticBtnOnClick()
        {
            // Same sequence as totalBtnOnClick with page 1. The old type must be restored before
            // _btnType is overwritten, or it would keep the selected look.
            if (this._btnType != btnType.clastic)
            {
                this._achievementScroll.getScrollViewBase().setPage(1);
                openBtnImage(this._btnType);
                this._btnType = btnType.clastic;
                closeBtnImage(this._btnType);
            }
        }

        /// <summary>
        /// 当道具按钮按下
        /// </summary>
        public void itemBtnOnClick()
        {
            // Page 2; the same restore, assign and mark order applies.
            if (this._btnType != btnType.item)
            {
                this._achievementScroll.getScrollViewBase().setPage(2);
                openBtnImage(this._btnType);
                this._btnType = btnType.item;
                closeBtnImage(this._btnType);
            }
        }

        /// <summary>
        /// 当角色按钮按下
        /// </summary>
        public void roleBtnOnClick()
        {
            // Page 3, which matches role's position in btnType, as every other tab's index does.
            if (this._btnType != btnType.role)
            {
                this._achievementScroll.getScrollViewBase().setPage(3);
                openBtnImage(this._btnType);
                this._btnType = btnType.role;
                closeBtnImage(this._btnType);
            }
        }

        /// <summary>
        /// 当改装按钮按下
        /// </summary>
        public void modBtnOnClick()
        {
            // Page 4 for mod.
            if (this._btnType != btnType.mod)
            {
                this._achievementScroll.getScrollViewBase().setPage(4);
                openBtnImage(this._btnType);
                this._btnType = btnType.mod;
                closeBtnImage(this._btnType);
            }
        }

        /// <summary>
        /// 当其他按钮按下
        /// </summary>
        public void otherBtnOnClick()
        {
            // Page 5, the last index, for other.
            if (this._btnType != btnType.other)
            {
                this._achievementScroll.getScrollViewBase().setPage(5);
                openBtnImage(this._btnType);
                this._btnType = btnType.other;
                closeBtnImage(this._btnType);
            }
        }

        /// <summary>
        /// 当关闭按钮按下
        /// </summary>
        public void closeBtnOnClick()
        {
            // Count is read once and the list is walked from the end, so if close removes its
            // entry from _popUp2DViewList, the indexes still to visit do not shift. Every open
            // GAIN_PROP_AWARD popup is closed, not just the first one found.
            int num = Singleton<ViewManager>.Instance._popUpViewManager._popUp2DViewList.Count;
            for (int i = num - 1; i >= 0; i--)
            {
                if (Singleton<ViewManager>.Instance._popUpViewManager._popUp2DViewList[i]._viewID == ViewConstant.ViewId.GAIN_PROP_AWARD)
                {
                    Singleton<ViewManager>.Instance._popUpViewManager._popUp2DViewList[i].close();
                }
            }
            // The events go to the LICENSE and LOTTERY views before this popup closes itself; the
            // numeric codes are passed through as they stand.
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE, 30012));
            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LOTTERY, 10209));  
            this.close();
        }

        /// <summary>
        /// 开启界面按钮图片
        /// </summary>
        /// <param name="type"></param>
        public void openBtnImage(btnType type)
        {
            // Restores the unselected look: background Image on and black text. A type outside the
            // six cases changes nothing.
            switch (type)
            {
                case btnType.all:
                    this._totalBtn.gameObject.transform.GetComponent<Image>().enabled = true;
                    this._totalText.color = new Color(0, 0, 0, 1f);
                    break;
                case btnType.clastic:
                    this._clasticBtn.gameObject.transform.GetComponent<Image>().enabled = true;
                    this._clasticText.color = new Color(0, 0, 0, 1f);
                    break;
                case btnType.item:
                    this._itemBtn.gameObject.transform.GetComponent<Image>().enabled = true;
                    this._itemText.color = new Color(0, 0, 0, 1f);
                    break;
                case btnType.mod:
                    this._modBtn.gameObject.transform.GetComponent<Image>().enabled = true;
                    this._modText.color = new Color(0, 0, 0, 1f);
                    break;
                case btnType.role:
                    this._roleBtn.gameObject.transform.GetComponent<Image>().enabled = true;
                    this._roleText.color = new Color(0, 0, 0, 1f);
                    break;
                case btnType.other:
                    this._otehrBtn.gameObject.transform.GetComponent<Image>().enabled = true;
                    this._otehrText.color = new Color(0, 0, 0, 1f);
                    break;
            }
        }

        /// <summary>
        /// 关闭界面按钮图片
        /// </summary>
        /// <param name="type"></param>
        public void closeBtnImage(btnType type)
        {
            // The selected look is the inverse of openBtnImage: background Image off and white
            // text.
            switch (type)
            {
                case btnType.all:
                    this._totalBtn.gameObject.transform.GetComponent<Image>().enabled = false;
                    this._totalText.color = new Color(1f, 1f, 1f, 1f);
                    break;
                case btnType.clastic:
                    this._clasticBtn.gameObject.transform.GetComponent<Image>().enabled = false;
                    this._clasticText.color = new Color(1f, 1f, 1f, 1f);
                    break;
                case btnType.item:
                    this._itemBtn.gameObject.transform.GetComponent<Image>().enabled = false;
                    this._itemText.color = new Color(1f, 1f, 1f, 1f);
                    break;
                case btnType.mod:
                    this._modBtn.gameObject.transform.GetComponent<Image>().enabled = false;
                    this._modText.color = new Color(1f, 1f, 1f, 1f);
                    break;
                case btnType.role:
                    this._roleText.color = new Color(1f, 1f, 1f, 1f);
                    this._roleBtn.gameObject.transform.GetComponent<Image>().enabled = false;
                    break;
                case btnType.other:
                    this._otehrText.color = new Color(1f, 1f, 1f, 1f);
                    this._otehrBtn.gameObject.transform.GetComponent<Image>().enabled = false;
                    break;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public enum btnType
        {
            /// <summary>
            /// 所有
            /// </summary>
            all,

            /// <summary>
            /// 里程碑
            /// </summary>
            clastic,

            /// <summary>
            /// 道具
            /// </summary>
            item,

            /// <summary>
            /// 角色
            /// </summary>
            role,

            /// <summary>
            /// 改装
            /// </summary>
            mod,

            /// <summary>
            /// 其他
            /// </summary>
            other
        }

        /// <summary>
        /// 关闭界面时调用
        /// </summary>
        public override void close()
        {
            // Only defers to PopUpBaseView.close; closeBtnOnClick reaches this point after closing
            // the reward popups and sending its events.
            base.close();
        }

    }
}
