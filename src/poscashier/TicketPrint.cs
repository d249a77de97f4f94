/*
 * Renders one receipt page with GDI+ when the print document raises PrintPage. The JSON in
 * TicketJson is deserialized into a TicketMsg, checked for the parts the current TicketType needs,
 * and then drawn from top to bottom in a fixed order: logo, header, top fields, a type-specific
 * body chosen by a switch on TicketType, template bottom fields, footer, QR image, support text
 * and an optional trailing dot. One running vertical cursor, int_Y, passes through every section:
 * each drawn row adds its measured height plus one, and helpers such as DrawSplitLine,
 * DrawSplitGoalLine and GetConsumeDrawInfo take the cursor and return the advanced value. The font
 * variable and the sfCenter format are shared and reassigned by section, so a later section that
 * sets neither draws with whatever an earlier one left. Any exception raised inside the drawing is
 * logged and ends the page where it stands.
 */
using log4net;
using Newtonsoft.Json;
using poscashier.DTO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace poscashier
{
    /// <summary>
    /// 调用打印机
    /// </summary>
    public partial class TicketPrint
    {
        /// <summary>
        /// 打印小票
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Runs on the page's Graphics before anything is drawn and sits outside the try block,
            // so an exception thrown here leaves this handler instead of reaching the LoggerHelper
            // call in the catch below.
            SetMonoPrintPageUnit(e.Graphics);
            // Everything that parses or draws lives inside this try. A failure part way through
            // keeps whatever was already drawn on the page, logs the exception and returns,
            // because nothing rethrows.
            try
            {
                // TicketJson is parsed afresh on every PrintPage call, so the page reflects the
                // text as it is at print time. Malformed JSON throws and is handled by the catch
                // at the end; the JSON literal null yields a null object, handled by the test that
                // follows.
                TicketMsg ticketMsg = JsonConvert.DeserializeObject<TicketMsg>(TicketJson);//得到票据的内容

                // Without a message there is nothing to draw, so the handler returns and the page
                // stays empty.
                if (ticketMsg == null)
                {
                    return;
                }
                // The template holds the logo, header, top, bottom, footer, qrcode and support
                // sections that frame every ticket type, so without it the page also stays empty.
                if (ticketMsg.template == null)
                {
                    return;
                }

                // Checks, before any drawing, that the order and detail parts the chosen ticket
                // type reads are present. Types listed in neither group, such as QuickCount and
                // SellingCard, fall through this switch with no check at all.
                switch (TicketType)
                {
                    // For these seven types only the order must be present; where their body code
                    // reads details it tests them for null itself.
                    case TicketTypeEnum.QuickConsume://快速消费
                    case TicketTypeEnum.TopUp://充值
                    case TicketTypeEnum.PointAdjust://积分调整
                    case TicketTypeEnum.MemberDelay://续期
                    case TicketTypeEnum.MemberMoneyWithdrawal:
                    case TicketTypeEnum.MoneyTransfer:
                    case TicketTypeEnum.SelfPay:
                        // An absent order ends the page before the logo, so a partly printed
                        // ticket never results from this case.
                        if (ticketMsg.order == null)
                        {
                            return ;
                        }
                        break;
                    // These nine types need both the order and its details; an absent one of the
                    // two ends the page with nothing drawn.
                    case TicketTypeEnum.GoodsConsume:
                    case TicketTypeEnum.ReturnGoods:
                    case TicketTypeEnum.RedeemGift:
                    case TicketTypeEnum.VenueConsume:
                    case TicketTypeEnum.OilsConsume:
                    case TicketTypeEnum.RechargeCount:
                    case TicketTypeEnum.ConsumeResting:
                    case TicketTypeEnum.Restaurant:
                    case TicketTypeEnum.Redemptionprint:
                        if (ticketMsg.order == null || ticketMsg.details == null)
                        {
                            return ;
                        }
                        break;
                }

                // Left margin 5 and top 10, in the page's graphics units. int_X stays fixed for
                // the whole page while int_Y is the cursor that every section below moves down.
                int int_X = 5;//起始横坐标
                int int_Y = 10;//起始纵坐标

                // The usable receipt width comes from GetPageWidth. Almost every text box below is
                // int_PageWidth - 10 wide starting at int_X, and table columns sit at fractions of
                // this width.
                int int_PageWidth = GetPageWidth();//票据宽度

                // sfCenter is shared by most sections and its Alignment is switched between Center
                // and Near as sections change, so code that draws with it gets whichever alignment
                // was set last. It starts centered for the header.
                StringFormat sfCenter = new StringFormat();//设置字体居中对齐
                sfCenter.Alignment = StringAlignment.Center;

                // Starting font of 11 pt. Sections reassign font often; code that draws without
                // setting it, such as the column headings of the goods tables or the SellingCard
                // body, uses whatever the last assignment was.
                Font font = new Font(FontName, 11);

                //1、打印主体logo
                if (ticketMsg.template.logo != null && !string.IsNullOrEmpty(ticketMsg.template.logo.value))
                {
                    // The logo arrives as base64 text. Text that is not valid base64, or bytes
                    // that are not an image, throw and end the page through the catch.
                    byte[] bs = Convert.FromBase64String(ticketMsg.template.logo.value);
                    Image img = System.Drawing.Image.FromStream(new System.IO.MemoryStream(bs));

                    // Height that keeps the aspect ratio when the image is scaled to the page
                    // width. Example: page width 280 and a 560×200 logo give (280 / 560) × 200 =
                    // 100.
                    int img_y = (int)(((float)int_PageWidth / img.Width) * img.Height);

                    // The destination box starts at x = -1 and is 15 units narrower and 15 units
                    // shorter than the scaled size; with the example above it is 265 wide and 86
                    // high at the current cursor.
                    e.Graphics.DrawImage(img, new Rectangle(-1, int_Y, int_PageWidth - 15, img_y + 1 - 15));

                    // The cursor moves by the full scaled height plus one, 101 in the example, not
                    // by the smaller height actually drawn.
                    int_Y += img_y + 1;
                }

                //2、打印主体header
                if (ticketMsg.template.header != null)
                {
                    // Each header field is wrapped into rows no wider than the text box and each
                    // row is drawn centered in its own box.
                    foreach (TicketField item in ticketMsg.template.header)
                    {
                        // Fields with a null or empty value are skipped entirely and take no
                        // vertical space.
                        if (string.IsNullOrEmpty(item.value))
                        {
                            continue;
                        }

                        // Only the field whose key is exactly "ShopName" gets 11 pt; every other
                        // header field, including one with a null key, is drawn in 9 pt.
                        if("ShopName".Equals(item.key))
                            font = new Font(FontName, 11);
                        else
                            font = new Font(FontName, 9);

                        // GetStringRows receives the Graphics and the font, so where a value is
                        // split depends on its measured width in this font, against the same width
                        // the drawing box uses.
                        List<string> liSteps = GetStringRows(e.Graphics, font, item.value,int_PageWidth-10);

                        foreach (string steptext in liSteps)
                        {
                            // Each row's box is exactly one measured row high plus one, so the
                            // Center alignment only moves text horizontally.
                            e.Graphics.DrawString(steptext, font, Brushes.Black,
                                    new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(steptext, font).Height + 1),
                                    sfCenter);

                            // The cursor advances by the same measured height the box used,
                            // leaving one unit between consecutive rows.
                            int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                        }

                    }
                }

                //2、如果有top
                if (ticketMsg.template.top != null)
                {
                    // Top fields print as "name:value", one box per field. Unlike header and
                    // bottom fields they do not go through GetStringRows, so a long pair is not
                    // split into extra rows and the box stays one measured row high.
                    foreach (TicketField item in ticketMsg.template.top)
                    {
                        if (string.IsNullOrEmpty(item.value))
                        {
                            continue;
                        }

                        font = new Font(FontName, 9);
                        // Once this runs, sfCenter stays left-aligned until the footer and support
                        // sections set it back to Center, so every body section that draws through
                        // sfCenter without setting it lays text flush left.
                        sfCenter.Alignment = StringAlignment.Near;
                        e.Graphics.DrawString(string.Format("{0}:{1}", item.name, item.value), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.value), font).Height + 1),
                            sfCenter);

                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.value), font).Height + 1;
                    }

                }

                // Only ConsumeResting tickets show the hand-card number, and only when HandCode is
                // non-empty. The order is known to be present here because ConsumeResting is in
                // the group that required it above.
                if(TicketType == TicketTypeEnum.ConsumeResting)
                {
                    if (!string.IsNullOrEmpty(ticketMsg.order.HandCode))
                    {
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        e.Graphics.DrawString(string.Format("{0}:{1}", "手牌号", ticketMsg.order.HandCode), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "手牌号", ticketMsg.order.HandCode), font).Height + 1),
                            sfCenter);

                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "手牌号", ticketMsg.order.HandCode), font).Height + 1;
                    }
                }

                // One black pen serves every separator that DrawSplitLine draws below.
                Pen pen = new Pen(Brushes.Black);

                // Separator between the header block and the body. DrawSplitLine returns the
                // cursor below the line, and the result has to be stored back or the next rows
                // would be drawn over the line.
                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);

                // Column cursor for table rows. Each table resets it to int_X before a row and
                // adds fractions of the page width to reach the next column.
                float double_X = int_X;

                // hdDiscountMoney is subtracted from the amount due on ConsumeResting tickets;
                // this method sets it to 0 and never changes it.
                decimal hdDiscountMoney = 0;//会员充值抵金额
                // sfNear is a left-aligned format used for item names. Unlike sfCenter, nothing
                // below changes its alignment.
                StringFormat sfNear = new StringFormat();//
                sfNear.Alignment = StringAlignment.Near;

                RectangleF rect;

                //3、打印主体detail
                switch (TicketType)
                {
                    // Goods-style tickets share one body: a priced goods table, a counting-card
                    // table, the money summary from GetConsumeDrawInfo, one line per payment and
                    // the earned points.
                    case TicketTypeEnum.QuickConsume:
                    case TicketTypeEnum.GoodsConsume:
                    case TicketTypeEnum.SelfPay:
                    case TicketTypeEnum.Restaurant:
                        // With no details both tables are skipped, but the summary, payments and
                        // points below are still printed.
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            //商品消费加上折后价标题

                            if (ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong))
                            {
                                // Column headings appear only if at least one detail is
                                // XiaoFeiShangPin, JiFenDuiHuanShangPin, ChongZhiShangPin or
                                // BuKeDaoTiXianZenSong. double_X still equals int_X here, so the
                                // three columns start at int_X, +0.3 and +0.7 of the width: 5, 89
                                // and 201 for width 280.
                                e.Graphics.DrawString("折后价", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                // If any detail is ChongZhiShangPin the middle heading reads
                                // "数量/时长", because such rows show a charging duration in that
                                // column instead of a count.
                                string name = ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.ChongZhiShangPin) ? "数量/时长" : "数量";
                                e.Graphics.DrawString(name, font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.4f;
                                e.Graphics.DrawString("金额", font, Brushes.Black, double_X, int_Y);

                                // The heading row's height is measured from "商品名称", a text not
                                // drawn in this heading, just to get one row's height in the
                                // current font.
                                int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;
                            }

                            // Selects the same four kinds for the priced rows, keeping the
                            // details' order; CiShuKa details are left for the second table and
                            // other kinds are not printed by this case.
                            List<OrderDetailPrintOutputDto> details = ticketMsg.details.Where(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong).ToList();

                            if (details != null && details.Count > 0)
                            {
                                foreach (OrderDetailPrintOutputDto item in details)
                                {
                                    // Each product takes one or more wrapped name rows across the
                                    // full width, followed by a single row holding price, quantity
                                    // and amount.
                                    string str1 = CommonHelper.GetGoodsName(item);
                                    List<string> liSteps = GetStringRows(e.Graphics,font,str1,int_PageWidth - 10);
                                    foreach (string steptext in liSteps)
                                    {
                                        // MsgCenter supplies the layout box for the row from the
                                        // cursor, page width, font and text; sfNear keeps the name
                                        // flush left.
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);
                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                    // Resets the column cursor for this item's number row, since
                                    // the heading or the previous item left it at the third
                                    // column.
                                    double_X = int_X;
                                    e.Graphics.DrawString(item.DiscountPrice.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.3f;
                                    // Quantity text is Number formatted by RemoveZero with
                                    // MeasureUnit appended when that is not null. For
                                    // ChongZhiShangPin the whole text is replaced by
                                    // ChargingDuration, so no unit is added.
                                    string number = item.Number.RemoveZero();
                                    if (item.GoodsType == (int)GoodsType.ChongZhiShangPin)
                                    {
                                        number = item.ChargingDuration;
                                    }
                                    else if (item.MeasureUnit != null)
                                    {
                                        number += item.MeasureUnit;
                                    }
                                    e.Graphics.DrawString(number, font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.4f;
                                    e.Graphics.DrawString(item.TotalMoney.RemoveZero(), font, Brushes.Black, double_X, int_Y);

                                    // The number row is one row high, measured from the price text
                                    // drawn in its first column.
                                    int_Y += (int)e.Graphics.MeasureString(item.DiscountPrice.RemoveZero(), font).Height + 1;
                                }
                            }

                            // The separator after the priced table uses the same test as its
                            // heading, so a ticket whose details are all counting cards gets no
                            // empty table frame.
                            if (ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong))
                            {
                                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                            }

                            // Second table: counting-card (CiShuKa) details, each showing how many
                            // uses this order covers and how many remain.
                            details = ticketMsg.details.Where(p => p.GoodsType == (int)GoodsType.CiShuKa).ToList();
                            if (details != null && details.Count > 0)
                            {
                                double_X = int_X;
                                // Headings at int_X, +0.3 and +0.6 of the width. The first heading
                                // sits above the wrapped name rows; the number row under each name
                                // leaves that first column blank.
                                e.Graphics.DrawString("商品名称", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString("次数", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString("剩余", font, Brushes.Black, double_X, int_Y);
                                int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;

                                foreach (OrderDetailPrintOutputDto item in details)
                                {
                                    // Card rows show the goods name with "(计次)" appended, wrapped
                                    // like the priced item names.
                                    string str3 = string.Format("{0}({1})", item.GoodsName.ToString(), "计次");
                                    List<string> liSteps = GetStringRows(e.Graphics, font, str3,int_PageWidth-10);

                                    foreach (string steptext in liSteps)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                    // Count is drawn at +0.3 of the width and the remaining figure
                                    // at +0.6, matching the headings.
                                    double_X = int_X;
                                    double_X += int_PageWidth * 0.3f;
                                    string number = item.Number.RemoveZero();
                                    if (item.MeasureUnit != null)
                                    {
                                        number += item.MeasureUnit;
                                    }
                                    e.Graphics.DrawString(number, font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.3f;
                                    // IsLimit equal to 1 prints OverCount as the remaining uses;
                                    // any other value prints "不限次". Either branch advances by one
                                    // row measured in the current font.
                                    if (item.IsLimit == 1)
                                    {
                                        e.Graphics.DrawString(item.OverCount.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString(item.Number.RemoveZero(), font).Height + 1;
                                    }
                                    else
                                    {
                                        e.Graphics.DrawString("不限次", font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString("不限次", font).Height + 1;
                                    }
                                }

                                // The card table gets its own closing separator, drawn only when
                                // it had rows.
                                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                            }
                        }

                        // The summary and payment lines below use 9 pt and left alignment no
                        // matter what the tables used.
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        // Only GoodsConsume prints the total item count here; QuickConsume,
                        // SelfPay and Restaurant go straight to the money summary.
                        if (TicketType == TicketTypeEnum.GoodsConsume)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "商品总数", ticketMsg.order.TotalNum.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "商品总数", ticketMsg.order.TotalNum), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "商品总数", ticketMsg.order.TotalNum), font).Height + 1;
                        }
                        // GetConsumeDrawInfo draws the order's money summary with the given font
                        // and format and returns the advanced cursor, which has to be stored
                        // before the payment lines are placed.
                        int_Y = GetConsumeDrawInfo(e, ticketMsg, int_X, int_Y, int_PageWidth, sfCenter, font, out rect);

                        // Payment lines in this case use 11 pt, larger than the surrounding 9 pt
                        // text. A null Payments list prints no payment lines.
                        if (ticketMsg.order.Payments != null)
                        {
                            font = new Font(FontName, 11);
                            foreach (OrderPaymentPrintOutputDto opay in ticketMsg.order.Payments)
                            {
                                // Cash payments carry the change in PayContent, and the paid line
                                // shows PayAmount plus that change. Example: PayAmount 50 with
                                // PayContent "20" prints the paid line with 70 and then a change
                                // line with 20.
                                if (opay.PaymentName == "现金")
                                {

                                    decimal change = 0m;

                                    if (!string.IsNullOrEmpty(opay.PayContent))
                                    {
                                        // Convert.ToDecimal parses with the current culture and
                                        // throws on text that is not a number, which ends the page
                                        // through the catch.
                                        change = Convert.ToDecimal(opay.PayContent);//找零记录的
                                    }

                                    e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).RemoveZero()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).ToString("f2")), font).Height + 1;

                                    // The change line appears only for a positive change, so an
                                    // exact cash payment shows only the paid line.
                                    if (change > 0)
                                    {
                                        e.Graphics.DrawString(string.Format("{0}找零:{1}", opay.PaymentName, change.RemoveZero()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", opay.PaymentName, change.RemoveZero()), font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", opay.PaymentName, change.ToString("f2")), font).Height + 1;
                                    }
                                }
                                else
                                {
                                    // Any other payment method prints its PayAmount unchanged as
                                    // "name支付:amount".
                                    e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1;
                                }
                            }
                        }

                        // Back to 9 pt for the points line and for later sections that draw
                        // without setting a font.
                        font = new Font(FontName, 9);

                        // Earned points appear only when above zero.
                        if (ticketMsg.order.TotalPoint > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font).Height + 1;
                        }

                        // Closing separator of the goods body; the template bottom fields follow
                        // it.
                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // Return tickets reuse the goods and counting-card tables, then print the item
                    // count, the refunded amount and one refund line per payment.
                    case TicketTypeEnum.ReturnGoods:
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            if (ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong))
                            {
                                // Same three-column heading as the goods case, at 0, 0.3 and 0.7
                                // of the width past the margin; double_X still equals int_X
                                // because nothing earlier in this case moves it.
                                e.Graphics.DrawString("折后价", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                string name = ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.ChongZhiShangPin) ? "数量/时长" : "数量";
                                e.Graphics.DrawString(name, font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.4f;
                                e.Graphics.DrawString("金额", font, Brushes.Black, double_X, int_Y);
                                int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;
                            }
                             
                            // Only the four priced goods kinds appear as rows here, in the order
                            // of the details list.
                            List<OrderDetailPrintOutputDto> details = ticketMsg.details.Where(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong).ToList();

                            if (details != null && details.Count > 0)
                            {
                                foreach (OrderDetailPrintOutputDto item in details)
                                {
                                    string str1 = CommonHelper.GetGoodsName(item);
                                    List<string> liSteps = GetStringRows(e.Graphics, font, str1,int_PageWidth - 10);

                                    foreach (string steptext in liSteps)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                    // Reset to the first column so the price lines up under the
                                    // heading after the wrapped name rows.
                                    double_X = int_X;
                                    e.Graphics.DrawString(item.DiscountPrice.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.3f;
                                    // As in the goods case, ChongZhiShangPin rows show
                                    // ChargingDuration in place of Number and unit.
                                    string number = item.Number.RemoveZero();
                                    if (item.GoodsType == (int)GoodsType.ChongZhiShangPin)
                                    {
                                        number = item.ChargingDuration;
                                    }
                                    else if (item.MeasureUnit != null)
                                    {
                                        number += item.MeasureUnit;
                                    }
                                    e.Graphics.DrawString(number, font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.4f;
                                    e.Graphics.DrawString(item.TotalMoney.RemoveZero(), font, Brushes.Black, double_X, int_Y);

                                    int_Y += (int)e.Graphics.MeasureString(item.DiscountPrice.ToString(), font).Height + 1;
                                }
                            }

                            // The separator follows the priced table only when that table had a
                            // heading.
                            if (ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong))
                            {
                                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                            }

                            // Counting-card details of the return get the same name, count and
                            // remaining layout as in the goods case.
                            details = ticketMsg.details.Where(p => p.GoodsType == (int)GoodsType.CiShuKa).ToList();
                            if (details != null && details.Count > 0)
                            {
                                double_X = int_X;
                                e.Graphics.DrawString("商品名称", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString("次数", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString("剩余", font, Brushes.Black, double_X, int_Y);
                                int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;

                                foreach (OrderDetailPrintOutputDto item in details)
                                {
                                    string str3 = string.Format("{0}({1})", item.GoodsName.ToString(), "计次");
                                    List<string> liSteps = GetStringRows(e.Graphics, font, str3,int_PageWidth - 10);

                                    foreach (string steptext in liSteps)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                    double_X = int_X;
                                    double_X += int_PageWidth * 0.3f;
                                    string number = item.Number.RemoveZero();
                                    if (item.MeasureUnit != null)
                                    {
                                        number += item.MeasureUnit;
                                    }
                                    e.Graphics.DrawString(number, font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.3f;
                                    // IsLimit 1 shows OverCount; any other value shows "不限次".
                                    if (item.IsLimit == 1)
                                    {
                                        e.Graphics.DrawString(item.OverCount.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString(item.Number.RemoveZero(), font).Height + 1;
                                    }
                                    else
                                    {
                                        e.Graphics.DrawString("不限次", font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString("不限次", font).Height + 1;
                                    }
                                }
                                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                            }
                        }

                        // Summary lines for the return use 9 pt and left alignment regardless of
                        // the table font.
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        // The item count is printed even when it is zero, unlike the points line
                        // of the goods case.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "商品数量", ticketMsg.order.TotalNum.RemoveZero()), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "商品数量", ticketMsg.order.TotalNum), font).Height + 1),
                            sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "商品数量", ticketMsg.order.TotalNum), font).Height + 1;

                        // The refunded amount shown is the order's DiscountMoney.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "退款金额", ticketMsg.order.DiscountMoney.RemoveZero()), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "退款金额", ticketMsg.order.DiscountMoney.ToString("f2")), font).Height + 1),
                            sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "退款金额", ticketMsg.order.DiscountMoney.ToString("f2")), font).Height + 1;

                        if (ticketMsg.order.Payments != null)
                        {
                            // Each payment prints as a refund line, "name退款:amount"; cash gets no
                            // change handling here, unlike the sale tickets.
                            foreach (OrderPaymentPrintOutputDto opay in ticketMsg.order.Payments)
                            {
                                e.Graphics.DrawString(string.Format("{0}退款:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font, Brushes.Black,
                                    new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}退款:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1),
                                    sfCenter);
                                int_Y += (int)e.Graphics.MeasureString(string.Format("{0}退款:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1;
                            }
                        }

                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // Gift-redemption tickets: a table of redeemed items with a right-aligned
                    // subtotal under each one, coupon-pack contents, the redeemed quantity and a
                    // single payment-method line.
                    case TicketTypeEnum.RedeemGift:
                    case TicketTypeEnum.Redemptionprint:
                        // Right alignment is used only for the per-item subtotal text in this
                        // case.
                        StringFormat sfFar = new StringFormat();//设置字体向右对齐
                        sfFar.Alignment = StringAlignment.Far;
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            if (ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.QuanBao))
                            {
                                // Headings appear only when some detail is XiaoFeiShangPin,
                                // JiFenDuiHuanShangPin or QuanBao. The subtotal heading sits at
                                // int_X + 0.7 × width + 18, which is 5 + 196 + 18 = 219 for width
                                // 280.
                                e.Graphics.DrawString("兑换名称(数量)", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.7f;
                                double_X += 18;
                                e.Graphics.DrawString("小计", font, Brushes.Black, double_X, int_Y);
                                int_Y += (int)e.Graphics.MeasureString("兑换名称(数量)", font).Height + 1;
                            }

                            // The rows use the same three kinds as the heading test, in list
                            // order.
                            List<OrderDetailPrintOutputDto> details = ticketMsg.details.Where(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                     p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                     p.GoodsType == (int)GoodsType.QuanBao).ToList(); ;
                            if (details != null && details.Count > 0)
                            {
                                foreach (OrderDetailPrintOutputDto item in details)
                                {
                                    // Item label is the goods name from CommonHelper.GetGoodsName
                                    // followed by "（×n）" with the quantity. A QuanBao that has
                                    // coupon details uses the raw GoodsName tagged "(券包)" instead,
                                    // so a Number of 2 reads "name(券包)（×2）".
                                    string str1 = CommonHelper.GetGoodsName(item) + "（×" + item.Number.RemoveZero() + "）";

                                    if (item.GoodsType == (int)GoodsType.QuanBao && item.ConponDetail != null)
                                    {
                                        str1 = string.Format("{0}({1})", item.GoodsName, "券包") + "（×" + item.Number.RemoveZero() + "）";
                                    }

                                    // ExchangeType picks the subtotal form: 0 points, 1 money, 2
                                    // points plus money. If RemoveZero renders TotalPoint 100 and
                                    // TotalMoney 5 as "100" and "5", type 2 gives "100积分+5元". Any
                                    // other type leaves the text "0".
                                    string total = "0";
                                    switch(item.ExchangeType)
                                    {
                                        //兑换类型 0-积分，1-金额，2-积分+金额
                                        case 0:
                                            total = item.TotalPoint.RemoveZero() + "积分";
                                            break;
                                        case 1:
                                            total = item.TotalMoney.RemoveZero() + "元";
                                            break;
                                        case 2:
                                            total = item.TotalPoint.RemoveZero() + "积分+" + item.TotalMoney.RemoveZero() + "元";
                                            break;
                                    }
                                    // The item label is wrapped and drawn left-aligned before the
                                    // coupon list and the subtotal.
                                    List<string> liSteps = GetStringRows(e.Graphics, font, str1,int_PageWidth - 10);
                                    foreach (string steptext in liSteps)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                    // Resets the column cursor so the coupon lines start at the
                                    // left margin.
                                    double_X = int_X;

                                    // Coupon-pack items list their coupons under a "券包明细：" line,
                                    // one coupon per row indented by two spaces.
                                    if (item.GoodsType == (int)GoodsType.QuanBao && item.ConponDetail != null)
                                    {
                                        e.Graphics.DrawString("券包明细：", font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString("券包明细：", font).Height + 1;

                                        // multiplier scales every coupon count. It stays 1 unless
                                        // ExchangeConpon holds a non-empty JSON list, in which
                                        // case the first entry's ExchangeNum is used and later
                                        // entries are not read.
                                        int multiplier = 1;

                                        if (!string.IsNullOrEmpty(item.ExchangeConpon))
                                        {
                                            // ExchangeConpon is parsed on every print; invalid
                                            // JSON throws and ends the page through the catch.
                                            List<ConponDetailPrintOutDto> ConponDetail = JsonConvert.DeserializeObject<List<ConponDetailPrintOutDto>>(item.ExchangeConpon);

                                            if(ConponDetail.Any())
                                            {
                                                multiplier = ConponDetail[0].ExchangeNum;
                                            }
                                        }

                                        // Each coupon line reads "  name×k" with k the coupon's
                                        // ExchangeNum times multiplier: multiplier 3 and
                                        // ExchangeNum 2 print ×6.
                                        foreach (ConponDetailPrintOutDto citem in item.ConponDetail)
                                        {
                                            string str2 = "  " +
                                                          citem.ConponName +
                                                          "×" + (citem.ExchangeNum * multiplier).ToString();
                                            e.Graphics.DrawString(str2, font, Brushes.Black, double_X, int_Y);
                                            int_Y += (int)e.Graphics.MeasureString(str2, font).Height + 1;
                                        }
                                    }

                                    // The subtotal text is wrapped, and each row is placed by
                                    // MsgCenter with the width reduced by 5, then aligned to the
                                    // right edge of that box by sfFar.
                                    List<string> liSteps2 = GetStringRows(e.Graphics, font, total,int_PageWidth - 10);
                                    foreach (string steptext in liSteps2)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth - 5, font, steptext), sfFar);
                                        // Each subtotal row advances by the height of "小计" in the
                                        // current font, one row per wrapped piece.
                                        int_Y += (int)e.Graphics.MeasureString("小计", font).Height + 1;
                                    }
                                }
                            }

                            // Separator after the redemption table, drawn under the same test as
                            // its heading.
                            if (ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.QuanBao))
                            {
                                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                            }
                        }

                        // Quantity and payment lines use 9 pt, left-aligned.
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        // The redeemed quantity is printed even when zero.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "兑换数量", ticketMsg.order.TotalNum.RemoveZero()), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "兑换数量", ticketMsg.order.TotalNum), font).Height + 1),
                            sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "兑换数量", ticketMsg.order.TotalNum), font).Height + 1;


                        // way collects every payment into one text that is wrapped and printed as
                        // a single labelled entry.
                        string way = string.Empty;//支付方式
                        // ExchangeType 3 on the order is printed as "免费" with no payment lines.
                        // For any other type, a missing Payments list gives no payment lines.
                        if(ticketMsg.order.ExchangeType != 3)
                        {
                            foreach (OrderPaymentPrintOutputDto opay in ticketMsg.order.Payments ?? new List<OrderPaymentPrintOutputDto>())
                            {
                                // A WeChat payment of zero or less on an order with ExchangeType 1
                                // adds only "-", with no trailing semicolon; any other payment
                                // adds "name:amount;". Example: cash 10 then WeChat 5 give
                                // "现金:10;微信支付:5;" if RemoveZero renders 10 and 5 that way.
                                if (opay.PaymentName == "微信支付" && opay.PayAmount <= 0 && ticketMsg.order.ExchangeType == 1)
                                {
                                    way += "-";
                                }
                                else
                                {
                                    way += opay.PaymentName + ":" + opay.PayAmount.RemoveZero() + ";";
                                }
                            }
                        }
                        else
                        {
                            way += "免费";
                        }
                        

                        // The collected text is prefixed with its label; with no payments under a
                        // non-3 type it ends up as just the label and a colon.
                        way = string.Format("{0}:{1}", "支付方式", way);

                        // Wrapped like item names, so a long list of payment methods spans several
                        // rows.
                        List<string> liSteps1 = GetStringRows(e.Graphics, font, way,int_PageWidth - 10);
                        foreach (string steptext in liSteps1)
                        {
                            e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                            int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                        }

                        // Closing separator of the redemption body.
                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // Venue tickets print one block per venue detail (times, timed and overtime
                    // charges, subtotal, goods bought there, per-venue payments), then order-level
                    // amounts, payments and points.
                    case TicketTypeEnum.VenueConsume:
                        // allpay sums TotalMoney of every venue detail with IsPay equal to 1,
                        // whether or not it has overtime; it feeds the paid and remaining lines
                        // printed for order Type -1.
                        decimal allpay = 0m;//已付金额
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            if (ticketMsg.details != null)
                            {
                                // Counts down through the details so the separator between venues
                                // is skipped after the last one.
                                int detailsCount = ticketMsg.details.Count;
                                foreach (OrderDetailPrintOutputDto item in ticketMsg.details)
                                {
                                    // disLimit holds this venue's already-paid charge and is used
                                    // only for this venue's remaining-due line.
                                    decimal disLimit = 0m;
                                    font = new Font(FontName, 9);
                                    sfCenter.Alignment = StringAlignment.Near;
                                    // Venue lines are drawn in 9 pt, left-aligned, one row each.
                                    e.Graphics.DrawString(string.Format("场地:{0}", item.VenueName), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("场地:{0}", item.VenueName), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("场地:{0}", item.VenueName), font).Height + 1;

                                    // StartTime and EndTime are turned to text and passed through
                                    // ToDate before display.
                                    e.Graphics.DrawString(string.Format("开始时间:{0}", item.StartTime.ToString().ToDate()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("开始时间:{0}", item.StartTime.ToString().ToDate()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("开始时间:{0}", item.StartTime.ToString().ToDate()), font).Height + 1;
                                    e.Graphics.DrawString(string.Format("结束时间:{0}", item.EndTime.ToString().ToDate()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("结束时间:{0}", item.EndTime.ToString().ToDate()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("结束时间:{0}", item.EndTime.ToString().ToDate()), font).Height + 1;

                                    // Overtime details exist only when OutTimeLength is non-empty;
                                    // then the timed length and charge, the overtime length and
                                    // the overtime charge are printed. Without it, the paid charge
                                    // is still counted but no charge lines appear.
                                    if(!string.IsNullOrEmpty(item.OutTimeLength))
                                    {
                                        e.Graphics.DrawString(string.Format("限时时长:{0}", item.TimeLength), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("限时时长:{0}", item.TimeLength), font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("限时时长:{0}", item.TimeLength), font).Height + 1;

                                        if(item.IsPay == 1)
                                        {
                                            // A paid timed charge is tagged "(已支付)" and added to
                                            // both allpay and disLimit. TotalMoney here is shown
                                            // through ToString rather than RemoveZero, so it keeps
                                            // the decimal's own digits.
                                            e.Graphics.DrawString(string.Format("限时收费:{0}(已支付)", item.TotalMoney.ToString()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("限时收费:{0}(已支付)", item.TotalMoney.ToString()), font).Height + 1),
                                            sfCenter);
                                            int_Y += (int)e.Graphics.MeasureString(string.Format("限时收费:{0}(已支付)", item.TotalMoney.ToString()), font).Height + 1;
                                            allpay += item.TotalMoney;
                                            disLimit += item.TotalMoney;
                                        }
                                        else
                                        {
                                            // An unpaid timed charge is shown without the tag and
                                            // is not added to either running total.
                                            e.Graphics.DrawString(string.Format("限时收费:{0}", item.TotalMoney.ToString()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("限时收费:{0}", item.TotalMoney.ToString()), font).Height + 1),
                                            sfCenter);
                                            int_Y += (int)e.Graphics.MeasureString(string.Format("限时收费:{0}", item.TotalMoney.ToString()), font).Height + 1;
                                        }

                                        e.Graphics.DrawString(string.Format("超时时长:{0}", item.OutTimeLength), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("超时时长:{0}", item.OutTimeLength), font).Height + 1),
                                        sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("超时时长:{0}", item.OutTimeLength), font).Height + 1;

                                        // The overtime charge is printed as is and never counted
                                        // as paid.
                                        e.Graphics.DrawString(string.Format("超时收费:{0}", item.OutTotalMoney.ToString()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("超时收费:{0}", item.OutTotalMoney.ToString()), font).Height + 1),
                                        sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("超时收费:{0}", item.OutTotalMoney.ToString()), font).Height + 1;


                                    }
                                    else
                                    {
                                        // Without overtime, a venue with IsPay equal to 1 still
                                        // adds its TotalMoney to both running totals, though no
                                        // charge line is printed.
                                        if (item.IsPay == 1)
                                        {
                                            allpay += item.TotalMoney;
                                            disLimit += item.TotalMoney; ;
                                        }
                                    }

                                    // Total duration is printed for every venue, overtime or not.
                                    e.Graphics.DrawString(string.Format("总时长:{0}", item.TotalTimeLength.ToString()), font, Brushes.Black,
                                    new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("总时长:{0}", item.TotalTimeLength.ToString()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("总时长:{0}", item.TotalTimeLength.ToString()), font).Height + 1;

                                    // 金额小计 shows SumTotalMoney before this venue's goods are added
                                    // below, so it can differ from the 合计 line printed after the
                                    // goods.
                                    e.Graphics.DrawString(string.Format("金额小计:{0}", item.SumTotalMoney.RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("金额小计:{0}", item.SumTotalMoney.RemoveZero()), font).Height + 1),
                                        sfCenter);

                                    int_Y += (int)e.Graphics.MeasureString(string.Format("金额小计:{0}", item.SumTotalMoney.RemoveZero()), font).Height + 1;

                                    // Goods bought at this venue come from the venue detail's own
                                    // Details list, not from the order's details.
                                    List<OrderDetailPrintOutputDto> details = item.Details;
                                    if (details != null && details.Count > 0)
                                    {
                                        // With goods present, DrawSplitGoalLine divides the venue
                                        // lines from the goods and returns the new cursor.
                                        int_Y = DrawSplitGoalLine(e, int_X, int_Y, int_PageWidth);
                                    }
                                    else
                                    {
                                        // An empty list replaces null so the filter and tests
                                        // below need no null checks; with no goods the divider
                                        // still appears when order Type is above 0.
                                        details = new List<OrderDetailPrintOutputDto>();

                                        if (ticketMsg.order.Type > 0)
                                        { 
                                            int_Y = DrawSplitGoalLine(e, int_X, int_Y, int_PageWidth);
                                        }
                                    }

                                    // Venue goods use three kinds (no ChongZhiShangPin) in an
                                    // offset layout: price at +0.1, quantity at +0.4 and amount at
                                    // +0.6 of the width, i.e. 33, 117 and 173 for width 280.
                                    List<OrderDetailPrintOutputDto> goodsDetails = details.Where(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong).ToList();

                                    if (goodsDetails != null && goodsDetails.Count > 0)
                                    {
                                        foreach (OrderDetailPrintOutputDto item1 in goodsDetails)
                                        {
                                            // Goods names are wrapped and drawn flush left before
                                            // each good's number row.
                                            List<string> liSteps = GetStringRows(e.Graphics, font, CommonHelper.GetGoodsName(item1),int_PageWidth - 10);
                                            foreach (string steptext1 in liSteps)
                                            {
                                                e.Graphics.DrawString(steptext1, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext1), sfNear);
                                                int_Y += (int)e.Graphics.MeasureString(steptext1, font).Height + 1;
                                            }

                                            double_X = int_X;
                                            double_X += int_PageWidth * 0.1f;
                                            e.Graphics.DrawString(item1.DiscountPrice.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                            double_X += int_PageWidth * 0.3f;
                                            string number = item1.Number.RemoveZero();
                                            if (item1.MeasureUnit != null)
                                            {
                                                number += item1.MeasureUnit;
                                            }
                                            e.Graphics.DrawString(number, font, Brushes.Black, double_X, int_Y);
                                            double_X += int_PageWidth * 0.2f;
                                            e.Graphics.DrawString(item1.TotalMoney.RemoveZero(), font, Brushes.Black, double_X, int_Y);

                                            int_Y += (int)e.Graphics.MeasureString(item1.DiscountPrice.ToString(), font).Height + 1;

                                            // Each good's TotalMoney is added into the venue's
                                            // SumTotalMoney on the deserialized object itself.
                                            // Example: a subtotal of 60 with goods of 10 and 15
                                            // becomes 85, which the 合计 line below then shows.
                                            item.SumTotalMoney += item1.TotalMoney;
                                        }
                                    }

                                    // 合计 and the divider above it appear only for venues that had
                                    // goods.
                                    if (details != null && details.Count > 0)
                                    {
                                        int_Y = DrawSplitGoalLine(e, int_X, int_Y, int_PageWidth);

                                        e.Graphics.DrawString(string.Format("合计:{0}", item.SumTotalMoney.RemoveZero()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("合计:{0}", item.SumTotalMoney.RemoveZero()), font).Height + 1),
                                            sfCenter);

                                        int_Y += (int)e.Graphics.MeasureString(string.Format("合计:{0}", item.SumTotalMoney.RemoveZero()), font).Height + 1;
                                    }

                                    // Per-venue payments and remaining due print only when this
                                    // venue is paid, the order has more than one venue detail, and
                                    // order Type is negative.
                                    if (item.IsPay == 1 && ticketMsg.details.Count> 1  && ticketMsg.order.Type < 0)
                                    {
                                        foreach (OrderPaymentPrintOutputDto opay in item.Payments)
                                        {
                                            e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font, Brushes.Black,
                                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1),
                                                sfCenter);

                                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1;
                                        }

                                        // Remaining due is the venue's updated SumTotalMoney minus
                                        // what was already paid for it: with the example above and
                                        // a paid timed charge of 40, 85 - 40 = 45.
                                        decimal pay = item.SumTotalMoney - disLimit;

                                        e.Graphics.DrawString(string.Format("剩余应付:{0}", pay.RemoveZero()), font, Brushes.Black,
                                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("剩余应付:{0}", pay.RemoveZero()), font).Height + 1),
                                                sfCenter);

                                        int_Y += (int)e.Graphics.MeasureString(string.Format("剩余应付:{0}", pay.RemoveZero()), font).Height + 1;
                                    }

                                    // Separator between venues only; the last venue is closed by
                                    // the unconditional separator after the loop.
                                    detailsCount--;
                                    if (detailsCount > 0)
                                    {
                                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                                    }
                                }
                            }
                        }
                        // This separator is drawn even when the order had no venue details.
                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);

                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        // isOK records whether any summary line was printed, so the closing
                        // separator is skipped when the summary is empty.
                        bool isOK = false;
                        if (ticketMsg.order.TotalMoney > 0)
                        {
                            isOK = true;
                            // The consumed amount is shown only when positive.
                            e.Graphics.DrawString(string.Format("{0}:{1}", "消费金额", ticketMsg.order.TotalMoney.RemoveZero()), font, Brushes.Black,
                                   new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "消费金额", ticketMsg.order.TotalMoney), font).Height + 1),
                                   sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "消费金额", ticketMsg.order.TotalMoney), font).Height + 1;
                        }

                        // Sum of ActivityAmount, CouponAmount, ZeroAmount and SingleAmount;
                        // RebateMoney is printed below but not part of this sum. Example: 10 + 5 +
                        // 0.5 + 0 = 15.5.
                        decimal allDiscount = ticketMsg.order.ActivityAmount + ticketMsg.order.CouponAmount + ticketMsg.order.ZeroAmount + ticketMsg.order.SingleAmount;
                        // A positive discount sum alone is enough for the closing separator, even
                        // though each discount line below has its own test.
                        if (allDiscount > 0)
                        {
                            isOK = true;
                        }

                        // Each discount line that follows is printed only when its own amount is
                        // above zero.
                        if (ticketMsg.order.RebateMoney > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "折扣优惠", ticketMsg.order.RebateMoney.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折扣优惠", ticketMsg.order.RebateMoney.ToString("f2")), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折扣优惠", ticketMsg.order.RebateMoney), font).Height + 1;
                        }
                        if (ticketMsg.order.SingleAmount > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "整单优惠", ticketMsg.order.SingleAmount.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "整单优惠", ticketMsg.order.SingleAmount.ToString("f2")), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "整单优惠", ticketMsg.order.SingleAmount), font).Height + 1;
                        }

                        if (ticketMsg.order.ZeroAmount > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "抹零优惠", ticketMsg.order.ZeroAmount.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "抹零优惠", ticketMsg.order.ZeroAmount.ToString("f2")), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "抹零优惠", ticketMsg.order.ZeroAmount.ToString("f2")), font).Height + 1;
                        }

                        if (ticketMsg.order.ActivityAmount > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "活动优惠", ticketMsg.order.ActivityAmount.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "活动优惠", ticketMsg.order.ActivityAmount.ToString("f2")), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "活动优惠", ticketMsg.order.ActivityAmount.ToString("f2")), font).Height + 1;
                        }

                        if (ticketMsg.order.CouponAmount > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "优惠券优惠", ticketMsg.order.CouponAmount.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠券优惠", ticketMsg.order.CouponAmount.ToString("f2")), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠券优惠", ticketMsg.order.CouponAmount.ToString("f2")), font).Height + 1;
                        }

                        // For order Type -1 the summary shows what was paid and what remains:
                        // DiscountMoney minus the discount sum minus allpay. Example: 100 - 15.5 -
                        // 30 = 54.5; a result of zero or less prints no remaining line.
                        if ( ticketMsg.order.Type == -1)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "已付金额", allpay.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "已付金额", allpay.RemoveZero()), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "已付金额", allpay.ToString("f2")), font).Height + 1;

                            decimal unPay = ticketMsg.order.DiscountMoney - allDiscount - allpay;
                            if (unPay > 0)
                            {
                                e.Graphics.DrawString(string.Format("{0}:{1}", "剩余应付", unPay.RemoveZero()), font, Brushes.Black,
                                    new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "剩余应付", unPay.RemoveZero()), font).Height + 1),
                                    sfCenter);
                                int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "剩余应付", unPay.ToString("f2")), font).Height + 1;
                            }
                        }

                        // For Type above -1 the amount due is DiscountMoney less the discount sum,
                        // e.g. 100 - 15.5 = 84.5, shown only when positive. A Type below -1 prints
                        // neither this line nor the Type -1 lines.
                        decimal hdPayM = ticketMsg.order.DiscountMoney - allDiscount;
                        if (hdPayM > 0 && ticketMsg.order.Type > -1)
                        {
                            isOK = true;
                            e.Graphics.DrawString(string.Format("{0}:{1}", "应付金额", hdPayM.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "应付金额", hdPayM.ToString("f2")), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "应付金额", hdPayM.ToString("f2")), font).Height + 1;
                        }

                        // A non-empty Payments list sets isOK even when every amount is zero,
                        // while only payments with a positive amount are printed.
                        if (ticketMsg.order.Payments != null && ticketMsg.order.Payments.Count > 0)
                        {
                            isOK = true;
                            foreach (OrderPaymentPrintOutputDto payment in ticketMsg.order.Payments)
                            {
                                if (payment.PayAmount > 0)
                                {
                                    // Cash shows PayAmount plus the change from PayContent:
                                    // PayAmount 84.5 with PayContent "15.5" prints a paid line of
                                    // 100 and a change line of 15.5.
                                    if (payment.PaymentName == "现金")
                                    {
                                        decimal change = 0m;

                                        if (!string.IsNullOrEmpty(payment.PayContent))
                                        {
                                            change = Convert.ToDecimal(payment.PayContent);
                                        }

                                        e.Graphics.DrawString(string.Format("{0}支付:{1}", payment.PaymentName, (payment.PayAmount + change).RemoveZero()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", payment.PaymentName, (payment.PayAmount + change).RemoveZero()), font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", payment.PaymentName, (payment.PayAmount + change).ToString("f2")), font).Height + 1;

                                        if (change > 0)
                                        {
                                            e.Graphics.DrawString(string.Format("{0}找零:{1}", payment.PaymentName, change.RemoveZero()), font, Brushes.Black,
                                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", payment.PaymentName, change.RemoveZero()), font).Height + 1),
                                                sfCenter);
                                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", payment.PaymentName, change.ToString("f2")), font).Height + 1;
                                        }
                                    }
                                    else
                                    {
                                        e.Graphics.DrawString(string.Format("{0}支付:{1}", payment.PaymentName, payment.PayAmount.RemoveZero()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", payment.PaymentName, payment.PayAmount.ToString("f2")), font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", payment.PaymentName, payment.PayAmount.ToString("f2")), font).Height + 1;
                                    }
                                }
                            }
                        }

                        // Earned points appear only when above zero and also mark the summary as
                        // non-empty.
                        if (ticketMsg.order.TotalPoint > 0)
                        {
                            isOK = true;
                            e.Graphics.DrawString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font).Height + 1;
                        }

                        // Closes the venue body only when at least one summary line was printed.
                        if (isOK)
                        {
                            int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        }
                        break;
                    // Fuel tickets: for each detail, optional activity text and then gun, product,
                    // unit price and quantity lines, each printed only when its IsShow flag is 0
                    // and drawn at the size its matching Size setting picks.
                    case TicketTypeEnum.OilsConsume:

                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            font = new Font(FontName, 9);
                            sfCenter.Alignment = StringAlignment.Near;

                            foreach (OrderDetailPrintOutputDto item in ticketMsg.details)
                            {
                                //活动信息
                                if (!string.IsNullOrEmpty(item.ActivityInfo))
                                {
                                    // Activity text is prefixed with "今日活动:" and wrapped, then
                                    // drawn left-aligned through sfCenter.
                                    string actInfo = "今日活动:" + item.ActivityInfo;

                                    List<string> liSteps = GetStringRows(e.Graphics, font, actInfo,int_PageWidth - 10);

                                    foreach (string steptext in liSteps)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(steptext, font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                }

                                //油枪
                                if (ticketMsg.IsShowOilGun == 0)
                                {
                                    // Size 0, 1 and 2 map to 9, 13 and 16 pt; any other value
                                    // keeps whichever font was set last, which may be a size
                                    // chosen by an earlier line of this ticket.
                                    switch (ticketMsg.OilGunSize)
                                    {
                                        case 0:
                                            font = new Font(FontName, 9);
                                            break;
                                        case 1:
                                            font = new Font(FontName, 13);
                                            break;
                                        case 2:
                                            font = new Font(FontName, 16);
                                            break;
                                    }

                                    // Gun number line, one row high in the chosen font.
                                    e.Graphics.DrawString(string.Format("{0}:{1}", "油枪", item.OilGunNum), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "油枪", item.OilGunNum), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "油枪", item.OilGunNum), font).Height + 1;
                                }

                                //油品
                                if (ticketMsg.IsShowOils == 0)
                                {
                                    // The gun and product blocks do not reset the font after
                                    // drawing, so their size carries into the next line that does
                                    // not set its own.
                                    switch (ticketMsg.OilsSize)
                                    {
                                        case 0:
                                            font = new Font(FontName, 9);
                                            break;
                                        case 1:
                                            font = new Font(FontName, 13);
                                            break;
                                        case 2:
                                            font = new Font(FontName, 16);
                                            break;
                                    }

                                    // Product name line, drawn at the product size.
                                    e.Graphics.DrawString(string.Format("{0}:{1}", "油品", item.GoodsName), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "油品", item.GoodsName), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "油品", item.GoodsName), font).Height + 1;
                                }

                                //单价
                                if (ticketMsg.IsShowPrice == 0)
                                {
                                    switch (ticketMsg.PriceSize)
                                    {
                                        case 0:
                                            font = new Font(FontName, 9);
                                            break;
                                        case 1:
                                            font = new Font(FontName, 13);
                                            break;
                                        case 2:
                                            font = new Font(FontName, 16);
                                            break;
                                    }

                                    // Unit price reads "单价:price元/unit" using the detail's own
                                    // MeasureUnit.
                                    e.Graphics.DrawString(string.Format("{0}:{1}", "单价", item.Price.RemoveZero() + "元/" + item.MeasureUnit), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "单价", item.Price.ToString() + "元/" + item.MeasureUnit), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "单价", item.Price.ToString() + "元/" + item.MeasureUnit), font).Height + 1;

                                    // A second, discounted price line appears only when
                                    // DiscountPrice differs from Price.
                                    if (item.DiscountPrice != item.Price)
                                    {
                                        e.Graphics.DrawString(string.Format("{0}:{1}", "折后单价", item.DiscountPrice.RemoveZero() + "元/" + item.MeasureUnit), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折后单价", item.DiscountPrice.ToString() + "元/" + item.MeasureUnit), font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折后单价", item.DiscountPrice.ToString() + "元/" + item.MeasureUnit), font).Height + 1;
                                    }
                                    // Resets to 9 pt so the price size does not carry into the
                                    // quantity or the next detail.
                                    font = new Font(FontName, 9);
                                }

                                //数量
                                if (ticketMsg.IsShowNum == 0)
                                {
                                    switch (ticketMsg.NumSize)
                                    {
                                        case 0:
                                            font = new Font(FontName, 9);
                                            break;
                                        case 1:
                                            font = new Font(FontName, 13);
                                            break;
                                        case 2:
                                            font = new Font(FontName, 16);
                                            break;
                                    }

                                    // Quantity reads "数量:number unit", drawn at the quantity size.
                                    e.Graphics.DrawString(string.Format("{0}:{1}", "数量", item.Number.RemoveZero() + item.MeasureUnit), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "数量", item.Number.ToString() + item.MeasureUnit), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "数量", item.Number.ToString() + item.MeasureUnit), font).Height + 1;
                                    // Resets to 9 pt after the quantity line.
                                    font = new Font(FontName, 9);
                                }
                            }
                            // Separator after the fuel details, drawn only when there were
                            // details.
                            int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        }

                        // Giveaway table with the name at the margin and the count at half the
                        // width, 145 for width 280; double_X still equals int_X on entry because
                        // this case has not moved it before.
                        if (ticketMsg.giveaway != null && ticketMsg.giveaway.Any())
                        {
                            font = new Font(FontName, 9);
                            sfCenter.Alignment = StringAlignment.Near;
                            e.Graphics.DrawString("赠品名称", font, Brushes.Black, double_X, int_Y);
                            double_X += int_PageWidth * 0.5f;
                            e.Graphics.DrawString("数量", font, Brushes.Black, double_X, int_Y);
                            int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;

                            foreach (GiveawayInfoOutputDto gitem in ticketMsg.giveaway)
                            {
                                // Names come from CommonHelper.GetGoodsNameStr with the giveaway's
                                // name and type, wrapped like other item names.
                                List<string> liSteps = GetStringRows(e.Graphics, font, CommonHelper.GetGoodsNameStr(gitem.GoodsName, gitem.GoodsType),int_PageWidth - 10);

                                foreach (string steptext in liSteps)
                                {
                                    e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                    int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                }

                                double_X = int_X;
                                double_X += int_PageWidth * 0.5f;
                                // GiveawayNum prints through ToString; each count row is one row
                                // high, measured from "商品名称".
                                e.Graphics.DrawString(gitem.GiveawayNum.ToString(), font, Brushes.Black, double_X, int_Y);

                                int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;
                            }
                            // Closes the giveaway table, drawn only when there were giveaways.
                            int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        }

                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;

                        // Money summary for the fuel ticket, drawn in 9 pt and left-aligned; the
                        // returned cursor is stored before the payment lines.
                        int_Y = GetConsumeDrawInfo(e, ticketMsg, int_X, int_Y, int_PageWidth, sfCenter, font, out rect);

                        // Fuel payment lines stay at 9 pt, unlike the 11 pt payments of the goods
                        // case.
                        if (ticketMsg.order.Payments != null)
                        {
                            foreach (OrderPaymentPrintOutputDto opay in ticketMsg.order.Payments)
                            {
                                // Cash again shows PayAmount plus the change and then a separate
                                // change line when the change is positive.
                                if (opay.PaymentName == "现金")
                                {
                                    decimal change = 0m;

                                    if (!string.IsNullOrEmpty(opay.PayContent))
                                    {
                                        change = Convert.ToDecimal(opay.PayContent);
                                    }

                                    e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).RemoveZero()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).ToString("f2")), font).Height + 1;

                                    if (change > 0)
                                    {
                                        e.Graphics.DrawString(string.Format("{0}找零:{1}", opay.PaymentName, change.RemoveZero()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", opay.PaymentName, change.RemoveZero()), font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", opay.PaymentName, change.ToString("f2")), font).Height + 1;
                                    }
                                }
                                else
                                {
                                    e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1;
                                }
                            }
                        }

                        // Earned points only when above zero, then the closing separator.
                        if (ticketMsg.order.TotalPoint > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font).Height + 1;
                        }

                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // Top-up tickets: recharge amount, optional bonus money, credited amount, one
                    // line per payment and optional bonus points; no details are read.
                    case TicketTypeEnum.TopUp:
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        // The recharge amount shown is the order's TotalMoney.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "充值金额", ticketMsg.order.TotalMoney.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "充值金额", ticketMsg.order.TotalMoney.ToString("f2")), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "充值金额", ticketMsg.order.TotalMoney.ToString("f2")), font).Height + 1;

                        // Bonus money is shown only when above zero.
                        if (ticketMsg.order.GiveMoney > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "赠送金额", ticketMsg.order.GiveMoney.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "赠送金额", ticketMsg.order.GiveMoney.ToString("f2")), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "赠送金额", ticketMsg.order.GiveMoney.ToString("f2")), font).Height + 1;
                        }

                        // The credited amount, RealMoney, is always printed.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "到账金额", ticketMsg.order.RealMoney.RemoveZero()), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "到账金额", ticketMsg.order.RealMoney.ToString("f2")), font).Height + 1),
                            sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "到账金额", ticketMsg.order.RealMoney.ToString("f2")), font).Height + 1;

                        if (ticketMsg.order.Payments != null)
                        {
                            // Each payment prints its method and amount; cash change is not shown
                            // on top-up tickets.
                            foreach (OrderPaymentPrintOutputDto opay in ticketMsg.order.Payments)
                            {
                                e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font, Brushes.Black,
                                    new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1),
                                    sfCenter);
                                int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1;
                            }
                        }

                        // Bonus points are shown only when above zero.
                        if (ticketMsg.order.GivePoint > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.GivePoint.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.GivePoint.RemoveZero()), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.GivePoint.RemoveZero()), font).Height + 1;
                        }

                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // Recharge-count tickets list every detail regardless of GoodsType, with
                    // price, count and amount columns at 0, 0.3 and 0.6 of the width past the
                    // margin.
                    case TicketTypeEnum.RechargeCount:
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            double_X = int_X;
                            // This heading is drawn whenever there are details; the type test used
                            // by the goods tables is not applied here.
                            e.Graphics.DrawString("折后价", font, Brushes.Black, double_X, int_Y);
                            double_X += int_PageWidth * 0.3f;
                            e.Graphics.DrawString("数量", font, Brushes.Black, double_X, int_Y);
                            double_X += int_PageWidth * 0.3f;
                            e.Graphics.DrawString("金额", font, Brushes.Black, double_X, int_Y);
                            int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;
                            
                            foreach (OrderDetailPrintOutputDto item in ticketMsg.details)
                            {
                                // Names here are the raw GoodsName, not CommonHelper.GetGoodsName.
                                List<string> liSteps = GetStringRows(e.Graphics, font, item.GoodsName,int_PageWidth - 10);

                                foreach (string steptext in liSteps)
                                {
                                    e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                    int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                }

                                double_X = int_X;
                                e.Graphics.DrawString(item.DiscountPrice.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                string msg = "";
                                // IsLimit equal to 1 shows Number with its unit; any other value
                                // shows "不限次".
                                if (item.IsLimit == 1)
                                {
                                    msg = item.Number.RemoveZero();
                                    if (item.MeasureUnit != null)
                                    {
                                        msg += item.MeasureUnit;
                                    }
                                }
                                else
                                {
                                    msg = "不限次";
                                }

                                e.Graphics.DrawString(msg, font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString(item.TotalMoney.RemoveZero(), font, Brushes.Black, double_X, int_Y);

                                int_Y += (int)e.Graphics.MeasureString(item.DiscountPrice.RemoveZero(), font).Height + 1;
                            }
                        }
                        // This separator is drawn even when the ticket had no details.
                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);

                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        // The count line is shown only when TotalNum is above zero.
                        if (ticketMsg.order.TotalNum > 0)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "充次数量", ticketMsg.order.TotalNum.RemoveZero()), font, Brushes.Black,
                                   new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "充次数量", ticketMsg.order.TotalNum), font).Height + 1),
                                   sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "充次数量", ticketMsg.order.TotalNum), font).Height + 1;

                        }

                        // Money summary from GetConsumeDrawInfo, followed by the payment lines in
                        // 9 pt.
                        int_Y = GetConsumeDrawInfo(e, ticketMsg, int_X, int_Y, int_PageWidth, sfCenter, font, out rect);
                        if (ticketMsg.order.Payments != null)
                        {
                            foreach (OrderPaymentPrintOutputDto opay in ticketMsg.order.Payments)
                            {
                                // Cash shows the amount handed plus change and a separate change
                                // line when positive, as in the goods case.
                                if (opay.PaymentName == "现金")
                                {
                                    decimal change = 0m;

                                    if (!string.IsNullOrEmpty(opay.PayContent))
                                    {
                                        change = Convert.ToDecimal(opay.PayContent);
                                    }

                                    e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).RemoveZero()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).ToString("f2")), font).Height + 1;

                                    if (change > 0)
                                    {
                                        e.Graphics.DrawString(string.Format("{0}找零:{1}", opay.PaymentName, change.RemoveZero()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", opay.PaymentName, change.RemoveZero()), font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", opay.PaymentName, change.ToString("f2")), font).Height + 1;
                                    }
                                }
                                else
                                {
                                    e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1;
                                }
                            }
                        }

                        //正常消费小票
                        if (ticketMsg.order.MemID != ticketMsg.order.CompID)
                        {
                            e.Graphics.DrawString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font).Height + 1),
                                sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "获得积分", ticketMsg.order.TotalPoint.RemoveZero()), font).Height + 1;
                        }

                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // ConsumeResting uses the same goods and counting-card tables as the goods
                    // case, then prints the item count and the amount due but no payment lines.
                    case TicketTypeEnum.ConsumeResting:
                        //商品明细
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {

                            if(ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong))
                            {
                                // Heading at 0, 0.3 and 0.7 of the width; double_X still equals
                                // int_X here because nothing earlier in this case moves it.
                                e.Graphics.DrawString("折后价", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                string name = ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.ChongZhiShangPin) ? "数量/时长" : "数量";
                                e.Graphics.DrawString(name, font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.4f;
                                e.Graphics.DrawString("金额", font, Brushes.Black, double_X, int_Y);
                                int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;
                            }

                            // Priced rows use the same four kinds as the heading test.
                            List<OrderDetailPrintOutputDto> details = ticketMsg.details.Where(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong).ToList();

                            if (details != null && details.Count > 0)
                            {
                                foreach (OrderDetailPrintOutputDto item in details)
                                {
                                    List<string> liSteps = GetStringRows(e.Graphics, font, CommonHelper.GetGoodsName(item),int_PageWidth - 10);

                                    foreach (string steptext in liSteps)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                    double_X = int_X;
                                    e.Graphics.DrawString(item.DiscountPrice.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.3f;
                                    // ChongZhiShangPin rows show ChargingDuration; others show
                                    // Number with MeasureUnit when present.
                                    string number = item.Number.RemoveZero();
                                    if (item.GoodsType == (int)GoodsType.ChongZhiShangPin)
                                    {
                                        number = item.ChargingDuration;
                                    }
                                    else if (item.MeasureUnit != null)
                                    {
                                        number += item.MeasureUnit;
                                    }
                                    e.Graphics.DrawString(number, font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.4f;
                                    e.Graphics.DrawString(item.TotalMoney.RemoveZero(), font, Brushes.Black, double_X, int_Y);

                                    int_Y += (int)e.Graphics.MeasureString(item.DiscountPrice.RemoveZero(), font).Height + 1;
                                }
                            }

                            if (ticketMsg.details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin ||
                                                 p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin ||
                                                 p.GoodsType == (int)GoodsType.ChongZhiShangPin ||
                                                 p.GoodsType == (int)GoodsType.BuKeDaoTiXianZenSong))
                            {
                                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                            }

                            // Counting-card rows follow the priced table with their own heading
                            // and separator.
                            details = ticketMsg.details.Where(p => p.GoodsType == (int)GoodsType.CiShuKa).ToList();
                            if (details != null && details.Count > 0)
                            {
                                double_X = int_X;
                                e.Graphics.DrawString("商品名称", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString("次数", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString("剩余", font, Brushes.Black, double_X, int_Y);
                                int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;

                                foreach (OrderDetailPrintOutputDto item in details)
                                {
                                    string str3 = string.Format("{0}({1})", item.GoodsName.ToString(), "计次");
                                    List<string> liSteps = GetStringRows(e.Graphics, font, str3,int_PageWidth - 10);

                                    foreach (string steptext in liSteps)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                    double_X = int_X;
                                    double_X += int_PageWidth * 0.3f;
                                    string number = item.Number.RemoveZero();
                                    if (item.MeasureUnit != null)
                                    {
                                        number += item.MeasureUnit;
                                    }
                                    e.Graphics.DrawString(number, font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.3f;
                                    // IsLimit equal to 1 shows OverCount as the remaining uses,
                                    // otherwise "不限次".
                                    if (item.IsLimit == 1)
                                    {
                                        e.Graphics.DrawString(item.OverCount.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString(item.Number.RemoveZero(), font).Height + 1;
                                    }
                                    else
                                    {
                                        e.Graphics.DrawString("不限次", font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString("不限次", font).Height + 1;
                                    }
                                }

                                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                            }
                        }

                        // Summary lines in 9 pt, left-aligned.
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;

                        // The item count is printed even when zero.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "商品总数", ticketMsg.order.TotalNum.RemoveZero()), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "商品总数", ticketMsg.order.TotalNum), font).Height + 1),
                            sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "商品总数", ticketMsg.order.TotalNum), font).Height + 1;
                        // The amount due here is DiscountMoney minus hdDiscountMoney, which this
                        // method always leaves at 0.
                        decimal hdPayD = ticketMsg.order.DiscountMoney - hdDiscountMoney;
                        // The amount due is always printed, even when it is zero or negative.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "应付金额", hdPayD.RemoveZero()), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "应付金额", hdPayD.ToString("f2")), font).Height + 1),
                            sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "应付金额", hdPayD.ToString("f2")), font).Height + 1;

                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // Point-adjustment tickets: one line describing the change and one with the
                    // balance after it.
                    case TicketTypeEnum.PointAdjust:
                        string strMsg = string.Empty;
                        // ChangeType 0 prints the points added and 1 the points deducted as an
                        // absolute value, so a stored -30 shows 30; any other value prints "积分清零"
                        // with no figure.
                        switch (ticketMsg.order.ChangeType)
                        {
                            case 0:
                                strMsg = string.Format("增加积分：{0}", ticketMsg.order.ChangePoint.RemoveZero());
                                break;
                            case 1:
                                strMsg = string.Format("扣除积分：{0}", Math.Abs(ticketMsg.order.ChangePoint.RemoveZeroNum()));
                                break;
                            default:
                                strMsg = "积分清零";
                                break;
                        }

                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        e.Graphics.DrawString(strMsg, font, Brushes.Black,
                               new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(strMsg, font).Height + 1),
                               sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(strMsg, font).Height + 1;

                        // The balance after the change, EndPoint, is always printed.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "变动后积分", ticketMsg.order.EndPoint.RemoveZero()), font, Brushes.Black,
                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "变动后积分", ticketMsg.order.EndPoint.RemoveZero()), font).Height + 1),
                            sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "变动后积分", ticketMsg.order.EndPoint), font).Height + 1;

                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // Membership extension tickets: extension length, new expiry, amount due and a
                    // payment line. This case ends without a closing separator.
                    case TicketTypeEnum.MemberDelay:
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;

                        // DelayTime and PassDate are numbers; a DelayTime of zero or less means no
                        // expiry, printed as "永久有效" for both the extension and the expiry.
                        long delayTime = ticketMsg.order.DelayTime;
                        long passDate = ticketMsg.order.PassDate;
                        string day = string.Empty;
                        //延期时长
                        if (delayTime > 0)
                        {
                            // Both numbers are turned to short-date text and parsed back to
                            // DateTime, with the current time passed as the second argument. Only
                            // a positive gap is written, as TotalDays followed by "天": two dates
                            // 30 days apart give "30天", while a zero or negative gap leaves the
                            // text empty.
                            DateTime dtNow1 = DateTime.Now;
                            DateTime p1 = StringExtension.ToDateTime(passDate.ToString().ToShortDate(), dtNow1);
                            DateTime p2 = StringExtension.ToDateTime(delayTime.ToString().ToShortDate(), dtNow1);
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

                        e.Graphics.DrawString(string.Format("{0}:{1}", "延期时间", day), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "延期时间", day), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "延期时间", day), font).Height + 1;
                       
                        // Expiry shows DelayTime as a short date, or "永久有效" when DelayTime is zero
                        // or less.
                        e.Graphics.DrawString(string.Format("{0}:{1}", "到期时间", (delayTime <= 0) ? "永久有效" : delayTime.ToString().ToShortDate()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "到期时间", (delayTime <= 0) ? "永久有效" : delayTime.ToString().ToShortDate()), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "到期时间", (delayTime <= 0) ? "永久有效" : delayTime.ToString().ToShortDate()), font).Height + 1;
                        
                        //应付金额
                        e.Graphics.DrawString(string.Format("{0}:{1}", "应付金额", ticketMsg.order.Money.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "应付金额", ticketMsg.order.Money), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "应付金额", ticketMsg.order.Money), font).Height + 1;

                        // The payment line is labelled 现金支付 for MoneyType 0 and 余额支付 for any other
                        // value, and shows Money again.
                        e.Graphics.DrawString(string.Format("{0}:{1}", (ticketMsg.order.MoneyType == 0) ? "现金支付" : "余额支付", ticketMsg.order.Money.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "应付金额", ticketMsg.order.Money), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "应付金额", ticketMsg.order.Money), font).Height + 1;
                        break;

                    // Withdrawal tickets: the amount withdrawn and the amount deducted, each
                    // printed even when zero.
                    case TicketTypeEnum.MemberMoneyWithdrawal:
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        e.Graphics.DrawString(string.Format("{0}:{1}", "提现金额", ticketMsg.order.WithdrawQuota.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "提现金额", ticketMsg.order.WithdrawQuota), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "提现金额", ticketMsg.order.WithdrawQuota), font).Height + 1;

                        e.Graphics.DrawString(string.Format("{0}:{1}", "扣除金额", ticketMsg.order.DeductQuota.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "扣除金额", ticketMsg.order.DeductQuota), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "扣除金额", ticketMsg.order.DeductQuota), font).Height + 1;
                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;

                    // Transfer tickets: the receiving card ID, then Money shown as both the
                    // transferred and the credited amount.
                    case TicketTypeEnum.MoneyTransfer:
                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;
                        e.Graphics.DrawString(string.Format("{0}:{1}", "转入卡号", ticketMsg.order.CardID), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "转入卡号", ticketMsg.order.CardID), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "转入卡号", ticketMsg.order.CardID), font).Height + 1;

                        e.Graphics.DrawString(string.Format("{0}:{1}", "转入金额", ticketMsg.order.Money.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "转入金额", ticketMsg.order.Money), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "转入金额", ticketMsg.order.Money), font).Height + 1;

                        e.Graphics.DrawString(string.Format("{0}:{1}", "到账金额", ticketMsg.order.Money.RemoveZero()), font, Brushes.Black,
                                new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "到账金额", ticketMsg.order.Money), font).Height + 1),
                                sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "到账金额", ticketMsg.order.Money), font).Height + 1;

                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                    // QuickCount tickets print only counting-card rows; with none, nothing is
                    // drawn for the body, not even a separator.
                    case TicketTypeEnum.QuickCount:
                        if (ticketMsg.details != null && ticketMsg.details.Any())
                        {
                            // Only CiShuKa details are listed; other kinds in the list are not
                            // printed.
                            List<OrderDetailPrintOutputDto> details = ticketMsg.details.Where(p => p.GoodsType == (int)GoodsType.CiShuKa).ToList();
                            if (details != null && details.Count > 0)
                            {
                                double_X = int_X;
                                e.Graphics.DrawString("商品名称", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString("次数", font, Brushes.Black, double_X, int_Y);
                                double_X += int_PageWidth * 0.3f;
                                e.Graphics.DrawString("剩余", font, Brushes.Black, double_X, int_Y);
                                int_Y += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;

                                foreach (OrderDetailPrintOutputDto item in details)
                                {
                                    string str3 = string.Format("{0}({1})", item.GoodsName.ToString(), "计次");
                                    List<string> liSteps = GetStringRows(e.Graphics, font, str3,int_PageWidth - 10);

                                    foreach (string steptext in liSteps)
                                    {
                                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfNear);

                                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                                    }

                                    double_X = int_X;
                                    double_X += int_PageWidth * 0.3f;
                                    string number = item.Number.RemoveZero();
                                    if (item.MeasureUnit != null)
                                    {
                                        number += item.MeasureUnit;
                                    }
                                    e.Graphics.DrawString(number, font, Brushes.Black, double_X, int_Y);
                                    double_X += int_PageWidth * 0.3f;
                                    // IsLimit equal to 1 shows OverCount, any other value "不限次".
                                    if (item.IsLimit == 1)
                                    {
                                        e.Graphics.DrawString(item.OverCount.RemoveZero(), font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString(item.Number.RemoveZero(), font).Height + 1;
                                    }
                                    else
                                    {
                                        e.Graphics.DrawString("不限次", font, Brushes.Black, double_X, int_Y);
                                        int_Y += (int)e.Graphics.MeasureString("不限次", font).Height + 1;
                                    }
                                }

                                int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                            }
                        }
                        break;
                    // Card-sale tickets print CardMoney and the payments. This case sets neither
                    // font nor alignment, so it uses the font and sfCenter alignment left by the
                    // header and top sections.
                    case TicketTypeEnum.SellingCard:
                        e.Graphics.DrawString(string.Format("{0}:{1}", "实付金额", ticketMsg.order.CardMoney.RemoveZero()), font, Brushes.Black,
                               new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "实付金额", ticketMsg.order.CardMoney.ToString("f2")), font).Height + 1),
                               sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "实付金额", ticketMsg.order.CardMoney.ToString("f2")), font).Height + 1;

                        if (ticketMsg.order.Payments != null)
                        {
                            foreach (OrderPaymentPrintOutputDto opay in ticketMsg.order.Payments)
                            {
                                // Cash shows PayAmount plus the change from PayContent, then a
                                // change line when positive, as in the other sale cases.
                                if (opay.PaymentName == "现金")
                                {
                                    decimal change = 0m;

                                    if (!string.IsNullOrEmpty(opay.PayContent))
                                    {
                                        change = Convert.ToDecimal(opay.PayContent);
                                    }

                                    e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).RemoveZero()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, (opay.PayAmount + change).ToString("f2")), font).Height + 1;

                                    if (change > 0)
                                    {
                                        e.Graphics.DrawString(string.Format("{0}找零:{1}", opay.PaymentName, change.RemoveZero()), font, Brushes.Black,
                                            new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", opay.PaymentName, change.RemoveZero()), font).Height + 1),
                                            sfCenter);
                                        int_Y += (int)e.Graphics.MeasureString(string.Format("{0}找零:{1}", opay.PaymentName, change.ToString("f2")), font).Height + 1;
                                    }
                                }
                                else 
                                {
                                    e.Graphics.DrawString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font, Brushes.Black,
                                        new RectangleF(int_X, int_Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.RemoveZero()), font).Height + 1),
                                        sfCenter);
                                    int_Y += (int)e.Graphics.MeasureString(string.Format("{0}支付:{1}", opay.PaymentName, opay.PayAmount.ToString("f2")), font).Height + 1;
                                }
                            }
                        }

                        // Closing separator of the card-sale body.
                        int_Y = DrawSplitLine(e, int_X, int_Y, int_PageWidth, pen);
                        break;
                }

                //4、打印body的bottom
                if (ticketMsg.template.bottom != null)
                {
                    // Template bottom fields follow the body for every ticket type; fields with an
                    // empty value are skipped.
                    foreach (TicketField item in ticketMsg.template.bottom)
                    {
                        if (string.IsNullOrEmpty(item.value))
                        {
                            continue;
                        }

                        font = new Font(FontName, 9);
                        sfCenter.Alignment = StringAlignment.Near;

                        // Each bottom field is wrapped as "name:value" and drawn left-aligned
                        // through sfCenter, which is set to Near just above.
                        List<string> liSteps = GetStringRows(e.Graphics, font, string.Format("{0}:{1}", item.name, item.value),int_PageWidth - 10);
                        foreach (string steptext in liSteps)
                        {
                            e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfCenter);
                            int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                        }
                    }
                }
                //5、打印主体Footer
                if (ticketMsg.template.footer != null && !string.IsNullOrEmpty(ticketMsg.template.footer.value))
                {
                    // The footer is wrapped and centered in whatever font is current: 9 pt after
                    // bottom fields, otherwise the font the body section left.
                    TicketField item = ticketMsg.template.footer;

                    // Restores Center, which every section since the top fields may have changed
                    // to Near.
                    sfCenter.Alignment = StringAlignment.Center;

                    List<string> liSteps = GetStringRows(e.Graphics, font, item.value,int_PageWidth - 10);
                    foreach (string steptext in liSteps)
                    {
                        e.Graphics.DrawString(steptext, font, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, font, steptext), sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(steptext, font).Height + 1;
                    }
                }

                // QR image, also base64; text or bytes that do not decode to an image throw into
                // the catch.
                if (ticketMsg.template.qrcode != null && !string.IsNullOrEmpty(ticketMsg.template.qrcode.value))
                {
                    byte[] bs = Convert.FromBase64String(ticketMsg.template.qrcode.value);
                    Image img = System.Drawing.Image.FromStream(new System.IO.MemoryStream(bs));

                    // The side length is half the width-scaled height: page width 280 and a
                    // 200×200 image give (280 / 200) × 200 × 0.5 = 140.
                    int img_y = (int)(((float)int_PageWidth / img.Width) * img.Height * 0.5);

                    // Drawn as a square of side img_y + 1, so a non-square image is stretched to a
                    // square. The left edge is (int_X + img_y) / 2, which is 72 in the example.
                    e.Graphics.DrawImage(img, new Rectangle((int_X + img_y) / 2, int_Y, img_y + 1, img_y + 1));

                    // Advances past the image by its drawn side.
                    int_Y += img_y + 1;
                }

                if (ticketMsg.template.support != null && !string.IsNullOrEmpty(ticketMsg.template.support.value))
                {
                    // Before the support text the cursor skips one row, measured from the field's
                    // ToString text in the current font, leaving a gap.
                    int_Y += (int)e.Graphics.MeasureString(ticketMsg.template.support.ToString(), font).Height + 1;

                    // A separate 9 pt font keeps the support text's size independent of what
                    // earlier sections left in font.
                    Font supportFont = new Font(FontName, 9);

                    TicketField item = ticketMsg.template.support;
                    // Support text is centered, wrapped to the same width as the other sections.
                    sfCenter.Alignment = StringAlignment.Center;
                    //自动换行
                    List<string> liSteps = GetStringRows(e.Graphics, supportFont, item.value,int_PageWidth - 10);
                    foreach (string steptext in liSteps)
                    {
                        e.Graphics.DrawString(steptext, supportFont, Brushes.Black, MsgCenter(e, int_X, int_Y, int_PageWidth, supportFont, steptext), sfCenter);
                        int_Y += (int)e.Graphics.MeasureString(steptext, supportFont).Height + 1;
                    }
                }

                // When line is above 1, a single dot is drawn below the content.
                if (line > 1)
                {
                    // Row height is measured in the font current before the 9 pt reset that
                    // follows.
                    int one_line_height = (int)e.Graphics.MeasureString(".", font).Height + 1;

                    int Y = line * one_line_height + int_Y;

                    // The dot itself is drawn in 9 pt, left-aligned.
                    font = new Font(FontName, 9);
                    sfCenter.Alignment = StringAlignment.Near;
                    e.Graphics.DrawString(".", font, Brushes.Black,
                            new RectangleF(int_X, Y, int_PageWidth - 10, (int)e.Graphics.MeasureString(".", font).Height + 1),
                            sfCenter);
                    int_Y += (int)e.Graphics.MeasureString(".", font).Height + 1;
                }
            }
            catch (Exception ex)
            {
                // Only the message and exception are logged; no error is shown, and the page keeps
                // whatever was drawn before the failure.
                LoggerHelper.Error(ex.Message, ex);
            }
        }
    }
}
