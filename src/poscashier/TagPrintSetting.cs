namespace poscashier
{
    /// <summary>
    /// Snapshot of the label printer settings in Setting.
    /// </summary>
    public class TagPrintSetting
    {
        /// <summary>
        /// 标签机名称
        /// </summary>
        public string TagPrintName { get; set; }

        /// <summary>
        /// 标签USB打印机识别码
        /// </summary>
        public int TagVID { get; set; }

        /// <summary>
        /// 标签USB打印机识别码
        /// </summary>
        public int TagPID { get; set; }

        /// <summary>
        /// 标签横向打印机
        /// </summary>
        public int TagLandscape { get; set; }
    }
}
