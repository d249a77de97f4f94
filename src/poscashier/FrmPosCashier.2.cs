/*
 * Runs the main cashier window, a browser-hosted page whose script calls the [JSFunction] methods
 * to print sale and shift tickets, drive the customer display and secondary screen, save downloads
 * and open the back-office window. On load it registers sixteen global hotkeys, ids 9999 down to
 * 9984, and WndProc passes each WM_HOTKEY id string to ProcessHotkey. GoToBackstage releases all
 * sixteen, hides this window, builds a quick-login query with GetParamString and shows a single
 * reused FrmBackstage pointing back here. That window's navigation methods re-register these keys
 * and show this one again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DSkin.Forms;
using DSkin.DirectUI;
using System.Web;
using DSkin.Native;
using Newtonsoft.Json;

namespace PosCashier
{
    public class FrmPosCashier : MiniBlinkForm
    {
        /// <summary>
        /// Delegate wired in the constructor to CancelFormHotKey, so invoking it releases all
        /// sixteen hotkeys of this window.
        /// </summary>
        public HotKeyEventHandler CancelHotKeyByMain;
        /// <summary>
        /// 后台功能窗口
        /// </summary>
        public FrmBackstage BackstageFrm { get; set; }
        /// <summary>
        /// 副屏界面
        /// </summary>
        public SecondaryScreenPointList SecondaryScreenPointListFrm { get; set; }     
        /// <summary>
        /// Created once in InitializeComponent and reused by every DownloadFile call, which
        /// overwrites its FileName each time.
        /// </summary>
        private SaveFileDialog saveFileDialog_download;

        public FrmPosCashier(string url) : base(url)
        {
            // InitializeComponent never assigns components, so it stays null and Dispose skips it.
            components = null;
            InitializeComponent();
            // Because this runs after InitializeComponent, it replaces the designer client size
            // with 1366x768 scaled by ZoomFactor and truncated; e.g. a factor of 1.25 gives
            // 1707x960.
            this.Size = new Size((int)(1366f * this.ZoomFactor), (int)(768f * this.ZoomFactor));
            CancelHotKeyByMain += new HotKeyEventHandler(CancelFormHotKey);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private void FrmPosCashier_Load(object sender, EventArgs e)
        {
            // Keys are registered once the form loads and stay bound to this handle until
            // CancelFormHotKey releases them.
            SetFormHotKey();
        }

        /// <summary>
        /// 取消本窗口快捷键(因为后台统计界面用了F2，3，5键)
        /// </summary>
        protected void CancelFormHotKey()
        {
            // Releases ids 9999 to 9984, the full set SetFormHotKey registers, which frees F2, F3
            // and F5 for the back-office window.
            HotKey.CancelHotKey(this.Handle, 9999);
            HotKey.CancelHotKey(this.Handle, 9998);
            HotKey.CancelHotKey(this.Handle, 9997);
            HotKey.CancelHotKey(this.Handle, 9996);
            HotKey.CancelHotKey(this.Handle, 9995);
            HotKey.CancelHotKey(this.Handle, 9994);
            HotKey.CancelHotKey(this.Handle, 9993);
            HotKey.CancelHotKey(this.Handle, 9992);
            HotKey.CancelHotKey(this.Handle, 9991);
            HotKey.CancelHotKey(this.Handle, 9990);
            HotKey.CancelHotKey(this.Handle, 9989);
            HotKey.CancelHotKey(this.Handle, 9988);
            HotKey.CancelHotKey(this.Handle, 9987);
            HotKey.CancelHotKey(this.Handle, 9986);
            HotKey.CancelHotKey(this.Handle, 9985);
            HotKey.CancelHotKey(this.Handle, 9984);
        }

        /// <summary>
        /// 注册快捷键（不用控件，单击的方法绑定）
        /// </summary>
        internal void SetFormHotKey()
        {
            //菜单快捷键
            // 注册全局快捷键F2 【结算刷卡】
            HotKey.AddHotKey(this.Handle, 9999, HotKey.KeyModifiers.None, Keys.F2);
            // 注册全局快捷键F3 【金额卡】
            HotKey.AddHotKey(this.Handle, 9998, HotKey.KeyModifiers.None, Keys.F3);
            // 注册全局快捷键F5 【结算交款】
            HotKey.AddHotKey(this.Handle, 9997, HotKey.KeyModifiers.None, Keys.F5);
            // 注册全局快捷键F6 【加载订单】
            HotKey.AddHotKey(this.Handle, 9996, HotKey.KeyModifiers.None, Keys.F6);
            // 注册全局快捷键F7 【联网挂单】
            HotKey.AddHotKey(this.Handle, 9995, HotKey.KeyModifiers.None, Keys.F7);
            // 注册全局快捷键F8 【联网取单】
            HotKey.AddHotKey(this.Handle, 9994, HotKey.KeyModifiers.None, Keys.F8);
            // 注册全局快捷键F9 【办理会员】 
            HotKey.AddHotKey(this.Handle, 9993, HotKey.KeyModifiers.None, Keys.F9);
            // 注册全局快捷键F10 【后台】
            HotKey.AddHotKey(this.Handle, 9992, HotKey.KeyModifiers.None, Keys.F10);
            // 注册全局快捷键ESC 【退货】
            HotKey.AddHotKey(this.Handle, 9991, HotKey.KeyModifiers.None, Keys.Escape);
            // 注册全局快捷键 Del 【清空执行项目】  
            HotKey.AddHotKey(this.Handle, 9990, HotKey.KeyModifiers.None, Keys.Delete);
            // 注册全局快捷键 ALT+1 【会员充值】
            HotKey.AddHotKey(this.Handle, 9989, HotKey.KeyModifiers.Alt, Keys.D1);
            // 注册全局快捷键 ALT+2 【会员卡续费】
            HotKey.AddHotKey(this.Handle, 9988, HotKey.KeyModifiers.Alt, Keys.D2);
            // 注册全局快捷键 ALT+3 【会员卡延期】
            HotKey.AddHotKey(this.Handle, 9987, HotKey.KeyModifiers.Alt, Keys.D3);
            // 注册全局快捷键 ALT+4 【退卡结算】
            HotKey.AddHotKey(this.Handle, 9986, HotKey.KeyModifiers.Alt, Keys.D4);
            // 注册全局快捷键 ALT+5 【批量收费】
            HotKey.AddHotKey(this.Handle, 9985, HotKey.KeyModifiers.Alt, Keys.D5);
            // 注册全局快捷键 ALT+6 【价格计量】
            HotKey.AddHotKey(this.Handle, 9984, HotKey.KeyModifiers.Alt, Keys.D6);
        }

        #region 热键方法

        //定义WM_HOTKEY消息
        const int WM_HOTKEY = 0x0312;

        /// <summary>
        /// 重载WndProc，为实现快捷键启动提供条件。其实这是一个Windows应用程序都必须的函数，我们只是经过某种途径截获了它罢了。
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            int msg = m.Msg;
            if (msg == WM_HOTKEY)//如果是快捷键消息
            {
                // For WM_HOTKEY the registration id arrives in WParam; its decimal text is what
                // ProcessHotkey compares, e.g. F7 arrives as "9995".
                IntPtr wPrarm = m.WParam;
                //2------辨别消息，唯一的办法是Hotkey的ID
                string hotKeyID = wPrarm.ToString();
                ProcessHotkey(hotKeyID);
            }
            try
            {
                // The message always goes on to the base handler after hotkey handling; exceptions
                // it throws are swallowed.
                base.WndProc(ref m);//将除快捷键外的消息返回到系统中，否则你的程序啥事消息也不能处理了。
            }
            catch
            {
            }
        }

        /// <summary>
        /// 按下了截获的快捷键，下面添加要执行的代码。
        /// </summary>
        /// <param name="hotKeyID">截获的快捷键对应的ID</param>
        public void ProcessHotkey(String hotKeyID)
        {
            // Only ids 9999, 9998 and 9997 have cases; the other thirteen registered keys, such as
            // F6 or Alt+1, reach the default branch and do nothing here.
            switch (hotKeyID)
            {
                case "9999":// 整单折扣（按下了截获的快捷键）
                    // With card use enabled, F2 opens a modal reader dialog whose events report
                    // back through the handlers below; otherwise the page's F2 handler runs.
                    if (Setting.IsEnableICCard == 1)
                    {
                        ICCardMgrForm icmf = new ICCardMgrForm();
                        icmf.ICSwipingType = ICCardSwipingType.ReadCard;
                        icmf.ICCardReaded += new ICCardReadedHandler(iccard_ICCardReaded);
                        icmf.ICCardNoDriver += new ICCardNoDriverHandler(iccard_ICCardNoDriver);
                        icmf.ShowDialog();
                        // Disposed as soon as the modal dialog closes; a new dialog is built on
                        // every F2 press.
                        icmf.Dispose();
                    }
                    else
                    {
                        this.InvokeJS("shortcutKeysF2()");
                    }
                    break;
                case "9998":// 会员金额卡支付（按下了截获的快捷键）
                    this.InvokeJS("shortcutKeysF3()");
                    break;
                case "9997":
                    // Unlike the back-office window, F5 here calls the page's F5 handler.
                    this.InvokeJS("shortcutKeysF5()");
                    break;
                default:
                    break;
            }
        }

        private void iccard_ICCardNoDriver(string msg)
        {
            this.InvokeJS("$.luck.error(\"未检测到IC卡设备\")");
        }

        private void iccard_ICCardReaded(string cardID)
        {
            // The card id is emitted as a quoted, escaped JS string literal, e.g.
            // getMemberCardMsg("12AB").
            this.InvokeJS("getMemberCardMsg(" + HttpUtility.JavaScriptStringEncode(cardID, true) + ")");
        }

        #endregion

        /// <summary>
        /// 离线设置之转至后台操作界面
        /// </summary>
        /// <param name="jsonMsg">登录信息</param>
        /// <returns></returns>
        [JSFunction]
        public void GoToBackstage(string jsonMsg)
        {
            // Any exception, including unparseable JSON, is logged, and the remaining steps do not
            // run.
            try
            {
                LoginOnDto singlePosLoginDto = JsonConvert.DeserializeObject<LoginOnDto>(jsonMsg);
                // Hotkeys are released before the back-office window appears, since that window
                // handles the same F2, F3 and F5 ids.
                CancelFormHotKey();
                this.Hide(); // 本窗口隐藏
                string param = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("CompCode", singlePosLoginDto.CompCode);
                // The sid value joins account and password with '|'. For example, account A01 and
                // password pw give "A01|pw", which GetParamString encrypts when a key is given.
                parameters.Add("sid", singlePosLoginDto.Account + "|" + singlePosLoginDto.Password);
                param = GetParamString(parameters, singlePosLoginDto.InterfaceKey);
                // The '?' is added only when there is a query, so an empty result leaves the URL
                // as Url + "/QuickLogin.html".
                if (!string.IsNullOrEmpty(param))
                {
                    param = param.Insert(0, "?");
                }
                string url = singlePosLoginDto.Url + "/QuickLogin.html" + param;
                // Only one back-office window is kept: an existing one is given the new URL,
                // otherwise one is created. Either way, MainFrm is reset to this window before it
                // is shown.
                if (BackstageFrm != null)
                {
                    BackstageFrm.Url = url;
                }
                else
                {
                    BackstageFrm = new FrmBackstage(url);
                }
                BackstageFrm.MainFrm = this;
                BackstageFrm.Show();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 显示上端客显
        /// </summary>
        /// <param name="data"></param>
        /// <param name="type"></param>
        [JSFunction]
        public void ShowCustomerDisplay(string data, string type)
        {
            // Works like the back-office version, except the amount arrives as text and is parsed
            // with decimal.Parse under the current culture; unparseable amounts and unknown type
            // names are swallowed.
            try
            {
                if (!(Setting.IsDisplayCom == 1 && !string.IsNullOrEmpty(Setting.GuestDisplayCom)))
                    return;

                CustomerDisplay.DisplayType displayType = (CustomerDisplay.DisplayType)Enum.Parse(typeof(CustomerDisplay.DisplayType), type);
                CustomerDisplay.display(decimal.Parse(data), displayType, Setting.GuestDisplayCom);
            }
            catch
            { }
        }

        /// <summary>
        /// 小票打印
        /// </summary>
        /// <param name="ticketMsg"></param>
        /// <param name="ticketType"></param>
        [JSFunction]
        public void TicketPrint(string ticketMsg, int ticketType)
        {
            // The integer is cast straight to TicketTypeEnum, so the page must send a value that
            // enum defines.
            TicketPrint print = new TicketPrint(ticketMsg, (TicketTypeEnum)ticketType);
            print.Print();
        }

        /// <summary>
        /// 交班小票打印
        /// </summary>
        /// <param name="ticketMsg"></param>
        [JSFunction]
        public void UserShiftTurnoverPrint(string ticketMsg)
        {
            // Uses the constructor without a ticket type and the shift-turnover print path.
            TicketPrint print = new TicketPrint(ticketMsg);
            print.PrintShiftTurnOver();
        }

        /// <summary>
        /// 收银设置（副屏广告）
        /// </summary>
        /// <param name="jsonStr"></param>
        [JSFunction]
        public void SetCashierSetting(string jsonStr)
        {
            // The settings are stored globally even with one monitor; the secondary window is
            // shown only when there is more than one screen and the enable flag is 1.
            GlobalSettings.CashierSetting = JsonConvert.DeserializeObject<CashierSetting>(jsonStr);

            if (Screen.AllScreens.Count() > 1)
            {
                if (GlobalSettings.CashierSetting.IsEnableViceScreen == 1)
                {
                    // A disposed or never-created secondary window is rebuilt, while an existing
                    // one is reused and shown again. If the flag is not 1, an open one is left as
                    // it is.
                    if (SecondaryScreenPointListFrm == null || SecondaryScreenPointListFrm.IsDisposed)
                    {
                        SecondaryScreenPointListFrm = new SecondaryScreenPointList();
                    }
                    SecondaryScreenPointListFrm.form = this;
                    SecondaryScreenPointListFrm.type = 1; // 广告
                    SecondaryScreenPointListFrm.Show();
                }
            }
        }

        /// <summary>
        /// 副屏显示购物车
        /// </summary>
        /// <param name="jsonStr"></param>
        [JSFunction]
        public void ShowShoppingCart(string jsonStr)
        {
            try
            {
                List<ShowGoods> goodsList = JsonConvert.DeserializeObject<List<ShowGoods>>(jsonStr);
                // A JSON null yields a null list, and with no secondary window the data is
                // dropped; parse errors are logged.
                if ((goodsList != null) && (SecondaryScreenPointListFrm != null))
                {
                    SecondaryScreenPointListFrm.form_SetShowData(goodsList);
                }

            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url"></param>
        [JSFunction]
        public void DownloadFile(string url)
        {
            // The suggested name comes from the decoded URL, while the download uses the URL as
            // received; cancelling downloads nothing.
            saveFileDialog_download.FileName = GetUrlFileName(HttpUtility.UrlDecode(url));
            if (saveFileDialog_download.ShowDialog() == DialogResult.OK)
            {
                HttpWebResponseUtility httpWebResponse = new HttpWebResponseUtility();
                httpWebResponse.DownloadFile(url, saveFileDialog_download.FileName);
            }
        }

        /// <summary>
        /// 根据参数Dictionary生成httpPost需要的格式
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        private string GetParamString(Dictionary<string, string> parameters, string sKey)
        {
            // Builds key=value pairs in dictionary enumeration order, with '&' before every pair
            // but the first (tracked by i). CompCode is never encrypted; other values are
            // DES-encrypted with sKey when it is non-empty, and every value is then URL-encoded.
            // E.g. CompCode C1 and sid u|p with an empty key give CompCode=C1&sid=u%7cp.
            StringBuilder sb = new StringBuilder();
            int i = 0;
            foreach (string k in parameters.Keys)
            {
                if (i > 0)
                {
                    // 第一因为联网状态有企业编码是不加密的，所以特殊处理，然后根据sKey有没有值判断是否加密
                    if (k == "CompCode" || string.IsNullOrEmpty(sKey))
                        sb.AppendFormat("&{0}={1}", k, HttpUtility.UrlEncode(parameters[k]));
                    else
                        sb.AppendFormat("&{0}={1}", k, HttpUtility.UrlEncode(DESEncryptHelper.Encrypt(parameters[k], sKey)));
                }
                else
                {
                    // 第一因为联网状态有企业编码是不加密的，所以特殊处理，然后根据sKey有没有值判断是否加密
                    if (k == "CompCode" || string.IsNullOrEmpty(sKey))
                        sb.AppendFormat("{0}={1}", k, HttpUtility.UrlEncode(parameters[k]));
                    else
                        sb.AppendFormat("{0}={1}", k, HttpUtility.UrlEncode(DESEncryptHelper.Encrypt(parameters[k], sKey)));
                }
                i++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the lower-cased text after the last '/', e.g. "files/Report.XLS" gives
        /// "report.xls". No slash, a slash only at index 0, or a trailing slash gives an empty
        /// string.
        /// </summary>
        private string GetUrlFileName(string strHtmlPagePath)
        {
            int index = 0;
            int indexPos = 0;
            int pathEnd = 0;
            string retPath = "";
            // The loop walks each '/' in turn and leaves pathEnd at the last one; when the string
            // ends in '/', indexPos reaches the length and ends the loop.
            while (indexPos < strHtmlPagePath.Length && index > -1)
            {
                index = strHtmlPagePath.IndexOf('/', indexPos);
                if (index == -1) //再也没有找到/
                {
                    break;
                }
                indexPos = index + 1;
                pathEnd = index;
            }
            if (pathEnd > 0)
                retPath = strHtmlPagePath.Substring(pathEnd + 1);
            return retPath.ToLower();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveFileDialog_download = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // FrmPosCashier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 517);
            this.Name = "FrmPosCashier";
            this.Load += new System.EventHandler(this.FrmPosCashier_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
