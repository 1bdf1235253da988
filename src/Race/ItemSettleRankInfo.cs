/*
 * Holds the UI references for one row of the settlement ranking.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class ItemSettleRankInfo
    {
        public Transform _isPlayer;
        public Text _name;
        public Text _time;
        public Text _rank;
    }
}
