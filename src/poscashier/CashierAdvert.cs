namespace PosCashier
{
    /// <summary>
    /// 收银机广告数据
    /// </summary>
    public class CashierAdvert
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 素材类型1：图片；2：视频
        /// </summary>
        public int AdvertType { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// 文件URL地址
        /// </summary>
        public string FileUrl { get; set; }

        /// <summary>
        /// 状态：1启用；2：停用
        /// </summary>
        public int State { get; set; }
    }
}
