/*
 * Declares the kinds of car in a race, and DtType codes, with UNKNOWN as zero.
 */
using SimpleJSON;

namespace Race
{
	public enum CarType
	{
		Player,
		NetPlayer,
		NPC,
		Ghost,
		NetOpp,
	}

	public enum DtType
	{
		UNKNOWN = 0,
		QUIT_APP = 1,
		PAY = 2,
		PAY_CALLBACK = 3,
		MORE_GAME = 4,
		LOGIN = 5,
		QUIT_APP_CALLBACK = 6,
	}
}
