/*
 * Hosts the cashier web page in a browser-based form and connects the page's script to the machine
 * it runs on: printers, the customer display, a second screen, the camera, sound, file download
 * and a serial scale. Public methods marked [JSFunction] are called from the page; most return a
 * ToResultJson envelope serialized to JSON, which starts as a failure and is switched to success
 * only after the work is done. The form talks back to the page through InvokeJS, for hotkeys, IC
 * card reads, camera results and scale readings. Sixteen global hotkeys are registered only while
 * the form is active and are forwarded to the page's shortcuts.executeCommand. The scale is found
 * by probing every serial port at load. Self-update downloads the updater and updatelist.xml
 * synchronously while update.zip downloads in the background; its completion handler then copies
 * the updater and edits that list.
 */
using DSkin.DirectUI;
using DSkin.Forms;
using DSkin.Win;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using poscashier.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;

namespace poscashier
{
    /// <summary>
    /// Main cashier window; the url given to the constructor is the page the browser base loads,
    /// and the page calls back into the [JSFunction] members below.
    /// </summary>
    public class Frmposcashier : MiniBlinkForm
    {
        /// <summary>
        /// 副屏列表
        /// </summary>
        public SecondaryScreenPointList SecondaryScreenPointListFrm { get; set; }
        /// <summary>
        /// This delegate and is1Info are assigned in InitDJOS2 and handed to
        /// DllClass.__SetCallBackFunc; keeping them in fields keeps them referenced for the form's
        /// lifetime rather than only for that call.
        /// </summary>
        private DllClass.SensorInfo sensorInfo;
        private DllClass.IS1Info is1Info;
        /// <summary>
        /// 后台窗体
        /// </summary>
        public FrmBackstage BackstageFrm { get; set; }
        /// <summary>
        /// The constructor subscribes CancelFormHotKey, so whoever invokes this delegate
        /// unregisters this form's hotkeys.
        /// </summary>
        public HotKeyEventHandler CancelHotKeyByMain;
        /// <summary>
        /// Last weight pushed to the page by DisplayIS1Info; it is compared against new readings so
        /// unchanged stable values are not sent again.
        /// </summary>
        decimal weight;
        /// <summary>
        /// Status letter ("F", "S" or "U") of the previous scale callback; it is updated only after
        /// a callback finishes without an exception.
        /// </summary>
        string weight_status;
        /// <summary>
        /// Created in InitializeComponent and reused by DownloadFile for every download.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog_download;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set by GetUrlItem to the first server whose test call answers 200; it is never cleared,
        /// so a value from an earlier successful call stays in place when a later probe finds
        /// nothing.
        /// </summary>
        public UrlDto UrlItem { get; set; }
        #region 构造

        #region 电子秤
        /// <summary>
        /// Becomes true only when InitDJOS2 finds a port that passes one of its two probes; the
        /// JS-facing scale methods do nothing while it is false.
        /// </summary>
        private bool _isSupportWeight = false;
        /// <summary>
        /// Records which probe in InitDJOS2 passed: true for the __SetUnitValue probe, false for
        /// the __GetWeightEx probe.
        /// </summary>
        private bool _isSupportWeightEx = true;
        /// <summary>
        /// Gates DisplayIS1Info; when false, scale callbacks are ignored and weight_status is not
        /// updated.
        /// </summary>
        private bool _isAutoGetWeight = true;
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="url"></param>
        public Frmposcashier(string url)
            : base(url)
        {
            // Runs before the try block, so the download dialog and the
            // Load/Activated/Deactivate/FormClosing handlers exist even if the rest of the
            // constructor fails.
            InitializeComponent();
            try
            {
                Console.WriteLine("构造函数url" + url);
                // The icon is read from the program folder; if that throws, the resize and the
                // CancelHotKeyByMain subscription below are skipped, and the error is only logged.
                this.Icon = new Icon(AppDomain.CurrentDomain.BaseDirectory + "\\icoLogo.ico");
                // The design size is 1366x768 scaled by ZoomFactor; with a factor of 1.25 this
                // gives (int)1707.5 = 1707 by 960.
                this.Size = new System.Drawing.Size((int)(1366 * this.ZoomFactor), (int)(768 * this.ZoomFactor));
                CancelHotKeyByMain += new HotKeyEventHandler(CancelFormHotKey);
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("构造函数" + ex.Message, ex);
            }
        }

        #region 窗体事件

