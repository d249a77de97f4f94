/*
 * Holds one payment line for a printed receipt: payment name and amount.
 */
namespace PosCashier.DTO
{
    public class OrderPaymentPrintOutputDto
    {
        public OrderPaymentPrintOutputDto()
        {
        }

        public string PaymentName { get; set; }
        public decimal PayAmount { get; set; }
    }
}
