/*
 * Placement data for a track item, read from one of two binary layouts. The old SReader layout
 * gives a position relative to a way: way ID, distance, offset and height, plus count, interval
 * and a fix flag. The XDReader layout gives a world position, rotation, item index and refresh
 * cooldown. Each reader fills only its own fields, and dataToString prints only the old-layout
 * ones.
 */
using UnityEngine;
using Race;

namespace Race
{
	public class ItemData
	{
		public short _itemID;
		public short _wayID;
		public float _distance;
		public float _offset;
		public float _height;
		public int _count;
		public float _interval;
		public int _specialFix;
		
		
		public Vector3 _pos;
		public Quaternion _rot;

        public int _item_index;
        public float _freshCD;

		public ItemData()
		{
		}
		
		/// <summary>
		/// Factories return the item even when reading fails; the bool from the init call is
		/// dropped.
		/// </summary>
		public static ItemData createOld(SReader sReader)
		{
			ItemData iData = new ItemData();
			iData.initWithReaderOld(sReader);
			return iData;
		}
		
		public static ItemData create(XDReader sReader)
		{
			ItemData iData = new ItemData();
			iData.initWithReader(sReader);
			return iData;
		}
		
		/// <summary>
		/// A null reader returns false and leaves every field at its default.
		/// </summary>
		public virtual bool initWithReaderOld(SReader sReader)
		{
			bool isOk = false;
			if(sReader == null)
			{
			}else
			{
				// Read order must match the data exactly.
				this._itemID = sReader.readShort();
				this._wayID = sReader.readShort();
				this._distance = sReader.readFloat();
				this._offset = sReader.readFloat();
				this._height = sReader.readFloat();
				this._count = sReader.readInt();
				this._interval = sReader.readFloat();
				this._specialFix = sReader.readInt();
				isOk = true;
			}
			return isOk;
		}
		
		public virtual bool initWithReader(XDReader sReader)
		{
			bool isOk = false;
			if(sReader != null)
			{
				this._pos = sReader.readVec3();
				// Rotation is stored as Euler angles and converted to a Quaternion here.
				this._rot = Quaternion.Euler(sReader.readVec3());
				this._itemID = sReader.readShort();
                this._item_index = sReader.readInt();
				this._freshCD = sReader.readFloat();
                isOk = true;
			}
            return isOk;
		}
		
		public string dataToString()
		{
			return _itemID + " " + _wayID + " " + _distance + " " + _offset + " " + _height + " " + _count + " " + _interval + " " + _specialFix;
		}
	}
}
