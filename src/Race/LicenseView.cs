/*
 * License selection popup. layout builds one cell per license in the table, preselects the highest
 * license the player may challenge, and ties an info panel and a car display to that choice.
 * Clicking a cell changes the choice and refreshes the mark, info texts, start button look and
 * displayed car together. The start button begins a license race only when the chosen license is
 * challengeable and not yet challenged. The view hides the main scene garage while open, shows it
 * again on close, and onUpdate drives the car display each frame.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Race {
    /// <summary>
    /// 执照界面
    /// </summary>
    public class LicenseView:PopUpBaseView {
        /// <summary>
        /// Reads the shared license table when the view object is constructed. initCell expects its
        /// keys to run from 1 through Count.
        /// </summary>
        public Dictionary<byte, LicenseData> _licenseDic = Singleton<DaoManager>.Instance._licenseDao._licenseMap;
		private const string _anim = "Blink";
        private LicenseInfoView _licenseInfoView;
        private int _curChoose;
        private List<Transform> _cellList = new List<Transform>();
        private Button _startGameBtn;
		private CarExhibition _carExhibitionView;
		//车模型放置的地点
		private Transform _carMount;
		private Animator _animator;
		
		public LicenseView() : base() {
		}

        /// <summary>
        /// layout must finish before the Animator is fetched, since _viewObj is bound inside
        /// layout.
        /// </summary>
        public override void init() {
            base.init();
            layout();
			_animator = _viewObj.GetComponent<Animator>();
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31706));
			CoroutineTool.startCoroutine (resourceBarMoveIn());
        }

		/// <summary>
		/// yield return null delays event 31714 and the "Blink" animation by one frame, until after
		/// init has returned. The 0, 0 arguments restart the animation from its first frame on
		/// layer 0.
		/// </summary>
		IEnumerator resourceBarMoveIn(){
			yield return null;
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31714));
			_animator.Play(_anim, 0, 0);
		}

        private void layout() {

            _viewID = ViewConstant.ViewId.LICENSE;
            bindTarget("UI/Prefab/MainScene/License/LicenseView", Singleton<ViewManager>.Instance._UIRoot2D);
            //开始比赛按钮
            _startGameBtn = _viewObj.Find("Bottom/GoBtn").GetComponent<Button>();
            UIHelper.addListener(_startGameBtn, startGame);
            _carMount = _viewObj.Find("Bottom/TemCar/CarMount");

            // The preselected level comes from the role logic and is also used as a byte key, so
            // it must be a level present in the table.
            _curChoose = Singleton<BusinessManager>.Instance._roleBiz.getCanChallengeMaxLicense();
            initCell();
            _licenseInfoView = new LicenseInfoView();
            _licenseInfoView.init(this);
            _licenseInfoView.refreshData(_curChoose);
			_carExhibitionView = new CarExhibition(_carMount, 1);			//创建汽车展示对象
            refreshLicenseInfoView();
            refreshCell();
            refreshStarGameBtn();
			_carExhibitionView.changeCar((byte)_curChoose);
			MainScene m =Singleton<LogicSceneManager>.Instance._curScene as MainScene;
			m._mainSceneManager.hideOrShowGarage(false);

        }

        //初始化模块列表
        private void initCell() {
            // Cell i maps to license level i+1, and the prefab must contain nodes LicenseGrade_1
            // through LicenseGrade_Count. Convert.ToByte(i+1) would throw OverflowException past
            // 255.
            for (int i = 0; i < _licenseDic.Count; ++i) {
                Transform cell = _viewObj.Find("Top/LicenseGradeBtn/LicenseGrade_" + Convert.ToString((i + 1)));
                Button btn = cell.Find("CellBtn").GetComponent<Button>();
                Image icon = cell.Find("Icon").GetComponent<Image>();
                icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/License/license", _licenseDic[Convert.ToByte((i + 1))]._iconFrame);
                Text condition = cell.Find("Condition").GetComponent<Text>();
                condition.text = Convert.ToString(_licenseDic[Convert.ToByte((i + 1))]._openDes);
                Text licenseName = cell.Find("LicenseName").GetComponent<Text>();
                licenseName.text = Convert.ToString(_licenseDic[Convert.ToByte((i + 1))]._name);
                // The button's name stores its level so the click handler can read it back with
                // Convert.ToInt32.
                btn.name = (i + 1) + string.Empty;
                // A cell is greyed only when its level is neither already challenged nor
                // challengeable. A greyed cell still receives clicks.
                if (!Singleton<BusinessManager>.Instance._roleBiz.isChallengedLevel((byte)(i + 1)) &&
                    !Singleton<BusinessManager>.Instance._roleBiz.isCanChallengeByLevel((byte)(i + 1))) {
                    Singleton<ShaderManager>.Instance.openGrayEffect(cell, true);
                }
                UIHelper.BindButtonEvent(btn, EventTriggerType.PointerClick, delegate {
                    AudioManager.Instance.play(9);
                    clickCell(Convert.ToInt32(btn.name));
                });
                _cellList.Add(cell);
            }
        }

        //刷新☆
        private void refreshCell() {
            for (int i = 0; i < _cellList.Count; ++i) {
                Transform cell = _cellList[i];
                if (_curChoose == i + 1) {
                    cell.Find("ChooseMark").gameObject.SetActive(true);
                }
                else {
                    cell.Find("ChooseMark").gameObject.SetActive(false);
                }
            }
        }

        //刷新开始比赛按钮
        private void refreshStarGameBtn() {
            // Greyed when the level is not challengeable or is already challenged, matching the
            // two refusals in startGame; otherwise the default UI material is restored.
            if (!Singleton<BusinessManager>.Instance._roleBiz.isCanChallengeByLevel((byte)_curChoose)) {
                Singleton<ShaderManager>.Instance.openGrayEffect(_startGameBtn.transform, true);
            }
            else {
                if (Singleton<BusinessManager>.Instance._roleBiz.isChallengedLevel((byte)_curChoose)) {
                    Singleton<ShaderManager>.Instance.openGrayEffect(_startGameBtn.transform, true);
                }
                else {
                    Singleton<ShaderManager>.Instance.setUIDefaultMaterial(_startGameBtn.transform, true);
                }
            }
        }

        //刷新执照信息
        private void refreshLicenseInfoView() {
            _licenseInfoView.refreshData(_curChoose);
        }

        //点击模块
        private void clickCell(int licenseId) {
            // Clicking the current cell again does nothing, so the car is not rebuilt.
            if (licenseId == _curChoose) {
                return;
            }
            _curChoose = licenseId;
            refreshLicenseInfoView();
            refreshCell();
            refreshStarGameBtn();
			_carExhibitionView.changeCar((byte)licenseId);
        }

        private void refreshChooseMark() {
        }

        //挑战开始比赛
        private void startGame() {
            // Order of checks: a challengeable but already challenged level shows common text 7,
            // and a level that is not challengeable shows text 4. Only the remaining case builds
            // race data and posts messages 405 and 11 before loading the race scene.
            if (Singleton<BusinessManager>.Instance._roleBiz.isCanChallengeByLevel((byte)_curChoose)) {
                if (Singleton<BusinessManager>.Instance._roleBiz.isChallengedLevel((byte)_curChoose)) {
                    Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[7], false);
                    return;
                }

                //比赛数据的生成
                RaceDataPVE raceData = Singleton<BusinessManager>.Instance._raceBiz.initLicense((byte)_curChoose);
                NotificationCenter.getInstance().postMessage(405, Singleton<BusinessManager>.Instance._raceBiz.testData);
                NotificationCenter.getInstance().postMessage(11, raceData);
                SceneManager.GetInstance().LoadScene(SceneType.RACESCENE);
                AudioManager.Instance.stop(2);
                AudioManager.Instance.play(24);
            }
            else {
                Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[4], false);
            }
        }

        public override void close() {
            base.close();
			// Shows again the garage that layout hid. Both calls assume the current logic scene is
			// a MainScene.
			MainScene m =Singleton<LogicSceneManager>.Instance._curScene as MainScene;
			m._mainSceneManager.hideOrShowGarage(true);
        }

		public override void onUpdate () {
			base.onUpdate ();

			if(_carExhibitionView != null){
				_carExhibitionView.update(Time.deltaTime);
			}
		}

        /// <summary>
        /// 30009 closes the view and sends event 31703 to the resource bar. 30012 and 30011 show
        /// and hide the displayed car.
        /// </summary>
        public override void onReceive(ViewEvent e) {
            base.onReceive(e);
            switch (e._eventType) {
            case 30009:
                close();
				Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 31703));
                break;
			case 30012:
				_carExhibitionView.show(true);
				break;
			case 30011:
				_carExhibitionView.show(false);
				break;
            }
        }
    }
}
