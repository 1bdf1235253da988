/*
 * Event ids that SuspensionX switches on. A collision is Event.EVENT_COLLISION_DETECT, which
 * CarSusp forwards; the jump board, drift exit and tornado ids have no Event counterpart and take
 * their own distinct values.
 */
namespace Race
{
    public static class EventIDDefine
    {
        public const int EVENT_COL_START = Event.EVENT_COLLISION_DETECT;
        public const int EVENT_JUMP_BOARD_START = 31;
        public const int EVENT_DRIFT_EXIT_START = 32;
        public const int EVENT_PROP_TORNADO_START = 33;
        public const int EVENT_PROP_TORNADO_END = 34;
        public const int EVENT_PROP_TORNADO_HIT_INVALID = 35;
    }
}
