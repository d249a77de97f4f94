namespace poscashier
{
    /// <summary>
    /// Snapshot of the first and second printer fields in Setting. The USB IDs, equipment IDs and
    /// interval-style values Setting keeps are not all carried here: OneEquipmentID, TwoEquipmentID
    /// and the TagVID and TagPID pairs are left out.
    /// </summary>
    public class NewPrintSetting
    {
        /// <summary>
        /// 是否开启一票
        /// 0不开启
        /// 1开启
        /// </summary>
        public int IsOpenOnePrint { get; set; }

        /// <summary>
        /// 一票打印机类型
        /// 0本地打印
        /// 1云打印
        /// 2网口打印
        /// </summary>
        public int OneType { get; set; }

        /// <summary>
        /// 一票本地打印机名称
        /// </summary>
        public string OnePrintName { get; set; }

        /// <summary>
        /// 一票本地打印机码
        /// </summary>
        public string OnePrintCode { get; set; }

        /// <summary>
        /// 一票打印机品牌型号
        /// </summary>
        public string OneBrandModel { get; set; }

        /// <summary>
        /// 一票网口打印机IP
        /// </summary>
        public string OnePrintIp { get; set; }

        /// <summary>
        /// 一票打印张数
        /// </summary>
        public int OnePrintNum { get; set; }

        /// <summary>
        /// 一票打印商品行数
        /// </summary>
        public int OneInterval { get; set; }

        /// <summary>
        /// 暂时不用考虑
        /// </summary>
        public int OneSize { get; set; }

        /// <summary>
        /// 走纸
        /// 0不走纸
        /// 1走纸一次
        /// 2走纸二次
        /// 3走纸三次
        /// </summary>
        public int OneFeed { get; set; }

        /// <summary>
        /// 切纸
        /// 0不切纸
        /// 1切纸一次
        /// 2切纸二次
        /// </summary>
        public int OneCut { get; set; }

        /// <summary>
        /// 打开钱箱
        /// 0不打开钱箱
        /// 1打开钱箱
        /// </summary>
        public string OneFunc { get; set; }

        #region ==二票信息
        /// <summary>
        /// 是否开启二票
        /// 0不开启
        /// 1开启
        /// </summary>
        public int IsOpenTwoPrint { get; set; }

        /// <summary>
        /// 二票打印机类型
        /// 0本地打印
        /// 1云打印
        /// 2网口打印
        /// </summary>
        public int TwoType
        { get; set; }

        /// <summary>
        /// 二票本地打印机名称
        /// </summary>
        public string TwoPrintName { get; set; }

        /// <summary>
        /// 二票本地打印机码
        /// </summary>
        public string TwoPrintCode { get; set; }

        /// <summary>
        /// 二票打印机品牌型号
        /// </summary>
        public string TwoBrandModel { get; set; }

        /// <summary>
        /// 二票网口打印机IP
        /// </summary>
        public string TwoPrintIp { get; set; }

        /// <summary>
        /// 二票打印张数
        /// </summary>
        public int TwoPrintNum { get; set; }
        /// <summary>
        /// 二票打印商品行数
        /// </summary>
        public int TwoInterval { get; set; }

        /// <summary>
        /// 暂时不用考虑
        /// </summary>
        public int TwoSize { get; set; }

        /// <summary>
        /// 走纸
        /// 0不走纸
        /// 1走纸一次
        /// 2走纸二次
        /// 3走纸三次
        /// </summary>
        public int TwoFeed { get; set; }

        /// <summary>
        /// 切纸
        /// 0不切纸
        /// 1切纸一次
        /// 2切纸二次
        /// </summary>
        public int TwoCut { get; set; }

        /// <summary>
        /// 打开钱箱
        /// 0不打开钱箱
        /// 1打开钱箱
        /// </summary>
        public string TwoFunc { get; set; }
        #endregion
    }
}
