/*
 * Ids under the name NotificationConstant: the ghost record file name message (50, posted by
 * GhostDataForDesgin), the knockout message with the removed car's instance id (19, read by the
 * small map), and the FINISH_BLACK fade event (33801, handled by RaceFinishBlackView).
 */
namespace Race
{
    public static class NotificationConstant
    {
        public static class EventCode
        {
            public const int MAKE_RECORD_FILENAME = Event.POST_GHOST_PATH;
            public const int IOBLACKCOVER_OUT = 33801;
        }

        public static class RaceNotification
        {
            public const int RACE_HIDE_MINIMAP = Event.SMALLMAP_REMOVECAR;
        }
    }
}
