/*
 * Sets up the vertical ranking list for PopRankingList and supplies its rows. GetItem builds
 * TopRankItem rows, and data for any page is the entity's current _topListList. _current holds the
 * selected row index: each row reads it when it draws, and a row writes it when clicked.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
    public class PopRankingListScroll : IScrollView<PopRankingListScroll, LadderPlayer, PopRankingListItem>
    {
        /// <summary>
        /// -1 matches no listId, so no row is highlighted until refresh or a click sets it.
        /// </summary>
        public int _current=-1;

        public ScrollViewBase<PopRankingListScroll, LadderPlayer, PopRankingListItem>
        _scrollViewBase { get; private set; }

        public PopRankingListScroll(Transform parent)
        {
            ScrollViewData<PopRankingListScroll, LadderPlayer, PopRankingListItem> _scrollViewData = new ScrollViewData<PopRankingListScroll, LadderPlayer, PopRankingListItem>();
            _scrollViewData.currentView = this;
            _scrollViewData.father = parent;
            // 475×45 rows in a 563×353 viewport, so about 7.8 rows (353/45) are visible at once.
            _scrollViewData.itemSize = new Vector2(475, 45);
            _scrollViewData.scrollViewSize = new Vector2(563, 353);
            _scrollViewData.spacing = new Vector2(0,0);
            _scrollViewData.distanceStartPoint = new Vector2(0, 0);
            _scrollViewData.direction = ScrollDirectionType.Vertical;
            _scrollViewBase = new ScrollViewBase<PopRankingListScroll, LadderPlayer, PopRankingListItem>(_scrollViewData);
        }
        public void refresh()
        {
            // Resets the selection to the first row before InitRefresh rebuilds the rows.
            _current = 0;
            _scrollViewBase.InitRefresh();
        }

        public PopRankingListItem GetItem()
        {
            return new PopRankingListItem(this, _scrollViewBase, "UI/Prefab/MainScene/Ladder/TopRankItem");
        }

        public LadderPlayer GetListByID(int id)
        {
            // Indexes the whole top list; an id past its end throws.
            return GetListByPage(0)[id];
        }
        public List<LadderPlayer> GetListByPage(int page)
        {
            return Singleton<EntityManager>.Instance._ladderEntity._topListList;
        }
    }
}
