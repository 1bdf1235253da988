/*
 * Notification ids under the names NotificationId (camera and cut-in) and NotificationID (boost
 * buffs). Ids that match an Event id carry the same payload as that event's handlers expect; the
 * others have no handler in the game and only need to be distinct: they take fresh ids from 701
 * on, a range no other notification uses.
 */
namespace Race
{
    public static class NotificationId
    {
        /// <summary>Boost on or off (bool), Event.EVENT_NOS.</summary>
        public const int RACE_NOS = Event.EVENT_NOS;
        /// <summary>Flying on or off (bool), Event.EVENT_FLY.</summary>
        public const int RACE_FLY = Event.EVENT_FLY;
        /// <summary>Drift state (CarAlphaSystem.AlphaShader), Event.EVENT_DRIFT.</summary>
        public const int RACE_DRIFT = Event.EVENT_DRIFT;
        /// <summary>Camera shake strength (CarAlphaSystem.AlphaHit). Not Event.COLLISION_CAR (21),
        /// whose payload is an object array.</summary>
        public const int RACE_COLLISION = 701;
        /// <summary>Toggles the first-person camera, Event.CHANGE_CAMERA.</summary>
        public const int CHANGE_CAMERA_VIEW = Event.CHANGE_CAMERA;
        /// <summary>Shows or hides the left buttons of the race screen (bool).</summary>
        public const int SHOW_GAME_LEFT_BTN = 702;
        /// <summary>View event to RACE_CUT_IN: the item close-up, unnamed short item id.</summary>
        public const int RACE_SHOW_CUT_IN = 32902;
    }

    public static class NotificationID
    {
        /// <summary>Boost buff on or off (bool).</summary>
        public const int onExitNosBuff = 703;
        /// <summary>Boost buff animation on or off (bool).</summary>
        public const int RACE_TO_STOAGE_NEW_SPEED = 704;
    }
}
