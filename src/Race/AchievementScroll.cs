/*
 * Supplies achievement data and row objects to the generic ScrollViewBase for a vertical list
 * under the view's bg/AchievementNode. setListData fills _dataList with six sorted lists keyed by
 * page 0 to 5: total, classical, item, role, mod and other. GetListByID indexes the list of the
 * base's current _page, so changing the page switches the category shown. AchievementItem replaces
 * entries of _dataList after a claim, and the base then redraws from them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;

namespace Race
{
    public class AchievementScroll : IScrollView<AchievementScroll, AchievementData, AchievementItem>
    {
        public AchievementView _achievementView;
        public Transform _father;
        public Dictionary<int, List<AchievementData>> _dataList;
        public ScrollViewBase<AchievementScroll, AchievementData, AchievementItem> _scrollViewBase;
        public AchievementScroll(AchievementView view)
        {
            // Fills _dataList before the ScrollViewBase is created, so the data is ready by the
            // time the base is built.
            setListData();
            var scrollViewData = new ScrollViewData<AchievementScroll, AchievementData, AchievementItem>();
            _father = view._viewObj.transform.Find("bg/AchievementNode");
            scrollViewData.currentView = this;
            scrollViewData.father = this._father;
            // Each row is 932 by 87 with 5 units of vertical spacing, inside a 950 by 360 scroll
            // area.
            scrollViewData.itemSize = new Vector2(932, 87);
            scrollViewData.scrollViewSize = new Vector2(950, 360);
            scrollViewData.spacing = new Vector2(0f, 5f);
            scrollViewData.distanceStartPoint = new Vector2(10, -0);
            scrollViewData.direction = ScrollDirectionType.Vertical;
            _scrollViewBase = new ScrollViewBase<AchievementScroll, AchievementData, AchievementItem>(scrollViewData);
        }
        public ScrollViewBase<AchievementScroll, AchievementData, AchievementItem> getScrollViewBase()
        {
            return _scrollViewBase;
        }
        public void setListData()
        {
            // A new dictionary is made on every call, because Add throws on a duplicate key.
            _dataList = new Dictionary<int, List<AchievementData>>();
            var dataListTotal = Singleton<BusinessManager>.Instance._achievementBiz.getTotalData();
            var dataListClasical = Singleton<BusinessManager>.Instance._achievementBiz.getClasical()._sortDataList;
            var dataListItem = Singleton<BusinessManager>.Instance._achievementBiz.getItem()._sortDataList;
            var dataListRole = Singleton<BusinessManager>.Instance._achievementBiz.getRole()._sortDataList;
            var dataListMod = Singleton<BusinessManager>.Instance._achievementBiz.getMod()._sortDataList;
            var dataListOther = Singleton<BusinessManager>.Instance._achievementBiz.getOther()._sortDataList;
            _dataList.Add(0, dataListTotal);
            _dataList.Add(1, dataListClasical);
            _dataList.Add(2, dataListItem);
            _dataList.Add(3, dataListRole);
            _dataList.Add(4, dataListMod);
            _dataList.Add(5, dataListOther);
        }
        public AchievementData GetListByID(int id)
        {
            // id is a row index within the current page's list. A page outside 0 to 5 or an index
            // past the list's end throws.
            return GetListByPage(_scrollViewBase._page)[id];
        }

        public List<AchievementData> GetListByPage(int page)
        {
            return _dataList[page];
        }

        public AchievementItem GetItem()
        {
            // Each call builds a new row object bound to this scroll and its base.
            return new AchievementItem(this, _scrollViewBase);
        }
    }
}
