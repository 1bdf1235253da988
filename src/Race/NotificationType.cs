/*
 * Notification and message ids that the player's car sends under the name NotificationType.
 * Auto drive (bool), boost (bool) and flying (bool) use the Event ids whose handlers take those
 * payloads; the others have no handler or sender in the game and take fresh ids.
 */
namespace Race
{
    public static class NotificationType
    {
        public const int NOTI_ISAUTODRIVE = Event.AUTO_DRIVE;
        public const int EFFECT_NOS = Event.EVENT_NOS;
        public const int EFFECT_FIRE = Event.EVENT_FLY;
        public const int CONSOLE_DRIFT_FOCUS = 708;
        public const int GUIDE_EXIT_DIR = 709;
        public const int EFFECT_BROKEN_SCREEN = 710;
        /// <summary>Message: a float suspension hardness for the player's car.</summary>
        public const int MANU_SERVICE_PARAM = 711;
    }
}
