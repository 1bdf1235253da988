/*
 * Empty WPBinderObj subclass with only a parameterless constructor.
 */
using UnityEngine;

namespace Race
{
	public class ItemJumpBoard : WPBinderObj
	{
		public ItemJumpBoard()
		{
		}
	}
}
