/*
 * Store channels the game is published on. getChannelId() returns the channel's number as a
 * string, so callers compare it with ((int)Channel.X).ToString(). Not the login channel, which is
 * PlayerConstant.Channel.
 */
namespace Race
{
    public enum Channel
    {
        TEST = 0,
        LIAN_TONG = 1,
        DIAN_XIN = 2,
        SHAN_XUN_ANDROID = 3,
    }
}
