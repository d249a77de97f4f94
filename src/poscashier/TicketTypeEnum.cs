namespace poscashier
{
    /// <summary>
    /// 小票类型
    /// </summary>
    public enum TicketTypeEnum
    {
        /// <summary>
        /// 快速消费
        /// </summary>
        QuickConsume = 1,
        /// <summary>
        /// 商品消费
        /// </summary>
        GoodsConsume = 2,
        /// <summary>
        /// 退货
        /// </summary>
        ReturnGoods = 3,
        /// <summary>
        /// 积分兑换
        /// </summary>
        RedeemGift = 4,
        /// <summary>
        /// 会员场地消费
        /// </summary>
        VenueConsume = 5,

        /// <summary>
        /// 会员加油消费
        /// </summary>
        OilsConsume = 6,

        /// <summary>
        /// 会员充值
        /// </summary>
        TopUp = 7,

        /// <summary>
        /// 会员充次
        /// </summary>
        RechargeCount = 8,

        /// <summary>
        /// 消费或充值余额取整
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
        MoneyTransfer = 13,
        /// <summary>
        /// 会员次数消费
        /// </summary>
        QuickCount = 14,
        /// <summary>
        /// 管理员制作储值卡
        /// </summary>
        SellingCard = 15,
        /// <summary>
        /// 小程序消费
        /// </summary>
        MpConsume = 16,

        /// <summary>
        /// 小程序拼团
        /// </summary>
        MpGroup = 17,
        /// <summary>
        /// 商城端订单
        /// </summary>
        WxMallConsume = 18,
        /// <summary>
        /// 商城端兑换礼品
        /// </summary>
        WxRedeemGift = 19,

        /// <summary>
        /// 合并支付
        /// </summary>
        QuickPay = 20,

        /// <summary>
        /// 自主核销订单
        /// </summary>
        SelfPay = 21,

        /// <summary>
        /// 餐饮订单
        /// </summary>
        Restaurant=22,

        /// <summary>
        /// 排队或预约单
        /// </summary>
        Chowline=23,

        /// <summary>
        /// 餐饮零售订单
        /// </summary>
        RestaurantOrder=24,
        /// <summary>
        /// 订场/预约领取小票
        /// </summary>
        ReservationOrder = 25,
        /// <summary>
        /// 会员兑换消费核销小票
        /// </summary>
        SelfVerification = 26,

        /// <summary>
        /// 自主兑换小票
        /// </summary>
        Redemptionprint = 27,

        /// <summary>
        /// 自助服务小程序订单
        /// </summary>
        OnlineOrder = 90,

        /// <summary>
        /// 交接班小票
        /// </summary>
        ShiftTurnOver = 91,
        /// <summary>
        /// 上级店交班小票
        /// </summary>
        GMShiftTurnOver = 92,



    }
}
