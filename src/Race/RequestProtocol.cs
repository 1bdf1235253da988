/*
 * Declares marquee message kinds starting at 1, and HTTP methods, where zero means unknown.
 */
using SimpleJSON;

namespace Race
{
	public enum MarqueeType
	{
		RISE = 1,
		LOGIN = 2,
		BUY = 3
	}

	public enum HttpRequestType
	{
		UNKONW = 0,
		GET,
		POST
	}
}
