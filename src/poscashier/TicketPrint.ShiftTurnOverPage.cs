/*
 * Prints a cashier's shift turnover report from the JSON in TicketJson, either drawn on a GDI+
 * print page or sent as text lines over a TCP socket. PrintDocument_PrintShiftTurnOverPage
 * deserializes the report and draws it top to bottom on one page, with a running vertical offset
 * that every row and split line advances. NetworkPrintShiftTurnOver deserializes the same JSON and
 * sends the same sections in the same order to a printer connection, then feeds paper and may cut.
 * Both paths skip detail lists and preferential blocks that are null, so TicketJson and FontName
 * must be set before printing starts. PrintGMShiftTurnOver only starts a background thread for the
 * print job.
 */
using poscashier;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;
using System.Net.Sockets;

namespace poscashier
{
    /// <summary>
    /// 款台交班票据打印
    /// </summary>
    public partial class TicketPrint
    {
        /// <summary>
        /// 绘制交班账信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDocument_PrintShiftTurnOverPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Called before any measuring, so whatever it changes on the Graphics object applies
            // to every MeasureString and DrawString below; moving it later would mix measurements
            // made under different settings.
            SetMonoPrintPageUnit(e.Graphics);
            // The report is parsed on every page event; if TicketJson holds the JSON literal null,
            // the result is null and the first property access below throws.
            UserShiftTurnoverStatisticsDto shiftTurnover = JsonConvert.DeserializeObject<UserShiftTurnoverStatisticsDto>(TicketJson);
            // left is the fixed x of every row. height is the running y offset: each row is drawn
            // at the current height, and then height grows by that row's measured height plus one.
            int left = 5;
            int height = 10;
            // Every row's layout rectangle starts at x = 5 and is pageWidth - 10 wide, which
            // leaves 5 units on each side; with pageWidth 280 a row spans x 5 to 275.
            int pageWidth = GetPageWidth();
            // One StringFormat is reused for every row, and only its Alignment changes: it is
            // centered for the two heading rows and Near for all the rest.
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;

            // The shop name and operator rows use an 11-point font; the rows below switch to 9
            // points.
            Font strFont = new Font(FontName, 11);
            // The box height is the measured text height cast to int plus one, so text measured at
            // 14.6 gets a 15-unit-tall box.
            RectangleF drawRectF = new RectangleF(left, height, pageWidth - 10, (int)e.Graphics.MeasureString(shiftTurnover.ShopName, strFont).Height + 1);
            e.Graphics.DrawString(shiftTurnover.ShopName, strFont, Brushes.Black, drawRectF, stringFormat);
            // Advances by the same truncated height plus one used for the box, so rows neither
            // overlap nor leave gaps; a measured 14.6 moves height from 10 to 25.
            height += (int)e.Graphics.MeasureString(shiftTurnover.ShopName, strFont).Height + 1;

