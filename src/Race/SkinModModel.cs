/*
 * Supplies the horizontal list of shell mods for the car shown in the garage and tracks which
 * entry is fitted and which is selected. The constructor reads the car's shell ids and builds a
 * ScrollViewBase under ViewNode/SkinNode with this model as its current view. GetItem creates
 * entries, and the list methods turn ids into ModData.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
	public class SkinModModel:IScrollView<SkinModModel, ModData, SkinModItem>
	{
		public ScrollViewBase<SkinModModel, ModData, SkinModItem> _scrollViewBase;
		public Transform _father;										//listView的父节点
		public List<short> _dataList;                                  //0：管理器内蒙皮信息
        public ModModelView _modModView;                              //蒙皮按钮界面
       
        public SkinModItem _useItem;                                    //使用的蒙皮按钮
        public SkinModItem _selectItem;                                 //选择的蒙皮按钮

        public SkinModModel(ModModelView view)
		{
            _modModView = view;
            _dataList = new List<short>();
            // Shell ids are read once, for the car current at construction; nothing in this class
            // reloads them.
            _dataList = Singleton<BusinessManager>.Instance._mountBiz.getCarDataById(view._garageView._currentCar._carID)._shellList;

            ScrollViewData<SkinModModel, ModData, SkinModItem> viewData = new ScrollViewData<SkinModModel, ModData, SkinModItem>();

			_father = view._obj.transform.Find("ViewNode/SkinNode");

			viewData.currentView = this;
			viewData.father = _father;
			viewData.itemSize = new Vector2(253,78);
			viewData.scrollViewSize = new Vector2(1136,100);
			viewData.spacing = new Vector2(10,20);
			viewData.distanceStartPoint = new Vector2(10,11);
			viewData.direction = ScrollDirectionType.Horizontal;
			_scrollViewBase = new ScrollViewBase<SkinModModel, ModData, SkinModItem> (viewData);
		}

		public ScrollViewBase<SkinModModel, ModData, SkinModItem> getScrollViewBase()
		{
			return _scrollViewBase;
		}
		public SkinModItem GetItem()
		{
			return new SkinModItem(this,_scrollViewBase);
		}

        public ModData GetListByID(int id)
		{
			// id indexes the list returned for the scroll base's current page; an id past its
			// count throws.
			return GetListByPage(_scrollViewBase._page)[id];
		}

		//根据page取得对应的data
        public List<ModData> GetListByPage(int page)
		{
            // The stored ids are turned into shell-type ModData by the mod business object.
            return Singleton<BusinessManager>.Instance._modBiz.getModDataList(_dataList,ModConstant.ModType.SHELL);
		}

        //设置使用蒙皮按钮状态
        public void setUseItem(SkinModItem item)
        {
            // Keeps at most one used entry by resetting the previous one first; passing the same
            // entry resets it and then re-applies the used state.
            if(_useItem != null)
            {
                _useItem.setUnUseState();
            }
            _useItem = item;
            _useItem.setUseState();
        }
        //设置选择蒙皮按钮状态
        public void setIndexItem(SkinModItem item)
        {
            // Same rule for the selection; setUnSelectState drops only the frame, buttons and
            // price and keeps the index marker.
            if(_selectItem != null)
            {
                _selectItem.setUnSelectState();
            }
            _selectItem = item;
            _selectItem.setSelectState();
        }
	}
}
