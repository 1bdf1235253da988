/*
 * Protocol ids of the game server. Each id's EnumDescription is the path that HttpProtocolId.getURL
 * appends to the server's base url; QUERY_CHANNEL carries a whole url of its own, because the
 * channel configuration is served apart from the game server.
 */
namespace Race
{
    public enum ProtocolId
    {
        [EnumDescription("LOGIN")]
        LOGIN = 1,
        [EnumDescription("PLAYERS_NICK_NAME")]
        PLAYERS_NICK_NAME = 2,
        [EnumDescription("PLAYERS_ARCHIVE")]
        PLAYERS_ARCHIVE = 3,
        [EnumDescription("LADDER_TOP")]
        LADDER_TOP = 4,
        [EnumDescription("RANK_SETTLE")]
        RANK_SETTLE = 5,
        [EnumDescription("MATH_OPPONENT")]
        MATH_OPPONENT = 6,
        [EnumDescription("AWARD_CHECK")]
        AWARD_CHECK = 7,
        [EnumDescription("AWARD_CONFIRM")]
        AWARD_CONFIRM = 8,
        [EnumDescription("AWARD_SEASON")]
        AWARD_SEASON = 9,
        [EnumDescription("SEASON_RESULTS")]
        SEASON_RESULTS = 10,
        [EnumDescription("MARQUEE")]
        MARQUEE = 11,
        [EnumDescription("USERLOG")]
        USERLOG = 12,
        [EnumDescription("PAY_ORDER")]
        PAY_ORDER = 13,
        [EnumDescription("http://api.example:5054/config/QUERY_CHANNEL")]
        QUERY_CHANNEL = 14,
    }
}
