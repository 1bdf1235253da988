/*
 * Shows integers as text: PageItem clones its Item template once per value, placing each clone
 * under the template's parent, and each clone prints its number.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Item : MonoBehaviour
{
    public Text txt;

    public void Init(int data)
    {
        txt.text = data.ToString();
    }
}


public class PageItem : MonoBehaviour
{
    public Item prefabItem;
    List<Item> listItem = new List<Item>();

    public void Init(List<int> datas)
    {
        int count = datas.Count;
        for (int i = 0; i < count; i++)
        {
            listItem.Add(CreateItem(datas[i]));
        }
    }

    Item CreateItem(int data)
    {
        // Clones are activated, so the template can stay hidden; scale and position are reset
        // after reparenting. Init appends to listItem and never clears it.
        Item item = Instantiate(prefabItem);
        item.gameObject.SetActive(true);
        item.transform.SetParent(prefabItem.transform.parent);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.Init(data);
        return item;
    }
}