        /// <summary>
        /// Registers hotkeys and then probes the scale; an exception in either is logged so the
        /// form still opens, but a hotkey failure also skips the scale probe.
        /// </summary>
        private void Frmposcashier_Load(object sender, EventArgs e)
        {
            try
            {
                SetFormHotKey();

                InitDJOS2();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("窗体加载" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 取消收银快捷键
        /// </summary>
        protected void CancelFormHotKey()
        {
            // Unregisters exactly the IDs 9999 down to 9984 used by SetFormHotKey; an ID added
            // there must also be removed here, or its key stays captured after the form loses
            // focus.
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
        /// 收银按键设置
        /// </summary>
        internal void SetFormHotKey()
        {
            // Each ID is matched as a decimal string in ProcessHotkey, so adding a key means
            // adding it here, in CancelFormHotKey and as a case there.
            HotKey.AddHotKey(this.Handle, 9999, HotKey.KeyModifiers.None, Keys.F2);
            HotKey.AddHotKey(this.Handle, 9998, HotKey.KeyModifiers.None, Keys.F3);
            HotKey.AddHotKey(this.Handle, 9997, HotKey.KeyModifiers.None, Keys.F5);
            HotKey.AddHotKey(this.Handle, 9996, HotKey.KeyModifiers.None, Keys.F6);
            HotKey.AddHotKey(this.Handle, 9995, HotKey.KeyModifiers.None, Keys.F7);
            HotKey.AddHotKey(this.Handle, 9994, HotKey.KeyModifiers.None, Keys.F8);
            HotKey.AddHotKey(this.Handle, 9993, HotKey.KeyModifiers.None, Keys.F9);
            HotKey.AddHotKey(this.Handle, 9992, HotKey.KeyModifiers.None, Keys.F10);
            HotKey.AddHotKey(this.Handle, 9991, HotKey.KeyModifiers.None, Keys.Escape);
            HotKey.AddHotKey(this.Handle, 9990, HotKey.KeyModifiers.None, Keys.Delete);
            HotKey.AddHotKey(this.Handle, 9989, HotKey.KeyModifiers.Alt, Keys.D1);
            HotKey.AddHotKey(this.Handle, 9988, HotKey.KeyModifiers.Alt, Keys.D2);
            HotKey.AddHotKey(this.Handle, 9987, HotKey.KeyModifiers.Alt, Keys.D3);
            HotKey.AddHotKey(this.Handle, 9986, HotKey.KeyModifiers.Alt, Keys.D4);
            HotKey.AddHotKey(this.Handle, 9985, HotKey.KeyModifiers.Alt, Keys.D5);
            HotKey.AddHotKey(this.Handle, 9984, HotKey.KeyModifiers.Alt, Keys.D6);
        }

        /// <summary>
        /// Watches for hotkey messages before letting the base form handle every message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_HOTKEY = 0x0312;
            switch (m.Msg)
            {
                case WM_HOTKEY:
                    // For WM_HOTKEY, WParam holds the ID given at registration, so F5 arrives as
                    // "9997".
                    ProcessHotkey(m.WParam.ToString());
                    break;
                default:
                    break;
            }
            // Any exception from the base browser form's message handling is swallowed so that one
            // message cannot end the message loop.
            try
            {
                base.WndProc(ref m);
            }
            catch { }
        }

        /// <summary>
        /// Maps a registration ID to a command name for the page; IDs without a case are ignored.
        /// </summary>
        public void ProcessHotkey(string hotKeyID)
        {
            switch (hotKeyID)
            {
                case "9999"://F2
                    // With IC cards enabled, F2 opens the card reader dialog instead of going to
                    // the page, and the page only hears about the read or the missing driver
                    // through the two handlers.
                    if (Setting.IsEnableICCard == 1)
                    {
                        ICCardMgrForm icform = new ICCardMgrForm();
                        icform.ICSwipingType = ICCardSwipingType.ReadCard;
                        icform.ICCardReaded += new ICCardReadedHandler(iccard_ICCardReaded);
                        icform.ICCardNoDriver += new ICCardNoDriverHandler(iccard_ICCardNoDriver);
                        // ShowDialog blocks until the reader form closes; the card events fire
                        // during that time, and the form is disposed once it returns.
                        icform.ShowDialog();
                        icform.Dispose();
                    }
                    else
                    {
                        // Without IC card support, F2 reaches the page like the other keys.
                        InvokeJS("shortcuts.executeCommand('F2')");
                    }
                    break;
                case "9998"://F3
                    InvokeJS("shortcuts.executeCommand('F3')");
                    break;
                case "9997"://F5
                    InvokeJS("shortcuts.executeCommand('F5')");
                    break;
                case "9996"://F6
                    InvokeJS("shortcuts.executeCommand('F6')");
                    break;
                case "9995"://F7
                    InvokeJS("shortcuts.executeCommand('F7')");
                    break;
                case "9994"://F8
                    InvokeJS("shortcuts.executeCommand('F8')");
                    break;
                case "9993"://F9
                    InvokeJS("shortcuts.executeCommand('F9')");
                    break;
                case "9992"://F10
                    InvokeJS("shortcuts.executeCommand('F10')");
                    break;
                case "9991":// Esc
                    InvokeJS("shortcuts.executeCommand('ESC')");
                    break;
                case "9990":// Delete
                    InvokeJS("shortcuts.executeCommand('DEL')");
                    break;
                case "9989":// Alt + 1
                    InvokeJS("shortcuts.executeCommand('ALT1')");
                    break;
                case "9988":// Alt + 2
                    InvokeJS("shortcuts.executeCommand('ALT2')");
                    break;
                case "9987":// Alt + 3
                    InvokeJS("shortcuts.executeCommand('ALT3')");
                    break;
                case "9986":// Alt + 4
                    InvokeJS("shortcuts.executeCommand('ALT4')");
                    break;
                case "9985":// Alt + 5
                    InvokeJS("shortcuts.executeCommand('ALT5')");
                    break;
                case "9984":// Alt + 6
                    InvokeJS("shortcuts.executeCommand('ALT6')");
                    break;
            }
        }
        private void iccard_ICCardNoDriver(string msg)
        {
            // Reports a missing reader to the page as an error toast.
            InvokeJS("$.luck.error(\"未检测到IC卡设备\")");
        }
        private void iccard_ICCardReaded(string cardID)
        {
            // Hands the card ID read from the reader to the page's getMemberCardMsg inside a
            // double-quoted string argument.
            InvokeJS("getMemberCardMsg(\"" + cardID + "\")");
        }
        #endregion
        #endregion

        #region JS

        #region 后台
        /// <summary>
        /// 获取存储的Url
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetUrlItem()
        {
            // Failure envelope; it is returned unchanged if downloading or parsing the list
            // throws, or if no server answered and UrlItem was never set.
            ToResultJson toResult = new ToResultJson(0, "009902", "操作失败");
            try
            {
                WebClient wc = new WebClient();
                // Random.Next(100, 999) gives 100 to 998, so the query string changes on each
                // call.
                string url = Configs.AppSettingsValue("NetworkListUrl") + "?d=" + ((new Random()).Next(100, 999)).ToString();

                // Downloads the server list as JSON; an empty or null list skips the probe loop.
                string content = wc.DownloadString(url);
                var items = JsonConvert.DeserializeObject<List<UrlDto>>(content);
                if (items != null && items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        try
                        {
                            // Entries are probed in list order, and the first to answer the
                            // ApiTest POST with 200 is kept; the list order therefore sets
                            // priority.
                            HttpWebResponse response = HttpWebResponseUtility.CreatePostHttpResponse(item.Api + "/api/GeneralInterface/ApiTest", null, 600 * 1000, null, Encoding.UTF8, null);
                            HttpStatusCode statusCode = response.StatusCode;
                            response.Close();//不读应答，关闭以释放连接
                            if (statusCode == HttpStatusCode.OK)
                            {
                                UrlItem = item;
                                break;
                            }
                        }
                        catch (WebException) { }//连不上的服务器，试下一个
                    }
                }
                if (UrlItem != null)
                {
                    toResult.status = 1;
                    toResult.code = "000000";
                    toResult.msg = "操作成功";
                    // data carries UrlItem as its own JSON string inside the outer JSON, so the
                    // page has to parse it twice.
                    toResult.data = JsonConvert.SerializeObject(UrlItem);
                }
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }
        /// <summary>
        /// 跳转到后台
        /// </summary>
        /// <param name="jsonMsg"></param>
        [JSFunction]
        public void GoToBackstage(string jsonMsg)
        {
            try
            {
                // Deserializes the login; a null result or missing fields throw and are logged,
                // and the form stays as it is if this happens before Hide.
                LoginOnDto user = JsonConvert.DeserializeObject<LoginOnDto>(jsonMsg);

                // Hotkeys are released before hiding so that F-keys and Alt+digit pressed in the
                // backstage window are not caught here.
                CancelFormHotKey();
                this.Hide();
                //后台快捷登录地址
                string parms = string.Empty;
                Dictionary<string, string> dir = new Dictionary<string, string>();
                // CompCode goes into the query as plain text; the "sid" entry joins account and
                // password with a pipe and is transformed with InterfaceKey in GetParamString
                // unless that key is empty.
                dir.Add("CompCode", user.CompCode);
                dir.Add("sid", user.Account + "|" + user.Password);

                parms = GetParamString(dir, user.InterfaceKey);

                if (!string.IsNullOrEmpty(parms))
                {
                    // The "?" is added only when parameters exist, so an empty dictionary gives
                    // user.Url + "/QuickLogin.html".
                    parms = parms.Insert(0, "?");
                }
                string url = user.Url + "/QuickLogin.html" + parms;

                //打开新的窗口  必须是从主窗口上打开
                if (BackstageFrm != null)
                {
                    // An existing backstage form is reused and only pointed at the new URL; a new
                    // one is created only the first time.
                    BackstageFrm.Url = url;
                }
                else
                {
                    BackstageFrm = new FrmBackstage(url);
                }
                // Gives the backstage form a reference back to this form before it is shown.
                BackstageFrm.MainFrm = this;
                BackstageFrm.Show();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
        }
        #endregion

        #region 客显

        /// <summary>
        /// 发送数据到客显
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="type">类型</param>
        [JSFunction]
        public void ShowCustomerDisplay(string data, string type)
        {
            try
            {
                // Only runs when the customer display is enabled and a port is configured.
                if (Setting.IsDisplayCom == 1 && !string.IsNullOrEmpty(Setting.GuestDisplayCom))
                {
                    // type must be the exact name of a DisplayType member and data must parse as a
                    // decimal; any failure, including the port write, is swallowed with no log.
                    CustomerDisplay.DisplayType t = (CustomerDisplay.DisplayType)Enum.Parse(typeof(CustomerDisplay.DisplayType), type);
                    CustomerDisplay.display(decimal.Parse(data), t, Setting.GuestDisplayCom);
                }
            }
            catch { }
        }

        #endregion

        #region 商标图片 设置
        /// <summary>
        /// 商标图片 设置
        /// </summary>
        /// <param name="logo">0：不打印 1：打印</param>
        /// <param name="qrcode">0：不打印 1：打印</param>
        /// <returns></returns>
        [JSFunction]
        public string SavePrintTemplateImgSetting(string logo, string qrcode)
        {
            ToResultJson toResult = new ToResultJson(0, "009902", "操作失败");
            try
            {
                // Values are stored as given, with no check that they are "0" or "1".
                Setting.PrintTemplateLogo = logo;
                Setting.PrintTemplateQRCode = qrcode;
                toResult.status = 1;
                toResult.code = "000000";
                toResult.msg = "操作成功";
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }
        #endregion

        #region 小票打印
        [JSFunction]
        public void TicketPrint(string ticketMsg, int ticketType)
        {
            // ticketType is cast to TicketTypeEnum without a range check; the caller must send a
            // defined value.
            new TicketPrint(ticketMsg, (TicketTypeEnum)ticketType).Print();
        }

        [JSFunction]
        public void TicketPrint_Tag(string orderID, int orderType, int IsRest, string compCode, string shopId)
        {
            // Builds the tag printout from order identifiers rather than a message body.
            new TicketPrint(orderID, orderType, IsRest, compCode, shopId).Print_Tag();

        }

        [JSFunction]
        public string NewGetPrintSetting()
        {
            ToResultJson toResult = new ToResultJson(0, "009902", "操作失败");
            try
            {
                toResult.status = 1;
                toResult.code = "000000";
                toResult.msg = "操作成功";
                // An anonymous object becomes a nested JSON object in the envelope; its property
                // names are the keys the page reads, so renaming one breaks the page.
                toResult.data = new
                {
                    IsOpenOnePrint = Setting.IsOpenOnePrint,
                    OneType = Setting.OneType,
                    OnePrintName = Setting.OnePrintName,
                    OneBrandModel = Setting.OneBrandModel,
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
                    TwoBrandModel = Setting.TwoBrandModel,
                    TwoPrintCode = Setting.TwoPrintCode,
                    TwoPrintIp = Setting.TwoPrintIp,
                    TwoPrintNum = Setting.TwoPrintNum,
                    TwoInterval = Setting.TwoInterval,
                    TwoSize = Setting.TwoSize,
                    TwoFeed = Setting.TwoFeed,
                    TwoCut = Setting.TwoCut,
                    TwoFunc = Setting.TwoFunc
                };
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }
        #endregion

        #region 标签打印
        [JSFunction]
        public void TagsPrint(int size, string ticketMsg)
        {
            // Prints using size and message; TagsTestPrint uses the other constructor, which takes
            // USB vendor and product IDs.
            TagPrintFun tp = new TagPrintFun(size, ticketMsg);
            tp.Print();
        }

        [JSFunction]
        public void TagsTestPrint(int vid, int pid)
        {
            TagPrintFun tp = new TagPrintFun(vid, pid);
            tp.PrintTest();
        }

        /// <summary>
        /// 获取标签打印设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetTagPrintSetting()
        {
            ToResultJson toResult = new ToResultJson(0, "009902", "操作失败");
            try
            {
                toResult.status = 1;
                toResult.code = "000000";
                toResult.msg = "操作成功";
                toResult.data = new
                {
                    TagPrintName = Setting.TagPrintName,
                    TagPID = Setting.TagPID,
                    TagVID = Setting.TagVID,
                    TagLandscape = Setting.TagLandscape
                };
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }
        /// <summary>
        /// 保存标签打印设置
        /// </summary>
        /// <param name="inputJson"></param>
        /// <returns></returns>
        [JSFunction]
        public string SaveTagPrintSetting(string inputJson)
        {
            ToResultJson toResult = new ToResultJson(0, "009902", "操作失败");
            try
            {
                // If inputJson is the literal null, input is null and the first assignment throws,
                // so nothing is saved and failure is returned; otherwise each field is copied in
                // turn.
                var input = JsonConvert.DeserializeObject<TagPrintSetting>(inputJson);
                Setting.TagVID = input.TagVID;
                Setting.TagPrintName = input.TagPrintName;
                Setting.TagPID = input.TagPID;
                Setting.TagLandscape = input.TagLandscape;
                toResult.status = 1;
                toResult.code = "000000";
                toResult.msg = "操作成功";
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }

        /// <summary>
        /// 获取Usb标签打印列表
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetTagPrintList()
        {
            // Starts as success with an empty list, so the page gets success even when device
            // enumeration fails.
            ToResultJson toResult = new ToResultJson(1, "000000", "操作成功");
            List<CommonHelper.PnpDto> dto = new List<CommonHelper.PnpDto>();
            toResult.data = dto;
            try
            {
                try
                {
                    // Each USB print device found is copied into a PnpDto of name, product ID and
                    // vendor ID.
                    var list = CommonHelper.WhoUsbDevicePrint();

                    if (list != null && list.Any())
                    {
                        foreach (var item in list)
                        {
                            CommonHelper.PnpDto paramDto = new CommonHelper.PnpDto();
                            paramDto.Name = item.Name;
                            paramDto.PID = item.ProductID;
                            paramDto.VID = item.VendorID;
                            dto.Add(paramDto);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerHelper.Error("usb打印机列表", ex);
                    // data already references dto, so any devices added before the failure are
                    // still returned.
                    return JsonConvert.SerializeObject(toResult);
                }
                toResult.data = dto;
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }

        #region 轻量化吊牌
        /// <summary>
        /// 轻量化吊牌标签打印
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public void LightTagsPrint(int size, string ticketMsg)
        {
            // Prints a light tag from size and message.
            LightTagPrint tp = new LightTagPrint(size, ticketMsg);
            tp.Print();
        }

        [JSFunction]
        public void LightTagsTestPrint(int vid, int pid, int land, int size, string ticketMsg)
        {
            // The test print uses explicit vendor and product IDs, landscape flag, size and
            // message instead of saved settings.
            LightTagPrint tp = new LightTagPrint(vid, pid, land, size, ticketMsg);
            tp.TestLightPrintTag();
        }

        /// <summary>
        /// 获取标签打印设置
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetLightTagPrintSetting()
        {
            ToResultJson toResult = new ToResultJson(0, "009902", "操作失败");
            try
            {
                toResult.status = 1;
                toResult.code = "000000";
                toResult.msg = "操作成功";
                toResult.data = new
                {
                    LightTagPrintName = Setting.LightTagPrintName,
                    LightTagPID = Setting.LightTagPID,
                    LightTagVID = Setting.LightTagVID,
                    LightTagLandscape = Setting.LightTagLandscape,
                    IsOpenLightTagPrint = Setting.IsOpenLightTagPrint,
                    ModelID = Setting.ModelID,
                    LightTagPrintNum = Setting.LightTagPrintNum
                };
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }
        /// <summary>
        /// 保存标签打印设置
        /// </summary>
        /// <param name="inputJson"></param>
        /// <returns></returns>
        [JSFunction]
        public string SaveLightTagPrintSetting(string inputJson)
        {
            ToResultJson toResult = new ToResultJson(0, "009902", "操作失败");
            try
            {
                // Works like SaveTagPrintSetting: a null or malformed payload throws, and the
                // failure envelope comes back.
                var input = JsonConvert.DeserializeObject<LightTagPrintSetting>(inputJson);
                Setting.LightTagVID = input.LightTagVID;
                Setting.LightTagPrintName = input.LightTagPrintName;
                Setting.LightTagPID = input.LightTagPID;
                Setting.LightTagLandscape = input.LightTagLandscape;
                Setting.IsOpenLightTagPrint = input.IsOpenLightTagPrint;
                Setting.ModelID = input.ModelID;
                Setting.LightTagPrintNum = input.LightTagPrintNum;
                toResult.status = 1;
                toResult.code = "000000";
                toResult.msg = "操作成功";
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }


        #endregion

        #endregion

        #region 三联小票打印
        [JSFunction]
        public void TriplicatePrint(string ticketMsg)
        {
            // Prints the triplicate ticket from the page's message.
            new TriplicatePrint(ticketMsg).Print();
        }

        [JSFunction]
        public string GetTriplicatePrintSetting()
        {
            ToResultJson toResult = new ToResultJson(0, "009902", "操作失败");
            try
            {
                toResult.status = 1;
                toResult.code = "000000";
                toResult.msg = "操作成功";
                toResult.data = new
                {
                    Triplicate = Setting.Triplicate,
                    TriplicatePrintName = Setting.TriplicatePrintName,
                    TriplicateTicketCount = Setting.TriplicateTicketCount,
                    Landscape = Setting.Landscape
                };
                return JsonConvert.SerializeObject(toResult);
            }
            catch
            {
                return JsonConvert.SerializeObject(toResult);
            }
        }
        #endregion

        #region 交班小票打印
        [JSFunction]
        public void UserShiftTurnoverPrint(string ticketMsg)
        {
            // Shift turnover, GM shift turnover and online tickets all use the single-message
            // TicketPrint constructor and differ only in the print method called.
            new TicketPrint(ticketMsg).PrintShiftTurnOver();
        }

        [JSFunction]
        public void UserGMShiftTurnoverPrint(string ticketMsg)
        {
            new TicketPrint(ticketMsg).PrintGMShiftTurnOver();
        }

        [JSFunction]
        public void TicketPrintOnline(string ticketMsg)
        {
            new TicketPrint(ticketMsg).PrintOnline();
        }
        #endregion

        #region 副屏
        [JSFunction]
        public void SetCashierSetting(string jsonStr)
        {
            // The setting is stored globally before the screen check, so it is kept even on a
            // single-monitor machine; a null or invalid payload throws back to the caller.
            GlobalSettings.CashierSetting = JsonConvert.DeserializeObject<CashierSetting>(jsonStr);
            // The second-screen form is shown only when there is more than one monitor and
            // IsEnableViceScreen is 1; it is recreated only if missing or disposed.
            if (Screen.AllScreens.Count() > 1)
            {
                if (GlobalSettings.CashierSetting.IsEnableViceScreen == 1)
                {
                    if (SecondaryScreenPointListFrm == null || SecondaryScreenPointListFrm.IsDisposed)
                    {
                        SecondaryScreenPointListFrm = new SecondaryScreenPointList();
                    }
                    // The form gets a reference back to this form and type 1 before being shown.
                    SecondaryScreenPointListFrm.form = this;
                    SecondaryScreenPointListFrm.type = 1;
                    SecondaryScreenPointListFrm.Show();
                }
            }
        }
        [JSFunction]
        public void ShowShoppingCart(string jsonStr)
        {
            try
            {
                try
                {
                    // Two payload shapes are accepted: an object with details, dismoney and
                    // paymoney, or a bare array of goods; an array makes the object parse throw,
                    // and the catch below retries it as a list with empty amounts.
                    ShowShoppingCartDto dto = JsonConvert.DeserializeObject<ShowShoppingCartDto>(jsonStr);
                    if (dto != null)
                    {
                        // Nothing is shown if SetCashierSetting never created the second-screen
                        // form.
                        if (SecondaryScreenPointListFrm != null)
                            SecondaryScreenPointListFrm.form_SetShowData(dto.details, dto.dismoney, dto.paymoney);
                    }
                }
                catch (Exception)
                {
                    // A failure here reaches the outer catch and is logged.
                    var goods = JsonConvert.DeserializeObject<List<ShowGoods>>(jsonStr);
                    if (goods != null)
                    {
                        if (SecondaryScreenPointListFrm != null)
                            SecondaryScreenPointListFrm.form_SetShowData(goods, "", "");
                    }
                }
            }
            catch (Exception ex)
            { LoggerHelper.Error(ex.Message, ex); }
        }
        #endregion

        #region 下载文件

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url">第三方返回的url</param>
        [JSFunction]
        public void DownloadFile(string url)
        {
            // The suggested file name comes from the URL-decoded text after the last slash, while
            // the download itself uses the URL as received.
            saveFileDialog_download.FileName = GetUrlFileName(HttpUtility.UrlDecode(url));
            if (saveFileDialog_download.ShowDialog() == DialogResult.OK)
            {
                HttpWebResponseUtility ku = new HttpWebResponseUtility();
                // Runs only when the user confirms the dialog, saving to the path they chose.
                ku.DownloadFile(url, saveFileDialog_download.FileName);
            }
        }
        #endregion

        #region 声音播放
        [JSFunction]
        public void SoundMp3(string url)
        {
            List<string> playList = new List<string>();
            playList.Add(url);
            if (playList != null && playList.Count > 0)
            {
                // Playback starts with a one-item list built from url.
                MP3Player p = new MP3Player();
                p.Play(playList, 1, 2000);
            }
        }
        #endregion

        #region 摄像头

        [JSFunction]
        public void OpenCamera()
        {
            // The dialog is modal; photo and error events fire while ShowDialog blocks, and the
            // form is disposed after it closes.
            Camera cameraFrm = new Camera();
            cameraFrm.CameraPhotoErrorMsg += new CameraPhotoErrorMsgHandler(cameraFrm_CameraPhotoErrorMsg);
            cameraFrm.CameraPhotoSelected += new CameraPhotoSelectedHandler(cameraFrm_CameraPhotoSelected);
            cameraFrm.ShowDialog();
            cameraFrm.Dispose();
        }

        void cameraFrm_CameraPhotoSelected(string base64)
        {
            // Passes the photo as base64 to the page's Cashier_video inside a double-quoted
            // argument.
            InvokeJS("Cashier_video(\"" + base64 + "\")");
        }

        void cameraFrm_CameraPhotoErrorMsg(string msg)
        {
            // The message is JavaScript-string-encoded before being embedded in the call.
            InvokeJS("$.luck.error(\"" + HttpUtility.JavaScriptStringEncode(msg) + "\")");
        }
        #endregion

        #region 背景图片
        [JSFunction]
        public string GetLoginBody()
        {
            // Reads loginbody.jpg from the program folder; there is no try block, so a missing or
            // bad file throws to the caller.
            string path = AppDomain.CurrentDomain.BaseDirectory + "loginbody.jpg";
            Image img = Image.FromFile(path);
            Bitmap bitmap = new Bitmap(img);
            return "data:image/jpeg;base64," + ImgToBase64String(bitmap);
        }

        /// <summary>
        /// Re-encodes the bitmap as JPEG and returns it as base64, or null if saving fails;
        /// GetLoginBody then returns only the data-URI prefix.
        /// </summary>
        private string ImgToBase64String(Bitmap bmp)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, ImageFormat.Jpeg);
                // Copies the whole stream after rewinding, so the array holds every encoded byte.
                byte[] imgBytes = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(imgBytes, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(imgBytes);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region 在浏览器打开页面

        [JSFunction]
        public void OpenInBrowser(string targetUrl)
        {
            Uri uri;
            // Only absolute http or https URLs are opened; anything else, such as a relative path
            // or a file: URI, is ignored silently.
            if (Uri.TryCreate(targetUrl, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                // Process.Start with a URL hands it to the system's default handler.
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }
        #endregion

        #region 查看操作系统
        [JSFunction]
        public string GetSystemInfo()
        {
            // Environment.OSVersion can report 6.2 on later Windows when the program is not
            // manifested for them, so "Windows 8" may show up there.
            return GetOsVersion(Environment.OSVersion.Version);
        }

        private string GetOsVersion(System.Version ver)
        {
            string osVersion = "";
            // Matches major and minor numbers; every 10.x, including Windows 11 builds, gives
            // "Windows 10", and anything unmatched gives "未知".
            if (ver.Major == 5 && ver.Minor == 0)
            {
                osVersion = "Windows 2000";
            }
            else if (ver.Major == 5 && ver.Minor == 1)
            {
                osVersion = "Windows XP";
            }
            else if (ver.Major == 6 && ver.Minor == 0)
            {
                osVersion = "Windows Vista";
            }
            else if (ver.Major == 6 && ver.Minor == 1)
            {
                osVersion = "Windows 7";
            }
            else if (ver.Major == 6 && ver.Minor == 2)
            {
                osVersion = "Windows 8";
            }
            else if (ver.Major == 6 && ver.Minor == 3)
            {
                osVersion = "Windows 8.1";
            }
            else if (ver.Major == 10)
            {
                osVersion = "Windows 10";
            }
            else
            {
                osVersion = "未知";
            }
            return osVersion;
        }
        #endregion

        #region 播报
        [JSFunction]
        public void Speak(string msg)
        {
            // Queues the text for speech through Sound rather than playing it here.
            Sound.AddToPlay(msg);
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// Builds a URL query such as "CompCode=A1&amp;sid=..." from the dictionary in its
        /// enumeration order; every value is URL-encoded, and CompCode is never transformed.
        /// </summary>
        private string GetParamString(Dictionary<string, string> parameters, string sKey)
        {
            StringBuilder postData = new StringBuilder();
            int count = 0;

            foreach (string key in parameters.Keys)
            {
                // Every entry after the first gets a leading "&"; count tracks position, not the
                // number of values written.
                if (count > 0)
                {
                    // When sKey is empty all values go out plain; otherwise non-CompCode entries
                    // are run through DESEncryptHelper first, and "sid", added second in
                    // GoToBackstage, takes the Encrypt call.
                    if (key == "CompCode" || string.IsNullOrEmpty(sKey))
                        postData.AppendFormat("&{0}={1}", key, HttpUtility.UrlEncode(parameters[key]));
                    else
                        postData.AppendFormat("&{0}={1}", key, System.Web.HttpUtility.UrlEncode(DESEncryptHelper.Encrypt(parameters[key], sKey)));
                }
                else
                {
                    if (key == "CompCode" || string.IsNullOrEmpty(sKey))
                        postData.AppendFormat("{0}={1}", key, HttpUtility.UrlEncode(parameters[key]));
                    else
                        postData.AppendFormat("{0}={1}", key, HttpUtility.UrlEncode(DESEncryptHelper.Decrypt(parameters[key], sKey)));
                }
                count++;
            }
            return postData.ToString();
        }

        /// <summary>
        /// Returns the lowercased text after the last slash, or an empty string when there is no
        /// slash or the path ends in one.
        /// </summary>
        private string GetUrlFileName(string strHtmlPagePath)
        {
            int iStart = 0;
            int iEnd = 0;
            int iCnt = 0;
            int lastindex = 0;
            // Holds up to ten slash positions, filled in order; unused slots stay 0.
            int[] iArry = new int[10];
            string strFileName = "";

            while ((iEnd < strHtmlPagePath.Length) && (iStart > -1))
            {
                iStart = strHtmlPagePath.IndexOf('/', iEnd);
                if (iStart == -1)
                {
                    break;
                }
                iArry[iCnt] = iStart;
                iEnd = iStart + 1;
                iCnt++;
                lastindex = iStart;
            }

            for (int i = 0; i < iCnt; i++)
            {
                // Position 0 is skipped, so a leading slash never counts as a separator.
                if (iArry[i] > 0)
                {
                    // The last recorded slash is the one whose next slot is still 0; in the
                    // example that is 10, giving "File.PDF".
                    if (iArry[i + 1] == 0)
                    {
                        strFileName = strHtmlPagePath.Substring(iArry[i] + 1, strHtmlPagePath.Length - iArry[i] - 1);
                    }
                }
            }

            // Lowercasing turns the example into "file.pdf".
            return strFileName.ToLower();
        }
        #endregion

        #region 获取版本号
        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <returns></returns>
        [JSFunction]
        public string GetEditionInfo()
        {
            EditionDto dto = new EditionDto();
            // The running assembly's version and AutoUpdate.exe's file version are reported
            // together; if AutoUpdate.exe is missing, GetVersionInfo throws to the caller.
            dto.VersionExe = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            dto.VersionAutoExe = FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\AutoUpdate.exe").FileVersion;
            return JsonConvert.SerializeObject(dto);
        }
        #endregion

        ///  <summary>
        /// 下载更新文件
        /// </summary>
        /// <param name="updateDic"></param>
        /// <param name="downloadUrl"></param>
        [JSFunction]
        public void DownLoadUpdate(string updateDic, string downloadUrl)
        {
            // Errors in creating the folder, parsing updateDic or starting downloads are logged,
            // and nothing is reported back to the page.
            try
            {
                //创建文件夹
                if (!Directory.Exists(updateDir))
                {
                    Directory.CreateDirectory(updateDir);
                    // The security step runs only when the folder is newly created.
                    SecureHelper.AddSecurityControllFile(updateDir);
                }
                // A trailing slash is added so file names from the dictionary can be appended
                // directly.
                GlobalSettings.poscashierUpdateUrl = downloadUrl + "/";
                //将下载链接下载到文件
                nodeDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(updateDic);
                DownLoadUpdateThread();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("自动更新下载数据失败。", ex);
            }

        }
        /// <summary>
        /// 文件夹
        /// </summary>
        private string updateDir = Application.StartupPath + "\\update\\";
        /// <summary>
        /// 字典内容：新版本、文件名、自动更新文件名
        /// </summary>
        Dictionary<string, string> nodeDic = null;
        /// <summary>
        /// 自动更新功能
        /// </summary>
        private void DownLoadUpdateThread()
        {
            // Runs on the caller's thread: only the zip download is asynchronous, and the other
            // three files finish before this method returns.
            WebClient wc = new WebClient();
            string filepath = string.Empty;
            try
            {
                // The zip is fetched only when both "Verson" and "DownLoad" are present;
                // completion goes to FileCompleted.
                if (nodeDic != null && nodeDic.ContainsKey("Verson") && nodeDic.ContainsKey("DownLoad"))
                {
                    wc.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(FileCompleted);
                    filepath = updateDir + "update.zip";
                    // DownloadFileAsync returns at once, leaving this WebClient busy.
                    wc.DownloadFileAsync(new Uri(GlobalSettings.poscashierUpdateUrl + nodeDic["DownLoad"]), filepath);
                }
                if (nodeDic != null && nodeDic.ContainsKey("DownLoadUpdateExe"))
                {
                    filepath = updateDir + Path.GetFileName(nodeDic["DownLoadUpdateExe"]);
                    // A fresh client is needed because a WebClient cannot start a second download
                    // while its async one is still running.
                    wc = new WebClient();
                    // FileCompleted of update.zip reads the updater and updatelist.xml: they are fetched here,
                    // before it (it runs on this thread when this call is done), not alongside it.
                    wc.DownloadFile(new Uri(GlobalSettings.poscashierUpdateUrl + nodeDic["DownLoadUpdateExe"]), filepath);
                }
                // updatelist.xml and update.txt are always requested, even when nodeDic is null;
                // an exception in any synchronous download skips the remaining ones, while the zip
                // continues.
                wc = new WebClient();
                filepath = updateDir + "updatelist.xml";
                wc.DownloadFile(new Uri(GlobalSettings.poscashierUpdateUrl + "updatelist.xml"), filepath);

                wc = new WebClient();
                filepath = updateDir + "update.txt";
                wc.DownloadFile(new Uri(GlobalSettings.poscashierUpdateUrl + "update.txt"), filepath);
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("自动更新下载数据失败。", ex);
            }
        }

        /// <summary>
        /// CreateUpdateList runs only when the zip download finishes without an error.
        /// </summary>
        private void FileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            ///文件下载完成重新创建updatelist文件，实现主程序更新过并要求是否覆盖文件。
            if (e.Error == null)
                CreateUpdateList();
        }
        private void CreateUpdateList()
        {
            try
            {
                // Acts only when the updater file really arrived; it overwrites AutoUpdate.exe and
                // marks the updater node in updatelist.xml.
                if (nodeDic != null && nodeDic.ContainsKey("DownLoadUpdateExe") && File.Exists(updateDir + Path.GetFileName(nodeDic["DownLoadUpdateExe"])))
                {
                    File.Copy(updateDir + Path.GetFileName(nodeDic["DownLoadUpdateExe"]), Application.StartupPath + "\\AutoUpdate.exe", true);

                    XmlDocument xml = new XmlDocument();
                    // With no resolver, loading the list does not fetch external DTDs or entities.
                    xml.XmlResolver = null;
                    xml.Load(updateDir + "updatelist.xml");
                    // If the Update/Soft/DownLoadUpdateExe node is missing, xn is null,
                    // SetAttribute throws, and Setting.IsUpdate is not set.
                    XmlElement xn = (XmlElement)xml.SelectSingleNode("Update/Soft/DownLoadUpdateExe");
                    xn.SetAttribute("IsUpdate", "1");
                    xml.Save(updateDir + "updatelist.xml");
                }
                // Set even when there was no updater to copy, as long as nothing above threw.
                Setting.IsUpdate = 1;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("更新程序升级失败。", ex);
            }
        }

        /// <summary>
        /// Hotkeys are held only while this form is active, so other windows get F-keys and
        /// Alt+digits once it loses focus.
        /// </summary>
        private void Frmposcashier_Activated(object sender, EventArgs e)
        {
            SetFormHotKey();
        }

        private void Frmposcashier_Deactivate(object sender, EventArgs e)
        {
            CancelFormHotKey();
        }

        private void Frmposcashier_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Closes the scale port left open by InitDJOS2; failures are logged so closing
                // continues.
                DllClass.__Close();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("关闭电子称", ex);
            }
        }

        /// <summary>
        /// 初始化电子秤（ DJ-OS2）
        /// </summary>
        private void InitDJOS2()
        {
            // Callbacks are registered before any port is opened so readings can arrive as soon as
            // a probe succeeds.
            sensorInfo = DisplaySensorInfo;
            DllClass.__SetCallBackFunc("SENSORINFO", sensorInfo);
            is1Info = DisplayIS1Info;
            DllClass.__SetCallBackFunc("IS1INFO", is1Info);

            // Every port is tried at 9600 baud.
            int baudrate = 9600;//波特率
            string[] ports = SerialPort.GetPortNames();
            StringBuilder WeightUnitTotal = new StringBuilder();
            foreach (string port in ports)
            {
                // On each port the first probe is __ChangeProtocol(1) then __SetUnitValue; if it
                // fails, the second repeats __ChangeProtocol(1) and tries __GetWeightEx; a port
                // failing both is closed and the next one is tried.
                bool t = DllClass.__Open(port, baudrate);
                if (t && DllClass.__ChangeProtocol(1) && DllClass.__SetUnitValue(0, "1234"))
                {
                    _isSupportWeight = true; _isSupportWeightEx = true;
                    // The loop stops at the first passing port and leaves it open for later calls
                    // and for FormClosing.
                    break;
                }
                else if (t && DllClass.__ChangeProtocol(1) && DllClass.__GetWeightEx(ref WeightUnitTotal))
                {
                    _isSupportWeight = true; _isSupportWeightEx = false;
                    break;
                }
                else
                {
                    DllClass.__Close();
                }
            }
            if (_isSupportWeight)
            {
                // Asks the page to check the scale support again once a scale has been found.
                InvokeJS("LuckUtil.rejudge_isOpen_weight()");
            }
        }
        [JSFunction]
        public bool isSupportWeight()
        {
            try
            {
                // Read by the page to decide whether to show weighing.
                return _isSupportWeight;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
            return false;
        }
        [JSFunction]
        public bool isSupportWeightEx()
        {
            try
            {
                // Reports which probe found the scale.
                return _isSupportWeightEx;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
            return false;
        }
        /// <summary>
        /// 去皮 （JS操作）
        /// </summary>
        [JSFunction]
        public void DJOS2Zero()
        {
            try
            {
                if (_isSupportWeight)
                {
                    // Sent only when a scale was detected.
                    DllClass.__Tare("1234");
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// 是否自动获取重量 （JS操作）
        /// </summary>
        [JSFunction]
        public void DJOS2IsAutoGetWeight(bool isAuto)
        {
            try
            {
                if (_isSupportWeight)
                {
                    // A change is ignored when no scale was detected, so _isAutoGetWeight keeps
                    // its default of true.
                    _isAutoGetWeight = isAuto;
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// 获取当前电子秤测量的重量 （JS操作）
        /// </summary>
        [JSFunction]
        public float DJOS2GetWeight()
        {
            float result = 0;
            try
            {
                if (_isSupportWeight)
                {
                    StringBuilder WeightUnitTotal = new StringBuilder(256);
                    // Returns the third comma-separated field as a float; a failed read or an
                    // unparseable field gives 0, and fewer than three fields throws, is logged,
                    // and returns 0.
                    bool t = DllClass.__GetWeightEx(ref WeightUnitTotal);
                    if (t)
                    {
                        string[] WeightUnit = WeightUnitTotal.ToString().Split(',');
                        float.TryParse(WeightUnit[2], out result);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
            return result;
        }
        public void DisplaySensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag)
        {
            string DisplayWeightUnit;
            // UnitChar indexes the 16-entry WeightUnitNames table, so only 0 to 15 are valid.
            DisplayWeightUnit = WeightUnitNames[UnitChar];
        }
        /// <summary>
        /// Index 0 to 15 corresponds to the UnitChar values passed to DisplaySensorInfo.
        /// </summary>
        private string[] WeightUnitNames = new  string[]{
		    "公克","公斤","公吨","分(香港)","钱(香港)","两(香港)","斤(香港)","担(香港)",
		    "分(台湾)","钱(台湾)","两(台湾)","斤(台湾)","担(台湾)","盎司","磅","千磅"};
        /// <summary>
        /// Pushes weights to the page depending on the status letter; unknown letters send nothing
        /// but are still stored as the last status.
        /// </summary>
        public void DisplayIS1Info(string status, string sign, string Weight, string fUnit, int flag)
        {
            try
            {
                if (_isAutoGetWeight)
                {
                    switch (status)
                    {
                        case "F"://称动态
                            // While the scale is moving, 0 is sent once and repeated motion
                            // updates stay silent until the weight changes again.
                            if (weight != 0)
                            {
                                weight = 0;
                                InvokeJS(string.Format("LuckUtil.set_weighing_data({0},'{1}')", weight, status));
                            }
                            break;
                        case "S"://称稳定
                            // A stable reading is sent on entering stable, or when the value
                            // changes while stable: S 1.25 after F is sent, a repeated S 1.25 is
                            // not, and S 1.30 is; the conversion runs only when the last status
                            // was already S.
                            if (weight_status != "S" || (Convert.ToDecimal(sign + Weight) != weight && weight_status == "S"))
                            {
                                decimal.TryParse(sign + Weight, out weight);
                                InvokeJS(string.Format("LuckUtil.set_weighing_data({0},'{1}')", weight, status));
                            }
                            break;
                        case "U"://称超重
                            // Overweight readings are always sent, even when unchanged.
                            decimal.TryParse(sign + Weight, out weight);
                            InvokeJS(string.Format("LuckUtil.set_weighing_data({0},'{1}')", weight, status));
                            break;
                    }
                    weight_status = status;
                }
            }
            catch (Exception ex)
            {
                // A sign and weight that cannot be converted throw here, so the status is not
                // recorded and the next stable reading counts as new.
                LoggerHelper.Error("重量" + ex.Message, ex);
            }

        }
        #endregion

        /// <summary>
        /// Disposes designer components when present, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the download dialog and connects the four form events; each connection drives
        /// hotkeys, the scale probe or the scale close, so dropping one turns that behaviour off.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveFileDialog_download = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 751);
            this.Name = "Frmposcashier";
            this.Activated += new System.EventHandler(this.Frmposcashier_Activated);
            this.Deactivate += new System.EventHandler(this.Frmposcashier_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frmposcashier_FormClosing);
            this.Load += new System.EventHandler(this.Frmposcashier_Load);
            this.ResumeLayout(false);
        }
    }
}
