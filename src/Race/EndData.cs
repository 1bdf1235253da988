/*
 * Holds race-result data: a type byte set by subclasses, the player's statistics and a list of car
 * infos. PVEEndData adds the single-player outcome, and EndPlayerData is a per-player finish
 * record.
 */
using System.Collections.Generic;

namespace Race
{

    public class EndData
    {
        public const string PVE_DATA_KEY = "pve_data_end";
        public const string PVP_DATA_KEY = "PVPEndData";

        /// <summary>
        /// Stays 0 unless a subclass constructor sets it; PVEEndData uses 1.
        /// </summary>
        protected byte raceType;
		public RaceStatistics PlayerStatistics;
        
        public List<CarInfo> carInfoList = new List<CarInfo>();

        public byte getRaceType()
        {
            return raceType;
        }

        /// <summary>
        /// Returns a new, empty list on every call.
        /// </summary>
        public static List<CarInfo> CreateCarInfoList()
        {
            return new List<CarInfo>();
        }
    }

    //PVE模式终止数据
    public class PVEEndData : EndData
    {
        public PVEEndData()
        {
            raceType = 1;
            // Three star slots, all starting at 0.
            stars = new int[3];
        }

        public long uid
        {
            get;
            set;
        }

        public short rank
        {
            get;
            set;
        }

        public short carId
        {
            get;
            set;
        }

        public float finalTime
        {
            get;
            set;
        }

        public int[] stars
        {
            get;
            set;
        }

        public bool isPass
        {
            get;
            set;
        }
    }

	public class EndPlayerData{
		public long uid; 
		public bool isFinish;
		public float finalTime;

	}
}
