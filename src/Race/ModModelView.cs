/*
 * Builds and runs the modification panel inside the garage screen. The constructor takes a prefab
 * from the pool and attaches it under the garage view. It finds the buttons and nodes by path and
 * wires the click handlers. Each tab handler shows one of three content nodes (skin, wheel or
 * part) and creates the matching model on first use. It then swaps the tab sprites and refreshes
 * the "changed" arrows, with `_btnType` recording the open tab. Arrows and stat previews compare
 * the garage's pending ids (`_modIdTemp`) with the car's installed ids (`_currentCar._modIds`).
 * Reset removes the installed part of the open type, saves the owned cars and refreshes
 * performance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/**
 * 改装界面-改装模块 
 * */
namespace Race{
	/// <summary>
	/// A plain class rather than a MonoBehaviour, so Unity calls no lifecycle methods on it; the
	/// GarageView passes itself in, and the panel reads and writes that view's car and pending-id
	/// state.
	/// </summary>
	public class ModModelView {
		/// <summary>
		/// Root of the pooled prefab instance; `destory` destroys its GameObject and sets this to
		/// null.
		/// </summary>
		public RectTransform _obj;
		
		public Button _skinBtn;  //皮肤按钮
		public Button _wheelBtn; //轮胎按钮
		
		public Button _empennageBtn; //尾翼按钮
		public Button _airportBtn;  //气口按钮
		public Button _spoilerBtn; //扰流板按钮
		public Button _shovelBtn; //铲板按钮
		
		/// <summary>
		/// Starts as SHELL in the constructor; each tab handler returns early when it already
		/// equals its type, and `UpdateView` and `resetBtnOnClick` branch on it.
		/// </summary>
		public ModConstant.ModType _btnType;//当前显示的改装类型
		public GarageView _garageView;
		
		/// <summary>
		/// Only the skin model is created in the constructor; the wheel and part models are created
		/// on the first click of their tabs.
		/// </summary>
		public SkinModModel _skinModModel;
		public WheelModModel _wheelModModel;
		/// <summary>
		/// A single part model serves all four part tabs, each of which turns it to its own page, 0
		/// to 3.
		/// </summary>
		public ModModModel _modModModel;
		
		public Button _resetBtn;
		public Button _lotteryBtn;

		public GameObject _skinNode;
		public GameObject _wheelNode;
		public GameObject _modNode;
		
		/// <summary>
		/// These arrows are turned on by `setIndex` when a part's pending id differs from its
		/// installed id.
		/// </summary>
		public GameObject _skinIndex;//皮肤增加箭头
		public GameObject _wheelIndex;//轮胎增加箭头
		public GameObject _airPortIndex;//气口增加箭头
		public GameObject _airModelIndex;//铲板增加箭头
		public GameObject _empennageIndex;//尾翼增加箭头
		public GameObject _spoilerIndex;//扰流板增加箭头
		/// <summary>
		/// Highlight child of the reset button, toggled only through `setResetSelect`.
		/// </summary>
		public GameObject _resetBtnSelect;

