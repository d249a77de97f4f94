namespace poscashier.DTO
{
    /// <summary>
    /// Plain data holder for one shop entry. Nothing here checks that Address, API or Cashier are
    /// set, and Sort is only an ordering key.
    /// </summary>
    public class NetworkInfo
    {
        /// <summary>
        /// 网店名称
        /// </summary>
        public string NetworkName { get; set; }

        /// <summary>
        /// 网店地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// API
        /// </summary>
        public string API { get; set; }

        /// <summary>
        /// 收银端地址
        /// </summary>
        public string Cashier { get; set; }

        /// <summary>
        /// 用于排序
        /// </summary>
        public int Sort { get; set; }
    }
}
