/*
 * Polls an IC card reader on a timer and reports one card number through events, for reading,
 * issuing or re-initialising a card. The constructor maps Setting.ICCardType to a type name and
 * creates the matching reader manager. Load connects it and starts the matching timer, or raises
 * ICCardNoDriver if connecting fails. Each tick finds the card, authenticates, then branches on
 * ICSwipingType; the designer sets each timer's SynchronizingObject to the form, so ticks run on
 * the UI thread. Success ends in ICCardClosed, which beeps, stops polling, disconnects, closes the
 * form and raises ICCardReaded.
 */
using DSkin.Forms;
using System;
using System.Text;
using System.Windows.Forms;

namespace PosCashier
{
    public partial class ICCardMgrForm : DSkinForm
    {
        /// <summary>
        /// Holds "ICM1", "IC4442_U", "IC4442" or "Normal". Every branch compares it with ICCardType
        /// names, so "IC4442" and "Normal" both take the plain 4442 path.
        /// </summary>
        public string CB_Sys_IcType = null;
        /// <summary>
        /// Chooses what a tick does once a card is authenticated: PublishCard issues a number,
        /// ReInitCard erases it, and any other value only reads block 1. It is read afresh on every
        /// tick.
        /// </summary>
        public ICCardSwipingType ICSwipingType = ICCardSwipingType.ReadCard;
        /// <summary>
        /// Serial port number and baud rate for the plain 4442 reader. They stay 0 when the
        /// settings are empty and are only passed to IC4442Connect.
        /// </summary>
        int CB_Sys_Ic_Port;
        int CB_Sys_Ic_Baud;
        /// <summary>
        /// Only one of icM1, ic4442_R310 and ic4442 is created, matching CB_Sys_IcType. The others
        /// stay null, so code must reach them only through the matching type branch or timer.
        /// </summary>
        ICCardM1Mgr icM1;
        ICCard4442UMgr ic4442_U;
        ICCard4442Mgr ic4442;
        /// <summary>
        /// Handles the "IC4442_U" card type and is driven by timer_R310.
        /// </summary>
        ICCard4442UMgr ic4442_R310;

        /// <summary>
        /// Raised after a successful tick, once the reader is disconnected and Close has been
        /// called. The argument is the card number, or "" after a re-initialisation.
        /// </summary>
        public delegate void ICCardReadedHandler(string cardNo);
        /// <summary>
        /// IC读卡事件
        /// </summary>
        public event ICCardReadedHandler ICCardReaded;

        /// <summary>
        /// Raised from Load when the reader cannot be connected; the form stays open but no timer
        /// runs.
        /// </summary>
        public delegate void ICCardNoDriverHandler(string err);
        /// <summary>
        /// IC读卡失败 未安装驱动
        /// </summary>
        public event ICCardNoDriverHandler ICCardNoDriver;

