/*
 * Drives an LED customer display through the native LED8C_Lib calls. Every public operation opens
 * the COM port parsed from a name such as "COM3", does its work and closes the port again, so no
 * connection stays open between calls. Instance methods use the port name given to the
 * constructor, and the static overloads take it per call. A failed open throws before anything is
 * written, and a failed numeric write closes the port and then throws.
 */
using log4net;
using System;

namespace poscashier
{
    /// <summary>
    /// LED客显
    /// </summary>
    public class CustomerDisplay
    {
        /// <summary>
        /// Port name such as "COM3", set only by the one-argument constructor; the parameterless
        /// constructor leaves it null, so instance methods need the other constructor.
        /// </summary>
        private string _PortName ;
        /// <summary>
        /// 串口
        /// </summary>
        public CustomerDisplay()
        {

        }
        /// <summary>
        /// 串口
        /// </summary>
        public CustomerDisplay(string PortName)
        {
            _PortName = PortName;
        }
        /// <summary>
        /// 显示类型
        /// </summary>
        public enum DisplayType
        {
            /// <summary>
            /// 清除状态
            /// </summary>
            ClearStatus,
            /// <summary>
            /// 价格
            /// </summary>
            Price,
            /// <summary>
            /// 总计
            /// </summary>
            Total,
            /// <summary>
            /// 收款
            /// </summary>
            Recevie,
            /// <summary>
            /// 找零
            /// </summary>
            Change
        }
        /// <summary>
        ///   发送数据
        /// </summary>
        /// <param name="data">数据</param>
        public void sendData(decimal data)
        {
            // Nothing is open yet when this fails, so it throws without calling CloseCom.
            if (!LED8C_Lib.VFD8C_LED8C_OpenCom(getPortNumber(_PortName)))
            {
                throw new Exception("端口号错误，请确认连接。");
            }
            // Clears the display before the new value is written.
            LED8C_Lib.VFD8C_LED8C_Clear();
            // The decimal is written without a format, so 12.5m shows as "12.5" and 3.000m as
            // "3.000", unlike display, which always shows two places.
            if (!LED8C_Lib.VFD8C_LED8C_DisplayNum(data.ToString()))
            {
                // Releases the port before throwing, so the next call can open it again.
                LED8C_Lib.VFD8C_LED8C_CloseCom();
                throw new Exception("无法写入客显，请确认客显是否运行正常。");
            }
            LED8C_Lib.VFD8C_LED8C_CloseCom();
        }
        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="PortName"></param>
        /// <returns></returns>
        public static short getPortNumber(string PortName)
        {
            // Lower-cases the name and strips "com", so "COM3" becomes 3 and "com10" becomes 10;
            // any other leftover text throws FormatException, and numbers outside the short range
            // throw OverflowException.
            return Int16.Parse(PortName.ToLower().Replace("com", ""));
        }
        /// <summary>
        ///   发送数据
        /// </summary>
        /// <param name="data">数据</param>
        public void display(decimal data, DisplayType type)
        {
            if (!LED8C_Lib.VFD8C_LED8C_OpenCom(getPortNumber(_PortName)))
            {
                throw new Exception("端口号错误，请确认连接。");
            }
            LED8C_Lib.VFD8C_LED8C_Clear();
            // Passes the enum's ordinal: ClearStatus 0, Price 1, Total 2, Recevie 3, Change 4.
            LED8C_Lib.VFD8C_LED8C_DisplayChar((short)type);
            // Rounds half away from zero to two places, so 2.345 becomes 2.35 and -2.345 becomes
            // -2.35; "0.00" then pads to two decimals, so 5 is sent as "5.00".
            decimal value = Math.Round(data, 2, MidpointRounding.AwayFromZero);
            if (!LED8C_Lib.VFD8C_LED8C_DisplayNum(value.ToString("0.00")))
            {
                LED8C_Lib.VFD8C_LED8C_CloseCom();
                throw new Exception("无法写入客显，请确认客显是否运行正常。");
            }
            LED8C_Lib.VFD8C_LED8C_CloseCom();
        }
        /// <summary>
        ///  重置
        /// </summary>
        public void Reset()
        {
            if (!LED8C_Lib.VFD8C_LED8C_OpenCom(getPortNumber(_PortName)))
            {
                throw new Exception("端口号错误，请确认连接。");
            }
            // Only the open result decides whether this method throws.
            LED8C_Lib.VFD8C_LED8C_Reset();
            LED8C_Lib.VFD8C_LED8C_CloseCom();
        }
        /// <summary>
        ///   发送数据
        /// </summary>
        /// <param name="data">数据</param>
        public static void display(decimal data, CustomerDisplay.DisplayType type, string PortName)
        {
            // Same steps as the instance display, but it takes the port from the argument and
            // needs no constructed object.
            if (!LED8C_Lib.VFD8C_LED8C_OpenCom(getPortNumber(PortName)))
            {
                throw new Exception("端口号错误，请确认连接。");
            }
            LED8C_Lib.VFD8C_LED8C_Clear();
            LED8C_Lib.VFD8C_LED8C_DisplayChar((short)type);
            decimal value = Math.Round(data, 2, MidpointRounding.AwayFromZero);
            if (!LED8C_Lib.VFD8C_LED8C_DisplayNum(value.ToString("0.00")))
            {
                LED8C_Lib.VFD8C_LED8C_CloseCom();
                throw new Exception("无法写入客显，请确认客显是否运行正常。");
            }
            LED8C_Lib.VFD8C_LED8C_CloseCom();
        }
        /// <summary>
        /// 重置
        /// </summary>
        public static void Reset(string PortName)
        {
            if (!LED8C_Lib.VFD8C_LED8C_OpenCom(getPortNumber(PortName)))
            {
                throw new Exception("端口号错误，请确认连接。");
            }
            LED8C_Lib.VFD8C_LED8C_Reset();
            LED8C_Lib.VFD8C_LED8C_CloseCom();
        }
    }
}
