/*
 * Builds the store pop-up: a row of five top-up buttons for gold and modification points, plus a
 * week-card and a month-card panel, each with a buy button and a daily claim button. init fills
 * the top row through GOldOrNumData indexes 0 to 4, then initWeekData and initMonthData set up the
 * card panels. The refresh methods and judgeIsCanReceive re-read purchase and claim state from the
 * pay business object whenever it may have changed. Purchases only send pay requests, and
 * completion comes back through onReceive events 32201, 32202 and 32203. Daily claims are done
 * directly in the click handlers, which notify other views through EventCenter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

/***
 * 商店面板
 * 
 */
namespace Race
{
	public class StoreView : PopUpBaseView
	{
		Button _closeBtn;

		/// <summary>
		/// These three arrays are sized 5 to match the top-up loop in init and the indexes handled
		/// by GOldOrNumData.
		/// </summary>
		Text[] _storeTopMoney = new Text[5];
		Text[] _storeTopNum = new Text[5];
		Button[] _storeTopBtn = new Button[5];

		Text _goldNumNowWeek;
		Text _modNumNowWeek;
		Text _goldNumEveryDayWeek;
		Text _modNumEveryDayWeek;
		Image _goldRewardWeek;
		Text _moneyNumWeek;
		Text _daysWeek;
		Button _weekBuyBtn;
		Button _weekReceiveBtn;
		Text _weekReceiveCont;
		Image _weekReceiveBg;

		Text _goldNumNowMonth;
		Text _modNumNowMonth;
		Text _goldNumEveryDayMonth;
		Text _modNumEveryDayMonth;
		Image _goldRewardMonth;
		Text _moneyNumMonth;
		Text _daysMonth;
		Button _monthBuyBtn;
		Button _monthReceiveBtn;
		Text _monthReceiveCont;
		Image _monthReceiveBg;

		/// <summary>
		/// Holds the product id of the current top-up loop iteration in init; after init it is left
		/// at MOD_2.
		/// </summary>
		private PayConstant.ProductId  _id;

		/// <summary>
		/// Set by a month-card buy click and cleared by addMonthEffectToMainViewHead, so the head
		/// effect event fires once per click rather than on every refresh.
		/// </summary>
		private bool _isOnClickBtn;

