/*
 * Exposes the cashier's peripheral and printing settings as static properties, each stored under a
 * key of the same name in the "config" section through INIFile. Apart from the two print template
 * properties, every get and every set constructs a fresh INIFile and calls IniReadValue or
 * IniWriteValue on the spot, so nothing is cached in this class and no call order is required.
 * Numeric getters run byte.TryParse or int.TryParse and fall back to 0 when the text is missing,
 * empty, non-numeric or out of range, while string getters hand back the text unchanged. The two
 * print template properties are the exception: they live only in static fields. Many property
 * names match those of PrintSetting, NewPrintSetting, TriplicatePrintSetting, TagPrintSetting and
 * the other setting classes.
 */
namespace poscashier
{
    public class Setting
    {
        /// <summary>
        /// 是否打印小票
        /// 0不打印
        /// 1打印
        /// </summary>
        public static byte IsPrint
        {
            // Reads the raw text for key IsPrint and parses it as a byte, so the result always
            // lies in 0..255.
            get
            {
                // Starting at 0 means an absent, empty or non-numeric entry reads as 0, the "do
                // not print" value; TryParse also leaves 0 on failure.
                byte value = 0;
                // byte.TryParse enforces the byte range: "1" gives 1, but "256" or "-1" fail and
                // return 0 instead of throwing.
                byte.TryParse(new INIFile().IniReadValue("config", "IsPrint"), out value);
                return value;
            }
            set
            {
                // Writes the decimal text of the byte, for example 1 becomes "1", which the getter
                // parses back to the same value.
                new INIFile().IniWriteValue("config", "IsPrint", value.ToString());
            }
        }

        /// <summary>
        /// 小票打印机名称
        /// </summary>
        public static string PrintName
        {
            // Returns whatever text the INIFile read gives back, with no trimming or default
            // applied here.
            get { return new INIFile().IniReadValue("config", "PrintName"); }
            // Stored verbatim under the same section and key the getter reads, so both strings
            // must change together or the getter will look up a different entry.
            set { new INIFile().IniWriteValue("config", "PrintName", value); }
        }

        /// <summary>
        /// 第二打印机小票打印机名称
        /// </summary>
        public static string OtherPrintName
        {
            get { return new INIFile().IniReadValue("config", "OtherPrintName"); }
            // Uses its own key, so assigning the second printer name never touches PrintName.
            set { new INIFile().IniWriteValue("config", "OtherPrintName", value); }
        }

        /// <summary>
        /// 小票打印张数
        /// </summary>
        public static int TicketCount
        {
            get
            {
                int value = 0;
                // int.TryParse with default styles allows surrounding whitespace and a sign: " 2 "
                // gives 2 and "-1" gives -1, since no range check follows.
                int.TryParse(new INIFile().IniReadValue("config", "TicketCount"), out value);
                return value;
            }
            // Any int is written as its decimal text, including 0 or negative counts.
            set { new INIFile().IniWriteValue("config", "TicketCount", value.ToString()); }
        }

