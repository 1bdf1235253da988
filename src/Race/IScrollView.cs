/*
 * Declares the data source that a scroll list needs, and the scroll direction choices.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Race
{
    /// <summary>
    /// Self-referencing constraints tie the view, the row data and the cell type together, so each
    /// cell type is bound to one view type.
    /// </summary>
    public interface IScrollView<ViewInstance, DataType, ItemInstance>
         where ViewInstance : IScrollView<ViewInstance, DataType, ItemInstance>
      where ItemInstance : ScrollViewItem<ViewInstance, DataType, ItemInstance>
    {
        DataType GetListByID(int id);
        List<DataType> GetListByPage(int page);
        ItemInstance GetItem();
    }

    public enum ScrollDirectionType
    {
        Horizontal,
        Vertical
    }
}
