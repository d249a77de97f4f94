namespace PosCashier
{
    /// <summary>
    /// Mirrors the IC card keys in Setting; the baud rate stays a string here too.
    /// </summary>
    public class ICCardSetting
    {
        /// <summary>
        /// IC卡机是否启用
        /// </summary>
        public int IsEnableICCard { get; set; }

        /// <summary>
        /// IC卡机类型
        /// </summary>
        public string ICCardType { get; set; }

        /// <summary>
        /// IC卡机串口
        /// </summary>
        public string ICCardCom { get; set; }

        /// <summary>
        /// IC卡机波特率
        /// </summary>
        public string ICCardBaudRate { get; set; }
    }
}
