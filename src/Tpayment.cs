/*
 * Holds one payment entry: a type label and its decimal amount.
 */
namespace CysaTro
{
    public class Tpayment
    {
        public string payment_type { get; set; }
        public decimal payment_amount { get; set; }
    }
}
