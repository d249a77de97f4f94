/*
 * Holds three plain data shapes with settable properties and no logic: a code, name and amount
 * line; four decimal amounts; and a level, name and count record.
 */
namespace PosCashier
{
    public class ConsumeDetail
    {
        public string code { get; set; }
        public string name { get; set; }
        public decimal amount { get; set; }
    }

    public class PreferentialData
    {
        public decimal ActivityAmount { get; set; }
        public decimal CouponAmount { get; set; }
        public decimal ZeroAmount { get; set; }
        public decimal SingleAmount { get; set; }
    }

    public class OpenCardDetail
    {
        public string level { get; set; }
        public string name { get; set; }
        public int num { get; set; }
    }
}
