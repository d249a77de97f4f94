namespace poscashier
{
    /// <summary>
    /// 商品类型（网口打印的小票和线上订单的小票用）
    /// </summary>
    public enum GoodsTypeEnum
    {
        /// <summary>
        /// 商品
        /// </summary>
        Goods = 1,
        /// <summary>
        /// 营销优惠商品
        /// </summary>
        MarketDiscount = 2,
        /// <summary>
        /// 按时长计费（数量列显示时长）
        /// </summary>
        Face = 3,
        /// <summary>
        /// 计次商品（显示次数、剩余）
        /// </summary>
        SuitGoods = 4,
        /// <summary>
        /// 快速消费商品
        /// </summary>
        QuickGoods = 5,
    }
}
