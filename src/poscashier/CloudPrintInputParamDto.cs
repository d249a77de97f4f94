namespace poscashier
{
    /// <summary>
    /// Counts and sizes travel as strings while TicketType is an int, so callers format or parse
    /// them on each side; PrintNum is the cloud copy count, separate from LineNum.
    /// </summary>
    public class CloudPrintInputParamDto
    {
        /// <summary>
        /// 公司编码
        /// </summary>
        public string CompCode { get; set; }
        /// <summary>
        /// 打印份数
        /// </summary>
        public string LineNum { get; set; }
        /// <summary>
        /// 走纸多少
        /// </summary>
        public string Cut { get; set; }
        /// <summary>
        /// 票据类型
        /// </summary>
        public int TicketType { get; set; }
        /// <summary>
        /// 云打印打印份数
        /// </summary>
        public string PrintNum { get; set; }
        /// <summary>
        /// 打印机编号
        /// </summary>
        public string EquipmentID { get; set; }
        /// <summary>
        /// 票据大小
        /// </summary>
        public string TicketSize { get; set; }
        /// <summary>
        /// 云打印打印票据内容解密后的内容
        /// </summary>
        public string TicketMsg { get; set; }
    }
}
