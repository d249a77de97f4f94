/*
 * Opens a serial reader through ic_init with the given port and baud rate, then reuses the
 * inherited CheckDevice on the handle.
 */
namespace poscashier
{
    /// <summary>
    /// 串口4442卡读卡器：与ICCard4442UMgr相同，但按给定的端口号和波特率打开读卡器
    /// </summary>
    public class ICCard4442Mgr : ICCard4442UMgr
    {
        /// <summary>
        /// 初始化IC卡读卡器
        /// </summary>
        /// <param name="port">串口号，COM3为3</param>
        /// <param name="baudRate">波特率</param>
        public bool IC4442Connect(short port, int baudRate)
        {
            st = 0;
            icdev = ICCard4442U.ic_init(port, baudRate);
            // A handle of zero or less means the port did not open, so CheckDevice is skipped and
            // errMsg carries the failure text.
            if (icdev <= 0)
            {
                errMsg = "打开串口失败！";
                return false;
            }
            return CheckDevice();
        }
    }
}
