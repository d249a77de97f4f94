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
            byte[] snr = new byte[30];

            icdev = ICCard4442U.ic_init(port, baudRate);
            if (icdev <= 0)
            {
                errMsg = "打开串口失败！";
                return false;
            }

            byte[] status = new byte[5];
            st = ICCard4442U.get_status(icdev, status);
            if (st != 0)
            {
                //get_status  获取设备状态字节
                errMsg = "获取设备状态失败！";
                return false;
            }
            st = ICCard4442U.srd_ver(icdev, 18, snr);
            if (st != 0)
            {
                errMsg = "读取硬件版本号失败！";
                return false;
            }
            return true;
        }
    }
}
