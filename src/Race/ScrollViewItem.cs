using UnityEngine;

namespace Race
{
    /// <summary>
    /// One reusable cell of a ScrollViewBase list. The cell object comes from the prefab pool and
    /// sits in the list's content; the list binds it to a row by setting listId and currentInfor
    /// and calling SetInfor, again each time the cell is reused for another row.
    /// </summary>
    public abstract class ScrollViewItem<V, D, I>
        where V : IScrollView<V, D, I>
        where I : ScrollViewItem<V, D, I>
    {
        public Transform obj;
        public V currentView;
        public D currentInfor;
        /// <summary>
        /// Row index in the current page, -1 while the cell is unused.
        /// </summary>
        public int listId = -1;
        /// <summary>
        /// The list this cell belongs to (named like its type, as the items call it).
        /// </summary>
        public ScrollViewBase<V, D, I> ScrollViewBase;

        public ScrollViewItem(V view, ScrollViewBase<V, D, I> sv, string prefabPath)
        {
            currentView = view;
            ScrollViewBase = sv;
            obj = MonoSingleton<PrefabPool>.Instance.getObject(prefabPath).transform;
            if (sv != null)
            {
                obj.SetParent(sv._content, false);
            }
        }

        public D getCurrentInfor()
        {
            return currentInfor;
        }

        /// <summary>
        /// Binds the cell to row id of the current page and redraws it.
        /// </summary>
        public void setListId(int id)
        {
            listId = id;
            currentInfor = currentView.GetListByID(id);
            SetInfor();
        }

        protected virtual void SetInfor()
        {
        }
    }
}
