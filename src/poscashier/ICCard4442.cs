/*
 * Declares the card-level calls of ICCard4442.dll for 4442 memory cards, each taking the device
 * handle returned by ICCard4442U.ic_init.
 */
using System.Runtime.InteropServices;

namespace poscashier
{
    /// <summary>
    /// 4442卡的卡片函数（ICCard4442.dll）
    /// </summary>
    public class ICCard4442
    {
        /// <summary>
        /// 检测卡片：0为已插入4442卡
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "chk_4442")]
        public static extern int chk_4442(int icdev);

        /// <summary>
        /// 核对密码（len个字节）
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "csc_4442")]
        public static extern int csc_4442(int icdev, int len, byte[] psc);

        /// <summary>
        /// data must hold at least len bytes.
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "swr_4442")]
        public static extern int swr_4442(int icdev, int offset, int len, byte[] data);

        /// <summary>
        /// The DLL fills the caller's array in place, so it must be allocated with at least len
        /// bytes before the call.
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "srd_4442")]
        public static extern int srd_4442(int icdev, int offset, int len, byte[] data);

        /// <summary>
        /// 读取密码剩余可试次数
        /// </summary>
        [DllImport("ICCard4442.dll", EntryPoint = "rsct_4442")]
        public static extern int rsct_4442(int icdev, out byte counter);
    }
}
