/*
 * Declares the reader-level calls of ICCardM1.dll for M1 cards. rf_init gives the handle that
 * rf_exit, rf_beep, rf_load_key and the mifareone card calls take. rf_load_key takes a mode and a
 * sector number, the same pair that mifareone.rf_authentication takes.
 */
using System;
using System.Runtime.InteropServices;

namespace poscashier
{
    /// <summary>
    /// M1卡读卡器的设备函数（ICCardM1.dll）
    /// </summary>
    public class ICCardM1
    {
        /// <summary>
        /// 打开读卡器，返回设备句柄，小于等于0为失败
        /// </summary>
        [DllImport("ICCardM1.dll", EntryPoint = "rf_init")]
        public static extern int rf_init(Int16 port, int baud);

        /// <summary>
        /// Returns Int16, whereas the matching ICCard4442U.ic_exit returns int.
        /// </summary>
        [DllImport("ICCardM1.dll", EntryPoint = "rf_exit")]
        public static extern Int16 rf_exit(int icdev);

        [DllImport("ICCardM1.dll", EntryPoint = "rf_beep")]
        public static extern Int16 rf_beep(int icdev, int msec);

        /// <summary>
        /// 16进制字符串（len个字符）转为字节
        /// </summary>
        [DllImport("ICCardM1.dll", EntryPoint = "a_hex")]
        public static extern Int16 a_hex(byte[] asc, byte[] hex, int len);

        /// <summary>
        /// 字节（len个）转为16进制字符串
        /// </summary>
        [DllImport("ICCardM1.dll", EntryPoint = "hex_a")]
        public static extern Int16 hex_a(byte[] hex, byte[] asc, int len);

        /// <summary>
        /// 把扇区secnr的密码装入读卡器
        /// </summary>
        [DllImport("ICCardM1.dll", EntryPoint = "rf_load_key")]
        public static extern Int16 rf_load_key(int icdev, int mode, int secnr, byte[] key);
    }
}