        public ICCardMgrForm()
        {
            InitializeComponent();

            //IC卡设置
            CheckForIllegalCrossThreadCalls = false;
            // Maps the stored setting code to a type name: "1" to ICM1, "2" to IC4442_U and "3" to
            // IC4442. Anything else, including null, becomes Normal.
            switch (Setting.ICCardType)
            {
                case "1":
                    CB_Sys_IcType = "ICM1";
                    break;
                case "2":
                    CB_Sys_IcType = "IC4442_U";
                    break;
                case "3":
                    CB_Sys_IcType = "IC4442";
                    break;
                default:
                    CB_Sys_IcType = "Normal";
                    break;
            }
            //串口
            if (!string.IsNullOrEmpty(Setting.ICCardCom))
            {
                // Strips the "COM" prefix, so "COM3" gives port 3. A value that is not then a
                // whole number makes int.Parse throw, and the form cannot be built.
                CB_Sys_Ic_Port = int.Parse(Setting.ICCardCom.Replace("COM", ""));
            }
            //波特率
            if (!string.IsNullOrEmpty(Setting.ICCardBaudRate))
            {
                // Parsed the same way, so "9600" gives 9600; a non-numeric value throws.
                CB_Sys_Ic_Baud = int.Parse(Setting.ICCardBaudRate);
            }

            // Creates only the manager for the chosen type. The same three-way comparison is
            // repeated in Load, FormClosed and ICCardClosed, so a new type must be added to all
            // four places.
            if (CB_Sys_IcType == ICCardType.ICM1.ToString())
            {
                icM1 = new ICCardM1Mgr();
            }
            else if (CB_Sys_IcType == ICCardType.IC4442_U.ToString())
            {
                ic4442_R310 = new ICCard4442UMgr();
            }
            else
            {
                // Both IC4442 and Normal reach this branch.
                ic4442 = new ICCard4442Mgr();
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region 读取卡
        /// <summary>
        /// Connecting here rather than in the constructor means handlers attached to ICCardNoDriver
        /// after construction still hear about a failed connection.
        /// </summary>
        private void ICCardMgrForm_Load(object sender, EventArgs e)
        {
            // Set when the chosen reader fails to connect, so the failure is reported once, after
            // the type branches.
            bool flag = false;
            if (CB_Sys_IcType == ICCardType.ICM1.ToString())
            {
                if (icM1.ICM1Connect())
                {
                    timer_M1.Enabled = true;
                    timer_M1.Start();
                }
                else
                    flag = true;
            }
            else if (CB_Sys_IcType == ICCardType.IC4442_U.ToString())
            {
                if (ic4442_R310.IC4442Connect())
                {
                    timer_R310.Enabled = true;
                    timer_R310.Start();
                }
                else
                    flag = true;
            }
            else
            {
                // Only this reader takes the port and baud rate; the ICM1 and IC4442_U readers
                // connect without them.
                if (ic4442.IC4442Connect((short)CB_Sys_Ic_Port, CB_Sys_Ic_Baud))
                {
                    timer_4442.Enabled = true;
                    timer_4442.Start();
                }
                else
                    flag = true;
            }
            // On failure no timer starts, so the form just shows its labels. Closing it still runs
            // FormClosed.
            if (flag)
            {
                if (null != ICCardNoDriver)
                {
                    ICCardNoDriver("未检测到正确的IC卡设备，请检查刷卡器是否连接正确，以及IC卡类型是否选择正确，然后重试！");
                }
            }
        }
        #endregion

        #region 关闭时卡断开链接
        private void ICCardMgrForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after every close, including the one in ICCardClosed, which has already stopped
            // the timer and disconnected. The repeated calls, and any exception they raise, are
            // swallowed by the empty catch.
            try
            {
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
        #endregion

        #region 点击窗体外关闭窗体
        /// <summary>
        /// Closing on deactivation means clicking elsewhere ends polling and disconnects the reader
        /// through FormClosed.
        /// </summary>
        private void ICCardMgrForm_Deactivate(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region M1卡
        /// <summary>
        /// Runs on each timer_M1 interval until ICCardClosed stops the timer. A missing card or
        /// failed authentication only shows icM1.errMsg, so the next tick simply tries again.
        /// </summary>
        private void timer_M1_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!icM1.ICM1FindCard())
            {
                label_Result.Text = icM1.errMsg;
            }
            else if (!icM1.ICM1Auth())
            {
                label_Result.Text = icM1.errMsg;
            }
            else if (ICSwipingType == ICCardSwipingType.PublishCard)
            {
                // Block 2 is where the issue date is written below. Any content other than all F
                // or all 0 counts as an already issued card, and its number in block 1, with F
                // removed, is reported instead of issuing a new number.
                StringBuilder sbData = new StringBuilder();
                //读取卡号
                if (!icM1.ICM1ReadMsg(sbData, 2))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                else 
                {
                    if (sbData.ToString().ToLower() != "ffffffffffffffffffffffffffffffff" && sbData.ToString() != "00000000000000000000000000000000")
                    {
                        sbData.Clear();
                        if (icM1.ICM1ReadMsg(sbData, 1))
                            ICCardClosed(sbData.Replace("F", "").ToString());
                        else
                            label_Result.Text = "数据读取失败，请重试！";
                        return;
                    }
                    else
                    {
                        // The number is 16 digits: seconds, day, hour, four fraction-of-second
                        // digits, two-digit year, month and minute, in that order. At second 09,
                        // fraction 1234 and minute 07, it starts with "09", ends with "07" and has
                        // "1234" in the middle.
                        string cardNo = DateTime.Now.ToString("ssddHHffffyyMMmm");
                        //写入卡号
                        bool flag = icM1.ICM1WriteMsg(cardNo, 1);
                        //写入发卡日期
                        flag = flag && icM1.ICM1WriteMsg(DateTime.Now.ToString("yyyyMMddHHmmss"), 2);
                        // Short-circuit && skips the date write if the number write failed. If the
                        // number was written but the date was not, block 2 still looks unissued,
                        // so the next tick writes a fresh number over block 1.
                        if (flag)
                            ICCardClosed(cardNo);
                        else
                            label_Result.Text = icM1.errMsg; 
                    }
                }
            }
            else if (ICSwipingType == ICCardSwipingType.ReInitCard)
            {
                // The old number must be read before blocks 1 and 2 are erased; a failed read
                // erases nothing.
                StringBuilder theCardNoData = new StringBuilder();
                //读取原卡号
                bool flag = icM1.ICM1ReadMsg(theCardNoData, 1);

                //擦除
                flag = flag && icM1.ICM1WriteMsg("", 1);
                // An empty string erases a block. Each write runs only if every earlier step
                // succeeded, so a failure stops the sequence at that point.
                flag = flag && icM1.ICM1WriteMsg("", 2);
                //重置
                flag = flag && icM1.ICM1WriteMsg(theCardNoData.ToString(), 3);
                // On success the opener gets "" rather than a number, because the card no longer
                // holds one; the old number was copied to block 3.
                if (flag)
                    ICCardClosed("");
                else
                    label_Result.Text = icM1.errMsg;
            }
            else
            {
                StringBuilder fcData = new StringBuilder();
                // A failed read sets no message here, so the label keeps its previous text while
                // the next tick retries.
                if (icM1.ICM1ReadMsg(fcData, 1))
                {
                    // StringBuilder.Replace changes fcData in place, so the number passed on below
                    // has its F padding already removed. A block made only of F, f or 0 is an
                    // unissued card.
                    if (fcData.Replace("F", "").ToString().ToLower().Trim('f', '0') == "")
                    {
                        label_Result.Text = "此卡还未进行发卡操作，请先发卡！";
                        return;
                    }
                    // Leading zeros are kept in the number passed on. A block "0012" followed by F
                    // padding is reported as "0012", while the emptiness test above sees only
                    // "12".
                    ICCardClosed(fcData.ToString());
                    return;
                }
            }
        }
        #endregion

        #region 4442_U卡
        private void timer_4442_U_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!ic4442_U.IC4442FindCard())
            {
                label_Result.Text = ic4442_U.errMsg;
            }
            else if (!ic4442_U.IC4442Verify())
            {
                label_Result.Text = "密码验证失败，请重试！";
            }
            else if (ICSwipingType == ICCardSwipingType.PublishCard)
            {
                StringBuilder sbData = new StringBuilder();
                //读取卡号
                if (!ic4442_U.IC4442ReadMsg(sbData, 2))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                else
                {
                    if (sbData.ToString().ToLower() != "ffffffffffffffffffffffffffffffff" && sbData.ToString() != "00000000000000000000000000000000")
                    {
                        sbData.Clear();
                        if (ic4442_U.IC4442ReadMsg(sbData, 1))
                            ICCardClosed(sbData.Replace("F", "").ToString());
                        else
                            label_Result.Text = "数据读取失败，请重试！";
                        return;
                    }
                    else
                    {
                        string cardNo = DateTime.Now.ToString("ssddHHffffyyMMmm");
                        //写入卡号
                        bool flag = ic4442_U.IC4442WriteMsg(cardNo, 1);
                        //写入发卡日期
                        flag = flag && ic4442_U.IC4442WriteMsg(DateTime.Now.ToString("yyyyMMddHHmmss"), 2);
                        if (flag)
                            ICCardClosed(cardNo);
                        else
                        {
                            label_Result.Text = "数据写入出错，请重试！";
                        }
                    }
                }
            }
            else if (ICSwipingType == ICCardSwipingType.ReInitCard)
            {
                StringBuilder theCardNoData = new StringBuilder();
                //读取原卡号
                bool flag = ic4442_U.IC4442ReadMsg(theCardNoData, 1);
                //擦除               
                flag = flag && ic4442_U.IC4442WriteMsg("", 1);
                flag = flag && ic4442_U.IC4442WriteMsg("", 2);
                //复合
                flag = flag && ic4442_U.IC4442WriteMsg(theCardNoData.ToString(), 3);
                if (flag)
                    ICCardClosed("");
                else
                {
                    int pwdErrNum = ic4442_U.IC4442PwdTriesLeft();
                    if (pwdErrNum > 0)
                        label_Result.Text = "数据写入出错，请重试！";
                    else
                        label_Result.Text = "此IC卡已被锁定，请换卡！";
                }
            }
            else
            {
                StringBuilder fcData = new StringBuilder();
                if (!ic4442_U.IC4442ReadMsg(fcData, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                }
                else if (fcData.Replace("F", "").ToString().ToLower().Trim('f', '0') == "")
                {
                    label_Result.Text = "此卡还未进行发卡操作，请先发卡！";
                }
                else
                    ICCardClosed(fcData.ToString());
            }
        }
        #endregion

        #region 4442卡
        /// <summary>
        /// Follows the same flow as the M1 tick for the plain 4442 reader. It shows fixed messages
        /// instead of errMsg after verification, and checks for a locked card when re-initialising
        /// fails.
        /// </summary>
        private void timer_4442_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!ic4442.IC4442FindCard())
            {
                label_Result.Text = ic4442.errMsg;
            }
            else if (!ic4442.IC4442Verify())
            {
                label_Result.Text = "密码验证失败，请重试！";
            }
            else if (ICSwipingType == ICCardSwipingType.PublishCard)
            {
                StringBuilder sbData = new StringBuilder();
                //读取卡号
                if (!ic4442.IC4442ReadMsg(sbData, 2))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                else
                {
                    // Same block 2 test as the M1 path: 32 F or 32 zeros means an unissued card.
                    // Anything else reports the number already in block 1, without writing.
                    if (sbData.ToString().ToLower() != "ffffffffffffffffffffffffffffffff" && sbData.ToString() != "00000000000000000000000000000000")
                    {
                        sbData.Clear();
                        if (ic4442.IC4442ReadMsg(sbData, 1))
                            ICCardClosed(sbData.Replace("F", "").ToString());
                        else
                            label_Result.Text = "数据读取失败，请重试！";
                        return;
                    }
                    else
                    {
                        // Same 16-digit time-based number and 14-digit yyyyMMddHHmmss issue date
                        // as the M1 path.
                        string cardNo = DateTime.Now.ToString("ssddHHffffyyMMmm");
                        //写入卡号
                        bool flag = ic4442.IC4442WriteMsg(cardNo, 1);
                        //写入发卡日期
                        flag = flag && ic4442.IC4442WriteMsg(DateTime.Now.ToString("yyyyMMddHHmmss"), 2);
                        if (flag)
                            ICCardClosed(cardNo);
                        else
                        {
                            label_Result.Text = "数据写入出错，请重试！";
                        }
                    }
                }
            }
            else if (ICSwipingType == ICCardSwipingType.ReInitCard)
            {
                StringBuilder theCardNoData = new StringBuilder();
                //读取原卡号
                bool flag = ic4442.IC4442ReadMsg(theCardNoData, 1);
                //擦除               
                flag = flag && ic4442.IC4442WriteMsg("", 1);
                flag = flag && ic4442.IC4442WriteMsg("", 2);
                //复合
                flag = flag && ic4442.IC4442WriteMsg(theCardNoData.ToString(), 3);
                if (flag)
                    ICCardClosed("");
                else
                {
                    // When the chain fails, a value of 0 or less from IC4442PwdTriesLeft shows a
                    // locked-card message. A positive value shows a write error, and the next tick
                    // retries.
                    int pwdErrNum = ic4442.IC4442PwdTriesLeft();
                    if (pwdErrNum > 0)
                        label_Result.Text = "数据写入出错，请重试！";
                    else
                        label_Result.Text = "此IC卡已被锁定，请换卡！";
                }
            }
            else
            {
                StringBuilder fcData = new StringBuilder();
                // Unlike the M1 path, a failed read of block 1 shows a message. The same
                // F-stripping and zero test then decides between an unissued card and a number.
                if (!ic4442.IC4442ReadMsg(fcData, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                }
                else if (fcData.Replace("F", "").ToString().ToLower().Trim('f', '0') == "")
                {
                    label_Result.Text = "此卡还未进行发卡操作，请先发卡！";
                }
                else
                    ICCardClosed(fcData.ToString());
            }
        }
        #endregion

