/*
 * Holds item sync fields: a long UID, two item unique ids and a short item id.
 */
using GDGeek;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Race{
	public struct ItemSynData
	{
		public long _UID;
		public int _itemUniqueID;
		public int _targetItemUniqueID;
		public short _itemID;
	}
} 
