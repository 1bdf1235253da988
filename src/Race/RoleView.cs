/*
 * Shows the character selection popup: a portrait and a button for each role, an info panel for
 * the chosen role, and a blurred backdrop. init binds the prefab, wires a click handler per role
 * id, selects the role held by the role entity and hides the resource bar, then shows the bar and
 * plays MoveIn one frame later. The backdrop arrives through a ShaderManager callback, which
 * activates the view and calls hideOrShowGarage(false); backToMainView releases the backdrop and
 * calls it with true. Purchase and upgrade events refresh the info panel, and level-load and
 * battle events close the view.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Race{
	public class RoleView : PopUpBaseView
	{
		private const string _anim = "MoveIn";
		private Image _bigBg;//角色立绘
		private RoleInfoView _roleInfoView;
		private List<Button> _roleBtnList = new List<Button>();//角色选择按钮
		private List<Image> _bigBgList = new List<Image>();//立绘得list
		/// <summary>
		/// Read when the view object is constructed; its order sets which PerImg node each role
		/// gets.
		/// </summary>
		private List<RoleData> _roleList = Singleton<DaoManager>.Instance._roleDao._roleList;//角色数据
		private List<Transform> _roleTransList = new List<Transform>();//角色得trans
		/// <summary>
		/// Used directly as an index into _bigBgList and the button list, so role ids must match
		/// list positions.
		/// </summary>
		private byte _curChooseId;//当前选择的角色id
		private RawImage _groundGlass;
		private float _bottom;
		private float _top;
		private int _lastIndex;
		private Text _roleTip;
		private Transform _roleTrans;
		private Transform _upgradeAmTrans;
		private List<Sprite> _numList = new List<Sprite>();
		private string _viewName;
		private Animator _animator;
		
		public RoleView()
		{

		}

		public override void init()
		{
            base.init();

            _viewID = ViewConstant.ViewId.PERSON;

			bindTarget("UI/Prefab/MainScene/Main/PersonView", Singleton<ViewManager>.Instance._UIRoot2D);
			_viewName = _bundleData.GetString("VIEWNAME");
			_groundGlass = _viewObj.Find("Bg").GetComponent<RawImage>();
			_groundGlass.enabled = false;
			_roleTip = _viewObj.Find("Content/Tips/Text").GetComponent<Text>();
			_upgradeAmTrans = _viewObj.Find("Content/PersonViewBg/UpgradeAm/RoleUpgradeAm");
			_upgradeAmTrans.gameObject.SetActive(false);

			var iconNames = new List<string>();
			// The names of the ten digit sprites, 0 to 9, that playUpgradeAm uses to show a
			// number.
			for (int i = 0; i < 10; i++)
			{
				iconNames.Add("jueSe_" + i + ".png");
            }
			_numList = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Role/RoleView", iconNames).Values.ToList();
            
			refreshBottomTip();
			// Role i uses the nodes PerImg{i}, PerImg{i}/BigBg and PerImg{i}/PerImg{i}, so the
			// prefab needs one set per role. Handlers are picked by role id, and a role whose id
			// is not 0, 1 or 2 gets none.
			for (int i = 0; i < _roleList.Count; i++)
			{
				_roleTrans = _viewObj.Find("Content/PersonViewBg/PerImg" + i);
				_roleTransList.Add(_roleTrans);
				_bigBg = _viewObj.Find("Content/PersonViewBg/PerImg" + i + "/BigBg").GetComponent<Image>();
				_bigBg.gameObject.SetActive(false);
				_bigBgList.Add(_bigBg);

				Button btn = _viewObj.Find("Content/PersonViewBg/PerImg" + i + "/PerImg" + i).GetComponent<Button>();
				_roleBtnList.Add(btn);
				switch (_roleList[i]._roleId)
				{
					case 0:
						UIHelper.addListener(btn, clickBtnZero);
						break;
					case 1:
						UIHelper.addListener(btn, clickBtnOne);
						break;
					case 2:
						UIHelper.addListener(btn, clickBtnTwo);
						break;
					default:
						break;
				}
			}
			initTranform();
			// The MANYPEOPLE entry sends a different hide event to the resource bar; either one is
			// followed by the show sent from resourceBarMoveIn.
			if (_viewName == "MANYPEOPLE")
			{
				Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, (int)ViewEvent.EventType.RESOURCE_BAR_HIDE_MANYPEOPLE));
            }
			else
			{
				Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, (int)ViewEvent.EventType.RESOURCE_BAR_HIDE));
            }
			_animator = _viewObj.Find("Content").GetComponent<Animator>();
			CoroutineTool.startCoroutine(resourceBarMoveIn());
			openBlur();      
        }

		/// <summary>
		/// Waiting one frame puts the show event a frame after the hide sent by init; MoveIn then
		/// restarts from time 0.
		/// </summary>
		private IEnumerator resourceBarMoveIn()
		{
			yield return null;
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, (int)ViewEvent.EventType.RESOURCE_BAR_SHOW));
			_animator.Play(_anim, 0, 0f);
		}

		/// <summary>
		/// The checks run in order and the first that holds wins: the lv16 check hides the tip,
		/// isLimitcombination11 shows the LV16 tip, isLimitcombination the LV11 tip, and otherwise
		/// the general unlock tip is shown.
		/// </summary>
		public void refreshBottomTip()
		{
			if (Singleton<BusinessManager>.Instance._roleBiz.isLimitcombination16())
			{
				_roleTip.gameObject.SetActive(false);
			}
			else if (Singleton<BusinessManager>.Instance._roleBiz.isLimitcombination11())
			{
				_roleTip.text = Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.ROLE_ALL_UNLOCK_LV16_TIP];
			}
			else if(Singleton<BusinessManager>.Instance._roleBiz.isLimitcombination())
			{
				_roleTip.text = Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.ROLE_ALL_UNLOCK_LV11_TIP];
			}
			else
			{
                _roleTip.text = Singleton<DaoManager>.Instance._commonDao._commonDic[CommonDao.ROLE_ALL_UNLOCK_TIP];
            }
		}

		private void openBlur()
		{
			Singleton<ShaderManager>.Instance.openGroundGlass(openGroundGlass, ShaderManager.GroundGlassType.GG_3D);
		}

		/// <summary>
		/// The view object becomes active only here, once the blurred texture is set; hideMainScene
		/// is deferred through XTool.DelayCallEndOfFrame.
		/// </summary>
		private void openGroundGlass(Texture tex)
		{
			_groundGlass.texture = tex;
			_groundGlass.enabled = true;
			_viewObj.gameObject.SetActive(true);
			XTool.DelayCallEndOfFrame(new XTool.DelayCallDelegate(hideMainScene));
		}

		private void hideMainScene()
		{
			MainScene mainScene = Singleton<LogicSceneManager>.Instance._curScene as MainScene;
            mainScene._mainSceneManager.hideOrShowGarage(false);
        }

		/// <summary>
		/// The texture goes back to Unity's temporary RenderTexture pool and is dropped from the
		/// RawImage, so nothing may draw it afterwards.
		/// </summary>
		private void closeBlur()
		{
			RenderTexture.ReleaseTemporary(_groundGlass.texture as RenderTexture);
			_groundGlass.texture = null;
			_groundGlass.enabled = false;
		}

		/// <summary>
		/// Needs the button and portrait lists filled first, since it indexes them by the current
		/// role id.
		/// </summary>
		private void initTranform()
		{

			_roleInfoView = new RoleInfoView();
			_roleInfoView.init(this);
			_curChooseId = Singleton<EntityManager>.Instance._roleEntity._curRoleId;
			scaleRolePhotoSize((int)_curChooseId);
			_bigBgList[(int)_curChooseId].gameObject.SetActive(true);
			_roleInfoView.refreshData(_curChooseId);
			_roleInfoView.refreshView(_curChooseId);
		}

		/// <summary>
		/// 刷新view
		/// </summary>
		/// <param name="chooseId">当前选择角色的 id</param>
		private void refreshRoleInfoView(byte chooseId)
		{
			_curChooseId = chooseId;
			_roleInfoView.refreshData(_curChooseId);
            _roleInfoView.refreshView(_curChooseId);
        }

		/// <summary>
		/// Each click handler selects its role, scales its own button to 1.1 and the other two to
		/// 1, and shows only its own portrait; all three assume at least three roles.
		/// </summary>
		private void clickBtnZero()
		{
			refreshRoleInfoView(0);
			_roleBtnList[0].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			_roleBtnList[1].transform.localScale = new Vector3(1f, 1f, 1f);
			_roleBtnList[2].transform.localScale = new Vector3(1f, 1f, 1f);
			_bigBgList[0].gameObject.SetActive(true);
			_bigBgList[1].gameObject.SetActive(false);
			_bigBgList[2].gameObject.SetActive(false);
		}

		private void clickBtnOne()
		{
			refreshRoleInfoView(1);
			_roleBtnList[1].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			_roleBtnList[0].transform.localScale = new Vector3(1f, 1f, 1f);
			_roleBtnList[2].transform.localScale = new Vector3(1f, 1f, 1f);
            _bigBgList[0].gameObject.SetActive(false);
            _bigBgList[1].gameObject.SetActive(true);
            _bigBgList[2].gameObject.SetActive(false);
        }

		private void clickBtnTwo()
		{
			refreshRoleInfoView(2);
			_roleBtnList[2].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			_roleBtnList[1].transform.localScale = new Vector3(1f, 1f, 1f);
			_roleBtnList[0].transform.localScale = new Vector3(1f, 1f, 1f);
            _bigBgList[0].gameObject.SetActive(false);
            _bigBgList[1].gameObject.SetActive(false);
            _bigBgList[2].gameObject.SetActive(true);
        }

		/// <summary>
		/// Example: index 1 resets all three buttons to scale 1, then sets button 1 to 1.1 and
		/// records 1 in _lastIndex.
		/// </summary>
		private void scaleRolePhotoSize(int index)
		{
			_lastIndex = index;
			_roleBtnList[2].transform.localScale = new Vector3(1, 1, 1);
			_roleBtnList[1].transform.localScale = new Vector3(1, 1, 1);
			_roleBtnList[0].transform.localScale = new Vector3(1, 1, 1);
			_roleBtnList[index].transform.localScale = new Vector3(1.1f, 1.1f, 1);
		}

		/// <summary>
		/// Calls the info panel's stopCoroutine before closing, then shows the garage again that
		/// openGroundGlass's deferred call hid.
		/// </summary>
		private void backToMainView()
		{
			_roleInfoView.stopCoroutine();
 			closeBlur();
			close();
			MainScene mainScene = Singleton<LogicSceneManager>.Instance._curScene as MainScene;
			mainScene._mainSceneManager.hideOrShowGarage(true);
		}

		public override void onReceive(ViewEvent e)
		{
            base.onReceive(e);

			switch (e._viewID)
			{
                case ViewConstant.ViewId.PERSON:
                    switch (e._eventType)
                    {
                        // After a season purchase the panel is refreshed, chooseRoles runs, and an
                        // award popup opens with the role's prop type and a count of 1.
                        case (int)ViewEvent.EventType.ROLE_SEASON_BUY_SUCCESS:
					    	_roleInfoView.refreshData(_curChooseId);
							_roleInfoView.refreshView(_curChooseId);
						    _roleInfoView.chooseRoles();
                            UserConstant.PropType type = Singleton<BusinessManager>.Instance._payBiz.getPropTypeByRoleId(_curChooseId);
                            var personProp = new Dictionary<UserConstant.PropType, int>();
						    personProp.Add(type, 1);
						    var bundle = new Bundle();
						    bundle.PutObject(personProp);
						    bundle.PutBoolean("isMod", false);
						    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
						    break;
                        case (int)ViewEvent.EventType.ROLE_UPGRADE_SUCCESS:
						    _roleInfoView.refreshData(_curChooseId);
						    _roleInfoView.refreshView(_curChooseId);
						    break;
						// Both exits close the view first; they differ only in the resource bar
						// event sent afterwards.
						case (int)ViewEvent.EventType.LEVEL_LOAD_BACK_TO_MAIN:
							backToMainView();
                            Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, (int)ViewEvent.EventType.RESOURCE_BAR_SHOW_Fors));
							break;
						case (int)ViewEvent.EventType.START_BATTLE_REQUEST:
							backToMainView();
							Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, (int)ViewEvent.EventType.RESOURCE_BAR_HIDE));
							break;
					    default:
						    break;
				        }
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Plays the upgrade animation from its start and shows the number with digit images: num
		/// 12 shows both Image (1) and Image (2), num 7 only Image (1). The list passed on holds
		/// Image (2) first, then Image (1).
		/// </summary>
		public void playUpgradeAm(int num)
		{
			_upgradeAmTrans.gameObject.SetActive(true);
			Animator amator = _upgradeAmTrans.GetComponent<Animator>();
			amator.Play("shangji", 0, 0);
			List<Image> amNumImgs = new List<Image>();
			Image curImg = _upgradeAmTrans.Find("Canvas/Image (2)").GetComponent<Image>();
			Image lastImg = _upgradeAmTrans.Find("Canvas/Image (1)").GetComponent<Image>();
			amNumImgs.Add(curImg);
			amNumImgs.Add(lastImg);
			if (num >= 10)
			{
				lastImg.gameObject.SetActive(true);
				curImg.gameObject.SetActive(true);
			}
			else
			{
				lastImg.gameObject.SetActive(true);
				curImg.gameObject.SetActive(false);
			}				
			UIHelper.PrintUILabelLeft(num, amNumImgs, _numList);
		}

		/// <summary>
		/// Sends events to the MAIN and MANY_PEOPLE_RANK views before the base close runs.
		/// </summary>
		public override void close()
		{
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MAIN, (int)ViewEvent.EventType.MAIN_ROLEVIEW_VIEW));
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, (int)(ViewEvent.EventType.MAIN_ROLEVIEW_VIEW_SHOW)));
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.MANY_PEOPLE_RANK, (int)(ViewEvent.EventType.MANY_PEOPLE_RANKING_HIDE)));
            base.close();
		}
	}
}
