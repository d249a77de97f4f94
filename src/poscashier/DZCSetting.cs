using System.IO.Ports;
using System.Windows.Forms;

namespace poscashier
{
    /// <summary>
    /// 电子秤设置
    /// </summary>
    public class DZCSetting
    {
        /// <summary>
        /// 是否启用电子秤
        /// </summary>
        public string IsOpenDZC { get; set; }

        /// <summary>
        /// 电子秤接口类型
        /// </summary>
        public string DZCType { get; set; }

        /// <summary>
        /// 电子秤COM口
        /// </summary>
        public string DZCCom { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public string DZCBaudRate { get; set; }
    }
}
