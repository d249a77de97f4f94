/*
 * Writes the body sections of thermal receipts to a network printer: goods redemption, venue
 * usage, refuelling, top-up, count recharge, consumption and points adjustment. Each method takes
 * order DTOs and pageWidth, the number of characters per line, and builds text lines with padding
 * helpers. It writes them straight to the NetworkStream through PrintText, the alignment setters,
 * PrintSplitLine and raw size command bytes (Smalldata, Secondarydata, Bigdata) held elsewhere in
 * the class. Nothing is buffered, so the order of calls is the order on paper; the composite
 * methods always print details, then a split line, then settlement. Several methods share one cash
 * pattern: PayContent is parsed as change and added back to PayAmount to show the amount handed
 * over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using poscashier.DTO;
using System.Net.Sockets;
using System.Net;
using Newtonsoft.Json;
using Microsoft.VisualBasic.Devices;

namespace poscashier
{
    /// <summary>
    /// 热敏小票打印
    /// </summary>
    public partial class TicketPrint
    {
        /// <summary>
        /// 打印兑换小票
        /// </summary>
        /// <param name="details">（ 兑换|充次|充值 ）药品明细表</param>
        /// <param name="pageWidth">每行字符串个数</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintRedeemGiftDetailContent(List<OrderDetailPrintOutputDto> details, int pageWidth, ref NetworkStream stream)
        {
          
            //兑换／充次／充值列表  
            int firstWidth = pageWidth / 3;

            // Starts empty and is filled only inside the branch below; nothing reads it outside
            // that branch.
            List<OrderDetailPrintOutputDto> redeemGiftDetailList = new List<OrderDetailPrintOutputDto>();
            if (details != null && details.Count > 0)
            {
                // The header row prints only when at least one detail is consumer goods,
                // points-exchange goods or a coupon pack; details of any other goods type are
                // ignored by this method. Columns are firstWidth = pageWidth / 3 wide, so a
                // 32-character line gives 10 per column and leaves 2 unused.
                if (details.Any(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin || p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin || p.GoodsType == (int)GoodsType.QuanBao))
                {
                    SetLeftAlignText(ref stream);
                    // Each of the three header parts is given firstWidth, with a blank middle
                    // column so the subtotal title lands at the right.
                    PrintText(string.Format("{0}{1}{2}\n", "兑换名称(数量)".PadRightChar(firstWidth), " ".PadCenterChar(firstWidth), "小计".PadLeftChar(firstWidth)), ref stream);

                    // Uses the same three-type predicate as the Any check above; if one changes
                    // without the other, the header can print with no rows under it, or rows can
                    // be skipped.
                    redeemGiftDetailList = details.Where(p => p.GoodsType == (int)GoodsType.XiaoFeiShangPin || p.GoodsType == (int)GoodsType.JiFenDuiHuanShangPin || p.GoodsType == (int)GoodsType.QuanBao).ToList();
                    foreach (var item in redeemGiftDetailList)
                    {
                        SetLeftAlignText(ref stream);
                        // The name line is the goods name from CommonHelper.GetGoodsName followed
                        // by the quantity in full-width parentheses.
                        string goodsNameStr = CommonHelper.GetGoodsName(item) + "（×" + item.Number.RemoveZero() + "）";
                        // A coupon pack that carries ConponDetail replaces the generic name with
                        // the raw GoodsName tagged 券包; a pack without ConponDetail keeps the
                        // generic name and prints no pack contents.
                        if (item.GoodsType == (int)GoodsType.QuanBao && item.ConponDetail != null)
                        {
                            goodsNameStr = string.Format("{0}({1})", item.GoodsName, "券包") + "（×" + item.Number.RemoveZero() + "）";
                        }
                        PrintText(goodsNameStr + "\n", ref stream);
                        // Alignment is set again before the optional pack contents so they start
                        // at the left margin.
                        SetLeftAlignText(ref stream);
                        if (item.GoodsType == (int)GoodsType.QuanBao && item.ConponDetail != null)
                        {
                            PrintText("券包明细：\n", ref stream);
                            // Defaults to 1, so pack contents print per single pack when
                            // ExchangeConpon is empty or its list is empty.
                            int buyNum = 1;
                            if (!string.IsNullOrEmpty(item.ExchangeConpon))
                            {
                                // ExchangeConpon is JSON for a list of coupon entries; only the
                                // first entry's ExchangeNum is used, as the number of packs
                                // bought.
                                var exchangeConponList = JsonConvert.DeserializeObject<List<ConponDetailPrintOutDto>>(item.ExchangeConpon);
                                if (exchangeConponList.Any())
                                {
                                    buyNum = exchangeConponList[0].ExchangeNum;
                                }
                            }                         
                            foreach (var conponDetail in item.ConponDetail)
                            {
                                // Each coupon line is indented by two spaces, and its count is the
                                // per-pack ExchangeNum times buyNum. Example: 2 coupons per pack
                                // with buyNum 3 prints ×6.
                                var conponPrintInfo = "  " + conponDetail.ConponName + "×" + (conponDetail.ExchangeNum * buyNum).ToString();
                                PrintText(conponPrintInfo + "\n", ref stream);
                            }
                        }
                        // Keeps "0" with no unit when ExchangeType is not 0, 1 or 2, because the
                        // default case leaves it unchanged.
                        string priceAndPoint = "0";
                        //根据兑换类型获取不同的内容
                        switch (item.ExchangeType)
                        {
                            case 0: //积分兑换
                                // Points-only redemption shows TotalPoint with the 积分 unit.
                                priceAndPoint = item.TotalPoint.RemoveZero() + "积分";
                                break;
                            case 1: //金钱兑换
                                // Money-only redemption shows TotalMoney with the 元 unit.
                                priceAndPoint = item.TotalMoney.RemoveZero() + "元";
                                break;
                            case 2://积分加金钱
                                // Mixed redemption joins both amounts, points first. Example: 100
                                // points and 9.9 yuan print as 100积分+9.9元.
                                priceAndPoint = item.TotalPoint.RemoveZero() + "积分+" + item.TotalMoney.RemoveZero() + "元";
                                break;
                            default:
                                break;
                        }

                        // Only the subtotal line is right-aligned. The alignment goes back to left
                        // right after it, so the next item's name starts at the left.
                        SetRightAlignText(ref stream);
                        PrintText(priceAndPoint + "\n", ref stream);
                        SetLeftAlignText(ref stream);
                    }
                }
            }
        }

        /// <summary>
        /// 打印场地消费小票
        /// </summary>
        /// <param name="details">场地订单详情信息</param>
        /// <param name="ticketType">小票类型</param>
        /// <param name="pageWidth">一行字数</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintVenueConsumeTicketContent(PrintOrderDto order, List<OrderDetailPrintOutputDto> details, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            // Column width for the goods rows under each venue, a third of the line.
            int colWidth = pageWidth / 3;

            /*
             *场地订单详情
             */
            decimal venuePayAmount = 0;//场地单次已支付金额
            // venuePayAmount collects TotalMoney from paid venues that have no overtime. Only the
            // order.Type == -1 summary further down reads it.
            if (details != null && details.Any())
            {
                SetLeftAlignText(ref stream);
                //打印场地详情信息
                int count = details.Count;
                // count is decreased once per venue so that a split line separates venues but does
                // not follow the last one.
                foreach (var item in details)
                {
                    // Stays 0 unless this venue is paid and has no overtime. It feeds the
                    // per-venue remaining amount further down.
                    decimal thisVenuePaid = 0;//每个场地的已支付金额
                    // Each label line here goes through SubStringByByte with pageWidth and the
                    // "..." marker, like every labelled line in the settlement sections.
                    PrintText(((String.Format("{0}:{1}\n", "场地", item.VenueName)).SubStringByByte(pageWidth, "...")), ref stream);
                    // StartTime is assumed to print as a 14-digit yyyyMMddHHmmss number; each
                    // Insert shifts later positions by one, so 4, 7 and 10 place the date
                    // separators and the space, and 13 and 16 the two colons.
                    PrintText(((String.Format("{0}:{1}\n", "开始时间", item.StartTime.ToString().Insert(4, "-").Insert(7, "-").Insert(10, " ").Insert(13, ":").Insert(16, ":"))).SubStringByByte(pageWidth, "...")), ref stream);
                    // End time is reformatted by the same insertions as the start time.
                    PrintText(((String.Format("{0}:{1}\n", "结束时间", item.EndTime.ToString().Insert(4, "-").Insert(7, "-").Insert(10, " ").Insert(13, ":").Insert(16, ":"))).SubStringByByte(pageWidth, "...")), ref stream);

                    // A non-empty OutTimeLength is what selects the overtime layout: time limit,
                    // time-limited charge, overtime length and overtime charge.
                    if (!string.IsNullOrEmpty(item.OutTimeLength))
                    {
                        // The value shown under 限时时长 is TimeLength, not OutTimeLength.
                        PrintText(((String.Format("{0}:{1}\n", "限时时长", item.TimeLength)).SubStringByByte(pageWidth, "...")), ref stream);

                        // Marks the time-limited charge as 已支付 when IsPay is 1. In this branch the
                        // amount is not added to venuePayAmount or thisVenuePaid.
                        if (item.IsPay == 1)
                        {
                            PrintText(((String.Format("限时收费:{0}(已支付)\n", item.TotalMoney.RemoveZero())).SubStringByByte(pageWidth, "...")), ref stream);
                        }
                        else
                        {
                            PrintText(((String.Format("限时收费:{0}\n", item.TotalMoney.RemoveZero())).SubStringByByte(pageWidth, "...")), ref stream);
                        }
                        // Overtime length and charge follow the time-limit lines only in the
                        // overtime layout.
                        PrintText(((String.Format("超时时长:{0}\n", item.OutTimeLength)).SubStringByByte(pageWidth, "...")), ref stream);
                        PrintText(((String.Format("超时收费:{0}\n", item.OutTotalMoney)).SubStringByByte(pageWidth, "...")), ref stream);

                    }
                    else
                    {
                        //没有超时则不打印限时时长
                        //画面已经移除限时时长、超时时长，那么小票也移除
                        if (item.IsPay == 1)
                        {
                            // Only paid venues without overtime add to the order-level and
                            // per-venue paid totals.
                            venuePayAmount += item.TotalMoney;
                            thisVenuePaid += item.TotalMoney;
                        }
                    }

                    // Total time and the venue subtotal print for every venue, with or without
                    // overtime.
                    PrintText(((String.Format("总时长:{0}\n", item.TotalTimeLength.ToString())).SubStringByByte(pageWidth, "...")), ref stream);
                    // This subtotal is printed before the goods loop raises SumTotalMoney, so it
                    // shows the venue charge alone.
                    PrintText(((String.Format("金额小计:{0}\n", item.SumTotalMoney.RemoveZero())).SubStringByByte(pageWidth, "...")), ref stream);
                    // && binds tighter than ||, so a split line prints when the venue has goods
                    // details or when order.Type is positive, even with no goods.
                    if (item.Details != null && item.Details.Count > 0 || order.Type > 0)
                    {
                        PrintSplitLine(pageWidth, ref stream);
                    }

                    if (item.Details != null && item.Details.Count > 0)
                    {
                        // Only the Goods, MarketDiscount and QuickGoods types are listed; other
                        // detail types are skipped and do not add to the total below.
                        var venueDetails = item.Details.Where(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.QuickGoods).ToList();

                        foreach (var de in venueDetails)
                        {
                                             
                             // Each goods entry takes two lines: the name, then a row of discount
                             // price, quantity with unit, and line total.
                             PrintText(CommonHelper.GetGoodsName(de) + "\n", ref stream);
                             string measureUnit = string.IsNullOrEmpty(de.MeasureUnit) ? "" : de.MeasureUnit;

                             PrintText(string.Format("{0}{1}{2}\n", de.DiscountPrice.RemoveZero().PadRightChar(colWidth), de.Number.RemoveZero() + measureUnit.PadRightChar(colWidth), de.TotalMoney.RemoveZero()), ref stream);

                             // Writes back into the caller's detail object. A foreach variable's
                             // property can be assigned only when the type is a class, so the
                             // change stays after printing. Example: subtotal 30 with goods 8 and
                             // 12 gives 合计 50.
                             item.SumTotalMoney = de.TotalMoney + item.SumTotalMoney;                                                
                        }
                        PrintSplitLine(pageWidth, ref stream);
                        // The total after the goods list includes the goods added in the loop
                        // above.
                        PrintText((String.Format("合计:{0}\n", item.SumTotalMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
                    }

                    // The per-venue payment lines and remaining amount print only for a paid
                    // venue, in an order with more than one venue, when order.Type is negative.
                    if (item.IsPay == 1&&details.Count>1&&order.Type<0)
                    {
                        decimal surplusPayamount = 0;//场地打印完之后剩余应付金额
                        if (item.Payments!=null&&item.Payments.Count>0)
                        {
                            foreach (var pay in item.Payments)
                            {
                                // Lists this venue's own payments by name, separate from the
                                // order-level payments printed further down.
                                PrintText((String.Format("{0}支付:{1}\n",pay.PaymentName, pay.PayAmount.RemoveZero()).SubStringByByte(pageWidth, "...")), ref stream);
                            }
                        }

                        // Uses the SumTotalMoney already raised by the item loop above, minus only
                        // what this venue paid without overtime. Example: total 65 with 50 paid
                        // prints a remaining 15; with overtime thisVenuePaid stays 0, so the whole
                        // 65 shows as remaining.
                        surplusPayamount = item.SumTotalMoney - thisVenuePaid;//金额小计-场地已支付金额
                        PrintText((String.Format("剩余应付:{0}\n", surplusPayamount.RemoveZero()).SubStringByByte(pageWidth, "...")), ref stream);
                    }
                    // Counts down the venues still to print; the split line is skipped after the
                    // last one.
                    count = count - 1;
                    if (count > 0)
                    {
                        PrintSplitLine(pageWidth, ref stream);
                    }
                }
            }
            // Printed even when details is null or empty, so the settlement block is always
            // separated from what comes before.
            PrintSplitLine(pageWidth, ref stream);

            /*
             * 订单结算信息
             */

            //消费金额
            if (order.TotalMoney > 0)
            {
                // Consumption amount prints only when positive.
                PrintText((String.Format("{0}:{1}\n", "消费金额", order.TotalMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }

            //已付金额
            decimal totalPayAmount = order.ActivityAmount + order.CouponAmount + order.ZeroAmount + order.SingleAmount;//之前已支付的金额

            //折扣优惠金额
            if (order.RebateMoney > 0)
            {
                // RebateMoney is displayed but is not part of totalPayAmount; only activity,
                // coupon, rounding and whole-order discounts are subtracted from DiscountMoney
                // below.
                PrintText((String.Format("{0}:{1}\n", "折扣优惠", order.RebateMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }

            //整单优惠
            if (order.SingleAmount > 0)
            {
                PrintText((String.Format("{0}:{1}\n", "整单优惠", order.SingleAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }

            //抹零金额
            if (order.ZeroAmount > 0)
            {
                PrintText((String.Format("{0}:{1}\n", "抹零优惠", order.ZeroAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }

            //活动优惠
            if (order.ActivityAmount > 0)
            {
                PrintText((String.Format("{0}:{1}\n", "活动优惠", order.ActivityAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }

            //优惠券优惠
            if (order.CouponAmount > 0)
            {
                PrintText((String.Format("{0}:{1}\n", "优惠券优惠", order.CouponAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }

            // Orders of type -1 show the venue-paid total and a remaining amount instead of 应付金额.
            // Example: DiscountMoney 100, discounts 10 and venuePayAmount 50 give 已付金额 50 and 剩余应付
            // 40.
            if (order.Type == -1)
            {
                PrintText((String.Format("{0}:{1}\n", "已付金额", venuePayAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

                decimal surplusPayamount = order.DiscountMoney - totalPayAmount - venuePayAmount;
                //剩余应付
                if (surplusPayamount > 0)
                {
                    // The remaining line is left out when the result is zero or negative.
                    PrintText((String.Format("{0}:{1}\n", "剩余应付", surplusPayamount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
                }
            }

            //应付金额
            decimal payableMoney = order.DiscountMoney - totalPayAmount;
            // Types of -1 or lower are excluded, so an order below -1 prints neither 应付金额 nor
            // 剩余应付. Example: DiscountMoney 100 with 10 in discounts prints 90.
            if (payableMoney > 0 && order.Type > -1)
            {
                PrintText((String.Format("{0}:{1}\n", "应付金额", payableMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }
            //付款方式
            if (order.Payments != null && order.Payments.Count > 0)
            {
                foreach (var payment in order.Payments)
                {
                    // Payments of zero or less are skipped here; the other payment listings in
                    // this class have no such check.
                    if (payment.PayAmount > 0)
                    {
                        // Cash is recognised only by the exact payment name 现金.
                        if (payment.PaymentName == "现金")
                        {
                            decimal changeAmount = 0;
                            if (!string.IsNullOrEmpty(payment.PayContent))
                            {
                                // Convert.ToDecimal uses the current culture and throws
                                // FormatException when PayContent is not a number.
                                changeAmount = Convert.ToDecimal(payment.PayContent);
                            }
                            // Prints the amount handed over, PayAmount plus change. Example:
                            // PayAmount 88 and PayContent "12" print 现金支付:100 followed by 现金找零:12.
                            PrintText((String.Format("{0}支付:{1}\n", payment.PaymentName, (payment.PayAmount + changeAmount).RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

                            if (changeAmount > 0)
                            {
                                PrintText((String.Format("{0}找零:{1}\n", payment.PaymentName, changeAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

                            }

                        }
                        else
                        {
                            PrintText((String.Format("{0}支付:{1}\n", payment.PaymentName, payment.PayAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

                        }
                    }
                }
            }

            //积分获得
            if (order.TotalPoint > 0)
            {
                // Points earned print last and only when positive.
                PrintText((String.Format("{0}:{1}\n", "获得积分", order.TotalPoint.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }
        }

        /// <summary>
        /// 打印油品加油小票
        /// </summary>
        /// <param name="oilPrintData">油品加油信息</param>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintOilsTicketContent(OilPrintData oilPrintData, PrintOrderDto order, List<OrderDetailPrintOutputDto> details, List<GiveawayInfoOutputDto> giveaway, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            /*
             *项目订单详情12月30号确认、油枪、油品名称、单价（包括折后单价）、数量
             */
            PrintOilsDetailContent(oilPrintData, details, pageWidth, ref stream);

            // Always separates the fuel details from the settlement block.
            PrintSplitLine(pageWidth, ref stream);
            /*
             * 订单结算信息
             */
            PrintOilsContent(order, ticketType, pageWidth, ref stream);

            /*
             * 赠品信息
             */
            if (giveaway != null && giveaway.Count > 0)
            {
                // The extra split line prints only when giveaways exist. The giveaway printer is
                // still called below and checks for an empty list itself.
                PrintSplitLine(pageWidth, ref stream);
            }

            PrintOilsGiveawayDetailContent(giveaway, pageWidth, ref stream);
        }

        /// <summary>
        /// 打印油品加油项目订单详情
        /// </summary>
        /// <param name="oilPrintData">油品加油信息</param>
        /// <param name="details">项目订单详情</param>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintOilsDetailContent(OilPrintData oilPrintData, List<OrderDetailPrintOutputDto> details, int pageWidth, ref NetworkStream stream)
        {
            if (details != null && details.Count > 0)
            {
                foreach (var item in details)
                {
                    // Activity text has m³ replaced by 立方米 before printing.
                    if (!string.IsNullOrEmpty(item.ActivityInfo))
                    {
                        PrintText((String.Format("{0}:{1}\n", "今日活动", item.ActivityInfo.Replace("m³", "立方米"))).SubStringByByte(pageWidth, "..."), ref stream);
                    }
                    //油枪
                    if (oilPrintData.IsShowOilGun == 0)//显示
                    {
                        switch (oilPrintData.OilGunSize)
                        {
                            case 0:
                                stream.Write(Smalldata, 0, Smalldata.Length);
                                break;
                            case 1:
                                stream.Write(Secondarydata, 0, Secondarydata.Length);
                                break;
                            case 2:
                                stream.Write(Bigdata, 0, Bigdata.Length);
                                break;
                        }
                        PrintText((String.Format("{0}:{1}\n", "油枪", item.OilGunNum)).SubStringByByte(pageWidth, "..."), ref stream);
                        // Each shown field ends by writing Smalldata, so the next field starts
                        // from the small size unless it picks its own.
                        stream.Write(Smalldata, 0, Smalldata.Length);
                    }
                    //油品
                    if (oilPrintData.IsShowOils == 0)
                    {
                        // Same 0/1/2 size choice as the nozzle line, driven by OilsSize.
                        switch (oilPrintData.OilsSize)
                        {
                            case 0:
                                stream.Write(Smalldata, 0, Smalldata.Length);
                                break;
                            case 1:
                                stream.Write(Secondarydata, 0, Secondarydata.Length);
                                break;
                            case 2:
                                stream.Write(Bigdata, 0, Bigdata.Length);
                                break;
                        }
                        PrintText((String.Format("{0}:{1}\n", "油品", item.GoodsName)).SubStringByByte(pageWidth, "..."), ref stream);
                        stream.Write(Smalldata, 0, Smalldata.Length);
                    }


                    //计量单位
                    string measureUnit = item.MeasureUnit;
                    // Only the exact text m³ is replaced by 立方米; the result is used for both the
                    // unit price and the quantity lines.
                    if ("m³".Equals(item.MeasureUnit))
                    {
                        measureUnit = "立方米";
                    }


                    //单价
                    if (oilPrintData.IsShowPrice == 0)
                    {
                        // Same 0/1/2 size choice, driven by PriceSize.
                        switch (oilPrintData.PriceSize)
                        {
                            case 0:
                                stream.Write(Smalldata, 0, Smalldata.Length);
                                break;
                            case 1:
                                stream.Write(Secondarydata, 0, Secondarydata.Length);
                                break;
                            case 2:
                                stream.Write(Bigdata, 0, Bigdata.Length);
                                break;
                        }
                        // The price is printed with ToString rather than RemoveZero, the formatter
                        // used for most amounts in this file.
                        PrintText((String.Format("{0}:{1}\n", "单价", item.Price.ToString() + "元/" + measureUnit)).SubStringByByte(pageWidth, "..."), ref stream);
                        // The discounted unit price line appears only when it differs from the
                        // list price.
                        if (item.DiscountPrice != item.Price)
                        {
                            PrintText((String.Format("{0}:{1}\n", "折后单价", item.DiscountPrice.ToString() + "元/" + measureUnit)).SubStringByByte(pageWidth, "..."), ref stream);
                        }
                        stream.Write(Smalldata, 0, Smalldata.Length);
                    }

                    //数量
                    if (oilPrintData.IsShowNum == 0)
                    {
                        // Same 0/1/2 size choice, driven by NumSize.
                        switch (oilPrintData.NumSize)
                        {
                            case 0:
                                stream.Write(Smalldata, 0, Smalldata.Length);
                                break;
                            case 1:
                                stream.Write(Secondarydata, 0, Secondarydata.Length);
                                break;
                            case 2:
                                stream.Write(Bigdata, 0, Bigdata.Length);
                                break;
                        }
                        // The quantity is followed by the unit already converted above.
                        PrintText((String.Format("{0}:{1}\n", "数量", item.Number.RemoveZero() + measureUnit)).SubStringByByte(pageWidth, "..."), ref stream);
                        stream.Write(Smalldata, 0, Smalldata.Length);
                    }
                }
            }
        }

        /// <summary>
        /// 打印油品加油订单结算信息
        /// </summary>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintOilsContent(PrintOrderDto order, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            //消费信息
            GetConsumeDrawInfo(order, pageWidth, ref stream);

            //付款信息
            if (order.Payments != null && order.Payments.Count > 0)
            {
                // No PayAmount check is made here, so zero-amount payments are also printed.
                foreach (var p in order.Payments)
                {
                    if (p.PaymentName == "现金")
                    {
                        decimal changeAmount = 0;
                        if (!string.IsNullOrEmpty(p.PayContent))
                        {
                            // Same cash-change parsing as in the venue settlement; text that is
                            // not a number throws FormatException.
                            changeAmount = Convert.ToDecimal(p.PayContent);
                        }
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

            //增加积分获得
            if (order.TotalPoint > 0)
            {
                // Points earned print after the payments, only when positive.
                PrintText((String.Format("{0}:{1}\n", "获得积分", order.TotalPoint.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }
        }

        /// <summary>
        /// 打印油品加油赠品
        /// </summary>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintOilsGiveawayDetailContent(List<GiveawayInfoOutputDto> giveaway, int pageWidth, ref NetworkStream stream)
        {
            //赠品列表
            int firstWidth = pageWidth / 2;
            // Two columns of pageWidth / 2; a 32-character line gives 16 for the name column.
            if (giveaway != null && giveaway.Any())
            {
                // The header puts 数量 after a name column padded to firstWidth.
                PrintText(string.Format("{0}{1}\n", "赠品名称".PadRightChar(firstWidth), "数量"), ref stream);

                foreach (var item in giveaway)
                {
                    // The name comes from CommonHelper.GetGoodsNameStr with the giveaway's goods
                    // type, on its own line.
                    PrintText(CommonHelper.GetGoodsNameStr(item.GoodsName, item.GoodsType) + "\n", ref stream);
                    // An empty string padded to firstWidth moves the quantity under the 数量 header
                    // on the line below the name.
                    PrintText(string.Format("{0}{1}\n", "".PadRightChar(firstWidth), item.GiveawayNum.RemoveZero()), ref stream);

                }

            }
        }

        /// <summary>
        /// 打印充值小票
        /// </summary>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintTopUpTicketContent(PrintOrderDto order, int pageWidth, ref NetworkStream stream)
        {
            //充值金额
            PrintText((String.Format("{0}:{1}\n", "充值金额", order.TotalMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

            //赠送金额
            if (order.GiveMoney > 0)
            {
                // The gift amount prints only when positive; the top-up and credited amounts print
                // unconditionally.
                PrintText((String.Format("{0}:{1}\n", "赠送金额", order.GiveMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }

            //到账金额
            PrintText((String.Format("{0}:{1}\n", "到账金额", order.RealMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

            //付款方式
            foreach (var o in order.Payments)
            {
                // order.Payments must not be null here, because foreach over null throws
                // NullReferenceException.
                if (o.PaymentName == "现金")
                {
                    decimal changeAmount = 0;
                    if (!string.IsNullOrEmpty(o.PayContent))
                    {
                        // PayContent is read as cash change, as in the other settlement sections.
                        changeAmount = Convert.ToDecimal(o.PayContent);
                    }

                    // Shows the cash handed over as PayAmount plus change, followed by a change
                    // line when change is positive.
                    PrintText((String.Format("{0}支付:{1}\n", o.PaymentName, (o.PayAmount + changeAmount).RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

                    if (changeAmount > 0)
                    {
                        PrintText((String.Format("{0}找零:{1}\n", o.PaymentName, changeAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

                    }

                }
                else
                {
                    PrintText((String.Format("{0}支付:{1}\n", o.PaymentName, o.PayAmount.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

                }
            }

            //赠送积分
            if (order.GivePoint > 0)
            {
                // Gift points print only when positive.
                PrintText((String.Format("{0}:{1}\n", "获得积分", order.GivePoint.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }
        }

        /// <summary>
        /// 打印（充次|行次）小票
        /// </summary>
        /// <param name="details">项目订单详情</param>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintRechargeCountTicketContent(PrintOrderDto order, List<OrderDetailPrintOutputDto> details, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            /*
             * 充次|行次详情12月30号确认
             */
            PrintRechargeCountDetailContent(details, pageWidth, ref stream);

            // Always separates the item list from the settlement block.
            PrintSplitLine(pageWidth, ref stream);
            /*
             * 订单结算信息
             */
            PrintRechargeCountContent(order, ticketType, pageWidth, ref stream);
        }

        /// <summary>
        /// 打印充次订单详情
        /// </summary>
        /// <param name="details">项目订单详情</param>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintRechargeCountDetailContent(List<OrderDetailPrintOutputDto> details, int pageWidth, ref NetworkStream stream)
        {

            //兑换／充次／充值列表  
            int firstWidth = pageWidth / 3;

            if (details != null && details.Count > 0)
            {
                // Header columns are discounted price, quantity and amount, each of the first two
                // given firstWidth = pageWidth / 3.
                PrintText(string.Format("{0}{1}{2}\n", "折后价".PadRightChar(firstWidth), "数量".PadRightChar(firstWidth), "金额"), ref stream);

                foreach (var item in details)
                {
                    // Uses the raw GoodsName, not the CommonHelper name formatting used by the
                    // other detail sections.
                    PrintText(string.Format("{0}\n", item.GoodsName), ref stream);
                    string measureUnit = string.IsNullOrEmpty(item.MeasureUnit) ? "" : item.MeasureUnit;
                    // When IsLimit is 1 the middle column shows the count with its unit; any other
                    // value prints 不限次.
                    PrintText(string.Format("{0}{1}{2}\n", item.DiscountPrice.RemoveZero().PadRightChar(firstWidth), item.IsLimit == 1 ? (item.Number.RemoveZero() + measureUnit).PadRightChar(firstWidth) : "不限次".PadRightChar(firstWidth), item.TotalMoney.RemoveZero()), ref stream);

                }
            }

        }

        /// <summary>
        /// 打印充次信息
        /// </summary>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintRechargeCountContent(PrintOrderDto order, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            //充次数量
            if (order.TotalNum > 0)
            {
                // The recharge count prints only when TotalNum is positive.
                PrintText((String.Format("{0}:{1}\n", "充次数量", order.TotalNum.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
            }

            //消费信息
            GetConsumeDrawInfo(order, pageWidth, ref stream);

            //付款信息
            foreach (var p in order.Payments)
            {
                // This loop also has no null check on order.Payments and prints zero-amount
                // payments.
                if (p.PaymentName == "现金")
                {
                    decimal changeAmount = 0;
                    if (!string.IsNullOrEmpty(p.PayContent))
                    {
                        changeAmount = Convert.ToDecimal(p.PayContent);
                    }
                    // Same tendered-plus-change display as the other cash branches.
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

            //增加积分获得
            if (order.MemID != order.CompID)
            {
                // The points line is printed only when MemID differs from CompID and TotalPoint is
                // positive.
                if (order.TotalPoint > 0)
                {
                    PrintText((String.Format("{0}:{1}\n", "获得积分", order.TotalPoint.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
                }
            }
        }

        /// <summary>
        /// 打印消费小票
        /// </summary>
        /// <param name="details">项目订单详情</param>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintConsumeRestingTicketContent(PrintOrderDto order, List<OrderDetailPrintOutputDto> details, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            // Prints the item list, then the split line, then the count and payable amount, in
            // that order.
            PrintConsumeOrderDetailContent(details, pageWidth, ref stream);

            PrintSplitLine(pageWidth, ref stream);
            PrintConsumeRestingContent(order, ticketType, pageWidth, ref stream);
        }

        /// <summary>
        /// 打印消费小票付款信息
        /// </summary>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintConsumeRestingContent(PrintOrderDto order, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {

            // Total item count is printed unconditionally, including zero.
            PrintText((String.Format("{0}:{1}\n", "商品总数", order.TotalNum.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);

            // Subtracts the same four discount amounts as the venue settlement. Example:
            // DiscountMoney 120 minus activity 5, coupon 10, rounding 0.5 and whole-order 4.5
            // gives a payable 100. Unlike the venue path, it is printed even when zero or
            // negative.
            decimal totalPayAmount = order.ActivityAmount + order.CouponAmount + order.ZeroAmount + order.SingleAmount;//之前已支付的金额

            //应付金额
            decimal payableMoney = order.DiscountMoney - totalPayAmount;

            //应付金额
            PrintText((String.Format("{0}:{1}\n", "应付金额", payableMoney.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
        }

        /// <summary>
        /// 打印积分调整小票
        /// </summary>
        /// <param name="pageWidth">一行的字符数量</param>
        /// <param name="stream">打印机网络流</param>
        private static void PrintPointAdjustTicketContent(PrintOrderDto order, int pageWidth, ref NetworkStream stream)
        {
            // ChangeType 0 adds points and 1 deducts them; any other value is treated as clearing.
            switch (order.ChangeType)
            {
                case 0://增加积分

                    // The added amount is ChangePoint.
                    PrintText((String.Format("{0}:{1}\n", "增加积分", order.ChangePoint.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
                    break;
                case 1://扣除积分
                    // The deducted amount is also ChangePoint; no minus sign is added.
                    PrintText((String.Format("{0}:{1}\n", "扣除积分", order.ChangePoint.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
                    break;
                default://清零
                    // Clearing has no amount; the balance line follows on its own line.
                    PrintText("积分清零\n", ref stream);
                    break;
            }

            // The balance after the change prints for every ChangeType, including clearing.
            PrintText((String.Format("{0}:{1}\n", "变动后积分", order.EndPoint.RemoveZero())).SubStringByByte(pageWidth, "..."), ref stream);
        }
    }
}
