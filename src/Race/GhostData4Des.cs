/*
 * Static holder for ghost-race settings: a ghost flag, stage, race data, car info, car ID and
 * path, reachable without any instance.
 */
namespace Race
{
	public static class GhostData4Des
	{
		public static bool _isGhost = false;
		public static int stageId;
		public static RaceData _raceData = new RaceData();
		public static CarInfo car = new CarInfo();
		public static short _carID = 0;
		
		public static string _path = System.String.Empty;
	}
}
