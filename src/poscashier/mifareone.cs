/*
 * Declares the card-level calls of ICCardM1.dll for M1 cards, each taking a handle from
 * ICCardM1.rf_init. The serial number that rf_anticoll writes out is the value rf_select takes in.
 * rf_authentication takes a mode and a sector number, like ICCardM1.rf_load_key. rf_read and
 * rf_write each move one 16-byte block through the caller's array.
 */
using System;
using System.Runtime.InteropServices;

namespace poscashier
{
    /// <summary>
    /// M1卡的卡片函数（ICCardM1.dll）
    /// </summary>
    public class mifareone
    {
        [DllImport("ICCardM1.dll", EntryPoint = "rf_reset")]
        public static extern Int16 rf_reset(int icdev, int msec);

        [DllImport("ICCardM1.dll", EntryPoint = "rf_request")]
        public static extern Int16 rf_request(int icdev, int mode, out UInt16 tagtype);

        [DllImport("ICCardM1.dll", EntryPoint = "rf_anticoll")]
        public static extern Int16 rf_anticoll(int icdev, int bcnt, out uint snr);

        [DllImport("ICCardM1.dll", EntryPoint = "rf_select")]
        public static extern Int16 rf_select(int icdev, uint snr, out byte size);

        [DllImport("ICCardM1.dll", EntryPoint = "rf_authentication")]
        public static extern Int16 rf_authentication(int icdev, int mode, int secnr);

        /// <summary>
        /// 读块adr的16个字节
        /// </summary>
        [DllImport("ICCardM1.dll", EntryPoint = "rf_read")]
        public static extern Int16 rf_read(int icdev, int adr, byte[] data);

        /// <summary>
        /// 写块adr的16个字节
        /// </summary>
        [DllImport("ICCardM1.dll", EntryPoint = "rf_write")]
        public static extern Int16 rf_write(int icdev, int adr, byte[] data);
    }
}
