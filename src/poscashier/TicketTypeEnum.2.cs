namespace PosCashier
{
    /// <summary>
    /// 票据类型
    /// </summary>
    public enum TicketTypeEnum
    {
        /// <summary>
        /// 快速下单
        /// </summary>
        QuickConsume = 1,

        /// <summary>
        /// 商品下单
        /// </summary>
        GoodsConsume = 2,

        /// <summary>
        /// 退货下单
        /// </summary>
        ReturnGoods = 3,

        /// <summary>
        /// 赎礼下单
        /// </summary>
        RedeemGift = 4,

        /// <summary>
        /// 场馆下单
        /// </summary>
        VenueConsume = 5,

        /// <summary>
        /// 加油
        /// </summary>
        OilsConsume = 6,

        /// <summary>
        /// 充值
        /// </summary>
        TopUp = 7,

        /// <summary>
        /// 充次
        /// </summary>
        RechargeCount = 8,

        /// <summary>
        /// 寄存休息
        /// </summary>
        ConsumeResting = 9,

        /// <summary>
        /// 积分调整
        /// </summary>
        PointAdjust = 10,

        /// <summary>
        /// 会员延期
        /// </summary>
        MemberDelay = 11,

        /// <summary>
        /// 会员提现
        /// </summary>
        MemberMoneyWithdrawal = 12,

        /// <summary>
        /// 转账
        /// </summary>
        MoneyTransfer = 13
    }
}
