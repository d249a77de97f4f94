namespace poscashier
{
    /// <summary>
    /// Snapshot of the three-part form settings in Setting.
    /// </summary>
    public class TriplicatePrintSetting
    {

        /// <summary>
        /// 三联单模板
        /// </summary>
        public int Triplicate { get; set; }

        /// <summary>
        /// 三联单打印机名称
        /// </summary>
        public string TriplicatePrintName { get; set; }

        /// <summary>
        /// 三联单打印份数
        /// </summary>
        public int TriplicateTicketCount { get; set; }

        /// <summary>
        /// 三联单横向打印机
        /// </summary>
        public int Landscape { get; set; }
    }
}
