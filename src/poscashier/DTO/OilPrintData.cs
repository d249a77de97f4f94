/*
 * Holds int settings for which receipt items show (price, quantity, oil gun, oils), each with a
 * matching Size value.
 */
namespace poscashier.DTO
{
    /// <summary>
    /// 设置小票显示几项
    /// </summary>
    public class OilPrintData
    {
        public int IsShowPrice { get; set; }
        public int IsShowNum { get; set; }
        public int IsShowOilGun { get; set; }
        public int IsShowOils { get; set; }
        /// <summary>
        /// Each Size value pairs with the IsShow field of the same item.
        /// </summary>
        public int PriceSize { get; set; }
        public int NumSize { get; set; }
        public int OilGunSize { get; set; }
        public int OilsSize { get; set; }
    }
}
