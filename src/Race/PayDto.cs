/*
 * Payment request message carrying the order id together with the product's id, price, name and
 * description and every per-channel billing code in one object; the product id is a byte here.
 */
namespace Race
{
    public class PayDto : BaseDto
    {
        public PayDto()
        { }

        /// <summary>
        /// 订单号
        /// </summary>
        public string _orderId { get; set; }

        public byte _id { get; set; }

        public float _price { get; set; }

        public string _name { get; set; }

        public string _desc { get; set; }

        public string _unicomId { get; set; }

        public string _telecomId { get; set; }

        public string _cmccMMId { get; set; }

        public string _cmccMiGuId { get; set; }

        public string _xiaomiId { get; set; }

        public string _lenovoId { get; set; }

        public string _sansungId { get; set; }
    }
}
