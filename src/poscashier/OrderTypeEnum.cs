namespace poscashier
{
    /// <summary>
    /// 订单类型枚举
    /// </summary>
    public enum OrderTypeEnum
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
        /// 充次定额
        /// </summary>
        DeductFixedMoney = 4,
        /// <summary>
        /// 充次定次
        /// </summary>
        DeductFixedCount = 5,
        /// <summary>
        /// 积分兑换
        /// </summary>
        RedeemGift = 6,
        /// <summary>
        /// 微商城
        /// </summary>
        WxMallConsume = 7,

        /// <summary>
        /// From here the members carry no descriptions, but their explicit numbers still identify
        /// order kinds. They do not match TicketTypeEnum: OilsConsume is 10 here and 6 there, and
        /// ShiftTurnOver is 913 here and 91 there. Map between the two by name, never by casting
        /// the number.
        /// </summary>
        WxRedeemGift = 8,

        VenueConsume = 9,

        /// <summary>
        /// Oil orders are the ones that carry OilGunNum on their lines and use the OilPrintData
        /// display options.
        /// </summary>
        OilsConsume = 10,

        TopUp = 11,

        RechargeCount = 12,

        /// <summary>
        /// 场地退款
        /// </summary>
        VenueRefund = 13,

        /// <summary>
        /// 预约订单
        /// </summary>
        AppointOrder = 14,

        /// <summary>
        /// 撤销预约订单
        /// </summary>
        UnAppointOrder = 15,

        /// <summary>
        /// 小程序消费
        /// </summary>
        MpConsume = 16,

        /// <summary>
        /// 小程序拼团
        /// </summary>
        MpGroup = 17,
        /// <summary>
        /// 合并支付
        /// </summary>
        QuickPay = 18,

        /// <summary>
        /// 会员延期
        /// </summary>
        MemDelay = 19,

        /// <summary>
        /// 管理员储值卡
        /// </summary>
        SellingCard = 20,

        /// <summary>
        /// 自助服务小程序订单独立支付
        /// </summary>
        MPIndependentPay = 21,

        /// <summary>
        /// 餐饮零售订单
        /// </summary>
        Restaurant = 22,


        /// <summary>
        /// 会员等级升级
        /// </summary>
        MemLevelUp = 23,

        /// <summary>
        /// 礼品卡兑换
        /// </summary>
        ExchangeGiftCard = 24,

        /// <summary>
        /// 领取优惠券
        /// </summary>
        WxPayVolume = 25,
        /// <summary>
        /// 领取优惠劵大礼包
        /// </summary>
        WxPayConponBag = 26,
        /// <summary>
        /// 小程序领取优惠券
        /// </summary>
        WxPayConpon = 27,
        /// <summary>
        /// 公众号领取优惠券
        /// </summary>
        WxPayConponMarking = 28,


        /// <summary>
        /// 交接班
        /// </summary>
        ShiftTurnOver = 913,
    }
}
