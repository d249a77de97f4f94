namespace poscashier.DTO
{
    /// <summary>
    /// 请求路径配置
    /// </summary>
    public class UrlDto
    {
        /// <summary>
        /// 网络名称
        /// </summary>
        public string NetworkName { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 接口
        /// </summary>
        public string Api { get; set; }
        /// <summary>
        /// 收银台地址
        /// </summary>
        public string Cashier { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; }
        /// <summary>
        /// 接入标识
        /// </summary>
        public string AgentTag { get; set; }
        /// <summary>
        /// SocketIO
        /// </summary>
        public string WebSocket { get; set; }
    }
}
