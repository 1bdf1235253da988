/*
 * Handles purchases for a racing game: it builds payment requests, applies each bought product on
 * success, and runs the daily week-card and month-card rewards and the car lottery. Product data
 * comes from the pay DAO's _payInfoList, looked up by product id, and its _propInfo string is
 * parsed in a different way for each kind of product. Ownership and card state live in shared
 * singletons (EntityManager, BusinessManager, DaoManager), so every method reads and writes global
 * state instead of fields of this instance. The flow is that pay records the product and hands a
 * PayDto to the SDK bridge, and paySuccess later grants the goods and sends view refresh events.
 */
using System.Linq;
using System.Collections.Generic;
using System;

namespace Race
{
	public class PayBiz
	{
		/// <summary>
		/// Set only by pay, so it holds the product of the most recent payment request until the
		/// next one.
		/// </summary>
		public PayConstant.ProductId _productId { get; private set; }
		public bool _isCanOrder { get; set; }
		/// <summary>
		/// Product ids checked by isCanGangUp; this class never assigns it, so it stays null until
		/// other code sets it.
		/// </summary>
		public PayConstant.ProductId[] level;

		public PayBiz()
		{
		}

		//领取月卡的奖励
		public bool isCanReceiveMCToday()
		{
			// A card that is not bought can never be claimed, whatever the stored day.
			if (!isBuyMonthCard())
				return false;
			// Allows at most one claim per day number: receiveMonthCard stores today's number, so
			// a second call on the same day compares equal and returns false.
			return Singleton<EntityManager>.Instance._payEntity._monthCardEntity._lastReceiveDay < DateTimeUtil.getTodayNum();
		}
		
		//领取周卡奖励
		public bool isCanReceiveWCToday()
		{
			if (!isBuyWeekCard())
				return false;
			return Singleton<EntityManager>.Instance._payEntity._weekCardEntity._lastReceiveDay < DateTimeUtil.getTodayNum();
		}

		public bool isCanGangUp(PayConstant.ProductId id) {
			// Linear search; a null or empty level array gives false, and a match anywhere returns
			// true.
			bool isCanSee = false;
			if (level != null && level.Length > 0) {
				for(int i=0;i<level.Length;i++) {
					if (level [i] == id) {
						isCanSee = true;
						break;
					}
				}
			}
			return isCanSee;
		}

		
		//收到可以收取的月卡奖励
		public void receiveMonthCard()
		{
			// The claim count goes up before the end check, so the seventh call is the one that
			// ends the card; e.g. after six claims this makes 7 and the reset below runs.
			Singleton<EntityManager>.Instance._payEntity._monthCardEntity._receivedDay += 1;
			Singleton<EntityManager>.Instance._payEntity._monthCardEntity._lastReceiveDay = DateTimeUtil.getTodayNum();
			// On the last claim the card returns to its unbought state with the counters zeroed,
			// which makes isCanReceiveMCToday false until the card is bought again.
			if (Singleton<EntityManager>.Instance._payEntity._monthCardEntity._receivedDay == 7)
			{
				Singleton<EntityManager>.Instance._payEntity._monthCardEntity._isBuy = false;
				Singleton<EntityManager>.Instance._payEntity._monthCardEntity._receivedDay = 0;
				Singleton<EntityManager>.Instance._payEntity._monthCardEntity._lastReceiveDay = 0;
			}
			
			// The daily reward is still granted on the closing claim, because it comes after the
			// reset, and both props and pay data are saved so the claim survives a restart.
			Singleton<BusinessManager>.Instance._userBiz.addProp(getMonthCardDailyProp());
			Singleton<BusinessManager>.Instance._userBiz.saveProp();
			Singleton<DaoManager>.Instance._payDao.saveData();
		}
		
		//收到可以收取的周卡奖励
		public void receiveWeekCard()
		{
			Singleton<EntityManager>.Instance._payEntity._weekCardEntity._receivedDay += 1;
			Singleton<EntityManager>.Instance._payEntity._weekCardEntity._lastReceiveDay = DateTimeUtil.getTodayNum();
			// Same scheme as the month card, but the card ends on the third claim.
			if (Singleton<EntityManager>.Instance._payEntity._weekCardEntity._receivedDay == 3)
			{
				Singleton<EntityManager>.Instance._payEntity._weekCardEntity._isBuy = false;
				Singleton<EntityManager>.Instance._payEntity._weekCardEntity._receivedDay = 0;
				Singleton<EntityManager>.Instance._payEntity._weekCardEntity._lastReceiveDay = 0;
			}
			Singleton<BusinessManager>.Instance._userBiz.addProp(getWeekCardDailyProp());
			Singleton<BusinessManager>.Instance._userBiz.saveProp();
			Singleton<DaoManager>.Instance._payDao.saveData();
		}