		//界面初始化
		public override void init()
		{
			base.init();
            _viewID = ViewConstant.ViewId.STORE;
			bindTarget("UI/Prefab/MainScene/Main/StoreView", Singleton<ViewManager>.Instance._UIRoot2D);

			_closeBtn = _viewObj.Find("Store/CloseBtnBg/CloseBtn").GetComponent<Button>();

			UIHelper.addListener(_closeBtn, onClickCloseBtn);

			//购买金币和改装点
			for(int i = 0;i < 5;i ++)
			{

				// The lambda below captures this field, and SingleOrDefault runs at once, so each
				// iteration matches its own id.
				_id = GOldOrNumData(i);
				AndroidPayInfoData androidPayInfoData = Singleton<DaoManager> .Instance._payDao ._payInfoList .SingleOrDefault (d => d._id == _id);
				int getGoldNum = Singleton<BusinessManager> .Instance ._payBiz .getGoldOrModNum(_id);
				// Prefab slots are named Glod0 to Glod4, in the same order as the product indexes.
				_storeTopBtn[i] = _viewObj.Find("Store/Top/Glod"+i+"/Button").GetComponent<Button>();

				// Each index gets its own click method, which pays for the same product
				// GOldOrNumData gives for that index.
				addListener(i);

				_storeTopMoney[i] = _viewObj.Find("Store/Top/Glod"+i+"/BtnBg/Button/Price").GetComponent<Text>();
				// The price is shown with ".00" appended; for example, a price of 6 displays as
				// "￥6.00".
				_storeTopMoney[i].text = "￥"+androidPayInfoData._price+".00";

				_storeTopNum[i] = _viewObj.Find("Store/Top/Glod"+i+"/Num").GetComponent<Text>();
				// Indexes 3 and 4 map to MOD_1 and MOD_2 and get the modification-point label;
				// indexes 0 to 2 are gold.
				if(i>=3)
				{
					_storeTopNum[i].text = "<color=#F69F04>改装点 </color>" + Convert.ToString("x"+getGoldNum);
				}else
				{
					_storeTopNum[i].text = "<color=#F69F04>金币 </color>" + Convert.ToString("x"+getGoldNum);
				}
			}
			// Week comes before month because initMonthData ends with judgeIsCanReceive, which
			// reads the week claim widgets as well.
			initWeekData();
			initMonthData();

			// Opening the store sends these two events; onClickCloseBtn sends the paired 30012 and
			// 10209.
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE, 30011));
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LOTTERY, 10208));
		}

		//初始化周卡数据
		private void initWeekData()
		{
			_goldNumNowWeek = _viewObj.Find("Store/Bottom/Card0/About/About0/GlodText").GetComponent<Text>();
			_modNumNowWeek = _viewObj.Find("Store/Bottom/Card0/About/About0/AssetText").GetComponent<Text>();
			_goldNumEveryDayWeek = _viewObj.Find("Store/Bottom/Card0/About/About1/GlodText").GetComponent<Text>();
			_modNumEveryDayWeek = _viewObj.Find("Store/Bottom/Card0/About/About1/AssetText").GetComponent<Text>();
			_goldRewardWeek = _viewObj.Find("Store/Bottom/Card0/Describe").GetComponent<Image>();
			_weekReceiveBg = _viewObj.Find("Store/Bottom/Card0/ReceiveBtn/Receive").GetComponent<Image>();

			_daysWeek = _viewObj.Find("Store/Bottom/Card0/Days").GetComponent<Text>();
			_daysWeek.gameObject.SetActive(true);
			_moneyNumWeek = _viewObj.Find("Store/Bottom/Card0/BuyBtn/Money/Num").GetComponent<Text>();
			_weekBuyBtn = _viewObj.Find("Store/Bottom/Card0/BuyBtn").GetComponent<Button>();
			UIHelper.addListener(_weekBuyBtn, onClickWeekBuyBtn);

			_weekReceiveBtn = _viewObj.Find("Store/Bottom/Card0/ReceiveBtn").GetComponent<Button>();
			UIHelper.addListener(_weekReceiveBtn, onClickWeekReceiveBtn);

			_weekReceiveCont = _viewObj.Find("Store/Bottom/Card0/ReceiveBtn/Receive/Content").GetComponent<Text>();

			// Indexing throws if the one-time prop map lacks GOLD or MOD, and the same holds for
			// the daily map below.
			Dictionary<UserConstant.PropType,int> map = Singleton<BusinessManager> .Instance ._payBiz .getWeekCardOnceProp();
			_goldNumNowWeek.text = Convert.ToString(map[UserConstant.PropType.GOLD]);
			_modNumNowWeek.text = Convert.ToString(map[UserConstant.PropType.MOD]);

			Dictionary<UserConstant.PropType,int> everyday = Singleton<BusinessManager> .Instance ._payBiz .getWeekCardDailyProp();
			_goldNumEveryDayWeek.text = Convert.ToString(everyday[UserConstant.PropType.GOLD]);
			_modNumEveryDayWeek.text = Convert.ToString(everyday[UserConstant.PropType.MOD]);

			AndroidPayInfoData androidPayInfoData = Singleton<DaoManager> .Instance ._payDao ._payInfoList .SingleOrDefault (d => d._id == PayConstant.ProductId.WEEK_CARD);
			// This text is set again by refreshWeekView, which shows 0 days when the card is not
			// bought.
			_daysWeek.text = Convert.ToString("剩余" + Singleton<BusinessManager> .Instance ._payBiz.getWeekCardRemainDay ()+ "天");
			_moneyNumWeek.text = "￥"+androidPayInfoData._price+".00";

			// Chooses which of the buy and claim buttons is visible, based on whether the card is
			// bought.
			refreshWeekView();
		}

		//初始化月卡数据
		private void initMonthData()
		{
			_goldNumNowMonth = _viewObj.Find("Store/Bottom/Card1/About/About0/GlodText").GetComponent<Text>();
			_modNumNowMonth = _viewObj.Find("Store/Bottom/Card1/About/About0/AssetText").GetComponent<Text>();
			_goldNumEveryDayMonth = _viewObj.Find("Store/Bottom/Card1/About/About1/GlodText").GetComponent<Text>();
			_modNumEveryDayMonth = _viewObj.Find("Store/Bottom/Card1/About/About1/AssetText").GetComponent<Text>();
			_goldRewardMonth = _viewObj.Find("Store/Bottom/Card1/Describe").GetComponent<Image>();
			_monthReceiveBg = _viewObj.Find("Store/Bottom/Card1/ReceiveBtn/Receive").GetComponent<Image>();

			_daysMonth = _viewObj.Find("Store/Bottom/Card1/Days").GetComponent<Text>();
			_daysMonth.gameObject.SetActive(true);
			_moneyNumMonth = _viewObj.Find("Store/Bottom/Card1/BuyBtn/Money/Num").GetComponent<Text>();
			_monthBuyBtn = _viewObj.Find("Store/Bottom/Card1/BuyBtn").GetComponent<Button>();
			UIHelper.addListener(_monthBuyBtn, onClickMonthBuyBtn);

			_monthReceiveBtn = _viewObj.Find("Store/Bottom/Card1/ReceiveBtn").GetComponent<Button>();
			UIHelper.addListener(_monthReceiveBtn, onClickMonthReceiveBtn);
			_monthReceiveCont = _viewObj.Find("Store/Bottom/Card1/ReceiveBtn/Receive/Content").GetComponent<Text>();

			Dictionary<UserConstant.PropType,int> map = Singleton<BusinessManager> .Instance ._payBiz .getMonthCardOnceProp();
			_goldNumNowMonth.text = Convert.ToString(map[UserConstant.PropType.GOLD]);
			_modNumNowMonth.text = Convert.ToString(map[UserConstant.PropType.MOD]);

			Dictionary<UserConstant.PropType,int> everyday = Singleton<BusinessManager> .Instance ._payBiz .getMonthCardDailyProp();
			_goldNumEveryDayMonth.text = Convert.ToString(everyday[UserConstant.PropType.GOLD]);
			_modNumEveryDayMonth.text = Convert.ToString(everyday[UserConstant.PropType.MOD]);

			AndroidPayInfoData androidPayInfoData = Singleton<DaoManager> .Instance ._payDao ._payInfoList .SingleOrDefault (d => d._id == PayConstant.ProductId.MONTH_CARD);
			_daysMonth.text = Convert.ToString("剩余" + Singleton<BusinessManager> .Instance ._payBiz.getMonthCardRemainDay ()+ "天");
			_moneyNumMonth.text = "￥"+androidPayInfoData._price+".00";

			// On this first call _isOnClickBtn is false, so opening the store sends no head effect
			// event.
			refreshMonthView();

			// Runs only after both card panels have their claim widgets, since it updates both.
			judgeIsCanReceive();
		}

		//接受消息
		public override void onReceive (ViewEvent e)
		{
			//购买月卡成功
			if(e._eventType == 32201)
			{
				refreshMonthView();
				judgeIsCanReceive();

				//展示奖励面板
				Bundle bundle = new Bundle ();
				bundle.PutObject (Singleton<BusinessManager> .Instance ._payBiz.getMonthCardOnceProp() );
				bundle.PutBoolean ("isMod", false);

				Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD,bundle);

				refreshMainReceiveTipIcon();
			}

			//领取周卡奖励 
			if(e._eventType == 32202)
			{
				refreshWeekView();
				judgeIsCanReceive();

				//展示奖励面板
				Bundle bundle = new Bundle ();
				bundle.PutObject (Singleton<BusinessManager> .Instance ._payBiz.getWeekCardOnceProp() );
				bundle.PutBoolean ("isMod", false);

				Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD,bundle);

				refreshMainReceiveTipIcon();
			}

			//购买金币或改装点 
			if (e._eventType == 32203) 
			{
				// The product id arrives as a byte under "pid" and is cast to the enum.
				PayConstant.ProductId productId = (PayConstant.ProductId)e._bundleData.GetByte ("pid");
			    int num = Singleton<BusinessManager>.Instance._payBiz.getGoldOrModNum (productId);
                    
				//为适应奖励界面性质，创造一个字典出来
				UserConstant.PropType propType = UserConstant.PropType.UNKNOWN;
				Dictionary<UserConstant.PropType,int> map = new Dictionary<UserConstant.PropType,int>();
				// GOLD_1 to GOLD_3 give gold and MOD_1 and MOD_2 give modification points,
				// matching the top-row labels.
				if(productId == PayConstant.ProductId.GOLD_1|| productId == PayConstant.ProductId.GOLD_2|| productId == PayConstant.ProductId.GOLD_3)
				{
					propType = UserConstant.PropType.GOLD;
				}else if(productId == PayConstant.ProductId.MOD_2|| productId == PayConstant.ProductId.MOD_1)
				{
					propType = UserConstant.PropType.MOD;
				}
				map.Add(propType,num);

				//展示奖励面板
				Bundle bundle = new Bundle ();
				bundle.PutObject (map);
				bundle.PutBoolean ("isMod", false);
				Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD,bundle);
			}
		}

		//周卡开关刷新
		private void refreshWeekView()
		{
			// A bought card shows the claim button and its remaining days; an unbought card shows
			// the buy button and 0 days.
			bool isBuy = Singleton<BusinessManager> .Instance ._payBiz.isBuyWeekCard ();
			if(isBuy)
			{
				_weekBuyBtn.gameObject.SetActive(false);
				_weekReceiveBtn.gameObject.SetActive(true);
				_daysWeek.text = Convert.ToString("剩余" + Singleton<BusinessManager> .Instance ._payBiz.getWeekCardRemainDay ()+ "天");
			}else
			{
				_weekBuyBtn.gameObject.SetActive(true);
				_weekReceiveBtn.gameObject.SetActive(false);
				_daysWeek.text = Convert.ToString("剩余" + "0"+ "天");
			}
		}

		//月卡开关刷新
		private void refreshMonthView()
		{
			bool isBuy = Singleton<BusinessManager> .Instance ._payBiz.isBuyMonthCard ();
            if(isBuy)
			{
				_monthBuyBtn.gameObject.SetActive(false);
				_monthReceiveBtn.gameObject.SetActive(true);
				_daysMonth.text = Convert.ToString("剩余" + Singleton<BusinessManager> .Instance ._payBiz.getMonthCardRemainDay ()+ "天");
				// Only the bought branch can trigger the head effect, and only after a month buy
				// click.
				addMonthEffectToMainViewHead();
			}else
			{
				_monthBuyBtn.gameObject.SetActive(true);
				_monthReceiveBtn.gameObject.SetActive(false);
				_daysMonth.text = Convert.ToString("剩余" + "0"+ "天");
			}
		}

		//在主面板血条上加特效
		private void addMonthEffectToMainViewHead()
		{
		    // Clearing the flag after sending keeps later refreshes from resending event 10103.
		    if(_isOnClickBtn)
			{
				ViewEvent viewEvent = new ViewEvent (ViewConstant.ViewId.RESOURCE_BAR, 10103);
				Singleton<EventCenter>.Instance.send(viewEvent);
				_isOnClickBtn = false;
			}
		}

		//根据INT类型转换成商品ID
		private PayConstant.ProductId GOldOrNumData(int index)
		{
			// Any index outside 0 to 4 returns UNKNWON.
			PayConstant.ProductId productId = PayConstant.ProductId.UNKNWON;
			switch (index)
			{
			case 0:
				productId = PayConstant.ProductId.GOLD_1;
				break;
			case 1:
				productId = PayConstant.ProductId.GOLD_2;
				break;
			case 2:
				productId = PayConstant.ProductId.GOLD_3;
				break;
			case 3:
				productId = PayConstant.ProductId.MOD_1;
				break;
			case 4:	
				productId = PayConstant.ProductId.MOD_2;
				break;
			default:
				break;
			}
			return productId;
		}

		//回调事件赋值
		private void addListener(int index)
		{
			// Indexes outside 0 to 4 get no listener.
			switch (index)
			{
			case 0:
				UIHelper.addListener(_storeTopBtn[index], onClickStoreBtn0);
				break;
			case 1:
				UIHelper.addListener(_storeTopBtn[index],onClickStoreBtn1);
				break;
			case 2:
				UIHelper.addListener(_storeTopBtn[index],onClickStoreBtn2);
				break;
			case 3:
				UIHelper.addListener(_storeTopBtn[index],onClickStoreBtn3);
				break;
			case 4:	
				UIHelper.addListener(_storeTopBtn[index],onClickStoreBtn4);
				break;
			default:
				break;
			}
		}

		//判断能不能领取
		private void judgeIsCanReceive()
		{
			// A claimable card gets the claim label and has its material cleared to null;
			// otherwise it shows the claimed label and a gray effect.
			bool isReceiveFlag1 = Singleton<BusinessManager> .Instance ._payBiz .isCanReceiveWCToday();
			if(isReceiveFlag1)
			{
				_weekReceiveCont.text = "领取";
				_weekReceiveBg.material = null;
			}else
			{
				_weekReceiveCont.text = "已领取";
				Singleton<ShaderManager>.Instance.openGrayEffect(_weekReceiveBg.transform,false);
			}

			bool isReceiveFlag2 = Singleton<BusinessManager> .Instance ._payBiz .isCanReceiveMCToday();
			if(isReceiveFlag2)
			{
				_monthReceiveCont.text = "领取";
				_monthReceiveBg.material = null;
			}else
			{
				_monthReceiveCont.text = "已领取";
				Singleton<ShaderManager>.Instance.openGrayEffect(_monthReceiveBg.transform,false); 
			}
		}

		//领取周卡按钮点击
		private void onClickWeekReceiveBtn()
		{
			// Claimability is checked again on click because the claim button stays visible after
			// a claim.
			bool canGain = Singleton<BusinessManager> .Instance ._payBiz.isCanReceiveWCToday ();
			if(canGain)
			{
				// The claim runs locally, then RESOURCE_BAR and PERSON are told to refresh their
				// displays.
				Singleton<BusinessManager> .Instance ._payBiz.receiveWeekCard ();

				//刷新背景资源
				ViewEvent viewEventBar = new ViewEvent (ViewConstant.ViewId.RESOURCE_BAR,10102);
				Singleton<EventCenter>.Instance.send(viewEventBar);

				//刷新用户属性条
				ViewEvent viewEventCard = new ViewEvent (ViewConstant.ViewId.PERSON,30102);
				Singleton<EventCenter>.Instance.send(viewEventCard);

				refreshWeekView();
				judgeIsCanReceive();

				//展示奖励面板
				Bundle bundle = new Bundle ();
				bundle.PutBoolean ("isMod", false);
				// Claims show the daily props, while purchase events in onReceive show the
				// one-time props.
				bundle.PutObject (Singleton<BusinessManager> .Instance ._payBiz.getWeekCardDailyProp ());
				Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD,bundle);

				refreshMainReceiveTipIcon();
			}else
			{
				// When nothing can be claimed today, a tip shows the text of common dictionary
				// entry 25.
				Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager >.Instance ._commonDao._commonDic [25],false);
			}
		}

		//购买周卡按钮点击
		private void onClickWeekBuyBtn()
		{
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(PayConstant.ProductId.WEEK_CARD);
		}

		//领取月卡按钮点击
		private void onClickMonthReceiveBtn()
		{
			bool canGain = Singleton<BusinessManager> .Instance ._payBiz.isCanReceiveMCToday ();
			if(canGain)
			{
				Singleton<BusinessManager> .Instance ._payBiz.receiveMonthCard ();

				//刷新背景资源
				ViewEvent viewEventBar = new ViewEvent (ViewConstant.ViewId.RESOURCE_BAR,10102);
				Singleton<EventCenter>.Instance.send(viewEventBar);

				//刷新用户属性条
				ViewEvent viewEventCard = new ViewEvent (ViewConstant.ViewId.PERSON,30102);
				Singleton<EventCenter>.Instance.send(viewEventCard);

				refreshMonthView();
				judgeIsCanReceive();

				//展示奖励面板
				Bundle bundle = new Bundle ();
				bundle.PutBoolean ("isMod", false);
				bundle.PutObject (Singleton<BusinessManager> .Instance ._payBiz.getMonthCardDailyProp ());
				Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD,bundle);

				refreshMainReceiveTipIcon();
			}else
			{
				Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager >.Instance ._commonDao._commonDic [25],false);
			}
		}

		//购买月卡按钮点击
		private void onClickMonthBuyBtn()
		{
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(PayConstant.ProductId.MONTH_CARD);
			// Set after the pay request, so the later refreshMonthView from event 32201 sends the
			// head effect.
			_isOnClickBtn = true;
		}

		//领取卡片成功后刷新主面板icon
		private void refreshMainReceiveTipIcon()
		{
			// Sent after each claim or card event so the main view can update its claim icon.
			ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.MAIN,10104);
			Singleton<EventCenter>.Instance.send(viewEvent);
		}

		private void onClickStoreBtn0()
		{
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(GOldOrNumData(0));
		}

		private void onClickStoreBtn1()
		{
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(GOldOrNumData(1));
		}

		private void onClickStoreBtn2()
		{
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(GOldOrNumData(2));
		}

		private void onClickStoreBtn3()
		{
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(GOldOrNumData(3));
		}

		private void onClickStoreBtn4()
		{
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(GOldOrNumData(4));
		}

		private void onClickCloseBtn()
		{
			// These are the counterparts of the two events sent at the end of init.
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE, 30012));
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LOTTERY, 10209));

			close();
		}

		public override void close()
		{
			// Event 10710 goes to SUPPLY on every call to close, before the base view closes.
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.SUPPLY, 10710));

			base.close();
		}
	}
}
