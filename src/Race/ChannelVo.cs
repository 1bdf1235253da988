/*
 * Channel configuration read as JSON from the QUERY_CHANNEL reply. Each member is a comma list:
 * isOrder lists the channels that place server orders before paying; channel1 to channel4 list
 * channels, and the matching level1 to level4 list the ProductIds those channels may claim. A
 * member missing from the JSON reads as an empty list.
 */
namespace Race
{
    public class ChannelVo
    {
        public string isOrder { get; set; } = string.Empty;

        public string channel1 { get; set; } = string.Empty;

        public string channel2 { get; set; } = string.Empty;

        public string channel3 { get; set; } = string.Empty;

        public string channel4 { get; set; } = string.Empty;

        public string level1 { get; set; } = string.Empty;

        public string level2 { get; set; } = string.Empty;

        public string level3 { get; set; } = string.Empty;

        public string level4 { get; set; } = string.Empty;
    }
}
