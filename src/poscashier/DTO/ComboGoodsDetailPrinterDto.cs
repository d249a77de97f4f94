namespace poscashier.DTO
{
    /// <summary> 
    /// 组合商品子商品明细对象
    /// </summary>
    public class ComboGoodsDetailPrinterDto
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public decimal Qty { get; set; }
    }
}
