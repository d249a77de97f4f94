namespace poscashier
{
    /// <summary>
    /// 小票机1、2的打印方式（Setting.OneType/TwoType），
    /// 以及驱动打印时选哪台打印机（OrderDrivePrint、OnlineDrivePrint 的 type）
    /// </summary>
    public enum PrinterOneAndTwoType
    {
        /// <summary>
        /// 驱动打印；选打印机时为收银机的默认打印机 PrintName
        /// </summary>
        DrivePrint = 0,
        /// <summary>
        /// 云打印
        /// </summary>
        CloudPrint = 1,
        /// <summary>
        /// 网口打印
        /// </summary>
        NetWorkPrint = 2,
        /// <summary>
        /// 收银机的其他打印机 OtherPrintName
        /// </summary>
        OtherPrint = 1,
        /// <summary>
        /// 小票机1的驱动打印机 OnePrintName
        /// </summary>
        OnePrint = 2,
        /// <summary>
        /// 小票机2的驱动打印机 TwoPrintName
        /// </summary>
        TwoPrint = 3,
    }
}
