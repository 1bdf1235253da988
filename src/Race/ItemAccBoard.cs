/*
 * A type with no members of its own; everything it has comes from WPBinderObj.
 */
using Race;
using UnityEngine;

namespace Race
{
	public class ItemAccBoard : WPBinderObj
	{
		
	}
}
