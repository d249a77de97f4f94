/*
 * Declares the exported functions of a native display library: open a serial port by number,
 * clear, reset or show data, then close it, each returning a success flag.
 */
using System;
using System.Runtime.InteropServices;

namespace poscashier
{
    class LED8C_Lib
    {
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_OpenCom")]
        public static extern bool VFD8C_LED8C_OpenCom(Int16 port);

        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_CloseCom")]
        public static extern bool VFD8C_LED8C_CloseCom();

        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Clear")]
        public static extern bool VFD8C_LED8C_Clear();

        /// <summary>
        /// The string is marshaled with DllImport's default ANSI charset, one byte per character.
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayNum")]
        public static extern bool VFD8C_LED8C_DisplayNum(String sData);

        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayChar")]
        public static extern bool VFD8C_LED8C_DisplayChar(Int16 Type);

        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Reset")]
        public static extern bool VFD8C_LED8C_Reset();
    }
}
