/*
 * View event codes under the names EventId (race controllers to RACE and FINISH_BLACK) and EventID
 * (buffs to RACE and RACE_CUT_IN), equal to the codes those views handle. The bare EventId is not
 * ViewConstant.EventId.
 */
namespace Race
{
    public static class EventId
    {
        /// <summary>Countdown, bundle int "cutdown_normal".</summary>
        public const int RACEVIEW_SHOW_CUTDOWN = EventConstant.Race.CUTDOWN_NORMAL;
        /// <summary>Finish, bundle bool "isrunningover".</summary>
        public const int RACEVIEW_SHOW_RANKING = EventConstant.Race.RACE_RUNNING_OVER;
        public const int RACEVIEW_POSTPROCESSING = EventConstant.Race.RACE_SHOW_RESULT;
        public const int FINISH_BLACK_FADEIN = NotificationConstant.EventCode.IOBLACKCOVER_OUT;
    }

    public static class EventID
    {
        /// <summary>To RACE: a special item buff on or off (unnamed SpecialBuffData).</summary>
        public const int RACE_NOT_ACTIVE_SKILL = 10409;
        /// <summary>To RACE_CUT_IN: the item close-up (unnamed short item id).</summary>
        public const int RACE_SHOW_CUT_IN = 32902;
    }
}
