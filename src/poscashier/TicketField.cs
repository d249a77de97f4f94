namespace PosCashier
{
    /// <summary>
    /// 小票字段配置
    /// </summary>
    public class TicketField
    {
        /// <summary>
        /// Lower-case member names, presumably matching the template keys.
        /// </summary>
        public string name { get; set; }

        public string key { get; set; }

        /// <summary>
        /// Set by the template; no range is checked here.
        /// </summary>
        public int size { get; set; }


        public string align { get; set; }

        public string value { get; set; }

        /// <summary>
        /// 加粗
        /// </summary>
        public int bold { get; set; }

        /// <summary>
        /// 自定义
        /// </summary>
        public int iscustom { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public int enable { get; set; }
    }
}
