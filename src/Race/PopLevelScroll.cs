/*
 * Sets up the vertical scroll list for the ladder level table and acts as its data source. The
 * ScrollViewBase built from the layout values here calls back into GetItem for row objects and
 * GetListByID for each row's LadderRuleData. Every page maps to the same rule list held by the
 * ladder DAO.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
    public class PopLevelScroll : IScrollView<PopLevelScroll, LadderRuleData, PopLevelItem>
    {
        public ScrollViewBase<PopLevelScroll, LadderRuleData, PopLevelItem>
        _scrollViewBase { get; private set; }

        public PopLevelScroll(Transform father)
        {
            ScrollViewData<PopLevelScroll, LadderRuleData, PopLevelItem> _scrollViewData = new ScrollViewData<PopLevelScroll, LadderRuleData, PopLevelItem>();
            _scrollViewData.currentView = this;
            _scrollViewData.father = father;
            // Rows are 440×143 inside a 445×360 viewport, so about two and a half rows (360/143)
            // show at once.
            _scrollViewData.itemSize = new Vector2(440, 143);
            _scrollViewData.scrollViewSize = new Vector2(445, 360);
            _scrollViewData.spacing = new Vector2(0, 0);
            _scrollViewData.distanceStartPoint = new Vector2(0, 0);
            _scrollViewData.direction = ScrollDirectionType.Vertical;
            _scrollViewBase = new ScrollViewBase<PopLevelScroll, LadderRuleData, PopLevelItem>(_scrollViewData);
        }

        public PopLevelItem GetItem()
        {
            return new PopLevelItem(this, _scrollViewBase, "UI/Prefab/MainScene/Ladder/LevelType1");
        }

        /// <summary>
        /// Ids index the whole rule list, because page 0 is the full list; an id past the end
        /// throws.
        /// </summary>
        public LadderRuleData GetListByID(int id)
        {
            return GetListByPage(0)[id];
        }
        /// <summary>
        /// The page argument is not read; every page returns the same list.
        /// </summary>
        public List<LadderRuleData> GetListByPage(int page)
        {
            return Singleton<DaoManager>.Instance._ladderDao._ladderRuleMap;
        }
    }
}
