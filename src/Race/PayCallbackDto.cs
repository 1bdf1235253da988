/*
 * Payment result message: an integer result code, the order id and a byte product id.
 */
namespace Race
{
    public class PayCallbackDto : BaseDto
    {
        public PayCallbackDto()
        { }

        public int _payResult { get; set; }

        public string _orderId { get; set; }

        public byte _productId { get; set; }
    }
}
