using System.Collections.Generic;

namespace PosCashier
{
    /// <summary>
    /// 营业业绩统计
    /// </summary>
    public class PerformanceStatisticsDto
    {
        /// <summary>
        /// 开卡数量
        /// </summary>
        public int OpenCardNum { get; set; }

        /// <summary>
        /// 售卡金额
        /// </summary>
        public decimal SaleCardAmount { get; set; }

        /// <summary>
        /// 会员延期现金总额
        /// </summary>
        public decimal MemberDelayTotalCash { get; set; }

        /// <summary>
        /// 会员延期会费总额
        /// </summary>
        public decimal MemberDelayTotalMoney { get; set; }

        /// <summary>
        /// 消费总金额
        /// </summary>
        public decimal ConsumeTotalAmount { get; set; }

        /// <summary>
        /// 送货运费总额
        /// </summary>
        public decimal PostageTotalAmount { get; set; }

        /// <summary>
        /// 消费明细
        /// </summary>
        public List<ConsumeDetail> ConsumeDetail { get; set; }

        /// <summary>
        /// 优惠明细
        /// </summary>
        public PreferentialData PreferentialDetail { get; set; }

        /// <summary>
        /// 兑换总积分
        /// </summary>
        public decimal RedeemTotalPoint { get; set; }

        /// <summary>
        /// 会员充值总金额
        /// </summary>
        public decimal TopUpTotalAmount { get; set; }

        /// <summary>
        /// 充值明细
        /// </summary>
        public List<ConsumeDetail> TopUpDetail { get; set; }


        /// <summary>
        /// 会员提现
        /// </summary>
        public decimal WithdrawalCashTotalAmount { get; set; }

        /// <summary>
        /// 会员充值-赠送总金额
        /// </summary>
        public decimal TopUpGiveAmount { get; set; }




        /// <summary>
        /// 会员续费收款
        /// </summary>
        public decimal RechargeCountTotalAmount { get; set; }

        /// <summary>
        /// 续费收款明细
        /// </summary>
        public List<ConsumeDetail> RechargeCountDetail { get; set; }

        /// <summary>
        /// 会员续费-优惠明细
        /// </summary>
        public PreferentialData RechargeCountPreferentialDetail { get; set; }


        /// <summary>
        /// 退货总金额
        /// </summary>
        public decimal ReturnGoodsTotalAmount { get; set; }

        /// <summary>
        /// 退货明细
        /// </summary>
        public List<ConsumeDetail> ReturnGoodsDetail { get; set; }


        /// <summary>
        /// 总收入
        /// </summary>
        public decimal TotalInCome { get; set; }

        /// <summary>
        /// 总收入明细
        /// </summary>
        public List<ConsumeDetail> TotalInComeDetail { get; set; }
    }


}
