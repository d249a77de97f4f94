/*
 * Runs a browser-hosted back-office window whose page calls the [JSFunction] methods to return to
 * the cashier window or its login, print tickets, send amounts to the customer display and save
 * downloaded files. Global hotkeys F2, F3 and F5 are bound to this window's handle under ids 9999,
 * 9998 and 9997. WndProc turns each WM_HOTKEY message into its id string and hands it to
 * ProcessHotkey, which opens a card-reader dialog or calls page script. Leaving for the cashier
 * window releases these ids first; the cashier window then re-registers its own keys before it is
 * shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using DSkin.Forms;
using DSkin.DirectUI;
using System.Configuration;
using PosCashier.Service;

namespace PosCashier
{
    public class FrmBackstage : MiniBlinkForm
    {
        /// <summary>
        /// Cashier window to return to, assigned by that window each time it opens this one. While
        /// it is null, the navigation methods only release hotkeys, and closing this form closes
        /// nothing else.
        /// </summary>
        public FrmPosCashier MainFrm { get; set; }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FrmBackstage(string url) : base(url)
        {
            InitializeComponent();
        }

        /// <summary>
        /// 首次加载窗口后触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmBackstage_Load(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// 返回POS收银界面
        /// </summary>
        [JSFunction]
        public void GoToPosCashier()
        {
            // 先取消本窗口的快捷键，再显示登录界面，要不窗口关不了
            CancelFormHotKey();

            // Order matters: hide this window, run the page function (the typeof guard makes a
            // missing function a no-op), re-register the cashier window's keys, then show it.
            if (MainFrm != null)
            {
                // 本窗口隐藏
                this.Hide();
                // 掉用退出方法（目的是刷新当前收银员的菜单覆盖）
                MainFrm.InvokeJS("if(typeof(doLogin)!='undefined')doLogin();");
                // 主窗口显示
                MainFrm.SetFormHotKey();
                MainFrm.Show();
            }
        }

        /// <summary>
        /// 返回POS收银界面
        /// </summary>
        [JSFunction]
        public void GoToLogin()
        {
            CancelFormHotKey();

            // Same sequence as GoToPosCashier, but the cashier page runs loginOut instead of
            // doLogin.
            if (MainFrm != null)
            {
                // 本窗口隐藏
                this.Hide();
                // 掉用退出方法
                MainFrm.InvokeJS("if(typeof(loginOut)!='undefined')loginOut();");
                // 主窗口显示
                MainFrm.SetFormHotKey();
                MainFrm.Show();
            }
        }

        [JSFunction]
        public void TicketPrint(string ticketMsg,int ticketType)
        {
            // The integer is cast straight to TicketTypeEnum, so the page must send a value that
            // enum defines.
            TicketPrint print = new TicketPrint(ticketMsg, (TicketTypeEnum)ticketType);
            print.Print();
        }

        /// <summary>
        /// The float from script is widened to decimal, and the type string is parsed by enum
        /// member name, case-sensitively. Any exception, such as an unknown type name, is swallowed
        /// so the page call returns normally.
        /// </summary>
        [JSFunction]
        public void ShowCustomerDisplay(float data, string type)
        {
            try
            {
                // Does nothing unless the display switch is 1 and a port name is configured.
                if (!(Setting.IsDisplayCom == 1 && !string.IsNullOrEmpty(Setting.GuestDisplayCom)))
                    return;

                CustomerDisplay.DisplayType displayType = (CustomerDisplay.DisplayType)Enum.Parse(typeof(CustomerDisplay.DisplayType), type);
                CustomerDisplay.display((decimal)data, displayType, Setting.GuestDisplayCom);
            }
            catch
            { }
        }

        [JSFunction]
        public void DownloadFile(string url)
        {
            var saveFileDialog = new SaveFileDialog();
            // The suggested file name comes from the decoded URL, while the download itself uses
            // the URL as received; cancelling the dialog downloads nothing.
            saveFileDialog.FileName = GetUrlFileName(HttpUtility.UrlDecode(url));
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                HttpWebResponseUtility httpWebResponse = new HttpWebResponseUtility();
                httpWebResponse.DownloadFile(url, saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Returns the lower-cased text after the last '/', e.g. "files/Report.XLS" gives
        /// "report.xls". With no slash, a slash only at index 0, or a trailing slash, the result is
        /// empty.
        /// </summary>
        private string GetUrlFileName(string strHtmlPagePath)
        {
            int index = 0;
            int indexPos = 0;
            int pathEnd = 0;
            string retPath = "";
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
        /// The ids match SetFormHotKey, so this releases exactly the three keys it registers.
        /// </summary>
        protected void CancelFormHotKey()
        {
            HotKey.CancelHotKey(this.Handle, 9999);
            HotKey.CancelHotKey(this.Handle, 9998);
            HotKey.CancelHotKey(this.Handle, 9997);
        }

        protected void SetFormHotKey()
        {
            // 注册全局快捷键F2
            HotKey.AddHotKey(this.Handle, 9999, HotKey.KeyModifiers.None, Keys.F2);
            // 注册全局快捷键F3
            HotKey.AddHotKey(this.Handle, 9998, HotKey.KeyModifiers.None, Keys.F3);
            // 注册全局快捷键F5
            HotKey.AddHotKey(this.Handle, 9997, HotKey.KeyModifiers.None, Keys.F5);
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
                // ProcessHotkey's cases compare against, e.g. F3 arrives as "9998".
                IntPtr wPrarm = m.WParam;
                //2------辨别消息，唯一的办法是Hotkey的ID
                string hotKeyID = wPrarm.ToString();
                ProcessHotkey(hotKeyID);
            }
            try
            {
                // Every message, hotkeys included, still goes to the base handler; exceptions it
                // throws are swallowed.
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
            // Id 9999 (F2) reads an IC card when card use is enabled and otherwise calls the
            // page's F2 handler. 9998 (F3) calls the F3 handler, 9997 (F5) only shows a message in
            // the page, and other ids are ignored.
            switch (hotKeyID)
            {
                case "9999":// 整单折扣（按下了截获的快捷键）
                    if (Setting.IsEnableICCard == 1)
                    {
                        ICCardMgrForm icmf = new ICCardMgrForm();
                        icmf.ICSwipingType = ICCardSwipingType.ReadCard;
                        icmf.ICCardReaded += new ICCardReadedHandler(iccard_ICCardReaded);
                        icmf.ICCardNoDriver += new ICCardNoDriverHandler(iccard_ICCardNoDriver);
                        // The dialog is modal; any card-read or missing-device event fires while
                        // it is open, and the dialog is disposed once it closes.
                        icmf.ShowDialog();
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
                case "9997"://（按下了截获的快捷键）
                    this.InvokeJS("$.luck.error(\"F5相关操作（结算、保存等）\")");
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
            // JavaScriptStringEncode with quotes turns the id into a JS string literal, e.g. card
            // 12AB becomes getMemberCardMsg("12AB"), so quotes or backslashes in it cannot break
            // the script.
            this.InvokeJS("getMemberCardMsg(" + HttpUtility.JavaScriptStringEncode(cardID, true) + ")");
        }

        #endregion
        /// <summary>
        /// 该窗口关闭,当前收银界面那个窗口也关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmBackstage_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this window also closes the cashier window if it still exists.
            if ((MainFrm != null) && (!MainFrm.IsDisposed))
            {
                MainFrm.Close();
            }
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
            this.SuspendLayout();
            // 
            // FrmBackstage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1382, 807);
            this.Name = "FrmBackstage";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmBackstage_FormClosed);
            this.Load += new System.EventHandler(this.FrmBackstage_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
