/*
 * Extra waypoint event of type 1003 that reads the base fields and then a string parsed into a
 * list of child names.
 */
using UnityEngine;

namespace Race
{
	public class ExEventLastLap : ExEventBase
	{
		public string[] _childNames;
		
		public ExEventLastLap()
		{
			_eventType = 1003;
		}
		
		public override void load(SReader r)
		{
			base.load(r);
			_childNames=XDParseUtil.parseArray<string>(r.readString());
		}
	}
}
