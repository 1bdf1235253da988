/*
 * Extends the product description with one billing identifier string per payment channel; each
 * property holds that channel's code for the same product.
 */
namespace Race
{
    public class AndroidPayInfoData : PayInfoData
    {

        public string _unicomId { get; set; }

        public string _telecomId { get; set; }

        public string _cmccMMId { get; set; }

        public string _cmccMiGuId { get; set; }

        public string _xiaomiId { get; set; }

        public string _lenovoId { get; set; }

        public string _sansungId { get; set; }

        public AndroidPayInfoData() { }


    }
}
