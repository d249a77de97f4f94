namespace poscashier
{
    /// <summary>
    /// Snapshot of the light-label printer settings in Setting.
    /// </summary>
    public class LightTagPrintSetting
    {
        /// <summary>
        /// 轻标签机名称
        /// </summary>
        public string LightTagPrintName { get; set; }

        /// <summary>
        /// 轻标签USB打印机识别码
        /// </summary>
        public int LightTagVID { get; set; }

        /// <summary>
        /// 轻标签USB打印机识别码
        /// </summary>
        public int LightTagPID { get; set; }

        /// <summary>
        /// 轻标签横向打印机
        /// </summary>
        public int LightTagLandscape { get; set; }

        /// <summary>
        /// 是否开启打印轻标签
        /// 0不开启
        /// 1开启
        /// </summary>
        public int IsOpenLightTagPrint { get; set; }

        /// <summary>
        /// 轻标签本地打印机型号 
        /// </summary>
        public string ModelID { get; set; }

        /// <summary>
        /// 轻标签打印份数
        /// </summary>
        public int LightTagPrintNum { get; set; }
    }
}
