namespace poscashier
{
    /// <summary>
    /// Plain copy of the display fields in Setting. Values are not saved until they are assigned
    /// back to Setting.
    /// </summary>
    public class DisplaySetting
    {
        /// <summary>
        /// 顾客端电视是否开启 
        /// 0不开启
        /// 1开启
        /// </summary>
        public byte IsDisplayCom { get; set; }

        /// <summary>
        /// 顾客端电视端口
        /// </summary>
        public string GuestDisplayCom { get; set; }
    }
}
