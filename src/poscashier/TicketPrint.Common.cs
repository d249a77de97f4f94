/*
 * Prints receipts for a POS cashier. The constructors store either a ticket JSON with its type or
 * the parameters for server-built label tickets, and Print moves the work onto a background
 * thread. PrintOrder sends the ticket to printer 1 and then printer 2, each by its configured
 * mode: driver, cloud service or network socket. Only when neither printer is enabled does it fall
 * back to the till's default and other driver printers. Driver printing shares the width and line
 * fields with the page handler, so they are set before each PrintDocument.Print call. Static
 * helpers write commands and receipt sections to an open NetworkStream through PrintWriteStream,
 * the image helpers turn a bitmap into grey, then black and white, then bit-image bytes, and the
 * shift-handover layout builds rows tagged with page numbers for later drawing.
 */
using Newtonsoft.Json;
using poscashier.DTO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace poscashier
{
    /// <summary>
    /// 小票打印：字段、构造函数、订单小票的打印入口，网口打印的指令写法，图片转换，门店交班单的排版
    /// </summary>
    public partial class TicketPrint
    {
        #region 字段

        /// <summary>
        /// 小票的 JSON（订单小票 TicketMsg、线上订单、交班统计）
        /// </summary>
        private string TicketJson;

        /// <summary>
        /// 小票类型
        /// </summary>
        private TicketTypeEnum TicketType;

        /// <summary>
        /// 标签小票（Print_Tag）向服务器取打印内容的参数
        /// </summary>
        private TicketPrintParam ticketPrintParam;

        /// <summary>
        /// 驱动打印的纸宽（毫米），GetPageWidth 由它算页面宽度
        /// </summary>
        private double width;

        /// <summary>
        /// 驱动打印时小票末尾的走纸行数
        /// </summary>
        private int line;

        /// <summary>
        /// 标签小票驱动打印的纸宽（毫米），GetNewPageWidth 由它算页面宽度
        /// </summary>
        private double drivePrintWidth;

        /// <summary>
        /// 标签小票驱动打印的内容（服务器返回的带标记的行）
        /// </summary>
        private List<string> driveTicketMsg;

        /// <summary>
        /// 门店交班单分页：下一页从第几行开始
        /// </summary>
        private int pageStartRow = 0;

        /// <summary>
        /// 门店交班单分页：正在打印的页
        /// </summary>
        private int currentPrintNum = 1;

        /// <summary>
        /// 门店交班单分页：总页数
        /// </summary>
        private int totalPrintNum = 1;

        /// <summary>
        /// 门店交班单正在排版；排版没有完成（出错）时为 true，这一页不画
        /// </summary>
        private bool IsShiftInit;

        /// <summary>
        /// 驱动打印的字体
        /// </summary>
        private const string FontName = "黑体";

        #endregion

        #region 构造函数

        /// <summary>
        /// 只用到图片转换时
        /// </summary>
        public TicketPrint()
        {
        }

        /// <summary>
        /// 交接班小票、线上订单小票
        /// </summary>
        public TicketPrint(string order)
        {
            // Only the JSON is stored, so TicketType keeps its enum default, and that integer is
            // what CloudPrintOrder would send as "type".
            this.TicketJson = order;
        }

        /// <summary>
        /// 小票
        /// </summary>
        public TicketPrint(string order, TicketTypeEnum ticketType)
        {
            // TicketJson is the text that every printing path reads, and PrintOrder also searches
            // it for the reprint marker.
            this.TicketJson = order;
            // The type is used only by the cloud path here, where it is sent as its integer value.
            this.TicketType = ticketType;
        }

        /// <summary>
        /// 标签小票：打印内容由服务器按订单生成
        /// </summary>
        public TicketPrint(string orderID, int orderType, int isRest, string compCode, string shopId)
        {
            // The five values are bundled into one request object, and this constructor leaves
            // TicketJson and TicketType unset.
            this.ticketPrintParam = new TicketPrintParam()
            {
                OrderID = orderID,
                OrderType = orderType,
                IsRest = isRest,
                CompCode = compCode,
                ShopID = shopId
            };
        }

        #endregion

        #region 订单小票

        /// <summary>
        /// 在后台线程打印，调用方立即返回
        /// </summary>
        public void Print()
        {
            // Each call starts its own thread over this instance's fields. IsBackground lets the
            // process exit without waiting for a print job that is still running.
            Thread thread = new Thread(PrintOrder);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 开启的小票机1、2按打印方式打印；两台都没开启时用收银机的打印机 PrintName、OtherPrintName
        /// </summary>
        private void PrintOrder()
        {
            Thread.Sleep(100);
            // 小票机1、2都没开启时才用收银机的打印机
            bool noPrinterOpen = true;
            // Printer 1 is handled first, then printer 2, on the same thread. A printer counts as
            // enabled even when the reprint check below skips it, so the till fallback is not used
            // in that case.
            if (Setting.IsOpenOnePrint == 1)
            {
                noPrinterOpen = false;
                bool flag2 = true;
                // The function list is comma-separated. For example, "1,6" splits into {"1","6"},
                // which lets reprinted tickets through to this printer.
                string[] array = Setting.OneFunc.Split(',');
                // 重打的小票只有功能里有"6"的小票机才打
                if (TicketJson.Contains("（重打）") && !array.Any((string x) => x == "6"))
                {
                    flag2 = false;
                }
                if (flag2)
                {
                    switch (Setting.OneType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint:
                            // The line field is set here because driver printing takes its
                            // trailing feed from that field, not from a parameter. The cloud and
                            // network branches pass the feed directly instead.
                            line = Setting.OneFeed;
                            OrderDrivePrint((int)PrinterOneAndTwoType.OnePrint);
                            break;
                        case (int)PrinterOneAndTwoType.CloudPrint:
                            // The cloud service is called once, with OnePrintNum passed as the
                            // copy count, whereas the network branch loops once per copy.
                            CloudPrintOrder(Setting.OneBrandModel, Setting.OnePrintCode, Setting.OnePrintNum, Setting.OneFeed, Setting.OneCut, Setting.OneSize);
                            break;
                        case (int)PrinterOneAndTwoType.NetWorkPrint:
                            // Each copy is a separate NetworkPrint call. With OnePrintNum 3 and
                            // OneInterval 2, three tickets are sent with a 2-second pause after
                            // each one, the last included. A count of 0 or less sends nothing.
                            for (int i = Setting.OnePrintNum; i > 0; i--)
                            {
                                NetworkPrint(Setting.OnePrintIp, Setting.OneSize, Setting.OneCut, Setting.OneFeed);
                                if (Setting.OneInterval > 0)
                                {
                                    Thread.Sleep(Setting.OneInterval * 1000);
                                }
                            }
                            break;
                    }
                }
            }
            // Printer 2 mirrors printer 1 using the Two settings. Because it runs after printer 1
            // on the same thread, printer 1's copies and intervals delay it.
            if (Setting.IsOpenTwoPrint == 1)
            {
                noPrinterOpen = false;
                bool flag3 = true;
                string[] array2 = Setting.TwoFunc.Split(',');
                if (TicketJson.Contains("（重打）") && !array2.Any((string x) => x == "6"))
                {
                    flag3 = false;
                }
                if (flag3)
                {
                    switch (Setting.TwoType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint:
                            line = Setting.TwoFeed;
                            OrderDrivePrint((int)PrinterOneAndTwoType.TwoPrint);
                            break;
                        case (int)PrinterOneAndTwoType.CloudPrint:
                            CloudPrintOrder(Setting.TwoBrandModel, Setting.TwoPrintCode, Setting.TwoPrintNum, Setting.TwoFeed, Setting.TwoCut, Setting.TwoSize);
                            break;
                        case (int)PrinterOneAndTwoType.NetWorkPrint:
                            for (int i = Setting.TwoPrintNum; i > 0; i--)
                            {
                                NetworkPrint(Setting.TwoPrintIp, Setting.TwoSize, Setting.TwoCut, Setting.TwoFeed);
                                if (Setting.TwoInterval > 0)
                                {
                                    Thread.Sleep(Setting.TwoInterval * 1000);
                                }
                            }
                            break;
                    }
                }
            }
            // Returns whenever either printer was enabled, even if both then skipped a reprinted
            // ticket.
            if (!noPrinterOpen)
            {
                return;
            }
            // The checks run in this order, and only the first failing reason is logged.
            if (string.IsNullOrEmpty(Setting.PrintName))
            {
                LoggerHelper.Info("请先设置默认打印机！");
            }
            else if (Setting.IsPrint == (int)IsAutoPrintType.IsNotAutoPrint)
            {
                LoggerHelper.Info("未开启自动打印！");
            }
            else if (String.IsNullOrEmpty(TicketJson))
            {
                LoggerHelper.Info("小票打印数据为空！");
            }
            else
            {
                // 默认打印机先打，其他打印机有名称时再打，各打 TicketCount 份
                OrderDrivePrint((int)PrinterOneAndTwoType.DrivePrint);
                // The other printer is used only when it has a name, and it gets the same
                // PrintSize width as the default printer.
                if (!string.IsNullOrEmpty(Setting.OtherPrintName))
                {
                    OrderDrivePrint((int)PrinterOneAndTwoType.OtherPrint);
                }
            }
        }

        /// <summary>
        /// 驱动打印订单小票：0 默认打印机，1 其他打印机，2 小票机1，3 小票机2。
        /// 每份一次 Print()，出错时这台打印机余下的份数不再打
        /// </summary>
        private void OrderDrivePrint(int type)
        {
            // A new document is built for each call, with PrintDocument_PrintPage attached. Copies
            // is fixed at 1 because the loop below repeats Print once per copy.
            PrintDocument printDocument = new PrintDocument();
            printDocument.PrinterSettings.Copies = 1;
            printDocument.PrintPage += PrintDocument_PrintPage;
            // TicketCount is the copy count for the till's printers. Printers 1 and 2 replace it
            // with their own counts below.
            int copies = Setting.TicketCount;
            // A type outside the four cases leaves the system default printer in place and keeps
            // width from the previous call.
            switch (type)
            {
                case (int)PrinterOneAndTwoType.DrivePrint:
                    printDocument.PrinterSettings.PrinterName = Setting.PrintName;
                    width = Setting.PrintSize;
                    break;
                case (int)PrinterOneAndTwoType.OtherPrint:
                    printDocument.PrinterSettings.PrinterName = Setting.OtherPrintName;
                    width = Setting.PrintSize;
                    break;
                case (int)PrinterOneAndTwoType.OnePrint:
                    printDocument.PrinterSettings.PrinterName = Setting.OnePrintName;
                    // 46 为 80mm 纸，其他为 58mm
                    width = Setting.OneSize == 46 ? 80 : 58;
                    copies = Setting.OnePrintNum;
                    break;
                case (int)PrinterOneAndTwoType.TwoPrint:
                    printDocument.PrinterSettings.PrinterName = Setting.TwoPrintName;
                    // Uses the same paper-width mapping as printer 1, taken from TwoSize.
                    width = Setting.TwoSize == 46 ? 80 : 58;
                    copies = Setting.TwoPrintNum;
                    break;
            }
            try
            {
                // A copy count of 0 or less never calls Print. Each Print raises PrintPage again,
                // so the handler reads the width and line values set above.
                for (int i = 0; i < copies; i++)
                {
                    printDocument.Print();
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("小票驱动打印：" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 云打印：份数、走纸、切纸由云打印服务处理，只调用一次
        /// </summary>
        private void CloudPrintOrder(string brand, string code, int num, int feed, int cut, int size)
        {
            // These keys form the request body: num carries the copy count, linenum the feed, type
            // the TicketType integer and ticketMsg the unchanged JSON.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("brand", brand);
            dictionary.Add("code", code);
            dictionary.Add("num", num.ToString());
            dictionary.Add("linenum", feed.ToString());
            dictionary.Add("cut", cut.ToString());
            dictionary.Add("type", ((int)TicketType).ToString());
            dictionary.Add("ticketMsg", TicketJson);
            dictionary.Add("size", size.ToString());
            // 云打印服务连不上或出错时记日志，另一台小票机照常打印
            try
            {
                // The URL is the configured CloudPrintUrl base plus a fixed API path, and the
                // serialized dictionary is sent as the JSON body.
                HttpWebResponse httpWebResponse = HttpWebResponseUtility.CreatePostHttpResponseByJson(Configs.AppSettingsValue("CloudPrintUrl") + "/api/GeneralInterface/CloudPrint", JsonConvert.SerializeObject(dictionary), 600000, null, Encoding.UTF8, null);
                // The response text is read only to be logged, and its content is not checked.
                string text = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                httpWebResponse.Close();
                LoggerHelper.Info("云打印：" + text);
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("云打印：" + ex.Message, ex);
            }
        }

        #endregion

        #region 网口打印指令（写的字节与 PrintTicketFormat 相同）

        /// <summary>
        /// 打印文本
        /// </summary>
        private static void PrintText(string content, ref NetworkStream stream)
        {
            // Every command helper goes through PrintWriteStream with the same leading 1 and
            // trailing 0. Only the format kind, width and text differ between them.
            PrintWriteStream(1, TicketFormatEnum.txt, 0, content, 0, ref stream);
        }

        /// <summary>
        /// 左对齐
        /// </summary>
        private static void SetLeftAlignText(ref NetworkStream stream)
        {
            PrintWriteStream(1, TicketFormatEnum.left, 0, "", 0, ref stream);
        }

        /// <summary>
        /// 居中
        /// </summary>
        private static void SetCenterAlignText(ref NetworkStream stream)
        {
            PrintWriteStream(1, TicketFormatEnum.center, 0, "", 0, ref stream);
        }

        /// <summary>
        /// 右对齐
        /// </summary>
        private static void SetRightAlignText(ref NetworkStream stream)
        {
            PrintWriteStream(1, TicketFormatEnum.right, 0, "", 0, ref stream);
        }

        /// <summary>
        /// 换行
        /// </summary>
        private static void NextLine(ref NetworkStream stream)
        {
            PrintWriteStream(1, TicketFormatEnum.br, 0, "", 0, ref stream);
        }

        /// <summary>
        /// 分隔线：一行 pageWidth 个"-"
        /// </summary>
        private static void PrintSplitLine(int pageWidth, ref NetworkStream stream)
        {
            // The width is passed through so the dash count matches the page's character width.
            PrintWriteStream(1, TicketFormatEnum.line, pageWidth, "", 0, ref stream);
        }

        /// <summary>
        /// 切纸
        /// </summary>
        private static void CutPrint(ref NetworkStream stream)
        {
            PrintWriteStream(1, TicketFormatEnum.cut, 0, "", 0, ref stream);
        }

        /// <summary>
        /// 打印"名称:值"一行，按字段的对齐方式
        /// </summary>
        private static void PrintTicketField(TicketField field, ref NetworkStream stream)
        {
            // The alignment command is written first so that it applies to the text that follows.
            PrintWriteStream(1, PrintTicketAlign(field.align), 0, "", 0, ref stream);
            // Unlike the value-only helper, this line is not shortened with SubStringByByte.
            PrintText(string.Format("{0}:{1}\n", field.name, field.value), ref stream);
        }

        /// <summary>
        /// 只打印值（店名、页尾、技术支持），按字段的对齐方式；没有值时不打印
        /// </summary>
        private static void PrintNoTitleTicketField(TicketField field, int pageWidth, ref NetworkStream stream)
        {
            // A null or empty value writes nothing, not even the alignment command.
            if (string.IsNullOrEmpty(field.value))
            {
                return;
            }
            PrintWriteStream(1, PrintTicketAlign(field.align), pageWidth, "", 0, ref stream);
            PrintWriteStream(1, TicketFormatEnum.txt, pageWidth, field.value + "\n", 0, ref stream);
        }

        /// <summary>
        /// 消费额度（网口打印）：订单总额、各项优惠、实付金额
        /// </summary>
        private static void GetConsumeDrawInfo(PrintOrderDto order, int pageWidth, ref NetworkStream stream)
        {
            // Each line is limited by byte count through SubStringByByte to pageWidth, with "..."
            // passed as the suffix argument.
            PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "订单总额", order.TotalMoney.RemoveZero()), pageWidth, "..."), ref stream);
            // 折扣优惠是订单总额减去折后金额，大于0时才打印
            decimal discount = order.TotalMoney - order.DiscountMoney;
            if (discount > 0)
            {
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "折扣优惠", discount.RemoveZero()), pageWidth, "..."), ref stream);
            }
            // The single-order, rounding, activity and coupon lines appear only when positive, so
            // zero or negative amounts are left off.
            if (order.SingleAmount > 0)
            {
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "整单优惠", order.SingleAmount.RemoveZero()), pageWidth, "..."), ref stream);
            }
            if (order.ZeroAmount > 0)
            {
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "抹零优惠", order.ZeroAmount.RemoveZero()), pageWidth, "..."), ref stream);
            }
            if (order.ActivityAmount > 0)
            {
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "活动优惠", order.ActivityAmount.RemoveZero()), pageWidth, "..."), ref stream);
            }
            if (order.CouponAmount > 0)
            {
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "优惠券优惠", order.CouponAmount.RemoveZero()), pageWidth, "..."), ref stream);
            }
            // Worked example: TotalMoney 100, DiscountMoney 90, Single 2, Zero 0.5, Activity 5,
            // Coupon 3. The discount line shows 10 and the paid amount is 90 - 5 - 3 - 2 - 0.5 =
            // 79.5. The paid line is always printed.
            decimal truePay = order.DiscountMoney - order.ActivityAmount - order.CouponAmount - order.SingleAmount - order.ZeroAmount;
            PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "实付金额", truePay.RemoveZero()), pageWidth, "..."), ref stream);
        }

        #endregion

        #region 网口打印的小票内容

        /// <summary>
        /// 打印兑换（赎回凭证）小票，与积分兑换小票相同
        /// </summary>
        private static void PrintRedemptionTicketContent(PrintOrderDto order, List<OrderDetailPrintOutputDto> details, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            // Delegates unchanged to PrintRedeemGiftTicketContent, so both ticket kinds share one
            // layout.
            PrintRedeemGiftTicketContent(order, details, ticketType, pageWidth, ref stream);
        }

        /// <summary>
        /// 打印会员延期小票
        /// </summary>
        private static void PrintMemberDelayTicketContent(PrintOrderDto order, int pageWidth, ref NetworkStream stream)
        {
            // Both dates are long numbers. They are turned into text, shortened with ToShortDate
            // and parsed, with DateTime.Now as the fallback value.
            long delayTime = order.DelayTime;
            long passDate = order.PassDate;
            string day = string.Empty;
            //延期时长：新到期日与原到期日相差的天数；DelayTime 不大于0为永久有效
            if (delayTime > 0)
            {
                DateTime dtNow = DateTime.Now;
                DateTime p1 = StringExtension.ToDateTime(passDate.ToString().ToShortDate(), dtNow);
                DateTime p2 = StringExtension.ToDateTime(delayTime.ToString().ToShortDate(), dtNow);
                // If the two parsed dates are ten days apart, TotalDays is 10 and "10天" is
                // printed. When the gap is not positive, day stays empty and the line shows only
                // its label.
                TimeSpan timeSpan = p2.Subtract(p1);
                if (timeSpan.TotalDays > 0)
                {
                    day += timeSpan.TotalDays.ToString() + "天";
                }
            }
            else
            {
                day = "永久有效";
            }
            PrintText((String.Format("{0}:{1}\n", "延期时间", day)).SubStringByByte(pageWidth, "..."), ref stream);
            // The expiry line uses the same DelayTime test, so 0 or less prints 永久有效 on both
            // lines.
            PrintText((String.Format("{0}:{1}\n", "到期时间", (delayTime <= 0) ? "永久有效" : delayTime.ToString().ToShortDate())).SubStringByByte(pageWidth, "..."), ref stream);
            // The amount due and the paid line below both show Money.
            PrintText((String.Format("{0}:{1}\n", "应付金额", order.Money.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            // MoneyType 0 为现金，其他为余额
            PrintText((String.Format("{0}:{1}\n", (order.MoneyType == 0) ? "现金支付" : "余额支付", order.Money.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
        }

        /// <summary>
        /// 打印会员提现小票
        /// </summary>
        private static void PrintMemberMoneyWithdrawalTicketContent(PrintOrderDto order, int pageWidth, ref NetworkStream stream)
        {
            // Both lines are printed unconditionally, each trimmed to pageWidth bytes.
            PrintText((String.Format("{0}:{1}\n", "提现金额", order.WithdrawQuota.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            PrintText((String.Format("{0}:{1}\n", "扣除金额", order.DeductQuota.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
        }

        /// <summary>
        /// 打印会员转账小票
        /// </summary>
        private static void PrintMoneyTransferTicketContent(PrintOrderDto order, int pageWidth, ref NetworkStream stream)
        {
            // Money appears twice, as both the transferred amount and the received amount.
            PrintText((String.Format("{0}:{1}\n", "转入卡号", order.CardID)).SubStringByByte(pageWidth, "..."), ref stream);
            PrintText((String.Format("{0}:{1}\n", "转入金额", order.Money.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            PrintText((String.Format("{0}:{1}\n", "到账金额", order.Money.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
        }

        /// <summary>
        /// 打印管理员制卡（售卡）小票
        /// </summary>
        private static void PrintSellingCardTicketContent(PrintOrderDto order, int pageWidth, ref NetworkStream stream)
        {
            // CardMoney is printed first. If Payments is null, it is the only line.
            PrintText((String.Format("{0}:{1}\n", "实付金额", order.CardMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            if (order.Payments != null)
            {
                foreach (var p in order.Payments)
                {
                    // 现金的 PayContent 是找零，支付金额打印收到的现金
                    if (p.PaymentName == "现金")
                    {
                        decimal changeAmount = 0;
                        if (!string.IsNullOrEmpty(p.PayContent))
                        {
                            // An empty PayContent counts as no change. A non-numeric one makes
                            // Convert.ToDecimal throw, which ends this method at that point.
                            changeAmount = Convert.ToDecimal(p.PayContent);
                        }
                        // Example: PayAmount 45 with PayContent "5" prints 现金支付:50, followed by
                        // 现金找零:5.
                        PrintText((String.Format("{0}支付:{1}\n", p.PaymentName, (p.PayAmount + changeAmount).RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
                        if (changeAmount > 0)
                        {
                            PrintText((String.Format("{0}找零:{1}\n", p.PaymentName, changeAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
                        }
                    }
                    else
                    {
                        PrintText((String.Format("{0}支付:{1}\n", p.PaymentName, p.PayAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
                    }
                }
            }
        }

        /// <summary>
        /// 打印会员次数消费小票：只有计次商品的次数和剩余
        /// </summary>
        private static void PrintQuickCountTicketContent(List<OrderDetailPrintOutputDto> details, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            // Splits the line into three columns of pageWidth / 3 characters each. For example,
            // pageWidth 48 gives 16. The first two columns are padded to tipWidth, and the third
            // is not padded.
            int tipWidth = pageWidth / 3;
            // Only SuitGoods lines are listed. When there are none, not even the header is
            // printed.
            if (details != null && details.Any(p => p.GoodsType == (int)GoodsTypeEnum.SuitGoods))
            {
                PrintText(string.Format("{0}{1}{2}\n", "商品名称".PadRightChar(tipWidth), "次数".PadRightChar(tipWidth), "剩余"), ref stream);
                foreach (OrderDetailPrintOutputDto product in details.Where(p => p.GoodsType == (int)GoodsTypeEnum.SuitGoods))
                {
                    PrintText(CommonHelper.GetGoodsName(product) + "\n", ref stream);
                    string muStr = string.IsNullOrEmpty(product.MeasureUnit) ? "" : product.MeasureUnit;
                    // The second line leaves the first column blank and then shows the count with
                    // its unit. The last column shows OverCount when IsLimit is 1, and 不限次
                    // otherwise.
                    PrintText(string.Format("{0}{1}{2}\n", string.Empty.PadRightChar(tipWidth), (product.Number.RemoveZero() + muStr).PadRightChar(tipWidth), product.IsLimit == 1 ? product.OverCount.RemoveZero() : "不限次"), ref stream);
                }
            }
        }

        #endregion

        #region 图片转 ESC/POS 位图

        /// <summary>
        /// 彩色图转为灰度图
        /// </summary>
        private Bitmap ToGrey(Bitmap bitmap)
        {
            // The result is a new bitmap of the same size, and the source bitmap is not modified.
            Bitmap grey = new Bitmap(bitmap.Width, bitmap.Height);
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    Color color = bitmap.GetPixel(x, y);
                    // 透明的像素按白色算
                    int gray = color.A == 0 ? 255 : (int)(0.299 * color.R + 0.587 * color.G + 0.114 * color.B);
                    grey.SetPixel(x, y, Color.FromArgb(gray, gray, gray));
                }
            }
            return grey;
        }

        /// <summary>
        /// 灰度图转为黑白二值图：比全图平均灰度暗的为黑
        /// </summary>
        private Bitmap Thresholding(Bitmap bitmap)
        {
            long sum = 0;
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    // Only R is summed because a grey image from ToGrey has R = G = B.
                    sum += bitmap.GetPixel(x, y).R;
                }
            }
            // Math.Max keeps a 0×0 bitmap from dividing by zero. Example: pixels 0, 100, 200 and
            // 255 give a sum of 555 and a threshold of 138, so 0 and 100 turn black. Because the
            // test is strict, an image of a single uniform grey comes out all white.
            long threshold = sum / Math.Max(1, bitmap.Width * bitmap.Height);
            Bitmap binary = new Bitmap(bitmap.Width, bitmap.Height);
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    binary.SetPixel(x, y, bitmap.GetPixel(x, y).R < threshold ? Color.Black : Color.White);
                }
            }
            return binary;
        }

        /// <summary>
        /// 位图转为 ESC/POS 的 24 点双密度位图指令（ESC * 33）：
        /// 行距设为 24 点使各图带相接，打完恢复默认行距
        /// </summary>
        private byte[] ToEscPosBitImage(Bitmap bitmap)
        {
            // All parts are collected into one array, so the caller receives the spacing command,
            // the image bands and the reset together, in that order.
            List<byte> data = new List<byte>();
            data.AddRange(new byte[] { 0x1B, 0x33, 24 });
            data.AddRange(BytesHelper.GetBytesByBitMap(bitmap, 33));
            data.AddRange(new byte[] { 0x1B, 0x32 });
            return data.ToArray();
        }

        #endregion

        #region Mono 下的驱动打印

        /// <summary>
        /// Mono（libgdiplus）打印时文字总按磅画，线、图片和文字的裁剪框却按页面单位（1/100 英寸）画，
        /// 两者错位，框里的文字被裁掉。Mono 下把页面单位设为磅并缩放 72/100，各坐标仍是 1/100 英寸，
        /// 文字与线、裁剪框就对齐了。同一打印任务的各页共用一个 Graphics，所以先复位变换
        /// </summary>
        internal static void SetMonoPrintPageUnit(Graphics graphics)
        {
            // Type.GetType("Mono.Runtime") is non-null only when running on Mono. On other
            // runtimes the Graphics is left unchanged.
            if (Type.GetType("Mono.Runtime") != null)
            {
                graphics.PageUnit = GraphicsUnit.Point;
                graphics.ResetTransform();
                // Example: a coordinate of 100 (one inch in 1/100-inch units) × 0.72 gives 72
                // points, which is still one inch.
                graphics.ScaleTransform(72f / 100f, 72f / 100f);
            }
        }

        #endregion

        #region 门店交班单排版

        /// <summary>
        /// 门店交班单按 PrintDocument_PrintGMShiftTurnOverPage 的版式排成行（左、中、右文字或分隔线），
        /// 这一页放不下的行放到下一页，printNum 为行所在的页，totalPrintNum 为总页数
        /// </summary>
        private List<NewPrintGMShiftTurnOverPageDto> PrintDocument_InitPrintGMShiftTurnOverPage(PrintPageEventArgs e)
        {
            // The list is returned even after an exception, holding only the rows built up to that
            // point.
            List<NewPrintGMShiftTurnOverPageDto> rows = new List<NewPrintGMShiftTurnOverPageDto>();
            IsShiftInit = true;
            try
            {
                // Invalid or null JSON throws here and lands in the catch, which leaves
                // IsShiftInit true.
                GMUserShiftTurnoverStatisticsDto model = JsonConvert.DeserializeObject<GMUserShiftTurnoverStatisticsDto>(TicketJson);
                // Rows start 5 units from the left and 10 from the top, and span pageWidth - 10 in
                // width.
                int marginLeft = 5;
                int topHeight = 10;
                int pageWidth = GetPageWidth();
                int printNum = 1;
                StringFormat CenterTitle = new StringFormat();
                CenterTitle.Alignment = StringAlignment.Center;
                StringFormat NearFormat = new StringFormat();
                NearFormat.Alignment = StringAlignment.Near;
                StringFormat FarFormat = new StringFormat();
                FarFormat.Alignment = StringAlignment.Far;
                // The local functions capture drawFont, so reassigning it later changes the font
                // for rows created after that point. Earlier rows keep the Font they were given.
                Font drawFont = new Font(FontName, 11);
                Pen pen = new Pen(Brushes.Black);

                // 新起一行：这一页放不下时放到下一页的顶部
                NewPrintGMShiftTurnOverPageDto AddRow(int height)
                {
                    // Example: with Bottom 1000, topHeight 990 and height 20, printNum becomes 2
                    // and the row starts at 10. The topHeight > 10 test keeps a row taller than
                    // the page on the current page instead of breaking again.
                    if (topHeight + height > e.MarginBounds.Bottom && topHeight > 10)
                    {
                        printNum++;
                        topHeight = 10;
                    }
                    NewPrintGMShiftTurnOverPageDto row = new NewPrintGMShiftTurnOverPageDto()
                    {
                        rowindex = rows.Count,
                        printNum = printNum,
                        height = height,
                        ShiftDrawRect = new RectangleF(marginLeft, topHeight, pageWidth - 10, height)
                    };
                    rows.Add(row);
                    topHeight += height;
                    return row;
                }
                int Height(string s)
                {
                    // The height is measured with whatever drawFont is current, plus 1, then
                    // truncated to an int.
                    return (int)e.Graphics.MeasureString(s, drawFont).Height + 1;
                }
                // 居中的标题
                void Title(string s)
                {
                    NewPrintGMShiftTurnOverPageDto row = AddRow(Height(s));
                    row.CenterShiftDrawString = new CenterShiftDrawString() { s = s, font = drawFont, brush = Brushes.Black, layoutRectangle = row.ShiftDrawRect, format = CenterTitle };
                }
                // 一行三列：左边、中间（居中）、右边（右对齐），行高按 heightText 量；null 的列不画
                void Columns(string left, string middle, string right, string heightText)
                {
                    // Height is measured from heightText, not from the column texts, so rows with
                    // null or short columns keep a steady height, such as that of "金额".
                    NewPrintGMShiftTurnOverPageDto row = AddRow(Height(heightText));
                    float y = row.ShiftDrawRect.Y;
                    if (left != null)
                    {
                        row.LeftShiftDrawString = new LeftShiftDrawString() { s = left, font = drawFont, brush = Brushes.Black, x = marginLeft, y = y };
                    }
                    if (middle != null)
                    {
                        row.MiddleShiftDrawString = new MiddleShiftDrawString() { s = middle, font = drawFont, brush = Brushes.Black, layoutRectangle = new RectangleF(marginLeft, y, pageWidth - 10, row.height), format = CenterTitle };
                    }
                    if (right != null)
                    {
                        // The right column's rectangle is 10 narrower than the middle one's, so
                        // right-aligned text ends 10 units short of the middle column's right
                        // edge.
                        row.RightShiftDrawString = new RightShiftDrawString() { s = right, font = drawFont, brush = Brushes.Black, layoutRectangle = new RectangleF(marginLeft, y, pageWidth - 20, row.height), format = FarFormat };
                    }
                }
                // 长文本按页宽折成多行，左对齐
                void Wrapped(string text)
                {
                    // GetStringRows splits the text to fit pageWidth - 10. Each piece becomes its
                    // own row and may land on the next page. NearFormat makes these rows
                    // left-aligned.
                    foreach (string s in GetStringRows(e.Graphics, drawFont, text, pageWidth - 10))
                    {
                        NewPrintGMShiftTurnOverPageDto row = AddRow(Height(s));
                        row.CenterShiftDrawString = new CenterShiftDrawString() { s = s, font = drawFont, brush = Brushes.Black, layoutRectangle = row.ShiftDrawRect, format = NearFormat };
                    }
                }
                // 分隔线
                void Line()
                {
                    // A separator takes 2 units of height and stores its y position and the full
                    // pageWidth for drawing.
                    NewPrintGMShiftTurnOverPageDto row = AddRow(2);
                    row.IsLine = true;
                    row.ShiftDrawSplitLine = new ShiftDrawSplitLine() { e = e, left = marginLeft, height = (int)row.ShiftDrawRect.Y, width = pageWidth, splitPen = pen };
                }
                // 名称、笔数、金额的明细；没有数据时打印一行 合计 0 ￥0.00
                void Details(string name, string number, List<ConsumeTypeDetailDto> list)
                {
                    // The header row puts the given name and count labels in the first two
                    // columns, with 金额 on the right.
                    Columns(name, number, "金额", "金额");
                    if (list != null && list.Any())
                    {
                        foreach (ConsumeTypeDetailDto item in list)
                        {
                            Columns(item.name, item.number.ToString(), "￥" + item.amount.RemoveZero(), "金额");
                        }
                    }
                    else
                    {
                        Columns("合计", "0", "￥0.00", "金额");
                    }
                }
                // 一个统计模块：标题、明细、分隔线
                void Statistics(string title, string name, string number, List<ConsumeTypeDetailDto> list)
                {
                    Title(title);
                    Details(name, number, list);
                    Line();
                }

                // 重打印时的标题
                if (model.PrintNum > 0)
                {
                    // Trace: on a reprint, this title is laid out in 11pt and the font then drops
                    // to 9, so 门店交班单 is 9pt. Otherwise 门店交班单 is 11pt. Every later row is 9pt.
                    Title(string.Format("第{0}次重打印", model.PrintNum));
                    drawFont = new Font(FontName, 9);
                }
                Title("门店交班单");
                drawFont = new Font(FontName, 9);
                Line();

                // Header rows put the label on the left and the value on the right, leaving the
                // middle column empty.
                Columns("门店名称", null, model.ShopName, "门店名称");
                Columns("开始时间", null, model.StatisticalTime.ToString().NumberToDate(), "开始时间");
                Columns("结束时间", null, model.TurnOverTime.ToString().NumberToDate(), "结束时间");
                Columns("收银员", null, model.MasterName, "收银员");
                // 1 为当前门店统一交班，也决定是否打印员工统计
                Columns("交班方式", null, model.ShiftTurnOverType == 1 ? "当前门店统一交班" : "当前账户交班", "交班方式");
                Columns("订单总额", null, "￥" + model.OrderTotalAmount.RemoveZero(), "订单总额");
                Columns("优惠金额", null, "￥" + model.OrderDiscountAmount.RemoveZero(), "优惠金额");
                Columns("退款金额", null, "￥" + model.OrderRefundAmount.RemoveZero(), "退款金额");
                Columns("实收金额", null, "￥" + model.OrderActualAmount.RemoveZero(), "实收金额");
                Line();

                // Each Statistics call adds a title, a header row, item rows or a zero row, and a
                // separator.
                Statistics("- 订单金额统计 -", "支付方式", "笔数", model.OrderAmountStatistics);
                Statistics("- 优惠统计 -", "项目", "笔数", model.PreferentialStatistics);

                // 油品折扣优惠统计：名称×笔数一行，金额在下一行
                if (model.SysShiftTurnOverParam.IsShiftOilDiscountData == 1)
                {
                    Title("- 油品折扣优惠统计 -");
                    Columns("项目（笔数）", " ", "金额", "金额");
                    if (model.ShiftOilDiscountList != null && model.ShiftOilDiscountList.Any())
                    {
                        foreach (ShiftOilDiscountDto item in model.ShiftOilDiscountList)
                        {
                            // A "合计" item prints as "合计 : n" and any other item as "name  ×  n".
                            // The amount goes on the row below, with a blank middle column.
                            Wrapped(item.GoodsName == "合计" ? item.GoodsName + " : " + item.TotalNum : item.GoodsName + "  ×  " + item.TotalNum);
                            Columns(null, " ", "￥" + item.DiscountMoney.RemoveZero(), "金额");
                        }
                    }
                    else
                    {
                        Columns("合计 : 0", " ", "￥0", "金额");
                    }
                    Line();
                }

                Statistics("- 退款统计 -", "支付方式", "笔数", model.RefundAmountStatistics);

                // 充值统计：有数据的账户各一块，都没有时打印一行合计
                if (model.SysShiftTurnOverParam.IsShiftTurnOverTopUpData == 1)
                {
                    Title("- 充值统计 -");
                    int recordIndex = 0;
                    if (model.MemberTopUpAccountStatistics != null)
                    {
                        TopUpAccountStatisticsDto topUp = model.MemberTopUpAccountStatistics;
                        // The two arrays are parallel: accountNames[i] labels accounts[i]. If only
                        // PetrolMoneyStatistics has entries, one block labelled 汽油账户 is added and
                        // recordIndex ends at 1.
                        string[] accountNames = { "余额账户", "汽油账户", "柴油账户", "天然气账户", "汇总数据" };
                        List<ConsumeTypeDetailDto>[] accounts = { topUp.MoneyStatistics, topUp.PetrolMoneyStatistics, topUp.DieselOilMoneyStatistics, topUp.NaturalGasMoneyStatistics, topUp.TopUpStatistics };
                        for (int i = 0; i < accounts.Length; i++)
                        {
                            if (accounts[i] != null && accounts[i].Any())
                            {
                                recordIndex++;
                                Columns(accountNames[i], null, null, accountNames[i]);
                                Details("支付方式", "笔数", accounts[i]);
                                // 每块后空一行
                                AddRow(Height(accountNames[i]));
                            }
                        }
                    }
                    // recordIndex stays 0 both when MemberTopUpAccountStatistics is null and when
                    // all five lists are empty, and either case adds a single zero row.
                    if (recordIndex == 0)
                    {
                        Details("支付方式", "笔数", null);
                    }
                    Line();
                }

                // Each of these three blocks depends only on its own flag.
                if (model.SysShiftTurnOverParam.IsShiftTurnOverRechargeCountData == 1)
                {
                    Statistics("- 充次统计 -", "支付方式", "笔数", model.MemberRechargeCountStatistics);
                }
                if (model.SysShiftTurnOverParam.IsShiftTurnOverOilData == 1)
                {
                    Statistics("- 油品统计 -", "油品", "笔数", model.OilStatistics);
                }
                if (model.SysShiftTurnOverParam.IsShiftTurnOverOilGunData == 1)
                {
                    Statistics("- 油枪统计 -", "油枪", "升数", model.OilGunStatistics);
                }

                // 非油统计，有数据时再加商品消费、快速消费统计
                if (model.SysShiftTurnOverParam.IsShiftNoOilConsumeData == 1)
                {
                    Title("- 非油统计 -");
                    Columns("项目", "笔数", "金额", "金额");
                    if (model.NoOilSellStatistics != null && model.NoOilSellStatistics.Any())
                    {
                        foreach (NoOilSellStatisticsDto item in model.NoOilSellStatistics)
                        {
                            Columns(item.Name, item.Num.ToString(), "￥" + item.Amount.RemoveZero(), "金额");
                        }
                    }
                    else
                    {
                        Columns("合计", "0", "￥0.00", "金额");
                    }
                    Line();
                    // These sub-blocks are added only when their lists have entries, and no zero
                    // rows stand in for them.
                    if (model.ShiftNoOilGoodsList != null && model.ShiftNoOilGoodsList.Any())
                    {
                        Statistics("- 商品消费统计 -", "支付方式", "笔数", model.ShiftNoOilGoodsList);
                    }
                    if (model.ShiftNoOilQuickList != null && model.ShiftNoOilQuickList.Any())
                    {
                        Statistics("- 快速消费统计 -", "支付方式", "笔数", model.ShiftNoOilQuickList);
                    }
                }

                // 员工统计（门店统一交班时）：员工名一行，笔数、金额、优惠金额在下一行
                if (model.ShiftTurnOverType == 1)
                {
                    Title("- 员工统计 -");
                    Columns("员工/笔数", "金额", "优惠金额", "优惠金额");
                    if (model.OperatorStatistics != null && model.OperatorStatistics.Any())
                    {
                        foreach (ConsumeTypeDetailDto item in model.OperatorStatistics)
                        {
                            // A blank name skips the name line, but the count row is still added.
                            if (!string.IsNullOrWhiteSpace(item.name))
                            {
                                Wrapped(item.name);
                            }
                            Columns(item.number.ToString(), "￥" + item.amount.RemoveZero(), "￥" + item.discountamount.RemoveZero(), "优惠金额");
                        }
                    }
                    else
                    {
                        // With no operators, the block shows a 合计 row followed by a row of zeros.
                        Columns("合计", null, null, "合计");
                        Columns("0", "￥0.00", "￥0.00", "优惠金额");
                    }
                    Line();
                }

                Statistics("- 汇总收入 -", "支付方式", "笔数", model.SummaryStatistics);

                // 兑换统计：名称×数量一行，实付（金额+积分）在下一行
                Title("- 兑换统计 -");
                Columns("名称（数量）", " ", "实付", "实付");
                if (model.ShiftClassExchangList != null && model.ShiftClassExchangList.Any())
                {
                    foreach (ShiftClassExchangDto item in model.ShiftClassExchangList)
                    {
                        Wrapped(item.GoodsName == "合计" ? item.GoodsName + " : " + item.TotalNum : item.GoodsName + "  ×  " + item.TotalNum);
                        // Example: money 10 with points 50 gives "￥10+50积分". Money only gives
                        // "￥10", points only give "50积分", and neither gives "0积分". The money here
                        // is not passed through RemoveZero.
                        string moneyAndPoint = "0积分";
                        if (item.TotalMoney > 0 && item.TotalPoint > 0)
                        {
                            moneyAndPoint = "￥" + item.TotalMoney + "+" + item.TotalPoint + "积分";
                        }
                        else
                        {
                            if (item.TotalMoney > 0)
                            {
                                moneyAndPoint = "￥" + item.TotalMoney;
                            }
                            if (item.TotalPoint > 0)
                            {
                                moneyAndPoint = item.TotalPoint + "积分";
                            }
                        }
                        Columns(null, " ", moneyAndPoint, "实付");
                    }
                }
                else
                {
                    // An empty or null exchange list prints 合计 with blank columns.
                    Columns("合计", " ", " ", "实付");
                }
                Line();

                // The shared heading appears when either the member money flag or the member point
                // flag is set.
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberMoneyData == 1 || model.SysShiftTurnOverParam.IsShiftTurnOverMemberPointData == 1)
                {
                    Title("- 其它统计 -");
                }
                // 会员余额：只打印总金额
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberMoneyData == 1)
                {
                    Title("会员余额");
                    // Both rows take their height from "赠送", and a null MemberMoneyStatistics
                    // prints ￥0.00.
                    Columns("总金额", null, null, "赠送");
                    Columns(model.MemberMoneyStatistics != null ? "￥" + model.MemberMoneyStatistics.TotalMoney.RemoveZero() : "￥0.00", null, null, "赠送");
                    Line();
                }
                // 积分详情：总剩余、新增、核销
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberPointData == 1)
                {
                    Title("积分详情");
                    Columns("总剩余", "新增", "核销", "核销");
                    if (model.MemberPointStatistics != null)
                    {
                        // Prints the remaining, added and used point totals, or zeros when the
                        // statistics are null.
                        Columns(model.MemberPointStatistics.TotalPoint.RemoveZero(), model.MemberPointStatistics.AddPoint.RemoveZero(), model.MemberPointStatistics.UsePoint.RemoveZero(), "本金");
                    }
                    else
                    {
                        Columns("0", "0", "0", "本金");
                    }
                    Line();
                }
                // Adds the count row, then the card-sale and extension statistics, each with its
                // own title and separator.
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberData == 1)
                {
                    Title("新增会员");
                    Columns("新增会员数", null, model.OpenCardNum.ToString(), "新增会员数");
                    Line();
                    Statistics("售卡总额", "支付方式", "笔数", model.SaleCardStatistics);
                    Statistics("延期总额", "支付方式", "笔数", model.MemberDelayStatistics);
                }

                // 优惠券核销统计：每张券一行，后面空一行
                Title("优惠券核销统计");
                Columns("优惠券(核销数量)", null, null, "优惠券(核销数量)");
                // A null list prints a row of zeros. An empty list that is not null prints nothing
                // under the header.
                if (model.ShiftClassConponList != null)
                {
                    foreach (ShiftClassConponDto item in model.ShiftClassConponList)
                    {
                        Wrapped(item.Title == "合计" ? item.Title + " : " + item.TotalNum : item.Title + "  ×  " + item.TotalNum);
                        // After each coupon, an empty spacer row is added with the height of
                        // "核销数量".
                        AddRow(Height("核销数量"));
                    }
                }
                else
                {
                    Columns("0", "0", "0", "本金");
                }
                Line();

                // The remark is added only when non-empty, and it is wrapped to the page width.
                if (!string.IsNullOrEmpty(model.Remark))
                {
                    Wrapped("备注:" + model.Remark);
                }

                // These two assignments run only when the layout finishes. pageStartRow and
                // currentPrintNum are not reset here.
                totalPrintNum = printNum;
                IsShiftInit = false;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the partial rows are returned, with
                // totalPrintNum keeping its earlier value.
                LoggerHelper.Error("门店交班单排版：" + ex.Message, ex);
            }
            return rows;
        }

        #endregion
    }
}