		//购买周卡时获得的道具 
		public Dictionary<UserConstant.PropType, int> getWeekCardOnceProp()
		{
			// _propInfo for a card holds '|'-separated parts: part 0 is the one-time purchase
			// reward and part 1 (see getWeekCardDailyProp) is the per-claim reward, each passed to
			// getPropMap. SingleOrDefault throws if the list holds more than one entry for the id.
			string propInfo = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == PayConstant.ProductId.WEEK_CARD)._propInfo;
			string[] temp = XDParseUtil.parseStringArray(propInfo, '|');
			string propMap = temp[0];
			return Singleton<BusinessManager>.Instance._userBiz.getPropMap(propMap);
		}

		//购买月卡时获得的道具
		public Dictionary<UserConstant.PropType, int> getMonthCardOnceProp()
		{
			string propInfo = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == PayConstant.ProductId.MONTH_CARD)._propInfo;
			string[] temp = XDParseUtil.parseStringArray(propInfo, '|');
			string propMap = temp[0];
			return Singleton<BusinessManager>.Instance._userBiz.getPropMap(propMap);
		}
		
		//购买周卡时获得的每日道具
		public Dictionary<UserConstant.PropType, int> getWeekCardDailyProp()
		{
			string propInfo = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == PayConstant.ProductId.WEEK_CARD)._propInfo;
			string[] temp = XDParseUtil.parseStringArray(propInfo, '|');
			// Index 1 needs at least two '|'-separated parts in the card's _propInfo.
			string propMap = temp[1];
			return Singleton<BusinessManager>.Instance._userBiz.getPropMap(propMap);
		}
		
		//购买月卡时获得的每日道具
		public Dictionary<UserConstant.PropType, int> getMonthCardDailyProp()
		{
			string propInfo = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == PayConstant.ProductId.MONTH_CARD)._propInfo;
			string[] temp = XDParseUtil.parseStringArray(propInfo, '|');
			string propMap = temp[1];
			return Singleton<BusinessManager>.Instance._userBiz.getPropMap(propMap);
		}
		
		//是否购买了月卡
		public bool isBuyMonthCard()
		{
			return Singleton<EntityManager>.Instance._payEntity._monthCardEntity._isBuy;
		}
		
		//是否购买了周卡
		public bool isBuyWeekCard()
		{
			return Singleton<EntityManager>.Instance._payEntity._weekCardEntity._isBuy;
		}

		//还剩多少天的月卡
		public int getMonthCardRemainDay()
		{
			// Counts down from 7 as claims are made; e.g. after 3 claims this returns 4. It reads
			// only _receivedDay, so an unbought card with a zero count gives 7.
			return 7 - Singleton<EntityManager>.Instance._payEntity._monthCardEntity._receivedDay;
		}
		
		//还剩多少天的周卡
		public int getWeekCardRemainDay()
		{
			// Same as the month card with a length of 3; e.g. after 1 claim it returns 2.
			return 3 - Singleton<EntityManager>.Instance._payEntity._weekCardEntity._receivedDay;
		}

		//获取车辆或角色的ID
		public short getCarOrRoleId(PayConstant.ProductId productId)
		{
			// CAR_BJD's _propInfo is passed to getPropMap as a prop-map string in paySuccess, so
			// it is not parsed as a short array here; the prop entry is looked up directly by its
			// prop type.
			if (productId == PayConstant.ProductId.CAR_BJD)
			{
				return (short)Singleton<DaoManager>.Instance._propDao._propMap[UserConstant.PropType.CAR_BJD]._refId;
			}
			string propInfoStr = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == productId)._propInfo;
			// For other products the first number in _propInfo is a PropType value; its prop
			// entry's _refId is the car or role id. The byte cast keeps only the low 8 bits of
			// that number.
			short[] temp = XDParseUtil.parseShortArray(propInfoStr);
			byte carOrRolePId = (byte)temp[0];
			return (short)Singleton<DaoManager>.Instance._propDao._propMap[(UserConstant.PropType)carOrRolePId]._refId;
		}

		//通过车型ID获取支付的ProductId
		public PayConstant.ProductId getPIdByCarId(short carId)
		{
			// Only car ids 3 to 7 have a product; any other id, including ones that
			// getPropTypeByCarId knows, gives UNKNWON.
			switch (carId)
			{
				case 3:
					return PayConstant.ProductId.CAR_GTR;
				case 4:
					return PayConstant.ProductId.CAR_LBG;
				case 5:
					return PayConstant.ProductId.CAR_BNFLN;
				case 6:
					return PayConstant.ProductId.CAR_DZ;
				case 7:
					return PayConstant.ProductId.CAR_BJD;
				default:
					return PayConstant.ProductId.UNKNWON;
			}
		}

		//通过ROLeID获取道具类型
		public UserConstant.PropType getPropTypeByRoleId(byte roleId)
		{
			UserConstant.PropType type = UserConstant.PropType.UNKNOWN;
			switch (roleId)
			{
				// Role ids share the GameConstant.CarType constants; an id that matches none of
				// the three cases leaves UNKNOWN.
				case GameConstant.CarType.LAO_ZI_XONG:
					type = UserConstant.PropType.ROLE_LZX;
					break;
				case GameConstant.CarType.ZHANG_YA_XUAN:
					type = UserConstant.PropType.ROLE_ZYX;
					break;
				case GameConstant.CarType.SUN_HONG_LEI:
					type = UserConstant.PropType.ROLE_SHL;
					break;
			}
			return type;
		}

		//通过车辆ID获取道具类型
		public UserConstant.PropType getPropTypeByCarId(short carId)
		{
			// Returns UNKNOWN for any car id not listed.
			UserConstant.PropType type = UserConstant.PropType.UNKNOWN;
			switch (carId)
			{
				case GameConstant.CarType.AE_86:
					type = UserConstant.PropType.CAR_AE86;
					break;
				case 2:
					type = UserConstant.PropType.CAR_BWM;
					break;
				case GameConstant.CarType.GTR:
					type = UserConstant.PropType.CAR_GTR;
					break;
				case GameConstant.CarType.LBG:
					type = UserConstant.PropType.CAR_LBG;
					break;
				case GameConstant.CarType.BNFL_N:
					type = UserConstant.PropType.CAR_BNFLN;
					break;
				case GameConstant.CarType.DZ:
					type = UserConstant.PropType.CAR_DZ;
					break;
				case GameConstant.CarType.BJD:
					type = UserConstant.PropType.CAR_BJD;
					break;
			}
			return type;
		}


		/// <summary>
		/// Maps a role id to the role's product id; only two roles have one, so LAO_ZI_XONG and any
		/// other id give UNKNWON.
		/// </summary>
		public PayConstant.ProductId getCarIdByProductId(byte roleId)
		{
			switch (roleId)
			{
				case GameConstant.CarType.ZHANG_YA_XUAN:
					return PayConstant.ProductId.ROLE_ZYX;
				case GameConstant.CarType.SUN_HONG_LEI:
					return PayConstant.ProductId.ROLE_SHL;
				default:
					return PayConstant.ProductId.UNKNWON;
			}
		}

		//获取对应ID充值的钻石数量或充值模代币的数量
		public int getGoldOrModNum(PayConstant.ProductId productId)
		{
			string propInfoStr = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == productId)._propInfo;
			// The whole _propInfo is parsed as integers, and the second value is the amount
			// granted, so the string must hold at least two numbers.
			int[] temp = XDParseUtil.parseIntArray(propInfoStr);
			return temp[1];
		}

		//是否已经拥有了某辆车或者角色
		private bool isOwnCar(PayConstant.ProductId pid)
		{
			// Resolves the product to a car id through getCarOrRoleId and asks the mount business
			// for ownership.
			short carId = getCarOrRoleId(pid);
			return Singleton<BusinessManager>.Instance._mountBiz.isOwnOneCar(carId);
		}
		
		//获取ProductId对应的IAP名字
		public string getProductName(PayConstant.ProductId pid)
		{
			return Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == pid)._name;
		}
		
		//获取车辆的展示数据金额
		public int getCarPrice(short carId)
		{
			PayConstant.ProductId pid = getPIdByCarId(carId);
			// An id with no product maps to UNKNWON first; the price is then read from that
			// product's entry and cast to int.
			return (int)Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == pid)._price;
		}

		//是否还可以抽取车辆
		public bool isCanLotteryCar()
		{
			// Checks the same three cars that lotteryCar draws from, so it returns true exactly
			// when lotteryCar has at least one car left to give.
			if (!isOwnCar(PayConstant.ProductId.CAR_LBG))
				return true;
			if (!isOwnCar(PayConstant.ProductId.CAR_BNFLN))
				return true;
			if (!isOwnCar(PayConstant.ProductId.CAR_DZ))
				return true;
			return false;
		}

		//抽取车辆
		public short lotteryCar()
		{
			// Only unowned cars among LBG, BNFLN and DZ go into the pool, so a draw never repeats
			// a car the player has.
			List<PayConstant.ProductId> pidList = new List<PayConstant.ProductId>();
			if (!isOwnCar(PayConstant.ProductId.CAR_LBG))
				pidList.Add(PayConstant.ProductId.CAR_LBG);
			if (!isOwnCar(PayConstant.ProductId.CAR_BNFLN))
				pidList.Add(PayConstant.ProductId.CAR_BNFLN);
			if (!isOwnCar(PayConstant.ProductId.CAR_DZ))
				pidList.Add(PayConstant.ProductId.CAR_DZ);
			if (pidList.Count == 0)
				return -1;
			// Random.Next has an exclusive upper bound; e.g. with LBG owned the pool is [BNFLN,
			// DZ] and idx is 0 or 1.
			int idx = new Random().Next(0, pidList.Count);
			short carId = getCarOrRoleId(pidList[idx]);
			// The car is granted before one CAR_SCROLL is used; this method does not check that a
			// scroll is held, so callers must check first.
			Singleton<BusinessManager>.Instance._mountBiz.gainCar(carId);
			Singleton<BusinessManager>.Instance._userBiz.useProp(UserConstant.PropType.CAR_SCROLL, 1);
			return carId;
		}

		public PayConstant.ProductId getCurShowCarProductId()
		{
			// Candidates in showing order are BJD, DZ and BNFLN, counting only cars not owned;
			// ownership is checked through BusinessManager's _payBiz rather than this instance.
			List<PayConstant.ProductId> ret = new List<PayConstant.ProductId>();
			if (!Singleton<BusinessManager>.Instance._payBiz.isOwnCar(PayConstant.ProductId.CAR_BJD))
				ret.Add(PayConstant.ProductId.CAR_BJD);
			if (!Singleton<BusinessManager>.Instance._payBiz.isOwnCar(PayConstant.ProductId.CAR_DZ))
				ret.Add(PayConstant.ProductId.CAR_DZ);
			if (!Singleton<BusinessManager>.Instance._payBiz.isOwnCar(PayConstant.ProductId.CAR_BNFLN))
				ret.Add(PayConstant.ProductId.CAR_BNFLN);
			if (ret.Count == 0)
				return PayConstant.ProductId.UNKNWON;
			// A stored index past the end of a shrunken list wraps to 0 and is written back; e.g.
			// _showCarIdx 2 with BJD owned gives [DZ, BNFLN], so the index becomes 0 and DZ is
			// shown.
			if (Singleton<EntityManager>.Instance._payEntity._showCarIdx > ret.Count - 1)
				Singleton<EntityManager>.Instance._payEntity._showCarIdx = 0;
			PayConstant.ProductId pid = ret[Singleton<EntityManager>.Instance._payEntity._showCarIdx];
			return pid;
		}

		public void pay(PayConstant.ProductId productId, string orderId)
		{
			//记录当前充值的产品ID
			_productId = productId;

			// Copies the product's store entry into the transfer object the SDK bridge takes; the
			// order id comes from the caller and is not generated here.
			PayDto dto = new PayDto();
			dto._dtType = 2;
			// The product must have an entry in _payInfoList; the fields below are read from it
			// without a null check.
			AndroidPayInfoData tempData = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == productId);
			dto._cmccMiGuId = tempData._cmccMiGuId;
			dto._cmccMMId = tempData._cmccMMId;
			dto._desc = tempData._desc;
			dto._id = (byte)tempData._id;
			dto._lenovoId = tempData._lenovoId;
			dto._name = tempData._name;
			dto._price = tempData._price;
			dto._sansungId = tempData._sansungId;
			dto._telecomId = tempData._telecomId;
			dto._unicomId = tempData._unicomId;
			dto._xiaomiId = tempData._xiaomiId;
			dto._name = tempData._name;
			dto._orderId = orderId;
			Singleton<PlatformManager>.Instance._sdkBridge.pay(dto);
		}
		
		//支付成功的回调
		public void paySuccess(PayConstant.ProductId productId)
		{
			// Grants what each product gives and sends the matching view events; a product id with
			// no case here does nothing.
			switch (productId)
			{
				//不合法的产品ID
				case PayConstant.ProductId.UNKNWON:
					break;
				case PayConstant.ProductId.CAR_GTR:
				case PayConstant.ProductId.CAR_LBG:
				case PayConstant.ProductId.CAR_BNFLN:
				case PayConstant.ProductId.CAR_DZ:
				case PayConstant.ProductId.CAR_BJD:
					//支付获得载具
					short carId = getCarOrRoleId(productId);
					Singleton<BusinessManager>.Instance._mountBiz.gainCar(carId);
					if (productId == PayConstant.ProductId.CAR_BJD)
					{
						string propInfoStr = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d => d._id == PayConstant.ProductId.CAR_BJD)._propInfo;
						Dictionary<UserConstant.PropType, int> propMap = Singleton<BusinessManager>.Instance._userBiz.getPropMap(propInfoStr);
						Singleton<BusinessManager>.Instance._userBiz.gainPropAndSave(propMap);
					}
					
					// The garage, car product and license views are all refreshed so any of them
					// that is open shows the new car.
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.GARAGE, ViewConstant.GarageViewEvent.REFRESH));
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.PRODUCT_CAR, ViewConstant.GarageViewEvent.REFRESH));
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.LICENSE_SETTEL, ViewConstant.GarageViewEvent.REFRESH));
					break;
				//购买载具抽取券 
				case PayConstant.ProductId.CAR_ROLL:
					// One car lottery scroll is added, and the reward view gets the same
					// single-scroll map with isMod set to false.
					Singleton<BusinessManager>.Instance._userBiz.addProp(UserConstant.PropType.CAR_SCROLL, 1);
					Dictionary<UserConstant.PropType, int> dd = new Dictionary<UserConstant.PropType, int>();
					dd.Add(UserConstant.PropType.CAR_SCROLL, 1);
					Bundle b2 = new Bundle();
					b2.PutObject(dd);
					b2.PutBoolean("isMod", false);
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, b2);
					break;
				//充值代币
				case PayConstant.ProductId.GOLD_1:
				case PayConstant.ProductId.GOLD_2:
				case PayConstant.ProductId.GOLD_3:
					// The amount is the second number in the product's _propInfo; the store event
					// carries the product id as a byte so the view can tell which pack was bought.
					Singleton<BusinessManager>.Instance._userBiz.addGold(getGoldOrModNum(productId));
					ViewEvent govde = new ViewEvent(ViewConstant.ViewId.STORE, ViewConstant.StoreViewEvent.PAY_GOLD_SUCCESS);
					govde._bundleData.PutByte("pid", (byte)productId);
					Singleton<EventCenter>.Instance.send(govde);
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ResourceBarEvent.REFRESH));
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.PERSON, ViewConstant.PersonViewEvent.REFRESH_RESOURCE));
					break;
				//充值代币
				case PayConstant.ProductId.MOD_1:
				case PayConstant.ProductId.MOD_2:
					// Mod currency sends the same PAY_GOLD_SUCCESS store event as gold; the pid in
					// the bundle is what tells the two apart.
					Singleton<BusinessManager>.Instance._userBiz.addModMoney(getGoldOrModNum(productId));
					ViewEvent modPayView = new ViewEvent(ViewConstant.ViewId.STORE, ViewConstant.StoreViewEvent.PAY_GOLD_SUCCESS);
					modPayView._bundleData.PutByte("pid", (byte)productId);
					Singleton<EventCenter>.Instance.send(modPayView);
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ResourceBarEvent.REFRESH));
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.PERSON, ViewConstant.PersonViewEvent.REFRESH_RESOURCE));
					break;
				//角色购买
				case PayConstant.ProductId.ROLE_SHL:
				case PayConstant.ProductId.ROLE_ZYX:
					// The role id comes from the product's _propInfo through getCarOrRoleId and is
					// narrowed to byte for gainRole.
					Singleton<BusinessManager>.Instance._roleBiz.gainRole((byte)getCarOrRoleId(productId));
					ViewEvent view = new ViewEvent(ViewConstant.ViewId.PERSON, ViewConstant.PersonViewEvent.REFRESH_ROLE);
					Singleton<EventCenter>.Instance.send(view);
					break;
				//周卡购买
				case PayConstant.ProductId.WEEK_CARD:
					//保存卡牌的购买状态
					Singleton<EntityManager>.Instance._payEntity._weekCardEntity._isBuy = true;
					// The bought state is saved before the one-time props are added, and the daily
					// claims then run through receiveWeekCard.
					Singleton<DaoManager>.Instance._payDao.saveData();
					Singleton<BusinessManager>.Instance._userBiz.addProp(getWeekCardOnceProp());
					Singleton<BusinessManager>.Instance._userBiz.saveProp();
					ViewEvent store1View = new ViewEvent(ViewConstant.ViewId.STORE, ViewConstant.StoreViewEvent.PAY_WEEKCARD_SUCCESS);
					Singleton<EventCenter>.Instance.send(store1View);
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ResourceBarEvent.REFRESH));
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.PERSON, ViewConstant.PersonViewEvent.REFRESH_RESOURCE));
					break;
				//月卡购买
				case PayConstant.ProductId.MONTH_CARD:
					//保存卡牌的购买状态
					Singleton<EntityManager>.Instance._payEntity._monthCardEntity._isBuy = true;
					Singleton<DaoManager>.Instance._payDao.saveData();
					// Uses part 0 of the month card's _propInfo; part 1 is granted by
					// receiveMonthCard.
					Singleton<BusinessManager>.Instance._userBiz.addProp(getMonthCardOnceProp());
					Singleton<BusinessManager>.Instance._userBiz.saveProp();
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.STORE, ViewConstant.StoreViewEvent.PAY_MONTHCARD_SUCCESS));
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, ViewConstant.ResourceBarEvent.REFRESH));
					Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.PERSON, ViewConstant.PersonViewEvent.REFRESH_RESOURCE));
					break;
			}
		}
		
		/// <summary>
		/// Reverse of the prop-type lookups: turns a car or role prop type into its GameConstant
		/// id, and returns -1 for any type not listed.
		/// </summary>
		public int getCarOrRoleId(UserConstant.PropType type)
		{
			int typeResult = -1;
			switch (type)
			{
				case UserConstant.PropType.CAR_GTR:
					typeResult = GameConstant.CarType.GTR;
					break;
				case UserConstant.PropType.CAR_LBG:
					typeResult = GameConstant.CarType.LBG;
					break;
				case UserConstant.PropType.CAR_BNFLN:
					typeResult = GameConstant.CarType.BNFL_N;
					break;
				case UserConstant.PropType.CAR_DZ:
					typeResult = GameConstant.CarType.DZ;
					break;
				case UserConstant.PropType.CAR_BJD:
					typeResult = GameConstant.CarType.BJD;
					break;
				case UserConstant.PropType.CAR_AE86:
					typeResult = GameConstant.CarType.AE_86;
					break;
				case UserConstant.PropType.CAR_BWM:
					typeResult = 0;
					break;
				case UserConstant.PropType.ROLE_SHL:
					typeResult = GameConstant.CarType.SUN_HONG_LEI;
					break;
				case UserConstant.PropType.ROLE_ZYX:
					typeResult = GameConstant.CarType.ZHANG_YA_XUAN;
					break;
				case UserConstant.PropType.ROLE_LZX:
					typeResult = GameConstant.CarType.LAO_ZI_XONG;
					break;
				case UserConstant.PropType.CAR_F40:
					typeResult = 2;
					break;
				default:
					typeResult = -1;
					break;

			}
			return typeResult;
		}
	}
}
