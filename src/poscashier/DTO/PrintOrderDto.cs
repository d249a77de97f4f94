using System.Collections.Generic;

namespace poscashier.DTO
{
    /// <summary>
    /// Order-level totals and member changes for one receipt. Payments stays null until assigned.
    /// Decimal fields default to 0 and strings to null when not filled.
    /// </summary>
    public class PrintOrderDto
    {
        /// <summary>
        /// 订单票据流水号
        /// </summary>
        public string BillCode { get; set; }
        /// <summary>
        /// 小票号
        /// </summary>
        public string HandCode { get; set; }
        /// <summary>
        /// 合计数量
        /// </summary>
        public decimal TotalNum { get; set; }
        /// <summary>
        /// 合计积分
        /// </summary>
        public decimal TotalPoint { get; set; }
        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal TotalMoney { get; set; }
        /// <summary>
        /// 支付方式价格明细
        /// </summary>
        public List<OrderPaymentPrintOutputDto> Payments { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string MemID { get; set; }
        /// <summary>
        /// 公司ID
        /// </summary>
        public string CompID { get; set; }
        /// <summary>
        /// 送积分
        /// </summary>
        public decimal GivePoint { get; set; }
        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal RealMoney { get; set; }
        /// <summary>
        /// 送金额
        /// </summary>
        public decimal GiveMoney { get; set; }
        /// <summary>
        /// 兑换方式0：数量直接兑换   1：数量按比例折算为次数进行兑换  2：金额按比例折算为次数进行兑换
        /// </summary>
        public int ChangeType { get; set; }
        /// <summary>
        /// 计算后的积分
        /// </summary>
        public decimal ChangePoint { get; set; }
        /// <summary>
        /// 变更后的积分
        /// </summary>
        public decimal EndPoint { get; set; }
        /// <summary>
        /// 延期后有效天数
        /// </summary>
        public long DelayTime { get; set; }
        /// <summary>
        /// 会员变更后有效期开始时间
        /// </summary>
        public long PassDate { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Money { get; set; }
        /// <summary>
        /// 金额类型 1：本金，2：赠送
        /// </summary>
        public int MoneyType { get; set; }

        /// <summary>
        /// 提现额度
        /// </summary>
        public decimal WithdrawQuota { get; set; }
        /// <summary>
        /// 抵扣额度
        /// </summary>
        public decimal DeductQuota { get; set; }

        /// <summary>
        /// 实体卡号
        /// </summary>
        public string CardID { get; set; }
        public int Type { get; set; }
        /// <summary>
        /// 实体卡仅收费用
        /// </summary>
        public decimal CardMoney { get; set; }
        /// <summary>
        /// 折扣减免金额（商品+满减+优惠券）
        /// </summary>
        public decimal DiscountMoney { get; set; }
        /// <summary>
        /// 代金券减免金额
        /// </summary>
        public decimal CouponAmount { get; set; }
        /// <summary>
        /// 零钱
        /// </summary>
        public decimal ZeroAmount { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public decimal SingleAmount { get; set; }
        /// <summary>
        /// 满减，满赠信息（小于0元不显示此字段）
        /// </summary>
        public decimal ActivityAmount { get; set; }
        /// <summary>
        /// 返利金额
        /// </summary>
        public decimal RebateMoney { get; set; }
        /// <summary>
        /// 运费（特指外卖业务，非外卖请清除赋值，以免崩溃）
        /// </summary>
        public decimal Postage { get; set; }
        /// <summary>
        /// 是否打印折现信息
        /// </summary>
        public bool IsRest { get; set; }
        // <summary>
        /// 水票票据流水号
        /// </summary>
        public string WaterBillCode { get; set; }
        /// <summary>
        /// 积分小票兑换类型
        /// </summary>
        public int ExchangeType { get; set; }

    }
}
