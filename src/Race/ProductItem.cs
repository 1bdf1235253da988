/*
 * Represents one entry in the shop's product strip. It takes its object from PrefabPool, parents
 * it under the owning ProductScrollView's Mask/ScrollView, and picks its artwork and click action
 * from _idx. Indexes 0 and 3 are week card offers and 1 and 4 are month card offers, each with a
 * claim marker driven by the pay business checks; 2 and 5 are a random car purchase with a visible
 * price. Drag and click events are forwarded to the scroll view, which moves each entry through
 * drag and its own GetPosition. Clicks act only while the scroll view's _isResponse is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

namespace Race
{
    /// <summary>
    /// 商城商品条目
    /// </summary>
    public class ProductItem
    {
        /// <summary>
        /// 商品滚保主类
        /// </summary>
        private ProductScrollView _view;

        /// <summary>
        /// 商品条目矩形
        /// </summary>
        public RectTransform _rectTrans;

        /// <summary>
        /// 商品背景图片
        /// </summary>
        public Image _bg;

        /// <summary>
        /// 金钱图片
        /// </summary>
        private Image _money;

        /// <summary>
        /// 领取图片
        /// </summary>
        private Image _receiveIcon;

        /// <summary>
        /// 金钱数目
        /// </summary>
        private Text _moneyNum;

        /// <summary>
        /// 商品按钮
        /// </summary>
        public UnityEngine.UI.Button _btn;

        /// <summary>
        /// _selectObj
        /// </summary>
        public GameObject _selectObj;

        /// <summary>
        /// Running total of the drag offsets passed to drag; the x position is recomputed from this
        /// sum rather than from the entry's current x.
        /// </summary>
        public float v;
        /// <summary>
        /// 重新设置位置
        /// </summary>
        Vector3 p;

        /// <summary>
        /// 条目显示
        /// </summary>
        public Transform _viewObj;

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool _isSelected { get; set; }

        /// <summary>
        /// 下标
        /// </summary>
        public int _idx { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="view">商城条目父类</param>
        /// <param name="idx">条目下标</param>
        public ProductItem(ProductScrollView view, int idx)
        {
            // _view and _idx must be set before init, because init parents the entry under _view's
            // scroll and refreshImg switches on _idx.
            this._view = view;
            this._idx = idx;
            init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void init()
        {
            this._viewObj = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Main/ProductItem").transform;
            UIHelper.setParent(this._viewObj.transform, this._view._scrollView.Find("Mask/ScrollView"));
            this._money = this._viewObj.Find("MoneyBg").GetComponent<Image>();
            this._moneyNum = this._money.transform.Find("Num").GetComponent<Text>();
            // The price and the claim marker both start hidden; only car entries show the price,
            // and card entries show the marker when a claim is possible.
            this._money.gameObject.SetActive(false);
            this._receiveIcon = this._viewObj.Find("ReceiveIcon").GetComponent<Image>();
            this._receiveIcon.gameObject.SetActive(false);
            this._rectTrans = this._viewObj.transform.GetComponent<RectTransform>();
            this._bg = this._viewObj.Find("ItemIcon").GetComponent<Image>();
            this._btn = this._viewObj.Find("ItemIcon").GetComponent<Button>();
            refreshImg();
            bindEvent();
        }

        /// <summary>
        /// 刷新图片
        /// </summary>
        public void refreshImg()
        {
            // Any _idx outside 0 to 5 gets neither a sprite nor a click listener.
            switch (this._idx)
            {
                case 0:
                    this._bg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI", "zhuJie_zhouKa.png");
                    UIHelper.addListener(this._btn, btnOnClick);
                    refreshCardOfWeekState();
                    break;
                case 1:
                    this._bg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI", "zhuJie_yueKa.png");
                    UIHelper.addListener(this._btn, btnOnClick);
                    refreshCardOfMonthState();
                    break;
                case 2:
                    this._bg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI", "zhuJie_zuHeKa.png");
                    UIHelper.addListener(this._btn, buyRandomCar);
                    refreshCarRollView();
                    break;
                case 3:
                    this._bg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI", "zhuJie_zhouKa.png");
                    UIHelper.addListener(this._btn, btnOnClick);
                    refreshCardOfWeekState();
                    break;
                case 4:
                    this._bg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI", "zhuJie_yueKa.png");
                    UIHelper.addListener(this._btn, btnOnClick);
                    refreshCardOfMonthState();
                    break;
                case 5:
                    this._bg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Main/mainViewUI", "zhuJie_zuHeKa.png");
                    UIHelper.addListener(this._btn, buyRandomCar);
                    refreshCarRollView();
                    break;
            }
        }


        /// <summary>
        /// 是否显示领取图标
        /// </summary>
        public void isShowReceiveIcon()
        {
            // Car entries (2 and 5) and any other index are left unchanged.
            if (this._idx == 0 || this._idx == 3)
            {
                refreshCardOfWeekState();
            }
            else if (this._idx == 1 || this._idx == 4)
            {
                refreshCardOfMonthState();
            }
        }

        /// <summary>
        /// 刷新商品界面之周卡领取图标状态
        /// </summary>
        private void refreshCardOfWeekState()
        {
            // The marker follows the daily week card check directly: true shows it and false hides
            // it.
            bool isCanReceive = Singleton<BusinessManager>.Instance._payBiz.isCanReceiveWCToday();
            if (isCanReceive)
            {
                this._receiveIcon.gameObject.SetActive(true);
            }
            else
            {
                this._receiveIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 刷新商品界面之月卡领取图标状态
        /// </summary>
        private void refreshCardOfMonthState()
        {
            // Same rule as the week card, using the month card check.
            bool isCanReceive = Singleton<BusinessManager>.Instance._payBiz.isCanReceiveMCToday();
            if (isCanReceive)
            {
                this._receiveIcon.gameObject.SetActive(true);
            }
            else
            {
                this._receiveIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 刷新商品租车可领取状态
        /// </summary>
        private void refreshCarRollView()
        {
            this._money.gameObject.SetActive(true);
            // SingleOrDefault expects at most one pay info with the CAR_ROLL id and throws if
            // there are several. The text is built by concatenation, so a price of 6 reads ￥6.00.
            var payData = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == PayConstant.ProductId.CAR_ROLL);

            this._moneyNum.text = "￥" + payData._price + ".00";
        }

        #region 按键

        /// <summary>
        /// 按钮按下函数
        /// </summary>
        public void btnOnClick()
        {
            // Ignored while the scroll view's _isResponse is false; otherwise it plays sound 9 and
            // opens the STORE view.
            if (this._view._isResponse)
            {
                AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
                Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
            }
        }

        /// <summary>
        /// 购买随机命运卡车方法
        /// </summary>
        void buyRandomCar()
        {
            if (this._view._isResponse)
            {
                AudioManager.Instance.play(AudioManager.SOUND_BUTTON);
                // When the car lottery check passes, payment for CAR_ROLL starts through the pay
                // protocol controller; otherwise the tip shown is entry 34 of the common
                // dictionary.
                if (Singleton<BusinessManager>.Instance._payBiz.isCanLotteryCar())
                {
                    Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(PayConstant.ProductId.CAR_ROLL);
                }
                else
                {
                    Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[34]);
                }
            }
        }

        /// <summary>
        /// 绑定按键事件
        /// </summary>
        public void bindEvent()
        {
            // Drag and click events on the entry go to the scroll view, so a drag that starts on a
            // product still reaches ProductScrollView's drag handlers.
            UIHelper.bindEvent(this._viewObj.gameObject, EventTriggerType.BeginDrag, this._view.OnBeginDrag);
            UIHelper.bindEvent(this._viewObj.gameObject, EventTriggerType.Drag, this._view.OnDrag);
            UIHelper.bindEvent(this._viewObj.gameObject, EventTriggerType.EndDrag, this._view.OnEndDrag);
            UIHelper.bindEvent(this._viewObj.gameObject, EventTriggerType.PointerClick, this._view.OnPointerClick);
        }

        /// <summary>
        /// 界面跟着移动
        /// </summary>
        /// <param name="value"></param>
        public void drag(float value)
        {
            // Example: with v at 0, drags of 10 and then -4 leave v at 6 and x at GetPosition(6);
            // y and z keep their current values because p is copied from localPosition first.
            this.v += value;
            this.p = this._rectTrans.localPosition;
            this.p.x = this._view.GetPosition(v);
            this._rectTrans.localPosition = this.p;
        }

        #endregion
    }

}
