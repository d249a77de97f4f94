namespace PosCashier
{
    /// <summary>
    /// 客显商品显示
    /// </summary>
    public class ShowGoods
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public decimal Qty { get; set; }

        /// <summary>
        /// 实收
        /// </summary>
        public decimal TotalMoney { get; set; }
    }
}
