/*
 * Prints receipts by parsing a JSON payload and drawing it with GDI+ inside PrintDocument page
 * events. A caller builds an instance with the JSON and, for order receipts, a ticket type, then
 * calls Print for order receipts or PrintShiftTurnOver for the shift handover summary. Each call
 * starts a background thread that checks Setting, then sends Setting.TicketCount jobs to the main
 * printer and, when a second printer name is set, the same number to that printer. Each job raises
 * one page event, which parses TicketJson again and draws from the top down, carrying a running
 * vertical offset through DrawSplitLine, GetStringRows and MsgCenter. The page width comes from
 * Setting.PrintSize through GetPageWidth.
 */
using log4net;
using log4net.Config;
using Newtonsoft.Json;
using PosCashier.DTO;
using PosCashier.DTO.Request;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PosCashier
{
    /// <summary>
    /// Holds one payload and its ticket type per instance. All drawing state (offset, font,
    /// alignment, column position) is local to each page event, so every copy printed from the same
    /// instance is drawn again from scratch rather than reused.
    /// </summary>
    public class TicketPrint
    {
        /// <summary>
        /// Raw JSON that each page event deserializes. It is written by a constructor on the
        /// calling thread and then only read on the print thread. PrintOrder and
        /// PrintShiftTurnOverTicket log and stop when it is null or empty.
        /// </summary>
        private String TicketJson;
        /// <summary>
        /// Selects which validation rules and which body layout PrintDocument_PrintPage applies.
        /// The one-argument constructor never assigns it, so it then keeps the enum's default
        /// value.
        /// </summary>
        private TicketTypeEnum TicketType;
        /// <summary>
        /// 小票
        /// </summary>
        /// <param name="order"></param>
        /// <param name="ticketType"></param>
        public TicketPrint(String order,TicketTypeEnum ticketType)
        {
            this.TicketJson = order;
            this.TicketType = ticketType;
        }
        /// <summary>
        /// Sets only the payload. PrintDocument_PrintShiftTurnOverPage never reads TicketType, so
        /// this constructor is enough for PrintShiftTurnOver. Used with Print, the body falls to
        /// whatever case the enum's default value selects.
        /// </summary>
        public TicketPrint(String order)
        {
            this.TicketJson = order;
        }
        /// <summary>
        /// Returns at once. Printing runs on a new thread so the calling thread is not blocked
        /// while the spooler works, and no result or error is ever reported back to the caller.
        /// </summary>
        public void Print()
        {
            var thread = new Thread(PrintOrder);
            // A background thread does not keep the process alive, so a job that is still being
            // drawn when the application exits is cut off.
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// Runs on the print thread. The checks run in order (printer name, the IsPrint switch,
        /// then the payload), and the first that fails only logs an info message. No exception or
        /// status reaches whoever called Print.
        /// </summary>
        private void PrintOrder()
        {
            // Waits 100 ms on the print thread before any setting is read or any job is sent.
            Thread.Sleep(100);
            // An empty main printer name stops all output, including the second printer, because
            // the second-printer branch sits inside the final else below.
            if (string.IsNullOrEmpty(Setting.PrintName))
            {
                LoggerHelper.Info("请先设置默认打印机！");
            }
            else if (Setting.IsPrint == 0)
            {
                // Reached only when IsPrint is exactly 0. Any other value, negative numbers
                // included, lets printing go ahead.
                LoggerHelper.Info("未开启自动打印！"); 
            }
            else if (String.IsNullOrEmpty(TicketJson))
            {
                // Also reached for a payload that is only an empty string. Whitespace-only text
                // passes this check and fails later in deserialization, where the page handler's
                // catch logs it.
                LoggerHelper.Info("小票打印数据为空！");
            }
            else
            {
                // Uses a fresh PrintDocument for each printer. Its PrintPage handler is an
                // instance method, so every page event reads this object's TicketJson and
                // TicketType.
                PrintDocument pd = new PrintDocument();
                //设置打印机
                pd.PrinterSettings.PrinterName = Setting.PrintName;
                //设置打印份数
                pd.PrinterSettings.Copies = 1;
                //注册PrintPage事件，打印每一页时触发该事件
                pd.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
                // Copies stays 1, and the loop issues TicketCount separate jobs instead. A
                // TicketCount of 0 or less prints nothing. Any exception, such as an invalid
                // printer name, is swallowed here and ends the remaining copies for this printer
                // only.
                try
                {
                    // Each Print call raises PrintDocument_PrintPage once, because the handler
                    // never sets HasMorePages. Each copy is therefore a single page, however far
                    // down the drawing reached.
                    for (int i = 0; i < Setting.TicketCount; i++)
                    {
                        pd.Print();
                    }
                }
                catch
                {

                }
                //打印其他
                if (!string.IsNullOrEmpty(Setting.OtherPrintName))
                {
                    // The second printer runs after all main-printer copies have finished, even
                    // when they failed, because the catch above lets control continue. It receives
                    // the same TicketCount copies from the same page handler.
                    pd = new PrintDocument();
                    //设置打印机
                    pd.PrinterSettings.PrinterName = Setting.OtherPrintName;
                    //设置打印份数
                    pd.PrinterSettings.Copies = 1;
                    //注册PrintPage事件，打印每一页时触发该事件
                    pd.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
                    // Failures on the second printer are swallowed the same way and cannot affect
                    // jobs already sent to the main printer.
                    try
                    {
                        for (int i = 0; i < Setting.TicketCount; i++)
                        {
                            pd.Print();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The whole handler sits under one catch. Any exception, from bad JSON to a null field
            // or a bad image, is logged, and the page ends with whatever was drawn up to that
            // point.
            try
            {
                // The JSON is parsed on every page event, so TicketCount copies parse it
                // TicketCount times. A payload of the JSON literal null yields null, and the next
                // check returns with nothing drawn.
                var ticketMsg = JsonConvert.DeserializeObject<TicketMsg>(TicketJson);
                // Captured once per page and passed to the StringExtension date conversions in the
                // venue section. The member-delay section overwrites it with a fresh reading.
                var now = DateTime.Now;
                if (ticketMsg == null) return;
                // Without a template there is nothing to lay out. Returning from the handler still
                // ends the page normally, so an empty page is produced rather than an error.
                if (ticketMsg.template == null) return;
                // Validation only. The first group of types needs order, and the second group
                // needs both order and details. Any other type value passes without a check, and
                // no drawing happens in this switch.
                switch (TicketType)
                {
                    case TicketTypeEnum.QuickConsume://快速消费
                    case TicketTypeEnum.TopUp://快速充值
                    case TicketTypeEnum.PointAdjust://积分调整
                    case TicketTypeEnum.MemberDelay://会员延期
                    case TicketTypeEnum.MemberMoneyWithdrawal://会员提现
                    case TicketTypeEnum.MoneyTransfer://会员转账
                        // Returning here still completes the page with nothing drawn, because the
                        // print job is already under way when this handler runs.
                        if (ticketMsg.order == null) return;
                        break;
                    case TicketTypeEnum.GoodsConsume://商品消费
                    case TicketTypeEnum.ReturnGoods://退货
                    case TicketTypeEnum.RedeemGift://兑换礼品
                    case TicketTypeEnum.VenueConsume://场地消费
                    case TicketTypeEnum.OilsConsume://油品消费
                    case TicketTypeEnum.RechargeCount://充次
                    case TicketTypeEnum.ConsumeResting://消费挂帐
                        // The details list may still be empty after this check. The body sections
                        // below test Any() before drawing their tables and fall through to the
                        // totals.
                        if (ticketMsg.order == null || ticketMsg.details == null) return;
                        break;
                }
                // Page layout state. left is the fixed x margin, height is the running y offset
                // that every drawn line advances, and width is the printable width from
                // Setting.PrintSize. Text boxes span left to width - 10.
                var left = 5;
                var height = 10;
                // GetPageWidth truncates to whole inches before scaling. For example, 58 mm gives
                // 200 and 80 mm gives 300, so both column fractions and image sizes change in
                // steps of 100.
                var width = GetPageWidth();
                // This StringFormat is shared by the header and top sections and by the later
                // totals. An alignment set on it stays in force until another section changes it.
                var stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                // The font variable is reassigned section by section. Sections that do not set
                // their own, such as the table titles and the footer, draw with whichever size was
                // set last.
                System.Drawing.Font font = new System.Drawing.Font(new FontFamily("宋体"), 11);
                // The logo arrives as base64 image data. Malformed text makes FromBase64String
                // throw, and unreadable image bytes make FromStream throw. Either way the catch
                // below ends the page before the header.
                if (ticketMsg.template.logo != null && !string.IsNullOrEmpty(ticketMsg.template.logo.value))
                {
                    byte[] imageBytes = Convert.FromBase64String(ticketMsg.template.logo.value);
                    Image img = Image.FromStream(new MemoryStream(imageBytes));
                    // Scales the logo to the full width while keeping its aspect ratio. For width
                    // 200 and a 400 by 100 image, 200 / 400 * 100 gives 50.
                    int imageHeight = (int)((float)width / (float)img.Width * img.Height);
                    // The drawn box is one unit taller than the computed height. The offset
                    // advances by that same amount (51 in the example) so the first header line
                    // starts just below the image.
                    e.Graphics.DrawImage(img, new Rectangle(left, height, width, imageHeight + 1));
                    height += imageHeight + 1;
                }
                if (ticketMsg.template.header != null)
                {
                    // Header fields print centered, one per line, in template order. Entries with
                    // an empty value are skipped without leaving a gap.
                    foreach (var field in ticketMsg.template.header)
                    {
                        if (string.IsNullOrEmpty(field.value)) continue;
                        // Only the key ShopName gets the 11-point font. Every other header key
                        // uses 8 points, and the loop leaves font at the size of the last field
                        // printed.
                        if (field.key == "ShopName")
                        {
                            font = new System.Drawing.Font(new FontFamily("宋体"), 11);
                        }
                        else
                        {
                            font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        }
                        // Each line's box height is the measured text height plus 1, and the
                        // offset then grows by that same amount. This measure, draw and advance
                        // pattern repeats for almost every line on the ticket.
                        RectangleF rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.value}", font).Height + 1);
                        e.Graphics.DrawString($"{field.value}", font, Brushes.Black, rectangle, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{field.value}", font).Height + 1;
                    }
                }
                if (ticketMsg.template.top != null)
                {
                    // Top fields print left-aligned as name:value at 8 points. The Near alignment
                    // set here stays on the shared format, so later sections drawn through it are
                    // left-aligned too.
                    foreach (var field in ticketMsg.template.top)
                    {
                        if (string.IsNullOrEmpty(field.value)) continue;
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        RectangleF rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.name}:{field.value}", font).Height + 1);
                        e.Graphics.DrawString($"{field.name}:{field.value}", font, Brushes.Black, rectangle, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{field.name}:{field.value}", font).Height + 1;
                    }
                }
                //消费挂账显示手牌号
                if (TicketType == TicketTypeEnum.ConsumeResting)
                {
                    // Only the consume-on-account type prints the hand tag line, and only when
                    // HandCode is non-empty. The label and value are joined with a colon, in the
                    // same style as the top fields.
                    if (!string.IsNullOrEmpty(ticketMsg.order.HandCode))
                    {
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        RectangleF rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"手牌号"}:{ticketMsg.order.HandCode}", font).Height + 1);
                        e.Graphics.DrawString($"{"手牌号"}:{ticketMsg.order.HandCode}", font, Brushes.Black, rectangle, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"手牌号"}:{ticketMsg.order.HandCode}", font).Height + 1;
                    }
                }
                // This rectangle is only a starting value for rectangleLine. Every later section
                // assigns a new rectangle to it before drawing with it.
                RectangleF rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"手牌号"}:{ticketMsg.order.HandCode}", font).Height + 1);
                // One solid black pen serves every separator on this page. DrawSplitLine returns
                // the new offset, and assigning that result back to height is what keeps later
                // content below each line.
                Pen splitPen = new Pen(Brushes.Black);
                //分割线
                height = DrawSplitLine(e, left, height, width, splitPen);
                // num is the x position of the current column. Each table row resets it to left
                // and then adds fractions of width for the following columns.
                var num = left;
                //表体和小票表尾
                decimal discountMoney = 0;
                // Both totals start at 0 and are computed inside each money section. A section
                // that never assigns discountMoney uses 0 when it derives the payable amount.
                decimal preferentialDiscountMoney = 0;
                // Draws the body and totals for each ticket type. Each case draws its own
                // separators, and type values that match no case, as well as oil consumption, add
                // nothing between the header line and the bottom fields.
                switch (TicketType)
                {
                    case TicketTypeEnum.QuickConsume://快速消费
                    case TicketTypeEnum.GoodsConsume://商品消费
                        // When details are missing or empty, only the totals block below prints
                        // for these two types.
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            // Replaces the shared format with a new left-aligned one. From here
                            // on, the rest of the page draws with this object, including the
                            // bottom fields and footer.
                            stringFormat = new StringFormat();
                            stringFormat.Alignment = StringAlignment.Near;
                            // Column titles appear only when at least one detail has GoodsType 1,
                            // 2 or 5. Type 4 rows get their own titles further down.
                            List<OrderDetailPrintOutputDto> details = ticketMsg.details;
                            //商品类型列表标题：商品名称、折后价、数量、金额
                            if (details.Any(p => p.GoodsType == 1 || p.GoodsType == 2|| p.GoodsType == 5))
                            {
                                // Titles start at left with 0.3 of width between columns. For
                                // width 200 they sit at x 5, 65 and 125, and the goods rows below
                                // reuse exactly these positions.
                                e.Graphics.DrawString($"折后价", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"数量", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"金额", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                            }
                            //商品类型
                            List<OrderDetailPrintOutputDto> listGoodsType = ticketMsg.details.Where(p => p.GoodsType == 1 || p.GoodsType == 5).ToList();
                            // Types 1 and 5 print first, in detail order, followed by all type 2
                            // rows and then the type 4 table.
                            if (listGoodsType != null && listGoodsType.Count > 0)
                            {
                                foreach (var field in listGoodsType)
                                {
                                    // Builds the name as GoodsName(SpecsName). Interpolating a
                                    // null prints an empty part, so a missing spec would show
                                    // empty parentheses.
                                    var name = $"{field.GoodsName}({field.SpecsName})";
                                    try
                                    {
                                        // Calling ToString on a null GoodsName or SpecsName
                                        // throws. The catch then sets the label to (普通), so a
                                        // missing spec prints as 普通 rather than as empty
                                        // parentheses.
                                        name = $"{field.GoodsName.ToString()}({field.SpecsName.ToString()})";
                                    }
                                    catch
                                    {
                                        name = $"{field.GoodsName}({"普通"})";
                                    }
                                    #region 避免商品类型为空，显示问题
                                    // Compares GoodsType as text. In this loop only 5 can match,
                                    // which replaces the spec with 套餐. Type 1 keeps the spec label
                                    // built above.
                                    switch (field.GoodsType.ToString())
                                    {
                                        case "2":
                                            name = $"{field.GoodsName}({"服务"})";
                                            break;
                                        case "4":
                                            name = $"{field.GoodsName}({"计次"})";
                                            break;
                                        case "5":
                                            name = $"{field.GoodsName}({"套餐"})";
                                            break;
                                        default:
                                            break;
                                    }
                                    #endregion

                                    //产品+规格插入换行符，e.Graphics.DrawString(, font, Brushes.Black, rectangle, stringFormat)这句话不能识别，换行是一行模式的换行
                                    var childList = GetStringRows(e.Graphics, font, name, width - 10);
                                    foreach (var ss in childList)
                                    {
                                        e.Graphics.DrawString(ss, font, Brushes.Black, MsgCenter(e, left, height, width, font, ss), stringFormat);
                                        height += (int)e.Graphics.MeasureString(ss, font).Height + 1;
                                    }
                                    // The figures row sits under the name, at the same x positions
                                    // as the column titles. Values use default decimal formatting,
                                    // not f2, so they show whatever scale the stored decimal has.
                                    num = left;
                                    e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    string numCount = $"{field.Number}";
                                    // Appends the unit directly, without a space, so a quantity of
                                    // 2 with unit 件 prints as 2件.
                                    if (field.MeasureUnit!=null)
                                    {
                                        numCount += $"{field.MeasureUnit}";
                                    }
                                    e.Graphics.DrawString($"{numCount}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                    // The row advance uses the price text's height. All three
                                    // columns share one font, so that height also fits the
                                    // quantity and amount drawn on the same line.
                                    height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                }
                            }
                            //商品服务
                            List<OrderDetailPrintOutputDto> listServiceType = ticketMsg.details.Where(p => p.GoodsType == 2).ToList();
                            // Type 2 rows follow after every type 1 and 5 row, under the same
                            // column titles.
                            if (listServiceType != null && listServiceType.Count > 0)
                            {
                                foreach (var field in listServiceType)
                                {
                                    #region 避免商品类型为空，显示计次类型开单显示类型错
                                    // Here the label comes only from GoodsType, never from the
                                    // spec. Because the list holds only type 2, every name ends in
                                    // (服务). A null GoodsName throws at ToString, and the outer
                                    // catch ends the page.
                                    string name = string.Empty;
                                    switch (field.GoodsType.ToString())
                                    {
                                        case "2":
                                            name = $"{field.GoodsName.ToString()}({"服务"})";
                                            break;
                                        case "4":
                                            name = $"{field.GoodsName.ToString()}({"计次"})";
                                            break;
                                        case "5":
                                            name = $"{field.GoodsName.ToString()}({"套餐"})";
                                            break;
                                        default:
                                            name = $"{field.GoodsName.ToString()}({"普通"})";
                                            break;
                                    }
                                    #endregion
                                    var childList = GetStringRows(e.Graphics, font, name, width - 10);
                                    foreach (var ss in childList)
                                    {
                                        e.Graphics.DrawString(ss, font, Brushes.Black, MsgCenter(e, left, height, width, font, ss), stringFormat);
                                        height += (int)e.Graphics.MeasureString(ss, font).Height + 1;
                                    }
                                    // Same figures row as the goods rows above, except that the
                                    // quantity has no unit appended.
                                    num = left;
                                    e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                }
                            }
                            // Closes the items section with a separator only when column titles
                            // were drawn for it, using the same type test.
                            if (ticketMsg.details.Any(p => p.GoodsType == 1 || p.GoodsType == 2 || p.GoodsType == 5))
                            {
                                height = DrawSplitLine(e, left, height, width, splitPen);
                            }
                            //商品次数
                            List<OrderDetailPrintOutputDto> listNumberType = ticketMsg.details.Where(p => p.GoodsType == 4).ToList();
                            // Type 4 rows get their own table of name, times and remaining, which
                            // is skipped entirely when none exist.
                            if (listNumberType != null && listNumberType.Count > 0)
                            {
                                num = left;
                                e.Graphics.DrawString($"商品名称", font, Brushes.Black, num, height);
                                // The count table uses steps of 0.45 and then 0.3 of width. For
                                // width 200 its columns sit at x 5, 95 and 155.
                                num += (int)(width * 0.45);
                                e.Graphics.DrawString($"次数", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"剩余", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                                foreach (var field in listNumberType)
                                {
                                    // Always labelled (计次), since this list holds only type 4. The
                                    // name still wraps through GetStringRows like the other rows.
                                    var name = $"{field.GoodsName.ToString()}({"计次"})";
                                    var childList = GetStringRows(e.Graphics, font, name, width - 10);
                                    foreach (var ss in childList)
                                    {
                                        e.Graphics.DrawString(ss, font, Brushes.Black, MsgCenter(e, left, height, width, font, ss), stringFormat);
                                        height += (int)e.Graphics.MeasureString(ss, font).Height + 1;
                                    }
                                    num = left;
                                    num += (int)(width * 0.45);
                                    // Number and OverCount sit under the 次数 and 剩余 titles, with
                                    // nothing drawn in the first column of the figures row.
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.OverCount}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.Number}", font).Height + 1;
                                }
                                // This separator is drawn only when type 4 rows exist. The
                                // separator above covers the other types.
                                height = DrawSplitLine(e, left, height, width, splitPen);
                            }
                        }
                        // The totals always use 8 points left-aligned, whatever font the tables
                        // above ended with.
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        // Only goods consumption prints the item count. Quick consumption shares
                        // the rest of this totals block.
                        if (TicketType == TicketTypeEnum.GoodsConsume)
                        {
                            // The box is measured on the unformatted value while the drawn text
                            // uses f2. Both are single lines in the same font, so the heights
                            // agree.
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"商品总数"}:{ticketMsg.order.TotalNum}", font).Height + 1);
                            e.Graphics.DrawString($"{"商品总数"}:{ticketMsg.order.TotalNum.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"商品总数"}:{ticketMsg.order.TotalNum}", font).Height + 1;
                        }
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"消费金额"}:{ticketMsg.order.TotalMoney}", font).Height + 1);
                        e.Graphics.DrawString($"{"消费金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"消费金额"}:{ticketMsg.order.TotalMoney}", font).Height + 1;
                        // The discount shown is the sum of the activity, coupon, rounding and
                        // whole-order amounts. For example, 5 + 10 + 0.40 + 0 prints 15.40.
                        discountMoney = ticketMsg.order.ActivityAmount + ticketMsg.order.CouponAmount + ticketMsg.order.ZeroAmount + ticketMsg.order.SingleAmount;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"优惠金额"}:{discountMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"优惠金额"}:{discountMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"优惠金额"}:{discountMoney}", font).Height + 1;
                        // The payable amount is DiscountMoney minus that discount sum. With
                        // DiscountMoney 100.00 and a discount of 15.40 it prints 84.60. A discount
                        // larger than DiscountMoney gives a negative figure.
                        preferentialDiscountMoney = ticketMsg.order.DiscountMoney - discountMoney;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font).Height + 1;
                        // Prints one line per payment, labelled with PaymentName followed by 支付
                        // and the amount to two decimals. A null list skips these lines, and an
                        // empty list prints none.
                        if (ticketMsg.order.Payments != null)
                        {
                            foreach (var field in ticketMsg.order.Payments)
                            {
                                rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font).Height + 1);
                                e.Graphics.DrawString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                                height += (int)e.Graphics.MeasureString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font).Height + 1;
                            }
                        }
                        // The points line appears only when MemID differs from CompID, and it
                        // shows three decimals. When the two IDs are equal, no points are printed.
                        if (ticketMsg.order.MemID != ticketMsg.order.CompID)
                        {
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font).Height + 1);
                            e.Graphics.DrawString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font).Height + 1;
                        }
                        // This separator always closes the totals, whether or not any details were
                        // drawn above.
                        height = DrawSplitLine(e, left, height, width, splitPen);
                        break;
                    case TicketTypeEnum.ReturnGoods://退货
                        // The return layout puts the name on its own line and the figures on the
                        // next, with the titles arranged the same way.
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            List<OrderDetailPrintOutputDto> details = ticketMsg.details;
                            //商品类型列表标题：商品名称、折后价、数量、金额
                            if (details.Any(p => p.GoodsType == 1 || p.GoodsType == 2 || p.GoodsType == 5))
                            {
                                // num still equals left here, so 商品名称 starts at the margin. The
                                // second title row uses steps of 0.1, 0.3 and 0.2 of width, which
                                // gives x 25, 85 and 125 for width 200.
                                e.Graphics.DrawString($"商品名称", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                                num = left;
                                num += (int)(width * 0.1);
                                e.Graphics.DrawString($"折后价", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"数量", font, Brushes.Black, num, height);
                                num += (int)(width * 0.2);
                                e.Graphics.DrawString($"金额", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                            }
                            //商品类型
                            List<OrderDetailPrintOutputDto> listGoodsType = ticketMsg.details.Where(p => p.GoodsType == 1 || p.GoodsType == 5).ToList();
                            if (listGoodsType != null && listGoodsType.Count > 0)
                            {
                                foreach (var field in listGoodsType)
                                {
                                    // Names here are plain GoodsName, drawn at left with no
                                    // wrapping and no type label, unlike the consumption layout.
                                    e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                    height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                    num = left;
                                    num += (int)(width * 0.1);
                                    e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.2);
                                    e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                    // The figures line advances by the price text's height, so the
                                    // next name starts one line lower.
                                    height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                }
                            }
                            //商品服务
                            List<OrderDetailPrintOutputDto> listServiceType = ticketMsg.details.Where(p => p.GoodsType == 2).ToList();
                            if (listServiceType != null && listServiceType.Count > 0)
                            {
                                foreach (var field in listServiceType)
                                {
                                    e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                    height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                    num = left;
                                    num += (int)(width * 0.1);
                                    e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.2);
                                    e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                }
                            }
                            // Closes the item rows with a separator under the same type test as
                            // the titles, before the type 4 table.
                            if (ticketMsg.details.Any(p => p.GoodsType == 1 || p.GoodsType == 2 || p.GoodsType == 5))
                            {
                                height = DrawSplitLine(e, left, height, width, splitPen);
                            }
                            //商品次数
                            List<OrderDetailPrintOutputDto> listNumberType = ticketMsg.details.Where(p => p.GoodsType == 4).ToList();
                            // Type 4 rows use the same 0.45 and 0.3 column steps as in
                            // consumption, but the names are not wrapped or labelled.
                            if (listNumberType != null && listNumberType.Count > 0)
                            {
                                num = left;
                                e.Graphics.DrawString($"商品名称", font, Brushes.Black, num, height);
                                num += (int)(width * 0.45);
                                e.Graphics.DrawString($"次数", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"剩余", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                                foreach (var field in listNumberType)
                                {
                                    e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                    height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                    num = left;
                                    num += (int)(width * 0.45);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.OverCount}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.Number}", font).Height + 1;
                                }
                                height = DrawSplitLine(e, left, height, width, splitPen);
                            }
                        }
                        // The return totals are the item count, the refund amount taken from
                        // DiscountMoney, and one refund line per payment labelled PaymentName plus
                        // 退款.
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"商品数量"}:{ticketMsg.order.TotalNum}", font).Height + 1);
                        e.Graphics.DrawString($"{"商品数量"}:{ticketMsg.order.TotalNum.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"商品数量"}:{ticketMsg.order.TotalNum}", font).Height + 1;
                        // No discount breakdown is printed for returns. DiscountMoney appears
                        // alone as the refunded amount.
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"退款金额"}:{ticketMsg.order.DiscountMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"退款金额"}:{ticketMsg.order.DiscountMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"退款金额"}:{ticketMsg.order.DiscountMoney.ToString("f2")}", font).Height + 1;
                        if (ticketMsg.order.Payments != null)
                        {
                            foreach (var field in ticketMsg.order.Payments)
                            {
                                rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.PaymentName}退款:{field.PayAmount.ToString("f2")}", font).Height + 1);
                                e.Graphics.DrawString($"{field.PaymentName}退款:{field.PayAmount.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                                height += (int)e.Graphics.MeasureString($"{field.PaymentName}退款:{field.PayAmount.ToString("f2")}", font).Height + 1;
                            }
                        }
                        // A single separator closes the return totals whether or not any details
                        // printed.
                        height = DrawSplitLine(e, left, height, width, splitPen);
                        break;
                    case TicketTypeEnum.RedeemGift://兑换礼品
                        // Gift redemption recognises only types 1 and 2. Details of any other type
                        // are neither listed nor counted in the titles test.
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            if (ticketMsg.details.Any(p => p.GoodsType == 1 || p.GoodsType == 2))
                            {
                                // The columns reuse the price, quantity and amount fields under
                                // point labels: DiscountPrice appears as the points needed and
                                // TotalMoney as the total points.
                                e.Graphics.DrawString($"礼品名称", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"礼品名称", font).Height + 1;
                                num = left;
                                num += (int)(width * 0.1);
                                e.Graphics.DrawString($"所需积分", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"数量", font, Brushes.Black, num, height);
                                num += (int)(width * 0.2);
                                e.Graphics.DrawString($"总积分", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"礼品名称", font).Height + 1;
                            }
                            //商品类型
                            List<OrderDetailPrintOutputDto> listGoodsType = ticketMsg.details.Where(p => p.GoodsType == 1).ToList();
                            // Only type 1 here. Type 5 entries, which appear in the consumption
                            // lists, are not printed for gifts.
                            if (listGoodsType != null && listGoodsType.Count > 0)
                            {
                                foreach (var field in listGoodsType)
                                {
                                    e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                    height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                    num = left;
                                    num += (int)(width * 0.1);
                                    e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.2);
                                    e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                }
                            }
                            //商品服务
                            List<OrderDetailPrintOutputDto> listServiceType = ticketMsg.details.Where(p => p.GoodsType == 2).ToList();
                            if (listServiceType != null && listServiceType.Count > 0)
                            {
                                foreach (var field in listServiceType)
                                {
                                    e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                    height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                    num = left;
                                    num += (int)(width * 0.1);
                                    e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.2);
                                    e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                }
                            }
                            // The separator under the gift rows appears under the same types 1 and
                            // 2 test used for the titles.
                            if (ticketMsg.details.Any(p => p.GoodsType == 1 || p.GoodsType == 2))
                            {
                                height = DrawSplitLine(e, left, height, width, splitPen);
                            }
                        }
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        // TotalNum is shown as the number of items redeemed and TotalMoney as the
                        // points deducted, both to two decimals.
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"兑换数量"}:{ticketMsg.order.TotalNum}", font).Height + 1);
                        e.Graphics.DrawString($"{"兑换数量"}:{ticketMsg.order.TotalNum.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"兑换数量"}:{ticketMsg.order.TotalNum}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"扣除积分"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"扣除积分"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"扣除积分"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font).Height + 1;
                        height = DrawSplitLine(e, left, height, width, splitPen);
                        break;
                    case TicketTypeEnum.VenueConsume://场地消费
                        // Each venue detail gets its own title rows, its venue line and then its
                        // nested goods. Two venues therefore print two full blocks, one after the
                        // other.
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            foreach (var fieldConsume in ticketMsg.details)
                            {
                                //表标题：场地名称、折后价、时长、金额
                                num = left;
                                // Titles are 场地名称 on one line, then price, duration and amount at
                                // steps of 0.1, 0.2 and 0.3 of width, that is x 25, 45 and 105 for
                                // width 200.
                                e.Graphics.DrawString($"场地名称", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"场地名称", font).Height + 1;
                                num = left;
                                num += (int)(width * 0.1);
                                e.Graphics.DrawString($"折后价", font, Brushes.Black, num, height);
                                num += (int)(width * 0.2);
                                e.Graphics.DrawString($"时长", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"金额", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                                // A null VenueName throws at ToString here, and the outer catch
                                // ends the page at this venue.
                                e.Graphics.DrawString($"{fieldConsume.VenueName.ToString()}", font, Brushes.Black, left, height);
                                height += (int)e.Graphics.MeasureString($"{fieldConsume.VenueName.ToString()}", font).Height + 1;
                                num = left;
                                num += (int)(width * 0.1);
                                e.Graphics.DrawString($"{fieldConsume.Price}", font, Brushes.Black, num, height);
                                num += (int)(width * 0.2);
                                String durationShow = string.Empty;
                                // StartTime and EndTime arrive as long values and are converted
                                // through the StringExtension helpers, with now passed along. The
                                // duration is end minus start.
                                long startTime = fieldConsume.StartTime;
                                long endTme = fieldConsume.EndTime;
                                DateTime start = StringExtension.ToDateTime(StringExtension.ToDate(startTime.ToString()), now);
                                DateTime end = StringExtension.ToDateTime(StringExtension.ToDate(endTme.ToString()), now);
                                TimeSpan ts2 = end.Subtract(start);
                                // Hours are shown from one full hour on, as whole hours. For 1h40m,
                                // TotalHours is 1.67, which prints as "1时40分"; exactly one hour
                                // prints "1时".
                                if (ts2.TotalHours >= 1)
                                {
                                    durationShow += ((int)ts2.TotalHours).ToString() + "时";
                                }
                                // Minutes is only the minutes component of the span, so 2 h 05 min
                                // prints 2时5分. A span under one minute, or a negative span, leaves
                                // the text empty.
                                if (ts2.Minutes > 0)
                                {
                                    durationShow += ts2.Minutes + "分";
                                }
                                e.Graphics.DrawString($"{durationShow}", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                // The venue amount is formatted to two decimals, unlike the goods
                                // rows in the other sections.
                                e.Graphics.DrawString($"{fieldConsume.TotalMoney.ToString("f2")}", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"{fieldConsume.TotalMoney.ToString("f2")}", font).Height + 1;
                                // Nested goods of this venue. A null Details skips them, and since
                                // only types 1, 5 and 2 are filtered below, type 4 entries are
                                // never printed here.
                                if (fieldConsume.Details != null)
                                {
                                    List<OrderDetailPrintOutputDto> details = fieldConsume.Details;
                                    //商品类型列表标题：商品名称、折后价、数量、金额
                                    if (details.Any(p => p.GoodsType == 1 || p.GoodsType == 2 || p.GoodsType == 5))
                                    {
                                        num = left;
                                        e.Graphics.DrawString($"商品名称", font, Brushes.Black, num, height);
                                        height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                                        num = left;
                                        num += (int)(width * 0.1);
                                        e.Graphics.DrawString($"折后价", font, Brushes.Black, num, height);
                                        num += (int)(width * 0.3);
                                        e.Graphics.DrawString($"数量", font, Brushes.Black, num, height);
                                        num += (int)(width * 0.2);
                                        e.Graphics.DrawString($"金额", font, Brushes.Black, num, height);
                                        height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                                    }
                                    //商品类型
                                    List<OrderDetailPrintOutputDto> listGoodsType = fieldConsume.Details.Where(p => p.GoodsType == 1 || p.GoodsType == 5).ToList();
                                    // Types 1 and 5 come first within each venue, followed by type
                                    // 2, with the return-style column steps.
                                    if (listGoodsType != null && listGoodsType.Count > 0)
                                    {
                                        foreach (var field in listGoodsType)
                                        {
                                            e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                            height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                            num = left;
                                            num += (int)(width * 0.1);
                                            // Prices and amounts in the nested rows are formatted
                                            // with f2, while quantities keep their default format.
                                            e.Graphics.DrawString($"{field.DiscountPrice.ToString("f2")}", font, Brushes.Black, num, height);
                                            num += (int)(width * 0.3);
                                            e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                            num += (int)(width * 0.2);
                                            e.Graphics.DrawString($"{field.TotalMoney.ToString("f2")}", font, Brushes.Black, num, height);
                                            height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                        }
                                    }
                                    //商品服务
                                    List<OrderDetailPrintOutputDto> listServiceType = fieldConsume.Details.Where(p => p.GoodsType == 2).ToList();
                                    if (listServiceType != null && listServiceType.Count > 0)
                                    {
                                        foreach (var field in listServiceType)
                                        {
                                            e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                            height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                            num = left;
                                            num += (int)(width * 0.1);
                                            e.Graphics.DrawString($"{field.DiscountPrice.ToString("f2")}", font, Brushes.Black, num, height);
                                            num += (int)(width * 0.3);
                                            e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                            num += (int)(width * 0.2);
                                            e.Graphics.DrawString($"{field.TotalMoney.ToString("f2")}", font, Brushes.Black, num, height);
                                            height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                        }
                                    }
                                }
                            }
                        }
                        // In the venue totals, each money line prints only when its value is above
                        // zero. A free session therefore shows no amount lines, though any
                        // payments and points still follow.
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        if (ticketMsg.order.TotalMoney > 0)
                        {
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"消费金额"}:{ticketMsg.order.TotalMoney}", font).Height + 1);
                            e.Graphics.DrawString($"{"消费金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"消费金额"}:{ticketMsg.order.TotalMoney}", font).Height + 1;
                        }
                        // The same four-part discount sum as consumption. Here it also decides
                        // whether the discount line appears.
                        discountMoney = ticketMsg.order.ActivityAmount + ticketMsg.order.CouponAmount + ticketMsg.order.ZeroAmount + ticketMsg.order.SingleAmount;
                        if (discountMoney > 0)
                        {
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"优惠金额"}:{discountMoney.ToString("f2")}", font).Height + 1);
                            e.Graphics.DrawString($"{"优惠金额"}:{discountMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"优惠金额"}:{discountMoney}", font).Height + 1;
                        }
                        // The payable line is suppressed when DiscountMoney minus the discount is
                        // zero or negative.
                        preferentialDiscountMoney = ticketMsg.order.DiscountMoney - discountMoney;
                        if (preferentialDiscountMoney > 0)
                        {
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font).Height + 1);
                            e.Graphics.DrawString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font).Height + 1;
                        }
                        if (ticketMsg.order.Payments != null)
                        {
                            foreach (var field in ticketMsg.order.Payments)
                            {
                                rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font).Height + 1);
                                e.Graphics.DrawString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                                height += (int)e.Graphics.MeasureString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font).Height + 1;
                            }
                        }
                        // The same membership test as consumption: points print with three
                        // decimals only when MemID and CompID differ.
                        if (ticketMsg.order.MemID != ticketMsg.order.CompID)
                        {
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font).Height + 1);
                            e.Graphics.DrawString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font).Height + 1;
                        }
                        height = DrawSplitLine(e, left, height, width, splitPen);
                        break;
                    case TicketTypeEnum.OilsConsume://油品消费
                        // Oil consumption adds no body lines and no separator. Only the template
                        // parts before and after the switch print.
                        break;
                    case TicketTypeEnum.TopUp://快速充值
                        // The top-up ticket prints the charged amount, the bonus, the credited
                        // amount and the payable amount, where the payable amount repeats
                        // TotalMoney.
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"充值金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"充值金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"充值金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"赠送金额"}:{ticketMsg.order.GiveMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"赠送金额"}:{ticketMsg.order.GiveMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"赠送金额"}:{ticketMsg.order.GiveMoney.ToString("f2")}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"到账金额"}:{ticketMsg.order.RealMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"到账金额"}:{ticketMsg.order.RealMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"到账金额"}:{ticketMsg.order.RealMoney.ToString("f2")}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"应付金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"应付金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"应付金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font).Height + 1;
                        // Payment lines are drawn as in consumption, one per entry with
                        // PaymentName followed by 支付.
                        if (ticketMsg.order.Payments != null)
                        {
                            foreach (var field in ticketMsg.order.Payments)
                            {
                                rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font).Height + 1);
                                e.Graphics.DrawString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                                height += (int)e.Graphics.MeasureString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font).Height + 1;
                            }
                        }
                        // Points awarded here come from GivePoint with two decimals and always
                        // print, unlike the membership test used for consumption.
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"获得积分"}:{ticketMsg.order.GivePoint.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"获得积分"}:{ticketMsg.order.GivePoint.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"获得积分"}:{ticketMsg.order.GivePoint.ToString("f2")}", font).Height + 1;
                        height = DrawSplitLine(e, left, height, width, splitPen);
                        break;
                    case TicketTypeEnum.RechargeCount://充次
                        // Recharge prints every detail whatever its GoodsType, in the return-style
                        // layout, with one shared title block.
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            //表标题：商品名称、折后价、次数、金额
                            e.Graphics.DrawString($"商品名称", font, Brushes.Black, num, height);
                            height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                            num = left;
                            num += (int)(width * 0.1);
                            e.Graphics.DrawString($"折后价", font, Brushes.Black, num, height);
                            num += (int)(width * 0.3);
                            e.Graphics.DrawString($"数量", font, Brushes.Black, num, height);
                            num += (int)(width * 0.2);
                            e.Graphics.DrawString($"金额", font, Brushes.Black, num, height);
                            height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                            // Each detail prints a name line and then a figures line. Quantities
                            // and amounts use default decimal formatting.
                            foreach (var field in ticketMsg.details)
                            {
                                e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                num = left;
                                num += (int)(width * 0.1);
                                e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                num += (int)(width * 0.2);
                                e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                            }
                        }
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        if (TicketType == TicketTypeEnum.GoodsConsume)
                        {
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"商品总数"}:{ticketMsg.order.TotalNum}", font).Height + 1);
                            e.Graphics.DrawString($"{"商品总数"}:{ticketMsg.order.TotalNum.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"商品总数"}:{ticketMsg.order.TotalNum}", font).Height + 1;
                        }
                        // The totals match the consumption block: amount spent, discount sum,
                        // payable and payments. discountMoney is assigned just below before it is
                        // used.
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"消费金额"}:{ticketMsg.order.TotalMoney}", font).Height + 1);
                        e.Graphics.DrawString($"{"消费金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"消费金额"}:{ticketMsg.order.TotalMoney}", font).Height + 1;
                        discountMoney = ticketMsg.order.ActivityAmount + ticketMsg.order.CouponAmount + ticketMsg.order.ZeroAmount + ticketMsg.order.SingleAmount;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"优惠金额"}:{discountMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"优惠金额"}:{discountMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"优惠金额"}:{discountMoney}", font).Height + 1;
                        preferentialDiscountMoney = ticketMsg.order.DiscountMoney - discountMoney;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font).Height + 1;
                        if (ticketMsg.order.Payments != null)
                        {
                            foreach (var field in ticketMsg.order.Payments)
                            {
                                rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font).Height + 1);
                                e.Graphics.DrawString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                                height += (int)e.Graphics.MeasureString($"{field.PaymentName}支付:{field.PayAmount.ToString("f2")}", font).Height + 1;
                            }
                        }
                        // Points print under the same MemID and CompID test as the other
                        // consumption types.
                        if (ticketMsg.order.MemID != ticketMsg.order.CompID)
                        {
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font).Height + 1);
                            e.Graphics.DrawString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"获得积分"}:{ticketMsg.order.TotalPoint.ToString("f3")}", font).Height + 1;
                        }
                        height = DrawSplitLine(e, left, height, width, splitPen);
                        break;
                    // Consume-on-account reuses the consumption table structure but with the
                    // return-style column steps and unwrapped names.
                    case TicketTypeEnum.ConsumeResting://消费挂帐
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            List<OrderDetailPrintOutputDto> details = ticketMsg.details;
                            //商品类型列表标题：商品名称、折后价、数量、金额
                            if (details.Any(p => p.GoodsType == 1 || p.GoodsType == 2 || p.GoodsType == 5))
                            {
                                e.Graphics.DrawString($"商品名称", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                                num = left;
                                num += (int)(width * 0.1);
                                e.Graphics.DrawString($"折后价", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"数量", font, Brushes.Black, num, height);
                                num += (int)(width * 0.2);
                                e.Graphics.DrawString($"金额", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                            }
                            //商品类型
                            List<OrderDetailPrintOutputDto> listGoodsType = ticketMsg.details.Where(p => p.GoodsType == 1 || p.GoodsType == 5).ToList();
                            if (listGoodsType != null && listGoodsType.Count > 0)
                            {
                                foreach (var field in listGoodsType)
                                {
                                    e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                    height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                    num = left;
                                    num += (int)(width * 0.1);
                                    e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.2);
                                    e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                }
                            }
                            //商品服务
                            List<OrderDetailPrintOutputDto> listServiceType = ticketMsg.details.Where(p => p.GoodsType == 2).ToList();
                            if (listServiceType != null && listServiceType.Count > 0)
                            {
                                foreach (var field in listServiceType)
                                {
                                    e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                    height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                    num = left;
                                    num += (int)(width * 0.1);
                                    e.Graphics.DrawString($"{field.DiscountPrice}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.2);
                                    e.Graphics.DrawString($"{field.TotalMoney}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.DiscountPrice}", font).Height + 1;
                                }
                            }
                            if (ticketMsg.details.Any(p => p.GoodsType == 1 || p.GoodsType == 2 || p.GoodsType == 5))
                            {
                                height = DrawSplitLine(e, left, height, width, splitPen);
                            }
                            //商品次数
                            List<OrderDetailPrintOutputDto> listNumberType = ticketMsg.details.Where(p => p.GoodsType == 4).ToList();
                            // The type 4 table here uses the 0.45 and 0.3 steps and closes with
                            // its own separator.
                            if (listNumberType != null && listNumberType.Count > 0)
                            {
                                num = left;
                                e.Graphics.DrawString($"商品名称", font, Brushes.Black, num, height);
                                num += (int)(width * 0.45);
                                e.Graphics.DrawString($"次数", font, Brushes.Black, num, height);
                                num += (int)(width * 0.3);
                                e.Graphics.DrawString($"剩余", font, Brushes.Black, num, height);
                                height += (int)e.Graphics.MeasureString($"商品名称", font).Height + 1;
                                foreach (var field in listNumberType)
                                {
                                    e.Graphics.DrawString($"{field.GoodsName.ToString()}", font, Brushes.Black, left, height);
                                    height += (int)e.Graphics.MeasureString($"{field.GoodsName.ToString()}", font).Height + 1;
                                    num = left;
                                    num += (int)(width * 0.45);
                                    e.Graphics.DrawString($"{field.Number}", font, Brushes.Black, num, height);
                                    num += (int)(width * 0.3);
                                    e.Graphics.DrawString($"{field.OverCount}", font, Brushes.Black, num, height);
                                    height += (int)e.Graphics.MeasureString($"{field.Number}", font).Height + 1;
                                }
                                height = DrawSplitLine(e, left, height, width, splitPen);
                            }
                        }
                        // The totals use 8 points left-aligned. No discount line is drawn for this
                        // type.
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        if (TicketType == TicketTypeEnum.GoodsConsume)
                        {
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"商品总数"}:{ticketMsg.order.TotalNum}", font).Height + 1);
                            e.Graphics.DrawString($"{"商品总数"}:{ticketMsg.order.TotalNum.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                            height += (int)e.Graphics.MeasureString($"{"商品总数"}:{ticketMsg.order.TotalNum}", font).Height + 1;
                        }
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"消费金额"}:{ticketMsg.order.TotalMoney}", font).Height + 1);
                        e.Graphics.DrawString($"{"消费金额"}:{ticketMsg.order.TotalMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"消费金额"}:{ticketMsg.order.TotalMoney}", font).Height + 1;
                        // discountMoney is still 0 in this case, so the payable amount printed
                        // equals order.DiscountMoney.
                        preferentialDiscountMoney = ticketMsg.order.DiscountMoney - discountMoney;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"应付金额"}:{preferentialDiscountMoney.ToString("f2")}", font).Height + 1;
                        height = DrawSplitLine(e, left, height, width, splitPen);
                        break;
                    case TicketTypeEnum.PointAdjust://积分调整
                        // ChangeType 0 means points were added and 1 means points were deducted.
                        // Any other value is printed as a points reset, with no amount.
                        String typeString = String.Empty;
                        switch (ticketMsg.order.ChangeType)
                        {
                            case 0:
                                typeString = $"增加积分：{ticketMsg.order.ChangePoint}";
                                break;
                            case 1:
                                // Math.Abs shows a deduction stored as a negative number, say -50,
                                // as 50.
                                typeString = $"扣除积分：{Math.Abs(ticketMsg.order.ChangePoint)}";
                                break;
                            default:
                                typeString = "积分清零";
                                break;
                        }
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(typeString, font).Height + 1);
                        e.Graphics.DrawString(typeString, font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString(typeString, font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"变动后积分"}:{ticketMsg.order.EndPoint}", font).Height + 1);
                        // EndPoint is the balance after the change, shown to two decimals. No
                        // separator follows this section, so the bottom fields start directly
                        // beneath.
                        e.Graphics.DrawString($"{"变动后积分"}:{ticketMsg.order.EndPoint.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"变动后积分"}:{ticketMsg.order.EndPoint}", font).Height + 1;
                        break;
                    case TicketTypeEnum.MemberDelay://会员延期
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        String delayDays = string.Empty;
                        long delayTime = ticketMsg.order.DelayTime;
                        long passDate = ticketMsg.order.PassDate;
                        // A positive DelayTime means a new expiry date. Zero or less means no
                        // expiry, and both the extension line and the expiry line then print 永久有效.
                        if (delayTime > 0)
                        {
                            now = DateTime.Now;
                            DateTime start = StringExtension.ToDateTime(StringExtension.ToDate(passDate.ToString()), now);
                            DateTime end = StringExtension.ToDateTime(StringExtension.ToDate(delayTime.ToString()), now);
                            // The extension length is the span from PassDate to DelayTime.
                            // TotalDays is fractional and printed raw, so 30 days and 12 hours
                            // prints 30.5天. A span of zero or less leaves the value empty after
                            // the colon.
                            TimeSpan ts2 = end.Subtract(start);
                            if (ts2.TotalDays > 0)
                            {
                                delayDays += ts2.TotalDays + "天";
                            }
                        }
                        else
                        {
                            delayDays = "永久有效";
                        }
                            rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"延期时间"}:{delayDays}", font).Height + 1);
                        e.Graphics.DrawString($"{"延期时间"}:{delayDays}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"延期时间"}:{delayDays}", font).Height + 1;
                        // The expiry shows DelayTime through StringExtension.ToShortDate, or 永久有效
                        // when it is not positive.
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"到期时间"}:{(delayTime <= 0 ? "永久有效" : StringExtension.ToShortDate(delayTime.ToString()))}", font).Height + 1);
                        e.Graphics.DrawString($"{"到期时间"}:{(delayTime <= 0 ? "永久有效" : StringExtension.ToShortDate(delayTime.ToString()))}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"到期时间"}:{(delayTime <= 0 ? "永久有效" : StringExtension.ToShortDate(delayTime.ToString()))}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"应付金额"}:{ticketMsg.order.Money.ToString("f2")}", font).Height + 1);
                        e.Graphics.DrawString($"{"应付金额"}:{ticketMsg.order.Money.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"应付金额"}:{ticketMsg.order.Money}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"应付金额"}:{ticketMsg.order.Money}", font).Height + 1);
                        // MoneyType 0 labels the payment as cash, and any other value labels it as
                        // balance. The amount is the same Money shown as payable just above.
                        e.Graphics.DrawString($"{(ticketMsg.order.MoneyType == 0 ? "现金支付" : "余额支付")}:{ticketMsg.order.Money.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"应付金额"}:{ticketMsg.order.Money}", font).Height + 1;
                        break;
                    case TicketTypeEnum.MemberMoneyWithdrawal://会员提现
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        // The withdrawal ticket prints the amount withdrawn and the amount
                        // deducted, both to two decimals, with no separator or payment list.
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"提现金额"}:{ticketMsg.order.WithdrawQuota}", font).Height + 1);
                        e.Graphics.DrawString($"{"提现金额"}:{ticketMsg.order.WithdrawQuota.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"提现金额"}:{ticketMsg.order.WithdrawQuota}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"扣除金额"}:{ticketMsg.order.DeductQuota}", font).Height + 1);
                        e.Graphics.DrawString($"{"扣除金额"}:{ticketMsg.order.DeductQuota.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"扣除金额"}:{ticketMsg.order.DeductQuota}", font).Height + 1;
                        break;
                    case TicketTypeEnum.MoneyTransfer://会员转账
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        // The transfer ticket prints the target card ID and then Money twice, as
                        // both the transferred and the credited amount.
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"转入卡号"}:{ticketMsg.order.CardID}", font).Height + 1);
                        e.Graphics.DrawString($"{"转入卡号"}:{ticketMsg.order.CardID}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"转入卡号"}:{ticketMsg.order.CardID}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"转入金额"}:{ticketMsg.order.Money}", font).Height + 1);
                        e.Graphics.DrawString($"{"转入金额"}:{ticketMsg.order.Money.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"转入金额"}:{ticketMsg.order.Money}", font).Height + 1;
                        rectangleLine = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"到账金额"}:{ticketMsg.order.Money}", font).Height + 1);
                        e.Graphics.DrawString($"{"到账金额"}:{ticketMsg.order.Money.ToString("f2")}", font, Brushes.Black, rectangleLine, stringFormat);
                        height += (int)e.Graphics.MeasureString($"{"到账金额"}:{ticketMsg.order.Money}", font).Height + 1;
                        break;
                    default:
                        break;
                }
                // Bottom fields are name:value, left-aligned at 8 points and wrapped by
                // GetStringRows. Entries with an empty value are skipped, as in the header.
                if (ticketMsg.template.bottom != null)
                {
                    foreach (var field in ticketMsg.template.bottom)
                    {
                        if (string.IsNullOrEmpty(field.value)) continue;
                        font = new System.Drawing.Font(new FontFamily("宋体"), 8);
                        stringFormat.Alignment = StringAlignment.Near;
                        // The wrapped rows honour \r\n in the value, so template text can force
                        // line breaks.
                        List<String> list = GetStringRows(e.Graphics, font, $"{field.name}:{field.value}", width - 10);
                        foreach (var ss in list)
                        {
                            e.Graphics.DrawString(ss, font, Brushes.Black, MsgCenter(e, left, height, width, font, ss), stringFormat);
                            height = height + (int)e.Graphics.MeasureString(ss, font).Height + 1;
                        }
                    }
                }
                // The footer is centered and wrapped using whatever font is current. After any
                // bottom field that is 8 points; otherwise it is the last size set by the body,
                // top or header.
                if (ticketMsg.template.footer != null && !string.IsNullOrEmpty(ticketMsg.template.footer.value))
                {
                    var field = ticketMsg.template.footer;
                    // This sets Center on the shared format, so the footer rows and nothing
                    // earlier are centered.
                    stringFormat.Alignment = StringAlignment.Center;
                    List<String> list = GetStringRows(e.Graphics, font, field.value, width - 10);
                    foreach (var ss in list)
                    {
                        e.Graphics.DrawString(ss, font, Brushes.Black, MsgCenter(e, left, height, width, font, ss), stringFormat);
                        height = height + (int)e.Graphics.MeasureString(ss, font).Height + 1;
                    }
                }
                if (ticketMsg.template.qrcode != null && !string.IsNullOrEmpty(ticketMsg.template.qrcode.value))
                {
                    // The QR image is base64 data like the logo. Bad data throws, and the catch
                    // ends the page after the footer.
                    byte[] imageBytes = Convert.FromBase64String(ticketMsg.template.qrcode.value);
                    Image img = Image.FromStream(new MemoryStream(imageBytes));
                    // The QR image is scaled to half the page width. For width 200 and a 300 by
                    // 300 image, 200 / 300 * 300 * 0.5 gives a side of 100.
                    int imageHeight = (int)((float)width / (float)img.Width * img.Height * 0.5);
                    // The x position is (left + side) / 2, so in that example x is 52 and the
                    // 101-unit square spans 52 to 153. A non-square image is stretched to a
                    // square.
                    e.Graphics.DrawImage(img, new Rectangle((left + imageHeight) / 2, height, imageHeight + 1, imageHeight + 1));
                    height += imageHeight + 1;
                }
            }
            catch (Exception ex)
            {
                // Logs the message and the exception, then returns normally. PrintDocument
                // therefore still outputs the partly drawn page, and later copies are still sent.
                LoggerHelper.Error(ex.Message, ex);
                return;
            }

        }

        /// <summary>
        /// 分割虚线
        /// </summary>
        /// <param name="e"></param>
        /// <param name="left"></param>
        /// <param name="height"></param>
        /// <param name="width"></param>
        /// <param name="splitPen"></param>
        /// <returns></returns>
        private static int DrawSplitLine(PrintPageEventArgs e, int left, int height, int width, Pen splitPen)
        {
            // Draws a solid horizontal line at the current offset from left to width - 10, for
            // example x 5 to 190 at width 200. It returns the offset moved down by 2 so that text
            // does not overlap the line.
            e.Graphics.DrawLine(splitPen, new Point(left, height), new Point(width - 10, height));
            height += 2;
            return height;
        }

        /// <summary>
        /// 打印
        /// </summary>
        public void PrintShiftTurnOver()
        {
            // The same background-thread pattern as Print, but for the shift summary handler.
            // Nothing is reported back to the caller.
            var thread = new Thread(PrintShiftTurnOverTicket);
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// The same checks, delay and two-printer loop as PrintOrder, including the IsPrint switch.
        /// Only the page handler differs.
        /// </summary>
        private void PrintShiftTurnOverTicket()
        {

            Thread.Sleep(100);
            if (string.IsNullOrEmpty(Setting.PrintName))
            {
                LoggerHelper.Info("请先设置默认打印机！");
            }
            else if (Setting.IsPrint == 0)
            {
                LoggerHelper.Info("未开启自动打印！");
            }
            else if (String.IsNullOrEmpty(TicketJson))
            {
                LoggerHelper.Info("小票打印数据为空！");
            }
            else
            {


                PrintDocument pd = new PrintDocument();
                //设置打印机
                pd.PrinterSettings.PrinterName = Setting.PrintName;
                //设置打印份数
                pd.PrinterSettings.Copies = 1;
                //注册PrintPage事件，打印每一页时触发该事件
                pd.PrintPage += new PrintPageEventHandler(PrintDocument_PrintShiftTurnOverPage);
                // The shift page handler has no catch of its own, so its exceptions surface from
                // Print into this empty catch and end this printer's remaining copies.
                try
                {
                    for (int i = 0; i < Setting.TicketCount; i++)
                    {
                        pd.Print();
                    }
                }
                catch
                {

                }
                if (!string.IsNullOrEmpty(Setting.OtherPrintName))
                {
                    pd = new PrintDocument();
                    //设置打印机
                    pd.PrinterSettings.PrinterName = Setting.OtherPrintName;
                    //设置打印份数
                    pd.PrinterSettings.Copies = 1;
                    //注册PrintPage事件，打印每一页时触发该事件
                    pd.PrintPage += new PrintPageEventHandler(PrintDocument_PrintShiftTurnOverPage);
                    try
                    {
                        // The second printer gets the same TicketCount copies, and it is reached
                        // even when the main printer failed.
                        for (int i = 0; i < Setting.TicketCount; i++)
                        {
                            pd.Print();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDocument_PrintShiftTurnOverPage(object sender, PrintPageEventArgs e)
        {
            // Parses the shift summary on each page. Because there is no try here, a null result
            // throws at the first field access and propagates out through Print.
            var shiftMsg = JsonConvert.DeserializeObject<UserShiftTurnoverStatisticsDto>(TicketJson);
            var left = 5;
            var height = 10;
            var width = GetPageWidth();
            var stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            System.Drawing.Font font = new System.Drawing.Font(new FontFamily("宋体"), 11);
            font = new System.Drawing.Font(new FontFamily("宋体"), 11);
            // The shop name and operator lines are centered at 11 points. Everything after them
            // switches to 8 points left-aligned.
            RectangleF rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{shiftMsg.ShopName}", font).Height + 1);
            e.Graphics.DrawString($"{shiftMsg.ShopName}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{shiftMsg.ShopName}", font).Height + 1;
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"操作员"}:{shiftMsg.MasterName}", font).Height + 1);
            e.Graphics.DrawString($"{"操作员"}:{shiftMsg.MasterName}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"操作员"}:{shiftMsg.MasterName}", font).Height + 1;
            font = new System.Drawing.Font(new FontFamily("宋体"), 8);
            stringFormat.Alignment = StringAlignment.Near;
            // StatisticalTime and TurnOverTime are turned into text and formatted by NumberToDate
            // as the shift's start and end.
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"开始时间"}:{shiftMsg.StatisticalTime.ToString().NumberToDate()}", font).Height + 1);
            e.Graphics.DrawString($"{"开始时间"}:{shiftMsg.StatisticalTime.ToString().NumberToDate()}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"开始时间"}:{shiftMsg.StatisticalTime.ToString().NumberToDate()}", font).Height + 1;
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"结束时间"}:{shiftMsg.TurnOverTime.ToString().NumberToDate()}", font).Height + 1);
            e.Graphics.DrawString($"{"结束时间"}:{shiftMsg.TurnOverTime.ToString().NumberToDate()}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"结束时间"}:{shiftMsg.TurnOverTime.ToString().NumberToDate()}", font).Height + 1;
            Pen splitPen = new Pen(Brushes.Black);
            //分割线
            height = DrawSplitLine(e, left, height, width, splitPen);
            // Amounts on this page use default decimal formatting, not f2, so the digits shown
            // follow each stored value's own scale.
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"新增会员"}:{shiftMsg.OpenCardNum}", font).Height + 1);
            e.Graphics.DrawString($"{"新增会员"}:{shiftMsg.OpenCardNum}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"新增会员"}:{shiftMsg.OpenCardNum}", font).Height + 1;
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"售卡金额"}:{shiftMsg.SaleCardAmount}", font).Height + 1);
            e.Graphics.DrawString($"{"售卡金额"}:{shiftMsg.SaleCardAmount}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"售卡金额"}:{shiftMsg.SaleCardAmount}", font).Height + 1;
            // The delay line adds the cash and balance delay totals into one figure. For example,
            // 30 in cash and 20 from balance prints 50.
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"延期金额"}:{shiftMsg.MemberDelayTotalCash + shiftMsg.MemberDelayTotalMoney}", font).Height + 1);
            e.Graphics.DrawString($"{"延期金额"}:{shiftMsg.MemberDelayTotalCash + shiftMsg.MemberDelayTotalMoney}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"延期金额"}:{shiftMsg.MemberDelayTotalCash + shiftMsg.MemberDelayTotalMoney}", font).Height + 1;
            height = DrawSplitLine(e, left, height, width, splitPen);
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"充值总额"}:{shiftMsg.TopUpTotalAmount}", font).Height + 1);
            e.Graphics.DrawString($"{"充值总额"}:{shiftMsg.TopUpTotalAmount}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"充值总额"}:{shiftMsg.TopUpTotalAmount}", font).Height + 1;
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"赠送金额"}:{shiftMsg.TopUpGiveAmount}", font).Height + 1);
            e.Graphics.DrawString($"{"赠送金额"}:{shiftMsg.TopUpGiveAmount}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"赠送金额"}:{shiftMsg.TopUpGiveAmount}", font).Height + 1;
            // Each detail list prints one name:amount line per entry and is skipped when null. An
            // empty list adds no lines under its total.
            if (shiftMsg.TopUpDetail != null)
            {
                foreach (var field in shiftMsg.TopUpDetail)
                {
                    rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.name}:{field.amount}", font).Height + 1);
                    e.Graphics.DrawString($"{field.name}:{field.amount}", font, Brushes.Black, rectangle, stringFormat);
                    height += (int)e.Graphics.MeasureString($"{field.name}:{field.amount}", font).Height + 1;
                }
            }
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"余额提现"}:{shiftMsg.WithdrawalCashTotalAmount}", font).Height + 1);
            e.Graphics.DrawString($"{"余额提现"}:{shiftMsg.WithdrawalCashTotalAmount}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"余额提现"}:{shiftMsg.WithdrawalCashTotalAmount}", font).Height + 1;
            height = DrawSplitLine(e, left, height, width, splitPen);
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"充次总额"}:{shiftMsg.RechargeCountTotalAmount}", font).Height + 1);
            e.Graphics.DrawString($"{"充次总额"}:{shiftMsg.RechargeCountTotalAmount}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"充次总额"}:{shiftMsg.RechargeCountTotalAmount}", font).Height + 1;
            if (shiftMsg.RechargeCountDetail != null)
            {
                foreach (var field in shiftMsg.RechargeCountDetail)
                {
                    rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.name}:{field.amount}", font).Height + 1);
                    e.Graphics.DrawString($"{field.name}:{field.amount}", font, Brushes.Black, rectangle, stringFormat);
                    height += (int)e.Graphics.MeasureString($"{field.name}:{field.amount}", font).Height + 1;
                }
            }
            // The recharge discount block prints four lines when present: coupon, the
            // ActivityAmount labelled 优惠总额, rounding, and whole-order discount.
            if (shiftMsg.RechargeCountPreferentialDetail != null)
            {
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"优惠券"}:{shiftMsg.RechargeCountPreferentialDetail.CouponAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"优惠券"}:{shiftMsg.RechargeCountPreferentialDetail.CouponAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"优惠券"}:{shiftMsg.RechargeCountPreferentialDetail.CouponAmount}", font).Height + 1;
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"优惠总额"}:{shiftMsg.RechargeCountPreferentialDetail.ActivityAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"优惠总额"}:{shiftMsg.RechargeCountPreferentialDetail.ActivityAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"优惠总额"}:{shiftMsg.RechargeCountPreferentialDetail.ActivityAmount}", font).Height + 1;
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"抹零总额"}:{shiftMsg.RechargeCountPreferentialDetail.ZeroAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"抹零总额"}:{shiftMsg.RechargeCountPreferentialDetail.ZeroAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"抹零总额"}:{shiftMsg.RechargeCountPreferentialDetail.ZeroAmount}", font).Height + 1;
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"整单优惠"}:{shiftMsg.RechargeCountPreferentialDetail.SingleAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"整单优惠"}:{shiftMsg.RechargeCountPreferentialDetail.SingleAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"整单优惠"}:{shiftMsg.RechargeCountPreferentialDetail.SingleAmount}", font).Height + 1;
            }
            height = DrawSplitLine(e, left, height, width, splitPen);
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"消费总额"}:{shiftMsg.ConsumeTotalAmount}", font).Height + 1);
            e.Graphics.DrawString($"{"消费总额"}:{shiftMsg.ConsumeTotalAmount}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"消费总额"}:{shiftMsg.ConsumeTotalAmount}", font).Height + 1;
            if (shiftMsg.ConsumeDetail != null)
            {
                foreach (var field in shiftMsg.ConsumeDetail)
                {
                    rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.name}:{field.amount}", font).Height + 1);
                    e.Graphics.DrawString($"{field.name}:{field.amount}", font, Brushes.Black, rectangle, stringFormat);
                    height += (int)e.Graphics.MeasureString($"{field.name}:{field.amount}", font).Height + 1;
                }
            }
            // The consumption discount block has the same four lines, taken from
            // PreferentialDetail.
            if (shiftMsg.PreferentialDetail != null)
            {
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"优惠券"}:{shiftMsg.PreferentialDetail.CouponAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"优惠券"}:{shiftMsg.PreferentialDetail.CouponAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"优惠券"}:{shiftMsg.PreferentialDetail.CouponAmount}", font).Height + 1;
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"优惠总额"}:{shiftMsg.PreferentialDetail.ActivityAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"优惠总额"}:{shiftMsg.PreferentialDetail.ActivityAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"优惠总额"}:{shiftMsg.PreferentialDetail.ActivityAmount}", font).Height + 1;
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"抹零总额"}:{shiftMsg.PreferentialDetail.ZeroAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"抹零总额"}:{shiftMsg.PreferentialDetail.ZeroAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"抹零总额"}:{shiftMsg.PreferentialDetail.ZeroAmount}", font).Height + 1;
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"整单优惠"}:{shiftMsg.PreferentialDetail.SingleAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"整单优惠"}:{shiftMsg.PreferentialDetail.SingleAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"整单优惠"}:{shiftMsg.PreferentialDetail.SingleAmount}", font).Height + 1;
            }
            // Postage is the only line on this page hidden when it is zero or less. Every other
            // total always prints.
            if (shiftMsg.PostageTotalAmount > 0)
            {
                rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"运费总额"}:{shiftMsg.PostageTotalAmount}", font).Height + 1);
                e.Graphics.DrawString($"{"运费总额"}:{shiftMsg.PostageTotalAmount}", font, Brushes.Black, rectangle, stringFormat);
                height += (int)e.Graphics.MeasureString($"{"运费总额"}:{shiftMsg.PostageTotalAmount}", font).Height + 1;
            }
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"积分兑换总额"}:{shiftMsg.RedeemTotalPoint}", font).Height + 1);
            e.Graphics.DrawString($"{"积分兑换总额"}:{shiftMsg.RedeemTotalPoint}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"积分兑换总额"}:{shiftMsg.RedeemTotalPoint}", font).Height + 1;
            height = DrawSplitLine(e, left, height, width, splitPen);
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"退换货总额"}:{shiftMsg.ReturnGoodsTotalAmount}", font).Height + 1);
            e.Graphics.DrawString($"{"退换货总额"}:{shiftMsg.ReturnGoodsTotalAmount}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"退换货总额"}:{shiftMsg.ReturnGoodsTotalAmount}", font).Height + 1;
            if (shiftMsg.ReturnGoodsDetail != null)
            {
                foreach (var field in shiftMsg.ReturnGoodsDetail)
                {
                    rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.name}:{field.amount}", font).Height + 1);
                    e.Graphics.DrawString($"{field.name}:{field.amount}", font, Brushes.Black, rectangle, stringFormat);
                    height += (int)e.Graphics.MeasureString($"{field.name}:{field.amount}", font).Height + 1;
                }
            }
            height = DrawSplitLine(e, left, height, width, splitPen);
            rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{"综合总收入"}:{shiftMsg.TotalInCome}", font).Height + 1);
            e.Graphics.DrawString($"{"综合总收入"}:{shiftMsg.TotalInCome}", font, Brushes.Black, rectangle, stringFormat);
            height += (int)e.Graphics.MeasureString($"{"综合总收入"}:{shiftMsg.TotalInCome}", font).Height + 1;
            if (shiftMsg.TotalInComeDetail != null)
            {
                foreach (var field in shiftMsg.TotalInComeDetail)
                {
                    // Each income entry appends 总收入 to its name, for example a name followed by
                    // 总收入 and its amount.
                    rectangle = new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString($"{field.name}总收入:{field.amount}", font).Height + 1);
                    e.Graphics.DrawString($"{field.name}总收入:{field.amount}", font, Brushes.Black, rectangle, stringFormat);
                    height += (int)e.Graphics.MeasureString($"{field.name}总收入:{field.amount}", font).Height + 1;
                }
            }
            // The remark gets the prefix 备注:, is wrapped at width - 10 and is drawn left-aligned,
            // honouring any \r\n line breaks.
            if (!String.IsNullOrEmpty(shiftMsg.Remark))
            {
                String ds = shiftMsg.Remark;
                stringFormat.Alignment = StringAlignment.Near;
                List<String> ls = GetStringRows(e.Graphics, font, $"备注:{ds}", width - 10);
                foreach (var ss in ls)
                {
                    e.Graphics.DrawString(ss, font, Brushes.Black, MsgCenter(e, left, height, width, font, ss), stringFormat);
                    height = height + (int)e.Graphics.MeasureString(ss, font).Height + 1;
                }
            }
        }
        /// <summary>
        /// 获取打印宽度
        /// </summary>
        /// <returns></returns>
        private int ConvertMMToPX(double mm)
        {
            // The cast truncates before the multiply. mm / 25.4 is cut to whole inches and then
            // scaled by 100, so 58 mm gives 200, 80 mm gives 300, and anything under 25.4 mm gives
            // 0.
            return (int)(mm / 25.4) * 100;
        }
        private int GetPageWidth()
        {
            // Setting.PrintSize is read as a length in millimetres, and the result is the layout
            // width used by both page handlers.
            double w = Setting.PrintSize;
            return ConvertMMToPX(w);
        }
        /// <summary>
        /// Splits text into rows that fit the given width. miny marks where the current row starts
        /// and miniy is the character being tested. A row ends before the first character that
        /// makes it too wide, or at \r\n, which is dropped.
        /// </summary>
        private List<String> GetStringRows(Graphics graphic, Font font, String text, int width)
        {
            int miny = 0, miniy = 0;
            // Empty text skips the loop and returns an empty list, so callers draw nothing and do
            // not advance the offset.
            int len = text.Length;
            List<String> strings = new List<string>();
            for (int i = 0; i < len; i++)
            {
                miniy = i;
                if (i == len - 1)
                {
                    // The last character always closes the list with everything from the current
                    // row start, and that final row gets no width test.
                    strings.Add(text.Substring(miny));
                }
                else if (miniy + 1 < text.Length && text.Substring(miniy, 2) == "\r\n")
                {
                    // On \r\n the row up to it is added, i skips the \n, and the next row starts
                    // after both characters. A \r\n at the very end leaves no trailing empty row.
                    strings.Add(text.Substring(miny, miniy - miny));
                    i = i + 1;
                    miniy = miny = miniy + 2;
                }
                else if (graphic.MeasureString(text.Substring(miny, miniy - miny + 1), font).Width > width)
                {
                    // When the row plus character i no longer fits, the row ends before i and i
                    // starts the next row. If every character measured 10 units and width were 25,
                    // abcdef would give ab, cd and ef.
                    strings.Add(text.Substring(miny, miniy - miny));
                    miny = miniy;
                }
            }
            return strings;
        }
        private RectangleF MsgCenter(PrintPageEventArgs e, int left, int height, int width, Font font, string msg)
        {
            // Returns a box at the left margin and the current offset, width - 10 wide and one
            // measured line plus 1 tall. Horizontal alignment comes from the caller's
            // StringFormat, not from this method.
            return new RectangleF(left, height, width - 10, (int)e.Graphics.MeasureString(msg, font).Height + 1);
        }
        /// <summary>
        /// Reads a millisecond count and returns hours:minutes:seconds without zero padding, so
        /// 3,725,000 gives 1:2:5. Zero or a negative value gives "0", and text that does not parse
        /// as a decimal gives an empty string.
        /// </summary>
        private string ToHmsDateString(string value)
        {
            decimal val = 0;
            if (decimal.TryParse(value, out val))
            {
                if (val > 0)
                {
                    // Each part subtracts the larger units already taken, and the int casts
                    // truncate, so leftover milliseconds are dropped. Hours are not capped at 24.
                    var hour = (int)(val / 3600000);
                    var min = (int)((val - (hour * 3600000)) / 60000);
                    var ss = (int)((val - (hour * 3600000) - (min * 60000)) / 1000);
                    var str = string.Format("{0}:{1}:{2}", hour, min, ss);
                    return str;
                }
                return "0";
            }
            else
            {
                return "";
            }
        }
    }
}
