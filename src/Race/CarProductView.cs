/*
 * Shows a purchase pop-up for a single car product. layout reads the product id from the bundle,
 * resolves the car id, fills in the name sprite, picture and price, and wires the close and buy
 * buttons. Buying only sends a pay request. When event 10205 arrives for PRODUCT_CAR, onReceive
 * closes the panel and opens the prop award view with the car, plus the product's extra props for
 * CAR_BJD. _productId and _carId are set in layout and read later by buyCar and onReceive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Linq;
namespace Race
{
	/// <summary>
	/// 汽车商品面板
	/// </summary>
	public class CarProductView:PopUpBaseView
	{
		private Button _closeBtn;
		private Button _buyBtn;
		private Image _carName;
		private Text _price;
		private Text _goldNum;
		private Text _modNum;
		/// <summary>
		/// Read from the bundle in layout and reused for the pay request and the reward branch in
		/// onReceive.
		/// </summary>
		private PayConstant.ProductId _productId; //商品ID
		private CarExhibition _carExhibitionView;
		private Transform _awardRoot;   //限时车展
		/// <summary>
		/// Car id derived from _productId; it indexes the mount data and picks the reward prop
		/// type.
		/// </summary>
		private short _carId;

		public override void init()
		{
			// layout looks up every widget under _viewObj, so it runs only after the prefab is
			// bound here.
			bindTarget("UI/Prefab/Pay/CarProductView", Singleton<ViewManager>.Instance._UIRoot2D);
			layout();
		}

		private  void layout()
		{
			// The bundle carries the product id as an int, so it is cast back to the enum here.
			_productId = (PayConstant.ProductId)_bundleData.GetInt("productId");
			_carId = Singleton<BusinessManager> .Instance ._payBiz .getCarOrRoleId(_productId);
     
			_closeBtn = _viewObj.Find("Bg/CloseBtn").GetComponent<Button>();
			_buyBtn = _viewObj.Find("Bg/PayInfo/BuyBtn/Button").GetComponent<Button>();
			_carName = _viewObj.Find("Bg/Name").GetComponent<Image>();
			_price = _viewObj.Find("Bg/PayInfo/BuyBtn/Button/Text").GetComponent<Text>();
			_awardRoot = _viewObj.Find("Bg/PayInfo/Awards");


 			//大图资源名称获取
        	string productIcon = Singleton<BusinessManager> .Instance ._modBiz .getCarProductIcon(_carId);
			// The big picture path is the fixed folder "UI/Texture/Pay/" followed by the icon name
			// for this car.
			_viewObj.Find("Bg/BgImg/CarImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Texture/Pay/"+productIcon);
			UIHelper.addListener(_closeBtn, closeView);
			UIHelper.addListener(_buyBtn, buyCar);

			// The name image is the atlas entry named by the car's _carIcon plus ".png", looked up
			// by _carId.
			_carName.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Pay/pay",Singleton<DaoManager> .Instance ._mountDao ._playerls[_carId]._carIcon+".png");
			// Resizes the image to the loaded sprite's own pixel size.
			_carName.SetNativeSize ();
     
			//领取
			if(Singleton<BusinessManager> .Instance ._payBiz .isCanGangUp(_productId))
			{
				_price.text = "领取";
			}else
			{
				//汽车价格
				_price.text = "￥"+Singleton<BusinessManager> .Instance ._payBiz  .getCarPrice (Singleton<BusinessManager> .Instance ._payBiz  .getCarOrRoleId(_productId));
			}

			// Only CAR_BJD shows the award row. Other products hide it and move Bg/Sell up by 38
			// local units.
			if(_productId != PayConstant.ProductId.CAR_BJD)
			{
				_awardRoot.gameObject.SetActive(false);

				Transform sell = _viewObj.Find("Bg/Sell");
				sell.localPosition = new Vector3(sell.localPosition.x,sell.localPosition.y + 38,sell.localPosition.z);
			}else 
			{
			    //汽车限时的情况下
				string propsInfo = Singleton<DaoManager> .Instance ._payDao ._payInfoList .SingleOrDefault (d => d._id == _productId)._propInfo;
			    Dictionary<UserConstant.PropType,int> propMap = Singleton<BusinessManager> .Instance ._userBiz .getPropMap(propsInfo);
            
				// Indexing the map throws KeyNotFoundException if the parsed prop info has no GOLD
				// entry, and the next line does the same for MOD.
				_awardRoot.Find("Award1/Prize").GetComponent<Text>().text = "x"+propMap[UserConstant.PropType.GOLD];
				_awardRoot.Find("Award2/Prize").GetComponent<Text>().text = "x" + propMap[UserConstant.PropType.MOD];
			}
		}

		/// <summary>
		/// Only event type 10205 addressed to PRODUCT_CAR is handled; any other event is ignored.
		/// </summary>
		public override void onReceive(ViewEvent e)
		{
			//业务侧购买完成抛出 刷新车库的购买状态
			if(e._viewID == ViewConstant.ViewId.PRODUCT_CAR && e._eventType == 10205)
			{
				// The panel closes first, then the award view opens.
				closeView();

				//限时豪礼另外处理
				if(_productId == PayConstant.ProductId.CAR_BJD)
				{
				//汽车限时  获得汽车和奖励
					Dictionary<UserConstant.PropType,int> propMap = new Dictionary<UserConstant.PropType, int>();
				    // The car itself goes into the reward map as one unit of its prop type.
				    propMap.Add(Singleton<BusinessManager> .Instance ._payBiz  .getPropTypeByCarId(_carId),1);

				    string propsInfo = Singleton<DaoManager> .Instance ._payDao ._payInfoList .SingleOrDefault (d => d._id == PayConstant.ProductId.CAR_BJD)._propInfo;
                    Dictionary<UserConstant.PropType,int> propsMap1 = Singleton<BusinessManager> .Instance ._userBiz .getPropMap(propsInfo);
                    // The car prop is merged with the product's listed props, so a single award
                    // view shows both.
                    Dictionary<UserConstant.PropType,int> finalRewards = Singleton<BusinessManager> .Instance ._userBiz .combinePropMap(propMap,propsMap1);

					Bundle bundle1 = new Bundle ();
				    bundle1.PutObject (finalRewards);
				    bundle1.PutBoolean ("isMod", false);
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD,bundle1);

				}else
				{
				      //获得汽车奖励
					Dictionary<UserConstant.PropType,int> propMap = new Dictionary<UserConstant.PropType, int>();
					propMap.Add(Singleton<BusinessManager> .Instance ._payBiz  .getPropTypeByCarId(_carId),1);
                     
					Bundle bundle = new Bundle ();
                    bundle.PutObject (propMap);
                    bundle.PutBoolean ("isMod", false);
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD,bundle);
				}
			}
		}

		public override void onUpdate()
		{
			base.onUpdate();
		}

		private void closeView()
		{
            close();
		}

		private void buyCar()
		{
			// Only sends the pay request; the result comes back as an event handled in onReceive.
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(_productId);
		}
	}
}