		public ModModelView(GarageView view){
			_garageView = view;
			_obj=(MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Garage/ModNode") as GameObject).GetComponent<RectTransform>();
			// Assigning `Transform.parent` keeps the world position, so the local position,
			// rotation and scale are reset next to place the panel at the parent's origin at unit
			// size.
			_obj.parent=view._viewObj.Find("ModNode");
			_obj.localPosition=new Vector3(0,0,0);
			_obj.localRotation=Quaternion.identity;
			_obj.localScale=new Vector3(1,1,1);

			// These paths must match the prefab hierarchy: `Transform.Find` returns null for a
			// missing child, and reading `.gameObject` from null throws.
			_skinNode=_obj.Find("ViewNode/SkinNode").gameObject;
			_wheelNode=_obj.Find("ViewNode/WheelNode").gameObject;
			_modNode=_obj.Find("ViewNode/ModNode").gameObject;

			_skinIndex=_obj.Find("SkinBtn/Index").gameObject;
			_wheelIndex=_obj.Find("WheelBtn/Index").gameObject;
			_empennageIndex=_obj.Find("EmpennageBtn/Index").gameObject;
			_airPortIndex=_obj.Find("AirportBtn/Index").gameObject;
			_spoilerIndex=_obj.Find("SpoilerBtn/Index").gameObject;
			// The shovel button's arrow is kept in `_airModelIndex`, because the shovel tab uses
			// the AIRMODEL type.
			_airModelIndex=_obj.Find("ShovelBtn/Index").gameObject;

			_resetBtnSelect=_obj.Find("ViewNode/ModNode/resetBtn/select").gameObject;

			_skinBtn=_obj.Find("SkinBtn").GetComponent<Button>();
			_wheelBtn=_obj.Find("WheelBtn").GetComponent<Button>();

			_empennageBtn=_obj.Find("EmpennageBtn").GetComponent<Button>();
			_airportBtn=_obj.Find("AirportBtn").GetComponent<Button>();
			_spoilerBtn=_obj.Find("SpoilerBtn").GetComponent<Button>();
			_shovelBtn=_obj.Find("ShovelBtn").GetComponent<Button>();


			_resetBtn=_obj.Find("ViewNode/ModNode/resetBtn").GetComponent<Button>();
			_lotteryBtn=_obj.Find("ViewNode/ModNode/LotteryBtn").GetComponent<Button>();

			_skinBtn.onClick.AddListener(skinBtnOnClick);
			_wheelBtn.onClick.AddListener(wheelBtnOnClick);
			_airportBtn.onClick.AddListener(airportBtnOnClick);
			_empennageBtn.onClick.AddListener(empennageBtnOnClick);
			_shovelBtn.onClick.AddListener(shovelBtnOnClick);
			_spoilerBtn.onClick.AddListener(spoilerBtnOnClick);
			_resetBtn.onClick.AddListener(resetBtnOnClick);
			_lotteryBtn.onClick.AddListener(lotterybtnOnClick);

			// The skin tab opens first, so only its model is built here and only its tab gets the
			// open sprite; no tab needs closing yet.
			_skinModModel=new SkinModModel(this);
			_btnType = ModConstant.ModType.SHELL;
			openBtnImage(_btnType);

			// When every mod is already owned, the lottery button starts grayed.
			if(Singleton<BusinessManager>.Instance._modBiz.isOwnAllMod()){
				lotteryBtnGray();
			}
		}
		/**
		 * 刷新更换改装按钮UI
		 */
		public void UpdateView(ModData data){
			// The gray check runs on every update, before the type filter, so a newly owned mod
			// can gray the button even while another tab is open.
			if(Singleton<BusinessManager>.Instance._modBiz.isOwnAllMod()){
				lotteryBtnGray();
			}
			// Example: with the SPOILER tab open, data of WHEEL type stops here and no list item
			// changes.
			if(_btnType != data._modType)
			{
				return ;
			}
			// Walks the list items in use and calls `setUnUseState` on the one whose current info
			// matches both the id and the type of the changed data.
			for(int i=0;i<_modModModel._scrollViewBase.itemListUsed.Count;i++)
			{
				ModConstant.ModType type=_modModModel._scrollViewBase.itemListUsed[i].getCurrentInfor()._modType;
				short modId=_modModModel._scrollViewBase.itemListUsed[i].getCurrentInfor()._modID;
				
				if(modId == data._modID && type==data._modType)
				{
					_modModModel._scrollViewBase.itemListUsed[i].setUnUseState();
				}
			}
		}
		/**
		 * 轿车改装按钮置灰
		 */
		public void lotteryBtnGray()
		{
			// Swaps the image to the gray material from the pool and disables the Button
			// component. The button stays visible but stops reacting to clicks.
			Image image=_lotteryBtn.gameObject.transform.GetComponent<Image>();
			image.material=MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
			_lotteryBtn.enabled =false;
		}
		/**
		 * 皮肤点击
		 */
		public void skinBtnOnClick()
		{
			// The early return keeps a second click on the open tab from reloading anything.
			if(_btnType == ModConstant.ModType.SHELL)
			{
				return;
			}
			if(_skinModModel == null)
			{
				_skinModModel =new SkinModModel(this);
			}
			_skinNode.SetActive(true);
			_modNode.SetActive(false);
			_wheelNode.SetActive(false);
			// `closeBtnImage` must run with the old `_btnType` before it is overwritten; otherwise
			// the previous tab would keep its open sprite.
			closeBtnImage(_btnType);
			_btnType=ModConstant.ModType.SHELL;
			openBtnImage(_btnType);
			// `setIndex` recomputes all six arrows, and then the arrow of the tab just opened is
			// hidden.
			setIndex();
			_skinIndex.SetActive(false);
		}
		/**
		 * 轮胎点击
		 */
		public void wheelBtnOnClick()
		{
			if(_btnType == ModConstant.ModType.WHEEL)
			{
				return;
			}
			if(_wheelModModel == null)
			{
				_wheelModModel=new WheelModModel(this);
			}
			_skinNode.SetActive(false);
			_modNode.SetActive(false);
			_wheelNode.SetActive(true);
			closeBtnImage(_btnType);
			_btnType=ModConstant.ModType.WHEEL;
			openBtnImage(_btnType);
			setIndex();
			_wheelIndex.SetActive(false);
		}
		/**
		 * 尾翼点击
		 */
		public void empennageBtnOnClick()
		{
			if(_btnType == ModConstant.ModType.EMPENNAGE)
			{
				return;
			}
			if(_modModModel == null)
			{
				_modModModel=new ModModModel(this);
			}
			// The page is set before the part node is activated. Page 0 is empennage, 1 airport, 2
			// spoiler and 3 shovel (AIRMODEL).
			_modModModel.getScrollViewBase().setPage(0);
			_skinNode.SetActive(false);
			_modNode.SetActive(true);
			_wheelNode.SetActive(false);
			closeBtnImage(_btnType);
			_btnType=ModConstant.ModType.EMPENNAGE;
			openBtnImage(_btnType);
			setIndex();
			_empennageIndex.SetActive(false);
			// The reset highlight is lit when the pending empennage id is 0, meaning no part is
			// picked for this slot.
			if(_garageView._modIdTemp._carEmpennage == 0)
			{
				setResetSelect(true);
			}
			else
			{
				setResetSelect(false);
			}
		}
		/**
		 * 气口点击
		 */
		public void airportBtnOnClick()
		{
			if(_btnType == ModConstant.ModType.AIRPOART)
			{
				return;
			}
			if(_modModModel == null)
			{
				_modModModel=new ModModModel(this);
			}
			_modModModel.getScrollViewBase().setPage(1);
			_skinNode.SetActive(false);
			_modNode.SetActive(true);
			_wheelNode.SetActive(false);
			closeBtnImage(_btnType);
			_btnType=ModConstant.ModType.AIRPOART;
			openBtnImage(_btnType);
			setIndex();
			_airPortIndex.SetActive(false);
			if(_garageView._modIdTemp._carAirport == 0)
			{
				setResetSelect(true);
			}
			else
			{
				setResetSelect(false);
			}
		}
		/**
		 * 扰流板点击
		 */
		public void spoilerBtnOnClick()
		{
			if(_btnType == ModConstant.ModType.SPOILER)
			{
				return;
			}
			if(_modModModel == null)
			{
				_modModModel=new ModModModel(this);
			}
			_modModModel.getScrollViewBase().setPage(2);
			_skinNode.SetActive(false);
			_modNode.SetActive(true);
			_wheelNode.SetActive(false);
			closeBtnImage(_btnType);
			_btnType=ModConstant.ModType.SPOILER;
			openBtnImage(_btnType);
			setIndex();
			_spoilerIndex.SetActive(false);
			if(_garageView._modIdTemp._carSpoiler == 0)
			{
				setResetSelect(true);
			}
			else
			{
				setResetSelect(false);
			}
		}
		/**
		 * 铲板点击
		 */
		public void shovelBtnOnClick()
		{
			if(_btnType == ModConstant.ModType.AIRMODEL)
			{
				return;
			}
			if(_modModModel == null)
			{
				_modModModel=new ModModModel(this);
			}
			_modModModel.getScrollViewBase().setPage(3);
			_skinNode.SetActive(false);
			_modNode.SetActive(true);
			_wheelNode.SetActive(false);
			closeBtnImage(_btnType);
			_btnType=ModConstant.ModType.AIRMODEL;
			openBtnImage(_btnType);
			setIndex();
			_airModelIndex.SetActive(false);
			if(_garageView._modIdTemp._carAirModel == 0)
			{
				setResetSelect(true);
			}
			else
			{
				setResetSelect(false);
			}
		}
		/**
		 * 复位按钮点击
		 */
		public void resetBtnOnClick()
		{
			// Uses `_modModModel` without a null check; the reset button sits under
			// ViewNode/ModNode, which only the four part tabs show. The two preview refreshes run
			// with the ids as they are before the switch below sets them to 0.
			_modModModel.setSelsect();
			setResetSelect(true);
			_modModModel.setUnUse();
			updateAddValue();
			updatePRAdd();
			// For the open part type, this clears the installed id on the car and its
			// entity-manager entry, clears both part references in `_carModInfo`, removes the part
			// from the 3D car, and sets the model's id field and the pending id to 0. SHELL and
			// WHEEL have no case, but the save and refresh after the switch still run.
			switch(_btnType)
			{
			case ModConstant.ModType.AIRPOART:
				_garageView._currentCar._modIds._carAirport=0;
				_garageView._currentCar._carModInfo._carAirportH = null;
				_garageView._currentCar._carModInfo._carAirport = null;
				// The entity manager's owned-car dictionary is indexed by the current car's id, so
				// that car must already be in it, or the indexer throws.
				Singleton<EntityManager>.Instance._mountEntity._carOwnDic[_garageView._currentCar._carID]._carAirport=0;

				CarHelper.unistallAirport(_garageView._car);

				_modModModel._airModeId=0;
				_garageView._modIdTemp._carAirport=0;
				_airPortIndex.SetActive(false);
				break;
			case ModConstant.ModType.AIRMODEL:
				_garageView._currentCar._modIds._carAirModel=0;
				_garageView._currentCar._carModInfo._carAirModel = null;
				_garageView._currentCar._carModInfo._carAirModelH = null;
				Singleton<EntityManager>.Instance._mountEntity._carOwnDic[_garageView._currentCar._carID]._carAirModel=0;

				CarHelper.unistallAirModel(_garageView._car);

				_modModModel._airModeId=0;
				_garageView._modIdTemp._carAirModel=0;
				_airModelIndex.SetActive(false);
				break;
			case ModConstant.ModType.EMPENNAGE:
				_garageView._currentCar._modIds._carEmpennage=0;
				_garageView._currentCar._carModInfo._carEmpennage = null;
				_garageView._currentCar._carModInfo._carEmpennageH = null;
				Singleton<EntityManager>.Instance._mountEntity._carOwnDic[_garageView._currentCar._carID]._carEmpennage=0;

				CarHelper.unistallEmpennage(_garageView._car);

				_modModModel._empennageId=0;
				_garageView._modIdTemp._carEmpennage=0;
				_empennageIndex.SetActive(false);
				break;
			case ModConstant.ModType.SPOILER:
				_garageView._currentCar._carModInfo._carSpoiler = null;
				_garageView._currentCar._carModInfo._carSpoilerH = null;

				_garageView._currentCar._modIds._carSpoiler=0;
				Singleton<EntityManager>.Instance._mountEntity._carOwnDic[_garageView._currentCar._carID]._carSpoiler=0;

				CarHelper.unistallSpoiler(_garageView._car);

				_modModModel._spoilerId=0;
				_garageView._modIdTemp._carSpoiler=0;
				_spoilerIndex.SetActive(false);
				break;
			}
			// Persists the owned cars, recomputes performance from the remaining mods and redraws
			// the car info panel.
			Singleton<DaoManager>.Instance._mountDao.saveOwnCars();
			Singleton<BusinessManager>.Instance._mountBiz.getCarPerformanceByMod(_garageView._currentCar);
			_garageView._carInfoModel.setInfo(_garageView._currentCar);
			// A resource-bar event with code 10102 is sent only when the changed car is the
			// last-used car.
			if(_garageView._currentCar._carID == Singleton<EntityManager>.Instance._mountEntity._lastUseCar._carID)
			{
				ViewEvent viewEvent=new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR,10102);
				Singleton<EventCenter>.Instance.send(viewEvent);
			}
		}
		/**
		 * 抽奖按钮点击
		 */
		public void lotterybtnOnClick()
		{
			// Stops the garage car's rotation, opens the lottery view and records lottery as the
			// garage's return type before sending event code 31717 to the resource bar.
			_garageView.setRotation(false);
			Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.LOTTERY);
			_garageView._returnType=GarageView.ReturnType.lottery;
			Singleton<EventCenter>.Instance.send(new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR,31717));
		}
		/**
		 * 设置按钮打开状态
		 */
		public void openBtnImage(ModConstant.ModType type)
		{
			// Every case loads the same sprite name from the garage atlas onto its own tab.
			// `SetNativeSize` resizes the rect to that sprite, so the open and closed sprites may
			// have different sizes. Types without a case change nothing.
			switch(type)
			{
			case ModConstant.ModType.SHELL:
				_skinBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi.png");
				_skinBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.WHEEL:
				_wheelBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi.png");
				_wheelBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.EMPENNAGE:
				_empennageBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi.png");
				_empennageBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.AIRPOART:
				_airportBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi.png");
				_airportBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.AIRMODEL:
				_shovelBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi.png");
				_shovelBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.SPOILER:
				_spoilerBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi.png");
				_spoilerBtn.image.SetNativeSize();
				break;
			}
		}
		/**
		 * 设置按钮关闭状态
		 */
		public void closeBtnImage(ModConstant.ModType type)
		{
			// The counterpart of `openBtnImage`, loading the "...2.png" sprite. Tab handlers call
			// it with the old `_btnType` just before switching.
			switch(type)
			{
			case ModConstant.ModType.SHELL:
				_skinBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi2.png");
				_skinBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.WHEEL:
				_wheelBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi2.png");
				_wheelBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.EMPENNAGE:
				_empennageBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi2.png");
				_empennageBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.AIRPOART:
				_airportBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi2.png");
				_airportBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.AIRMODEL:
				_shovelBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi2.png");
				_shovelBtn.image.SetNativeSize();
				break;
			case ModConstant.ModType.SPOILER:
				_spoilerBtn.image.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas","gaiZhuang-biaoTiChenDi2.png");
				_spoilerBtn.image.SetNativeSize();
				break;
			}
		}
		/**
		 * 销毁界面
		 */
		public void destory()
		{
			// Unity destroys the object at the end of the frame. After `_obj` is nulled, this view
			// should no longer be used.
			GameObject.Destroy(_obj.gameObject);
			_obj=null;
		}
		/**
		 * 设置复位按钮是否高亮
		 */
		public void setResetSelect(bool isShow)
		{
			// `true` lights the reset button's highlight and `false` hides it.
			_resetBtnSelect.SetActive(isShow);
		}
		/**
		 * 设置是否显示箭头
		 */
		public void setIndex()
		{
			// Each of the six arrows is shown exactly when its pending id differs from the
			// installed one. Example: installed spoiler 3 and pending 5 turn the spoiler arrow on,
			// while equal ids turn it off.
			if(_garageView._modIdTemp._carAirModel != _garageView._currentCar._modIds._carAirModel){
				_airModelIndex.SetActive(true);
			}
			else
			{
				_airModelIndex.SetActive(false);
			}
			if(_garageView._modIdTemp._carAirport != _garageView._currentCar._modIds._carAirport){
				_airPortIndex.SetActive(true);
			}
			else
			{
				_airPortIndex.SetActive(false);
			}
			if(_garageView._modIdTemp._carEmpennage != _garageView._currentCar._modIds._carEmpennage){
				_empennageIndex.SetActive(true);
			}
			else
			{
				_empennageIndex.SetActive(false);
			}
			if(_garageView._modIdTemp._carSpoiler != _garageView._currentCar._modIds._carSpoiler){
				_spoilerIndex.SetActive(true);
			}
			else
			{
				_spoilerIndex.SetActive(false);
			}
			if(_garageView._modIdTemp._carWheel != _garageView._currentCar._modIds._carWheel){
				_wheelIndex.SetActive(true);
			}
			else
			{
				_wheelIndex.SetActive(false);
			}
			if(_garageView._modIdTemp._carShell != _garageView._currentCar._modIds._carShell){
				_skinIndex.SetActive(true);
			}
			else
			{
				_skinIndex.SetActive(false);
			}
		}
		/**
		 * 刷新PR提升值
		 */
		public void updatePRAdd()
		{
			// When all pending ids equal the installed ones, the PR delta is hidden and nothing is
			// computed.
			if(_garageView._currentCar._modIds.isEqual(_garageView._modIdTemp))
			{
				_garageView._carInfoModel.setAddPRShow(false);
				return;
			}
			_garageView._carInfoModel.setAddPRShow(true);
			// PR is computed twice: once for the current car, and once for a new CarInfo that
			// carries only the car id and the pending ids. The shown value is their difference.
			float oldValue=Singleton<BusinessManager>.Instance._mountBiz.garageViewCarInfo(_garageView._currentCar);
			CarInfo carInfo=new CarInfo();
			carInfo._carID=_garageView._currentCar._carID;
			carInfo._modIds=_garageView._modIdTemp;
			float newValue=Singleton<BusinessManager>.Instance._mountBiz.garageViewCarInfo(carInfo);
			
			// Example: old 520 and new 512 give -8, shown in red; a positive delta uses a custom
			// colour from 0–255 channel values; zero, possible when ids differ but PR does not, is
			// shown in white.
			float add=newValue-oldValue;
			if(add <0)
			{
				_garageView._carInfoModel.addPrValue(add,Color.red);
			}
			else if(add>0)
			{
				_garageView._carInfoModel.addPrValue(add,new Color(137f/255f,243f/255f,0f/255f,255f/255f));
			}else{
				_garageView._carInfoModel.addPrValue(add,Color.white);
			}
		}
		/**
		 * 刷新参数增加值
		 */
		public void updateAddValue()
		{
			// Hides the stat deltas when nothing differs. Otherwise it adds up the stats of each
			// part whose pending id differs from the installed one, using the pending part's own
			// values rather than the difference from the installed part.
			if(_garageView._currentCar._modIds.isEqual(_garageView._modIdTemp))
			{
				_garageView._carInfoModel.setAddActive(false);
				return ;
			}
			// The four totals start at zero and grow once per differing slot. Example: a new
			// airport with speed 2 and acc 1 plus a new spoiler with speed 3 gives speed 5, acc 1,
			// nos 0, pow 0.
			float speed=0;
			float acc=0;
			float nos=0;
			float pow=0;

			//轮胎
			if(_garageView._currentCar._modIds._carWheel != _garageView._modIdTemp._carWheel)
			{
				// The wheel lookup result is used directly, while the four part slots below skip
				// their part when the lookup returns null.
				ModData wheelData=Singleton<BusinessManager>.Instance._modBiz.getModDataByTypeAndId(ModConstant.ModType.WHEEL,_garageView._modIdTemp._carWheel);
				speed+=wheelData._maxSpeed;
				acc+=wheelData._maxAcc;
				nos+=wheelData._nosPerformance;
				pow+=wheelData._operationPerformance;
			}
			if(_garageView._currentCar._modIds._carAirport != _garageView._modIdTemp._carAirport)
			{
				ModData data=Singleton<BusinessManager>.Instance._modBiz.getModDataByTypeAndId(ModConstant.ModType.AIRPOART,_garageView._modIdTemp._carAirport);
				// A null lookup adds nothing for this slot.
				if(data != null)
				{
					speed+=data._maxSpeed;
					acc+=data._maxAcc;
					nos+=data._nosPerformance;
					pow+=data._operationPerformance;
				}
			}
			if(_garageView._currentCar._modIds._carAirModel != _garageView._modIdTemp._carAirModel)
			{
				ModData data=Singleton<BusinessManager>.Instance._modBiz.getModDataByTypeAndId(ModConstant.ModType.AIRMODEL,_garageView._modIdTemp._carAirModel);
				if(data != null)
				{
					speed+=data._maxSpeed;
					acc+=data._maxAcc;
					nos+=data._nosPerformance;
					pow+=data._operationPerformance;
				}
			}
			if(_garageView._currentCar._modIds._carEmpennage != _garageView._modIdTemp._carEmpennage)
			{
				ModData data=Singleton<BusinessManager>.Instance._modBiz.getModDataByTypeAndId(ModConstant.ModType.EMPENNAGE,_garageView._modIdTemp._carEmpennage);
				if(data != null)
				{
					speed+=data._maxSpeed;
					acc+=data._maxAcc;
					nos+=data._nosPerformance;
					pow+=data._operationPerformance;
				}
			}
			if(_garageView._currentCar._modIds._carSpoiler != _garageView._modIdTemp._carSpoiler)
			{
				ModData data=Singleton<BusinessManager>.Instance._modBiz.getModDataByTypeAndId(ModConstant.ModType.SPOILER,_garageView._modIdTemp._carSpoiler);
				if(data != null)
				{
					speed+=data._maxSpeed;
					acc+=data._maxAcc;
					nos+=data._nosPerformance;
					pow+=data._operationPerformance;
				}
			}
			// Shell changes are not summed, so a skin-only difference passes all four totals as 0
			// while the panel stays shown.
			_garageView._carInfoModel.setAddValue(speed,acc,nos,pow);
		}
	}
}
