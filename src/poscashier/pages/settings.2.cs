/*
 * Backs the settings page with JS-callable methods that read and write the customer display,
 * printer and IC card values in Setting, returning a ToResultJson serialized to JSON. The
 * constructor fills the Prints and Coms collections with installed printers and openable serial
 * ports. For updates, DownLoadUpdate stores the node map in nodeDic and downloads files into
 * updateDir. FileCompleted then calls CreateUpdateList and tells the page, and AutoUpdate starts
 * the updater and exits.
 */
using DSkin.DirectUI;
using DSkin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PosCashier.DTO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace PosCashier.Pages
{
    public class settings : MiniBlinkPage
    {
        
        /// <summary>
        /// Backing fields for Prints and Coms; they stay null until the property getters create
        /// them.
        /// </summary>
        MiniBlinkCollection<string> prints;
        MiniBlinkCollection<string> coms;

        //获取更新的路径
        private string updateDir = Application.StartupPath + "\\update\\";
        //节点的Dic集合
        private Dictionary<string, string> nodeDic = null;

       
        /// <summary>
        /// Adds the default printer first, then each installed printer not yet listed, so the
        /// default sits at index 0 and appears once; serial ports are then listed through
        /// LoadSerialPort.
        /// </summary>
        public settings()
        {
            //获取打印机名称
            PrintDocument printDoc = new PrintDocument();
            //获取打印机名称
            this.Prints.Add(printDoc.PrinterSettings.PrinterName);
            //默认打印机名称
            string printName = printDoc.PrinterSettings.PrinterName;
            foreach (string sPrinterName in PrinterSettings.InstalledPrinters)
            {
               
                // The field is read directly here; it is non-null because the Prints getter above
                // already created it.
                if (!this.prints.Contains(sPrinterName))
                    this.Prints.Add(sPrinterName);
            }

            this.LoadSerialPort();
        }

        public MiniBlinkCollection<string> Prints
        {
            get
            {
                if (this.prints == null)
                {
                    this.prints = new MiniBlinkCollection<string>(this, "Prints");
                }
                return this.prints;
            }
        }

        

        #region 加载串口设备

        /// <summary>
        /// js调用加载所有串口
        /// </summary>
        [JSFunction]
        public bool LoadSerialPort()
        {
            // Clearing first lets the page call this again without duplicating names.
            Coms.Clear();
            SerialPort port;
            // Keeps only ports that open right now. A port held by another program throws in Open,
            // and the empty catch skips it. For example, with COM1 free and COM2 in use, Coms ends
            // with just COM1.
            string[] varResult = SerialPort.GetPortNames();
            StringBuilder sb = new StringBuilder();
            foreach (string portName in varResult)
            {
                try
                {
                    port = new SerialPort(portName);
                    port.Open();
                    if (port.IsOpen)
                    {
                        Coms.Add(portName);
                        port.Close(); //关闭串口
                    }
                }
                catch
                {
                }
            }

            Coms.SaveChanges();
            // Returns true whenever the loop finishes, including when no port could be opened.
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

        #region 副屏设置

        #region 保存副屏设置

        /// <summary>
        /// 保存副屏设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string SaveDisplaySetting(string inputJson)
        {
            // Each JS endpoint here starts from a failure result (status 0, code "009902") and
            // overwrites it only on the success path. Any exception, including a null object from
            // deserializing, therefore returns the failure JSON.
            ToResultJson resultJson = new ToResultJson(0, "009902", "操作失败");

            try
            {
                DisplaySetting displaySetting = JsonConvert.DeserializeObject<DisplaySetting>(inputJson);

                Setting.IsDisplayCom = displaySetting.IsDisplayCom;
                Setting.GuestDisplayCom = displaySetting.GuestDisplayCom;

                resultJson.status = 1;
                resultJson.code = "000000";
                resultJson.msg = "操作成功";
                return JsonConvert.SerializeObject(resultJson);
            }
            catch { return JsonConvert.SerializeObject(resultJson); }
        }

        #endregion

        #region 获取副屏设置

        /// <summary>
        /// 获取副屏设置
        /// </summary>
        [JSFunction]
        public string GetDisplaySetting()
        {
            ToResultJson resultJson = new ToResultJson(0, "009902", "操作失败");

            try
            {
                resultJson.status = 1;
                resultJson.code = "000000";
                resultJson.msg = "操作成功";
                // The data property names match those SaveDisplaySetting reads, so the page can
                // send back what it received.
                resultJson.data = new
                {
                    IsDisplayCom = Setting.IsDisplayCom,
                    GuestDisplayCom = Setting.GuestDisplayCom
                };

                return JsonConvert.SerializeObject(resultJson);
            }
            catch { return JsonConvert.SerializeObject(resultJson); }
        }

        #endregion

        #region 模拟测试副屏的设置

        /// <summary>
        /// 模拟测试副屏的设置
        /// </summary>
        [JSFunction]
        public void TestDisplay(float data, string type, string port)
        {
            try
            {
                // type must name a DisplayType member, or its number as text. An unknown name
                // throws in Enum.Parse and the empty catch drops it, so the page gets no feedback.
                CustomerDisplay.DisplayType dType = (CustomerDisplay.DisplayType)Enum.Parse(typeof(CustomerDisplay.DisplayType), type);

                CustomerDisplay.display((decimal)data, dType, port);
            }
            catch { }
        }


        #endregion

        #endregion

        #region 打印设置

        #region 保存打印机设置

        /// <summary>
        /// 保存打印机设置
        /// </summary>
        [JSFunction]
        public string SavePrintSetting(string inputJson)
        {
            ToResultJson resultJson = new ToResultJson(0, "009902", "操作失败");

            try
            {
                PrintSetting printSetting = JsonConvert.DeserializeObject<PrintSetting>(inputJson);
                // A size of zero or less is rejected before any Setting value changes, so a bad
                // request leaves all five print settings as they were.
                if (printSetting.PrintSize <= 0)
                {
                    resultJson.msg = "请选择打印尺寸";
                    return JsonConvert.SerializeObject(resultJson);
                }

                Setting.IsPrint = printSetting.IsPrint;
                Setting.PrintName = printSetting.PrintName;
                Setting.OtherPrintName = printSetting.OtherPrintName;
                Setting.TicketCount = printSetting.TicketCount;
                Setting.PrintSize = printSetting.PrintSize;

                resultJson.status = 1;
                resultJson.code = "000000";
                resultJson.msg = "操作成功";
                return JsonConvert.SerializeObject(resultJson);
            }
            catch { return JsonConvert.SerializeObject(resultJson); }
        }

        #endregion

        #region 获取打印机设置

        /// <summary>
        /// 获取打印机设置
        /// </summary>
        [JSFunction]
        public string GetPrintSetting()
        {
            ToResultJson resultJson = new ToResultJson(0, "009902", "操作失败");

            try
            {
                resultJson.status = 1;
                resultJson.code = "000000";
                resultJson.msg = "操作成功";
                resultJson.data = new
                {
                    IsPrint = Setting.IsPrint,
                    PrintName = Setting.PrintName,
                    OtherPrintName = Setting.OtherPrintName,
                    TicketCount = Setting.TicketCount,
                    PrintSize = Setting.PrintSize
                };

                return JsonConvert.SerializeObject(resultJson);
            }
            catch { return JsonConvert.SerializeObject(resultJson); }
        }

        #endregion

        #endregion

        #region IC卡设置

        #region 保存IC卡设置

        /// <summary>
        /// 保存IC卡设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string SaveICCardSetting(string inputJson)
        {
            ToResultJson resultJson = new ToResultJson(0, "009902", "操作失败");

            try
            {
                ICCardSetting iccardSetting = JsonConvert.DeserializeObject<ICCardSetting>(inputJson);


                bool isEnableICCard = iccardSetting.IsEnableICCard;
                string iccardType = iccardSetting.ICCardType;
                string com = iccardSetting.ICCardCom;
                string buadRate = iccardSetting.ICCardBaudRate;

                // The ICCardType stored here is what InitICCard later checks for emptiness.
                Setting.IsEnableICCard = isEnableICCard;
                Setting.ICCardType = iccardType;
                Setting.ICCardCom = com;
                Setting.ICCardBaudRate = buadRate;

                resultJson.status = 1;
                resultJson.code = "000000";
                resultJson.msg = "操作成功";
                return JsonConvert.SerializeObject(resultJson);
            }
            catch { return JsonConvert.SerializeObject(resultJson); }
        }

        #endregion

        #region 获取IC卡设置

        /// <summary>
        /// 获取IC卡设置
        /// </summary>
        [JSFunction]
        public string GetICCardSetting()
        {
            ToResultJson resultJson = new ToResultJson(0, "009902", "操作失败");

            try
            {
                resultJson.status = 1;
                resultJson.code = "000000";
                resultJson.msg = "操作成功";
                resultJson.data = new
                {
                    IsEnableICCard = Setting.IsEnableICCard,
                    ICCardType = Setting.ICCardType,
                    ICCardCom = Setting.ICCardCom,
                    ICCardBaudRate = Setting.ICCardBaudRate
                };

                return JsonConvert.SerializeObject(resultJson);
            }
            catch { return JsonConvert.SerializeObject(resultJson); }
        }

        #endregion

        #region IC卡卡损失

        /// <summary>
        /// 初始化IC卡
        /// </summary>
        [JSFunction]
        public string InitICCard()
        {
            ToResultJson resultJson = new ToResultJson(0, "009902", "操作失败");

            try
            {
                // A null or empty saved card type stops here with a prompt to save the IC card
                // settings first.
                if (string.IsNullOrEmpty(Setting.ICCardType))
                {
                    resultJson.msg = "请先保存IC卡的相关设置，再进行此操作！";
                    return JsonConvert.SerializeObject(resultJson);
                }

                // The form runs in ReInitCard mode, the mode for replacing a damaged card. Both
                // handlers are attached before ShowDialog so they can fire while the modal dialog
                // is open.
                ICCardMgrForm iccard = new ICCardMgrForm();
                iccard.ICSwipingType = ICCardSwipingType.ReInitCard;
                iccard.ICCardNoDriver += msg =>
                {
                    // A missing driver closes the dialog, which lets ShowDialog below return, and
                    // then shows the message on the page.
                    iccard.Close();
                    this.InvokeJS("$.luck.error(\"" + msg + "\")");
                };
                iccard.ICCardReaded += cardID =>
                {
                    this.InvokeJS("$.luck.error(\"初始化成功\")");
                };

                try
                {
                    // ShowDialog blocks until the form closes. Reaching the next line means only
                    // that it closed without throwing; card results reach the page through the two
                    // handlers above.
                    iccard.ShowDialog();

                    resultJson.status = 1;
                    resultJson.code = "000000";
                    resultJson.msg = "操作成功";
                }
                catch (Exception ex)
                {
                    // A failure in the dialog is logged, and the preset failure JSON is returned.
                    LoggerHelper.Error("初始化IC卡失败", ex);
                }

                return JsonConvert.SerializeObject(resultJson);
            }
            catch { return JsonConvert.SerializeObject(resultJson); }
        }

        #endregion

        #endregion

        #region 系统升级

        #region 获取升级信息

        /// <summary>
        /// 获取升级信息
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetEditionInfo()
        {
            EditionDto model = new EditionDto();
            model.VersionExe = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // FileVersionInfo.GetVersionInfo throws if AutoUpdate.exe is not in the startup
            // folder, and this method has no catch.
            model.VersionAutoExe = FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\AutoUpdate.exe").FileVersion;

            return JsonConvert.SerializeObject(model);
        }

        #endregion

        #region 下载更新包

        /// <summary>
        /// Starts the update flow: it prepares updateDir, stores the base URL and the node map,
        /// then runs the downloads. updateDic is a JSON object of string pairs, and the keys read
        /// later are "Verson", "DownLoad" and "DownLoadUpdateExe".
        /// </summary>
        [JSFunction]
        public void DownLoadUpdate(string updateDic, string downloadUrl)
        {
            try
            {
                // SecureHelper.AddSecurityControllFile runs only when the folder is first created.
                if (!Directory.Exists(updateDir))
                {
                    Directory.CreateDirectory(updateDir);
                    SecureHelper.AddSecurityControllFile(updateDir);
                }

                //更新地址
                GlobalSettings.PosCashierUpdateUrl = downloadUrl + "/";

                // nodeDic is replaced on each call and read later by CreateUpdateList, which can
                // run after this method returns. The base URL stored above ends with a slash, so
                // file names are appended directly: base X gives X/updatelist.xml.
                this.nodeDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(updateDic);

                DownLoadUpdateThread();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("自动更新下载数据失败。", ex);
            }
        }

        /// <summary>
        /// 下载多个更新文件
        /// </summary>
        private void DownLoadUpdateThread()
        {
            // Starts the zip download asynchronously, and only when both "Verson" and "DownLoad"
            // are present. It then fetches the updater exe, updatelist.xml and update.txt
            // synchronously into updateDir. The first exception ends the try and is logged,
            // skipping the later files, while a zip download already started keeps running.
            try
            {
                //调用此方法异步下载的文件
                WebClient client = new WebClient();

                string filePath = string.Empty;

                if (nodeDic != null)
                {
                    // Both keys must exist, but only DownLoad's value is used, as a path under the
                    // update URL; the zip is always saved as update.zip.
                    if (nodeDic.ContainsKey("Verson") && nodeDic.ContainsKey("DownLoad"))//下载ZIP包里的文件
                    {
                        client.DownloadFileCompleted += FileCompleted;//注册下载完成时间
                        filePath = updateDir + "update.zip";
                        // This client is not reused afterwards: each later download gets a new
                        // WebClient, since one WebClient cannot start another transfer while busy.
                        client.DownloadFileAsync(new Uri(GlobalSettings.PosCashierUpdateUrl + nodeDic["DownLoad"]), filePath);//开始异步下载 
                    }

                    if (nodeDic.ContainsKey("DownLoadUpdateExe"))//下载升级程序
                    {
                        // GetUpdateFilePath keeps the file inside updateDir; a name that resolves
                        // elsewhere throws, which skips this and all later downloads.
                        filePath = GetUpdateFilePath(nodeDic["DownLoadUpdateExe"]);
                        client = new WebClient();
                        // FileCompleted of update.zip reads the updater and updatelist.xml: they are fetched here,
                        // before it (it runs on this thread when this call is done), not alongside it.
                        client.DownloadFile(new Uri(GlobalSettings.PosCashierUpdateUrl + nodeDic["DownLoadUpdateExe"]), filePath);
                    }
                }

                // updatelist.xml and update.txt are fetched even when nodeDic is null or has none
                // of the keys.
                client = new WebClient();
                filePath = updateDir + "updatelist.xml";
                //下载升级列表
                client.DownloadFile(new Uri(GlobalSettings.PosCashierUpdateUrl + "updatelist.xml"), filePath);

                client = new WebClient();
                //下载升级日志
                filePath = updateDir + "update.txt";
                client.DownloadFile(new Uri(GlobalSettings.PosCashierUpdateUrl + "update.txt"), filePath);
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("自动更新下载数据失败。", ex);
            }
        }

        /// <summary>
        /// 下载完成后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // A failed zip download returns silently: the list is not changed and the page is not
            // told.
            if (e.Error != null)
                return;
            // CreateUpdateList runs before updateDown() is called, so the page hears of the
            // download only after the updater copy and list edit were tried.
            CreateUpdateList();
            this.InvokeJS("updateDown()");
        }

        /// <summary>
        /// Runs only when nodeDic names a DownLoadUpdateExe file that exists in updateDir. It then
        /// overwrites AutoUpdate.exe in the startup folder and sets IsUpdate="1" on
        /// Update/Soft/DownLoadUpdateExe in updatelist.xml.
        /// </summary>
        private void CreateUpdateList()
        {
            try
            {
                if (nodeDic != null && nodeDic.ContainsKey("DownLoadUpdateExe") && File.Exists(GetUpdateFilePath(nodeDic["DownLoadUpdateExe"])))
                {
                    // The copy comes before the XML step, so AutoUpdate.exe is replaced even if
                    // the list edit later fails.
                    File.Copy(GetUpdateFilePath(nodeDic["DownLoadUpdateExe"]), Application.StartupPath + "\\AutoUpdate.exe", true);
                    
                    //加载列表
                    XmlDocument xd = new XmlDocument();
                    // A null resolver keeps Load from fetching external DTDs or entities
                    // referenced by the downloaded XML.
                    xd.XmlResolver = null;
                    xd.Load(updateDir + "updatelist.xml");
                    // If the node is absent, root is null and SetAttribute throws; the catch logs
                    // it, and the list is not saved.
                    XmlElement root = (XmlElement)xd.SelectSingleNode("Update/Soft/DownLoadUpdateExe");
                    root.SetAttribute("IsUpdate", "1");
                    xd.Save(updateDir + "updatelist.xml");
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("更新程序升级失败。", ex);
            }
        }

        /// <summary>
        /// 获取更新目录下的文件路径
        /// </summary>
        private string GetUpdateFilePath(string fileName)
        {
            string baseDir = Path.GetFullPath(updateDir);
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("文件路径不在更新目录内", "fileName");
            }
            return fullPath;
        }

        #endregion

        #region 自动更新

        [JSFunction]
        public void AutoUpdate()
        {
            // Starts AutoUpdate.exe with this program's ProductVersion as its only argument. It
            // then calls Environment.Exit(0) at once, without waiting, so no page code runs after
            // this call.
            Process fpProcess = new Process();
            fpProcess.StartInfo.FileName = "AutoUpdate.exe";
            fpProcess.StartInfo.Arguments = Application.ProductVersion;
            fpProcess.Start();
            //结束当前程序
            Environment.Exit(0); 
        }

        #endregion

        #endregion
    }
}
