/*
 * Backs a settings page. It fills lists of printers, free serial ports and USB print devices for
 * the page, and offers page-callable methods that read and write values on Setting for the
 * customer display, receipt, label and IC card hardware. Nearly every save or get method answers
 * with a serialized ToResultJson: it starts as a failure (status 0) and becomes status 1 with code
 * "000000" only when every step succeeds, so any exception still returns the failure object. The
 * update methods share updateDir and nodeDic. DownLoadUpdate stores the update list,
 * DownLoadUpdateThread downloads into updateDir, FileCompleted runs CreateUpdateList and then
 * calls the page script, and AutoUpdate launches the updater.
 */
using DSkin.Forms;
using Newtonsoft.Json;
using poscashier.DTO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Linq;
using System.Net;
using System.IO.Ports;
using System.IO;
using System.Text;
using System.Threading;
using System.Management;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DSkin.DirectUI;
namespace poscashier.pages
{
    /// <summary>
    /// The lazily created collections below are each built with this page and a name ("Prints",
    /// "TagPrints", "Coms") and are filled from local hardware queries.
    /// </summary>
    public class settings : MiniBlinkPage
    {

        private MiniBlinkCollection<string> prints;
        private MiniBlinkCollection<PnpDto> tagPrints;
        private MiniBlinkCollection<string> coms;
        /// <summary>
        /// Ends with a separator so that file names can be appended directly, as in updateDir +
        /// "update.zip".
        /// </summary>
        private string updateDir = Application.StartupPath + "\\update\\";
        /// <summary>
        /// Stays null until DownLoadUpdate parses the update JSON. DownLoadUpdateThread and
        /// CreateUpdateList read it later, so both check for null and for each key before use.
        /// </summary>
        private Dictionary<string, string> nodeDic = null;

        /// <summary>
        /// Win32 ShellExecute, used only by AutoUpdate. Its return handle is ignored there.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpszOp, string lpszFile, string lpszParams, string lpszDir, ShowWindowCommands FsShowCmd);
        public settings()
        {
            try
            {
                // The default printer's name goes into the list first, so it is always the first
                // entry when enumeration succeeds.
                PrintDocument printDoc = new PrintDocument();
                Prints.Add(printDoc.PrinterSettings.PrinterName);
                foreach (string strPrint in PrinterSettings.InstalledPrinters)
                {
                    // Reads the field directly. The Prints getter above has already created it,
                    // and this check keeps the default printer from being added a second time when
                    // the installed list repeats it.
                    if (!prints.Contains(strPrint))
                        Prints.Add(strPrint);
                }
            }
            catch (Exception ex)
            {
                // A failure only leaves the printer list short. Construction goes on, and serial
                // ports are still loaded.
                LoggerHelper.Error("打印机列表数据", ex);
            }
            // Serial ports are probed once while the page is built. The page can call
            // LoadSerialPort again later to refresh the list.
            LoadSerialPort();
        }

        public MiniBlinkCollection<string> Prints
        {
            get
            {
                // Created on first access and then reused, so the constructor and any later reader
                // share one collection.
                if (this.prints == null)
                {
                    this.prints = new MiniBlinkCollection<string>(this, "Prints");
                }
                return this.prints;
            }
        }

