/*
 * Drives the role detail panel inside a RoleView. init builds the panel from a pooled prefab,
 * caches its child widgets and wires the buy, upgrade and choose buttons. After that, refreshData
 * fills the texts and images for one role id, and refreshView picks which button group is visible
 * from that role's purchase state. The id last passed to either refresh method is kept in _roleId,
 * and every button handler acts on that role. Each handler calls the role or pay business
 * singletons, then redraws through the refresh methods and sends events so the resource bar and
 * main view update. init must run once before any refresh or click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

namespace Race
{
	public class RoleInfoView
	{
		private RoleView _roleView;

		private RoleInfoEntity _roleEntity;
		private RoleData _roleData;
		private RoleUpgradeData _roleUpGradeData;
		/// <summary>
		/// Role currently shown. It is set by refreshData and refreshView and read by every button
		/// handler and by gradeBtnState, so a click applies to the last role refreshed.
		/// </summary>
		private byte _roleId;
		/// <summary>
		/// Product id mapped from the role id in refreshData. It is used to find the price and as
		/// the argument to the money purchase.
		/// </summary>
		private PayConstant.ProductId _payId;
		private Transform _role;
		private Image _roleImg;
		private Transform _roleInfoPrefab;
		private Transform _roleInfoParent;
		private Image _roleInfoImg;
		private Image _name;
		private Text _des;
		private Text _curLv;
		private Text _maxSpeed;
		private Text _addSpeed;
		private Text _n2o;
		private Text _control;
		private Text _unlockSkillLevel;
		private Text _skillUnlockTip;
		private Transform _choose;
		private Transform _upGrade;
		private Transform _buy;
		private Transform _twoBuys;
		private Transform _goldBgOfUpGradeBg;
		private Button _chooseBtn;
		private Button _upGradeBtn;
		private Button _buyBtn;
		private Button _goldTBuyBtn;
		private Button _buyTBuyBtn;
		private Text _chooseCon;
		private Text _upGradeCon;
		private Text _goldNumOfUpGrade;
		private Text _goldNumOfBuyRole;
		private Image _infor;
		private Text _inforCont;
		private Text _moneyNumOfSecondPer;
		private Text _moneyNumOfThirdPer;
		
		private bool _isExit = false;
		
		public RoleInfoView ()
		{
		
		}


		public void init (RoleView roleView)
		{
			_roleView = roleView;

			// The panel is found relative to the RoleView object cast to Transform. The hierarchy
			// must contain this path, or Find returns null and the GetComponent calls that follow
			// fail.
			_roleInfoParent = ((Transform)roleView._viewObj).Find ("Content/PersonViewBg/PersonInfo");
			// The instance comes from the shared prefab pool and is reparented under the
			// PersonInfo node. Every lookup below is relative to it.
			_roleInfoPrefab = MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Main/PersonInfo").transform;
			UIHelper.setParent (_roleInfoPrefab.GetComponent<RectTransform> (), _roleInfoParent);

			_buy = _roleInfoPrefab.Find("BuyBg");
			_buyBtn = _buy.Find("BuyBtn").GetComponent<Button>();
			_twoBuys = _roleInfoPrefab.Find("TwoBuy");
			_goldTBuyBtn = _twoBuys.Find ("GoldBg/GoldBtn").GetComponent<Button>();
			_buyTBuyBtn = _twoBuys.Find ("BuyBg/BuyBtn").GetComponent<Button>();

			_choose = _roleInfoPrefab.Find("ChooseBg");
			_chooseBtn = _choose.Find("Choose").GetComponent<Button>();
			_chooseCon = _chooseBtn.transform.Find("Text").GetComponent<Text>();

			_goldNumOfBuyRole = _roleInfoPrefab.Find ("TwoBuy/GoldBg/Num").GetComponent<Text> ();
			// Two price texts exist. The one in the two-button group is filled for role 1, and the
			// one on the single buy button for role 2, matching the group refreshView shows for
			// each.
			_moneyNumOfSecondPer = _roleInfoPrefab.Find ("TwoBuy/BuyBg/BuyBtn/Text").GetComponent<Text> ();
			_moneyNumOfThirdPer = _roleInfoPrefab.Find ("BuyBg/BuyBtn/Text").GetComponent<Text> ();

			_roleInfoImg = _roleInfoPrefab.Find("Img").GetComponent<Image>();

			_name = _roleInfoPrefab.Find ("About/Name").GetComponent<Image>();
			_des = _roleInfoPrefab.Find ("About/OtherName").GetComponent<Text>();

			_curLv = _roleInfoPrefab.Find ("About/Level/CurrentLv").GetComponent<Text>();

			_maxSpeed = _roleInfoPrefab.Find ("About/MaxSpeed/SpeedNum").GetComponent<Text>();

			_addSpeed = _roleInfoPrefab.Find ("About/AcSpeed/AcSpeedNum").GetComponent<Text>();
			_n2o = _roleInfoPrefab.Find ("About/N2O/AcSpeedNum").GetComponent<Text>();
			_control = _roleInfoPrefab.Find ("About/Control/AcSpeedNum").GetComponent<Text>();

			_unlockSkillLevel = _roleInfoPrefab.Find ("About/Extra/Technology1").GetComponent<Text>();
			_skillUnlockTip = _roleInfoPrefab.Find ("About/Extra/Tip").GetComponent<Text> ();

			_goldBgOfUpGradeBg = _roleInfoPrefab.Find ("UpGradeGoldBg");
			_goldNumOfUpGrade = _roleInfoPrefab.Find ("UpGradeGoldBg/Num").GetComponent<Text>();
			_infor = _roleInfoPrefab.Find ("Infor").GetComponent<Image> ();
			_inforCont = _roleInfoPrefab.Find ("Infor/Text").GetComponent<Text> ();
			// The info box starts hidden, and nothing in this class shows it again.
			_infor.gameObject.SetActive (false);

			_upGrade = _roleInfoPrefab.Find("UpGradeBg");
			_upGradeBtn = _upGrade.Find("UpGrade").GetComponent<Button>();
			_upGradeCon = _upGradeBtn.transform.Find("Text").GetComponent<Text>();

			// Both money buttons share one handler, because either layout buys the product held in
			// _payId.
			UIHelper.addListener(_buyBtn,buyRoleByRMB);
			UIHelper.addListener(_buyTBuyBtn,buyRoleByRMB);
			UIHelper.addListener (_goldTBuyBtn, buyRolesByGold);
			UIHelper.addListener (_upGradeBtn, upGrade);
			UIHelper.addListener (_chooseBtn, chooseRoles);
		}
		
		/// <summary>
		/// 根据当前角色id刷新角色数据
		/// </summary>
		/// <param name="roleId">角色id.</param>
		public void refreshData(byte roleId)
		{
			// Indexing the entity map and the role list by id assumes the role exists in both.
			_roleId = roleId;
			_payId = Singleton<BusinessManager>.Instance._payBiz.getCarIdByProductId(_roleId);
			_roleEntity = Singleton<EntityManager>.Instance._roleEntity._roleMap[_roleId];
			_roleData = Singleton<DaoManager>.Instance._roleDao._roleList[_roleId];
			_roleUpGradeData = Singleton<BusinessManager>.Instance._roleBiz.getRolePerformance(roleId);
			_roleInfoImg.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/role", _roleData._photoBig+".png");
			// SetNativeSize resizes the image to the newly loaded portrait sprite.
			_roleInfoImg.SetNativeSize ();
			_name.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView", _roleData._roleNameImg+".png");
			_des.text = _roleData._des;
			// The level is shown against a fixed cap of 20, the same value gradeBtnState and
			// upGrade treat as full level. For example, level 7 renders as a colored 7 followed by
			// /20.
			_curLv.text = "<color=#FDEA4AFF>"+_roleEntity._roleLevel + "</color>/20";
			_unlockSkillLevel.text = _roleData._unlockSkillLevel;
			// This tip depends on the displayed role's level, so each racer shows its own state.
			if(_roleEntity._roleLevel >= 11)
			{
				_skillUnlockTip.gameObject.SetActive(false);
			}else{
				_skillUnlockTip.gameObject.SetActive(true);
			}
			_goldNumOfBuyRole.text = Convert.ToString(_roleData._goldPrice);

			// The cost text is only rewritten below level 20. At level 20 the gold box is hidden
			// in every refreshView branch.
			if(Singleton<EntityManager>.Instance._roleEntity._roleMap[roleId]._roleLevel < 20)
			{
				_goldNumOfUpGrade.text = "金币:  <color=#FDEA4AFF>"
					+ Singleton<BusinessManager>.Instance._roleBiz.getUpgradeNeedGold(roleId) + "</color>";
			}
			// The standard P format multiplies by 100 and adds a percent sign with two decimals in
			// the current culture, so 0.35 becomes about 35.00 %. Control is shown as the plain
			// number.
			_maxSpeed.text = Convert.ToDecimal(_roleUpGradeData._maxSpeed).ToString("P");
			_addSpeed.text = Convert.ToDecimal(_roleUpGradeData._maxAcc).ToString("P");
			_n2o.text = Convert.ToDecimal(_roleUpGradeData._nosPerformance).ToString("P");
			_control.text = Convert.ToString(_roleUpGradeData._operationPerformance);

			// SingleOrDefault throws if two pay entries share the product id and gives null if
			// none match.
			AndroidPayInfoData payInfo = Singleton<DaoManager>.Instance._payDao._payInfoList.SingleOrDefault(d=>d._id == _payId);
			if(_roleId == 1)
			{
				_moneyNumOfSecondPer.text = "￥" + payInfo._price + ".00";
			}
			if(_roleId == 2)
			{
				_moneyNumOfThirdPer.text = "￥" + payInfo._price + ".00";
			}
		
		}
		/// <summary>
		/// 根据玩家当前角色刷新界面表现-角色已购买就显示可选择/可升级
		/// </summary>
		public void refreshView(byte roleId)
		{
			_roleId = roleId;
			// The business layer's value is cast to BuyRoleModel. A value outside the three cases
			// below leaves every panel as it was.
			BuyRoleModel state = (BuyRoleModel)Singleton<BusinessManager>.Instance._roleBiz.roleStates(roleId);
			// The bottom tip is refreshed on every call, before the buttons change.
			_roleView.refreshBottomTip();
			switch(state)
			{
			// In this state the purchase controls are shown and the upgrade, choose and cost box
			// are hidden. Role 1 gets the group with both gold and money buttons; any other role
			// gets only the money button.
			case BuyRoleModel.BUYED:
				if(_roleId == 1)
				{
					_buy.gameObject.SetActive(false);
					_twoBuys.gameObject.SetActive(true);
					_upGrade.gameObject.SetActive(false);
					_choose.gameObject.SetActive(false);	
					_goldBgOfUpGradeBg.gameObject.SetActive(false);
				}
				else{
					_twoBuys.gameObject.SetActive(false);
					_buy.gameObject.SetActive(true);
					_upGrade.gameObject.SetActive(false);
					_choose.gameObject.SetActive(false);
					_goldBgOfUpGradeBg.gameObject.SetActive(false);
				}
				break;
			case BuyRoleModel.BUYED_CANCHOOSE:
				_upGrade.gameObject.SetActive(true);
				_choose.gameObject.SetActive(true);
				_buy.gameObject.SetActive(false);
				_twoBuys.gameObject.SetActive(false);
				// gradeBtnState runs after the upgrade group is activated and sets its look from
				// the role's level and affordability.
				gradeBtnState();
				_choose.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.
							loadAtlasSprite("UI/Texture/MainScene/Role/RoleView","duoRen_chengSeAnNiu.png");
				_chooseBtn.image.sprite = Singleton<TextureAtlasManager>.Instance.
							loadAtlasSprite("UI/Texture/MainScene/Role/RoleView","duoRen_chengSeAnNiu.png");
				// Choose stays clickable only in this state. In CHOOSEDED the button is disabled
				// and relabeled, so a role already chosen cannot be chosen again.
				_chooseBtn.enabled =  true;
				_chooseCon.text = "选择";
				break;
				
			case BuyRoleModel.CHOOSEDED:
				_upGrade.gameObject.SetActive(true);
				_choose.gameObject.SetActive(true);
				_buy.gameObject.SetActive(false);
				_twoBuys.gameObject.SetActive(false);
				gradeBtnState();
				_choose.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView","duoRen_lanSeAnNiu.png");
				_chooseBtn.image.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView","duoRen_lanSeAnNiu.png");
				_chooseBtn.enabled =  false;
				_chooseCon.text = "已选择";
				break;
			}
		}

		/// <summary>
		/// At level 20 the upgrade button is disabled and relabeled, its materials are cleared and
		/// the cost box is hidden. Below 20 it stays enabled with the cost box shown. isMaxLevel is
		/// checked before isCanUpgradeByMoney. Both the isMaxLevel case and the unaffordable case
		/// call openGrayEffect, while an affordable upgrade clears the materials instead.
		/// </summary>
		private void gradeBtnState()
		{
			if (Singleton<EntityManager>.Instance._roleEntity._roleMap[_roleId]._roleLevel == 20)
			{
				_upGrade.GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView","duoRen_lanSeAnNiu.png");
				_upGradeBtn.image.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView","duoRen_lanSeAnNiu.png");
				_upGradeBtn.enabled =  false;
				// Clearing both materials returns the button images to default rendering.
				_upGradeBtn.image.material = null;
				_upGrade.GetComponent<Image>().material = null;
				_goldBgOfUpGradeBg.gameObject.SetActive(false);
				_upGradeCon.text = "已满级";
			}
			else{
				bool upgrade = Singleton<BusinessManager>.Instance._roleBiz.isCanUpgradeByMoney(_roleId);
				bool maxlevel = Singleton<BusinessManager>.Instance._roleBiz.isMaxLevel(_roleId);
				if (maxlevel) 
				{
					_upGradeBtn.gameObject.SetActive(true);
					_upGradeBtn.enabled =  true;
					_upGradeCon.text = "升级";
					_goldBgOfUpGradeBg.gameObject.SetActive(true);
					Singleton<ShaderManager>.Instance.openGrayEffect(_upGrade, false);
					Singleton<ShaderManager>.Instance.openGrayEffect(_upGradeBtn.transform, false); 
				}
				else if(upgrade)
				{
					_upGradeBtn.gameObject.SetActive(true);
					_upGradeBtn.enabled =  true;
					_upGradeCon.text = "升级";
					_goldBgOfUpGradeBg.gameObject.SetActive(true);
					_upGradeBtn.image.material = null;
					_upGrade.GetComponent<Image>().material = null;
				}
				else
				{
					_upGradeBtn.gameObject.SetActive(true);
					_upGradeBtn.enabled =  true;
					_upGradeCon.text = "升级";
					_goldBgOfUpGradeBg.gameObject.SetActive(true);
					Singleton<ShaderManager>.Instance.openGrayEffect(_upGrade, false);
					Singleton<ShaderManager>.Instance.openGrayEffect(_upGradeBtn.transform, false);
				}
			}
		}

		/// <summary>
		/// Starts a money payment for this role's product and sends the money refresh as soon as
		/// the pay call returns. This panel is not redrawn here.
		/// </summary>
		private void buyRoleByRMB()
		{
			Singleton<ProtocolControllerManager>.Instance._payProtocolController.pay(_payId);
			ViewEvent eve = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR,ViewConstant.EventId.REFRESH_MONEY);
			Singleton<EventCenter>.Instance.send(eve);
		}

		private void buyRolesByGold()
		{
			// buyRole reports whether the gold purchase went through. On failure, common tip entry
			// 12 is shown and the store opens.
			if(Singleton<BusinessManager>.Instance._roleBiz.buyRole(_roleId))
			{
				//购买后默认选中该角色
				refreshData(_roleId);
				// After a successful purchase the role is redrawn and then chosen as the active
				// role.
				refreshView(_roleId);
				chooseRoles();
				// The reward popup receives a dictionary with one prop, of the type mapped to this
				// role, at count 1, plus isMod set to false.
				UserConstant.PropType propType = Singleton<BusinessManager>.Instance._payBiz.getPropTypeByRoleId(_roleId);
				Dictionary<UserConstant.PropType,int> propDic = new Dictionary<UserConstant.PropType,int>();
				propDic.Add(propType, 1);
				
				Bundle data = new Bundle();
				data.PutObject(propDic);
				data.PutBoolean("isMod",false);
				Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD,data);
				//刷新货币
				ViewEvent eve = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR,ViewConstant.EventId.REFRESH_MONEY);
				Singleton<EventCenter>.Instance.send(eve);
			}
			else
			{
				Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[12],false);
				Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
			}

		}
		/// <summary>
		/// 选择角色
		/// </summary>
		public void chooseRoles()
		{
			// The choice is recorded first, so the REFRESH_ROLE event and the refresh calls that
			// follow read it. refreshStarPhoto passes the role id in the event bundle.
			Singleton<BusinessManager>.Instance._roleBiz.chooseRole(_roleId);
			refreshStarPhoto ();
			refreshData(_roleId);
			refreshView(_roleId);
			ViewEvent eve = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR,ViewConstant.EventId.REFRESH_MONEY);
			Singleton<EventCenter>.Instance.send(eve);
		}

		private void refreshStarPhoto()
		{
			ViewEvent eve = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR,ViewConstant.EventId.REFRESH_ROLE);
			eve._bundleData.PutByte("roleId", _roleId);
			Singleton<EventCenter>.Instance.send(eve);
		}

		private void upGrade()
		{
			// At level 20 only a log line is written; no refresh or event follows.
			if(Singleton<EntityManager>.Instance._roleEntity._roleMap[_roleId]._roleLevel == 20)
			{
				Debug.Log("IS MAX LEVEL");
			}
			else{
				bool upgradeState = Singleton<BusinessManager>.Instance._roleBiz.isCanUpgradeByMoney(_roleId);
				bool maxLevel = Singleton<BusinessManager>.Instance._roleBiz.isMaxLevel(_roleId);

				// isMaxLevel is tested before affordability. When it is true, the license tip
				// popup opens with the role id in its bundle, and UpGradeByDriLicense reads the id
				// back.
				if(maxLevel)
				{
					Bundle data = new Bundle();
					data.PutByte("roleId", _roleId);
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.ROLE_UPGRADE_BY_DRIVELI_TIP,data);
				}
				else if(upgradeState)
				{
					Singleton<BusinessManager>.Instance._roleBiz.upgradeRole(_roleId);
					ViewEvent eve = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR,ViewConstant.EventId.REFRESH_MONEY);
					Singleton<EventCenter>.Instance.send(eve);
					// The animation receives the level read after upgradeRole returns.
					_roleView.playUpgradeAm (Singleton<EntityManager>.Instance._roleEntity._roleMap[_roleId]._roleLevel);
					AudioManager.Instance.play(AudioClipNames.BOOM_EFFECT);
				}
				else
				{
					Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[12],false);
					Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.STORE);
				}
				// Every branch below level 20, including the popup and store branches, ends by
				// redrawing this panel and telling the main view to refresh the role level.
				refreshData(_roleId);
				refreshView(_roleId);
				ViewEvent eve1 = new ViewEvent(ViewConstant.ViewId.MAIN,ViewConstant.EventId.REFRESH_ROLE_LEVEL);
				Singleton<EventCenter>.Instance.send(eve1);
			}
		}

		public void stopCoroutine()
		{
		}

    }

}
