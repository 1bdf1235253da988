/*
 * Extra waypoint event of type 1001 whose payload, read after the base fields, is a short array.
 */
using UnityEngine;

namespace Race
{
	public class ExEventVisiable : ExEventBase
	{
		public short[] _data;
		
		public ExEventVisiable()
		{
			_eventType = 1001;
		}

		public override void load(SReader r)
		{
			base.load(r);
			_data = r.ReadShortArray();
		}
	}
}
