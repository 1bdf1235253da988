/*
 * Holds one settlement's results, computed once by PopItemSettle and then read for display,
 * records and the star animation.
 */
using System.Collections.Generic;

namespace Race
{
    public class SettleEndInfo
    {
        public PlayRankInfo player;
        public int playerRank;
        public List<string> endTime = new List<string>();
        public List<string> name = new List<string>();
        public int beforIntergal;
        public int addIntergal;
        public int[] gold;
        public int refit;
    }
}
