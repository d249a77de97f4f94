/*
 * Shows a small popup that connects to one IC card reader and polls it until a card is issued,
 * reinitialised or read, as ICSwipingType selects. The constructor maps Setting.ICCardType to
 * CB_Sys_IcType and creates exactly one device object. Load connects that device and starts the
 * matching timer. Each tick finds the card, verifies it and reads or writes its blocks.
 * ICCardClosed then beeps, stops the timer, disconnects, closes the form and raises ICCardReaded
 * with the card ID. CB_Sys_IcType is the shared state that keeps every method on the same device
 * and timer, and ICSwipingType is read on every tick, so callers set it before showing the form.
 */
using DSkin;
using DSkin.Forms;
using System;
using System.Text;
using System.Windows.Forms;

namespace poscashier
{
    /// <summary>
    /// 该窗体为检测IC卡设备窗体，统一管理IC卡设备的连接和数据读取等
    /// </summary>
    public partial class ICCardMgrForm : DSkinForm
    {
        /// <summary>
        /// IC卡类型
        /// </summary>
        public string CB_Sys_IcType;
        /// <summary>
        /// 端口号
        /// </summary>
        int CB_Sys_Ic_Port;
        /// <summary>
        /// 波特率
        /// </summary>
        int CB_Sys_Ic_Baud;

        #region 不同IC卡的设备对象
        /// <summary>
        /// M1卡的设备
        /// </summary>
        ICCardM1Mgr icM1;
        /// <summary>
        /// 华谱的4442卡的设备
        /// </summary>
        ICCard4442UMgr ic4442_U;
        /// <summary>
        /// 同方的4442卡的设备
        /// </summary>
        ICCard4442Mgr ic4442;
        /// <summary>
        /// 中钞CI卡的设备
        /// </summary>
        ICCard4442UMgr ic4442_R310;
        #endregion

        #region 事件
        /// <summary>
        /// IC卡读取到数据后触发
        /// </summary>
        public event ICCardReadedHandler ICCardReaded;
        /// <summary>
        /// 未检测到正确的解码驱动
        /// </summary>
        public event ICCardNoDriverHandler ICCardNoDriver;
        #endregion

        /// <summary>
        /// 定义保存窗体对刷卡后的操作类型
        /// </summary>
        public ICCardSwipingType ICSwipingType = ICCardSwipingType.ReadCard;

        #region 构造方法
        /// <summary>
        /// 重写构造方法
        /// </summary>
        public ICCardMgrForm()
        {
            // The designer gives every timer this form as its SynchronizingObject, so the Elapsed
            // handlers below run on the UI thread that owns label_Result.
            InitializeComponent();
            //允许跨线程无需invoke访问
            Control.CheckForIllegalCrossThreadCalls = false;

            #region 获取当前选择的IC卡类型和相应端口号以及波特率            
            // The mapping is "1" to ICM1, "2" to IC4442_U and "3" to IC4442. Any other value,
            // including null or empty, falls to Normal.
            switch (Setting.ICCardType)
            {
                case "1":
                    CB_Sys_IcType = ICCardType.ICM1.ToString();
                    break;
                case "2":
                    CB_Sys_IcType = ICCardType.IC4442_U.ToString();
                    break;
                case "3":
                    CB_Sys_IcType = ICCardType.IC4442.ToString();
                    break;
                default:
                    // Normal takes the final else branch everywhere below, so it drives ic4442 and
                    // timer_4442 exactly as IC4442 does.
                    CB_Sys_IcType = ICCardType.Normal.ToString();
                    break;
            }

            if (!String.IsNullOrEmpty(Setting.ICCardCom))
            {
                // For example, "COM3" becomes 3. Any other non-numeric text makes Convert.ToInt32
                // throw from the constructor. An unset value leaves the port at 0.
                CB_Sys_Ic_Port = Convert.ToInt32(Setting.ICCardCom.Replace("COM", ""));
            }
            if (!String.IsNullOrEmpty(Setting.ICCardBaudRate))
            {
                // For example, "9600" becomes 9600. An unset value leaves 0, which is passed
                // unchanged to IC4442Connect.
                CB_Sys_Ic_Baud = Convert.ToInt32(Setting.ICCardBaudRate);
            }
            #endregion

            #region 实例化
            // Exactly one device field is assigned here and the rest stay null, so every later
            // method must branch on CB_Sys_IcType in this same order.
            if (CB_Sys_IcType == ICCardType.ICM1.ToString())
            {
                icM1 = new ICCardM1Mgr();
            }
            else if (CB_Sys_IcType == ICCardType.IC4442_U.ToString())
            {
                // The IC4442_U type is served by the ic4442_R310 field and timer_R310, and the
                // constructor assigns no other field for it.
                ic4442_R310 = new ICCard4442UMgr();
            }
            else
            {
                // Covers both IC4442 and Normal.
                ic4442 = new ICCard4442Mgr();
            }
            #endregion


        }
        #endregion

