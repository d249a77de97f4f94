/*
 * Hosts a back-office page in a browser-based form and marks with JSFunction the methods that
 * return to the cashier form, print receipts and return slips, drive the customer display, report
 * printer settings and download files. On load the form maximises itself and registers F2, F3 and
 * F5 as hotkeys on its own handle. WndProc turns WM_HOTKEY messages into ProcessHotkey calls,
 * which run page script or open an IC card reader dialog. GoToPosCashier and GoToLogin cancel
 * these hotkeys, hide this form and hand the hotkeys and the screen back to MainFrm. Closing this
 * form also closes MainFrm.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;
using DSkin.DirectUI;
using DSkin.Forms;
using log4net;


namespace poscashier
{
    public class FrmBackstage : MiniBlinkForm
    {
        /// <summary>
        /// 主窗体，由Frmposcashier创建此窗体
        /// </summary>
        public Frmposcashier MainFrm { get; set; }

        private System.ComponentModel.IContainer components = null;

        public FrmBackstage(string url)
            : base(url)
        {
            InitializeComponent();

            // The icon file is read from the application's base directory, so icoLogo.ico must sit
            // beside the executable.
            this.Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "\\icoLogo.ico");
        }

        private void FrmBackstage_Load(object sender, EventArgs e)
        {
            //设置最大化显示
            this.WindowState = FormWindowState.Maximized;
            //注册快捷键
            SetFormHotKey();
        }

        /// <summary>
        /// 返回收银页面
        /// </summary>
        [JSFunction]
        public void GoToPosCashier()
        {
            // The three hotkey IDs are released before MainFrm registers its own. If MainFrm is
            // null, the hotkeys are still cancelled but this form stays visible.
            CancelFormHotKey();

            if (null != MainFrm)
            {
                this.Hide();
                // Each script call is guarded by a typeof check, so a page without doLogin or
                // commands.refreshPage does not raise a script error.
                MainFrm.InvokeJS("if(typeof(doLogin)!='undefined')doLogin();");
                MainFrm.InvokeJS("if(typeof(commands.refreshPage)!='undefined')commands.refreshPage();");

                //重新注册快捷键
                MainFrm.SetFormHotKey();
                MainFrm.Show();
            }
        }

        /// <summary>
        /// 返回登录界面
        /// </summary>
        [JSFunction]
        public void GoToLogin()
        {
            CancelFormHotKey();
            if (null != MainFrm)
            {
                this.Hide();
                MainFrm.InvokeJS("if(typeof(loginOut)!='undefined')loginOut();");

                //重新注册快捷键
                MainFrm.SetFormHotKey();
                MainFrm.Show();
            }
        }

        /// <summary>
        /// 小票打印机原来都是在前台打的，有bug，如果前台卡住了，就会影响小票打印机的，因此现在把小票打印机采用后台打印，新建一个TicketPrint线程，进行打印
        /// </summary>
        /// <param name="ticketMsg"></param>
        /// <param name="ticketType"></param>
        [JSFunction]
        public void TicketPrint(string ticketMsg, int ticketType)
        {
            // The int is cast to TicketTypeEnum without range checking, so any number from the
            // page reaches TicketPrint unchanged.
            new TicketPrint(ticketMsg, (TicketTypeEnum)ticketType).Print();
        }

        [JSFunction]
        public void TicketPrintOnline(string ticketMsg)
        {
            new TicketPrint(ticketMsg).PrintOnline();
        }

        /// <summary>
        /// 获得退货联打印机设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetTriplicatePrintSetting()
        {
            // The result starts as a failure with status 0 and code 009902. It is overwritten with
            // success values before the settings are read.
            ToResultJson resultJson = new ToResultJson(0, "009902", "操作失败");
            try
            {
                resultJson.status = 1;
                resultJson.code = "000000";
                resultJson.msg = "操作成功";
                resultJson.data = new
                {
                    Triplicate = Setting.Triplicate,  //退货联打印机
                    TriplicatePrintName = Setting.TriplicatePrintName, //退货联打印机名称
                    TriplicateTicketCount = Setting.TriplicateTicketCount //退货联打印份数
                };

                return JsonConvert.SerializeObject(resultJson);
            }
            catch
            {
                return JsonConvert.SerializeObject(resultJson);
            }
        }

        /// <summary>
        /// 退货联的打印机
        /// </summary>
        /// <param name="ticketMsg"></param>
        [JSFunction]
        public void TriplicatePrint(string ticketMsg)
        {
            new TriplicatePrint(ticketMsg).Print();
        }

        /// <summary>
        /// 客显屏显示
        /// </summary>
        /// <param name="data">主要向客显屏显示的数据</param>
        /// <param name="type">显示类型：为DisplayType 的其中一个枚举值</param>
        [JSFunction]
        public void ShowCustomerDisplay(float data, string type)
        {
            try
            {
                // Nothing is sent unless the display is switched on (IsDisplayCom is 1) and a port
                // name is configured.
                if(Setting.IsDisplayCom == 1&& !string.IsNullOrEmpty(Setting.GuestDisplayCom))
                {
                    // type must match a DisplayType member name. Enum.Parse throws on any other
                    // string, and the catch below ignores that exception, just as it ignores port
                    // errors.
                    CustomerDisplay.DisplayType displayType = (CustomerDisplay.DisplayType)Enum.Parse(typeof(CustomerDisplay.DisplayType), type);
                    CustomerDisplay.display(Convert.ToDecimal(data), displayType, Setting.GuestDisplayCom);
                }               
            }
            catch(Exception ex)
            {              
             
            }          
                  
        }


        /// <summary>
        /// 下载单个文件:地址下载到对话框选择的地址
        /// </summary>
        /// <param name="url">文件下载地址</param>
        [JSFunction]
        public void DownloadFile(string url)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            // The URL is decoded only to build the suggested file name. The original,
            // still-encoded url is what gets downloaded.
            string fileName = GetUrlFileName(System.Web.HttpUtility.UrlDecode(url));
            fileDialog.FileName = fileName;//文件短名

            // If the dialog is cancelled, nothing is downloaded.
            if (DialogResult.OK == fileDialog.ShowDialog())
            {
                HttpWebResponseUtility httpDown = new HttpWebResponseUtility();
                httpDown.DownloadFile(url, fileDialog.FileName);
            }
        }
        private string GetUrlFileName(string strHtmlPagePath)
        {
            int intSlashPos1 = 0;     // 从字符串中找到'/'的位置
            int intSlashPos2 = 0;     // 扫描字符串的位置
            int intSlashIndex = 0;    // '/'号计数
            int intLastSlash = 0;     // 最后一个'/'的位置
            // One slot more than the length, so SlashPos[i + 1] below stays in range and reads 0
            // after the last recorded slash.
            int[] SlashPos = new int[strHtmlPagePath.Length + 1];  // 用来保存所有'/'的位置
            string strFileName = "";      // 取出的文件名

            // 开始扫描，取出字符串中所有'/'的位置
            while ((intSlashPos2 < strHtmlPagePath.Length) && (intSlashPos1 > -1))
            {
                // Each search resumes one character past the previous slash, so the recorded
                // positions strictly increase.
                intSlashPos1 = strHtmlPagePath.IndexOf('/', intSlashPos2);

                if (intSlashPos1 == -1) break;    // 找不到为止

                SlashPos[intSlashIndex] = intSlashPos1;
                intSlashPos2 = intSlashPos1 + 1;
                intSlashIndex++;

                intLastSlash = intSlashPos1;     // 记录最后一个'/'的位置
            }

            // 判断最后一个'/'是否是字符串的最后一位
            for (int i = 0; i < intSlashIndex; i++)
            {
                if (SlashPos[i] > 0)
                {
                    // The array's unused slots are zero. A recorded position followed by 0 can
                    // therefore only be the last slash.
                    if (SlashPos[i + 1] == 0)  // 如果下一个位置是0，就证明当前位置是最后一个'/'的位置
                    {
                        strFileName = strHtmlPagePath.Substring(SlashPos[i] + 1, strHtmlPagePath.Length - SlashPos[i] - 1); // 截取文件名
                        
                    }
                }
            }


            return strFileName.ToLower();
        }

        /// <summary>
        /// 撤销热键注册
        /// </summary>
        protected void CancelFormHotKey()
        {
            // These IDs must match the ones registered in SetFormHotKey.
            HotKey.CancelHotKey(this.Handle, 9999);
            HotKey.CancelHotKey(this.Handle, 9998);
            HotKey.CancelHotKey(this.Handle, 9997);
        }

        protected void SetFormHotKey()
        {
            // IDs 9999, 9998 and 9997 map to F2, F3 and F5 with no modifier. ProcessHotkey
            // switches on these same IDs as strings.
            HotKey.AddHotKey(this.Handle, 9999, HotKey.KeyModifiers.None, Keys.F2);
            HotKey.AddHotKey(this.Handle, 9998, HotKey.KeyModifiers.None, Keys.F3);
            HotKey.AddHotKey(this.Handle, 9997, HotKey.KeyModifiers.None, Keys.F5);
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_HOTKEY = 0x0312;
            switch (m.Msg)
            {
                case WM_HOTKEY:
                    // For WM_HOTKEY, WParam carries the registered hotkey ID.
                    ProcessHotkey(m.WParam.ToString());
                    break;
            }
            try
            {
                // Exceptions from the base message handling are swallowed, so a failure there does
                // not end the message loop.
                base.WndProc(ref m);
            }
            catch { }
        }
        public void ProcessHotkey(string hotKeyID)
        {
            switch (hotKeyID)
            {
                // With IC cards enabled, F2 opens the reader dialog and breaks inside the if.
                // Otherwise control falls out of the block to the shortcutKeysF2 call.
                case "9999":
                    {
                        if (Setting.IsEnableICCard == 1)
                        {
                            ICCardMgrForm iccard = new ICCardMgrForm();
                            iccard.ICSwipingType = ICCardSwipingType.ReadCard;
                            iccard.ICCardReaded += new ICCardReadedHandler(iccard_ICCardReaded);
                            iccard.ICCardNoDriver += new ICCardNoDriverHandler(iccard_ICCardNoDriver);
                            // ShowDialog blocks until the reader dialog closes, so the dialog is
                            // disposed only after any card event has been handled.
                            iccard.ShowDialog();
                            iccard.Dispose();
                            break;
                        }
                    }
                    InvokeJS("shortcutKeysF2()");
                    break;
                case "9998":
                    InvokeJS("shortcutKeysF3()");
                    break;
                case "9997":
                    // F5 only shows an error message on the page.
                    InvokeJS("$.luck.error(\"F5相关操作（结算、保存等）\")");
                    break;
            }
        }

        private void iccard_ICCardNoDriver(string msg)
        {
            InvokeJS("$.luck.error(\"未检测到IC卡设备\")");
        }

        private void iccard_ICCardReaded(string cardID)
        {
            // JavaScriptStringEncode escapes quotes and backslashes, so the card ID stays inside
            // the quoted script argument.
            InvokeJS("getMemberCardMsg(\"" + System.Web.HttpUtility.JavaScriptStringEncode(cardID) + "\")");
        }

        private void FrmBackstage_FormClosed(object sender, FormClosedEventArgs e)
        {
            // MainFrm is closed only if it exists and has not been disposed, so closing the back
            // office ends the main window too.
            if (null != MainFrm && !MainFrm.IsDisposed)
            {
                MainFrm.Close();
            }
        }

        #region 窗体代码

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FrmBackstage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1398, 846);
            this.Name = "FrmBackstage";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmBackstage_FormClosed);
            this.Load += new System.EventHandler(this.FrmBackstage_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