        /// <summary>
        /// 打印小票的尺寸
        /// 58是58mm
        /// 76是76mm
        /// </summary>
        public static int PrintSize
        {
            get
            {
                int value = 0;
                // The stored number comes back as is, so "76" gives 76, while "76mm" fails to
                // parse and gives 0, which matches neither documented width.
                int.TryParse(new INIFile().IniReadValue("config", "PrintSize"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "PrintSize", value.ToString()); }
        }

        /// <summary>
        /// 是否开启一票
        /// 0不开启
        /// 1开启
        /// </summary>
        public static int IsOpenOnePrint
        {
            get
            {
                int value = 0;
                // Anything that is not a parsable integer reads as 0, the disabled value for the
                // first ticket.
                int.TryParse(new INIFile().IniReadValue("config", "IsOpenOnePrint"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "IsOpenOnePrint", value.ToString()); }
        }

        /// <summary>
        /// 一票打印机类型
        /// 0本地打印
        /// 1云打印
        /// 2网口打印
        /// </summary>
        public static int OneType
        {
            get
            {
                int value = 0;
                // A missing key gives 0, the local printing type; a stored value outside 0..2 such
                // as "5" is returned as 5, since nothing here narrows it.
                int.TryParse(new INIFile().IniReadValue("config", "OneType"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "OneType", value.ToString()); }
        }

        /// <summary>
        /// 一票本地打印机名称
        /// </summary>
        public static string OnePrintName
        {
            get { return new INIFile().IniReadValue("config", "OnePrintName"); }
            // Written under OnePrintName; the first ticket's local printer is kept apart from the
            // receipt printer in PrintName.
            set { new INIFile().IniWriteValue("config", "OnePrintName", value); }
        }

        /// <summary>
        /// 一票本地打印机码
        /// </summary>
        public static string OnePrintCode
        {
            get { return new INIFile().IniReadValue("config", "OnePrintCode"); }
            set { new INIFile().IniWriteValue("config", "OnePrintCode", value); }
        }

        /// <summary>
        /// 一票本地打印机商码
        /// </summary>
        public static string OneEquipmentID
        {
            // OneEquipmentID has its own key, separate from OnePrintCode, and both are stored and
            // returned as plain text.
            get { return new INIFile().IniReadValue("config", "OneEquipmentID"); }
            set { new INIFile().IniWriteValue("config", "OneEquipmentID", value); }
        }

        /// <summary>
        /// 一票打印机品牌型号
        /// </summary>
        public static string OneBrandModel
        {
            get { return new INIFile().IniReadValue("config", "OneBrandModel"); }
            set { new INIFile().IniWriteValue("config", "OneBrandModel", value); }
        }

        /// <summary>
        /// 一票网口打印机IP
        /// </summary>
        public static string OnePrintIp
        {
            // The address is held as text; nothing in this getter parses or validates it as an IP.
            get { return new INIFile().IniReadValue("config", "OnePrintIp"); }
            set { new INIFile().IniWriteValue("config", "OnePrintIp", value); }
        }

        /// <summary>
        /// 一票打印张数
        /// </summary>
        public static int OnePrintNum
        {
            get
            {
                int value = 0;
                // A value beyond int range, such as "3000000000", fails to parse and reads as 0
                // copies.
                int.TryParse(new INIFile().IniReadValue("config", "OnePrintNum"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "OnePrintNum", value.ToString()); }
        }

        /// <summary>
        /// 一票打印商品行数
        /// </summary>
        public static int OneInterval
        {
            get
            {
                int value = 0;
                // Parsed like the other counts; an empty entry means 0 goods lines.
                int.TryParse(new INIFile().IniReadValue("config", "OneInterval"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "OneInterval", value.ToString()); }
        }

        /// <summary>
        /// 暂时不用考虑
        /// </summary>
        public static int OneSize
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "OneSize"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "OneSize", value.ToString()); }
        }

        /// <summary>
        /// 走纸
        /// 0不走纸
        /// 1走纸一次
        /// 2走纸二次
        /// 3走纸三次
        /// </summary>
        public static int OneFeed
        {
            get
            {
                int value = 0;
                // The documented 0..3 range is not applied here: a stored "4" returns 4.
                int.TryParse(new INIFile().IniReadValue("config", "OneFeed"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "OneFeed", value.ToString()); }
        }

        /// <summary>
        /// 切纸
        /// 0不切纸
        /// 1切纸一次
        /// 2切纸二次
        /// </summary>
        public static int OneCut
        {
            get
            {
                int value = 0;
                // Read independently of OneFeed; each call builds its own INIFile, so reading feed
                // and cut settings means two separate lookups.
                int.TryParse(new INIFile().IniReadValue("config", "OneCut"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "OneCut", value.ToString()); }
        }

        /// <summary>
        /// 打开钱箱
        /// 0不打开钱箱
        /// 1打开钱箱
        /// </summary>
        public static string OneFunc
        {
            // Although its summary describes 0/1, this value stays a string with no parsing, so
            // "1" and " 1" reach callers as different texts.
            get { return new INIFile().IniReadValue("config", "OneFunc"); }
            set { new INIFile().IniWriteValue("config", "OneFunc", value); }
        }

        /// <summary>
        /// 一票USB打印机识别码
        /// </summary>
        public static int OneTagVID
        {
            get
            {
                int value = 0;
                // Parsed as a decimal integer only, so hexadecimal text such as "0x10" or "FF"
                // fails and reads as 0.
                int.TryParse(new INIFile().IniReadValue("config", "OneTagVID"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "OneTagVID", value.ToString()); }
        }

        /// <summary>
        /// 一票USB打印机识别码
        /// </summary>
        public static int OneTagPID
        {
            get
            {
                // Same decimal-only parsing as OneTagVID, but under its own key.
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "OneTagPID"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "OneTagPID", value.ToString()); }
        }
        /// <summary>
        /// 是否开启二票
        /// 0不开启
        /// 1开启
        /// </summary>
        public static int IsOpenTwoPrint
        {
            get
            {
                int value = 0;
                // Independent of IsOpenOnePrint; both flags may be 1 at once, because nothing here
                // links them.
                int.TryParse(new INIFile().IniReadValue("config", "IsOpenTwoPrint"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "IsOpenTwoPrint", value.ToString()); }
        }

        /// <summary>
        /// 二票打印机类型
        /// 0本地打印
        /// 1云打印
        /// 2网口打印
        /// </summary>
        public static int TwoType
        {
            get
            {
                int value = 0;
                // The second ticket keeps its own type key, so the first and second tickets may
                // use different printer types.
                int.TryParse(new INIFile().IniReadValue("config", "TwoType"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TwoType", value.ToString()); }
        }

        /// <summary>
        /// 二票本地打印机名称
        /// </summary>
        public static string TwoPrintName
        {
            get { return new INIFile().IniReadValue("config", "TwoPrintName"); }
            set { new INIFile().IniWriteValue("config", "TwoPrintName", value); }
        }

        /// <summary>
        /// 二票本地打印机码
        /// </summary>
        public static string TwoPrintCode
        {
            get { return new INIFile().IniReadValue("config", "TwoPrintCode"); }
            set { new INIFile().IniWriteValue("config", "TwoPrintCode", value); }
        }

        /// <summary>
        /// 二票打印机商码
        /// </summary>
        public static string TwoEquipmentID
        {
            // Parallels OneEquipmentID under a separate key, so the two printers never share this
            // code.
            get { return new INIFile().IniReadValue("config", "TwoEquipmentID"); }
            set { new INIFile().IniWriteValue("config", "TwoEquipmentID", value); }
        }

        /// <summary>
        /// 二票打印机品牌型号
        /// </summary>
        public static string TwoBrandModel
        {
            get { return new INIFile().IniReadValue("config", "TwoBrandModel"); }
            set { new INIFile().IniWriteValue("config", "TwoBrandModel", value); }
        }

        /// <summary>
        /// 二票网口打印机IP
        /// </summary>
        public static string TwoPrintIp
        {
            get { return new INIFile().IniReadValue("config", "TwoPrintIp"); }
            set { new INIFile().IniWriteValue("config", "TwoPrintIp", value); }
        }

        /// <summary>
        /// 二票打印张数
        /// </summary>
        public static int TwoPrintNum
        {
            get
            {
                int value = 0;
                // An empty or non-numeric entry reads as 0 copies for the second ticket.
                int.TryParse(new INIFile().IniReadValue("config", "TwoPrintNum"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TwoPrintNum", value.ToString()); }
        }
        /// <summary>
        /// 二票打印商品行数
        /// </summary>
        public static int TwoInterval
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "TwoInterval"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TwoInterval", value.ToString()); }
        }

        /// <summary>
        /// 暂时不用考虑
        /// </summary>
        public static int TwoSize
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "TwoSize"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TwoSize", value.ToString()); }
        }

        /// <summary>
        /// 走纸
        /// 0不走纸
        /// 1走纸一次
        /// 2走纸二次
        /// 3走纸三次
        /// </summary>
        public static int TwoFeed
        {
            get
            {
                int value = 0;
                // Same unbounded parsing as OneFeed: a stored "7" comes back as 7.
                int.TryParse(new INIFile().IniReadValue("config", "TwoFeed"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TwoFeed", value.ToString()); }
        }

        /// <summary>
        /// 切纸
        /// 0不切纸
        /// 1切纸一次
        /// 2切纸二次
        /// </summary>
        public static int TwoCut
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "TwoCut"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TwoCut", value.ToString()); }
        }

        /// <summary>
        /// 打开钱箱
        /// 0不打开钱箱
        /// 1打开钱箱
        /// </summary>
        public static string TwoFunc
        {
            // Kept as text like OneFunc, so callers receive the stored string with no conversion.
            get { return new INIFile().IniReadValue("config", "TwoFunc"); }
            set { new INIFile().IniWriteValue("config", "TwoFunc", value); }
        }

        /// <summary>
        /// 二票USB打印机识别码
        /// </summary>
        public static int TwoTagVID
        {
            get
            {
                int value = 0;
                // Decimal text only; hexadecimal forms fail to parse and give 0.
                int.TryParse(new INIFile().IniReadValue("config", "TwoTagVID"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TwoTagVID", value.ToString()); }
        }

        /// <summary>
        /// 二票USB打印机识别码
        /// </summary>
        public static int TwoTagPID
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "TwoTagPID"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TwoTagPID", value.ToString()); }
        }

        /// <summary>
        /// Holds the logo only in memory, outside the INI file, so it is null until assigned and is
        /// shared by every caller in the process.
        /// </summary>
        private static string printTemplateLogo;
        /// <summary>
        /// A plain get and set on the field above with no INI access; it returns the last assigned
        /// string.
        /// </summary>
        public static string PrintTemplateLogo
        {
            get
            {
                return printTemplateLogo;
            }
            set
            {
                printTemplateLogo = value;
            }
        }

        /// <summary>
        /// Same in-memory storage as the logo field; nothing in this class writes it to the INI
        /// file.
        /// </summary>
        private static string printTemplateQRCode;
        public static string PrintTemplateQRCode
        {
            get
            {
                return printTemplateQRCode;
            }
            set
            {
                printTemplateQRCode = value;
            }
        }


        /// <summary>
        /// 三联单模板
        /// </summary>
        public static int Triplicate
        {
            get
            {
                int value = 0;
                // Stores the triplicate template as an integer; a missing key yields 0.
                int.TryParse(new INIFile().IniReadValue("config", "Triplicate"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "Triplicate", value.ToString()); }
        }

        /// <summary>
        /// 三联单打印机名称
        /// </summary>
        public static string TriplicatePrintName
        {
            get { return new INIFile().IniReadValue("config", "TriplicatePrintName"); }
            set { new INIFile().IniWriteValue("config", "TriplicatePrintName", value); }
        }

        /// <summary>
        /// 三联单打印份数
        /// </summary>
        public static int TriplicateTicketCount
        {
            get
            {
                int value = 0;
                // The triplicate copy count is parsed like the other counts, so " 3 " gives 3 and
                // "three" gives 0.
                int.TryParse(new INIFile().IniReadValue("config", "TriplicateTicketCount"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TriplicateTicketCount", value.ToString()); }
        }

        /// <summary>
        /// 三联单横向打印机
        /// </summary>
        public static int Landscape
        {
            get
            {
                int value = 0;
                // The key is just Landscape, while tag printers use TagLandscape and
                // LightTagLandscape, so the three orientation settings are stored apart.
                int.TryParse(new INIFile().IniReadValue("config", "Landscape"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "Landscape", value.ToString()); }
        }
        /// <summary>
        /// 顾客端电视是否开启 
        /// 0不开启
        /// 1开启
        /// </summary>
        public static byte IsDisplayCom
        {
            get
            {
                byte value = 0;
                // Parsed as a byte like IsPrint, so "300" reads as 0, the "not enabled" value.
                byte.TryParse(new INIFile().IniReadValue("config", "IsDisplayCom"), out value);
                return value;
            }
            set
            {
                new INIFile().IniWriteValue("config", "IsDisplayCom", value.ToString());
            }
        }

        /// <summary>
        /// 顾客端电视端口
        /// </summary>
        public static string GuestDisplayCom
        {
            // The port name stays text; no check against the ports present on the machine is done
            // here.
            get { return new INIFile().IniReadValue("config", "GuestDisplayCom"); }
            set { new INIFile().IniWriteValue("config", "GuestDisplayCom", value); }
        }

        /// <summary>
        /// 是否开启IC卡扣费
        /// 0不开启
        /// 1开启
        /// </summary>
        public static int IsEnableICCard
        {
            get
            {
                int value = 0;
                // Unlike IsDisplayCom, this flag is parsed as an int, so a stored "300" returns
                // 300 instead of 0.
                int.TryParse(new INIFile().IniReadValue("config", "IsEnableICCard"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "IsEnableICCard", value.ToString()); }
        }

        /// <summary>
        /// IC卡读卡器类型
        /// 巴乔or华之联BaoChiOrHuaZhiLian
        /// 西田or明华
        /// </summary>
        public static string ICCardType
        {
            // The reader type is returned as stored text; matching it against reader names is left
            // to callers.
            get { return new INIFile().IniReadValue("config", "ICCardType"); }
            set { new INIFile().IniWriteValue("config", "ICCardType", value); }
        }

        /// <summary>
        /// IC卡读卡器端口
        /// </summary>
        public static string ICCardCom
        {
            get { return new INIFile().IniReadValue("config", "ICCardCom"); }
            set { new INIFile().IniWriteValue("config", "ICCardCom", value); }
        }
        public static string ICCardBaudRate
        {
            // The baud rate is kept as text; a rate such as "9600" is not converted to a number
            // here.
            get { return new INIFile().IniReadValue("config", "ICCardBaudRate"); }
            set { new INIFile().IniWriteValue("config", "ICCardBaudRate", value); }
        }

        public static int IsUpdate
        {
            get
            {
                int value = 0;
                // Integer under key IsUpdate, parsed like the others, so an empty entry gives 0.
                int.TryParse(new INIFile().IniReadValue("config", "IsUpdate"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "IsUpdate", value.ToString()); }
        }

        /// <summary>
        /// 标签机名称
        /// </summary>
        public static string TagPrintName
        {
            // Tag printer name under its own key, separate from PrintName and LightTagPrintName.
            get { return new INIFile().IniReadValue("config", "TagPrintName"); }
            set { new INIFile().IniWriteValue("config", "TagPrintName", value); }
        }

        /// <summary>
        /// 标签USB打印机识别码
        /// </summary>
        public static int TagVID
        {
            get
            {
                int value = 0;
                // Decimal-only parsing, as with the ticket printers' VID keys; any other text
                // gives 0.
                int.TryParse(new INIFile().IniReadValue("config", "TagVID"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TagVID", value.ToString()); }
        }

        /// <summary>
        /// 标签USB打印机识别码
        /// </summary>
        public static int TagPID
        {
            get
            {
                int value = 0;
                // Read from its own key, so TagVID and TagPID can be set one at a time.
                int.TryParse(new INIFile().IniReadValue("config", "TagPID"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TagPID", value.ToString()); }
        }

        /// <summary>
        /// 标签横向打印机
        /// </summary>
        public static int TagLandscape
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "TagLandscape"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "TagLandscape", value.ToString()); }
        }

        /// <summary>
        /// 轻标签机名称
        /// </summary>
        public static string LightTagPrintName
        {
            // A separate key from TagPrintName, so the light tag printer and the tag printer can
            // name different devices.
            get { return new INIFile().IniReadValue("config", "LightTagPrintName"); }
            set { new INIFile().IniWriteValue("config", "LightTagPrintName", value); }
        }

        /// <summary>
        /// 轻标签USB打印机识别码
        /// </summary>
        public static int LightTagVID
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "LightTagVID"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "LightTagVID", value.ToString()); }
        }

        /// <summary>
        /// 轻标签USB打印机识别码
        /// </summary>
        public static int LightTagPID
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "LightTagPID"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "LightTagPID", value.ToString()); }
        }

        /// <summary>
        /// 轻标签横向打印机
        /// </summary>
        public static int LightTagLandscape
        {
            get
            {
                int value = 0;
                int.TryParse(new INIFile().IniReadValue("config", "LightTagLandscape"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "LightTagLandscape", value.ToString()); }
        }

        /// <summary>
        /// 轻标签本地打印机型号 
        /// </summary>
        public static string ModelID
        {
            // Stored as text under the plain key ModelID, which carries no light-tag prefix, so
            // any other code writing ModelID in section config shares this value.
            get { return new INIFile().IniReadValue("config", "ModelID"); }
            set { new INIFile().IniWriteValue("config", "ModelID", value); }
        }

        /// <summary>
        /// 是否开启打印轻标签
        /// 0不开启
        /// 1开启
        /// </summary>
        public static int IsOpenLightTagPrint
        {
            get
            {
                int value = 0;
                // Anything other than a parsable integer reads as 0, leaving light tag printing
                // off.
                int.TryParse(new INIFile().IniReadValue("config", "IsOpenLightTagPrint"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "IsOpenLightTagPrint", value.ToString()); }
        }

        /// <summary>
        /// 轻标签打印份数
        /// </summary>
        public static int LightTagPrintNum
        {
            get
            {
                int value = 0;
                // Light tag copy count; an out-of-range value such as "99999999999" fails to parse
                // and gives 0.
                int.TryParse(new INIFile().IniReadValue("config", "LightTagPrintNum"), out value);
                return value;
            }
            set { new INIFile().IniWriteValue("config", "LightTagPrintNum", value.ToString()); }
        }
    }
}
