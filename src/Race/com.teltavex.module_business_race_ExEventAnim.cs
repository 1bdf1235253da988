/*
 * Extra waypoint event of type 1002 that reads the base fields and then a string parsed into a
 * list of child names.
 */
using UnityEngine;

namespace Race
{
	public class ExEventAnim : ExEventBase
	{
		public string[] _childNames;
		
		public ExEventAnim()
		{
			_eventType = 1002;
		}
		
		public override void load(SReader r)
		{
			base.load(r);
			_childNames=XDParseUtil.parseArray<string>(r.readString());
		}
	}
}