        #region 界面事件
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Close_Click(object sender, EventArgs e)
        {
            // Close raises FormClosed, which stops polling and releases the reader.
            this.Close();
        }

        /// <summary>
        /// 检测IC卡设备是否可连接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ICCardMgrForm_Load(object sender, EventArgs e)
        {
            // Set by whichever connect call fails. It is checked once after the branches, so each
            // device reports failure the same way.
            bool isErr = false;
            //显示测试结果
            if (CB_Sys_IcType == ICCardType.ICM1.ToString())
            {
                // ICM1Connect and IC4442Connect on ic4442_R310 take no arguments. Only the final
                // branch passes the configured port and baud rate.
                if (icM1.ICM1Connect())
                {
                    timer_M1.Enabled = true;
                    // timer_M1 has no interval set in the designer, so it keeps the
                    // System.Timers.Timer default of 100 ms. The other timers use 500 ms.
                    timer_M1.Start();
                }
                else
                    isErr = true;
            }
            else if (CB_Sys_IcType == ICCardType.IC4442_U.ToString())
            {
                if (ic4442_R310.IC4442Connect())
                {
                    timer_R310.Enabled = true;
                    timer_R310.Start();
                }
                else
                    isErr = true;
            }
            else
            {
                // The port is narrowed to short for this call. A port and baud rate left at 0 are
                // passed as they are.
                if (ic4442.IC4442Connect((short)CB_Sys_Ic_Port, CB_Sys_Ic_Baud))
                {
                    timer_4442.Enabled = true;
                    timer_4442.Start();
                }
                else
                    isErr = true;
            }

            // On failure no timer starts and the label keeps its initial text. The form stays open
            // until it is closed or deactivated, and the caller learns of the failure only through
            // ICCardNoDriver.
            if (isErr)
            {
                // With no subscriber the failure goes unreported.
                if (ICCardNoDriver != null)
                {
                    ICCardNoDriver("未检测到正确的IC卡设备，请检查刷卡器是否连接正确，以及IC卡类型是否选择正确，然后重试！");
                }
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ICCardMgrForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // This runs on every close, including the one ICCardClosed triggers after it has
                // already stopped and disconnected. Stop and disconnect can therefore run twice,
                // and the empty catch swallows any exception from either.
                if (CB_Sys_IcType == ICCardType.ICM1.ToString())
                {
                    timer_M1.Stop();
                    icM1.ICM1DisConnect();
                }
                else if (CB_Sys_IcType == ICCardType.IC4442_U.ToString())
                {
                    timer_R310.Stop();
                    ic4442_R310.IC4442DisConnect();
                }
                else
                {
                    timer_4442.Stop();
                    ic4442.IC4442DisConnect();
                }
            }
            catch { }
        }

        /// <summary>
        /// 窗体失去活动状态时关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ICCardMgrForm_Deactivate(object sender, EventArgs e)
        {
            // Activating any other window closes the popup and, through FormClosed, drops the
            // reader connection. A card must therefore be presented while this form is active.
            this.Close();
        }
        #endregion

