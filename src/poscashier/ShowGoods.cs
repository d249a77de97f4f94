namespace poscashier
{
    /// <summary>
    /// One cart line as shown on the second screen.
    /// </summary>
    public class ShowGoods
    {

        /// <summary>
        /// 货物名称
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Qty { get; set; }

        /// <summary>
        /// 商品总价
        /// </summary>
        public decimal TotalMoney { get; set; }
    }
}
