namespace PosCashier
{
    /// <summary>
    /// Mirrors the print keys in Setting, with the same types, so values carry across directly.
    /// </summary>
    public class PrintSetting
    {
        /// <summary>
        /// 是否启用小票打印机
        /// </summary>
        public byte IsPrint { get; set; }

        /// <summary>
        /// 打印机名称
        /// </summary>
        public string PrintName { get; set; }

        /// <summary>
        /// 其他打印机名称(厨房打印机)
        /// </summary>
        public string OtherPrintName { get; set; }

        /// <summary>
        /// 打印份数
        /// </summary>
        public int TicketCount { get; set; }

        /// <summary>
        ///  打印纸张大小
        /// </summary>
        public int PrintSize { get; set; }
    }
}
