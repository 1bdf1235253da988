using UnityEngine;

namespace Race
{
    /// <summary>
    /// Layout of one reusing list: the data source, the node it is built under, the cell size and
    /// gap, the offset of the first cell from the top-left corner and the scroll direction.
    /// </summary>
    public class ScrollViewData<V, D, I>
        where V : IScrollView<V, D, I>
        where I : ScrollViewItem<V, D, I>
    {
        public V currentView;
        public Transform father;
        public Vector2 itemSize;
        public Vector2 scrollViewSize;
        public Vector2 spacing;
        public Vector2 distanceStartPoint;
        public ScrollDirectionType direction;
    }
}
