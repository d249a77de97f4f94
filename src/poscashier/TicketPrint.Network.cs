/*
 * Sends receipts to a network printer as raw ESC/POS bytes over a TCP connection. Both entry
 * methods parse an "ip" or "ip,port" string, deserialize this.TicketJson and reset the printer.
 * They then stream, in this fixed order, the logo, header, top fields, body, bottom fields,
 * footer, QR code and support line, and finish by feeding paper and, if asked, cutting.
 * NetworkOnlinePrint builds a goods body itself from a TicketCloudTemplateConfigDto, while
 * NetworkPrint reads a TicketMsg and hands the body to one static writer per TicketType. The
 * writers share no state and each writes to the NetworkStream the caller opened and passes by ref.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.IO;
using System.Timers;
using poscashier;
using poscashier.DTO;
using Newtonsoft.Json;
using System.Drawing;
using System.Net.Sockets;
namespace poscashier
{
    public partial class TicketPrint
    {
        /// <summary>
        /// 打印消费小票
        /// </summary>
        private void NetworkOnlinePrint(string ipPort, int pageWidth, int cut, int feed)
        { 
            // The port defaults to 9100 and changes only when ipPort splits on ',' into exactly
            // two parts. For example "host,9101" connects to host on port 9101, while "host" or
            // "host,9101,x" keeps 9100 and uses the first part as the host.
            int port = 9100;
            string[] ipPortArr = ipPort.Split(',');
            if (ipPortArr.Length == 2)
            {
                // Convert.ToInt32 runs before the try block, so a non-numeric port throws to the
                // caller instead of reaching the catch below.
                port = Convert.ToInt32(ipPortArr[1]);
            }
            string ip = ipPortArr[0];
            //单价 数量 金额 等格式格式字段的宽
            int tipWidth = pageWidth / 3;
            // Deserialization also sits outside the try, so malformed TicketJson throws to the
            // caller; later steps read data.template and data.order directly.
            TicketCloudTemplateConfigDto data = JsonConvert.DeserializeObject<TicketCloudTemplateConfigDto>(this.TicketJson);
            // The client is created before the try so the finally block can close it whether
            // Connect, a write or any layout step fails.
            TcpClient tcpClient = new TcpClient();
            try
            {
                // Any exception from here on, such as a refused connection or bad Base64 image
                // data, ends the method through the catch below, so part of the ticket may already
                // have been sent.
                tcpClient.Connect(ip, port);
                NetworkStream stream = tcpClient.GetStream();
                //初始化打印机
                byte[] bytes = new byte[] { 0x1B, 0x40 };
                // ESC @ clears any mode left from a previous job, so alignment and size settings
                // start from the printer's defaults.
                stream.Write(bytes, 0, bytes.Length);
                //打印LOGO
                if (data.template.logo != null && data.template.logo.enable == 1 && !string.IsNullOrEmpty(data.template.logo.value))
                {
                    SetCenterAlignText(ref stream);
                    // The logo is a Base64 image. It is sent without greyscale or threshold
                    // conversion, unlike in NetworkPrint, so ToEscPosBitImage gets the bitmap as
                    // decoded.
                    bytes = Convert.FromBase64String(data.template.logo.value);
                    MemoryStream ms = new MemoryStream(bytes);
                    Bitmap bitmap = new Bitmap(ms);
                    //转换为2点法的点控制数据
                    bytes = ToEscPosBitImage(bitmap);
                    // The memory stream is closed only after ToEscPosBitImage has read the bitmap,
                    // because a System.Drawing Bitmap loaded from a stream needs that stream while
                    // it is in use.
                    ms.Close();
                    stream.Write(bytes, 0, bytes.Length);
                    // A line feed follows the logo image; the QR code path below has no such feed.
                    NextLine(ref stream);
                }
 
                if (data.template.header != null && data.template.header.Count > 0)
                {
                    foreach (var hd in data.template.header)
                    {
                        // Each header entry's align is overwritten to center on the deserialized
                        // object before printing, whatever the template sent.
                        hd.align = "center";
                        PrintNoTitleTicketField(hd, pageWidth, ref stream);
                    }
                }
                if (data.template.top != null && data.template.top.Count > 0)
                {
                    foreach (var top in data.template.top)
                    {
                        // Top entries with an empty value are skipped entirely, label included,
                        // whereas NetworkPrint prints every top entry.
                        if (string.IsNullOrEmpty(top.value))
                        {
                            continue;
                        }
                        PrintTicketField(top, ref stream);
                    }
                    // This split line appears only when the template has at least one top entry,
                    // even if every entry was skipped as empty.
                    PrintSplitLine(pageWidth, ref stream);
                }
                // Only Goods, MarketDiscount, QuickGoods and SuitGoods rows are printed, and rows
                // of any other GoodsType, Face included, are left off this ticket. Both groups are
                // filtered from the same list, so one detail list can yield both tables.
                if (data.details != null && data.details.Any())
                {
                    //打印明细
                    if (data.details.Any(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.QuickGoods))
                    {
                        // Each row has three columns: the first two go through
                        // PadRightChar(tipWidth) and the third gets no width. With pageWidth 32,
                        // tipWidth is 32 / 3 = 10 by integer division.
                        PrintText(string.Format("{0}{1}{2}\n","单价".PadRightChar(tipWidth), "数量".PadRightChar(tipWidth), "金额"), ref stream);
                        // The filter repeats the Any test above, so the column header never prints
                        // without at least one row under it.
                        List<OrderDetailPrintOutputDto> goodsDetails = data.details.Where(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.QuickGoods).ToList();
                        foreach (OrderDetailPrintOutputDto product in goodsDetails)
                        {
                            //商品
                            PrintText(CommonHelper.GetGoodsName(product) + "\n", ref stream);
                            // A null or empty MeasureUnit becomes "", so the quantity column is
                            // Number.RemoveZero() followed directly by the unit, or alone when
                            // there is no unit.
                            string muStr = string.IsNullOrEmpty(product.MeasureUnit) ? "" : product.MeasureUnit;
                            // The amount column is the detail's TotalMoney as sent, not recomputed
                            // from price times quantity.
                            PrintText(string.Format("{0}{1}{2}\n", product.DiscountPrice.RemoveZero().PadRightChar(tipWidth), (product.Number.RemoveZero() + muStr).PadRightChar(tipWidth), product.TotalMoney.RemoveZero()), ref stream);
                        }
                        // This split line closes the goods table only; the suit table has no line
                        // of its own, and the totals follow it directly.
                        PrintSplitLine(pageWidth, ref stream);
                    }
                    //套餐
                    if(data.details.Any(p => p.GoodsType == (int)GoodsTypeEnum.SuitGoods))
                    {
                        PrintText(string.Format("{0}{1}{2}\n", "商品名称".PadRightChar(tipWidth), "次数".PadRightChar(tipWidth), "剩余"), ref stream);
                        List<OrderDetailPrintOutputDto> goodsDetails = data.details.Where(p => p.GoodsType == (int)GoodsTypeEnum.SuitGoods).ToList();
                        foreach (OrderDetailPrintOutputDto product in goodsDetails)
                        {
                            //商品
                            PrintText(CommonHelper.GetGoodsName(product) + "\n", ref stream);
                            string muStr = string.IsNullOrEmpty(product.MeasureUnit) ? "" : product.MeasureUnit;
                            // Suit rows leave the first column blank and print OverCount whatever
                            // IsLimit holds, whereas PrintConsumeOrderDetailContent prints 不限次
                            // when IsLimit is not 1.
                            PrintText(string.Format("{0}{1}{2}\n", string.Empty.PadRightChar(tipWidth), (product.Number.RemoveZero() + muStr).PadRightChar(tipWidth), product.OverCount.RemoveZero()), ref stream);
                        }
                    }
                }
                // The totals print whether or not any detail rows were printed, and this line and
                // every totals line below go through SubStringByByte with pageWidth and "...".
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "商品总数", data.order.TotalNum), pageWidth, "..."), ref stream);
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "消费金额", data.order.DiscountMoney.RemoveZero()), pageWidth, "..."), ref stream);

                // The discount is the sum of four order amounts. It is printed only when positive,
                // so a zero or net negative sum hides the line but still enters the payable
                // figure.
                decimal discountAmount = data.order.ActivityAmount + data.order.CouponAmount + data.order.ZeroAmount + data.order.SingleAmount;
                if (discountAmount > 0)
                {
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "优惠金额", discountAmount.RemoveZero()), pageWidth, "..."), ref stream);
                }
                // For example, DiscountMoney 100 with activity 5, coupon 3, zero 0.5 and single
                // 1.5 gives a discount of 10 and a payable of 90; a negative sum raises the
                // payable instead.
                decimal payReceivable = data.order.DiscountMoney - discountAmount;
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "应付金额", payReceivable.RemoveZero()), pageWidth, "..."), ref stream);

                if (data.order.Payments != null && data.order.Payments.Count > 0)
                {
                    foreach (OrderPaymentPrintOutputDto pay in data.order.Payments)
                    {
                        // Each payment prints its own name followed by 支付 and its PayAmount; cash
                        // change is not split out here as it is in PrintConsumeOrderContent.
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}支付:{1}\n", pay.PaymentName, pay.PayAmount.RemoveZero()), pageWidth, "..."), ref stream);
                    }
                }
                if (data.order.TotalPoint > 0)
                {
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "获得积分", data.order.TotalPoint.RemoveZero()), pageWidth, "..."), ref stream);
                }
                // This split line is printed unconditionally and separates the totals from the
                // template's bottom block.
                PrintSplitLine(pageWidth, ref stream);
                if (data.template.bottom != null && data.template.bottom.Count > 0)
                {
                    foreach (var bottom in data.template.bottom)
                    {
                        // Unlike the top block, bottom entries with an empty value are printed
                        // too.
                        PrintTicketField(bottom, ref stream);
                    }
                }
                if (data.template.footer != null)
                {
                    // Footer and support have their align forced to center, as the header entries
                    // do.
                    data.template.footer.align = "center";
                    PrintNoTitleTicketField(data.template.footer, pageWidth, ref stream);
                }
                //打印二维码
                if (data.template.qrcode != null && data.template.qrcode.enable == 1 && !string.IsNullOrEmpty(data.template.qrcode.value))
                {
                    // The QR image is decoded the same way as the logo, and it also skips
                    // greyscale and threshold conversion.
                    SetCenterAlignText(ref stream);
                    bytes = Convert.FromBase64String(data.template.qrcode.value);
                    MemoryStream ms = new MemoryStream(bytes);
                    Bitmap bitmap = new Bitmap(ms);
                    //转换为2点法的点控制数据
                    bytes = ToEscPosBitImage(bitmap);
                    ms.Close();
                    stream.Write(bytes, 0, bytes.Length);
                }
                if (data.template.support != null)
                {
                    // Two blank lines separate the support text from whatever was printed before
                    // it.
                    NextLine(ref stream);
                    NextLine(ref stream);
                    data.template.support.align = "center";
                    PrintNoTitleTicketField(data.template.support, pageWidth, ref stream);
                }
                // Four line feeds always follow the content, and feed adds that many more, while
                // zero or a negative feed adds none. For feed 3 the paper advances seven lines in
                // all.
                NextLine(ref stream);
                NextLine(ref stream);
                NextLine(ref stream);
                NextLine(ref stream);
                if (feed > 0)
                {
                    while (feed > 0)
                    {
                        feed--;
                        NextLine(ref stream);
                    }
                }
                // Only cut equal to 1 sends the cut command; any other value leaves the paper
                // uncut.
                if (cut == 1)
                {
                    CutPrint(ref stream);
                }
                // The stream is closed here only when every step succeeded; on an exception the
                // finally block still closes the client, which releases the stream.
                stream.Close();
            }
            catch (Exception)
            {
                // The exception is dropped, so the caller gets no signal that printing failed or
                // stopped part-way.
                return;
            }
            finally
            {
                tcpClient.Close();
            }
        }
        /// <summary>
        /// 网口打印小票
        /// </summary>
        private void NetworkPrint(string ipPort, int pageWidth, int cut, int feed)
        {
            // Host and port are parsed exactly as in NetworkOnlinePrint, with the same 9100
            // default and the same parsing outside the try.
            int port = 9100;
            string[] ipPortArr = ipPort.Split(',');
            if (ipPortArr.Length == 2)
            {
                port = Convert.ToInt32(ipPortArr[1]);
            }
            string ip = ipPortArr[0];
            // The payload here is a TicketMsg, which carries the order, details, template and
            // giveaway, plus the oil display flags used by the OilsConsume case.
            TicketMsg ticketMsg = JsonConvert.DeserializeObject<TicketMsg>(this.TicketJson);
            TcpClient tcpClient = new TcpClient();
            try
            {
                tcpClient.Connect(ip, port);
                NetworkStream stream = tcpClient.GetStream();
                //初始化打印机
                byte[] bytes = new byte[] { 0x1B, 0x40 };
                stream.Write(bytes, 0, bytes.Length);
                //打印LOGO
                if (ticketMsg.template.logo != null && ticketMsg.template.logo.enable == 1 && !string.IsNullOrEmpty(ticketMsg.template.logo.value))
                {
                    // Here both the logo and the QR code pass through greyscale and then
                    // thresholding before ToEscPosBitImage, whereas NetworkOnlinePrint sends the
                    // decoded images straight through.
                    SetCenterAlignText(ref stream);
                    bytes = Convert.FromBase64String(ticketMsg.template.logo.value);
                    MemoryStream ms = new MemoryStream(bytes);
                    Bitmap bitmap = new Bitmap(ms);
                    //将彩色图片转换为灰度图片
                    bitmap = ToGrey(bitmap);
                    ms.Close();
                    //将灰度图位图转为二值图位图
                    bitmap = Thresholding(bitmap);
                    //转换为2点法的点控制数据
                    bytes = ToEscPosBitImage(bitmap);
                    stream.Write(bytes, 0, bytes.Length);
                    NextLine(ref stream);
                }
                //打印header
                if (ticketMsg.template.header != null && ticketMsg.template.header.Count > 0)
                {
                    foreach (var hd in ticketMsg.template.header)
                    {
                        hd.align = "center";
                        PrintNoTitleTicketField(hd, pageWidth, ref stream);
                    }
                }
                //打印top
                if (ticketMsg.template.top != null && ticketMsg.template.top.Count > 0)
                {
                    // Every top entry is printed, including those with an empty value.
                    foreach (var top in ticketMsg.template.top)
                    {
                        PrintTicketField(top, ref stream);
                    }
                }
                //判断打印到店消费小票类型
                if (TicketType == TicketTypeEnum.ConsumeResting)
                {
                    //确认打印手牌号
                    if (!string.IsNullOrEmpty(ticketMsg.order.HandCode))
                    {
                        // For a ConsumeResting ticket, a non-empty HandCode adds one line before
                        // the split line; the body for that type comes later from the switch.
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "手牌号", ticketMsg.order.HandCode), pageWidth, "..."), ref stream);
                    }
                }
                // This split line is always printed, even when the template had no top entries.
                PrintSplitLine(pageWidth, ref stream);
                // Left alignment is set before the body so the tables do not inherit the center
                // alignment that the logo path or the centered fields may have left.
                SetLeftAlignText(ref stream);

                // The switch picks one body writer by TicketType. A TicketType with no case prints
                // no body, and the two split lines then sit next to each other.
                switch (TicketType)
                {
                    // QuickConsume, GoodsConsume and Restaurant share one writer, and
                    // PrintConsumeOrderContent adds the item count line only for GoodsConsume.
                    case TicketTypeEnum.QuickConsume://快速消费小票
                    case TicketTypeEnum.GoodsConsume://本店消费小票
                    case TicketTypeEnum.Restaurant://快餐消费小票
                        PrintGoodsConsumeTicketContent(ticketMsg.order, ticketMsg.details, TicketType, pageWidth, ref stream);
                        break;
                    case TicketTypeEnum.ReturnGoods://退货小票
                        PrintReturnGoodsTicketContent(ticketMsg.order, ticketMsg.details, TicketType, pageWidth, ref stream);
                        break;
                    //现场赎回小票
                    case TicketTypeEnum.RedeemGift://赎回小票
                    // RedeemGift falls through to this case, so both redemption types share one
                    // body writer.
                    case TicketTypeEnum.Redemptionprint://赎回凭证小票
                        PrintRedemptionTicketContent(ticketMsg.order, ticketMsg.details, TicketType, pageWidth, ref stream);
                        break;
                    //场地消费小票
                    case TicketTypeEnum.VenueConsume:
                        PrintVenueConsumeTicketContent(ticketMsg.order, ticketMsg.details, TicketType, pageWidth, ref stream);
                        break;
                    //加油消费小票
                    case TicketTypeEnum.OilsConsume:
                        // The oil writer takes its show and size options from the top level of
                        // TicketMsg, copied into one OilPrintData, together with
                        // ticketMsg.giveaway.
                        OilPrintData oilPrintData = new OilPrintData()
                        {
                            IsShowPrice = ticketMsg.IsShowPrice,
                            IsShowNum = ticketMsg.IsShowNum,
                            IsShowOilGun = ticketMsg.IsShowOilGun,
                            IsShowOils = ticketMsg.IsShowOils,
                            PriceSize = ticketMsg.PriceSize,
                            NumSize = ticketMsg.NumSize,
                            OilGunSize = ticketMsg.OilGunSize,
                            OilsSize = ticketMsg.OilsSize
                        };
                        PrintOilsTicketContent(oilPrintData, ticketMsg.order, ticketMsg.details, ticketMsg.giveaway, TicketType, pageWidth, ref stream);
                        break;
                    //充值小票
                    case TicketTypeEnum.TopUp:
                        // The TopUp, PointAdjust, MemberDelay, withdrawal, transfer and
                        // SellingCard writers receive only the order, while QuickCount receives
                        // only the details.
                        PrintTopUpTicketContent(ticketMsg.order, pageWidth, ref stream);
                        break;
                    //充次小票
                    case TicketTypeEnum.RechargeCount:
                        PrintRechargeCountTicketContent(ticketMsg.order, ticketMsg.details, TicketType, pageWidth, ref stream);
                        break;
                    case TicketTypeEnum.ConsumeResting:
                        PrintConsumeRestingTicketContent(ticketMsg.order, ticketMsg.details, TicketType, pageWidth, ref stream);
                        break;
                    case TicketTypeEnum.PointAdjust:
                        PrintPointAdjustTicketContent(ticketMsg.order, pageWidth, ref stream);
                        break;
                    case TicketTypeEnum.MemberDelay:
                        PrintMemberDelayTicketContent(ticketMsg.order, pageWidth, ref stream);
                        break;
                    case TicketTypeEnum.MemberMoneyWithdrawal:
                        PrintMemberMoneyWithdrawalTicketContent(ticketMsg.order, pageWidth, ref stream);
                        break;
                    case TicketTypeEnum.MoneyTransfer:
                        PrintMoneyTransferTicketContent(ticketMsg.order, pageWidth, ref stream);
                        break;
                    case TicketTypeEnum.QuickCount:
                        PrintQuickCountTicketContent(ticketMsg.details, TicketType, pageWidth, ref stream);
                        break;
                    case TicketTypeEnum.SellingCard:
                        PrintSellingCardTicketContent(ticketMsg.order, pageWidth, ref stream);
                        break;
                }
                // The closing split line and left alignment follow every body, so a body writer
                // need not end with its own separator.
                PrintSplitLine(pageWidth, ref stream);
                SetLeftAlignText(ref stream);

                // Bottom, footer, QR code, support, feed and cut follow the same rules as in
                // NetworkOnlinePrint, except that here the QR image is greyscaled and thresholded.
                if (ticketMsg.template.bottom != null && ticketMsg.template.bottom.Count > 0)
                {
                    foreach (var bottom in ticketMsg.template.bottom)
                    {
                        PrintTicketField(bottom, ref stream);
                    }
                }
                if (ticketMsg.template.footer != null)
                {
                    ticketMsg.template.footer.align = "center";
                    PrintNoTitleTicketField(ticketMsg.template.footer, pageWidth, ref stream);
                }
                //打印二维码
                if (ticketMsg.template.qrcode != null && ticketMsg.template.qrcode.enable == 1 && !string.IsNullOrEmpty(ticketMsg.template.qrcode.value))
                {
                    SetCenterAlignText(ref stream);
                    bytes = Convert.FromBase64String(ticketMsg.template.qrcode.value);
                    MemoryStream ms = new MemoryStream(bytes);
                    Bitmap bitmap = new Bitmap(ms);
                    //将彩色图片转换为灰度图片
                    bitmap = ToGrey(bitmap);
                    ms.Close();
                    //将灰度图位图转为二值图位图
                    bitmap = Thresholding(bitmap);
                    //转换为2点法的点控制数据
                    bytes = ToEscPosBitImage(bitmap);
                    stream.Write(bytes, 0, bytes.Length);
                }
                //打印support
                if (ticketMsg.template.support != null)
                {
                    NextLine(ref stream);
                    NextLine(ref stream);
                    ticketMsg.template.support.align = "center";
                    PrintNoTitleTicketField(ticketMsg.template.support, pageWidth, ref stream);
                }
                NextLine(ref stream);
                NextLine(ref stream);
                NextLine(ref stream);
                NextLine(ref stream);
                // Here too, four fixed line feeds come first, then feed more when feed is
                // positive.
                if (feed > 0)
                {
                    while (feed > 0)
                    {
                        feed--;
                        NextLine(ref stream);
                    }
                }
                if (cut == 1)
                {
                    CutPrint(ref stream);
                }
                stream.Close();
            }
            catch (Exception)
            {
                // As in NetworkOnlinePrint, failures after the port parse are dropped here, and
                // the finally block still closes the client.
                return;
            }
            finally
            {
                tcpClient.Close();
            }
        }

        #region 打印

        /// <summary>
        /// 打印商品消费小票类型
        /// </summary>
        private static void PrintGoodsConsumeTicketContent(PrintOrderDto order, List<OrderDetailPrintOutputDto> details, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            // Writes the item tables, then a split line only if details has at least one row, then
            // the totals and payments. The split line appears even when none of the rows has a
            // GoodsType that the tables print.
            PrintConsumeOrderDetailContent(details, pageWidth, ref stream);
            if(details != null && details.Count > 0)
            {
                PrintSplitLine(pageWidth, ref stream);
            }
            PrintConsumeOrderContent(order, ticketType, pageWidth, ref stream);
        }

        /// <summary>
        /// 打印消费小票商品明细内容
        /// </summary>
        private static void PrintConsumeOrderDetailContent(List<OrderDetailPrintOutputDto> details, int pageWidth, ref NetworkStream stream)
        {
            // tipWidth is pageWidth / 3 by integer division, and goodsDetails is reassigned for
            // each of the two tables.
            int tipWidth = pageWidth / 3;
            List<OrderDetailPrintOutputDto> goodsDetails = new List<OrderDetailPrintOutputDto>();
            if (details != null && details.Count > 0)
            {
                // Face rows join the goods table here. If any Face row is present, the quantity
                // header becomes 数量/时长 for the whole table.
                if (details.Any(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.Face || p.GoodsType == (int)GoodsTypeEnum.QuickGoods))
                {
                    string name = details.Any(p => p.GoodsType == (int)GoodsTypeEnum.Face) ? "数量/时长" : "数量";
                    PrintText(string.Format("{0}{1}{2}\n", "折后价".PadRightChar(tipWidth), name.PadRightChar(tipWidth), "金额"), ref stream);

                    goodsDetails = details.Where(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.Face || p.GoodsType == (int)GoodsTypeEnum.QuickGoods).ToList();

                    foreach (OrderDetailPrintOutputDto product in goodsDetails)
                    {
                        //商品
                        PrintText(CommonHelper.GetGoodsName(product) + "\n", ref stream);
                        string muStr = string.IsNullOrEmpty(product.MeasureUnit) ? "" : product.MeasureUnit;
                        string times = product.Number.RemoveZero() + muStr;
                        // For Face rows the quantity column shows ChargingDuration as given,
                        // instead of Number plus unit.
                        if (product.GoodsType == (int)GoodsTypeEnum.Face)
                        {
                            times = product.ChargingDuration;
                        }
                        PrintText(string.Format("{0}{1}{2}\n", product.DiscountPrice.RemoveZero().PadRightChar(tipWidth), times.PadRightChar(tipWidth), product.TotalMoney.RemoveZero()), ref stream);
                    }
                }

                if (details.Any(p => p.GoodsType == (int)GoodsTypeEnum.SuitGoods))
                {
                    //横线
                    if (details.Any(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.QuickGoods))
                    {
                        PrintSplitLine(pageWidth, ref stream);
                    }
                    PrintText(string.Format("{0}{1}{2}\n", "商品名称".PadRightChar(tipWidth), "次数".PadRightChar(tipWidth), "剩余"), ref stream);


                    goodsDetails = details.Where(p => p.GoodsType == (int)GoodsTypeEnum.SuitGoods).ToList();

                    foreach (OrderDetailPrintOutputDto product in goodsDetails)
                    {
                        //商品
                        PrintText(CommonHelper.GetGoodsName(product) + "\n", ref stream);
                        string muStr = string.IsNullOrEmpty(product.MeasureUnit) ? "" : product.MeasureUnit;
                        // The remainder column shows OverCount only when IsLimit is 1; any other
                        // value prints 不限次.
                        PrintText(string.Format("{0}{1}{2}\n", string.Empty.PadRightChar(tipWidth), (product.Number.RemoveZero() + muStr).PadRightChar(tipWidth), product.IsLimit == 1 ? product.OverCount.RemoveZero():"不限次"), ref stream);
                    }
                }
            }
        }
        /// <summary>
        /// 打印消费小票内容
        /// </summary>
        private static void PrintConsumeOrderContent(PrintOrderDto order, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            // Only GoodsConsume prints the item count line; the QuickConsume and Restaurant
            // tickets that share this writer skip it.
            if (ticketType == TicketTypeEnum.GoodsConsume)
            {
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "商品总数", order.TotalNum.RemoveZero()), pageWidth, "..."), ref stream);
            }

            // GetConsumeDrawInfo writes to the same stream before the payment list, so whatever it
            // prints comes between the item count and the payments.
            GetConsumeDrawInfo(order, pageWidth, ref stream);
            if (order.Payments != null && order.Payments.Count > 0)
            {
                foreach (OrderPaymentPrintOutputDto pay in order.Payments)
                {
                    // A payment named 现金 treats PayContent as the change given. The paid line
                    // shows PayAmount plus change, and a second line shows the change when it is
                    // above zero. For PayAmount 50 and PayContent "10" this prints 60 paid and 10
                    // change; an empty PayContent gives change 0 and one line.
                    if (pay.PaymentName == "现金")
                    {
                        decimal change = default(decimal);
                        if (!string.IsNullOrEmpty(pay.PayContent))
                        {
                            // A PayContent that Convert.ToDecimal cannot parse throws here; under
                            // NetworkPrint the catch ends the ticket at this point.
                            change = Convert.ToDecimal(pay.PayContent);
                        }
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}支付:{1}\n", pay.PaymentName, (pay.PayAmount + change).RemoveZero()), pageWidth, "..."), ref stream);
                        if(change > 0)
                        {
                            PrintText(StringExtension.SubStringByByte(string.Format("{0}找零:{1}\n", pay.PaymentName, change.RemoveZero()), pageWidth, "..."), ref stream);
                        }
                    }
                    else
                    {
                        PrintText(StringExtension.SubStringByByte(string.Format("{0}支付:{1}\n", pay.PaymentName, pay.PayAmount.RemoveZero()), pageWidth, "..."), ref stream);
                    }
                }
            }
            if (order.TotalPoint > 0)
            {
                PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "获得积分", order.TotalPoint.RemoveZero()), pageWidth, "..."), ref stream);
            }
        }

        /// <summary>
        /// 打印退货商品小票
        /// </summary>
        private static void PrintReturnGoodsTicketContent(PrintOrderDto order, List<OrderDetailPrintOutputDto> details, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            // Unlike the goods ticket, the split line here follows the detail tables even when
            // details is null or empty.
            PrintReturnOrderDetailContent(details, pageWidth, ref stream);
            PrintSplitLine(pageWidth, ref stream);
            PrintReturnOrderContent(order, ticketType, pageWidth, ref stream);
        }
        /// <summary>
        /// 打印退货小票商品明细内容
        /// </summary>
        private static void PrintReturnOrderDetailContent(List<OrderDetailPrintOutputDto> details, int pageWidth, ref NetworkStream stream)
        {
            int tipWidth = pageWidth / 3;
            List<OrderDetailPrintOutputDto> goodsDetails = new List<OrderDetailPrintOutputDto>();

            if (details != null && details.Count > 0)
            {
                if (details.Any(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.Face || p.GoodsType == (int)GoodsTypeEnum.QuickGoods))
                {
                    // The return table prints a standalone 商品名称 line above the column header and
                    // labels the first column 单价; the value printed there is DiscountPrice.
                    PrintText("商品名称\n", ref stream);
                    string name = details.Any(p => p.GoodsType == (int)GoodsTypeEnum.Face) ? "数量/时长" : "数量";
                    PrintText(string.Format("{0}{1}{2}\n", "单价".PadRightChar(tipWidth), name.PadRightChar(tipWidth), "金额"), ref stream);

                    goodsDetails = details.Where(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.Face || p.GoodsType == (int)GoodsTypeEnum.QuickGoods).ToList();

                    foreach (OrderDetailPrintOutputDto product in goodsDetails)
                    {
                        //商品
                        PrintText(CommonHelper.GetGoodsName(product) + "\n", ref stream);
                        string muStr = string.IsNullOrEmpty(product.MeasureUnit) ? "" : product.MeasureUnit;
                        string times = product.Number.RemoveZero() + muStr;
                        if (product.GoodsType == (int)GoodsTypeEnum.Face)
                        {
                            times = product.ChargingDuration;
                        }
                        PrintText(string.Format("{0}{1}{2}\n", product.DiscountPrice.RemoveZero().PadRightChar(tipWidth), times.PadRightChar(tipWidth), product.TotalMoney.RemoveZero()), ref stream);
                    }
                }

                if (details.Any(p => p.GoodsType == (int)GoodsTypeEnum.SuitGoods))
                {
                    // This uses the same separator rule as the consume writer, so Face rows alone
                    // do not bring the line.
                    if (details.Any(p => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.QuickGoods))
                    {
                        PrintSplitLine(pageWidth, ref stream);
                    }
                    PrintText(string.Format("{0}{1}{2}\n", "商品名称".PadRightChar(tipWidth), "次数".PadRightChar(tipWidth), "剩余"), ref stream);

                    goodsDetails = details.Where(p => p.GoodsType == (int)GoodsTypeEnum.SuitGoods).ToList();

                    foreach (OrderDetailPrintOutputDto product in goodsDetails)
                    {
                        //商品
                        PrintText(CommonHelper.GetGoodsName(product) + "\n", ref stream);
                        string muStr = string.IsNullOrEmpty(product.MeasureUnit) ? "" : product.MeasureUnit;
                        // As in the consume table, the remainder shows OverCount only when IsLimit
                        // is 1, and 不限次 otherwise.
                        PrintText(string.Format("{0}{1}{2}\n", string.Empty.PadRightChar(tipWidth), (product.Number.RemoveZero() + muStr).PadRightChar(tipWidth), product.IsLimit == 1 ? product.OverCount.RemoveZero() : "不限次"), ref stream);
                    }
                }
            }
        }

        /// <summary>
        /// 打印退货小票内容
        /// </summary>
        private static void PrintReturnOrderContent(PrintOrderDto order, TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            // The return totals show the item count from TotalNum and the refund from
            // DiscountMoney, then one 退款 line per payment, with no cash change handling.
            PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "商品数量", order.TotalNum.RemoveZero()), pageWidth, "..."), ref stream);
            PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "退款金额", order.DiscountMoney.RemoveZero()), pageWidth, "..."), ref stream);

            if (order.Payments != null && order.Payments.Count > 0)
            {
                foreach (OrderPaymentPrintOutputDto pay in order.Payments)
                {
                    PrintText(StringExtension.SubStringByByte(string.Format("{0}退款:{1}\n", pay.PaymentName, pay.PayAmount.RemoveZero()), pageWidth, "..."), ref stream);
                }
            }
        }

        /// <summary>
        /// 打印现场赎回凭证小票
        /// </summary>
        private static void PrintRedeemGiftTicketContent(PrintOrderDto order, List<OrderDetailPrintOutputDto> details,TicketTypeEnum ticketType, int pageWidth, ref NetworkStream stream)
        {
            //打印兑换列表
            PrintRedeemGiftDetailContent(details, pageWidth, ref stream);
            // The split line separates the exchange list from the count and the payment
            // description.
            PrintSplitLine(pageWidth, ref stream); 
            PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "兑换数量", order.TotalNum.RemoveZero()), pageWidth, "..."), ref stream);
            //支付方式描述
            string payDescribe = string.Empty;
            // ExchangeType 3 prints "免费" and never reads Payments. Every other value walks
            // Payments; a missing list gives no payment lines.
            if(order.ExchangeType != 3)
            {
                foreach (OrderPaymentPrintOutputDto pay in order.Payments ?? new List<OrderPaymentPrintOutputDto>())
                {
                    // With ExchangeType 1, a payment named 微信支付 whose PayAmount is zero or less
                    // adds only "-", and every other payment appends its name, a colon, its amount
                    // and a semicolon. A cash entry followed by such a 微信支付 entry therefore yields
                    // the cash text with its trailing semicolon and then "-".
                    if (pay.PaymentName == "微信支付" && pay.PayAmount <= 0 && order.ExchangeType == 1)
                    {
                        payDescribe += "-";
                    }
                    else
                    {
                        payDescribe = payDescribe + pay.PaymentName + ":" + pay.PayAmount.RemoveZero() + ";";
                    }
                }
            }
            else
            {
                payDescribe += "免费";
            }
            // The whole description prints as one line through SubStringByByte with pageWidth;
            // with no payments and ExchangeType other than 3, it is empty after the colon.
            PrintText(StringExtension.SubStringByByte(string.Format("{0}:{1}\n", "支付方式", payDescribe), pageWidth, "..."), ref stream);

        }
        #endregion
    }
}
