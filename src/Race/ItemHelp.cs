/*
 * Static helpers for item data. They load item tables through SReader or XDReader, map a unique
 * item id to its item id, and load the per-car-count loot probability tables that ItemBossy rolls
 * from.
 */
using System;
using System.Collections.Generic;

namespace Race
{
    public class ItemHelp
    {
        public ItemHelp()
        { }

        /// <summary> 读取道具信息表,实际道具读取 已弃用</summary>
        public static List<ItemData> readItemOld(String path)
        {
            path = "data/props/" + path;
            SReader sreader = SReader.Create( path );

            // Returns null, not an empty list, when the reader cannot be created; readItem below
            // does the same.
            List<ItemData> list = null;
            if (sreader == null)
            { }
            else
            {
                int num = sreader.RecordCount;
                list = new List<ItemData>(num);
                for (int i = 0; i < num; i++)
                {
                    ItemData data = ItemData.createOld(sreader);
                    list.Add(data);
                }
                sreader.Close();
            }
            return list;
        }

        /// <summary> 读取道具信息表 </summary>
        public static List<ItemData> readItem(String path)
        {
          path = "Item/" + path;
          XDReader sreader = XDReader.Create(path);
          List<ItemData> list = null;
          if (sreader == null)
          {
            
          }
          else
          {
            int recordCount = sreader.RecordCount;
            list = new List<ItemData>(recordCount);
            for (int idx = 0; idx < recordCount; ++idx)
              list.Add(ItemData.create(sreader));
            sreader.close();
          }
          return list;
        }

        /// <summary> 由道具唯一ID获得道具的全局ID </summary>
        public static short getItemID(int item_uid)
        {
            // The item id is the unique id modulo 1000, so 12003 gives 3; a negative id gives a
            // negative result.
            short itemdid = (short)(item_uid % 1000);
            return itemdid;
        }

        public static List<int[][]> loadItemProbability()
        {
          SReader reader = SReader.Create("Item/props-loot_data.xd");
          if (reader == null)
          {
            D.e((object) "读取道具概率表错误，表格未找到");
            return (List<int[][]>) null;
          }
          // Seven tables for car counts 2 to 8, each with 11 rows for item ids 2 to 12 and 11
          // columns, of which only the first 8, one per rank, are filled.
          List<int[][]> numArrayList = new List<int[][]>(7);
          for (int index = 0; index < 7; ++index)
          {
            int[][] numArray = new int[11][];
            for (int length = 0; length < 11; ++length)
              numArray[length] = new int[11];
            numArrayList.Add(numArray);
          }
          for (int index1 = 0; index1 < reader.RecordCount; ++index1)
          {
            // Each record is an item id, a car count and eight weights; for example, id 3 with
            // count 4 fills numArrayList[2][1][0..7]. Ids or counts outside those ranges throw.
            short index2 = reader.readShort();
            byte num = reader.readByte();
            for (int index3 = 0; index3 < 8; ++index3)
              numArrayList[(int) num - 2][(int) index2 - 2][index3] = reader.readInt();
          }
          reader.Close();
          return numArrayList;
        }
    }
}
