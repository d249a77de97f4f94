/*
 * Exposes functions of a native weighing-sensor library and a USB printer library as static extern
 * methods, so the cashier code can call them directly. The sensor side is opened with a port name
 * and baud rate, then queried or commanded. It can also push readings back through callbacks
 * registered with __SetCallBackFunc. The printer side works through an integer handle obtained on
 * open.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;


namespace poscashier
{
    class DllClass
    {
        /// <summary>
        /// Shape of a callback the sensor library can invoke with a full reading; parameters are
        /// passed by value in the declared order, so reordering or retyping them breaks the native
        /// call.
        /// </summary>
        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag);
        /// <summary>
        /// Second callback shape, whose strings are marshaled from native ANSI text; after passing
        /// an instance to __SetCallBackFunc, keep a reference to it, since the garbage collector
        /// does not track delegates held by native code.
        /// </summary>
        public delegate void IS1Info(string status, string sign, string Weight, string fUnit, int flag);

        /// <summary>
        /// This import and the printer imports state StdCall and Ansi explicitly; the other sensor
        /// imports rely on the DllImport defaults, which also marshal strings as ANSI.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__Open", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern bool __Open(string CommName, int BaudRate);
        
        [DllImport("SensorDll.dll", EntryPoint = "__Close")]
        public static extern bool __Close();
       
        [DllImport("SensorDll.dll", EntryPoint = "__GetWeight")]
        public static extern string __GetWeight();
       
        [DllImport("SensorDll.dll", EntryPoint = "__GetWeightEx")]
        public static extern bool __GetWeightEx(ref StringBuilder ret);
     
        [DllImport("SensorDll.dll", EntryPoint = "__Weight")]
        public static extern bool __Weight(string Id);
        
        [DllImport("SensorDll.dll", EntryPoint = "__SetUnitValue")]
        public static extern bool __SetUnitValue(UInt16 value, string Id);
        
        [DllImport("SensorDll.dll", EntryPoint = "__Zero")]
        public static extern bool __Zero(string Id);
        
        [DllImport("SensorDll.dll", EntryPoint = "__Tare")]
        public static extern bool __Tare(string Id);
        
        [DllImport("SensorDll.dll", EntryPoint = "__SetCallBackFunc")]
        public static extern void __SetCallBackFunc(string funcId, Delegate funcInfo);
       
        [DllImport("SensorDll.dll", EntryPoint = "__ChangeProtocol")]
        public static extern bool __ChangeProtocol(UInt16 value);
        
        [DllImport("SensorDll.dll", EntryPoint = "__EnumUsbDeviceStr")]
        public static extern bool __EnumUsbDeviceStr(ref StringBuilder devs);
        
        [DllImport("SensorDll.dll", EntryPoint = "__SetCommMode")]
        public static extern bool __SetCommMode(UInt16 iMode);
        
        [DllImport("SensorDll.dll", EntryPoint = "__SetUsbDeviceStr")]
        public static extern bool __SetUsbDeviceStr(string sDev);

        /// <summary>
        /// Returns an int handle that uniWrite and uniClose take as fs, so open must come before
        /// any write or close.
        /// </summary>
        [DllImport("JsPrinterDll.dll", EntryPoint = "uniOpenUsb", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int uniOpenUsb();

        [DllImport("JsPrinterDll.dll", EntryPoint = "uniWrite", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int uniWrite(int fs,Byte[] SendBuf, int num);

        [DllImport("JsPrinterDll.dll", EntryPoint = "uniClose", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern bool uniClose(int fs);
        [DllImport("JsPrinterDll.dll", EntryPoint = "uniOpenUsbByVidPid", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int uniOpenUsbByVidPid(int vid,int pid);
    }
}
