/*
 * Event codes that the race controllers send to the race screens (RACE, RACESETTLE,
 * LICENSE_SETTEL, ITEM_SETTLE). EventConstant is a namespace, so both EventConstant.Race.X and
 * "using Race.EventConstant;" work. The values are the codes those views handle.
 */
namespace Race.EventConstant
{
    public static class Race
    {
        /// <summary>Knockout countdown, bundle int "cutdown".</summary>
        public const int CUTDOWN_KNOCKOUT = 2;
        /// <summary>Knockout rank of the removed car, bundle int "elimination_rank".</summary>
        public const int RACE_KNOCKOUT_RANKCHANGE = 3;
        /// <summary>Item and time race countdown, bundle int "cutdown_normal".</summary>
        public const int CUTDOWN_NORMAL = 4;
        /// <summary>Hides the race HUD when the result comes; sent one second before the
        /// settlement, like the textbook race's 10401.</summary>
        public const int RACE_SHOW_RESULT = 10401;
        /// <summary>Item race result, bundle int "RACECOMPETE".</summary>
        public const int RACE_COMPLETE = 10403;
        /// <summary>Finish, bundle bool "isrunningover".</summary>
        public const int RACE_RUNNING_OVER = 10407;
        /// <summary>Knockout victory, bundle bool "raceknockoutshowvictory".</summary>
        public const int RACE_KNOCKOUT_SHOWVICTORY = 10408;
        /// <summary>Opens the race settlement (RACESETTLE handles 1).</summary>
        public const int SHOW_CHASE = 1;
        public const int SHOW_ELIMINATION = 1;
        public const int LICENSE_SETTLE_WIN = 31601;
        public const int LICENSE_SETTLE_FAIL = 31602;
        public const int LICENSE_SETTLE_OVERTAKE = 31605;
        public const int ITEM_SETTLE_INFO = ViewConstant.ViewState.ITEM_SETTLE;
    }
}
