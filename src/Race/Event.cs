/*
 * Holds the integer IDs for race, UI, network, debug and extended events, grouped by range. Race
 * events use 0–27, ghost path 50, garage returns 60s, UI 100s, network 300s, debug 400s, and
 * extended events 1001 and up. Members are constants, so they are read as Event.NAME and are never
 * stored per instance.
 */
using UnityEngine;
using Race;
namespace Race
{
	public class Event{

		//事件类型
		//Race Event
		public const int EVENT_RACE_EMPTY = 0;
		public const int EVENT_DRIFT = 1;
		public const int EVENT_TURN = 2;
		public const int EVENT_COLLISION_TRIGGER = 3;
		public const int EVENT_COLLISION_DETECT = 4;
		public const int EVENT_NOS = 5;
		public const int EVENT_CHECK_ROAD = 6;
		public const int EVENT_BARNOS = 7;
		public const int EVENT_SHAKE = 8;
		public const int EVENT_ATTACK = 9;
		public const int EVENT_FLY = 10;
		public const int POST_RACE_DATA = 11;
		public const int EVENT_ITEM_LOCK = 12;
		public const int COUNT_DOWN = 13;
		public const int EVENT_CAMERA_DIR = 14;
        public const int EVENT_LOADINGINFO = 15;
        public const int EVENT_LOADING_BG = 16;
		public const int IS_DRIVE = 18;
		public const int SMALLMAP_REMOVECAR = 19;
		public const int COUNT_DOWN_TIME = 20;
		public const int COLLISION_CAR = 21;
		public const int SHOW_CAR = 22;
		public const int CHANGE_CAMERA = 23;
		public const int AUTO_DRIVE = 24;
		public const int DEMAGE = 25;
		public const int SPEED_UP = 26;
		public const int DEAD = 27;
		/// <summary>
		/// These aliases hold the same values as their EVENT_ forms, so a listener sees one ID
		/// whichever name is used to send it.
		/// </summary>
		public const int DRIFT = EVENT_DRIFT;
		public const int TURN = EVENT_TURN;
		public const int CAR_COLLISION_DETECT = EVENT_COLLISION_DETECT;
		public const int NOS = EVENT_NOS;
		public const int NOSBAR = EVENT_BARNOS;
		public const int SHAKE = EVENT_SHAKE;
		public const int POST_GHOST_PATH = 50;
        public const int RETURN_SETTLE_MAIN_GARAGE = 60;
        public const int GAIN_CAR_RETURANGARAGE = 61;

        /// <summary>
        /// Shares the value 101 with the obsolete UI_RACE_POST, so a receiver cannot tell them
        /// apart by number, and one switch cannot list both as case labels.
        /// </summary>
        public const int UI_ATTACK = 101;           //比赛ui面板通知对象,一般用于显示文字之类的通知

        /// <summary>
        /// Marked obsolete: references still compile but raise a warning.
        /// </summary>
        [System.ObsoleteAttribute]public const int UI_EVENT_EMPTY = 100;
        [System.ObsoleteAttribute]public const int UI_RACE_POST = 101;
        [System.ObsoleteAttribute]public const int UI_RACE_END = 102;
        [System.ObsoleteAttribute]public const int UI_CAR_COLLISION = 104;
        [System.ObsoleteAttribute]public const int UI_UNSTOPPABLE = 106;
        [System.ObsoleteAttribute]public const int UI_SHOWHEAD = 107;		// 头像上车后晃动
        [System.ObsoleteAttribute]public const int UI_ACC = 108;
        [System.ObsoleteAttribute]public const int UI_FINISH_COUNT_DOWN = 111;
        [System.ObsoleteAttribute]public const int LOADING_FINISH = 112;

        //比赛模拟数据
        [System.ObsoleteAttribute]public const int NET_SYNDATA = 301;
        [System.ObsoleteAttribute]public const int NET_RACE_BEGIN = 302;
        [System.ObsoleteAttribute]public const int NET_RACE_END = 303;
        //网络道具通知
        [System.ObsoleteAttribute]public const int NET_ITEM_HIT = 304;
        /// <summary>
        /// The only member of the 300s group that is not marked obsolete.
        /// </summary>
        public const int NET_ITEM_HIT_PUB = 305;
        [System.ObsoleteAttribute]public const int NET_ITEM_USE = 306;
        [System.ObsoleteAttribute]public const int NET_ITEM_USE_PUB = 307;
        [System.ObsoleteAttribute]public const int NET_ITEM_GET = 308;
        [System.ObsoleteAttribute]public const int NET_ITEM_GET_PUB = 309;
        [System.ObsoleteAttribute]public const int NET_ITEM_ENABLE = 310;
        [System.ObsoleteAttribute]public const int NET_ITEM_ENABLE_PUB = 311;
        [System.ObsoleteAttribute]public const int NET_ITEM_REFRESH_PUB = 312;

        [System.ObsoleteAttribute]public const int NET_BREAK_TAP = 313;
        [System.ObsoleteAttribute]public const int NET_FINISH_COUNTDOWN = 314;

        public const int ADD_GROUND_GLASS = 501;
        //exevent
        public const short EXEVENT_VISIABLE = 1001;
		public const short EXEVENT_SCENEANIM = 1002;
        public const short EXEVENT_SHOW_LASTLAP = 1003;
        public const short EXEVENT_TEXTBOOK_END = 1004;

        public const int RACE_STATE = 601;
		//debug信息相关
		[System.ObsoleteAttribute]public const short TEST_TURN = 401;
        [System.ObsoleteAttribute]public const short TEST_DRIFT = 402;
        [System.ObsoleteAttribute]public const short TEST_LAP = 403;
        [System.ObsoleteAttribute]public const short TEST_INIT_OVER = 404;
        [System.ObsoleteAttribute]public const short TEST_INIT = 405;
        [System.ObsoleteAttribute]public const short TEST_CAMERA_CHANGE = 406;
		/// <summary>
		/// Unlike the obsolete debug IDs above, 407–411 are not marked obsolete.
		/// </summary>
		public const short TEST_CAREQUATION  = 407; 		
		public const short TEST_CAR_SUSP = 408;
		public const short TEST_NPC_SPEED = 409;	
		public const short GARAGE_CLOSE_MIRROR = 410;
		public const short CAR_SHADER_MODIFY = 411;
		
		public Event(){}
	}
}
