using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    /// <summary>
    /// A reusing list: a ScrollRect of scrollViewSize under the given node, whose content is as
    /// long as the rows of the current page. Only the rows inside the view own a cell; cells that
    /// scroll out are kept and reused for the rows that scroll in. Row i sits at
    /// distanceStartPoint + i × (itemSize + spacing) from the top-left corner, along direction.
    /// The rows are first laid out on the frame after construction (the owner is still being
    /// built then), or at once by setPage, InitRefresh or RefreshList.
    /// </summary>
    public class ScrollViewBase<V, D, I>
        where V : IScrollView<V, D, I>
        where I : ScrollViewItem<V, D, I>
    {
        public int _page;
        public ScrollRect _scrollRect;
        public RectTransform _content;
        /// <summary>
        /// Scroll position as Unity's vertical bar gives it: 1 at the top, 0 at the end, and 0 when
        /// everything fits.
        /// </summary>
        public Scrollbar _vertical;
        public List<I> itemListUsed = new List<I>();
        private List<I> _itemListFree = new List<I>();
        private ScrollViewData<V, D, I> _data;
        private bool _dirty = true;
        private Vector3 _lastContentPos;

        public ScrollViewBase(ScrollViewData<V, D, I> data)
        {
            _data = data;
            GameObject view = new GameObject("ScrollRect");
            RectTransform viewRect = view.AddComponent<RectTransform>();
            viewRect.SetParent(data.father, false);
            viewRect.sizeDelta = data.scrollViewSize;
            _scrollRect = view.AddComponent<ScrollRect>();

            GameObject content = new GameObject("Content");
            _content = content.AddComponent<RectTransform>();
            _content.SetParent(viewRect, false);
            _scrollRect.content = _content;

            GameObject bar = new GameObject("Scrollbar");
            bar.AddComponent<RectTransform>().SetParent(viewRect, false);
            _vertical = bar.AddComponent<Scrollbar>();

            view.AddComponent<ScrollViewWatcher>()._onUpdate = onFrame;
            scrollToStart();
        }

        public void setPage(int page)
        {
            _page = page;
            InitRefresh();
        }

        /// <summary>
        /// Back to the first row, with every visible row bound again.
        /// </summary>
        public void InitRefresh()
        {
            scrollToStart();
            RefreshList();
        }

        /// <summary>
        /// Binds the visible rows again, for a page whose data changed.
        /// </summary>
        public void RefreshList()
        {
            for (int i = itemListUsed.Count - 1; i >= 0; i--)
            {
                release(itemListUsed[i]);
            }
            refreshVisible();
        }

        private void onFrame()
        {
            if (_dirty || _content.localPosition != _lastContentPos)
            {
                refreshVisible();
            }
        }

        private bool isVertical
        {
            get { return _data.direction == ScrollDirectionType.Vertical; }
        }

        private void scrollToStart()
        {
            // The content's origin is the view's top-left corner.
            _content.localPosition = new Vector3(-_data.scrollViewSize.x / 2f, _data.scrollViewSize.y / 2f, 0f);
        }

        private void refreshVisible()
        {
            _dirty = false;
            List<D> list = _data.currentView.GetListByPage(_page);
            int count = list == null ? 0 : list.Count;
            float stride = isVertical ? _data.itemSize.y + _data.spacing.y : _data.itemSize.x + _data.spacing.x;
            float start = isVertical ? _data.distanceStartPoint.y : _data.distanceStartPoint.x;
            float viewLength = isVertical ? _data.scrollViewSize.y : _data.scrollViewSize.x;
            float contentLength = count > 0 ? start + count * stride - (isVertical ? _data.spacing.y : _data.spacing.x) : 0f;
            _content.sizeDelta = isVertical
                ? new Vector2(_data.scrollViewSize.x, contentLength)
                : new Vector2(contentLength, _data.scrollViewSize.y);

            // How far the content has been moved from its start, clamped to the scrollable range.
            float maxOffset = Mathf.Max(0f, contentLength - viewLength);
            float offset = isVertical
                ? _content.localPosition.y - _data.scrollViewSize.y / 2f
                : -_data.scrollViewSize.x / 2f - _content.localPosition.x;
            offset = Mathf.Clamp(offset, 0f, maxOffset);
            if (isVertical)
            {
                _content.localPosition = new Vector3(-_data.scrollViewSize.x / 2f, _data.scrollViewSize.y / 2f + offset, 0f);
                _vertical.value = maxOffset > 0f ? 1f - offset / maxOffset : 0f;
            }
            else
            {
                _content.localPosition = new Vector3(-_data.scrollViewSize.x / 2f - offset, _data.scrollViewSize.y / 2f, 0f);
                _scrollRect.horizontalNormalizedPosition = maxOffset > 0f ? offset / maxOffset : 0f;
            }
            _lastContentPos = _content.localPosition;

            int first = Mathf.Max(0, Mathf.FloorToInt((offset - start) / stride));
            int last = Mathf.Min(count - 1, Mathf.FloorToInt((offset + viewLength - start) / stride));

            for (int i = itemListUsed.Count - 1; i >= 0; i--)
            {
                if (itemListUsed[i].listId < first || itemListUsed[i].listId > last)
                {
                    release(itemListUsed[i]);
                }
            }
            for (int id = first; id <= last; id++)
            {
                if (findUsed(id) == null)
                {
                    bind(id);
                }
            }
        }

        private I findUsed(int id)
        {
            for (int i = 0; i < itemListUsed.Count; i++)
            {
                if (itemListUsed[i].listId == id)
                {
                    return itemListUsed[i];
                }
            }
            return null;
        }

        private void bind(int id)
        {
            I item;
            if (_itemListFree.Count > 0)
            {
                item = _itemListFree[_itemListFree.Count - 1];
                _itemListFree.RemoveAt(_itemListFree.Count - 1);
            }
            else
            {
                item = _data.currentView.GetItem();
                item.obj.SetParent(_content, false);
            }
            item.obj.gameObject.SetActive(true);
            float along = (isVertical ? _data.distanceStartPoint.y : _data.distanceStartPoint.x)
                + id * (isVertical ? _data.itemSize.y + _data.spacing.y : _data.itemSize.x + _data.spacing.x);
            item.obj.localPosition = isVertical
                ? new Vector3(_data.distanceStartPoint.x + _data.itemSize.x / 2f, -(along + _data.itemSize.y / 2f), 0f)
                : new Vector3(along + _data.itemSize.x / 2f, -(_data.distanceStartPoint.y + _data.itemSize.y / 2f), 0f);
            itemListUsed.Add(item);
            item.setListId(id);
        }

        private void release(I item)
        {
            itemListUsed.Remove(item);
            item.listId = -1;
            item.obj.gameObject.SetActive(false);
            _itemListFree.Add(item);
        }
    }

    /// <summary>
    /// Lets a ScrollViewBase, which is no component, follow the frames: it calls back each Update.
    /// </summary>
    public class ScrollViewWatcher : MonoBehaviour
    {
        public System.Action _onUpdate;

        private void Update()
        {
            if (_onUpdate != null)
            {
                _onUpdate();
            }
        }
    }
}
