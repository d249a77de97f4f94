/*
 * Declares the reader-level calls of ICCard4442.dll. ic_init opens the reader and returns the
 * handle that ic_exit, get_status, dv_beep and the ICCard4442 card calls take. asc_hex and hex_asc
 * convert between hex text and bytes without a device.
 */
using System;
using System.Runtime.InteropServices;

namespace poscashier
{
    /// <summary>
    /// 4442卡读卡器的设备函数（ICCard4442.dll）
    /// </summary>
    public class ICCard4442U
    {
        /// <summary>
        /// 打开读卡器，port为0是USB口，n是串口COMn；返回设备句柄，小于等于0为失败
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "ic_init")]
        public static extern int ic_init(Int16 port, int baud);

        /// <summary>
        /// The DLL writes the status into the caller's array, so it must be allocated before the
        /// call.
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "get_status")]
        public static extern int get_status(int icdev, byte[] status);

        /// <summary>
        /// ver is filled in place and needs room for len bytes.
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "srd_ver")]
        public static extern int srd_ver(int icdev, int len, byte[] ver);

        [DllImport("ICCard4442.dll", EntryPoint = "ic_exit")]
        public static extern int ic_exit(int icdev);

        [DllImport("ICCard4442.dll", EntryPoint = "dv_beep")]
        public static extern int dv_beep(int icdev, int time);

        /// <summary>
        /// 16进制字符串（len个字符）转为字节
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "asc_hex")]
        public static extern int asc_hex(byte[] asc, byte[] hex, int len);

        /// <summary>
        /// 字节（len个）转为16进制字符串
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "hex_asc")]
        public static extern int hex_asc(byte[] hex, byte[] asc, int len);
    }
}
