/*
 * Extra waypoint event of type 1004 that reads the base fields and then a string parsed into a
 * list of child names.
 */
using UnityEngine;

namespace Race
{
	public class ExEventTextBook : ExEventBase
	{
		public string[] _childNames;
		
		public ExEventTextBook()
		{
			_eventType = 1004;
		}
		
		public override void load(SReader r)
		{
			base.load(r);
			_childNames=XDParseUtil.parseArray<string>(r.readString());
		}
	}
}
