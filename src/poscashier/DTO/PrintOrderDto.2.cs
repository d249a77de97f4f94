/*
 * Gathers the values for printing one receipt. These include totals, discount parts, the Payments
 * list of OrderPaymentPrintOutputDto, member, company and card IDs, and point and money changes.
 * Every property has an internal setter, so only code in this assembly fills it while any caller
 * can read it. The empty constructor leaves strings and Payments null and all numbers zero.
 */
using System.Collections.Generic;

namespace PosCashier.DTO
{
    public class PrintOrderDto
    {
        public string HandCode { get; internal set; }
        public decimal TotalNum { get; internal set; }
        public decimal TotalMoney { get; internal set; }
        public decimal ActivityAmount { get; internal set; }
        public decimal CouponAmount { get; internal set; }
        public decimal ZeroAmount { get; internal set; }
        public decimal SingleAmount { get; internal set; }
        public decimal DiscountMoney { get; internal set; }
        /// <summary>
        /// Payments stays null until assigned, so readers must check before iterating it.
        /// </summary>
        public List<OrderPaymentPrintOutputDto> Payments { get; internal set; }
        public string MemID { get; internal set; }
        public string CompID { get; internal set; }
        public decimal TotalPoint { get; internal set; }
        public decimal GiveMoney { get; internal set; }
        public decimal RealMoney { get; internal set; }
        public decimal GivePoint { get; internal set; }
        public int ChangeType { get; internal set; }
        public decimal ChangePoint { get; internal set; }
        public decimal EndPoint { get; internal set; }
        public long DelayTime { get; internal set; }
        public long PassDate { get; internal set; }
        public decimal Money { get; internal set; }
        public int MoneyType { get; internal set; }
        public decimal WithdrawQuota { get; internal set; }
        public decimal DeductQuota { get; internal set; }
        public string CardID { get; internal set; }

        public PrintOrderDto()
        { }
    }
}
