using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Permissions;

namespace poscashier
{
    /// <summary>
    /// 用于注册和取消注册系统级热键
    /// </summary>
    public class HotKey
    {
        /// <summary>
        /// The values match the Win32 MOD_ flags and combine with |, so Ctrl | Shift is 6.
        /// </summary>
        [Flags]
        public enum KeyModifiers
        {
            None = 0,
            Alt = 1,
            Ctrl = 2,
            Shift = 4,
            WindowsKey = 8
        }

        /// <summary>
        /// 定义系统热键
        /// </summary>
        /// <param name="hWnd">要定义热键的窗口句柄</param>
        /// <param name="id">定义热键ID</param>
        /// <param name="fsModifiers">热键标识</param>
        /// <param name="vk"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk);
        /// <summary>
        /// 取消定义的系统热键
        /// </summary>
        /// <param name="hWnd">要取消热键的窗口句柄</param>
        /// <param name="id">要取消的热键ID</param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
        /// <summary>
        /// 添加热键
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="id"></param>
        /// <param name="fsModifiers"></param>
        /// <param name="vk"></param>
        /// <returns></returns>
        public static bool AddHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk)
        {
            // Returns false when the combination is already registered by this or another
            // application. The error code is read with Marshal.GetLastWin32Error. On a press, the
            // window receives WM_HOTKEY carrying id.
            return RegisterHotKey(hWnd, id, fsModifiers, vk);
        }
        /// <summary>
        /// 卸载热键
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool CancelHotKey(IntPtr hWnd, int id)
        {
            // hWnd and id must match the pair used in AddHotKey.
            return UnregisterHotKey(hWnd, id);
        }

        /// <summary>
        /// 移除保留热键
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool RemoveHotKey(IntPtr hWnd, int id)
        {
            // Makes the same call as CancelHotKey.
            return UnregisterHotKey(hWnd, id);
        }

         
    }
}
