/*
 * Extends the product description with store identifiers and a flag marking one-time purchases.
 */
namespace Race
{
    public class iOSPayInfoData : PayInfoData
    {
        public string _iapId { get; set; }

        public string _iappayId { get; set; }

        public bool _isOnce { get; set; }
        public iOSPayInfoData()
        { }


    }
}
