/*
 * Draws the store shift handover receipt onto a print page, as part of TicketPrint. On each
 * PrintPage event the handler first runs the init routine. Then, only while IsShiftInit is false,
 * it deserializes TicketJson into a GMUserShiftTurnoverStatisticsDto and draws its fields section
 * by section down the page. A single running y value, topHeight, is shared by every row and by
 * DrawSplitLine, whose return value becomes the next y. Optional sections depend on
 * SysShiftTurnOverParam flags equal to 1. List sections fall back to a zero row when their list is
 * null or empty.
 */
using AForge.Controls;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;

namespace poscashier
{
    public partial class TicketPrint
    {
        /// <summary>
        /// PrintPage handler for the store shift handover receipt. It draws every section from top
        /// to bottom into one page, and topHeight is the running y position that each row pushes
        /// down.
        /// </summary>
        private void PrintDocument_PrintGMShiftTurnOverPage(object sender, PrintPageEventArgs e)
        {
            // This runs on every page event before anything else; the receipt body below is drawn
            // only when IsShiftInit is false afterwards.
            PrintDocument_InitPrintGMShiftTurnOverPage(e);

            // The whole receipt is drawn inside this branch. Nothing in the branch reads or writes
            // IsShiftInit again, so whether anything is drawn depends only on the value left by
            // the init call above. When it is true, the handler ends without deserializing
            // TicketJson or touching the graphics at all.
            if (!IsShiftInit)
            {
                // The statistics are read again from TicketJson on each page event, so the receipt
                // always shows whatever TicketJson holds at print time.
                GMUserShiftTurnoverStatisticsDto model = JsonConvert.DeserializeObject<GMUserShiftTurnoverStatisticsDto>(TicketJson);

                // marginLeft is the x where every column starts: the left labels, the full-width
                // centred boxes and the narrower right-aligned boxes. The three columns differ
                // only in box width and StringFormat, not in their starting position, so moving
                // marginLeft shifts the whole receipt sideways.
                int marginLeft = 5; //左边距  
                // topHeight starts 10 units below the top of the page and only ever grows, either
                // by a measured row height plus 1 or by the value DrawSplitLine returns. Each
                // section therefore starts exactly where the one before it stopped, and rows can
                // never overlap upward.
                int topHeight = 10; //打印字体距离上边形高度  
                // Two column widths are used throughout. A width of pageWidth - 10 from x = 5
                // spans the page for centred text, ending 5 in from the right edge. A width of
                // pageWidth - 20 ends right-aligned text 15 in from the right edge, leaving room
                // between the centre and right columns.
                int pageWidth = GetPageWidth();
                // One StringFormat per alignment is built on each page event and shared by every
                // DrawString call. CenterTitle is switched to Near inside the remark block. That
                // block is the last drawing step, so every earlier centred row still uses Center.
                // Because the object is created fresh on each call, the change does not carry over
                // to the next page event.
                StringFormat CenterTitle = new StringFormat();
                CenterTitle.Alignment = StringAlignment.Center;
                // NearFormat is used only where the layout position comes from MsgCenter: the
                // wrapped discount, exchange, operator and coupon names. The text therefore starts
                // at whatever MsgCenter hands back, and is not aligned inside a fixed box.
                StringFormat NearFormat = new StringFormat();
                NearFormat.Alignment = StringAlignment.Near;
                // FarFormat right-aligns amounts inside boxes of width pageWidth - 20. With a page
                // width of 280, a centred box runs from x = 5 to 275, while a right-aligned value
                // ends at 5 + 260 = 265. The 10-unit difference keeps right-column text clear of
                // the right edge of the centred column.
                StringFormat FarFormat = new StringFormat();
                FarFormat.Alignment = StringAlignment.Far;

                // The font starts at 11 pt so the reprint banner and the first-print title are
                // larger than the body. A new 9 pt Font replaces it before the title on a reprint,
                // and again after the title in every case.
                var drawFont = new Font(FontName, 11);
                RectangleF drawRect;
                // Left-column labels and the right-aligned value boxes both start at this x, so
                // every row shares the same left edge.
                var marginLeftResult = marginLeft;
                // The pen is only passed to DrawSplitLine at each section boundary. No text in
                // this method uses it; all text is drawn with Brushes.Black.
                Pen pen = new Pen(Brushes.Black);


                // The reprint banner appears only when PrintNum is above zero. It is drawn at 11
                // pt, and the font then drops to 9 pt, so on a reprint the title below is 9 pt,
                // while on a first print it stays 11 pt.
                if (model.PrintNum > 0)
                {
                    // The box height is measured from the fixed text "重打印", not from the formatted
                    // banner. Since the same font is used, the box is one text line tall in the
                    // current 11 pt font whatever number appears in the banner.
                    drawRect = new RectangleF(marginLeft, topHeight,
                        (pageWidth - 10), (int)e.Graphics.MeasureString("重打印", drawFont).Height + 1);

                    // With PrintNum equal to 2, this prints "第2次重打印" centred across the full
                    // width. A PrintNum of 0 or below skips this block, so the title starts at y =
                    // 10.
                    e.Graphics.DrawString(string.Format("第{0}次重打印", model.PrintNum), drawFont,
                        Brushes.Black, drawRect, CenterTitle);
                    // Every row advances by the measured text height, truncated to an int, plus 1
                    // as a gap. For example, a measured height of 14.7 moves topHeight down by 15.
                    topHeight += (int)e.Graphics.MeasureString("重打印", drawFont).Height + 1;
                    // Dropping to 9 pt here means the title that follows is measured and drawn in
                    // 9 pt on a reprint. The banner box and the title box are therefore sized from
                    // different font sizes.
                    drawFont = new Font(FontName, 9);
                }

                //打印标题  
                drawRect = new RectangleF(marginLeft, topHeight,
                    (pageWidth - 10), (int)e.Graphics.MeasureString("门店交班单", drawFont).Height + 1);

                // The title uses the same full-width centred box as every section header. Its
                // height is measured in whichever font is current: 11 pt on a first print, 9 pt on
                // a reprint.
                e.Graphics.DrawString("门店交班单", drawFont, Brushes.Black, drawRect, CenterTitle);
                // This advance is measured in the title's own font. On a first print, the space
                // used by the title row is one 11 pt line, taller than the 9 pt rows that follow.
                // On a reprint it matches them.
                topHeight += (int)e.Graphics.MeasureString("门店交班单", drawFont).Height + 1;

                // From here on every section uses 9 pt, whether or not the banner was printed.
                drawFont = new Font(FontName, 9);

                // 24/48分割线
                topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);

                // 门店名称
                e.Graphics.DrawString("门店名称", drawFont, Brushes.Black, marginLeftResult, topHeight);
                // The label was drawn at a point, while the value goes into a box that starts at
                // the same x on the same row. The two sit apart on paper only because FarFormat
                // pushes the value against the box's right edge.
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("门店名称", drawFont).Height + 1);

                // ShopName is drawn exactly as it arrives in the JSON, right-aligned on the
                // label's row. The advance below uses the label's measured height, not the
                // value's.
                e.Graphics.DrawString(model.ShopName, drawFont, Brushes.Black, drawRect, FarFormat);
                // The advance uses the same label string as the box height, so label, value box
                // and advance all share one height. For example, a measured height of 12.4 gives a
                // 13-unit box and moves topHeight down by 13.
                topHeight += (int)e.Graphics.MeasureString("门店名称", drawFont).Height + 1;

