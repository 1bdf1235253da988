/*
 * Runs a twelve-slot mod lottery popup and a paged scroll list of car mods. LotteryView binds its
 * prefab, fills the slots from mod data and picks how the next draw is paid: free, in-game cost or
 * scroll. A click records the prize mod at once and then, frame by frame in onUpdate, steps a
 * marker round the slots until it lands on the prize slot, then opens the award view and notifies
 * the garage. LotteryItem builds a pooled slot that can be greyed out. ModModModel gives a
 * horizontal scroll view four lists of mods for the current car, one per page.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

namespace Race
{
	/// <summary>
	/// One pooled lottery slot built around a ModData entry, keeping its marker, background and mod
	/// image so they can be greyed later.
	/// </summary>
	public class LotteryItem
	{
		public GameObject _index;
		
		public Image _bg;
		
		public Image _mod;
		
		public ModData _data;
        /// <summary>
        /// Takes a pooled LotteryItem prefab, parents it under father at posi, then fills the inner
        /// "LotteryItem" child's icon from the mod atlas, using the offset and scale that data
        /// gives for lottery display.
        /// </summary>
        public LotteryItem(ModData data,Vector3 posi, RectTransform father)
        {
           RectTransform lotteryItemRT=MonoSingleton<PrefabPool>.Instance.getObject("UI/Prefab/MainScene/Garage/LotteryItem").GetComponent<RectTransform>();
           UIHelper.setParent(lotteryItemRT,father);
		   RectTransform itemRT=lotteryItemRT.transform.Find("LotteryItem").GetComponent<RectTransform>();
           lotteryItemRT.transform.localPosition=posi;
		   _data=data;
		   _index=itemRT.transform.Find("Index").gameObject;
		   _bg=itemRT.transform.Find("BG").GetComponent<Image>();
		   _mod=itemRT.transform.Find("BG/Mod").GetComponent<Image>();
		   // The sprite name is the mod's _iconName plus ".png".
		   _mod.sprite=Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/Mod/ModAtlas",data._iconName+".png");
		   _mod.gameObject.transform.localPosition=new Vector3(data._lotteryPosition.x,data._lotteryPosition.y,0);
		   _mod.gameObject.transform.localScale=new Vector3(data._lotteryScale.x,data._lotteryScale.y,1);

        }
		/// <summary>
		/// Marks the slot as taken by giving both images the grey UI material and showing the
		/// "Index" marker.
		/// </summary>
		public void setGray()
		{
		   _bg.material=MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
		   _mod.material=MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
		   _index.SetActive(true);
		}
	}
	/// <summary>
	/// Popup that shows the lottery slots and animates a draw. _isbegin is true while the marker is
	/// rolling, and both buttons are ignored until it stops.
	/// </summary>
	public class LotteryView:PopUpBaseView
	{
		public enum lotterType
        {
            free,
            mod,
            scoll,
		}
		/// <summary>
		/// Number of slots. Slot objects "Lottery/LotteryItem0".."LotteryItem11" and mod data keys
		/// 0..11 must exist.
		/// </summary>
		private int _count = 12;
        /// <summary>
        /// Slot index of the current prize, set by lotteryfuc and compared with _index in roll.
        /// </summary>
        private int _prize = -1; 
       
		/// <summary>
		/// Slot the marker will show on the next roll step. It wraps from _count - 1 back to 0.
		/// </summary>
		private int _index=0;
		
		/// <summary>
		/// Counts frames, not seconds, since the last roll step.
		/// </summary>
		private float _timer=0;
		
		/// <summary>
		/// Roll steps taken in the current draw. It drives the speed-up, coast and slow-down
		/// phases.
		/// </summary>
		private int _times=0;

		
        /// <summary>
        /// Frames to wait between steps, so a lower value means faster movement. It is reset to
        /// _initSpeed after each draw.
        /// </summary>
        private float _speed = 5;
       
		private float _initSpeed;
        
		/// <summary>
		/// Steps spent speeding up. With 5 and 0.25, _speed reaches the 1 floor after 16 steps: 5 -
		/// 16 * 0.25 = 1.
		/// </summary>
		private int _cycle = 50;
        
		/// <summary>
		/// Extra delay added on the step just before the marker reaches the prize, so the last move
		/// is clearly slower.
		/// </summary>
		private float _endLapAcc = 2.60f;
        
		/// <summary>
		/// Lowest allowed _speed, which makes it the fastest rate: one step every two frames.
		/// </summary>
		private float _maxSpeed = 1;
        
		private float _acc = 0.25f;
        
		private float _cutDownAcc = 0.5f;
        
		/// <summary>
		/// Steps after _cycle before the roll may stop. Stopping needs _times &gt; 70 and the
		/// marker index equal to _prize.
		/// </summary>
		private float _cycleAdd = 20f;
        
		private List<RectTransform> _itemList;
        
		private List<ModData> _modList;
        
		private RectTransform _indexItem;
        
		private bool _isbegin;
        
		private Button _lotteryBtn;
		
		private Button _closeBtn;
		
		
		/// <summary>
		/// Prize order taken from the mod entity. Draw n wins entry n, where n is the value of
		/// getModByLottery().
		/// </summary>
		private List<ModData> _lotteryPool=new List<ModData> ();
		
        private ModData _lotteryData;
		
		public Image _icon;

        public Text _price;
         
		public lotterType _lotteryType;
		
		public Text _rewardDes;
        
		/// <summary>
		/// Cost of a paid draw, read from the lottery table keyed by the current draw count.
		/// </summary>
		public int _lotteryCost;
        
		/// <summary>
		/// Time summed only on roll steps, so the tick sound can be spaced out.
		/// </summary>
		public float _audioTimer=0;
        
		public float _audioTempTimer=0;
		
		
        /// <summary>
        /// initView must run before _initSpeed is stored. _itemList has to exist first because
        /// initView fills it.
        /// </summary>
        public LotteryView()
        {
			
			_itemList=new List<RectTransform>();
			
			_lotteryPool=new List<ModData> ();
		
			initView();
			
            _initSpeed = _speed;
            
        }

        /// <summary>
        /// Binds the popup prefab, wires both buttons, fills all twelve slots from the full mod
        /// table, then loads the prize order and sets the payment display.
        /// </summary>
        public void initView()
        {
			_viewID = ViewConstant.ViewId.LOTTERY;

            bindTarget("UI/Prefab/MainScene/Garage/LotteryView", Singleton<ViewManager>.Instance._UIRoot2D);

            _lotteryBtn = _viewObj.transform.Find("Lottery/LotteryBtn").GetComponent<Button>();
			
            _closeBtn = _viewObj.transform.Find("Lottery/CloseBtn").GetComponent<Button>();
			
            UIHelper.addListener(_closeBtn, closeBtnOnClick); 
			
			UIHelper.addListener(_lotteryBtn, lottery);
			
            _indexItem = _viewObj.transform.Find("Lottery/Index").GetComponent<RectTransform>();
            
			_icon = _viewObj.transform.Find("Lottery/LotteryBtn/Icon").GetComponent<Image>();
            
			_price = _viewObj.transform.Find("Lottery/LotteryBtn/Value").GetComponent<Text>();
			
			_rewardDes = _viewObj.transform.Find("Lottery/rewardBG/Des").GetComponent<Text>();

            Dictionary<short, ModData> modDataList = Singleton<BusinessManager>.Instance._modBiz.getAllModData();
           
            // Slot i shows the mod with key (short)i. A missing key in 0..11 throws.
            for (int i = 0; i < _count; i++)
            {
                string itemstr = "Lottery/LotteryItem" + i;
                RectTransform item = _viewObj.transform.Find(itemstr).GetComponent<RectTransform>();
               
				Image image = item.transform.Find("Image").GetComponent<Image>();
                
				image.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/Mod/ModAtlas", modDataList[(short)i]._icon + ".png");
               
				// Slots for mods the player already owns get the grey material.
				if (Singleton<BusinessManager>.Instance._modBiz.isOwnOneMod(modDataList[(short)i]._modType, modDataList[(short)i]._modID))
                {
                    item.GetComponent<Image>().material = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                }
                
				Text modName = item.transform.Find("Name").GetComponent<Text>();
               
			    modName.text = modDataList[(short)i]._text;
               
			   image.SetNativeSize();
               
			    _itemList.Add(item);
            }

            // _lotteryPool was just created empty by the constructor, so the pool is rebuilt
            // whenever getModByLottery() returns 0.
            if (Singleton<BusinessManager>.Instance._modBiz.getModByLottery() == 0 && _lotteryPool.Count == 0)
            {
                Singleton<BusinessManager>.Instance._modBiz.lotteryPool();

            }
            // The view reads the entity's list directly rather than a copy.
            _lotteryPool = Singleton<EntityManager>.Instance._modEntity._lotteryData;

            checkUseProp();
        }
        /// <summary>
        /// Sets the draw button for the next draw. It is disabled when every mod is owned, free
        /// when getModByLottery() is 0, paid with one scroll if the player holds any, and otherwise
        /// paid at the table cost.
        /// </summary>
        public void checkUseProp()
        {
            if (Singleton<BusinessManager>.Instance._modBiz.isOwnAllMod())
            {

                _icon.gameObject.SetActive(false);
                // Nothing is left to win, so no draw type is set here. The button is greyed and
                // disabled so no draw can start.
                _lotteryBtn.gameObject.transform.GetComponent<Image>().material = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                _lotteryBtn.enabled = false;
                _price.text = "抽奖次数已经用完";
                _price.gameObject.transform.localPosition = new Vector3(0, 47.7f, 0);
            }
            else
            {
                // The free branch and the paid branch below test the same value, so only one of
                // them applies.
                if (Singleton<BusinessManager>.Instance._modBiz.getModByLottery() == 0)
                {
                    _icon.gameObject.SetActive(false);
                    _price.text = "免费";
                    _price.gameObject.transform.localPosition = new Vector3(75, 47.7f, 0);
                    _lotteryType = lotterType.free;

                }

                if (Singleton<BusinessManager>.Instance._modBiz.getModByLottery() != 0)
                {
                    // A scroll is used before the cost whenever the player's scroll count is
                    // nonzero.
                    if (Singleton<EntityManager>.Instance._userEntity._propMap[UserConstant.PropType.EXTRACT_SCROLL]!=0)
                    {

                        _icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[UserConstant.PropType.EXTRACT_SCROLL]._icon);
                        _price.text = "1";
                        _icon.gameObject.SetActive(true);
                        _lotteryType = lotterType.scoll;

                        _price.gameObject.transform.localPosition = new Vector3(103, 47.7f, 0);
                        _icon.gameObject.transform.localPosition = new Vector3(-16, 47.7f, 0);
                    }
                    else
                    {
                        // The cost is keyed by the draw count cast to short, so the table needs an
                        // entry for each paid draw.
                        _lotteryCost = Singleton<DaoManager>.Instance._lotteryDao._lotteryDataDir[(short)Singleton<BusinessManager>.Instance._modBiz.getModByLottery()];
                        _icon.sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/Icon/Icon", Singleton<DaoManager>.Instance._propDao._propMap[UserConstant.PropType.MOD]._icon);
                        _price.text = _lotteryCost.ToString();
                        _lotteryType = lotterType.mod;
                        _icon.gameObject.SetActive(true);
                        _price.gameObject.transform.localPosition = new Vector3(103, 47.7f, 0);
                        _icon.gameObject.transform.localPosition = new Vector3(-16, 47.7f, 0);

                    }
                }
            }
        }
        /// <summary>
        /// Sets each prize slot's sprite from the garage atlas. Each pool entry's _lotteryIndex
        /// must be within 0..11.
        /// </summary>
        public void initData()
        {
            foreach (ModData data in _lotteryPool)
            {
             
                _itemList[data._lotteryIndex].GetComponent<Image>().sprite = Singleton<TextureAtlasManager>.Instance.loadAtlasSprite("UI/Texture/MainScene/Garage/garageAtlas", data._icon);

            }

        }
        /// <summary>
        /// Destroys the popup object if it is still bound.
        /// </summary>
        public void destory()
        {
            if (_viewObj)
            {
                UnityEngine.Object.Destroy(_viewObj.gameObject);
            }
        }
        /// <summary>
        /// Closing is ignored while a draw is rolling. Otherwise it closes and sends event 10206 to
        /// the garage view.
        /// </summary>
        public void closeBtnOnClick()
        {
            if (!_isbegin)
            {
               
            close();
            ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.GARAGE, 10206);

            Singleton<EventCenter>.Instance.send(viewEvent);

            }
        }
        
        /// <summary>
        /// Starts a draw by the current payment type once payment succeeds. Clicks are ignored
        /// mid-roll.
        /// </summary>
        public void lottery()
        {
            if (!_isbegin)
            {
                if (_lotteryType == lotterType.free)
                {
                    lotteryfuc();
                }
                else
                {
                    if (_lotteryType == lotterType.mod)
                    {
                        // If lotteryMod returns false, the draw does not start and common text 40
                        // is shown as a tip.
                        bool canlottery = Singleton<BusinessManager>.Instance._modBiz.lotteryMod(_lotteryCost);
                        if (canlottery)
                        {
                            // Event 10102 asks the resource bar to refresh after the cost is paid.
                            ViewEvent resourceBarViewEvent = new ViewEvent(ViewConstant.ViewId.RESOURCE_BAR, 10102);

                            Singleton<EventCenter>.Instance.send(resourceBarViewEvent);
                            lotteryfuc();
                        }
                        else
                        {
                            Singleton<CommonViewManager>.Instance.showTip(Singleton<DaoManager>.Instance._commonDao._commonDic[40]);
                        }

                    }
                    else
                    {
                        if (_lotteryType == lotterType.scoll)
                        {
                            // A failed scroll draw shows no tip.
                            bool cananglottery = Singleton<BusinessManager>.Instance._modBiz.lotteryBySroll();
                            if (cananglottery)
                            {
                                lotteryfuc();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Picks the prize from the pool by draw count, adds it to the owned mods and saves before
        /// the animation runs, so the result is fixed when the roll starts.
        /// </summary>
        public void lotteryfuc()
        {
            
			// Set first, so onUpdate starts rolling and the buttons lock at once.
			_isbegin=true;
            
			int lotteryTime = 0;
            
			lotteryTime = Singleton<BusinessManager>.Instance._modBiz.getModByLottery();
           
		    // For example, with a draw count of 3 the prize is _lotteryPool[3], and the marker
		    // aims for its _lotteryIndex.
		    _lotteryData = _lotteryPool[lotteryTime];
          
		     _prize =(int)_lotteryData._lotteryIndex;

            //更新MOD数据
            if (Singleton<EntityManager>.Instance._modEntity._ownMod[_lotteryData._modType]==null)
            {
                Singleton<EntityManager>.Instance._modEntity._ownMod[_lotteryData._modType] = new List<short>();
            }
            // Creates the owned list for this mod type if needed, then appends the mod ID and
            // saves mod data.
            Singleton<EntityManager>.Instance._modEntity._ownMod[_lotteryData._modType].Add(_lotteryData._modID);
            Singleton<DaoManager>.Instance._modDao.saveData();

            // If that was the last mod, the button is greyed and disabled now. checkUseProp
            // repeats this when the roll ends.
            if (Singleton<BusinessManager>.Instance._modBiz.isOwnAllMod())
            {
                _lotteryBtn.gameObject.transform.GetComponent<Image>().material = MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                _lotteryBtn.enabled = false;

            }

            Singleton<BusinessManager>.Instance._achievementBiz.checkAll();

        }
        /// <summary>
        /// Steps the roll once _timer passes _speed. For example, at _speed 5 a step happens every
        /// sixth frame, and at 1 every second frame.
        /// </summary>
        public override void onUpdate()
        {
            base.onUpdate();
			
            if (_isbegin)
            {
                _timer++;
                
				if (_timer > _speed)
                {
                    roll();
                    _timer = 0;
                }
            }
        }
        /// <summary>
        /// One marker step. It either stops on the prize or changes the speed by phase, moves the
        /// marker, plays a tick and advances _index.
        /// </summary>
        public void roll()
        {
			
            // _times counts steps already taken, so stopping needs more than 70 steps and the
            // marker sitting on the prize slot.
            if (_times > _cycle + _cycleAdd&&_index==_prize)
            { 
                
				// The award view gets a one-entry map from the mod type, cast to PropType, to the
				// mod ID, plus the "isMod" flag.
				UserConstant.PropType modtype =(UserConstant.PropType)_lotteryData._modType;
				
                Dictionary<UserConstant.PropType, int> tempdic = new Dictionary<UserConstant.PropType, int>();
				
                tempdic.Add(modtype, _lotteryData._modID);
				
                Bundle bundle = new Bundle();
				
                bundle.PutObject(tempdic);
				
                bundle.PutBoolean("isMod", true);
			   
			    Singleton<ViewManager>.Instance.getView(ViewConstant.ViewId.GAIN_PROP_AWARD, bundle);
                    
			       // On the stopping step the marker is placed on the prize slot itself, because
			       // _index equals _prize.
			       _indexItem.localPosition = _itemList[_index].localPosition;
                    
				   _isbegin = false;
                    
				   Image images =_itemList[_prize].GetComponent<Image>();
                    images.material= MonoSingleton<PrefabPool>.Instance.getPrefab<Material>("UI/Material/UI_Gray");
                   
				   _rewardDes.gameObject.SetActive(true);
                    
				   _rewardDes.text = _lotteryData._text;
				   
				   // Refreshes the button's payment type for the next draw, now that the draw
				   // count may have changed.
				   checkUseProp();
                    
				   // Event 10201 gives the garage view the won ModData.
				   ViewEvent viewEvent = new ViewEvent(ViewConstant.ViewId.GARAGE, 10201);

                   viewEvent._bundleData.PutObject(_lotteryData);


                   Singleton<EventCenter>.Instance.send(viewEvent);

			       // Resets the step count, position and speed so the next draw starts from slot 0
			       // at the starting pace.
			       _times = 0;
                 
                   _index = 0;
                   
                _speed = _initSpeed;
                  
                _lotteryData = null;

            }
            else
            {
               
                // Speeds up for the first 50 steps, holds at step 50, then slows by 0.5 per step.
                if (_times < _cycle)
                {
                    _speed -= _acc;
                }
                else if (_times == _cycle)
                {}
                else
                {
                    if (_times > _cycle + _cycleAdd)
                    {
                        // The next slot after _index, wrapping from 11 to 0, is the prize, so a
                        // larger 2.6 slowdown is added before landing.
                        if (_prize == 0 && _index == _count - 1 || _prize == _index + 1)
                        {
                            _speed += _endLapAcc;
                        }
                        else
                        {
                            _speed += _cutDownAcc;
                            
                        }
                    }
                    else
                    {
                        _speed += _cutDownAcc;
                       
                    }

                }
                // Keeps the speed-up from going below one step every two frames.
                if (_speed < _maxSpeed)
                {
                    _speed = _maxSpeed;
                }
                _indexItem.localPosition = _itemList[_index].localPosition;
                
				// The tick plays on the first step ever and then only when at least 0.02 s of step
				// time has built up since the last tick.
				if (_audioTimer - _audioTempTimer >= 0.02 || _audioTimer == 0)
                {
                   
				    AudioManager.Instance.play(AudioManager.SOUND_LOTTERY);
                   
				    _audioTempTimer = _audioTimer;
                }
               
                _audioTimer += Time.deltaTime;
                _times++;
				
                // Moves to the next slot, wrapping after slot 11.
                _index++;
				
                if (_index > (_count - 1))
                {
                    _index = 0;
                }

            }
        }
	}

	/// <summary>
	/// Scroll view model for the mod list. Page p shows _dataList[p]: 0 empennage, 1 airport, 2
	/// spoiler, 3 air model, each filtered to the current car.
	/// </summary>
	public class ModModModel : IScrollView<ModModModel,ModData,ModModelItem>{
        public ScrollViewBase<ModModModel, ModData, ModModelItem> _scrollViewBase;
        public Transform _father;
        public ModModelView _modModView;

        /// <summary>
        /// Keyed by page index. Each list comes from getModDataByType for the car shown in the
        /// garage.
        /// </summary>
        public Dictionary<int,List<ModData>> _dataList;

        public short _empennageId;
        public short _airportId;
        public short _airModeId;
        public short _spoilerId;

        public ModModModel(ModModelView view)
        {
            _modModView = view;

            _dataList = new Dictionary<int, List<ModData>>();
				
	        List<ModData> empenageList= Singleton<BusinessManager>.Instance._modBiz.getModDataByType(ModConstant.ModType.EMPENNAGE,view._garageView._currentCar._carID);

            List<ModData> airPortList= Singleton<BusinessManager>.Instance._modBiz.getModDataByType(ModConstant.ModType.AIRPOART,view._garageView._currentCar._carID);

            List<ModData> spoileList= Singleton<BusinessManager>.Instance._modBiz.getModDataByType(ModConstant.ModType.SPOILER,view._garageView._currentCar._carID);

            List<ModData> airModList= Singleton<BusinessManager>.Instance._modBiz.getModDataByType(ModConstant.ModType.AIRMODEL,view._garageView._currentCar._carID);

            _dataList.Add(0,empenageList);
            _dataList.Add(1,airPortList);
            _dataList.Add(2,spoileList);
            _dataList.Add(3,airModList);

            ScrollViewData<ModModModel, ModData, ModModelItem> data = new ScrollViewData<ModModModel, ModData, ModModelItem>();

            _father = _modModView._obj.transform.Find("ViewNode/ModNode/ModNode");

            ModModModel currentView = this;

            data.currentView = currentView as ModModModel;
            data.father = _father;
            // Items are 253 by 78 in a 1136-wide horizontal strip, with 5 and 20 spacing and a 10,
            // 11 start offset.
            data.itemSize = new Vector2(253, 78);
            data.scrollViewSize = new Vector2(1136, 100);
            data.spacing = new Vector2(5f, 20f);
            data.distanceStartPoint = new Vector2(10, 11);
            data.direction = ScrollDirectionType.Horizontal;

            _scrollViewBase = new ScrollViewBase<ModModModel, ModData, ModModelItem>(data);

        }
		


        public ScrollViewBase<ModModModel, ModData,ModModelItem> getScrollViewBase()
        {
            return _scrollViewBase;
        }

        public ModModelItem GetItem()
        {
            return new ModModelItem(this, _scrollViewBase);
        }

        /// <summary>
        /// id is a position within the current page's list, not a mod ID.
        /// </summary>
        public ModData GetListByID(int id)
        {
            return GetListByPage(_scrollViewBase._page)[id];
        }

        public List<ModData> GetListByPage(int page)
        {
            return _dataList[page];
        }
        /// <summary>
        /// Finds the ID stored for the current page and puts the matching visible item into its
        /// unselected state. An ID of 0 means none and does nothing.
        /// </summary>
        public void setSelsect()
        {
            int id = 0;
            switch (_scrollViewBase._page)
            {
                case 0:
                    id = _empennageId;
                    break;
                case 1:
                    id = _airportId;
                    break;
                case 2:
                    id = _spoilerId;
                    break;
                case 3:
                    id = _airModeId;
                    break;
            }
            if (id != 0)
            {
                // Only items currently in use by the scroll view are checked, so a matching mod
                // that is scrolled out is not changed.
                for (int i = 0; i < _scrollViewBase.itemListUsed.Count; i++)
                {
                    if (_scrollViewBase.itemListUsed[i].getCurrentInfor()._modID == id)
                    {
                        _scrollViewBase.itemListUsed[i].setUnSelectState();
                    }   

                }
             }
        }
        /// <summary>
        /// Same lookup as setSelsect, but uses the mod ID the current car has fitted for the page
        /// and sets the matching item's unused state.
        /// </summary>
        public void setUnUse()
        {
            int id = 0;
            switch (_scrollViewBase._page)
            {
                case 0:
                    id = _modModView._garageView._currentCar._modIds._carEmpennage;
                    break;
                case 1:
                    id = _modModView._garageView._currentCar._modIds._carAirport;
                    break;
                case 2:
                    id = _modModView._garageView._currentCar._modIds._carSpoiler;
                    break;
                case 3:
                    id = _modModView._garageView._currentCar._modIds._carAirModel;
                    break;
             }
            if (id != 0)
            {
                for (int i = 0; i < _scrollViewBase.itemListUsed.Count; i++)
                {
                    if (_scrollViewBase.itemListUsed[i].getCurrentInfor()._modID == id)
                    {
                        _scrollViewBase.itemListUsed[i].setUnUseState();
                    }

                }
            }

        }

	}
}
