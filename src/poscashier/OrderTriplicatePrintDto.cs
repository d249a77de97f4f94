namespace poscashier
{
    /// <summary>
    /// One line of goods on a three-part form. TotalMoney and DiscountMoney are taken as given and
    /// not worked out here.
    /// </summary>
    public class OrderTriplicatePrintDto
    {
        /// <summary>
		/// 商品码
		/// </summary>
        public string GoodsCode { get; set; }

        /// <summary>
        /// 商品名
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecsValue { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountMoney { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Number { get; set; }

        /// <summary>
        /// 商品总价
        /// </summary>
        public decimal TotalMoney { get; set; }
    }
}
