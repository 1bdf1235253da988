/*
 * Supplies the horizontal list of wheel mods for the car shown in the garage and tracks which
 * entry is fitted and which is selected. The constructor reads the car's wheel ids and builds a
 * ScrollViewBase under ViewNode/WheelNode with this model as its current view. GetItem creates
 * entries, and the list methods turn ids into ModData.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Race
{
	public class WheelModModel:IScrollView<WheelModModel, ModData, WheelModItem>
	{
		public ScrollViewBase<WheelModModel, ModData, WheelModItem> _scrollViewBase;
		public Transform _father;										//listView的父节点
		public List<short> _dataList;                                  //0：管理器内车轮信息
        public ModModelView _modModView;                              //改装界面

		public WheelModItem _useItem;                                    //使用的车轮按钮
		public WheelModItem _selectItem;                                 //选择的车轮按钮

		public WheelModModel(ModModelView view)
		{
			_modModView = view;
			_dataList = new List<short>();
			// Wheel ids are read once, for the car current at construction.
			_dataList = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById(view._garageView._currentCar._carID)._wheelList;

			ScrollViewData<WheelModModel, ModData, WheelModItem> viewData = new ScrollViewData<WheelModModel, ModData, WheelModItem>();

			_father = view._obj.transform.Find("ViewNode/WheelNode");

			viewData.currentView = this;
			viewData.father = _father;
			// Uses the same layout values as the shell list: 253×78 items, a 1136×100 view,
			// spacing 10 and 20, start offset 10 and 11.
			viewData.itemSize = new Vector2(253,78);
			viewData.scrollViewSize = new Vector2(1136,100);
			viewData.spacing = new Vector2(10,20);
			viewData.distanceStartPoint = new Vector2(10,11);
			viewData.direction = ScrollDirectionType.Horizontal;
			_scrollViewBase = new ScrollViewBase<WheelModModel, ModData, WheelModItem> (viewData);
		}

		public ScrollViewBase<WheelModModel, ModData, WheelModItem> getScrollViewBase()
		{
			return _scrollViewBase;
		}
		public WheelModItem GetItem()
		{
			return new WheelModItem(this,_scrollViewBase);
		}

		public ModData GetListByID(int id)
		{
			// id indexes the list returned for the current page; an id past its count throws.
			return GetListByPage(_scrollViewBase._page)[id];
		}

		//根据page取得对应的data
        public List<ModData> GetListByPage(int page)
		{
            // The stored ids are turned into wheel-type ModData by the mod business object.
            return Singleton<BusinessManager>.Instance._modBiz.getModDataList(_dataList,ModConstant.ModType.WHEEL);
		}

        //设置使用车轮按钮状态
        public void setUseItem(WheelModItem item)
		{
			// Keeps at most one used entry by resetting the previous one first; the same entry
			// passed twice ends in the used state.
			if(_useItem != null)
			{
				_useItem.setUnUseState();
			}
			_useItem = item;
			_useItem.setUseState();
		}
        //设置选择车轮按钮状态
        public void setIndexItem(WheelModItem item)
		{
			// Keeps at most one selected entry; the previous entry loses its frame but keeps its
			// index marker.
			if(_selectItem != null)
			{
				_selectItem.setUnSelectState();
			}
			_selectItem = item;
			_selectItem.setSelectState();
		}
	}
}