        #region 定时器
        /// <summary>
        /// 定时读取卡信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_M1_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            //循环检测卡
            if (!icM1.ICM1FindCard())
            {
                // With no card present, the tick shows the device message and returns. Polling
                // goes on at the timer interval until a card is handled or the form closes.
                label_Result.Text = icM1.errMsg;
                return;
            }
            // Only a card that authenticates reaches the block reads and writes below.
            if (!icM1.ICM1Auth())//验证密码
            {
                label_Result.Text = icM1.errMsg;
                return;
            }
            //发卡
            if (ICSwipingType == ICCardSwipingType.PublishCard)
            {
                StringBuilder Str = new StringBuilder();
                // Whether a card is already issued is judged by block 2, not by the ID in block 1.
                if (!icM1.ICM1ReadMsg(Str, 2))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                // A block of 32 'f' (either case) or 32 '0' counts as blank and falls through to
                // issuing. Any other content, such as the timestamp written below, means the card
                // was already issued.
                if (Str.ToString().ToLower() != "ffffffffffffffffffffffffffffffff" && Str.ToString() != "00000000000000000000000000000000")
                {
                    // The card was already issued, so no ID is written. The block 1 ID with 'F'
                    // removed is returned.
                    Str.Clear();
                    if (icM1.ICM1ReadMsg(Str, 1))
                        ICCardClosed(Str.Replace("F", "").ToString());
                    else
                        label_Result.Text = "数据读取失败，请重试！";
                    return;
                }

                // The ID is 16 digits built from the local clock: seconds, day, hour, four
                // fraction-of-second digits, two-digit year, month and minute.
                string IDStr = DateTime.Now.ToString("ssddHHffffyyMMmm");
                // Block 1 gets the ID first, then block 2 gets a 14-digit yyyyMMddHHmmss timestamp
                // that marks the card as issued. If the block 2 write fails, block 2 stays blank,
                // so the next tick treats the card as new and writes a fresh ID over block 1.
                if (icM1.ICM1WriteMsg(IDStr, 1))
                {
                    if (icM1.ICM1WriteMsg(DateTime.Now.ToString("yyyyMMddHHmmss"), 2))
                        ICCardClosed(IDStr);
                    else
                        label_Result.Text = icM1.errMsg;
                }
                else
                    label_Result.Text = icM1.errMsg;
            }
            //IC卡换卡
            else if (ICSwipingType == ICCardSwipingType.ReInitCard)
            {
                StringBuilder Str = new StringBuilder();
                // Reinitialisation moves the block 1 ID into block 3 and then blanks blocks 1 and
                // 2. A failed read stops here, before the ID is blanked.
                if (!icM1.ICM1ReadMsg(Str, 1))
                {
                    label_Result.Text = icM1.errMsg;
                    return;
                }
                if (icM1.ICM1WriteMsg("", 1))
                {
                    if (icM1.ICM1WriteMsg("", 2))
                    {
                        // On success the subscriber receives an empty string rather than an ID.
                        // The old ID now lives only in block 3.
                        if (icM1.ICM1WriteMsg(Str.ToString(), 3))
                            ICCardClosed("");
                        else
                            label_Result.Text = icM1.errMsg;
                    }
                    else
                        label_Result.Text = icM1.errMsg;
                }
                else
                    label_Result.Text = icM1.errMsg;
            }
            else//读取
            {
                StringBuilder Str = new StringBuilder();
                // Unlike the other handlers, a failed read here leaves the label unchanged and
                // simply retries on the next tick.
                if (!icM1.ICM1ReadMsg(Str, 1))
                {
                    return;
                }
                // A block of only 'F', 'f' or '0' counts as never issued, as in issuing. Replace
                // changes Str itself and strips the 'F' padding from the ID returned below.
                if (Str.Replace("F", "").ToString().ToLower().Trim('f', '0') == "")
                {
                    label_Result.Text = "此卡还未进行发卡操作，请先发卡！";
                    return;
                }
                // For example, a block reading "0012" followed by 'F' padding becomes "0012" after
                // Replace. The trimmed test sees "12", which is not empty, so "0012" is returned
                // with its zeros kept, because the Trim result is only compared and never stored.
                ICCardClosed(Str.ToString());
            }
        }

