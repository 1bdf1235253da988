/*
 * Message id under the name Notifications: whether the engine draws shadows (bool), posted by the
 * main scene on the lowest quality level. Nothing reads it, so it is a fresh id.
 */
namespace Race
{
    public static class Notifications
    {
        public const int ENGINE_SHOW_SHADOW = 707;
    }
}
