/*
 * Notification and message ids under the name NotifyEnum: the test data (405) and the race data
 * (11) that the race scene reads, and a stage-over reply that nothing sends (a fresh id).
 */
namespace Race
{
    public static class NotifyEnum
    {
        public const int NETWORK_MESSAGE_CLIENT_SERVERSENDDATA = 405;
        public const int NETWORK_MESSAGE_OPENPVE_RSP = Event.POST_RACE_DATA;
        public const int NETWORK_MESSAGE_STAGE_GOVER_RSP = 705;
    }
}
