namespace poscashier
{
    /// <summary>
    /// Snapshot of the IC card reader settings. The baud rate stays a string, as it is in Setting.
    /// </summary>
    public class ICCardSetting
    {
        /// <summary>
        /// 是否开启IC卡扣费
        /// </summary>
        public int IsEnableICCard { get; set; }

        /// <summary>
        /// IC卡读卡器类型
        /// 巴乔or华之联BaoChiOrHuaZhiLian
        /// 西田or明华
        /// </summary>
        public string ICCardType { get; set; }

        /// <summary>
        /// IC卡读卡器端口
        /// </summary>
        public string ICCardCom { get; set; }

        /// <summary>
        /// IC卡读卡器波特率
        /// </summary>
        public string ICCardBaudRate { get; set; }
    }
}
