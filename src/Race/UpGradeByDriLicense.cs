/*
 * Popup shown from the role panel's upgrade path. init binds its prefab under the 2D UI root,
 * reads the role id from the bundle, wires the two buttons and writes a tip containing the role's
 * current level. Cancel only closes it. Confirm closes it, tells the person view to hide its drive
 * info and opens the license view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Race
{
	public class UpGradeByDriLicense : PopUpBaseView
	{ 
		private RoleInfoEntity _roleEntity;
		private Text _tipInfor;
		private Byte _roleId;
		public UpGradeByDriLicense ()
		{
			
		}
		
		public override void init()
		{
			base.init();
			_viewID = ViewConstant.ViewId.ROLE_UPGRADE_BY_DRIVELI_TIP;
			bindTarget("UI/Prefab/MainScene/Main/UpGradeByDriLicense", Singleton<ViewManager>.Instance._UIRoot2D);
			// The caller must put a byte under roleId in the bundle, because it indexes the role
			// map below.
			_roleId = _bundleData.GetByte ("roleId");
			_tipInfor = ((Transform)_viewObj).Find ("Tip/TipContent").GetComponent<Text>();
			Button cancelBtn = ((Transform)_viewObj).Find ("Tip/CancelBtnBg/Btn").GetComponent<Button>();
			Button confirmBtn = ((Transform)_viewObj).Find ("Tip/ConfirmBtnBg/Btn").GetComponent<Button>();
			UIHelper.addListener(cancelBtn,onClickCancelBtn);
			UIHelper.addListener(confirmBtn,onClickConfirmBtn);
			_roleEntity = Singleton<EntityManager>.Instance._roleEntity._roleMap [_roleId];
			refreshTipInfor ();
		}

		private void refreshTipInfor()
		{
			_tipInfor.text = "当前等级上限为LV." + _roleEntity._roleLevel + ",通过驾照模式可以提升等级上限，是否前往驾照模式？";
		}

		private void onClickCancelBtn()
		{
			close ();
		}

		private void onClickConfirmBtn()
		{
			//前往驾照模式
			close ();
			ViewEvent eve = new ViewEvent(ViewConstant.ViewId.PERSON,ViewConstant.EventId.HIDE_DRIVE_INFO);
			Singleton<EventCenter>.Instance.send(eve);
			Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LICENSE);
		}
	}
}
