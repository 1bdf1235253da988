/*
 * Configures the vertical list behind PopRecentRecord and serves its rows. GetItem builds
 * RecentItem rows, and every page reads the entity's _recount list of LadderRecord. GetListByID
 * indexes that same list, so valid ids run from 0 to its count minus one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
    public class PopRecentRecordScroll : IScrollView<PopRecentRecordScroll, LadderRecord, PopRecentRecordItem> 
    {
        public ScrollViewBase<PopRecentRecordScroll, LadderRecord, PopRecentRecordItem>
        _scrollViewBase { get; private set; }

        public PopRecentRecordScroll(Transform parent)
        {
            ScrollViewData<PopRecentRecordScroll, LadderRecord, PopRecentRecordItem> _scrollViewData = new ScrollViewData<PopRecentRecordScroll, LadderRecord, PopRecentRecordItem>();
            _scrollViewData.currentView = this;
            _scrollViewData.father = parent;

            // 858×47 rows in an 870×360 viewport, so about 7.7 rows (360/47) show at once.
            _scrollViewData.itemSize = new Vector2(858, 47);
            _scrollViewData.scrollViewSize = new Vector2(870, 360);
            _scrollViewData.spacing = new Vector2(0, 0);
            _scrollViewData.distanceStartPoint = new Vector2(0, 0);
            _scrollViewData.direction = ScrollDirectionType.Vertical;

            _scrollViewBase = new ScrollViewBase<PopRecentRecordScroll, LadderRecord, PopRecentRecordItem>(_scrollViewData);
        }

        public PopRecentRecordItem GetItem()
        {
            return new PopRecentRecordItem(this, _scrollViewBase, "UI/Prefab/MainScene/Ladder/RecentItem");
        }

        public LadderRecord GetListByID(int id)
        {
            return GetListByPage(0)[id];
        }
        /// <summary>
        /// The page argument is not read; the whole _recount list is returned.
        /// </summary>
        public List<LadderRecord> GetListByPage(int page)
        {
            return Singleton<EntityManager>.Instance._ladderEntity._recount;
        }
    }
}
