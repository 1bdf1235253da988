/*
 * Drives one entry in a scrollable list of car mod parts in the garage. It builds the entry's view
 * from a prefab and fills in its icon. It then shows whether the part is locked, equipped on the
 * current car, or the pending preview choice. State is shared with the parent list (currentView),
 * its mod view and the garage view, mainly the current car's equipped IDs (_modIds) and the
 * garage's preview IDs (_modIdTemp). Tapping the entry previews the part and records it in
 * _modIdTemp. Tapping its use button equips the part and saves it to the owned-car and
 * last-used-car records.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    /// <summary>
    /// The type arguments tie this item to the ModModModel list and ModData rows; the code reaches
    /// the list through currentView and its row data through currentInfor.
    /// </summary>
    public class ModModelItem : ScrollViewItem<ModModModel, ModData, ModModelItem>
    {
        /// <summary>
        /// Child controls are looked up once by initView: the whole row acts as _modBtn, while
        /// _select, _index and _lock are marker objects that are only switched on and off.
        /// </summary>
        Button _modBtn;
		Button _useBtn;
		RectTransform _select;
		RectTransform _lock;
		RectTransform _index;
		Image _modImge;

		/// <summary>
		/// The base receives the garage ModItem prefab path. initView then binds children of obj,
		/// so the prefab needs children named UseBtn, select, index, lock and Mod; otherwise Find
		/// returns null and the GetComponent call on it throws.
		/// </summary>
		public ModModelItem (ModModModel modModModel, ScrollViewBase<ModModModel, ModData, ModModelItem> ScrollViewBase) : base (modModModel, ScrollViewBase, "UI/Prefab/MainScene/Garage/ModItem")
		{
			initView ();
		}

		protected override void SetInfor()
		{
			base.SetInfor ();
			// The sprite name is the row's _iconName plus ".png" inside the mod atlas. setState
			// runs afterwards, so the markers match the row just assigned.
			_modImge.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/Mod/ModAtlas", currentInfor._iconName+".png");
			setState ();
		}

        public void initView()
		{
			_modBtn = obj.GetComponent<Button> ();
			_useBtn = obj.transform.Find("UseBtn").GetComponent<Button>();
			_select = obj.transform.Find ("select").GetComponent<RectTransform>();
			_index = obj.transform.Find ("index").GetComponent<RectTransform>();
			_lock = obj.transform.Find ("lock").GetComponent<RectTransform>();
			_modImge = obj.transform.Find ("Mod").GetComponent<Image>();
			// Listeners are added, not replaced, so calling initView a second time would make each
			// click run its handler twice.
			_modBtn.onClick.AddListener (modBtnOnClick);
			_useBtn.onClick.AddListener (useBtnOnClick);
		}

		/// <summary>
		/// 设置模具状态
		/// </summary>
		public void setState()
		{
			// The state is built in two passes. The first pass decides use, unuse or lock from
			// ownership and the equipped ID. The second pass adds the select marker and use button
			// on top, from the preview ID in _modIdTemp.
			bool isUse = false;
			// Parts that are not owned skip the equipped check entirely, so isUse stays false for
			// them.
			if (Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod (currentInfor._modType, currentInfor._modID)) {

				switch (currentInfor._modType) {

				case ModConstant.ModType.AIRMODEL:  //改装部件(飞行部件)

					// When this row's part is the one equipped on the current car, its ID is also
					// written into the list's per-type field (_airModeId here).
					if (currentView._modModView._garageView._currentCar._modIds._carAirModel == currentInfor._modID) {
						isUse = true;
						currentView._airModeId = currentInfor._modID;
					}
					break;
				case ModConstant.ModType.AIRPOART:  //改装部件（机顶部件）
					if (currentView._modModView._garageView._currentCar._modIds._carAirport == currentInfor._modID) {
						isUse = true;
						currentView._airportId = currentInfor._modID;
					}
					break;

				case ModConstant.ModType.EMPENNAGE:  //改装部件（尾翼）
					if (currentView._modModView._garageView._currentCar._modIds._carEmpennage == currentInfor._modID) {
						isUse = true;
						currentView._empennageId = currentInfor._modID;
					}
					break;

				case ModConstant.ModType.SPOILER:  //改装部件（扰流器）
					if (currentView._modModView._garageView._currentCar._modIds._carSpoiler == currentInfor._modID) {
						isUse = true;
						currentView._spoilerId = currentInfor._modID;
					}
					break;

				}

				// A mod type outside the four cases leaves isUse false and falls into the unused
				// state.
				if (isUse) {
					setUseState ();
				}else{
					setUnUseState ();
				}
			}else{
				setLockState ();	
			}

			// Trace: an owned, equipped part that is not the preview gets setUseState, then
			// setUnSelectState hides _select again, leaving only _index showing. An owned,
			// unequipped part that is the preview gets _select plus the use button.
			bool isSerSelect = false;

			switch (currentInfor._modType) {

			case ModConstant.ModType.AIRMODEL:  //改装部件(飞行部件)

				if (currentView._modModView._garageView._modIdTemp._carAirModel == currentInfor._modID) {
					isSerSelect = true;
				}
				break;
			case ModConstant.ModType.AIRPOART:  //改装部件（机顶部件）
				if (currentView._modModView._garageView._modIdTemp._carAirport == currentInfor._modID) {
					isSerSelect = true;
				}
				break;

			case ModConstant.ModType.EMPENNAGE:  //改装部件（尾翼）
				if (currentView._modModView._garageView._modIdTemp._carEmpennage == currentInfor._modID) {
					isSerSelect = true;
				}
				break;

			case ModConstant.ModType.SPOILER:  //改装部件（扰流器）
				if (currentView._modModView._garageView._modIdTemp._carSpoiler == currentInfor._modID) {
					isSerSelect = true;
				}
				break;

			}


			if (isSerSelect) {
				setSelectState ();
				// The use button appears only for a previewed part that is owned but not equipped.
				// Ownership is asked again here because the first check's result was not kept.
				if (!isUse&&Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod (currentInfor._modType, currentInfor._modID)) {
					_useBtn.gameObject.SetActive (true);
				}
			}else{
				setUnSelectState ();
			}



		}

		/// <summary>
		/// 设置正在使用的图标
		/// </summary>
		public void setUseState()
		{
			// Equipped look: the select marker and _index are shown, while the lock and the use
			// button are hidden.
			_select.gameObject.SetActive (true);
			_useBtn.gameObject.SetActive (false);
			_lock.gameObject.SetActive (false);
			_index.gameObject.SetActive (true);
		}

		/// <summary>
		/// 设置锁定的图标
		/// </summary>
		public void setLockState()
		{
			// Locked look: only the lock marker is visible.
			_select.gameObject.SetActive (false);
			_useBtn.gameObject.SetActive (false);
			_lock.gameObject.SetActive (true);
			_index.gameObject.SetActive (false);
		}

		/// <summary>
		/// 设置取消状态
		/// </summary>
		public void setUnUseState()
		{
			// Owned but idle look: every marker and the use button are hidden.
			_select.gameObject.SetActive (false);
			_useBtn.gameObject.SetActive (false);
			_lock.gameObject.SetActive (false);
			_index.gameObject.SetActive (false);
		}

		/// <summary>
		/// 选中
		/// </summary>
		public void setSelectState()
		{
			// Only turns the select marker on; the use button, lock and _index keep whatever the
			// earlier state set.
			_select.gameObject.SetActive (true);
		}

		/// <summary>
		/// 取消选中
		/// </summary>
		public void setUnSelectState()
		{
			// Also hides the use button, so a row that is not the preview choice never offers use.
			_select.gameObject.SetActive (false);
			_useBtn.gameObject.SetActive (false);
		}

		/// <summary>
		/// 使用按钮回调
		/// </summary>
		public void useBtnOnClick()
		{
			// The parent list's setSelsect and setUnUse and the mod view's setResetSelect run
			// first, before this row writes its own state and calls setUseState at the end.
			currentView.setSelsect ();
			currentView.setUnUse ();
			currentView._modModView.setResetSelect (false);
			//使用模具
			switch (currentInfor._modType) {

			case ModConstant.ModType.AIRPOART:  //改装部件（机顶部件）

				// Each case follows the same order. It first sets the current car's in-memory
				// prefab pair: the game prefab, and the H field from the garage prefab table, both
				// keyed by the current car's ID. It then updates _modIds and swaps the garage
				// model.
				currentView._modModView._garageView._currentCar._carModInfo._carAirport = currentInfor._gamePrefabDic [currentView._modModView._garageView._currentCar._carID];
				currentView._modModView._garageView._currentCar._carModInfo._carAirportH = currentInfor._garagePrefabDic [currentView._modModView._garageView._currentCar._carID];
				currentView._modModView._garageView._currentCar._modIds._carAirport = currentInfor._modID;
				currentView._modModView._garageView.changeMainSceneCarMod (ModConstant.ModType.AIRPOART, currentInfor._garagePrefabDic [currentView._modModView._garageView._currentCar._carID]);
				// The owned-car record for this car ID gets the new mod ID, and all owned cars are
				// saved on every use click.
				Singleton<EntityManager>.Instance._mountEntity._carOwnDic [currentView._modModView._garageView._currentCar._carID]._carAirport = currentInfor._modID;
				Singleton<DaoManager>.Instance._mountDao.saveOwnCars ();
				// When the garage car is also the last-used car, that separate record is updated
				// as well. Its prefabs are looked up by its own _carID, and it is saved through
				// saveLastCar.
				if (currentView._modModView._garageView.isLastCar ()) {
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carAirport = currentInfor._modID;
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carAirport = currentInfor._gamePrefabDic [Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID];
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carAirportH = currentInfor._garagePrefabDic [Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID];
					Singleton<DaoManager>.Instance._mountDao.saveLastCar ();
				}
				// The preview ID is set to the equipped one, so a later setState marks this row as
				// both equipped and selected.
				currentView._modModView._garageView._modIdTemp._carAirport = currentInfor._modID;
				currentView._airportId = currentInfor._modID;
				break;

			case ModConstant.ModType.EMPENNAGE:  //改装部件（尾翼）

				currentView._modModView._garageView._currentCar._carModInfo._carEmpennage = currentInfor._gamePrefabDic [currentView._modModView._garageView._currentCar._carID];
				currentView._modModView._garageView._currentCar._carModInfo._carEmpennageH = currentInfor._garagePrefabDic [currentView._modModView._garageView._currentCar._carID];
				currentView._modModView._garageView._currentCar._modIds._carEmpennage = currentInfor._modID;
				currentView._modModView._garageView.changeMainSceneCarMod (ModConstant.ModType.EMPENNAGE, currentInfor._garagePrefabDic [currentView._modModView._garageView._currentCar._carID]);
				Singleton<EntityManager>.Instance._mountEntity._carOwnDic [currentView._modModView._garageView._currentCar._carID]._carEmpennage = currentInfor._modID;
				Singleton<DaoManager>.Instance._mountDao.saveOwnCars ();
				if (currentView._modModView._garageView.isLastCar ()) {
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carEmpennage = currentInfor._modID;
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carEmpennage = currentInfor._gamePrefabDic [Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID];
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carEmpennageH = currentInfor._garagePrefabDic [Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID];
					Singleton<DaoManager>.Instance._mountDao.saveLastCar ();
				}
				currentView._empennageId = currentInfor._modID;
				currentView._modModView._garageView._modIdTemp._carEmpennage = currentInfor._modID;
				break;

			case ModConstant.ModType.SPOILER:  //改装部件（扰流器）

				currentView._modModView._garageView._currentCar._carModInfo._carSpoiler = currentInfor._gamePrefabDic [currentView._modModView._garageView._currentCar._carID];
				currentView._modModView._garageView._currentCar._carModInfo._carSpoilerH = currentInfor._garagePrefabDic [currentView._modModView._garageView._currentCar._carID];
				currentView._modModView._garageView._currentCar._modIds._carSpoiler = currentInfor._modID;
				currentView._modModView._garageView.changeMainSceneCarMod (ModConstant.ModType.SPOILER, currentInfor._garagePrefabDic [currentView._modModView._garageView._currentCar._carID]);
				Singleton<EntityManager>.Instance._mountEntity._carOwnDic [currentView._modModView._garageView._currentCar._carID]._carSpoiler = currentInfor._modID;
				Singleton<DaoManager>.Instance._mountDao.saveOwnCars ();
				if (currentView._modModView._garageView.isLastCar ()) {
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carSpoiler = currentInfor._modID;
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carSpoiler = currentInfor._gamePrefabDic [Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID];
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carSpoilerH = currentInfor._garagePrefabDic [Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID];
					Singleton<DaoManager>.Instance._mountDao.saveLastCar ();
				}
				currentView._modModView._garageView._modIdTemp._carSpoiler = currentInfor._modID;
				currentView._spoilerId = currentInfor._modID;
				break;

			case ModConstant.ModType.AIRMODEL:  //改装部件(飞行部件)

				currentView._modModView._garageView._currentCar._carModInfo._carAirModel = currentInfor._gamePrefabDic [currentView._modModView._garageView._currentCar._carID];
				currentView._modModView._garageView._currentCar._carModInfo._carAirModelH = currentInfor._garagePrefabDic [currentView._modModView._garageView._currentCar._carID];
				currentView._modModView._garageView._currentCar._modIds._carAirModel = currentInfor._modID;
				currentView._modModView._garageView.changeMainSceneCarMod (ModConstant.ModType.AIRMODEL, currentInfor._garagePrefabDic [currentView._modModView._garageView._currentCar._carID]);
				Singleton<EntityManager>.Instance._mountEntity._carOwnDic [currentView._modModView._garageView._currentCar._carID]._carAirModel = currentInfor._modID;
				Singleton<DaoManager>.Instance._mountDao.saveOwnCars ();
				if (currentView._modModView._garageView.isLastCar ()) {
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._modIds._carAirModel = currentInfor._modID;
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carAirModel = currentInfor._gamePrefabDic [Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID];
					Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carModInfo._carAirModelH = currentInfor._garagePrefabDic [Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID];
					Singleton<DaoManager>.Instance._mountDao.saveLastCar ();
				}
				currentView._modModView._garageView._modIdTemp._carAirModel = currentInfor._modID;
				currentView._airModeId = currentInfor._modID;
				break;

			}
			
			// After the switch, performance is recomputed from the current car's mods before
			// setInfo shows the car in the info panel.
			Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod (currentView._modModView._garageView._currentCar);
			currentView._modModView._garageView._carInfoModel.setInfo (currentView._modModView._garageView._currentCar);
			// Sends a ViewEvent addressed to the resource bar view, with code 10102, through the
			// event center.
			ViewEvent ve = new ViewEvent (ViewConstant.ViewId.RESOURCE_BAR, 10102);
			Singleton<EventCenter>.Instance.send (ve);
			// The row takes its equipped look, then the mod view's updatePRAdd and updateAddValue
			// refresh.
			setUseState ();
			currentView._modModView.updatePRAdd ();
			currentView._modModView.updateAddValue ();
		}

		/// <summary>
		/// 模具按钮
		/// </summary>
		public void modBtnOnClick()
		{

			// Tapping the row only previews the part. The garage model changes, but nothing is
			// written to the current car, the owned-car records or storage.
			currentView.setSelsect ();
			currentView._modModView.setResetSelect (false);
			// The use button starts visible for any owned part; the switch below hides it again if
			// the part is already equipped.
			if (Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod (currentInfor._modType, currentInfor._modID)) {
				_useBtn.gameObject.SetActive (true);
			} else {
				_useBtn.gameObject.SetActive (false);
			}
			// The model is swapped even for a part that is not owned, using the garage prefab
			// keyed by the current car's ID.
			currentView._modModView._garageView.changeMainSceneCarMod(currentInfor._modType,currentInfor._garagePrefabDic[currentView._modModView._garageView._currentCar._carID]);
			switch (currentInfor._modType) {

			case ModConstant.ModType.AIRMODEL:  //改装部件(飞行部件)

				// The row becomes the pending choice in _modIdTemp, which setState later reads to
				// decide the select marker.
				currentView._modModView._garageView._modIdTemp._carAirModel = currentInfor._modID;
				currentView._airModeId = currentInfor._modID;
				if(currentView._modModView._garageView._currentCar._modIds._carAirModel == currentInfor._modID){
					_useBtn.gameObject.SetActive (false);
				}
				break;
			case ModConstant.ModType.AIRPOART:  //改装部件（机顶部件）
				currentView._modModView._garageView._modIdTemp._carAirport = currentInfor._modID;
				currentView._airportId = currentInfor._modID;
				if(currentView._modModView._garageView._currentCar._modIds._carAirport == currentInfor._modID){
					_useBtn.gameObject.SetActive (false);
				}
				break;

			case ModConstant.ModType.EMPENNAGE:  //改装部件（尾翼）
				currentView._modModView._garageView._modIdTemp._carEmpennage = currentInfor._modID;
				currentView._empennageId = currentInfor._modID;
				if(currentView._modModView._garageView._currentCar._modIds._carEmpennage == currentInfor._modID){
					_useBtn.gameObject.SetActive (false);
				}
				break;

			case ModConstant.ModType.SPOILER:  //改装部件（扰流器）
				currentView._modModView._garageView._modIdTemp._carSpoiler = currentInfor._modID;
				currentView._spoilerId = currentInfor._modID;
				if(currentView._modModView._garageView._currentCar._modIds._carSpoiler == currentInfor._modID){
					_useBtn.gameObject.SetActive (false);
				}
				break;

			}
			// This shows the select marker without clearing the lock, so a row that is not owned
			// keeps its lock icon while selected.
			setSelectState ();
			currentView._modModView.updatePRAdd ();
			currentView._modModView.updateAddValue ();
		}


    }
}
