/*
 * Sets up a ScrollViewBase for the ladder award list under the given parent and supplies it with
 * rows and data. Every page and index is served from the same _ladderAwardInfo list on the ladder
 * protocol business object.
 */
namespace Race
{
    using System.Collections.Generic;
    using UnityEngine;

    public class PopLadderInfoScroll : IScrollView<PopLadderInfoScroll, LadderAwardInfo, PopLadderInfoItem>
    {
        public int _current = -1;
        public ScrollViewBase<PopLadderInfoScroll, LadderAwardInfo, PopLadderInfoItem> _scrollViewBase { get; private set; }


        public PopLadderInfoScroll(Transform parent)
        {
            ScrollViewData<PopLadderInfoScroll, LadderAwardInfo, PopLadderInfoItem> sv = new ScrollViewData<PopLadderInfoScroll, LadderAwardInfo, PopLadderInfoItem>();
            sv.currentView = this;
            sv.father = parent;
            // Items are 425 x 45 in a 430 x 325 viewport with no spacing, so about seven rows are
            // visible at once.
            sv.itemSize = new Vector2(425, 45);
            sv.scrollViewSize = new Vector2(430, 325);
            sv.spacing = new Vector2(0, 0);
            sv.distanceStartPoint = new Vector2(0, 0);
            sv.direction = ScrollDirectionType.Vertical;
            this._scrollViewBase = new ScrollViewBase<PopLadderInfoScroll, LadderAwardInfo, PopLadderInfoItem>(sv);
        }

        public void refresh()
        {
            this._current = 0;
            this._scrollViewBase.InitRefresh();
        }

        public PopLadderInfoItem GetItem()
        {
            return new PopLadderInfoItem(this, this._scrollViewBase, "UI/Prefab/MainScene/Ladder/LadderInfoItem");
        }

        public LadderAwardInfo GetListByID(int id)
        {
            // id indexes straight into that list; GetListByPage ignores its page argument.
            return this.GetListByPage(0)[id];
        }

        public List<LadderAwardInfo> GetListByPage(int page)
        {
            return Singleton<BusinessManager>.Instance._ladderProtocalBiz._ladderAwardInfo;
        }

    }

    /// <summary>
    /// Plain data for one award row; PopLadderInfoItem shows _name and parses _items.
    /// </summary>
    public class LadderAwardInfo
    {
        //奖励id
        public string _id;
        //名次
        public string _name;

        //物品Id
        public string _items;

    }
}
