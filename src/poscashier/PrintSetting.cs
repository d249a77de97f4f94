namespace poscashier
{
    /// <summary>
    /// Snapshot of the receipt printer fields in Setting, with the same types, including the byte
    /// IsPrint.
    /// </summary>
    public class PrintSetting
    {
        /// <summary>
        /// 是否打印小票
        /// 0不打印
        /// 1打印
        /// </summary>
        public byte IsPrint { get; set; }

        /// <summary>
        /// 小票打印机名称
        /// </summary>
        public string PrintName { get; set; }

        /// <summary>
        /// 第二打印机小票打印机名称
        /// </summary>
        public string OtherPrintName { get; set; }

        /// <summary>
        /// 小票打印张数
        /// </summary>
        public int TicketCount { get; set; }

        /// <summary>
        /// 打印小票的尺寸
        /// </summary>
        public int PrintSize { get; set; }
    }
}