        public MiniBlinkCollection<PnpDto> TagPrints
        {
            get
            {
                if (this.tagPrints == null)
                {
                    // Devices are enumerated only on the first read. Later reads return the cached
                    // collection, so a printer plugged in afterwards shows up only on a new
                    // settings instance.
                    this.tagPrints = new MiniBlinkCollection<PnpDto>(this, "TagPrints");
                    try
                    {
                        // WhoUsbDevicePrint returns null rather than an empty list when nothing is
                        // found, hence the null check.
                        var pnps = WhoUsbDevicePrint();
                        if (pnps != null && pnps.Any())
                        {
                            foreach (var p in pnps)
                            {
                                // PnPEntityInfo holds UInt16 IDs, which widen implicitly into the
                                // int VID and PID properties. An ID string without a VID/PID
                                // pattern gives 0 for both.
                                var dto = new PnpDto();
                                dto.Name = p.Name;
                                dto.PID = p.ProductID;
                                dto.VID = p.VendorID;
                                tagPrints.Add(dto);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.Error("usb打印机列表", ex);
                    }
                }
                // If enumeration throws, the collection keeps whatever was added before the
                // failure, possibly nothing.
                return this.tagPrints;
            }
        }

        #region 串口端口

        /// <summary>
        /// 获取所有串口列表
        /// </summary>
        [JSFunction]
        public bool LoadSerialPort()
        {
            // A port is listed only if it can be opened right now. A port held by another program,
            // or one whose Open throws, is skipped silently by the inner catch. The method returns
            // true on every path, including when the listing itself fails.
            try
            {
                Coms.Clear();
                string[] portNames = SerialPort.GetPortNames();
                StringBuilder sb = new StringBuilder();
                foreach (string item in portNames)
                {
                    try
                    {
                        SerialPort sp = new SerialPort(item);
                        sp.Open();
                        if (sp.IsOpen)
                        {
                            Coms.Add(item);
                            sp.Close();
                        }
                    }
                    catch
                    {
                    }
                }
                // Changes are committed once, after the whole loop, rather than once for each
                // port.
                Coms.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("串口列表", ex);
            }
            return true;
        }

        public MiniBlinkCollection<string> Coms
        {
            get
            {
                if (this.coms == null)
                {
                    this.coms = new MiniBlinkCollection<string>(this, "Coms");
                }
                return this.coms;
            }
        }

        #endregion

        #region 客显设置相关
        /// <summary>
        /// 保存显示设置
        /// </summary>
        /// <param name="inputJson"></param>
        /// <returns></returns>
        [JSFunction]
        public string SaveDisplaySetting(string inputJson)
        {
            // Both fields are copied only after the JSON deserializes. Input of "null" gives a
            // null object, and the resulting exception falls through to the failure result.
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                var data = JsonConvert.DeserializeObject<DisplaySetting>(inputJson);
                Setting.IsDisplayCom = data.IsDisplayCom;
                Setting.GuestDisplayCom = data.GuestDisplayCom;
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 获取显示设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetDisplaySetting()
        {
            // The reply's data object uses the same property names that SaveDisplaySetting reads,
            // so the page can send back what it loaded.
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                result.data = new
                {
                    IsDisplayCom = Setting.IsDisplayCom,
                    GuestDisplayCom = Setting.GuestDisplayCom
                };
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }


        /// <summary>
        /// 测试多种形式的LED.
        /// </summary>
        [JSFunction]
        public void TestDisplay(float data, string type, string port)
        {
            // Sends a test amount to the customer display. Every failure is swallowed, and nothing
            // is reported to the caller.
            try
            {
                // Enum.Parse needs type to match a DisplayType member name, case-sensitive by
                // default. An unknown name throws and is ignored.
                var displayType = (CustomerDisplay.DisplayType)Enum.Parse(typeof(CustomerDisplay.DisplayType), type);
                // The float from the page becomes decimal here. For example, 12.5f is shown as
                // 12.5m.
                CustomerDisplay.display((decimal)data, displayType, port);
            }
            catch
            {
                return;
            }
        }
        #endregion

        #region 打印设置

        /// <summary>
        /// 保存打印设置
        /// </summary>
        /// <param name="inputJson"></param>
        /// <returns></returns>
        [JSFunction]
        public string NewSavePrintSetting(string inputJson)
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                // The fields are validated before most of them are stored. Any validation failure
                // returns at once with a specific message.
                var data = JsonConvert.DeserializeObject<NewPrintSetting>(inputJson);

                // These two values are written before validation runs, so they change even when
                // the request is rejected below. All other printer fields change only after both
                // checks pass.
                Setting.IsOpenOnePrint = data.IsOpenOnePrint;
                Setting.OneType = data.OneType;

                // Each enabled printer must have the field its connection type needs: a printer
                // name for a driver printer, a code for a cloud printer, an IP for a network
                // printer. Other type values pass without a check.
                if (data.IsOpenOnePrint == 1)
                {
                    switch (data.OneType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint:
                            if (string.IsNullOrEmpty(data.OnePrintName))
                                return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "请选择驱动打印机"));
                            break;
                        case (int)PrinterOneAndTwoType.CloudPrint:
                            if (string.IsNullOrEmpty(data.OnePrintCode))
                                return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "请输入云打印编码"));
                            break;
                        case (int)PrinterOneAndTwoType.NetWorkPrint:
                            if (string.IsNullOrEmpty(data.OnePrintIp))
                                return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "请输入网络打印机IP"));
                            break;
                    }
                }
                // The second printer is checked by the same rules, using its own Two* fields.
                if (data.IsOpenTwoPrint == 1)
                {
                    switch (data.TwoType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint:
                            if (string.IsNullOrEmpty(data.TwoPrintName))
                                return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "请选择驱动打印机"));
                            break;
                        case (int)PrinterOneAndTwoType.CloudPrint:
                            if (string.IsNullOrEmpty(data.TwoPrintCode))
                                return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "请输入云打印编码"));
                            break;
                        case (int)PrinterOneAndTwoType.NetWorkPrint:
                            if (string.IsNullOrEmpty(data.TwoPrintIp))
                                return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "请输入网络打印机IP"));
                            break;
                    }
                }

                // Both printers' full settings are stored even when a printer is disabled, so a
                // disabled printer keeps its values for later.
                Setting.OnePrintName = data.OnePrintName;
                Setting.OneBrandModel = data.OneBrandModel;
                Setting.OnePrintCode = data.OnePrintCode;
                Setting.OnePrintIp = data.OnePrintIp;
                Setting.OnePrintNum = data.OnePrintNum;
                Setting.OneInterval = data.OneInterval;
                Setting.OneSize = data.OneSize;
                Setting.OneFeed = data.OneFeed;
                Setting.OneCut = data.OneCut;
                Setting.OneFunc = data.OneFunc;

                Setting.IsOpenTwoPrint = data.IsOpenTwoPrint;
                Setting.TwoType = data.TwoType;
                Setting.TwoPrintName = data.TwoPrintName;
                Setting.TwoBrandModel = data.TwoBrandModel;
                Setting.TwoPrintCode = data.TwoPrintCode;
                Setting.TwoPrintIp = data.TwoPrintIp;
                Setting.TwoPrintNum = data.TwoPrintNum;
                Setting.TwoInterval = data.TwoInterval;
                Setting.TwoSize = data.TwoSize;
                Setting.TwoFeed = data.TwoFeed;
                Setting.TwoCut = data.TwoCut;
                Setting.TwoFunc = data.TwoFunc;

                //标签 不启用
                Setting.IsPrint = (byte)IsAutoPrintType.IsNotAutoPrint;
                // Saving here always turns label auto-printing off and clears its printer name,
                // overriding what SavePrintSetting stored.
                Setting.PrintName = "";

                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                return JsonConvert.SerializeObject(result);
            }
            catch (Exception ex)
            {
                // The exception is not logged. The caller only sees the generic failure message.
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 加载打印设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string NewGetPrintSetting()
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                // The brand is returned as OnePrintBrand and TwoPrintBrand, while
                // NewSavePrintSetting reads it as OneBrandModel and TwoBrandModel. The page must
                // map these names itself when it saves back what it loaded.
                result.data = new
                {
                    IsOpenOnePrint = Setting.IsOpenOnePrint,
                    OneType = Setting.OneType,
                    OnePrintName = Setting.OnePrintName,
                    OnePrintBrand = Setting.OneBrandModel,
                    OnePrintCode = Setting.OnePrintCode,
                    OnePrintIp = Setting.OnePrintIp,
                    OnePrintNum = Setting.OnePrintNum,
                    OneInterval = Setting.OneInterval,
                    OneSize = Setting.OneSize,
                    OneFeed = Setting.OneFeed,
                    OneCut = Setting.OneCut,
                    OneFunc = Setting.OneFunc,

                    IsOpenTwoPrint = Setting.IsOpenTwoPrint,
                    TwoType = Setting.TwoType,
                    TwoPrintName = Setting.TwoPrintName,
                    TwoPrintBrand = Setting.TwoBrandModel,
                    TwoPrintCode = Setting.TwoPrintCode,
                    TwoPrintIp = Setting.TwoPrintIp,
                    TwoPrintNum = Setting.TwoPrintNum,
                    TwoInterval = Setting.TwoInterval,
                    TwoSize = Setting.TwoSize,
                    TwoFeed = Setting.TwoFeed,
                    TwoCut = Setting.TwoCut,
                    TwoFunc = Setting.TwoFunc,
                };
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 网络打印机判断
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string NewCheckIPPrint(string ip)
        {
            // Expects a JSON object with an "ip" key holding "host,port". A missing key, bad JSON
            // or a non-numeric port throws here, and nothing in this method catches it.
            var piDataJson = JsonConvert.DeserializeObject<Dictionary<string, string>>(ip);
            var ips = piDataJson["ip"].Split(',');

            // Exactly two comma-separated parts are accepted. For "h" with no port, or for three
            // parts, the printer is reported offline without any connection attempt.
            if (ips.Length != 2)
            {
                return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "打印机不在线"));
            }
            PrinterCheck check = new PrinterCheck(ips[0], Convert.ToInt32(ips[1]));
            // The check runs on a background thread, and Join then blocks this call until the
            // check finishes. The caller therefore gets the answer synchronously, after at most
            // about half a second of connect wait.
            Thread pd = new Thread(new ThreadStart(check.CheckPrint));
            pd.IsBackground = true;
            pd.Start();
            pd.Join();

            // msg is already a serialized ToResultJson, written by CheckPrint before Join returns.
            return check.msg;
        }

        /// <summary>
        /// Carries the target and the result across the thread boundary, because ThreadStart takes
        /// no arguments and returns nothing.
        /// </summary>
        public class PrinterCheck
        {
            public string ip = "";
            public int port = 0;
            /// <summary>
            /// Empty until CheckPrint has run. After that it holds the JSON result string.
            /// </summary>
            public string msg = "";
            public PrinterCheck(string ip, int port)
            {
                this.ip = ip; this.port = port;
            }
            /// <summary>
            /// Thread entry point. It stores the check result in msg so that the starting thread
            /// can read it after Join.
            /// </summary>
            public void CheckPrint() { msg = CheckWorkPrint(ip, port); }

            /// <summary>
            /// 判断打印机是否在线
            /// </summary>
            /// <returns></returns>
            public string CheckWorkPrint(string ip, int port)
            {
                //创建Socket
                System.Net.Sockets.Socket s = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                // The socket is always closed in finally, whether the connection succeeded, timed
                // out or threw.
                try
                {
                    //设置连接超时时间（毫秒）
                    IAsyncResult result = s.BeginConnect(IPAddress.Parse(ip), port, null, null);
                    //等待0.5秒
                    result.AsyncWaitHandle.WaitOne(500, true);

                    //判断是否成功连接
                    if (result.IsCompleted && s.Connected)
                    {
                        // Success needs both the completed async connect and a connected socket.
                        // Completion alone can mean a refused connection.
                        return JsonConvert.SerializeObject(new ToResultJson(1, "000000", "已成功连接打印机"));
                    }
                    else
                    {
                        // Reached when the 500 ms wait ends before the connect finishes, or when
                        // it finished without connecting.
                        return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "打印机不在线"));
                    }
                }
                catch (Exception)
                {
                    // IPAddress.Parse accepts only a literal address. A host name or a malformed
                    // IP throws and lands here as offline.
                    return JsonConvert.SerializeObject(new ToResultJson(0, "009902", "打印机不在线"));
                }
                finally
                {
                    s.Close();
                }
            }
        }

        /// <summary>
        /// 保存卡纸打印设置
        /// </summary>
        /// <param name="inputJson"></param>
        /// <returns></returns>
        [JSFunction]
        public string SavePrintSetting(string inputJson)
        {
            // Only the print size is validated. The name, other name, count and auto-print flag
            // are stored as given.
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                var data = JsonConvert.DeserializeObject<PrintSetting>(inputJson);

                // A size of zero or less, including a missing value that deserializes to 0, is
                // rejected with its own message.
                if (data.PrintSize <= 0)
                {
                    result.msg = "请选择打印尺寸";
                    return JsonConvert.SerializeObject(result);
                }

                Setting.IsPrint = data.IsPrint;
                Setting.PrintName = data.PrintName;
                Setting.OtherPrintName = data.OtherPrintName;
                Setting.TicketCount = data.TicketCount;
                Setting.PrintSize = data.PrintSize;

                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 加载打印设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetPrintSetting()
        {
            // The data keys match the PrintSetting fields that SavePrintSetting reads.
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                result.data = new
                {
                    IsPrint = Setting.IsPrint,
                    PrintName = Setting.PrintName,
                    OtherPrintName = Setting.OtherPrintName,
                    TicketCount = Setting.TicketCount,
                    PrintSize = Setting.PrintSize,
                };
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Stores the triplicate printer settings as given, with no validation. Bad JSON returns
        /// the failure result.
        /// </summary>
        [JSFunction]
        public string SaveTriplicatePrintSetting(string inputJson)
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                var data = JsonConvert.DeserializeObject<TriplicatePrintSetting>(inputJson);

                Setting.Triplicate = data.Triplicate;
                Setting.TriplicatePrintName = data.TriplicatePrintName;
                Setting.TriplicateTicketCount = data.TriplicateTicketCount;
                Setting.Landscape = data.Landscape;

                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Its data keys mirror the fields SaveTriplicatePrintSetting reads.
        /// </summary>
        [JSFunction]
        public string GetTriplicatePrintSetting()
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                result.data = new
                {
                    Triplicate = Setting.Triplicate,
                    TriplicatePrintName = Setting.TriplicatePrintName,
                    TriplicateTicketCount = Setting.TriplicateTicketCount,
                    Landscape = Setting.Landscape
                };
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Returns the label printer's name, USB PID and VID, and orientation, under the same names
        /// SaveTagPrintSetting reads.
        /// </summary>
        [JSFunction]
        public string GetTagPrintSetting()
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                result.data = new
                {
                    TagPrintName = Setting.TagPrintName,
                    TagPID = Setting.TagPID,
                    TagVID = Setting.TagVID,
                    TagLandscape = Setting.TagLandscape
                };
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Copies all four label printer fields without validation. The PID and VID come from the
        /// TagPrints entries the page displays.
        /// </summary>
        [JSFunction]
        public string SaveTagPrintSetting(string inputJson)
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                var data = JsonConvert.DeserializeObject<TagPrintSetting>(inputJson);
                Setting.TagVID = data.TagVID;
                Setting.TagPrintName = data.TagPrintName;
                Setting.TagPID = data.TagPID;
                Setting.TagLandscape = data.TagLandscape;
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }


        /// <summary>
        /// Returns the light-tag printer's identity together with its enable flag, model and print
        /// count.
        /// </summary>
        [JSFunction]
        public string GetLightTagPrintSetting()
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                result.data = new
                {
                    LightTagPrintName = Setting.LightTagPrintName,
                    LightTagPID = Setting.LightTagPID,
                    LightTagVID = Setting.LightTagVID,
                    LightTagLandscape = Setting.LightTagLandscape,
                    IsOpenLightTagPrint = Setting.IsOpenLightTagPrint,
                    ModelID = Setting.ModelID,
                    LightTagPrintNum = Setting.LightTagPrintNum
                };
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Copies the seven light-tag fields unchanged. An unreadable request leaves every stored
        /// value as it was.
        /// </summary>
        [JSFunction]
        public string SaveLightTagPrintSetting(string inputJson)
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                var data = JsonConvert.DeserializeObject<LightTagPrintSetting>(inputJson);
                Setting.LightTagVID = data.LightTagVID;
                Setting.LightTagPrintName = data.LightTagPrintName;
                Setting.LightTagPID = data.LightTagPID;
                Setting.LightTagLandscape = data.LightTagLandscape;
                Setting.IsOpenLightTagPrint = data.IsOpenLightTagPrint;
                Setting.ModelID = data.ModelID;
                Setting.LightTagPrintNum = data.LightTagPrintNum;
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        #endregion

        #region IC卡设置

        /// <summary>
        /// 保存IC卡设置
        /// </summary>
        /// <param name="inputJson"></param>
        /// <returns></returns>
        [JSFunction]
        public string SaveICCardSetting(string inputJson)
        {
            // Stores the reader type, port and baud rate without checking them. InitICCard later
            // depends on ICCardType being non-empty.
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                var data = JsonConvert.DeserializeObject<ICCardSetting>(inputJson);
                Setting.IsEnableICCard = data.IsEnableICCard;
                Setting.ICCardType = data.ICCardType;
                Setting.ICCardCom = data.ICCardCom;
                Setting.ICCardBaudRate = data.ICCardBaudRate;

                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 获取IC卡设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetICCardSetting()
        {
            // The data keys mirror the ICCardSetting fields used by SaveICCardSetting.
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                result.status = 1;
                result.code = "000000";
                result.msg = "操作成功";
                result.data = new
                {
                    IsEnableICCard = Setting.IsEnableICCard,
                    ICCardType = Setting.ICCardType,
                    ICCardCom = Setting.ICCardCom,
                    ICCardBaudRate = Setting.ICCardBaudRate
                };
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// 初始化IC卡
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string InitICCard()
        {
            var result = new ToResultJson(0, "009902", "操作失败");
            try
            {
                // Re-initialising needs a saved reader type, so an empty ICCardType stops here
                // with a prompt to save first.
                if (string.IsNullOrEmpty(Setting.ICCardType))
                {
                    result.msg = "请先保存IC卡的相关设置，再进行此操作！";
                    return JsonConvert.SerializeObject(result);
                }
                // The reader form is put into re-initialise mode before its events are wired and
                // before it is shown.
                ICCardMgrForm iccard = new ICCardMgrForm();
                iccard.ICSwipingType = ICCardSwipingType.ReInitCard;
                // With no reader driver, the dialog closes itself and the message is shown through
                // the page script, inside a double-quoted script string.
                iccard.ICCardNoDriver += (msg) =>
                {
                    iccard.Close();
                    InvokeJS("$.luck.error(\"" + msg + "\")");
                };
                // The card ID is not used. A successful read only shows the message in the page.
                iccard.ICCardReaded += (cardID) =>
                {
                    InvokeJS("$.luck.error(\"初始化成功\")");
                };
                try
                {
                    // ShowDialog blocks until the form closes. Success is then reported whenever
                    // no exception escaped, whether or not a card was actually read.
                    iccard.ShowDialog();
                    result.status = 1;
                    result.code = "000000";
                    result.msg = "操作成功";
                }
                catch (Exception ex)
                {
                    LoggerHelper.Error("初始化IC卡失败", ex);
                }
                return JsonConvert.SerializeObject(result);
            }
            catch
            {
                return JsonConvert.SerializeObject(result);
            }
        }
        #endregion

        #region 软件自动更新


        /// <summary>
        /// 获取升级包及程序的版本信息
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetEditionInfo()
        {
            // Each version is read separately inside one try. If the AutoUpdate.exe lookup fails,
            // VersionExe is still returned and VersionAutoExe keeps its default.
            var ed = new EditionDto();
            try
            {
                // The version of the running assembly, from its assembly metadata.
                ed.VersionExe = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // The file version resource of AutoUpdate.exe in the startup folder, which can
                // differ from the assembly version above.
                ed.VersionAutoExe = FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\AutoUpdate.exe").FileVersion;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("获取客户端版本信息", ex);
            }
            return JsonConvert.SerializeObject(ed);

        }


        /// <summary>
        /// 下载升级包
        /// </summary>
        [JSFunction]
        public void DownLoadUpdate(string updateDic, string downloadUrl)
        {
            try
            {
                // The security setup runs only when the folder is first created. An existing
                // folder is reused as it is.
                if (!Directory.Exists(updateDir))
                {
                    Directory.CreateDirectory(updateDir);
                    SecureHelper.AddSecurityControllFile(updateDir);
                }
                // Stored globally with a trailing slash, so relative names can be appended. For
                // example, "base" plus "v2/update.zip" becomes "base/v2/update.zip".
                GlobalSettings.poscashierUpdateUrl = downloadUrl + "/";
                // Replaces any earlier update list. The values are treated as paths relative to
                // the URL above.
                nodeDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(updateDic);
                // Called directly on the current thread despite its name. Only the update.zip
                // transfer inside it runs asynchronously.
                DownLoadUpdateThread();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("自动更新下载数据失败。", ex);
            }
        }

        private void DownLoadUpdateThread()
        {
            // The first client is reserved for the asynchronous package download, which can still
            // be running when the synchronous downloads below start.
            var client = new WebClient();
            string filePath = string.Empty;
            try
            {
                // The package is fetched only when both keys are present. "Verson" must be spelled
                // exactly as the incoming JSON has it.
                if (nodeDic != null && nodeDic.ContainsKey("Verson") && nodeDic.ContainsKey("DownLoad"))
                {
                    // Runs FileCompleted once the package download ends, whether it succeeded,
                    // failed or was cancelled.
                    client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(FileCompleted);
                    filePath = updateDir + "update.zip";
                    // The package is always saved as update.zip, whatever file name the download
                    // path carries.
                    client.DownloadFileAsync(new Uri(GlobalSettings.poscashierUpdateUrl + nodeDic["DownLoad"]), filePath);
                }
                // The updater is saved under the file name from its download path.
                // CreateUpdateList later looks for that same name.
                if (nodeDic != null && nodeDic.ContainsKey("DownLoadUpdateExe"))
                {
                    //发起下载 自动更新的exe
                    filePath = updateDir + Path.GetFileName(nodeDic["DownLoadUpdateExe"]);
                    // A fresh client is needed because one WebClient runs only one operation at a
                    // time, and the first may still be busy with update.zip.
                    client = new WebClient();
                    // FileCompleted of update.zip reads the updater and updatelist.xml: they are fetched here,
                    // before it (it runs on this thread when this call is done), not alongside it.
                    client.DownloadFile(new Uri(GlobalSettings.poscashierUpdateUrl + nodeDic["DownLoadUpdateExe"]),
                       filePath);
                }
                //下载两个updatelist.xml和update.tx文件，下载文件，与更新包放在一起，这两个文件由主程序启动升级程序时使用。
                client = new WebClient();
                //发起下载  下载更新列表xml
                filePath = updateDir + "updatelist.xml";
                // updatelist.xml and update.txt are downloaded on every call, even when nodeDic is
                // null or lacks the package keys.
                client.DownloadFile(new Uri(GlobalSettings.poscashierUpdateUrl + "updatelist.xml"), filePath);

                client = new WebClient();
                //发起下载  下载update.txt
                filePath = updateDir + "update.txt";
                client.DownloadFile(new Uri(GlobalSettings.poscashierUpdateUrl + "update.txt"), filePath);
            }
            catch (Exception ex)
            {
                // A failed synchronous download stops the remaining ones. An asynchronous package
                // download already started keeps running.
                LoggerHelper.Error("自动更新下载数据失败。", ex);
            }
        }

        /// <summary>
        /// Handler for the update.zip download. Only a download with no error goes on to update the
        /// updater and notify the page.
        /// </summary>
        private void FileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // On error the page is never told, so it receives no updateDown call for that attempt.
            if (e.Error != null)
                return;
            // Runs before the page is notified, so the updater and updatelist.xml are prepared by
            // the time updateDown runs.
            CreateUpdateList();
            InvokeJS("updateDown()");
        }

        /// <summary>
        /// Has an effect only when the update list named a new updater and that file was actually
        /// downloaded. Otherwise nothing changes.
        /// </summary>
        private void CreateUpdateList()
        {
            try
            {
                if (nodeDic != null && nodeDic.ContainsKey("DownLoadUpdateExe") &&
                    File.Exists(updateDir + Path.GetFileName(nodeDic["DownLoadUpdateExe"])))
                {
                    // Overwrites AutoUpdate.exe in the startup folder with the downloaded copy.
                    // This is the program AutoUpdate launches.
                    File.Copy(updateDir + Path.GetFileName(nodeDic["DownLoadUpdateExe"]), Application.StartupPath + "\\AutoUpdate.exe", true);

                    var xml = new XmlDocument();
                    // With a null resolver, the loader does not fetch any external resources the
                    // XML refers to.
                    xml.XmlResolver = null;
                    xml.Load(updateDir + "updatelist.xml");
                    // If updatelist.xml lacks this node, the cast yields null and SetAttribute
                    // throws. The catch below logs it, and the copied updater stays in place.
                    var xn = (XmlElement)xml.SelectSingleNode("Update/Soft/DownLoadUpdateExe");
                    // Marks the updater entry as updated in the saved list, after the executable
                    // has been replaced.
                    xn.SetAttribute("IsUpdate", "1");
                    xml.Save(updateDir + "updatelist.xml");
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("更新程序升级失败。", ex);
            }
        }

        /// <summary>
        /// 启动升级程序
        /// </summary>
        [JSFunction]
        public void AutoUpdate()
        {
            // Launches AutoUpdate.exe by relative name with the startup folder as working
            // directory, in a normal window. The returned handle is not checked.
            ShellExecute(IntPtr.Zero, "open", "AutoUpdate.exe", null, Application.StartupPath, ShowWindowCommands.SW_SHOWNORMAL);
        }



 
        #endregion
        #region 追踪USB设备信息

        /// <summary>
        /// The shape of each TagPrints entry, with IDs as int.
        /// </summary>
        public class PnpDto
        {
            public string Name { get; set; }
            public int VID { get; set; }
            public int PID { get; set; }
        }
        /// <summary>
        /// Holds one Win32_PnPEntity instance. VendorID and ProductID are parsed from the device
        /// ID, not read from the entity.
        /// </summary>
        public struct PnPEntityInfo
        {
            public string PNPDeviceID;
            public string Name;
            public string Description;
            public string Service;
            public string Status;
            public UInt16 VendorID;
            public UInt16 ProductID;
            public Guid ClassGuid;
        }

        /// <summary>
        /// Finds USB devices by walking Win32_USBControllerDevice links and then reading each
        /// linked PnP entity. A value of 0 or Guid.Empty for a parameter disables that filter.
        /// </summary>
        public static List<PnPEntityInfo> WhoUsbDevice(UInt16 VendorID, UInt16 ProductID, Guid ClassGuid)
        {
            List<PnPEntityInfo> plist = new List<PnPEntityInfo>();
            // Each result links a USB controller to a dependent device. The dependent's reference
            // path carries the device ID.
            ManagementObjectCollection USB_Collection = (new ManagementObjectSearcher("SELECT * FROM Win32_USBControllerDevice")).Get();
            if (USB_Collection != null)
            {
                foreach (ManagementObject obj in USB_Collection)
                {
                    // Keeps the text after the first '='. It is matched for VID and PID and also
                    // placed unchanged into the WHERE clause below.
                    string DependentDeviceID = (obj["Dependent"] as string).Split('=')[1];
                    // Only device IDs that contain the VID and PID pattern are considered. Other
                    // USB devices are skipped.
                    Match mc = Regex.Match(DependentDeviceID, @"VID_[0-9|A-F]{4}&PID_[0-9|A-F]{4}");
                    if (mc.Success)
                    {
                        // In a match such as "VID_1A2B&PID_0C3D", offset 4 holds the vendor hex
                        // and offset 13 the product hex. Here the vendor is 0x1A2B = 6699.
                        UInt16 VendorCode = Convert.ToUInt16(mc.Value.Substring(4, 4), 16);
                        if (VendorID != 0 && VendorID != VendorCode) continue;

                        // The same example gives a product of 0x0C3D = 3133.
                        UInt16 ProductCode = Convert.ToUInt16(mc.Value.Substring(13, 4), 16);
                        if (ProductID != 0 && ProductID != ProductCode) continue;

                        // Looks up the PnP entity for the linked device and copies its fields only
                        // if its class GUID passes the filter.
                        ManagementObjectCollection PnPEntity_Collection = (new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE DeviceID=" + DependentDeviceID)).Get();
                        if (PnPEntity_Collection != null)
                        {
                            foreach (ManagementObject PnPEntity_Object in PnPEntity_Collection)
                            {
                                // Every matched entity is expected to carry a ClassGuid string.
                                // The Guid constructor throws for a null or malformed value.
                                Guid guid = new Guid(PnPEntity_Object["ClassGuid"] as string);
                                if (ClassGuid != Guid.Empty && ClassGuid != guid) continue;

                                PnPEntityInfo pInfo;
                                pInfo.PNPDeviceID = PnPEntity_Object["PNPDeviceID"] as string;
                                pInfo.Name = PnPEntity_Object["Name"] as string;
                                pInfo.Description = PnPEntity_Object["Description"] as string;
                                pInfo.Service = PnPEntity_Object["Service"] as string;
                                pInfo.Status = PnPEntity_Object["Status"] as string;
                                pInfo.VendorID = VendorCode;
                                pInfo.ProductID = ProductCode;
                                pInfo.ClassGuid = guid;
                                plist.Add(pInfo);
                            }
                        }
                    }
                }
            }
            // Returns null, not an empty list, when nothing matches, so callers must check for
            // null.
            if (plist.Count == 0) return null;
            else return plist;
        }

        /// <summary>
        /// Lists PnP entities served by the usbprint service, which are the USB printing devices,
        /// with no filtering by ID.
        /// </summary>
        public static List<PnPEntityInfo> WhoUsbDevicePrint()
        {
            List<PnPEntityInfo> plist = new List<PnPEntityInfo>();
            // Unlike WhoUsbDevice, this reads PnP entities directly and does not go through the
            // controller link.
            ManagementObjectCollection PnPEntity_Collection = (new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Service='usbprint'")).Get();
            if (PnPEntity_Collection != null)
            {
                foreach (ManagementObject PnPEntity_Object in PnPEntity_Collection)
                {

                    // Initialised with new, so VendorID and ProductID stay 0 when the device ID
                    // carries no VID/PID pattern.
                    PnPEntityInfo pInfo = new PnPEntityInfo();
                    pInfo.PNPDeviceID = PnPEntity_Object["PNPDeviceID"] as string;
                    pInfo.Name = PnPEntity_Object["Name"] as string;
                    pInfo.Description = PnPEntity_Object["Description"] as string;
                    pInfo.Service = PnPEntity_Object["Service"] as string;
                    pInfo.Status = PnPEntity_Object["Status"] as string;
                    UInt16 VendorCode;
                    UInt16 ProductCode;
                    // Uses the same pattern and offsets as WhoUsbDevice. For example,
                    // "USB\VID_1A2B&PID_0C3D\..." gives 6699 and 3133.
                    Match mc = Regex.Match(pInfo.PNPDeviceID, @"VID_[0-9|A-F]{4}&PID_[0-9|A-F]{4}");
                    if (mc.Success)
                    {
                        VendorCode = Convert.ToUInt16(mc.Value.Substring(4, 4), 16);
                        ProductCode = Convert.ToUInt16(mc.Value.Substring(13, 4), 16);
                        pInfo.VendorID = VendorCode;
                        pInfo.ProductID = ProductCode;
                    }
                    // Devices are listed even when no IDs were parsed. Such entries appear in
                    // TagPrints with 0 for both.
                    plist.Add(pInfo);
                }
            }
            // Null stands for no devices, the same convention as WhoUsbDevice. TagPrints relies on
            // it.
            if (plist.Count == 0) return null;
            else return plist;
        }

        #endregion

        #region 窗口显示方式

        /// <summary>
        /// Window show states passed to ShellExecute. These are the standard Win32 SW_* values.
        /// </summary>
        public enum ShowWindowCommands : int
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            /// <summary>
            /// An alias that shares its value with SW_SHOWNORMAL. The later aliases do the same.
            /// </summary>
            SW_NORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_MAXIMIZE = 3,
            SW_SHOWNOACTIVATE = 4,
            SW_SHOW = 5,
            SW_MINIMIZE = 6,
            SW_SHOWMINNOACTIVE = 7,
            SW_SHOWNA = 8,
            SW_RESTORE = 9,
            SW_SHOWDEFAULT = 10,
            SW_MAX = 10,
        }

        #endregion

    }
}
