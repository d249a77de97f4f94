namespace poscashier
{
    /// <summary>
    /// 商品类型（本地驱动打印的小票和网口打印的兑换小票用）
    /// </summary>
    public enum GoodsType
    {
        /// <summary>
        /// 消费商品
        /// </summary>
        XiaoFeiShangPin = 1,
        /// <summary>
        /// 积分兑换商品
        /// </summary>
        JiFenDuiHuanShangPin = 2,
        /// <summary>
        /// 充值商品（按时长，数量列显示时长）
        /// </summary>
        ChongZhiShangPin = 3,
        /// <summary>
        /// 计次卡
        /// </summary>
        CiShuKa = 4,
        /// <summary>
        /// 不可到提现赠送
        /// </summary>
        BuKeDaoTiXianZenSong = 5,
        /// <summary>
        /// 券包
        /// </summary>
        QuanBao = 7,
    }
}
