/*
 * Declares callbacks for crossing, reversing and turning at a waypoint; the turn callback also
 * takes a reverse flag.
 */
using SimpleJSON;
using UnityEngine;

namespace Race
{
    public interface IWPTrackListener
    {
        void onCross(WP wp);
        void onReverse(WP wp);
        void onTurn(WP wp, bool isRev);
    }
}