        #region R310卡
        /// <summary>
        /// Drives the "IC4442_U" card type through ic4442_R310; its logic matches timer_4442_Tick
        /// step for step.
        /// </summary>
        private void timer_R310_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!ic4442_R310.IC4442FindCard())
            {
                label_Result.Text = ic4442_R310.errMsg;
            }
            else if (!ic4442_R310.IC4442Verify())
            {
                label_Result.Text = "密码验证失败，请重试！";
            }
            else if (ICSwipingType == ICCardSwipingType.PublishCard)
            {
                StringBuilder sbData = new StringBuilder();
                //读取卡号
                if (!ic4442_R310.IC4442ReadMsg(sbData, 2))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                    return;
                }
                else
                {
                    if (sbData.ToString().ToLower() != "ffffffffffffffffffffffffffffffff" && sbData.ToString() != "00000000000000000000000000000000")
                    {
                        sbData.Clear();
                        if (ic4442_R310.IC4442ReadMsg(sbData, 1))
                            ICCardClosed(sbData.Replace("F", "").ToString());
                        else
                            label_Result.Text = "数据读取失败，请重试！";
                        return;
                    }
                    else
                    {
                        string cardNo = DateTime.Now.ToString("ssddHHffffyyMMmm");
                        //写入卡号
                        bool flag = ic4442_R310.IC4442WriteMsg(cardNo, 1);
                        //写入发卡日期
                        flag = flag && ic4442_R310.IC4442WriteMsg(DateTime.Now.ToString("yyyyMMddHHmmss"), 2);
                        if (flag)
                            ICCardClosed(cardNo);
                        else
                        {
                            label_Result.Text = "数据写入出错，请重试！";
                        }
                    }
                }
            }
            else if (ICSwipingType == ICCardSwipingType.ReInitCard)
            {
                StringBuilder theCardNoData = new StringBuilder();
                //读取原卡号
                bool flag = ic4442_R310.IC4442ReadMsg(theCardNoData, 1);
                //擦除               
                flag = flag && ic4442_R310.IC4442WriteMsg("", 1);
                flag = flag && ic4442_R310.IC4442WriteMsg("", 2);
                //复合
                flag = flag && ic4442_R310.IC4442WriteMsg(theCardNoData.ToString(), 3);
                if (flag)
                    ICCardClosed("");
                else
                {
                    int pwdErrNum = ic4442_R310.IC4442PwdTriesLeft();
                    if (pwdErrNum > 0)
                        label_Result.Text = "数据写入出错，请重试！";
                    else
                        label_Result.Text = "此IC卡已被锁定，请换卡！";
                }
            }
            else
            {
                StringBuilder fcData = new StringBuilder();
                if (!ic4442_R310.IC4442ReadMsg(fcData, 1))
                {
                    label_Result.Text = "数据读取失败，请重试！";
                }
                else if (fcData.Replace("F", "").ToString().ToLower().Trim('f', '0') == "")
                {
                    label_Result.Text = "此卡还未进行发卡操作，请先发卡！";
                }
                else
                    ICCardClosed(fcData.ToString());
            }
        }
        #endregion

        /// <summary>
        /// IC卡关闭
        /// </summary>
        private void ICCardClosed(string cardID)
        {
            // Picks the same manager and timer that Load used for this type, and stops polling
            // before disconnecting the reader.
            if (CB_Sys_IcType == ICCardType.ICM1.ToString())
            {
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
            // ICCardReaded fires only after Close has been called and the reader disconnected, so
            // handlers must not expect the reader to still be connected.
            this.Close();
            if (null != ICCardReaded)
                ICCardReaded(cardID);
        }
    }
}