                // 开始时间
                e.Graphics.DrawString("开始时间", drawFont, Brushes.Black, marginLeftResult, topHeight);
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("开始时间", drawFont).Height + 1);

                // The start time is stored as a number; its string form is turned into a date text
                // by NumberToDate.
                e.Graphics.DrawString(model.StatisticalTime.ToString().NumberToDate(), drawFont, Brushes.Black, drawRect, FarFormat);
                // Both time fields are first turned into text with ToString, and only then go
                // through NumberToDate. NumberToDate therefore works on the string form of the
                // stored number, not on the numeric field itself.
                topHeight += (int)e.Graphics.MeasureString("开始时间", drawFont).Height + 1;

                // 结束时间
                e.Graphics.DrawString("结束时间", drawFont, Brushes.Black, marginLeftResult, topHeight);
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("结束时间", drawFont).Height + 1);

                // TurnOverTime goes through the same ToString and NumberToDate steps as
                // StatisticalTime, so the start and end rows show their times in one format.
                e.Graphics.DrawString(model.TurnOverTime.ToString().NumberToDate(), drawFont, Brushes.Black, drawRect, FarFormat);
                topHeight += (int)e.Graphics.MeasureString("结束时间", drawFont).Height + 1;

                // 收银员
                e.Graphics.DrawString("收银员", drawFont, Brushes.Black, marginLeftResult, topHeight);
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("收银员", drawFont).Height + 1);

                // MasterName fills the 收银员 row, right-aligned against the label at the left edge.
                // It uses the same box width and advance as the rows above it.
                e.Graphics.DrawString(model.MasterName, drawFont, Brushes.Black, drawRect, FarFormat);
                topHeight += (int)e.Graphics.MeasureString("收银员", drawFont).Height + 1;

                // 交班方式
                var shiftTurnOverTypeName = "当前账户交班";
                // Type 1 is store-wide handover. The same value also decides whether the staff
                // section is printed further down; any other value prints as current-account
                // handover.
                if (model.ShiftTurnOverType == 1)
                {
                    // Only the exact value 1 changes the text. For example, 0, 2 or any other
                    // number keeps "当前账户交班". The staff section near the end uses the same test, so
                    // the mode shown here matches whether that section appears.
                    shiftTurnOverTypeName = "当前门店统一交班";
                }

                // The 交班方式 row is drawn only after the mode text has been chosen. Label and chosen
                // mode share one row and one advance.
                e.Graphics.DrawString("交班方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("交班方式", drawFont).Height + 1);

                e.Graphics.DrawString(shiftTurnOverTypeName, drawFont, Brushes.Black, drawRect, FarFormat);
                topHeight += (int)e.Graphics.MeasureString("交班方式", drawFont).Height + 1;


                // 订单总额
                e.Graphics.DrawString("订单总额", drawFont, Brushes.Black, marginLeftResult, topHeight);
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("订单总额", drawFont).Height + 1);

                // Amounts go through RemoveZero before the currency sign is added.
                e.Graphics.DrawString("￥" + model.OrderTotalAmount.RemoveZero(), drawFont, Brushes.Black, drawRect, FarFormat);
                // Each amount text is built as "￥" followed by RemoveZero's result. The currency
                // sign is added here, so RemoveZero only shapes the number.
                topHeight += (int)e.Graphics.MeasureString("订单总额", drawFont).Height + 1;

                // 优惠金额
                e.Graphics.DrawString("优惠金额", drawFont, Brushes.Black, marginLeftResult, topHeight);
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("优惠金额", drawFont).Height + 1);

                // OrderDiscountAmount follows the same "￥" plus RemoveZero pattern as the order
                // total, on its own row directly beneath it.
                e.Graphics.DrawString("￥" + model.OrderDiscountAmount.RemoveZero(), drawFont, Brushes.Black, drawRect, FarFormat);
                topHeight += (int)e.Graphics.MeasureString("优惠金额", drawFont).Height + 1;

                // 退款金额
                e.Graphics.DrawString("退款金额", drawFont, Brushes.Black, marginLeftResult, topHeight);
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("退款金额", drawFont).Height + 1);

                // OrderRefundAmount prints on the next row in the same way. The four amount rows
                // always come in the fixed order total, discount, refund, actual, each one
                // measured line below the last.
                e.Graphics.DrawString("￥" + model.OrderRefundAmount.RemoveZero(), drawFont, Brushes.Black, drawRect, FarFormat);
                topHeight += (int)e.Graphics.MeasureString("退款金额", drawFont).Height + 1;

                // 实收金额
                e.Graphics.DrawString("实收金额", drawFont, Brushes.Black, marginLeftResult, topHeight);
                drawRect = new RectangleF(marginLeftResult, topHeight,
                       (pageWidth - 20), (int)e.Graphics.MeasureString("实收金额", drawFont).Height + 1);

                // OrderActualAmount closes the header block. The split line drawn next starts at
                // the topHeight reached after this row.
                e.Graphics.DrawString("￥" + model.OrderActualAmount.RemoveZero(), drawFont, Brushes.Black, drawRect, FarFormat);
                topHeight += (int)e.Graphics.MeasureString("实收金额", drawFont).Height + 1;

                ///24/48分割线
                topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);

                // 订单金额统计
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("- 订单金额统计 -", drawFont).Height + 1);

                // Section titles such as "- 订单金额统计 -" use the full-width box with CenterTitle.
                // They are centred over the whole printable width, not over the narrower amount
                // column.
                e.Graphics.DrawString("- 订单金额统计 -",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);
                // After the title, one line is added. The column header row below begins at this
                // new y.
                topHeight += (int)e.Graphics.MeasureString("- 订单金额统计 -", drawFont).Height + 1;

                // 支付方式 金额
                e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                // 笔数
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                // The 笔数 header is centred in the full-width box, so the middle column sits at the
                // page centre no matter how wide the left label or right amount is.
                e.Graphics.DrawString("笔数",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);

                // 金额
                drawRect = new RectangleF(marginLeftResult,
                    topHeight,
                    (pageWidth - 20),
                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                // 金额 is right-aligned in the pageWidth - 20 box, so the header ends exactly where
                // the amounts below it will end.
                e.Graphics.DrawString("金额",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    FarFormat);
                // The three header cells share one row, and the row is advanced only once, by the
                // height of "金额". Advancing after each cell would stack the headers vertically
                // instead of placing them side by side.
                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                // When the list is null or empty, a single 合计 row with 0 and ￥0.00 is printed
                // instead, so the section never appears with only a header.
                if (model.OrderAmountStatistics != null && model.OrderAmountStatistics.Any())
                {
                    // Each entry becomes one row: name at the left, count centred, amount
                    // right-aligned. Entries print in the order the deserialized list holds them.
                    foreach (var item in model.OrderAmountStatistics)
                    {
                        // item.name is drawn at a point, not in a box. A long name runs on along
                        // the row instead of wrapping onto another line.
                        e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        // number is printed with its default ToString and does not pass through
                        // RemoveZero as the amount does.
                        e.Graphics.DrawString(item.number.ToString(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        // Each amount passes through RemoveZero before "￥" is put in front,
                        // matching the order amounts in the header block.
                        e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        // The row advance is measured from "金额", not from the name. Every list row
                        // therefore has the same height whatever the entry contains.
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;


                    }
                }
                else
                {
                    // The fallback row reuses the three-column layout: 合计 at the left, "0"
                    // centred, and the literal "￥0.00" at the right. This zero text is fixed and
                    // does not pass through RemoveZero.
                    e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("0",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("￥0.00",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                }

                ///24/48分割线
                topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);

                // 优惠统计
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("- 优惠统计 -", drawFont).Height + 1);

                // The preferential section always prints, like the order amount section. Only its
                // list decides between entry rows and the zero row.
                e.Graphics.DrawString("- 优惠统计 -",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);
                topHeight += (int)e.Graphics.MeasureString("- 优惠统计 -", drawFont).Height + 1;

                // 项目 金额
                e.Graphics.DrawString("项目", drawFont, Brushes.Black, marginLeftResult, topHeight);
                // 笔数
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                e.Graphics.DrawString("笔数",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);

                // 金额
                drawRect = new RectangleF(marginLeftResult,
                    topHeight,
                    (pageWidth - 20),
                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                e.Graphics.DrawString("金额",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    FarFormat);
                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                // PreferentialStatistics gets the same null-or-empty test as the order amounts.
                // Entries print as name, count and amount; otherwise a single 合计 row of zeros
                // appears.
                if (model.PreferentialStatistics != null && model.PreferentialStatistics.Any())
                {
                    foreach (var item in model.PreferentialStatistics)
                    {
                        // Entry rows here are laid out exactly like the order amount rows,
                        // including the advance measured from "金额".
                        e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString(item.number.ToString(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;


                    }
                }
                else
                {
                    // The zero row for the preferential section is the same fixed 合计, "0", "￥0.00"
                    // text used by the order amount section.
                    e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("0",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("￥0.00",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                }

                ///24/48分割线
                topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);

                // 油品折扣优惠统计
                if (model.SysShiftTurnOverParam.IsShiftOilDiscountData == 1)
                {
                    // The whole oil discount block, including its closing split line, is drawn
                    // only when IsShiftOilDiscountData is 1. For any other value, topHeight passes
                    // unchanged to the refund section.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("- 油品折扣优惠统计 -", drawFont).Height + 1);

                    e.Graphics.DrawString("- 油品折扣优惠统计 -",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("- 油品折扣优惠统计 -", drawFont).Height + 1;

                    // 项目（笔数）
                    e.Graphics.DrawString("项目（笔数）", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 乘
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString(" ", drawFont).Height + 1);

                    // A single space is drawn in the middle column to keep the three-cell pattern.
                    // Nothing visible appears there, so the header shows only 项目（笔数） at the left
                    // and 金额 at the right.
                    e.Graphics.DrawString(" ",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    // 金额 is right-aligned on the header row, which is then advanced once by the
                    // height of "金额".
                    e.Graphics.DrawString("金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                    // A null or empty ShiftOilDiscountList skips the per-item layout and falls
                    // through to the fixed "合计 : 0" row below.
                    if (model.ShiftOilDiscountList != null && model.ShiftOilDiscountList.Any())
                    {
                        foreach (var item in model.ShiftOilDiscountList)
                        {
                            // Items print as "name  ×  count", but the row named 合计 prints as "合计
                            // : count" so the total reads differently from the items.
                            string totalName = item.GoodsName + "  ×  " + item.TotalNum;
                            // The comparison is an exact, case-sensitive string match, so only an
                            // item named exactly 合计 gets the colon form. For example, GoodsName
                            // "92#" with TotalNum 3 gives "92#  ×  3", while 合计 with TotalNum 5
                            // gives "合计 : 5".
                            if (item.GoodsName == "合计")
                            {
                                totalName = item.GoodsName + " : " + item.TotalNum;
                            }
                            // Long names are wrapped to the centred column width. Each wrapped row
                            // advances topHeight, so one item can take several lines.
                            var result = GetStringRows(e.Graphics, drawFont, totalName, (pageWidth - 10));
                            // discountString is declared for each item and filled only after all
                            // the name rows for that item have been drawn.
                            string discountString;
                            // Each wrapped row of the name text goes on its own line. After this
                            // loop, topHeight sits below the last name row, and the item's amount
                            // line starts there, beneath the name rather than beside it.
                            foreach (var text in result)
                            {
                                // MsgCenter receives the current topHeight and the row text on
                                // every pass, so each wrapped row is placed using its own
                                // measurements. NearFormat then starts the text at the place
                                // MsgCenter returns.
                                e.Graphics.DrawString(text, drawFont, Brushes.Black, MsgCenter(e, marginLeft, topHeight, pageWidth, drawFont, text), NearFormat);
                                // This advance uses the height of the wrapped row itself, unlike
                                // the fixed "金额" height used for ordinary table rows.
                                topHeight += (int)e.Graphics.MeasureString(text, drawFont).Height + 1;
                            }

                            // 乘
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString(" ", drawFont).Height + 1);

                            // This blank centred cell begins the amount line for the item, which
                            // keeps the three-cell pattern on the row under the name.
                            e.Graphics.DrawString(" ",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            // The discount amount is built like the other amounts, "￥" plus
                            // RemoveZero, before it is wrapped.
                            discountString = "￥" + item.DiscountMoney.RemoveZero();
                            // The amount text is wrapped to pageWidth - 10, the centred column
                            // width, although it is drawn right-aligned in the pageWidth - 20 box
                            // built above.
                            result = GetStringRows(e.Graphics, drawFont, discountString, (pageWidth - 10));
                            foreach (var text in result)
                            {
                                e.Graphics.DrawString(text,
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    FarFormat);
                                // Each amount row advances by the height of "金额", not by the
                                // height of the wrapped text.
                                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                            }
                        }
                    }
                    else
                    {
                        // With no discount data, a fixed "合计 : 0" / ￥0 row is printed, which
                        // differs from the ￥0.00 used in other empty sections.
                        e.Graphics.DrawString("合计 : 0", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 乘
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString(" ", drawFont).Height + 1);

                        e.Graphics.DrawString(" ",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        // After the zero row, the split line that closes the oil discount block is
                        // still drawn. An enabled but empty section therefore keeps its divider,
                        // like a section with data.
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 退款统计
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("- 退款统计 -", drawFont).Height + 1);

                // The refund section always prints. It comes right after the oil discount divider
                // when that block is on, or directly after the preferential divider when it is
                // off.
                e.Graphics.DrawString("- 退款统计 -",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);
                topHeight += (int)e.Graphics.MeasureString("- 退款统计 -", drawFont).Height + 1;

                // 支付方式 金额
                e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                // 笔数
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                e.Graphics.DrawString("笔数",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);

                // 金额
                drawRect = new RectangleF(marginLeftResult,
                    topHeight,
                    (pageWidth - 20),
                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                e.Graphics.DrawString("金额",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    FarFormat);
                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                // RefundAmountStatistics follows the same row pattern as the order amounts: one
                // row per entry, or the 合计 zero row when the list is null or empty.
                if (model.RefundAmountStatistics != null && model.RefundAmountStatistics.Any())
                {
                    foreach (var item in model.RefundAmountStatistics)
                    {
                        e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        // The refund count goes in the centred column in its default string form,
                        // without RemoveZero.
                        e.Graphics.DrawString(item.number.ToString(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }
                }
                else
                {
                    // The zero row here is the same fixed 合计, "0", "￥0.00" text as the other
                    // payment tables, so empty refund data looks like empty order data.
                    e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("0",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("￥0.00",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                }

                ///24/48分割线
                topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);

                // 充值统计
                if (model.SysShiftTurnOverParam.IsShiftTurnOverTopUpData == 1)
                {
                    // The top-up section and its closing split line are drawn only when
                    // IsShiftTurnOverTopUpData is 1. The title is always printed inside the
                    // section, whether or not any account has data.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("- 充值统计 -", drawFont).Height + 1);

                    e.Graphics.DrawString("- 充值统计 -",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("- 充值统计 -", drawFont).Height + 1;

                    // This counts the account blocks that had data. If it stays 0, or the whole
                    // object is null, the placeholder table further down is printed instead.
                    int accountTableCount = 0;
                    // Inside this null check, each of the five account lists is tested in turn.
                    // Each non-empty list prints a titled block, always in the fixed order 余额账户,
                    // 汽油账户, 柴油账户, 天然气账户, 汇总数据.
                    if (model.MemberTopUpAccountStatistics != null)
                    {
                        // An account block prints only when its list has at least one entry. A
                        // null or empty list leaves no title, header or zero row for that account.
                        if (model.MemberTopUpAccountStatistics.MoneyStatistics != null && model.MemberTopUpAccountStatistics.MoneyStatistics.Any())
                        {
                            // The counter goes up before anything is drawn for the block. It
                            // counts blocks that print, not rows, so three non-empty lists leave
                            // it at 3.
                            accountTableCount++;
                            // The account title takes a row of its own. Each block is therefore a
                            // title row, a column header row, the entry rows, and a closing blank
                            // row.
                            e.Graphics.DrawString("余额账户", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            topHeight += (int)e.Graphics.MeasureString("余额账户", drawFont).Height + 1;

                            // 支付方式 金额
                            e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString("笔数",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("金额",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                            // Entry rows inside an account block use the same name, count and
                            // amount layout as the other tables, with the advance measured from
                            // "金额".
                            foreach (var item in model.MemberTopUpAccountStatistics.MoneyStatistics)
                            {
                                e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                                // 笔数
                                drawRect = new RectangleF(marginLeft,
                                    topHeight,
                                    (pageWidth - 10),
                                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                                e.Graphics.DrawString(item.number.ToString(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    CenterTitle);

                                // 金额
                                drawRect = new RectangleF(marginLeftResult,
                                    topHeight,
                                    (pageWidth - 20),
                                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                                e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    FarFormat);
                                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                            }
                            // Each account block ends with an extra blank line, the height of its
                            // title, to separate it from the next block.
                            topHeight += (int)e.Graphics.MeasureString("余额账户", drawFont).Height + 1;
                        }

                        // The petrol block repeats the balance account layout with
                        // PetrolMoneyStatistics. It is tested whether or not the balance block
                        // printed.
                        if (model.MemberTopUpAccountStatistics.PetrolMoneyStatistics != null && model.MemberTopUpAccountStatistics.PetrolMoneyStatistics.Any())
                        {
                            // This counts the petrol block the same way as the balance block,
                            // before any of its text is drawn.
                            accountTableCount++;

                            e.Graphics.DrawString("汽油账户", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            topHeight += (int)e.Graphics.MeasureString("汽油账户", drawFont).Height + 1;

                            // 支付方式 金额
                            e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString("笔数",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("金额",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                            foreach (var item in model.MemberTopUpAccountStatistics.PetrolMoneyStatistics)
                            {
                                e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                                // 笔数
                                drawRect = new RectangleF(marginLeft,
                                    topHeight,
                                    (pageWidth - 10),
                                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                                e.Graphics.DrawString(item.number.ToString(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    CenterTitle);

                                // 金额
                                drawRect = new RectangleF(marginLeftResult,
                                    topHeight,
                                    (pageWidth - 20),
                                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                                e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    FarFormat);
                                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                            }
                            // The trailing blank row has the height of the petrol title, matching
                            // the spacing after the balance block.
                            topHeight += (int)e.Graphics.MeasureString("汽油账户", drawFont).Height + 1;
                        }

                        // DieselOilMoneyStatistics gets its own titled block when it has entries,
                        // laid out like the balance and petrol blocks.
                        if (model.MemberTopUpAccountStatistics.DieselOilMoneyStatistics != null && model.MemberTopUpAccountStatistics.DieselOilMoneyStatistics.Any())
                        {
                            accountTableCount++;
                            e.Graphics.DrawString("柴油账户", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            topHeight += (int)e.Graphics.MeasureString("柴油账户", drawFont).Height + 1;

                            // 支付方式 金额
                            e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString("笔数",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("金额",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                            foreach (var item in model.MemberTopUpAccountStatistics.DieselOilMoneyStatistics)
                            {
                                e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                                // 笔数
                                drawRect = new RectangleF(marginLeft,
                                    topHeight,
                                    (pageWidth - 10),
                                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                                e.Graphics.DrawString(item.number.ToString(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    CenterTitle);

                                // 金额
                                drawRect = new RectangleF(marginLeftResult,
                                    topHeight,
                                    (pageWidth - 20),
                                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                                e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    FarFormat);
                                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                            }
                            topHeight += (int)e.Graphics.MeasureString("柴油账户", drawFont).Height + 1;
                        }

                        // NaturalGasMoneyStatistics gets its own titled block when it has entries,
                        // in the same layout.
                        if (model.MemberTopUpAccountStatistics.NaturalGasMoneyStatistics != null && model.MemberTopUpAccountStatistics.NaturalGasMoneyStatistics.Any())
                        {
                            accountTableCount++;
                            e.Graphics.DrawString("天然气账户", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            topHeight += (int)e.Graphics.MeasureString("天然气账户", drawFont).Height + 1;

                            // 支付方式 金额
                            e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString("笔数",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("金额",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                            foreach (var item in model.MemberTopUpAccountStatistics.NaturalGasMoneyStatistics)
                            {
                                e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                                // 笔数
                                drawRect = new RectangleF(marginLeft,
                                    topHeight,
                                    (pageWidth - 10),
                                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                                e.Graphics.DrawString(item.number.ToString(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    CenterTitle);

                                // 金额
                                drawRect = new RectangleF(marginLeftResult,
                                    topHeight,
                                    (pageWidth - 20),
                                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                                e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    FarFormat);
                                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                            }
                            topHeight += (int)e.Graphics.MeasureString("天然气账户", drawFont).Height + 1;
                        }

                        // TopUpStatistics comes last. If only this list has entries,
                        // accountTableCount ends at 1 and the placeholder table below is skipped.
                        if (model.MemberTopUpAccountStatistics.TopUpStatistics != null && model.MemberTopUpAccountStatistics.TopUpStatistics.Any())
                        {
                            accountTableCount++;
                            e.Graphics.DrawString("汇总数据", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            topHeight += (int)e.Graphics.MeasureString("汇总数据", drawFont).Height + 1;

                            // 支付方式 金额
                            e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString("笔数",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("金额",
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                            foreach (var item in model.MemberTopUpAccountStatistics.TopUpStatistics)
                            {
                                e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                                // 笔数
                                drawRect = new RectangleF(marginLeft,
                                    topHeight,
                                    (pageWidth - 10),
                                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                                e.Graphics.DrawString(item.number.ToString(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    CenterTitle);

                                // 金额
                                drawRect = new RectangleF(marginLeftResult,
                                    topHeight,
                                    (pageWidth - 20),
                                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                                e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                    drawFont,
                                    Brushes.Black,
                                    drawRect,
                                    FarFormat);
                                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                            }
                            topHeight += (int)e.Graphics.MeasureString("汇总数据", drawFont).Height + 1;
                        }
                    }

                    // This covers both a null top-up object and one where every list was null or
                    // empty.
                    if (model.MemberTopUpAccountStatistics == null || accountTableCount == 0)
                    {
                        // The placeholder table has no account title. It prints the column headers
                        // and then one 合计 row of zeros, so an enabled section is never left with
                        // only its title.
                        e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("笔数",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("金额",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;


                        // This row sits beneath the placeholder header and uses the fixed zero
                        // text. topHeight then moves on to the section's split line.
                        e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 充次统计
                if (model.SysShiftTurnOverParam.IsShiftTurnOverRechargeCountData == 1)
                {
                    // The recharge-count section and its split line are drawn only when
                    // IsShiftTurnOverRechargeCountData is 1. Otherwise topHeight passes straight
                    // to the oil section.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("- 充次统计 -", drawFont).Height + 1);

                    e.Graphics.DrawString("- 充次统计 -",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("- 充次统计 -", drawFont).Height + 1;

                    // 支付方式 金额
                    e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("笔数",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                    // MemberRechargeCountStatistics rows follow the payment table layout. A null
                    // or empty list gives the 合计 zero row.
                    if (model.MemberRechargeCountStatistics != null && model.MemberRechargeCountStatistics.Any())
                    {
                        foreach (var item in model.MemberRechargeCountStatistics)
                        {
                            e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString(item.number.ToString(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                        }
                    }
                    else
                    {
                        e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 油品统计
                if (model.SysShiftTurnOverParam.IsShiftTurnOverOilData == 1)
                {
                    // The oil section and its split line are drawn only when
                    // IsShiftTurnOverOilData is 1. Its left header is 油品 instead of 支付方式, while
                    // the centre and right headers stay 笔数 and 金额.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("- 油品统计 -", drawFont).Height + 1);

                    e.Graphics.DrawString("- 油品统计 -",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("- 油品统计 -", drawFont).Height + 1;

                    // 油品
                    e.Graphics.DrawString("油品", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("笔数",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                    // OilStatistics entries print one per row in list order. Otherwise the zero
                    // row is printed.
                    if (model.OilStatistics != null && model.OilStatistics.Any())
                    {
                        foreach (var item in model.OilStatistics)
                        {
                            e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString(item.number.ToString(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                        }
                    }
                    else
                    {
                        e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                //油枪统计
                if (model.SysShiftTurnOverParam.IsShiftTurnOverOilGunData == 1)
                {
                    // The oil gun section is drawn only when IsShiftTurnOverOilGunData is 1. Its
                    // middle header is 升数 instead of 笔数.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("- 油枪统计 -", drawFont).Height + 1);

                    e.Graphics.DrawString("- 油枪统计 -",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("- 油枪统计 -", drawFont).Height + 1;

                    // 油枪
                    e.Graphics.DrawString("油枪", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 升数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("升数", drawFont).Height + 1);

                    // Only the header text differs here. The centred box and its height are built
                    // the same way as in the 笔数 tables.
                    e.Graphics.DrawString("升数",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                    if (model.OilGunStatistics != null && model.OilGunStatistics.Any())
                    {
                        foreach (var item in model.OilGunStatistics)
                        {
                            e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 升数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("升数", drawFont).Height + 1);

                            // The middle column shows item.number under the 升数 header, in its
                            // default ToString form, without RemoveZero.
                            e.Graphics.DrawString(item.number.ToString(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                        }
                    }
                    else
                    {
                        e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 升数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("升数", drawFont).Height + 1);

                        // In the empty case the middle column prints "0" under 升数, just as the
                        // count tables do under 笔数.
                        e.Graphics.DrawString("0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 非油统计
                if (model.SysShiftTurnOverParam.IsShiftNoOilConsumeData == 1)
                {
                    // The non-oil section is drawn only when IsShiftNoOilConsumeData is 1. The
                    // goods and quick-consumption subtables below sit inside the same condition,
                    // so turning the flag off removes all three.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("- 非油统计 -", drawFont).Height + 1);

                    e.Graphics.DrawString("- 非油统计 -",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("- 非油统计 -", drawFont).Height + 1;

                    // 项目
                    e.Graphics.DrawString("项目", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("笔数",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                    // NoOilSellStatistics entries are read through Name, Num and Amount, not
                    // through the name, number and amount used by the other lists.
                    if (model.NoOilSellStatistics != null && model.NoOilSellStatistics.Any())
                    {
                        foreach (var item in model.NoOilSellStatistics)
                        {
                            // Name is drawn at a point at the left edge, like the other list
                            // names.
                            e.Graphics.DrawString(item.Name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString(item.Num.ToString(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            // Amount goes through RemoveZero with the "￥" sign, so this column
                            // looks like the other tables.
                            e.Graphics.DrawString("￥" + item.Amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                        }
                    }
                    else
                    {
                        e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);

                    // The goods subtable prints only when ShiftNoOilGoodsList has entries. Unlike
                    // the tables above, an empty list prints nothing at all: no title, no header,
                    // no zero row.
                    if (model.ShiftNoOilGoodsList != null && model.ShiftNoOilGoodsList.Any())
                    {

                        // 商品消费统计
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("- 商品消费统计 -", drawFont).Height + 1);

                        e.Graphics.DrawString("- 商品消费统计 -",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);
                        topHeight += (int)e.Graphics.MeasureString("- 商品消费统计 -", drawFont).Height + 1;


                        // 支付方式
                        e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("笔数",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("金额",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                        // Goods entries use the name, count and amount layout. The subtable ends
                        // with its own split line, drawn only when the subtable itself was drawn.
                        foreach (var item in model.ShiftNoOilGoodsList)
                        {
                            e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString(item.number.ToString(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                        }

                        ///24/48分割线
                        topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                    }
                    // The quick-consumption subtable is tested separately from the goods subtable,
                    // so either, both or neither may print, each with its own closing divider.
                    if (model.ShiftNoOilQuickList != null && model.ShiftNoOilQuickList.Any())
                    {

                        // 快速消费统计
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("- 快速消费统计 -", drawFont).Height + 1);

                        e.Graphics.DrawString("- 快速消费统计 -",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);
                        topHeight += (int)e.Graphics.MeasureString("- 快速消费统计 -", drawFont).Height + 1;


                        // 支付方式
                        e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("笔数",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("金额",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                        // Quick-consumption entries follow the goods layout, including the advance
                        // measured from "金额".
                        foreach (var item in model.ShiftNoOilQuickList)
                        {
                            e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString(item.number.ToString(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                        }

                        ///24/48分割线
                        topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                    }
                }


                // 员工统计
                if (model.ShiftTurnOverType == 1)
                {
                    // The staff section uses the same ShiftTurnOverType test as the handover mode
                    // row, so it appears only when that row reads 当前门店统一交班.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("- 员工统计 -", drawFont).Height + 1);

                    e.Graphics.DrawString("- 员工统计 -",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("- 员工统计 -", drawFont).Height + 1;

                    // 员工/笔数
                    e.Graphics.DrawString("员工/笔数", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 金额
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    // In this table 金额 is the centred column and 优惠金额 the right one. The count
                    // moves to the left column, under 员工/笔数.
                    e.Graphics.DrawString("金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 优惠金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("优惠金额", drawFont).Height + 1);

                    e.Graphics.DrawString("优惠金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    // The header advance uses the height of "优惠金额", the last header cell drawn.
                    topHeight += (int)e.Graphics.MeasureString("优惠金额", drawFont).Height + 1;

                    // OperatorStatistics decides between per-operator rows and the two-row zero
                    // layout in the else branch.
                    if (model.OperatorStatistics != null && model.OperatorStatistics.Any())
                    {
                        foreach (var item in model.OperatorStatistics)
                        {
                            // A blank operator name prints no name line. The count then sits at
                            // the left, the amount in the centre and the discount on the right,
                            // all on the row below the name.
                            if (!string.IsNullOrWhiteSpace(item.name))
                            {
                                // The operator name is wrapped to pageWidth - 10. Each wrapped row
                                // is drawn on its own line above that operator's figures.
                                var result = GetStringRows(e.Graphics, drawFont, item.name, (pageWidth - 10));
                                foreach (var text in result)
                                {
                                    // Each name row is placed through MsgCenter from the current
                                    // topHeight, just like the oil discount and exchange names.
                                    e.Graphics.DrawString(text, drawFont, Brushes.Black, MsgCenter(e, marginLeft, topHeight, pageWidth, drawFont, text), NearFormat);
                                    topHeight += (int)e.Graphics.MeasureString(text, drawFont).Height + 1;
                                }
                            }
                            // The count is drawn at a point at the left edge, on the row after the
                            // name, the place other tables use for the name.
                            e.Graphics.DrawString(item.number.ToString(), drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 金额
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            // The operator's amount is centred across the full width, so it lines
                            // up under the centred 金额 header.
                            e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 优惠金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("优惠金额", drawFont).Height + 1);

                            // discountamount goes in the right-aligned box under 优惠金额, with "￥"
                            // and RemoveZero like the other amounts.
                            e.Graphics.DrawString("￥" + item.discountamount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            // One advance is made for each operator's figure row. The name rows
                            // above were advanced inside their own loop.
                            topHeight += (int)e.Graphics.MeasureString("优惠金额", drawFont).Height + 1;
                        }
                    }
                    else
                    {
                        // The empty case uses two rows: 合计 alone, then 0 with two ￥0.00 amounts.
                        // The box built here for 员工 is never drawn into.
                        e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);
                        // 员工
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("员工", drawFont).Height + 1);

                        // This advance is measured from "合计" and comes before the zero figures. 合计
                        // and its figures therefore sit on separate rows, matching the
                        // name-above-figures layout of the operator rows.
                        topHeight += (int)e.Graphics.MeasureString("合计", drawFont).Height + 1;

                        // "0" takes the left column, where the count appears in the operator rows.
                        e.Graphics.DrawString("0", drawFont, Brushes.Black, marginLeftResult, topHeight);
                        // 金额
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        // The centred "￥0.00" stands in for the amount column.
                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // This box starts at marginLeft rather than marginLeftResult; both hold
                        // the same value.
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("优惠金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        // After the zero figures, one row is added and the staff section closes
                        // with its split line.
                        topHeight += (int)e.Graphics.MeasureString("优惠金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 汇总收入
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("- 汇总收入 -", drawFont).Height + 1);

                // The 汇总收入 section always prints, between the optional sections above and the
                // exchange section below.
                e.Graphics.DrawString("- 汇总收入 -",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);
                topHeight += (int)e.Graphics.MeasureString("- 汇总收入 -", drawFont).Height + 1;

                // 支付方式 金额
                e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                // 笔数
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                e.Graphics.DrawString("笔数",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);

                // 金额
                drawRect = new RectangleF(marginLeftResult,
                    topHeight,
                    (pageWidth - 20),
                    (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                e.Graphics.DrawString("金额",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    FarFormat);
                topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                // SummaryStatistics rows follow the payment table layout. A null or empty list
                // gives the zero row.
                if (model.SummaryStatistics != null && model.SummaryStatistics.Any())
                {
                    foreach (var item in model.SummaryStatistics)
                    {
                        e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString(item.number.ToString(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }
                }
                else
                {
                    e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("0",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("￥0.00",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                }

                ///24/48分割线
                topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);


                // 兑换统计
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("- 兑换统计 -", drawFont).Height + 1);

                // The exchange section always prints. Its header row holds 名称（数量） at the left, a
                // blank middle cell, and 实付 at the right.
                e.Graphics.DrawString("- 兑换统计 -",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);
                topHeight += (int)e.Graphics.MeasureString("- 兑换统计 -", drawFont).Height + 1;

                e.Graphics.DrawString("名称（数量）", drawFont, Brushes.Black, marginLeftResult, topHeight);
                // 乘
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString(" ", drawFont).Height + 1);

                e.Graphics.DrawString(" ",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);

                // 金额
                drawRect = new RectangleF(marginLeftResult,
                    topHeight,
                    (pageWidth - 20),
                    (int)e.Graphics.MeasureString("实付", drawFont).Height + 1);

                e.Graphics.DrawString("实付",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    FarFormat);
                // The header advance is measured from "实付", the last header cell drawn.
                topHeight += (int)e.Graphics.MeasureString("实付", drawFont).Height + 1;

                // Each ShiftClassExchangList entry takes one or more name rows, followed by one or
                // more paid rows.
                if (model.ShiftClassExchangList != null && model.ShiftClassExchangList.Any())
                {
                    foreach (var item in model.ShiftClassExchangList)
                    {
                        
                        // The name text uses the same "  ×  " and " : " forms as the oil discount
                        // items, chosen by GoodsName being exactly 合计.
                        string totalName = item.GoodsName + "  ×  " + item.TotalNum;
                        if (item.GoodsName == "合计")
                        {
                            totalName = item.GoodsName + " : " + item.TotalNum;
                        }
                        // The name text is wrapped to pageWidth - 10, and each wrapped row is
                        // placed through MsgCenter.
                        var result = GetStringRows(e.Graphics, drawFont, totalName, (pageWidth - 10));
                        // moneyAndPoint is declared for each item and set only after the name rows
                        // are drawn.
                        string moneyAndPoint;
                        foreach (var text in result)
                        {
                            e.Graphics.DrawString(text, drawFont, Brushes.Black, MsgCenter(e, marginLeft, topHeight, pageWidth, drawFont, text), NearFormat);
                            topHeight += (int)e.Graphics.MeasureString(text, drawFont).Height + 1;
                        }

                        // 乘
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString(" ", drawFont).Height + 1);

                        e.Graphics.DrawString(" ",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("实付", drawFont).Height + 1);

                        // The paid text depends on what was used. If both money and points are
                        // above 0, it prints "￥money+points积分". If only money is above 0, it
                        // prints "￥money". If only points are above 0, it prints "points积分". If
                        // neither is, it prints "0积分". These values are not passed through
                        // RemoveZero, so they print in their type's default number format.
                        moneyAndPoint ="0积分";
                        // Both tests are strictly greater than zero, so zero or negative values
                        // count as not used. For example, TotalMoney 12.5 with TotalPoint 100
                        // gives "￥12.5+100积分".
                        if (item.TotalMoney > 0 && item.TotalPoint >0)
                        {
                            moneyAndPoint = "￥" + item.TotalMoney + "+" + item.TotalPoint + "积分";
                        }
                        else
                        {
                            if (item.TotalMoney > 0)
                            {
                                // When money is above 0 but points are not, this text stays. For
                                // example, TotalMoney 8 with TotalPoint 0 gives "￥8".
                                moneyAndPoint ="￥"+item.TotalMoney;
                            }
                            if (item.TotalPoint > 0)
                            {
                                // This branch runs only when money and points are not both above
                                // 0. So whenever points are above 0 here, money is not, and
                                // nothing set by the money test is overwritten. TotalMoney 0 with
                                // TotalPoint 50 gives "50积分".
                                moneyAndPoint = item.TotalPoint + "积分";
                            }
                        }
                        // The paid text is wrapped to pageWidth - 10, the same width used for the
                        // names.
                        result = GetStringRows(e.Graphics, drawFont, moneyAndPoint, (pageWidth - 10));
                        foreach (var text in result)
                        {
                            e.Graphics.DrawString(text,
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                            // Each paid row advances by the height of "实付", not by the height of
                            // the wrapped text.
                            topHeight += (int)e.Graphics.MeasureString("实付", drawFont).Height + 1;

                        }                        
                    }
                }
                else
                {
                    // The empty exchange case prints 合计 with a blank middle cell and a blank right
                    // cell, all on one row.
                    e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                    // 乘
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString(" ", drawFont).Height + 1);

                    e.Graphics.DrawString(" ",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("实付", drawFont).Height + 1);

                    // With no exchange data, the paid column is left blank instead of showing a
                    // zero.
                    e.Graphics.DrawString(" ",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("实付", drawFont).Height + 1;
                }

                ///24/48分割线
                topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);

                // 其它统计
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberMoneyData == 1 || model.SysShiftTurnOverParam.IsShiftTurnOverMemberPointData == 1)
                {
                    // The 其它统计 title prints once when either member balance or member points are
                    // switched on, above both blocks. With both flags off, neither the title nor
                    // the blocks appear.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("- 其它统计 -", drawFont).Height + 1);

                    e.Graphics.DrawString("- 其它统计 -",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("- 其它统计 -", drawFont).Height + 1;
                }
                // 会员余额
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberMoneyData == 1)
                {
                    // The balance block and its split line depend only on
                    // IsShiftTurnOverMemberMoneyData.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("会员余额", drawFont).Height + 1);

                    e.Graphics.DrawString("会员余额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("会员余额", drawFont).Height + 1;

                    // 总金额
                    e.Graphics.DrawString("总金额", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 本金
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("本金", drawFont).Height + 1);
                    // Only the total amount is printed in this block. The boxes built for 本金 are
                    // not drawn into, and the rows advance by the height of "赠送".
                    topHeight += (int)e.Graphics.MeasureString("赠送", drawFont).Height + 1;

                    // When MemberMoneyStatistics is null, "￥0.00" stands in for the total. Either
                    // way the value is drawn at a point at the left edge, beneath 总金额, not
                    // right-aligned.
                    if (model.MemberMoneyStatistics != null)
                    {
                        // TotalMoney gets "￥" and RemoveZero and is placed at the left edge,
                        // unlike the right-aligned amounts in the tables.
                        e.Graphics.DrawString("￥" + model.MemberMoneyStatistics.TotalMoney.RemoveZero(), drawFont, Brushes.Black, marginLeftResult, topHeight);
                        // 本金
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("本金", drawFont).Height + 1);
                        topHeight += (int)e.Graphics.MeasureString("赠送", drawFont).Height + 1;
                    }
                    else
                    {
                        // In the null case the fixed "￥0.00" is drawn at the same left position.
                        e.Graphics.DrawString("￥0.00", drawFont, Brushes.Black, marginLeftResult, topHeight);
                        // 本金
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("本金", drawFont).Height + 1);
                        topHeight += (int)e.Graphics.MeasureString("赠送", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 积分
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberPointData == 1)
                {
                    // The points block and its split line depend only on
                    // IsShiftTurnOverMemberPointData, so it can print with or without the balance
                    // block above.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("积分详情", drawFont).Height + 1);

                    e.Graphics.DrawString("积分详情",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("积分详情", drawFont).Height + 1;

                    // The header row puts 总剩余 at the left, 新增 in the centre and 核销 at the right.
                    // The figure row below fills the same three places.
                    e.Graphics.DrawString("总剩余", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 新增
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("新增", drawFont).Height + 1);

                    e.Graphics.DrawString("新增",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 核销
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("核销", drawFont).Height + 1);

                    e.Graphics.DrawString("核销",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    // The header advance is measured from "核销".
                    topHeight += (int)e.Graphics.MeasureString("核销", drawFont).Height + 1;

                    if (model.MemberPointStatistics != null)
                    {
                        // Total, added and used points are placed left, centre and right on one
                        // row, under the header row above.
                        e.Graphics.DrawString(model.MemberPointStatistics.TotalPoint.RemoveZero(), drawFont, Brushes.Black, marginLeftResult, topHeight);
                        // 新增
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("新增", drawFont).Height + 1);

                        // AddPoint is centred under 新增 after RemoveZero, with no currency sign
                        // because these are point counts.
                        e.Graphics.DrawString(model.MemberPointStatistics.AddPoint.RemoveZero(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 核销
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("核销", drawFont).Height + 1);

                        // UsePoint is right-aligned under 核销 in the pageWidth - 20 box.
                        e.Graphics.DrawString(model.MemberPointStatistics.UsePoint.RemoveZero(),
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        // The figure row advance is measured from "本金", the same measurement used
                        // after the balance rows.
                        topHeight += (int)e.Graphics.MeasureString("本金", drawFont).Height + 1;
                    }
                    else
                    {
                        // With no point statistics, three "0" values fill the left, centre and
                        // right places.
                        e.Graphics.DrawString("0", drawFont, Brushes.Black, marginLeftResult, topHeight);
                        // 新增
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("新增", drawFont).Height + 1);

                        e.Graphics.DrawString(
                            "0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 核销
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("核销", drawFont).Height + 1);

                        e.Graphics.DrawString("0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("本金", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 新增会员统计
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberData == 1)
                {
                    // The 新增会员, 售卡总额 and 延期总额 blocks all test IsShiftTurnOverMemberData, so they
                    // print together or not at all, each closed by its own split line.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("新增会员", drawFont).Height + 1);

                    e.Graphics.DrawString("新增会员",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("新增会员", drawFont).Height + 1;

                    // 新增会员数
                    e.Graphics.DrawString("新增会员数", drawFont, Brushes.Black, marginLeftResult, topHeight);

                    // This value box starts at marginLeft with width pageWidth - 20, the same box
                    // the right-aligned columns use.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("新增会员数", drawFont).Height + 1);

                    // OpenCardNum is printed with its default ToString, right-aligned on the 新增会员数
                    // row.
                    e.Graphics.DrawString(model.OpenCardNum.ToString(), drawFont, Brushes.Black, drawRect, FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("新增会员数", drawFont).Height + 1;


                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 售卡总额
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberData == 1)
                {
                    // The 售卡总额 title is centred in the full-width box, like the other section
                    // titles.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("售卡总额", drawFont).Height + 1);

                    e.Graphics.DrawString("售卡总额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("售卡总额", drawFont).Height + 1;

                    // 支付方式
                    e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("笔数",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                    // SaleCardStatistics rows follow the payment table layout. A null or empty
                    // list gives the zero row.
                    if (model.SaleCardStatistics != null && model.SaleCardStatistics.Any())
                    {
                        foreach (var item in model.SaleCardStatistics)
                        {
                            e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString(item.number.ToString(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                        }
                    }
                    else
                    {
                        e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 延期总额
                if (model.SysShiftTurnOverParam.IsShiftTurnOverMemberData == 1)
                {
                    // The 延期总额 block repeats the sale card layout under the same member flag.
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("延期总额", drawFont).Height + 1);

                    e.Graphics.DrawString("延期总额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);
                    topHeight += (int)e.Graphics.MeasureString("延期总额", drawFont).Height + 1;

                    // 支付方式
                    e.Graphics.DrawString("支付方式", drawFont, Brushes.Black, marginLeftResult, topHeight);
                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                    e.Graphics.DrawString("笔数",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                    e.Graphics.DrawString("金额",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;

                    // MemberDelayStatistics uses the same rule: one row per entry, or the 合计 zero
                    // row when the list is null or empty.
                    if (model.MemberDelayStatistics != null && model.MemberDelayStatistics.Any())
                    {
                        foreach (var item in model.MemberDelayStatistics)
                        {
                            e.Graphics.DrawString(item.name, drawFont, Brushes.Black, marginLeftResult, topHeight);

                            // 笔数
                            drawRect = new RectangleF(marginLeft,
                                topHeight,
                                (pageWidth - 10),
                                (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                            e.Graphics.DrawString(item.number.ToString(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                CenterTitle);

                            // 金额
                            drawRect = new RectangleF(marginLeftResult,
                                topHeight,
                                (pageWidth - 20),
                                (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                            e.Graphics.DrawString("￥" + item.amount.RemoveZero(),
                                drawFont,
                                Brushes.Black,
                                drawRect,
                                FarFormat);
                            topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                        }
                    }
                    else
                    {
                        e.Graphics.DrawString("合计", drawFont, Brushes.Black, marginLeftResult, topHeight);

                        // 笔数
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 10),
                            (int)e.Graphics.MeasureString("笔数", drawFont).Height + 1);

                        e.Graphics.DrawString("0",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            CenterTitle);

                        // 金额
                        drawRect = new RectangleF(marginLeftResult,
                            topHeight,
                            (pageWidth - 20),
                            (int)e.Graphics.MeasureString("金额", drawFont).Height + 1);

                        e.Graphics.DrawString("￥0.00",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("金额", drawFont).Height + 1;
                    }

                    ///24/48分割线
                    topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);
                }

                // 优惠券核销统计
                drawRect = new RectangleF(marginLeft,
                    topHeight,
                    (pageWidth - 10),
                    (int)e.Graphics.MeasureString("优惠券核销统计", drawFont).Height + 1);

                // The coupon section is not behind any flag, so it prints whenever the receipt
                // body does.
                e.Graphics.DrawString("优惠券核销统计",
                    drawFont,
                    Brushes.Black,
                    drawRect,
                    CenterTitle);
                topHeight += (int)e.Graphics.MeasureString("优惠券核销统计", drawFont).Height + 1;

                // The column header is a single left-aligned text on its own row, with no centre
                // or right cells.
                e.Graphics.DrawString("优惠券(核销数量)", drawFont, Brushes.Black, marginLeftResult, topHeight);
                topHeight += (int)e.Graphics.MeasureString("优惠券(核销数量)", drawFont).Height + 1;

                // Only null is checked here. An empty list prints the header with no rows beneath
                // it, while null prints a row of zeros.
                if (model.ShiftClassConponList != null)
                {
                    // Each coupon produces its wrapped title rows, followed by one blank row.
                    foreach (var item in model.ShiftClassConponList)
                    {
                        // A Title of exactly 合计 gets the colon form. Any other title with TotalNum
                        // 4 reads as the title followed by "  ×  4".
                        string totalName = item.Title + "  ×  " + item.TotalNum;
                        if (item.Title == "合计")
                        {
                            totalName = item.Title + " : " + item.TotalNum;
                        }
                        // The coupon text is wrapped to pageWidth - 10, and each row is placed
                        // through MsgCenter from the current topHeight.
                        var result = GetStringRows(e.Graphics, drawFont, totalName, (pageWidth - 10));
                        foreach (var text in result)
                        {
                            e.Graphics.DrawString(text, drawFont, Brushes.Black, MsgCenter(e, marginLeft, topHeight, pageWidth, drawFont, text), NearFormat);
                            topHeight += (int)e.Graphics.MeasureString(text, drawFont).Height + 1;
                        }

                        // 金额
                        drawRect = new RectangleF(marginLeft,
                            topHeight,
                            (pageWidth - 30),
                            (int)e.Graphics.MeasureString("核销数量", drawFont).Height + 1);

                        // An empty string is drawn, so each coupon is followed by a blank line the
                        // height of "核销数量".
                        e.Graphics.DrawString("",
                            drawFont,
                            Brushes.Black,
                            drawRect,
                            FarFormat);
                        topHeight += (int)e.Graphics.MeasureString("核销数量", drawFont).Height + 1;
                    }
                }
                else
                {
                    // When the list is null, three "0" values go on one row at the left, centre
                    // and right, with box heights measured from "新增" and "核销".
                    e.Graphics.DrawString("0", drawFont, Brushes.Black, marginLeftResult, topHeight);

                    // 笔数
                    drawRect = new RectangleF(marginLeft,
                        topHeight,
                        (pageWidth - 10),
                        (int)e.Graphics.MeasureString("新增", drawFont).Height + 1);

                    e.Graphics.DrawString("0",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        CenterTitle);

                    // 金额
                    drawRect = new RectangleF(marginLeftResult,
                        topHeight,
                        (pageWidth - 20),
                        (int)e.Graphics.MeasureString("核销", drawFont).Height + 1);

                    e.Graphics.DrawString("0",
                        drawFont,
                        Brushes.Black,
                        drawRect,
                        FarFormat);
                    // The zero row's advance is measured from "本金", and then the coupon section's
                    // split line follows.
                    topHeight += (int)e.Graphics.MeasureString("本金", drawFont).Height + 1;
                }

                ///24/48分割线
                topHeight = DrawSplitLine(e, marginLeft, topHeight, pageWidth, pen);

                // The remark section is skipped when the remark is null or empty.
                if (!string.IsNullOrEmpty(model.Remark))
                {
                    //备注模块
                    CenterTitle.Alignment = StringAlignment.Near;
                    // The remark is prefixed with "备注:" and wrapped to the centred column width,
                    // one drawn line per wrapped row.
                    var result = GetStringRows(e.Graphics, drawFont, "备注:" + model.Remark, (pageWidth - 10));
                    // Each wrapped remark row is drawn on its own line and advances by its own
                    // measured height. The receipt ends after the last of these rows.
                    foreach (var text in result)
                    {
                        // CenterTitle now carries Near alignment from the step above, so the
                        // remark rows start at MsgCenter's position just as the NearFormat rows
                        // do.
                        e.Graphics.DrawString(text, drawFont, Brushes.Black, MsgCenter(e, marginLeft, topHeight, pageWidth, drawFont, text), CenterTitle);
                        topHeight += (int)e.Graphics.MeasureString(text, drawFont).Height + 1;
                    }
                }
            }
        }
    }
}
