using System;
using System.Collections.Generic;

namespace poscashier.DTO
{
    /// <summary>
    /// Print view of one order log. Each amount is a separate decimal, and nothing here ties
    /// TotalMoney to the discount, activity, coupon, zero, direct-reduction or postage amounts, so
    /// any sum must be computed by the user of this type. Payments is null until assigned.
    /// </summary>
    public class OrderLogPrintOutputDto
    {
        /// <summary>
        /// 单号
        /// </summary>
        public string HandCode { get; set; }

        /// <summary>
        /// guid
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string BillCode { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotalMoney { get; set; }

        /// <summary>
        /// 商品折扣
        /// </summary>
        public decimal DiscountMoney { get; set; }

        /// <summary>
        /// 本单所获积分
        /// </summary>
        public decimal TotalPoint { get; set; }

        /// <summary>
        /// 活动减少金额
        /// </summary>
        public decimal ActivityAmount { get; set; }

        /// <summary>
        /// 优惠券减少金额
        /// </summary>
        public decimal CouponAmount { get; set; }

        /// <summary>
        /// 抹零金额
        /// </summary>
        public decimal ZeroAmount { get; set; }

        /// <summary>
        /// 直减金额
        /// </summary>
        public decimal SingleAmount { get; set; }
        /// <summary>
        /// 邮费
        /// </summary>
        public decimal Postage { get; set; }

        /// <summary>
        /// 支付信息
        /// </summary>
        public List<OrderPaymentPrintOutputDto> Payments { get; set; }

        /// <summary>
        /// 总数量
        /// </summary>
        public decimal TotalNum { get; set; }
        /// <summary>
        /// Undocumented int; nothing in this type limits its range.
        /// </summary>
        public int Type { get; set; }
    }
}
