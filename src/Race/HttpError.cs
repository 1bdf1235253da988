/*
 * Empty error type with only a parameterless constructor and no state.
 */
using UnityEngine;

namespace Race
{
	public class HttpError
	{
		public HttpError ()
		{
		}
	}
}