            // The operator row builds the same "label:value" string three times, once each to size
            // the box, to draw and to advance height, so any text change must be made in all three
            // places, as in every row below.
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                 (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "操作员", shiftTurnover.MasterName), strFont).Height + 1);
            // Drawn centered inside the full-width box because Alignment is still Center at this
            // point.
            e.Graphics.DrawString(string.Format("{0}:{1}", "操作员", shiftTurnover.MasterName),
                strFont, Brushes.Black, drawRectF, stringFormat);
            // After this row, height is the top of the first 9-point row.
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "操作员", shiftTurnover.MasterName), strFont).Height + 1;

            // From here on, every row uses the smaller 9-point font, and the rows are left-aligned.
            strFont = new Font(FontName, 9);
            stringFormat.Alignment = StringAlignment.Near;

            // The start time row turns StatisticalTime into text with ToString and passes it
            // through StringExtension.NumberToDate before showing it.
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "开始时间", StringExtension.NumberToDate(shiftTurnover.StatisticalTime.ToString())), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "开始时间", StringExtension.NumberToDate(shiftTurnover.StatisticalTime.ToString())),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "开始时间", StringExtension.NumberToDate(shiftTurnover.StatisticalTime.ToString())), strFont).Height + 1;


            // The end time row follows the same pattern with TurnOverTime.
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "结束时间", StringExtension.NumberToDate(shiftTurnover.TurnOverTime.ToString())), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "结束时间", StringExtension.NumberToDate(shiftTurnover.TurnOverTime.ToString())),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "结束时间", StringExtension.NumberToDate(shiftTurnover.TurnOverTime.ToString())), strFont).Height + 1;

            // One pen is shared by every split line on the page.
            Pen p = new Pen(Brushes.Black);
            // DrawSplitLine receives the current height, and its return value becomes the new
            // height, so the next row starts wherever the split line leaves off.
            height = DrawSplitLine(e, left, height, pageWidth, p);
            // Membership section: the new-card count is drawn as-is, followed by the card fee
            // total and its per-item rows.
            drawRectF = new RectangleF(left, height, pageWidth - 10, (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "新增会员", shiftTurnover.OpenCardNum), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "新增会员", shiftTurnover.OpenCardNum),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "新增会员", shiftTurnover.OpenCardNum), strFont).Height + 1;


            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "售卡工本费",
                shiftTurnover.SaleCardAmount), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "售卡工本费", shiftTurnover.SaleCardAmount),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "售卡工本费", shiftTurnover.SaleCardAmount), strFont).Height + 1;

            // A null detail list draws no rows, and an empty list draws none either; the total row
            // above is drawn in both cases.
            if (shiftTurnover.SaleCardDetail != null)
            {
                // Each detail item becomes one "name:amount" row and advances height like any
                // other row.
                foreach (var item in shiftTurnover.SaleCardDetail)
                {
                    drawRectF = new RectangleF(left, height, pageWidth - 10,
                        (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1);
                    e.Graphics.DrawString(string.Format("{0}:{1}", item.name, item.amount),
                        strFont, Brushes.Black, drawRectF, stringFormat);
                    height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1;
                }
            }

            // The extension amount total is followed by its optional detail list.
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "延期金额", shiftTurnover.MemberDelayTotalAmount), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "延期金额", shiftTurnover.MemberDelayTotalAmount),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "延期金额", shiftTurnover.MemberDelayTotalAmount), strFont).Height + 1;

            // Same null guard as for the card fee details.
            if (shiftTurnover.MemberDelayDetail != null)
            {
                foreach (var item in shiftTurnover.MemberDelayDetail)
                {
                    drawRectF = new RectangleF(left, height, pageWidth - 10,
                        (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1);
                    e.Graphics.DrawString(string.Format("{0}:{1}", item.name, item.amount),
                        strFont, Brushes.Black, drawRectF, stringFormat);
                    height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1;
                }
            }

            // Top-up section: the top-up total, the bonus amount, optional per-item rows, and then
            // the withdrawal total.
            height = DrawSplitLine(e, left, height, pageWidth, p);
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "充值总额",
                shiftTurnover.TopUpTotalAmount), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "充值总额",
                shiftTurnover.TopUpTotalAmount),
                strFont, Brushes.Black, drawRectF, stringFormat);
            // Both top-up totals come before their detail rows, so the item breakdown sits under
            // the bonus row.
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "充值总额",
              shiftTurnover.TopUpTotalAmount), strFont).Height + 1;

            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "赠送金额",
                shiftTurnover.TopUpGiveAmount), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "赠送金额",
                shiftTurnover.TopUpGiveAmount),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "赠送金额",
              shiftTurnover.TopUpGiveAmount), strFont).Height + 1;

            // Top-up detail rows are drawn only when the list is non-null.
            if (shiftTurnover.TopUpDetail != null)
            {
                foreach (var item in shiftTurnover.TopUpDetail)
                {
                    drawRectF = new RectangleF(left, height, pageWidth - 10,
                        (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1);
                    e.Graphics.DrawString(string.Format("{0}:{1}", item.name, item.amount),
                        strFont, Brushes.Black, drawRectF, stringFormat);
                    height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1;
                }
            }

            // The withdrawal total closes the top-up section and has no detail list.
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}",
                "余额提现", shiftTurnover.WithdrawalCashTotalAmount), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "余额提现", shiftTurnover.WithdrawalCashTotalAmount),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}",
                "余额提现", shiftTurnover.WithdrawalCashTotalAmount), strFont).Height + 1;

            // Recharge-count section: the total, optional detail rows and, when a preferential
            // block is present, four discount rows.
            height = DrawSplitLine(e, left, height, pageWidth, p);
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "充次总额",
                shiftTurnover.RechargeCountTotalAmount), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "充次总额", shiftTurnover.RechargeCountTotalAmount),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "充次总额", shiftTurnover.RechargeCountTotalAmount), strFont).Height + 1;

            if (shiftTurnover.RechargeCountDetail != null)
            {
                foreach (var item in shiftTurnover.RechargeCountDetail)
                {
                    drawRectF = new RectangleF(left, height, pageWidth - 10,
                        (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1);
                    e.Graphics.DrawString(string.Format("{0}:{1}", item.name, item.amount),
                        strFont, Brushes.Black, drawRectF, stringFormat);
                    height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1;
                }
            }

            // When RechargeCountPreferentialDetail is null, all four discount rows are skipped
            // rather than drawn as zero, and the split line below moves up.
            if (shiftTurnover.RechargeCountPreferentialDetail != null)
            {
                drawRectF = new RectangleF(left, height, pageWidth - 10,
                    (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折扣优惠", shiftTurnover.RechargeCountPreferentialDetail.DiscountAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "折扣优惠", shiftTurnover.RechargeCountPreferentialDetail.DiscountAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折扣优惠", shiftTurnover.RechargeCountPreferentialDetail.DiscountAmount), strFont).Height + 1;


                drawRectF = new RectangleF(left, height, pageWidth - 10,
                    (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "整单优惠", shiftTurnover.RechargeCountPreferentialDetail.SingleAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "整单优惠", shiftTurnover.RechargeCountPreferentialDetail.SingleAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);

                // This line finishes the whole-order row by advancing height. On the same line it
                // builds the rounding row's box at the new height.
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "整单优惠", shiftTurnover.RechargeCountPreferentialDetail.SingleAmount), strFont).Height + 1; drawRectF = new RectangleF(left, height, pageWidth - 10,
                     (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "抹零金额", shiftTurnover.RechargeCountPreferentialDetail.ZeroAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "抹零金额", shiftTurnover.RechargeCountPreferentialDetail.ZeroAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);

                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "抹零金额", shiftTurnover.RechargeCountPreferentialDetail.ZeroAmount), strFont).Height + 1;

                drawRectF = new RectangleF(left, height, pageWidth - 10,
                    (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠券优惠", shiftTurnover.RechargeCountPreferentialDetail.CouponAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "优惠券优惠", shiftTurnover.RechargeCountPreferentialDetail.CouponAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠券优惠", shiftTurnover.RechargeCountPreferentialDetail.CouponAmount), strFont).Height + 1;
            }

            // Consumption section: the total, the detail rows, the sales preferential block,
            // optional postage and points redeemed.
            height = DrawSplitLine(e, left, height, pageWidth, p);
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}",
                "消费总额", shiftTurnover.ConsumeTotalAmount), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "消费总额", shiftTurnover.ConsumeTotalAmount),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}",
                "消费总额", shiftTurnover.ConsumeTotalAmount), strFont).Height + 1;

            // Consumption detail rows come before the preferential rows, so the items appear
            // directly under the total.
            if (shiftTurnover.ConsumeDetail != null)
            {
                foreach (var item in shiftTurnover.ConsumeDetail)
                {
                    drawRectF = new RectangleF(left, height, pageWidth - 10,
                        (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1);
                    e.Graphics.DrawString(string.Format("{0}:{1}", item.name, item.amount),
                        strFont, Brushes.Black, drawRectF, stringFormat);
                    height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1;
                }
            }
            // This sales preferential block has five rows, one more than the recharge-count block,
            // because it adds the activity amount.
            if (shiftTurnover.PreferentialDetail != null)
            {
                drawRectF = new RectangleF(left, height, pageWidth - 10,
                    (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折扣优惠", shiftTurnover.PreferentialDetail.DiscountAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "折扣优惠", shiftTurnover.PreferentialDetail.DiscountAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "折扣优惠", shiftTurnover.PreferentialDetail.DiscountAmount), strFont).Height + 1;

                drawRectF = new RectangleF(left, height, pageWidth - 10,
                     (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "整单优惠", shiftTurnover.PreferentialDetail.SingleAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "整单优惠", shiftTurnover.PreferentialDetail.SingleAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "整单优惠", shiftTurnover.PreferentialDetail.SingleAmount), strFont).Height + 1;

                drawRectF = new RectangleF(left, height, pageWidth - 10,
                    (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "抹零总额", shiftTurnover.PreferentialDetail.ZeroAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "抹零总额", shiftTurnover.PreferentialDetail.ZeroAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "抹零总额", shiftTurnover.PreferentialDetail.ZeroAmount), strFont).Height + 1;

                drawRectF = new RectangleF(left, height, pageWidth - 10,
                    (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠活动", shiftTurnover.PreferentialDetail.ActivityAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "优惠活动", shiftTurnover.PreferentialDetail.ActivityAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠总额", shiftTurnover.PreferentialDetail.ActivityAmount), strFont).Height + 1;

                drawRectF = new RectangleF(left, height, pageWidth - 10,
                    (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠券优惠", shiftTurnover.PreferentialDetail.CouponAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "优惠券优惠", shiftTurnover.PreferentialDetail.CouponAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "优惠券优惠", shiftTurnover.PreferentialDetail.CouponAmount), strFont).Height + 1;
            }

            // Postage is drawn only when it is greater than zero; at zero or below the row is
            // omitted and the rows below shift up.
            if (shiftTurnover.PostageTotalAmount > 0)
            {
                drawRectF = new RectangleF(left, height, pageWidth - 10,
                    (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "运费总额", shiftTurnover.PostageTotalAmount), strFont).Height + 1);
                e.Graphics.DrawString(string.Format("{0}:{1}", "运费总额", shiftTurnover.PostageTotalAmount),
                    strFont, Brushes.Black, drawRectF, stringFormat);
                height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "运费总额", shiftTurnover.PostageTotalAmount), strFont).Height + 1;
            }

            // RedeemTotalPoint is drawn unconditionally, even when it is zero.
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "积分兑换总额", shiftTurnover.RedeemTotalPoint), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "积分兑换总额", shiftTurnover.RedeemTotalPoint),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "积分兑换总额", shiftTurnover.RedeemTotalPoint), strFont).Height + 1;

            // Refund section: the refund total and optional detail rows.
            height = DrawSplitLine(e, left, height, pageWidth, p);
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "退款总额", shiftTurnover.ReturnGoodsTotalAmount), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "退款总额", shiftTurnover.ReturnGoodsTotalAmount),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "退款总额", shiftTurnover.ReturnGoodsTotalAmount), strFont).Height + 1;

            // Refund detail rows are skipped when the list is null.
            if (shiftTurnover.ReturnGoodsDetail != null)
            {
                foreach (var item in shiftTurnover.ReturnGoodsDetail)
                {
                    drawRectF = new RectangleF(left, height, pageWidth - 10,
                        (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1);
                    e.Graphics.DrawString(string.Format("{0}:{1}", item.name, item.amount),
                        strFont, Brushes.Black, drawRectF, stringFormat);
                    height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", item.name, item.amount), strFont).Height + 1;
                }
            }

            // Income section: TotalInCome, followed by one row per detail item.
            height = DrawSplitLine(e, left, height, pageWidth, p);
            drawRectF = new RectangleF(left, height, pageWidth - 10,
                (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "综合总收入", shiftTurnover.TotalInCome), strFont).Height + 1);
            e.Graphics.DrawString(string.Format("{0}:{1}", "综合总收入", shiftTurnover.TotalInCome),
                strFont, Brushes.Black, drawRectF, stringFormat);
            height += (int)e.Graphics.MeasureString(string.Format("{0}:{1}", "综合总收入", shiftTurnover.TotalInCome), strFont).Height + 1;

            if (shiftTurnover.TotalInComeDetail != null)
            {
                foreach (var item in shiftTurnover.TotalInComeDetail)
                {
                    // Income detail rows put "总收入" after the item name, so an item named X is
                    // drawn as "X总收入:amount" rather than "X:amount".
                    drawRectF = new RectangleF(left, height, pageWidth - 10,
                        (int)e.Graphics.MeasureString(string.Format("{0}总收入:{1}", item.name, item.amount), strFont).Height + 1);
                    e.Graphics.DrawString(string.Format("{0}总收入:{1}", item.name, item.amount),
                        strFont, Brushes.Black, drawRectF, stringFormat);
                    height += (int)e.Graphics.MeasureString(string.Format("{0}总收入:{1}", item.name, item.amount), strFont).Height + 1;
                }
            }

            // The remark block is drawn only for a non-null, non-empty remark; otherwise the page
            // ends with the income rows.
            if (!string.IsNullOrEmpty(shiftTurnover.Remark))
            {
                stringFormat.Alignment = StringAlignment.Near;

                // GetStringRows is given the labelled remark and the same pageWidth - 10 width
                // used by the rows; each string it returns is drawn as its own row.
                List<string> strs = GetStringRows(e.Graphics, strFont, "备注:" + shiftTurnover.Remark, pageWidth - 10);
                // Each returned string advances height separately, so a long remark extends the
                // page downward one row at a time.
                foreach (string s in strs)
                {
                    // Unlike the other rows, the draw position comes from MsgCenter, while height
                    // still advances by each string's own measured height plus one.
                    e.Graphics.DrawString(s, strFont, Brushes.Black, MsgCenter(e, left, height, pageWidth, strFont, s), stringFormat);
                    // HasMorePages is never set in this handler, so printing ends after this
                    // single page.
                    height += (int)e.Graphics.MeasureString(s, strFont).Height + 1;
                }
            }
        }


        /// <summary>
        /// 网口款台交班票据打印
        /// </summary>
        /// <param name="ipPort"></param>
        /// <param name="pageWidth"></param>
        /// <param name="cut"></param>
        /// <param name="feed"></param>
        private void NetworkPrintShiftTurnOver(string ipPort, int pageWidth, int cut, int feed)
        {
            // This default port is used when ipPort carries no port part.
            int port = 9100;
            // A value with exactly one comma yields two parts and sets the port, so "host,9101"
            // gives 9101. "host" alone, or a value with two commas, keeps 9100, and the text
            // before the first comma is used as the host.
            var parts = ipPort.Split(',');
            //端口信息
            if (parts.Length == 2)
            {
                // This runs before the try block, so a non-numeric port throws out of this method
                // instead of being logged below.
                port = Convert.ToInt32(parts[1]);
            }

            var ip = parts[0];
            // Parsed from the same TicketJson the page handler uses. This also happens outside the
            // try block, so malformed JSON throws to the caller.
            UserShiftTurnoverStatisticsDto shiftTurnover = JsonConvert.DeserializeObject<UserShiftTurnoverStatisticsDto>(TicketJson);
            // Every exception raised from here on still reaches the finally block, which closes
            // this client.
            TcpClient socket = new TcpClient();
            try
            {
                // Connect blocks the calling thread until it succeeds or fails; a failure goes to
                // the catch below and is only logged.
                socket.Connect(ip, port);
                // The stream comes from the connected client and is passed by ref to every helper
                // that writes to the printer.
                NetworkStream NetStream = socket.GetStream();
                // A fixed two-byte sequence is written once, before any alignment command or text.
                byte[] buf = new byte[] { 27, 64 };
                NetStream.Write(buf, 0, buf.Length);

                //商家
                SetCenterAlignText(ref NetStream);
                // The shop name is printed centered, and the center setting stays in effect for
                // the operator line until SetLeftAlignText is called.
                PrintText(shiftTurnover.ShopName + StringExtension.SubStringByByte("\n", pageWidth, "..."), ref NetStream);
                //操作员
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "操作员", shiftTurnover.MasterName), pageWidth, "..."), ref NetStream);
                // All lines from here on print left-aligned.
                SetLeftAlignText(ref NetStream);
                //时间
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "开始时间", StringExtension.NumberToDate(shiftTurnover.StatisticalTime.ToString())), pageWidth, "..."), ref NetStream);
                // Each line carries its own trailing \n inside the format string, and the whole
                // line goes through SubStringByByte with pageWidth and "..." before PrintText
                // sends it.
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "结束时间", StringExtension.NumberToDate(shiftTurnover.TurnOverTime.ToString())), pageWidth, "..."), ref NetStream);

                // PrintSplitLine is called at the same points where the page handler draws split
                // lines, so both outputs group the rows the same way.
                PrintSplitLine(pageWidth, ref NetStream);
                // OpenCardNum is sent as-is; the money values below are each passed through
                // StringExtension.RemoveZero first, unlike the page handler, which draws them with
                // their default ToString.
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "新增会员", shiftTurnover.OpenCardNum), pageWidth, "..."), ref NetStream);
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "售卡工本费", StringExtension.RemoveZero(shiftTurnover.SaleCardAmount)), pageWidth, "..."), ref NetStream);
                // A null detail list sends no lines, matching the page output.
                if (shiftTurnover.SaleCardDetail != null)
                {
                    foreach (var rsItem in shiftTurnover.SaleCardDetail)
                    {
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", rsItem.name, StringExtension.RemoveZero(rsItem.amount)), pageWidth, "..."), ref NetStream);
                    }
                }
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "延期金额", StringExtension.RemoveZero(shiftTurnover.MemberDelayTotalAmount)), pageWidth, "..."), ref NetStream);
                // Extension detail lines are sent only when the list is non-null.
                if (shiftTurnover.MemberDelayDetail != null)
                {
                    foreach (var rsItem in shiftTurnover.MemberDelayDetail)
                    {
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", rsItem.name, StringExtension.RemoveZero(rsItem.amount)), pageWidth, "..."), ref NetStream);
                    }
                }

                // Top-up section: total, bonus, optional detail lines and withdrawal, in the same
                // order as on the page.
                PrintSplitLine(pageWidth, ref NetStream);
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "充值总额", StringExtension.RemoveZero(shiftTurnover.TopUpTotalAmount)), pageWidth, "..."), ref NetStream);
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "赠送金额", StringExtension.RemoveZero(shiftTurnover.TopUpGiveAmount)), pageWidth, "..."), ref NetStream);
                if (shiftTurnover.TopUpDetail != null)
                {
                    foreach (var rsItem in shiftTurnover.TopUpDetail)
                    {
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", rsItem.name, StringExtension.RemoveZero(rsItem.amount)), pageWidth, "..."), ref NetStream);
                    }
                }
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "余额提现", StringExtension.RemoveZero(shiftTurnover.WithdrawalCashTotalAmount)), pageWidth, "..."), ref NetStream);

                // Recharge-count section: total and optional detail lines.
                PrintSplitLine(pageWidth, ref NetStream);
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "充次总额", StringExtension.RemoveZero(shiftTurnover.RechargeCountTotalAmount)), pageWidth, "..."), ref NetStream);
                if (shiftTurnover.RechargeCountDetail != null)
                {
                    foreach (var rsItem in shiftTurnover.RechargeCountDetail)
                    {
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", rsItem.name, StringExtension.RemoveZero(rsItem.amount)), pageWidth, "..."), ref NetStream);
                    }
                }

                // The same four preferential lines as on the page, skipped entirely when the block
                // is null.
                if (shiftTurnover.RechargeCountPreferentialDetail != null)
                {
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "折扣优惠", StringExtension.RemoveZero(shiftTurnover.RechargeCountPreferentialDetail.DiscountAmount)), pageWidth, "..."), ref NetStream);
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "整单优惠", StringExtension.RemoveZero(shiftTurnover.RechargeCountPreferentialDetail.SingleAmount)), pageWidth, "..."), ref NetStream);
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "抹零金额", StringExtension.RemoveZero(shiftTurnover.RechargeCountPreferentialDetail.ZeroAmount)), pageWidth, "..."), ref NetStream);
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "优惠券优惠", StringExtension.RemoveZero(shiftTurnover.RechargeCountPreferentialDetail.CouponAmount)), pageWidth, "..."), ref NetStream);

                }

                // Consumption section: total, detail lines, sales preferential lines, postage and
                // points.
                PrintSplitLine(pageWidth, ref NetStream);
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "消费总额", StringExtension.RemoveZero(shiftTurnover.ConsumeTotalAmount)), pageWidth, "..."), ref NetStream);
                if (shiftTurnover.ConsumeDetail != null)
                {
                    foreach (var rsItem in shiftTurnover.ConsumeDetail)
                    {
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", rsItem.name, StringExtension.RemoveZero(rsItem.amount)), pageWidth, "..."), ref NetStream);
                    }
                }
                // The five sales preferential lines are sent only when the block is present.
                if (shiftTurnover.PreferentialDetail != null)
                {
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "折扣优惠", StringExtension.RemoveZero(shiftTurnover.PreferentialDetail.DiscountAmount)), pageWidth, "..."), ref NetStream);
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "整单优惠", StringExtension.RemoveZero(shiftTurnover.PreferentialDetail.SingleAmount)), pageWidth, "..."), ref NetStream);
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "抹零金额", StringExtension.RemoveZero(shiftTurnover.PreferentialDetail.ZeroAmount)), pageWidth, "..."), ref NetStream);
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "优惠活动", StringExtension.RemoveZero(shiftTurnover.PreferentialDetail.ActivityAmount)), pageWidth, "..."), ref NetStream);
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "优惠券优惠", StringExtension.RemoveZero(shiftTurnover.PreferentialDetail.CouponAmount)), pageWidth, "..."), ref NetStream);
                }
                // The postage line is sent only when postage is above zero.
                if (shiftTurnover.PostageTotalAmount > 0)
                {
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "运费总额", StringExtension.RemoveZero(shiftTurnover.PostageTotalAmount)), pageWidth, "..."), ref NetStream);
                }
                // RedeemTotalPoint also goes through RemoveZero and is always sent.
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "积分兑换总额", StringExtension.RemoveZero(shiftTurnover.RedeemTotalPoint)), pageWidth, "..."), ref NetStream);

                // Refund section: total and optional detail lines.
                PrintSplitLine(pageWidth, ref NetStream);
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "退款总额", StringExtension.RemoveZero(shiftTurnover.ReturnGoodsTotalAmount)), pageWidth, "..."), ref NetStream);
                if (shiftTurnover.ReturnGoodsDetail != null)
                {
                    foreach (var rsItem in shiftTurnover.ReturnGoodsDetail)
                    {
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", rsItem.name, StringExtension.RemoveZero(rsItem.amount)), pageWidth, "..."), ref NetStream);
                    }
                }

                // Income section: total and one line per detail item.
                PrintSplitLine(pageWidth, ref NetStream);
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "综合总收入", StringExtension.RemoveZero(shiftTurnover.TotalInCome)), pageWidth, "..."), ref NetStream);
                if (shiftTurnover.TotalInComeDetail != null)
                {
                    foreach (var rsItem in shiftTurnover.TotalInComeDetail)
                    {
                        // Income detail lines append "总收入" after the item name, matching the page
                        // output.
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}总收入:{1}\n", rsItem.name, StringExtension.RemoveZero(rsItem.amount)), pageWidth, "..."), ref NetStream);
                    }
                }

                // The remark is sent as a single line through SubStringByByte rather than split
                // into rows as on the page.
                if (!string.IsNullOrEmpty(shiftTurnover.Remark))
                {
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "备注", shiftTurnover.Remark), pageWidth, "..."), ref NetStream);
                }

                // Four line feeds always follow the report, before any extra feed.
                NextLine(ref NetStream);
                NextLine(ref NetStream);
                NextLine(ref NetStream);
                NextLine(ref NetStream);
                // feed adds that many more line feeds: with feed 3 the printer gets 4 + 3 = 7
                // feeds, and zero or a negative value adds none.
                if (feed > 0)
                {
                    while (feed > 0)
                    {
                        feed--;
                        NextLine(ref NetStream);
                    }
                }

                // The cut command is sent only when cut equals 1; any other value leaves the paper
                // uncut.
                if (cut == 1)
                {
                    CutPrint(ref NetStream);
                }

                // The stream is closed here only on the success path; after an exception only the
                // finally block's socket.Close runs.
                NetStream.Close();

            }
            catch (Exception ex)
            {
                // Connection and write errors are logged with the exception and not rethrown, so
                // the caller gets no signal that printing failed.
                LoggerHelper.Error("交班单网口打印：" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure alike, releasing the TCP connection.
                socket.Close();
            }

        }

        /// <summary>
        /// 交班账打印
        /// </summary>
        public void PrintGMShiftTurnOver()
        {
            // PrintGMShiftTurnOverTicket runs on a new thread so the calling thread does not wait
            // for the print job.
            System.Threading.Thread thread = new System.Threading.Thread(PrintGMShiftTurnOverTicket);
            // A background thread does not keep the process alive, so closing the application can
            // end a print job that is still in progress.
            thread.IsBackground = true;
            // Returns as soon as the thread starts; the outcome of the job is not reported back
            // through this method.
            thread.Start();
        }



    }
}
