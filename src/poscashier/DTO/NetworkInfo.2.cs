namespace PosCashier.DTO
{
    /// <summary>
    /// 网络信息数据结构
    /// </summary>
    public class NetworkInfo
    {
        /// <summary>
        /// Plain data holder; Sort is an int, so it is 0 unless set.
        /// </summary>
        public NetworkInfo()
        { 
        }

        /// <summary>
        /// 网络名称
        /// </summary>
        public string NetworkName { get; set; }

        /// <summary>
        /// API地址
        /// </summary>
        public string Address { get; set; }

        public string API { get; set; }

        /// <summary>
        /// 收银地址
        /// </summary>
        public string Cashier { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; }
    }
}
