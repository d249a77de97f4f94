/*
 * Prints the shift turnover ticket on a background thread and sends it to up to two configured
 * ticket printers, or to the till's own printers when neither of those is enabled. A ticket
 * printer takes part only when its function list contains "6". It then prints in one of three
 * ways: a local driver print through a PrintDocument, a cloud print POST that carries TicketJson,
 * or a network print repeated once per copy. For driver printing, the instance field width is set
 * to the target's paper size before Print() is called, and PrintDocument_PrintShiftTurnOverPage is
 * subscribed as the page handler. The static and private helpers below lay out totals and discount
 * lines, draw separators, wrap text into rows and turn millisecond strings into h:m:s.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.IO;

namespace poscashier
{
    /// <summary>
    /// 小票打印类
    /// </summary>
    public partial class TicketPrint
    {
        #region 交接班小票输出

        /// <summary>
        /// Returns at once and does the work on a new thread, so the caller does not wait on slow
        /// printers or the cloud request. Because the thread is a background thread, it is ended if
        /// the process exits before printing finishes.
        /// </summary>
        public void PrintShiftTurnOver()
        {
            //异步线程 
            Thread thr = new Thread(new ThreadStart(PrintShiftTurnOverTicket));
            thr.IsBackground = true;
            thr.Start();
        }

        private void PrintShiftTurnOverTicket()
        {
            Thread.Sleep(100);
            // Stays true only when neither ticket printer 1 nor 2 is enabled. Enabling a printer
            // switches off the till path even when that printer's function list lacks "6", and in
            // that case nothing prints at all.
            bool useTillPrinters = true;
            #region 小票机1
            if (Setting.IsOpenOnePrint == 1)
            {
                useTillPrinters = false;
                bool isHaveTransferOrder = true;
                // OneFunc is a comma-separated list, and "6" must match one item exactly. For
                // example, "1,6" matches, but "16" and "1, 6" (with a space) do not.
                string[] oneFuncList = Setting.OneFunc.Split(',');
                if (!oneFuncList.Any(x => x == "6"))
                {
                    isHaveTransferOrder = false;
                }
                if (isHaveTransferOrder)
                {
                    // Only the driver, cloud and network types print; any other OneType value
                    // skips printer 1 silently.
                    switch (Setting.OneType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint:
                            // Passing OnePrint makes the driver path use OnePrintName, a paper
                            // width derived from OneSize, OnePrintNum copies and OneInterval
                            // pauses.
                            ShiftTurnOverDrivePrint((int)PrinterOneAndTwoType.OnePrint);
                            break;
                        case (int)PrinterOneAndTwoType.CloudPrint:

                            // Copy count, feed lines and cut are handed to the service as strings
                            // instead of being looped over locally. TicketJson is sent as a plain
                            // string value inside the serialized object.
                            IDictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters.Add("brand", Setting.OneBrandModel);
                            parameters.Add("code", Setting.OnePrintCode);
                            parameters.Add("num", Setting.OnePrintNum.ToString());
                            parameters.Add("linenum", Setting.OneFeed.ToString());
                            parameters.Add("cut", Setting.OneCut.ToString());
                            parameters.Add("type", ((int)(OrderTypeEnum.ShiftTurnOver)).ToString());
                            parameters.Add("ticketMsg", TicketJson);
                            parameters.Add("size", Setting.OneSize.ToString());

                            // The timeout is 600000 ms, which is ten minutes. This background
                            // thread blocks until the service answers. The response body is only
                            // logged and is not checked.
                            // A service that can't be reached or fails is logged, and printer 2 still prints.
                            try
                            {
                                HttpWebResponse myResponse = HttpWebResponseUtility.CreatePostHttpResponseByJson(Configs.AppSettingsValue("CloudPrintUrl") + "/api/GeneralInterface/CloudPrint", JsonConvert.SerializeObject(parameters), 600000, null, Encoding.UTF8);

                                Stream stream = myResponse.GetResponseStream();
                                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                                string data = reader.ReadToEnd();
                                myResponse.Close();
                                LoggerHelper.Info("云打印：" + data);         //记录打印数据到日志        
                            }
                            catch (Exception ex)
                            {
                                LoggerHelper.Error("云打印：" + ex.Message, ex);
                            }
                            break;
                        case (int)PrinterOneAndTwoType.NetWorkPrint:
                            // Counts down from OnePrintNum, so 3 sends three tickets, and 0 or a
                            // negative value sends none. The pause also follows the last copy: 3
                            // copies with OneInterval 2 wait 6 seconds in total before printer 2
                            // starts.
                            for (int i = Setting.OnePrintNum; i > 0; i--)
                            {
                                NetworkPrintShiftTurnOver(Setting.OnePrintIp, Setting.OneSize, Setting.OneCut, Setting.OneFeed);
                                if (Setting.OneInterval > 0)
                                {
                                    Thread.Sleep(Setting.OneInterval * 1000);
                                }
                            }
                            break;
                    }
                }
            }
            #endregion

            #region 小票机2
            // Mirrors printer 1 using the Two* settings. It runs on the same thread after printer
            // 1 has finished, so a slow cloud call or long intervals on printer 1 delay this
            // output.
            if (Setting.IsOpenTwoPrint == 1)
            {
                useTillPrinters = false;
                bool isHaveTransferOrder = true;
                string[] twoFuncList = Setting.TwoFunc.Split(',');
                // The same exact-item rule applies: TwoFunc must contain "6" as a whole
                // comma-separated entry.
                if (!twoFuncList.Any(x => x == "6"))
                {
                    isHaveTransferOrder = false;
                }
                if (isHaveTransferOrder)
                {
                    switch (Setting.TwoType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint:
                            ShiftTurnOverDrivePrint((int)PrinterOneAndTwoType.TwoPrint);
                            break;
                        case (int)PrinterOneAndTwoType.CloudPrint:
                            IDictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters.Add("brand", Setting.TwoBrandModel);
                            parameters.Add("code", Setting.TwoPrintCode);
                            parameters.Add("num", Setting.TwoPrintNum.ToString());
                            parameters.Add("linenum", Setting.TwoFeed.ToString());
                            parameters.Add("cut", Setting.TwoCut.ToString());
                            parameters.Add("type", ((int)(OrderTypeEnum.ShiftTurnOver)).ToString());
                            parameters.Add("ticketMsg", TicketJson);
                            parameters.Add("size", Setting.TwoSize.ToString());

                            // A service that can't be reached or fails is logged.
                            try
                            {
                                HttpWebResponse myResponse = HttpWebResponseUtility.CreatePostHttpResponseByJson(Configs.AppSettingsValue("CloudPrintUrl") + "/api/GeneralInterface/CloudPrint", JsonConvert.SerializeObject(parameters), 600000, null, Encoding.UTF8);

                                Stream stream = myResponse.GetResponseStream();
                                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                                string data = reader.ReadToEnd();
                                myResponse.Close();
                                LoggerHelper.Info("云打印：" + data);         //记录打印数据到日志 
                            }
                            catch (Exception ex)
                            {
                                LoggerHelper.Error("云打印：" + ex.Message, ex);
                            }
                            break;
                        case (int)PrinterOneAndTwoType.NetWorkPrint:
                            // Same countdown as printer 1: TwoPrintNum sends, each followed by a
                            // TwoInterval-second pause when the interval is positive.
                            for (int i = Setting.TwoPrintNum; i > 0; i--)
                            {
                                NetworkPrintShiftTurnOver(Setting.TwoPrintIp, Setting.TwoSize, Setting.TwoCut, Setting.TwoFeed);
                                if (Setting.TwoInterval > 0)
                                {
                                    Thread.Sleep(Setting.TwoInterval * 1000);
                                }
                            }
                            break;
                    }
                }
            }
            #endregion

            #region 收银机的打印机
            // Reached only when neither ticket printer is enabled. The three checks run in order,
            // and the first one that fails logs its message and ends the thread without printing.
            if (useTillPrinters)
            {  //请先设置默认打印机
                if (string.IsNullOrEmpty(Setting.PrintName))
                {
                    LoggerHelper.Info("请先设置默认打印机！");
                    return;
                }
                //未开启自动打印
                if (Setting.IsPrint == (int)IsAutoPrintType.IsNotAutoPrint)
                {
                    LoggerHelper.Info("未开启自动打印！");
                    return;
                }
                // The empty-data check exists only on this path. Printers 1 and 2 above print or
                // send TicketJson without checking it.
                if (string.IsNullOrEmpty(TicketJson))
                {
                    LoggerHelper.Info("小票打印数据为空！");
                    return;
                }
                // The main till printer always prints first. The second named printer prints only
                // when OtherPrintName is set, and both use PrintSize and TicketCount.
                ShiftTurnOverDrivePrint((int)PrinterOneAndTwoType.DrivePrint);
                if (!string.IsNullOrEmpty(Setting.OtherPrintName))
                {
                    ShiftTurnOverDrivePrint((int)PrinterOneAndTwoType.OtherPrint);
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds a new PrintDocument on every call. The type argument picks the printer name, the
        /// paper width and how many copies to print. Copies is kept at 1, and repeated copies come
        /// from calling Print() in a loop. Any exception is swallowed, so a failing Print()
        /// silently stops the remaining copies for that printer only.
        /// </summary>
        private void ShiftTurnOverDrivePrint(int type)
        {
            PrintDocument document = new PrintDocument();
            document.PrinterSettings.Copies = 1;//设置打印份数
            document.PrintPage += PrintDocument_PrintShiftTurnOverPage;
            switch (type)
            {
                case (int)PrinterOneAndTwoType.DrivePrint:
                    document.PrinterSettings.PrinterName = Setting.PrintName;//设置打印机名称
                    // width is an instance field, not a local one. It has to be assigned before
                    // Print() so that code running during the print, such as GetPageWidth, sees
                    // this printer's paper width.
                    width = Setting.PrintSize;//设置打印机纸张宽度
                    try
                    {
                        // TicketCount copies are printed; a value of 0 or less prints nothing.
                        for (int i = 0; i < Setting.TicketCount; i++)
                        {
                            document.Print();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
                case (int)PrinterOneAndTwoType.OtherPrint:
                    document.PrinterSettings.PrinterName = Setting.OtherPrintName;//设置打印机名称
                    width = Setting.PrintSize;//设置打印机纸张宽度
                    try
                    {
                        for (int i = 0; i < Setting.TicketCount; i++)
                        {
                            document.Print();
                        }

                    }
                    catch (Exception)
                    {
                    }
                    break;
                case (int)PrinterOneAndTwoType.OnePrint:
                    document.PrinterSettings.PrinterName = Setting.OnePrintName;//设置打印机名称
                    // OneSize 46 maps to 80 mm paper and every other value maps to 58 mm. For
                    // example, 32 gives 58.
                    width = Setting.OneSize == 46 ? 80 : 58;//设置打印机纸张宽度

                    try
                    {
                        for (int i = 0; i < Setting.OnePrintNum; i++)
                        {
                            document.Print();
                            // The pause sits inside the try block, so it also follows the final
                            // copy, just as in the network loop.
                            if (Setting.OneInterval > 0)
                            {
                                Thread.Sleep(Setting.OneInterval * 1000);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
                case (int)PrinterOneAndTwoType.TwoPrint:
                    document.PrinterSettings.PrinterName = Setting.TwoPrintName;//设置打印机名称
                    // The same rule as printer 1: TwoSize 46 gives 80 mm paper, and anything else
                    // gives 58 mm.
                    width = Setting.TwoSize == 46 ? 80 : 58;//设置打印机纸张宽度

                    try
                    {
                        for (int i = 0; i < Setting.TwoPrintNum; i++)
                        {
                            document.Print();
                            if (Setting.TwoInterval > 0)
                            {
                                Thread.Sleep(Setting.TwoInterval * 1000);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// 根据消费额度绘出图形
        /// </summary>
        private static int GetConsumeDrawInfo(PrintPageEventArgs e, TicketMsg ticketMsg, int left, int height, int width, StringFormat sf, Font font, out RectangleF drawRect)
        {
            // The font argument is replaced here, so the caller's font is never used and every
            // line is drawn in FontName at 11 points. Each line measures its text, draws it into a
            // rectangle width-10 wide and moves height down by the measured height plus 1. The
            // returned value is the next free y position.
            font = new Font(FontName, 11); //黑体

            drawRect = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "订单总额", ticketMsg.order.TotalMoney), font).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "订单总额", ticketMsg.order.TotalMoney.RemoveZero()), font, Brushes.Black, drawRect, sf);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "订单总额", ticketMsg.order.TotalMoney), font).Height + 1;

            // The amount knocked off the list price. For example, TotalMoney 100 with
            // DiscountMoney 90 prints a discount line of 10. This line and each of the following
            // optional lines appear only when their amount is greater than zero.
            decimal discount = ticketMsg.order.TotalMoney - ticketMsg.order.DiscountMoney;
            //计算优惠
            if (discount > 0)
            {
                drawRect = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折扣优惠", discount.ToString("f2")), font).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "折扣优惠", discount.RemoveZero()), font, Brushes.Black, drawRect, sf);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折扣优惠", discount), font).Height + 1;
            }
            if (ticketMsg.order.SingleAmount > 0)
            {
                drawRect = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "整单优惠", ticketMsg.order.SingleAmount.ToString("f2")), font).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "整单优惠", ticketMsg.order.SingleAmount.RemoveZero()), font, Brushes.Black, drawRect, sf);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "整单优惠", ticketMsg.order.SingleAmount), font).Height + 1;
            }
            if (ticketMsg.order.ZeroAmount > 0)
            {
                drawRect = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "抹零优惠", ticketMsg.order.ZeroAmount.ToString("f2")), font).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "抹零优惠", ticketMsg.order.ZeroAmount.RemoveZero()), font, Brushes.Black, drawRect, sf);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "抹零优惠", ticketMsg.order.ZeroAmount.ToString("f2")), font).Height + 1;
            }
            if (ticketMsg.order.ActivityAmount > 0)
            {
                drawRect = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "活动优惠", ticketMsg.order.ActivityAmount.ToString("f2")), font).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "活动优惠", ticketMsg.order.ActivityAmount.RemoveZero()), font, Brushes.Black, drawRect, sf);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "活动优惠", ticketMsg.order.ActivityAmount.ToString("f2")), font).Height + 1;
            }
            if (ticketMsg.order.CouponAmount > 0)
            {
                drawRect = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠券优惠", ticketMsg.order.CouponAmount.ToString("f2")), font).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "优惠券优惠", ticketMsg.order.CouponAmount.RemoveZero()), font, Brushes.Black, drawRect, sf);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠券优惠", ticketMsg.order.CouponAmount.ToString("f2")), font).Height + 1;
            }
            // The paid amount starts from DiscountMoney and subtracts the other reductions. For
            // example, 90 - 5 activity - 3 coupon - 2 whole-order - 0.5 rounding = 79.5. This line
            // is always drawn, even when the result is zero or negative.
            var truePay = ticketMsg.order.DiscountMoney - ticketMsg.order.ActivityAmount - ticketMsg.order.CouponAmount - ticketMsg.order.SingleAmount - ticketMsg.order.ZeroAmount;

            drawRect = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "实付金额", truePay.ToString("f2")), font).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "实付金额", truePay.RemoveZero()), font, Brushes.Black, drawRect, sf);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "实付金额", truePay.ToString("f2")), font).Height + 1;
            return height;
        }

        /// <summary>
        /// 绘制间隔线
        /// </summary>
        private static int DrawSplitLine(PrintPageEventArgs e, int left, int height, int width, Pen splitPen)
        {
            // The line runs from left to the absolute x position width-10, not to left+width-10.
            // The returned y is 2 units lower, to leave room below the rule.
            e.Graphics.DrawLine(splitPen, new Point(left, height), new Point(width - 10, height));
            height += 2;
            return height;
        }

        /// <summary>
        /// 绘制间隔目标线
        /// </summary>
        private static int DrawSplitGoalLine(PrintPageEventArgs e, int left, int height, int width)
        {
            // Creates a 1-unit dotted pen on every call and draws it across the same span as
            // DrawSplitLine, then advances y by 2.
            Pen pen = new Pen(Color.Black, 1);
            pen.DashStyle = DashStyle.Dot;  //设置虚线
            e.Graphics.DrawLine(pen, left, height, width - 10, height);
            height += 2;
            return height;
        }

        private int ConvertMMToPX(double mm)
        {
            // The int cast applies to mm/25.4 before the multiplication, so the result is whole
            // inches times 100. For example, 80 mm gives 3.149, cut to 3, which gives 300; 58 mm
            // gives 2.28, cut to 2, which gives 200.
            return (int)(mm / 25.4) * 100;
        }

        /// <summary>
        /// 获取打印页面宽度
        /// </summary>
        private int GetPageWidth()
        {
            // Converts the width field, which holds 80 or 58 on ticket-printer paths, so the
            // result is 300 or 200.
            return ConvertMMToPX(width);
        }

        private int GetNewPageWidth()
        {
            // Uses the same whole-inch formula as ConvertMMToPX, but applied to drivePrintWidth
            // instead of width.
            return (int)(drivePrintWidth / 25.4) * 100;
        }

        /// <summary>
        /// 获取画图字符串
        /// 判断添加了空格后是否满足单行字数
        /// 如果大于了最大字数则添加换行标记，重新截取字符串
        /// </summary>
        private List<string> GetStringRows(Graphics graphic, Font font, string text, int width)
        {
            // cut marks where the current row starts. A row ends at a "\r\n" marker, or just
            // before the first character that pushes the measured width past width-15. For
            // example, with width 200 the limit is 185: if characters 0..4 measure 190, the row is
            // characters 0..3 and cut becomes 4. Empty text returns an empty list.
            int cut = 0;  //截取的起始位置
            int position = 0;  //截取长度
            const string LINE_BREAK = "\r\n";
            int length = text.Length;
            List<string> rows = new List<string>();
            for (int i = 0; i < length; i++)
            {
                position = i;
                // The last character flushes whatever remains from cut as the final row. When the
                // text ends in "\r\n", the skip below jumps past this index, so no empty trailing
                // row is added.
                if (i == length - 1)
                {
                    rows.Add(text.Substring(cut));
                }
                else
                {
                    if (position + 1 < text.Length && text.Substring(position, 2) == LINE_BREAK)  //换行情况
                    {
                        rows.Add(text.Substring(cut, position - cut));
                        // Skips past the marker so it is not printed: the loop's own i++ then
                        // moves to the character after it, where the next row starts.
                        i = position = i + 1;
                        cut = position + 1;
                    }
                    else if (graphic.MeasureString(text.Substring(cut, position - cut + 1), font).Width > width - 15)   //不足一行情况
                    {
                        // The character at position is not included in this row; it becomes the
                        // first character of the next row.
                        rows.Add(text.Substring(cut, position - cut));
                        cut = position;
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// 消息文字在水平和垂直方向均居中
        /// </summary>
        private RectangleF MsgCenter(PrintPageEventArgs e, int left, int height, int width, Font font, string msg)
        {
            // Only builds a rectangle that is width-10 wide and one measured line tall. Any
            // centering comes from the StringFormat the caller draws with.
            return new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(msg, font).Height + 1);
        }

        /// <summary>
        /// Reads value as milliseconds and formats it without zero padding. For example, "3725000"
        /// gives hour 1, minute 125000/60000 = 2 and second 5000/1000 = 5, so the result is
        /// "1:2:5". A value of zero or below returns "0", and text that does not parse returns "".
        /// </summary>
        private string ToHmsDateString(string value)
        {
            decimal result;
            if (decimal.TryParse(value, out result))
            {
                if (result > 0)
                {
                    // Each int cast truncates, so leftover milliseconds under a full second are
                    // dropped.
                    int hour = (int)(result / 3600000);
                    int minute = (int)((result - hour * 3600000) / 60000);
                    int second = (int)((result - hour * 3600000 - minute * 60000) / 1000);
                    string time = $"{hour}:{minute}:{second}";
                    return time;
                }
                else
                {
                    return "0";
                }
            }
            return "";
        }
    }
}
