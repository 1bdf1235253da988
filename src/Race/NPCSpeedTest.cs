/*
 * Plain record pairing a speed and _pr value with a rank.
 */
namespace Race
{
	public class NPCSpeedTest
    {
        public float _speed;
		public float _pr;
		public int _rank;
	}
}
