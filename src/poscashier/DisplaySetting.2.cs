namespace PosCashier
{
    /// <summary>
    /// Same fields as Setting.IsDisplayCom and Setting.GuestDisplayCom.
    /// </summary>
    public class DisplaySetting
    {
        /// <summary>
        /// 是否显示客显
        /// </summary>
        public byte IsDisplayCom { get; set; }

        /// <summary>
        /// 客显串口
        /// </summary>
        public string GuestDisplayCom { get; set; }
    }
}