        /// <summary>
        /// 定时读取卡信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_4442_U_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            //循环检测卡
            if (!ic4442_U.IC4442FindCard())
            {
                // Follows the same find, verify, then issue, reinitialise or read sequence as
                // timer_M1_Tick. After the card is found, it shows fixed messages instead of
                // errMsg.
                label_Result.Text = ic4442_U.errMsg;
                return;
            }
            if (!ic4442_U.IC4442Verify()) //验证密码
            {
                // A failed verify ends this tick only. The next tick finds the card and tries to
                // verify again.
                label_Result.Text = "密码验证失败，请重试！";
                return;
            }
            //发卡
            if (ICSwipingType == ICCardSwipingType.PublishCard)
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442_U.IC4442ReadMsg(Str, 2))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                // Uses the same blank-block test as the M1 handler: 32 'f' in any case or 32 '0'
                // means not yet issued.
                if (Str.ToString().ToLower() != "ffffffffffffffffffffffffffffffff" && Str.ToString() != "00000000000000000000000000000000")
                {
                    Str.Clear();
                    if (ic4442_U.IC4442ReadMsg(Str, 1))
                        ICCardClosed(Str.Replace("F", "").ToString());
                    else
                        label_Result.Text = "数据读取失败，请重试！";
                    return;
                }

                string IDStr = DateTime.Now.ToString("ssddHHffffyyMMmm");
                // Uses the same write order as M1: ID into block 1, then the timestamp into block
                // 2. A block 2 failure leaves the card looking blank, so the next tick reissues
                // it.
                if (ic4442_U.IC4442WriteMsg(IDStr, 1))
                {
                    if (ic4442_U.IC4442WriteMsg(DateTime.Now.ToString("yyyyMMddHHmmss"), 2))
                        ICCardClosed(IDStr);
                    else
                        label_Result.Text = "数据写入出错，请重试！";
                }
                else
                    label_Result.Text = "数据写入出错，请重试！";
            }
            //IC卡换卡
            else if (ICSwipingType == ICCardSwipingType.ReInitCard)
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442_U.IC4442ReadMsg(Str, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                if (ic4442_U.IC4442WriteMsg("", 1))
                {
                    if (ic4442_U.IC4442WriteMsg("", 2))
                    {
                        if (ic4442_U.IC4442WriteMsg(Str.ToString(), 3))
                            ICCardClosed("");
                        else
                        {
                            // Only a failed block 3 write consults the remaining password tries.
                            // More than zero shows a retry message, while zero or less reports the
                            // card as locked and to be replaced.
                            int pwdTriesLeft = ic4442_U.IC4442PwdTriesLeft();
                            if (pwdTriesLeft > 0)
                                label_Result.Text = "数据写入出错，请重试！";
                            else
                                label_Result.Text = "此IC卡已被锁定，请换卡！";
                        }
                    }
                    else
                        label_Result.Text = "数据写入出错，请重试！";
                }
                else
                    label_Result.Text = "数据写入出错，请重试！";
            }
            else//读取
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442_U.IC4442ReadMsg(Str, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                else if (Str.Replace("F", "").ToString().ToLower().Trim('f', '0') == "")
                {
                    label_Result.Text = "此卡还未进行发卡操作，请先发卡！";
                    return;
                }
                // As in the M1 read, the 'F' padding is already removed from Str by Replace, and
                // the returned ID keeps any leading zeros.
                ICCardClosed(Str.ToString());
            }
        }

        /// <summary>
        /// 定时读取其他IC卡信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_4442_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            //循环检测卡
            if (!ic4442.IC4442FindCard())
            {
                // This handler drives ic4442, the device created for both the IC4442 and Normal
                // settings. Its steps and messages match the other 4442 handlers.
                label_Result.Text = ic4442.errMsg;
                return;
            }
            if (!ic4442.IC4442Verify()) //验证密码
            {
                label_Result.Text = "密码验证失败，请重试！";
                return;
            }
            //发卡
            if (ICSwipingType == ICCardSwipingType.PublishCard)
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442.IC4442ReadMsg(Str, 2))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                if (Str.ToString().ToLower() != "ffffffffffffffffffffffffffffffff" && Str.ToString() != "00000000000000000000000000000000")
                {
                    Str.Clear();
                    if (ic4442.IC4442ReadMsg(Str, 1))
                        ICCardClosed(Str.Replace("F", "").ToString());
                    else
                        label_Result.Text = "数据读取失败，请重试！";
                    return;
                }

                string IDStr = DateTime.Now.ToString("ssddHHffffyyMMmm");
                // The ID and timestamp formats are the same as in the other handlers, so IDs have
                // the same 16-digit shape whichever reader issued the card.
                if (ic4442.IC4442WriteMsg(IDStr, 1))
                {
                    if (ic4442.IC4442WriteMsg(DateTime.Now.ToString("yyyyMMddHHmmss"), 2))
                        ICCardClosed(IDStr);
                    else
                        label_Result.Text = "数据写入出错，请重试！";
                }
                else
                    label_Result.Text = "数据写入出错，请重试！";
            }
            //IC卡换卡
            else if (ICSwipingType == ICCardSwipingType.ReInitCard)
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442.IC4442ReadMsg(Str, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                if (ic4442.IC4442WriteMsg("", 1))
                {
                    if (ic4442.IC4442WriteMsg("", 2))
                    {
                        if (ic4442.IC4442WriteMsg(Str.ToString(), 3))
                            ICCardClosed("");
                        else
                        {
                            // As in the other 4442 handlers, the tries count only separates a
                            // retryable write error from a locked card.
                            int pwdTriesLeft = ic4442.IC4442PwdTriesLeft();
                            if (pwdTriesLeft > 0)
                                label_Result.Text = "数据写入出错，请重试！";
                            else
                                label_Result.Text = "此IC卡已被锁定，请换卡！";
                        }
                    }
                    else
                        label_Result.Text = "数据写入出错，请重试！";
                }
                else
                    label_Result.Text = "数据写入出错，请重试！";
            }
            else//读取
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442.IC4442ReadMsg(Str, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                else if (Str.Replace("F", "").ToString().ToLower().Trim('f', '0') == "")
                {
                    label_Result.Text = "此卡还未进行发卡操作，请先发卡！";
                    return;
                }
                // The ID is passed on with the 'F' padding already removed from Str by Replace.
                ICCardClosed(Str.ToString());
            }
        }

        /// <summary>
        /// 定时读取卡信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_R310_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            //循环检测卡
            if (!ic4442_R310.IC4442FindCard())
            {
                // This handler polls ic4442_R310, the device Load connects when the setting
                // selects IC4442_U.
                label_Result.Text = ic4442_R310.errMsg;
                return;
            }
            if (!ic4442_R310.IC4442Verify()) //验证密码
            {
                label_Result.Text = "密码验证失败，请重试！";
                return;
            }
            //发卡
            if (ICSwipingType == ICCardSwipingType.PublishCard)
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442_R310.IC4442ReadMsg(Str, 2))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                if (Str.ToString().ToLower() != "ffffffffffffffffffffffffffffffff" && Str.ToString() != "00000000000000000000000000000000")
                {
                    Str.Clear();
                    if (ic4442_R310.IC4442ReadMsg(Str, 1))
                        ICCardClosed(Str.Replace("F", "").ToString());
                    else
                        label_Result.Text = "数据读取失败，请重试！";
                    return;
                }

                string IDStr = DateTime.Now.ToString("ssddHHffffyyMMmm");
                if (ic4442_R310.IC4442WriteMsg(IDStr, 1))
                {
                    // A successful write of both blocks is what makes later issue attempts on this
                    // card return its existing block 1 ID instead of writing a new one.
                    if (ic4442_R310.IC4442WriteMsg(DateTime.Now.ToString("yyyyMMddHHmmss"), 2))
                        ICCardClosed(IDStr);
                    else
                        label_Result.Text = "数据写入出错，请重试！";
                }
                else
                    label_Result.Text = "数据写入出错，请重试！";
            }
            //IC卡换卡
            else if (ICSwipingType == ICCardSwipingType.ReInitCard)
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442_R310.IC4442ReadMsg(Str, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                if (ic4442_R310.IC4442WriteMsg("", 1))
                {
                    if (ic4442_R310.IC4442WriteMsg("", 2))
                    {
                        if (ic4442_R310.IC4442WriteMsg(Str.ToString(), 3))
                            ICCardClosed("");
                        else
                        {
                            // The same lock check as the other 4442 handlers, made only after
                            // block 1 and block 2 have already been blanked.
                            int pwdTriesLeft = ic4442_R310.IC4442PwdTriesLeft();
                            if (pwdTriesLeft > 0)
                                label_Result.Text = "数据写入出错，请重试！";
                            else
                                label_Result.Text = "此IC卡已被锁定，请换卡！";
                        }
                    }
                    else
                        label_Result.Text = "数据写入出错，请重试！";
                }
                else
                    label_Result.Text = "数据写入出错，请重试！";
            }
            else//读取
            {
                StringBuilder Str = new StringBuilder();
                if (!ic4442_R310.IC4442ReadMsg(Str, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                else if (Str.Replace("F", "").ToString().ToLower().Trim('f', '0') == "")
                {
                    label_Result.Text = "此卡还未进行发卡操作，请先发卡！";
                    return;
                }
                // The ID goes to ICCardClosed, which raises ICCardReaded with it after the form
                // has closed.
                ICCardClosed(Str.ToString());
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 关闭IC卡连接
        /// </summary>
        /// <param name="cardID">返回IC卡信息</param>
        private void ICCardClosed(string cardID)
        {
            // The branches must match the constructor's, because only the device created there is
            // non-null. The reader beeps before the timer stops and the connection is closed.
            if (CB_Sys_IcType == ICCardType.ICM1.ToString())
            {
                // The beep comes first, while the connection is still open, so the reader signals
                // the handled card before it is released.
                icM1.ICM1Beep();
                timer_M1.Stop();
                icM1.ICM1DisConnect();
            }
            else if (CB_Sys_IcType == ICCardType.IC4442_U.ToString())
            {
                ic4442_R310.IC4442Beep();
                timer_R310.Stop();
                ic4442_R310.IC4442DisConnect();
            }
            else
            {
                ic4442.IC4442Beep();
                timer_4442.Stop();
                ic4442.IC4442DisConnect();
            }

            // Close runs the FormClosed handler, which repeats the stop and disconnect inside its
            // try/catch. Subscribers are called only after the popup has closed.
            this.Close();
            // With no subscriber, the card ID is dropped even though the card was already written.
            if (ICCardReaded != null)
                ICCardReaded(cardID);
        }
        #endregion

      
    }

}
