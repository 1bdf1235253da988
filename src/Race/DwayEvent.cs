/*
 * Declares a link-click callback that carries a name, a 2D position and a pressed-down flag.
 */
using Race;
using SimpleJSON;
using UnityEngine;

namespace Race
{
	public delegate void HrefClickEvent(string name,Vector2 pos, bool isDown);
}
