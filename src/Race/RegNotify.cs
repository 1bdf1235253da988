/*
 * Notification ids under the name RegNotify: the race state (Event.RACE_STATE, payload a
 * RaceControllerBase.GAMESTATE) and the resume sent when a scene is entered, which Launcher
 * handles (a fresh id).
 */
namespace Race
{
    public static class RegNotify
    {
        public const int GameState = Event.RACE_STATE;
        public const int Resume = 706;
    }
}
