/*
 * Exposes local cashier options as static properties stored in the "config" section of an INI
 * file. Every get and set creates a new INIFile and reads or writes a single key, so nothing is
 * cached and a write shows on the next read. Numeric getters parse with TryParse and fall back to
 * 0 when the key is missing or malformed. String getters return IniReadValue's result as it is,
 * and setters write numbers with ToString.
 */
namespace PosCashier
{
    /// <summary>
    /// 本地配置
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// 是否（打印/封单）
        /// </summary>
        public static byte IsPrint
        {
            // TryParse leaves 0 on failure. For example, a stored "1" gives 1, while "yes" or
            // "300" (past byte's 0–255 range) gives 0.
            get
            {
                byte isPrint = 0;
                byte.TryParse(new INIFile().IniReadValue("config", "IsPrint"), out isPrint);
                return isPrint;
            }
            set
            {
                // Writes through on every assignment; byte.ToString produces plain digits that the
                // getter parses back.
                new INIFile().IniWriteValue("config", "IsPrint", value.ToString());
            }
        }

        /// <summary>
        /// 打印机
        /// </summary>
        public static string PrintName
        {
            get
            {
                // Returned as read, with no default applied here.
                return new INIFile().IniReadValue("config", "PrintName");
            }
            set
            {
                new INIFile().IniWriteValue("config", "PrintName", value);
            }
        }

        /// <summary>
        /// 厨房打印机
        /// </summary>
        public static string OtherPrintName
        {
            get
            {
                return new INIFile().IniReadValue("config", "OtherPrintName");
            }
            set
            {
                new INIFile().IniWriteValue("config", "OtherPrintName", value);
            }
        }

        /// <summary>
        /// 打印份数
        /// </summary>
        public static int TicketCount
        {
            // A stored "2" gives 2; an empty or missing key gives 0.
            get
            {
                int ticketCount = 0;
                int.TryParse(new INIFile().IniReadValue("config", "TicketCount"), out ticketCount);
                return ticketCount;
            }
            set
            {
                new INIFile().IniWriteValue("config", "TicketCount", value.ToString());
            }
        }

        /// <summary>
        /// 打印纸张大小
        /// </summary>
        public static int PrintSize
        {
            // Same fallback: anything that is not an int reads as 0.
            get
            {
                int printSize = 0;
                int.TryParse(new INIFile().IniReadValue("config", "PrintSize"), out printSize);
                return printSize;
            }
            set
            {
                new INIFile().IniWriteValue("config", "PrintSize", value.ToString());
            }
        }

        /// <summary>
        /// 是否显示客显
        /// </summary>
        public static byte IsDisplayCom
        {
            // Parsed as a byte in the same way as IsPrint, so values above 255 also read as 0.
            get
            {
                byte isDisplayCom = 0;
                byte.TryParse(new INIFile().IniReadValue("config", "IsDisplayCom"), out isDisplayCom);
                return isDisplayCom;
            }
            set
            {
                new INIFile().IniWriteValue("config", "IsDisplayCom", value.ToString());
            }
        }

        /// <summary>
        /// 客显串口
        /// </summary>
        public static string GuestDisplayCom
        {
            get
            {
                return new INIFile().IniReadValue("config", "GuestDisplayCom");
            }
            set
            {
                new INIFile().IniWriteValue("config", "GuestDisplayCom", value);
            }
        }

        /// <summary>
        /// IC卡机是否启用
        /// </summary>
        public static int IsEnableICCard
        {
            // int parse with 0 as the fallback, so a missing key reads the same as a stored "0".
            get
            {
                int isEnableICCard = 0;
                int.TryParse(new INIFile().IniReadValue("config", "IsEnableICCard"), out isEnableICCard);
                return isEnableICCard;
            }
            set
            {
                new INIFile().IniWriteValue("config", "IsEnableICCard", value.ToString());
            }
        }

        /// <summary>
        /// IC卡机类型：yangmao：洋帽卡机；readcard：读卡器
        /// </summary>
        public static string ICCardType
        {
            // Any string is stored and returned; nothing here limits it to the two values in the
            // summary.
            get
            {
                return new INIFile().IniReadValue("config", "ICCardType");
            }
            set
            {
                new INIFile().IniWriteValue("config", "ICCardType", value);
            }
        }

        /// <summary>
        /// IC卡机串口
        /// </summary>
        public static string ICCardCom
        {
            get
            {
                return new INIFile().IniReadValue("config", "ICCardCom");
            }
            set
            {
                new INIFile().IniWriteValue("config", "ICCardCom", value);
            }
        }

        /// <summary>
        /// IC卡机波特率
        /// </summary>
        public static string ICCardBaudRate
        {
            // Kept as text and not validated or converted here.
            get
            {
                return new INIFile().IniReadValue("config", "ICCardBaudRate");
            }
            set
            {
                new INIFile().IniWriteValue("config", "ICCardBaudRate", value);
            }
        }
    }
}
