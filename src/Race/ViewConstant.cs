/*
 * View ids and the integer event codes that views exchange through EventCenter. A view's events
 * are numbered viewId * 100 + n (MAIN 101 -> 10101..; PERSON 301 -> 30101..); a few modules reuse
 * another module's prefix (the resource bar answers 101xx, the lottery 102xx). The numbers are
 * the ones the views switch on in their onReceive; the guide data casts its ints to ViewId.
 */
namespace Race
{
    public class ViewConstant
    {
        public enum ViewId
        {
            // First-level views (1xx).
            MAIN = 101,
            GARAGE = 102,
            LOADING = 103,
            RACE = 104,
            LOGIN = 105,
            CG = 106,
            MANY_PEOPLE_RANK = 107,
            MATCH = 108,
            SETTLE = 109,

            // Pop-up views (3xx).
            LICENSE = 300,
            PERSON = 301,
            LOTTERY = 302,
            RANDOMNAME = 303,
            LEVEL = 304,
            SIGNIN = 305,
            ACHIEVEMENT = 306,
            LADDER_RULE = 307,
            LADDER_TOP = 308,
            LADDER_RECENT = 309,
            LADDER_AWARD = 310,
            LADDER_LEVEL = 311,
            LADDER_LOADING = 312,
            SUPPLY = 313,
            ABOUT = 314,
            SERVICE = 315,
            LICENSE_SETTEL = 316,
            RESOURCE_BAR = 317,
            MARQUEE = 318,
            AUDIT = 319,
            GAIN_PROP_AWARD = 320,
            PRODUCT_CAR = 321,
            STORE = 322,
            RETURN_GARAGE_POPVIEW = 323,
            ROLE_UPGRADE_BY_DRIVELI_TIP = 324,
            SEASON_REWARD_INFO = 325,
            START = 326,
            RACEPAUSE = 327,
            RACESETTLE = 328,
            RACE_CUT_IN = 329,
            MAIN_MASSAGE = 330,
            RACE_BLACK = 331,
            BLACK_LOADING = 332,
            GUIDECHOOSE = 333,
            ITEM_EXPLAIN = 334,
            ITEM_SETTLE = 335,
            FINISH_BLACK = 338,
        }

        /// <summary>
        /// The one event RACESETTLE and RACEPAUSE handle: open and fill the view.
        /// </summary>
        public const int OPEN_VIEW = 1;

        /// <summary>
        /// Resource bar layouts requested when the city is re-entered (ResourceBarView.onReceive).
        /// </summary>
        public static class ViewEvent
        {
            public const int SHOW_MAIN = 31703;
            public const int SHOW_ARENA = 31712;
        }

        /// <summary>
        /// Resource bar events sent by the garage. ENTER_GARAGE, ENTER_MOD and the lottery (31717)
        /// set the garage depth 100, 101, 102 that the back button unwinds.
        /// </summary>
        public static class ViewEventResourceBar
        {
            public const int OnChange = 10102;
            public const int EXIT = 31703;
            public const int ENTER_DEFAULT = 31704;
            public const int ENTER_MANY = 31712;
            public const int ENTER_RACE = 31713;
            public const int ENING_IN = 31714;
            public const int ENTER_GARAGE = 31715;
            public const int ENTER_MOD = 31716;
        }

        public static class ResourceBarEvent
        {
            public const int REFRESH = 10102;
        }

        public static class EventId
        {
            /// <summary>To RESOURCE_BAR, with the byte "roleId".</summary>
            public const int REFRESH_ROLE = 10101;
            public const int REFRESH_MONEY = 10102;
            /// <summary>To MAIN: a role level-up may unlock buttons.</summary>
            public const int REFRESH_ROLE_LEVEL = 10107;
            /// <summary>To PERSON: refresh the role panel.</summary>
            public const int HIDE_DRIVE_INFO = 30102;
        }

        public static class PersonViewEvent
        {
            public const int REFRESH_ROLE = 30101;
            public const int REFRESH_RESOURCE = 30102;
        }

        public static class StoreViewEvent
        {
            public const int PAY_MONTHCARD_SUCCESS = 32201;
            public const int PAY_WEEKCARD_SUCCESS = 32202;
            public const int PAY_GOLD_SUCCESS = 32203;
        }

        public static class GarageViewEvent
        {
            public const int REFRESH = 10205;
        }

        public static class ViewEventLottery
        {
            public const int CLOSE = 10207;
        }

        /// <summary>
        /// Garage events: back to the main view (10202), back to the ladder (10204), a car bought
        /// with money (10205).
        /// </summary>
        public static class ViewEventUIRoot
        {
            public const int MAIN = 10202;
            public const int MANYPEOPLE = 10204;
            public const int BUY_SUCCESS = 10205;
        }

        public static class ViewEventModUp
        {
            /// <summary>To GARAGE, with the drawn ModData as the bundle object.</summary>
            public const int ON_CHANGE_CLICK = 10201;
        }

        public static class ViewEventModViewRight
        {
            public static class UPDATE_PHYSICS
            {
                /// <summary>To GARAGE when the lottery closes: the car may turn again.</summary>
                public const int ENDDRAG = 10206;
            }
        }

        public static class ViewState
        {
            public const int ITEM_SETTLE = 33501;
        }

        public enum EventType
        {
            RESOURCE_UPDATE = 10102,
            RECENT_RANK = 10707,
            /// <summary>To MANY_PEOPLE_RANK: start matching; to SUPPLY: refresh.</summary>
            QUALIFYING_RESULT = 10710,
            SUPPLY_UPDATE = 10710,
            QUALIFYING_NOTICE = 30302,
            QUALIFYING_BUILD = 30303,
            QUALIFYING_GET_RANK = 30304,
            QUALIFYING_BUILD_FAIL = 30305,
            QUALIFYING_ACCEPT = 30306,
            GET_AWARD_FROM_RANK = 33001,
        }

        /// <summary>
        /// NotificationCenter ids; ZONE_CHANGED is the start countdown (Event.COUNT_DOWN).
        /// </summary>
        public enum NotifyType
        {
            ZONE_CHANGED = Event.COUNT_DOWN,
        }
    }
}
