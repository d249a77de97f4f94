/*
 * Declares the native entry points of VFD8C_LED8C.dll for the customer display. They open and
 * close a numbered COM port, clear the display, show a numeric string or a type code, and reset
 * it. Each one returns a bool success flag.
 */
using System;
using System.Runtime.InteropServices;

namespace PosCashier
{
    class LED8C_Lib
    {
        [DllImport("VFD8C_LED8C.dll")]
        public static extern bool VFD8C_LED8C_OpenCom(short port);

        [DllImport("VFD8C_LED8C.dll")]
        public static extern bool VFD8C_LED8C_CloseCom();

        [DllImport("VFD8C_LED8C.dll")]
        public static extern bool VFD8C_LED8C_Clear();

        [DllImport("VFD8C_LED8C.dll")]
        public static extern bool VFD8C_LED8C_DisplayNum(string sData);

        [DllImport("VFD8C_LED8C.dll")]
        public static extern bool VFD8C_LED8C_DisplayChar(short Type);

        [DllImport("VFD8C_LED8C.dll")]
        public static extern bool VFD8C_LED8C_Reset();
    }
}
