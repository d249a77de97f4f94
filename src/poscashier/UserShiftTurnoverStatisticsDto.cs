using System.Collections.Generic;


namespace poscashier
{
    /// <summary>
    /// 班次交接班统计
    /// </summary>
    public class UserShiftTurnoverStatisticsDto  : PerformanceStatisticsDto
    {
        /// <summary>
        /// 门店名
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string MasterName { get; set; }

        /// <summary>
        /// 统计日
        /// </summary>
        public long StatisticalTime { get; set; }

        /// <summary>
        /// 交班时间
        /// </summary>
        public long TurnOverTime { get; set; }

        /// <summary>
        /// 开卡类型明细
        /// </summary>
        public List<OpenCardDetail> OpenCardDetail { get; set; }

        /// <summary>
        ///消费次数
        /// </summary>
        public int ConsumeCount { get; set; }

        /// <summary>
        /// 会员消费笔数
        /// </summary>
        public int MemberConsumeNum { get; set; }

        /// <summary>
        /// 散客消费笔数
        /// </summary>
        public int SankeConsumeNum { get; set; }

        /// <summary>
        ///充值次数
        /// </summary>
        public int MemberTopUpCount { get; set; }

        /// <summary>
        ///充次次数
        /// </summary>
        public int MemberRechargeCount { get; set; }

        /// <summary>
        ///备注
        /// </summary>
        public string Remark { get; set; }
    }

    /// <summary>
    /// 业绩统计
    /// </summary>
    public class PerformanceStatisticsDto
    {
        /// <summary>
        /// 开会员卡数量
        /// </summary> 
        public int OpenCardNum { get; set; }

        /// <summary>
        /// 卖卡总金额
        /// </summary>
        public decimal SaleCardAmount { get; set; }

        /// <summary>
        /// 卖卡现金总金额（不含支付宝微信）
        /// </summary>
        public decimal MemberDelayTotalCash { get; set; }

        /// <summary>
        /// 卖卡现金总金额含支付宝微信
        /// </summary>
        public decimal MemberDelayTotalMoney { get; set; }

        /// <summary>
        ///卖卡各支付方式
        /// </summary>
        public List<ConsumeDetail> SaleCardDetail { get; set; }

        /// <summary>
        /// 会员延期金额
        /// </summary>
        public decimal MemberDelayTotalAmount { get; set; }

        /// <summary>
        ///会员延期各支付方式
        /// </summary>
        public List<ConsumeDetail> MemberDelayDetail { get; set; }

        /// <summary>
        /// 消费总金额
        /// </summary>
        public decimal ConsumeTotalAmount { get; set; }

        /// <summary>
        /// 包邮金额（已消费商品）
        /// </summary>
        public decimal PostageTotalAmount { get; set; }

        /// <summary>
        ///消费各支付方式
        /// </summary>
        public List<ConsumeDetail> ConsumeDetail { get; set; }

        /// <summary>
        /// 消费优惠明细
        /// </summary>
        public PreferentialData PreferentialDetail { get; set; }

        /// <summary>
        /// 消费兑换积分
        /// </summary>
        public decimal RedeemTotalPoint { get; set; }

        /// <summary>
        /// 消费收入
        /// </summary>
        public decimal ConsumeInCome { get; set; }

        /// <summary>
        /// 临时储值总额
        /// </summary>
        public decimal TopUpTotalAmount { get; set; }

        /// <summary>
        /// 临时储值各支付方式
        /// </summary>
        public List<ConsumeDetail> TopUpDetail { get; set; }

        /// <summary>
        /// 余额提取总额
        /// </summary>
        public decimal WithdrawalCashTotalAmount { get; set; }

        /// <summary>
        /// 储值赠送金额
        /// </summary>
        public decimal TopUpGiveAmount { get; set; }

        /// <summary>
        /// 储值收入
        /// </summary>
        public decimal TopUpInCome { get; set; }

        /// <summary>
        /// 充次总金额
        /// </summary>
        public decimal RechargeCountTotalAmount { get; set; }

        /// <summary>
        /// 充次各支付方式
        /// </summary>
        public List<ConsumeDetail> RechargeCountDetail { get; set; }

        /// <summary>
        /// 充次优惠明细
        /// </summary>
        public PreferentialData RechargeCountPreferentialDetail { get; set; }

        /// <summary>
        /// 充次收入
        /// </summary>
        public decimal RechargeCountInCome { get; set; }

        /// <summary>
        /// 退货总金额
        /// </summary>
        public decimal ReturnGoodsTotalAmount { get; set; }

        /// <summary>
        /// 退货各支付方式
        /// </summary>
        public List<ConsumeDetail> ReturnGoodsDetail { get; set; }

        /// <summary>
        /// 退货支出
        /// </summary>
        public decimal ReturnGoodsOutCome { get; set; }

        /// <summary>
        /// 总收入
        /// </summary>
        public decimal TotalInCome { get; set; }

        /// <summary>
        /// 总收入各支付方式
        /// </summary>
        public List<ConsumeDetail> TotalInComeDetail { get; set; }
    }

    /// <summary>
    /// 消费明细
    /// </summary>
    public class ConsumeDetail
    {
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 支付方式名
        /// </summary> 
        public string name { get; set; }

        /// <summary>
        /// 金额
        /// </summary> 
        public decimal amount { get; set; }
    }

    /// <summary>
    /// 优惠数据
    /// </summary>
    public class PreferentialData
    {
        /// <summary>
		/// 活动总金额--实付时输入框输入+来源活动总金额
		/// </summary>
        public decimal ActivityAmount { get; set; }

        /// <summary>
		/// 券商品总金额--实付时输入框输入+电子券总金额
		/// </summary>
        public decimal CouponAmount { get; set; }

        /// <summary>
		/// 抹零 --实付时输入框输入+抹零计算
		/// </summary>
        public decimal ZeroAmount { get; set; }

        /// <summary>
		/// 改价 --实付时输入框输入+改价+通用优惠券(不按比例均摊)
		/// </summary>
        public decimal SingleAmount { get; set; }

        /// <summary>
		/// 折扣--输入框自行输入
		/// </summary>
        public decimal DiscountAmount { get; set; }
    }

    /// <summary>
    /// 开卡统计
    /// </summary>
    public class OpenCardDetail
    {
        /// <summary>
        /// 会员级别
        /// </summary>
        public string level { get; set; }

        /// <summary>
        /// 会员等级
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 开卡数量
        /// </summary>
        public int num { get; set; }
    }
}
