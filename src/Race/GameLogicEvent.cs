/*
 * View event code under the name GameLogicEvent: the reverse-driving bubble on the race screen,
 * with the seconds left as an unnamed int (-1 hides it).
 */
namespace Race
{
    public static class GameLogicEvent
    {
        public const int RACE_NOTE_BUBBLE = 10406;
    }
}
