/*
 * Builds a shift-handover statistics receipt from the JSON in TicketJson and sends it over TCP to
 * a network printer as text and alignment commands. The method splits the printer target into host
 * and port, deserializes the payload, connects, and sends a two-byte prefix before any text. It
 * then writes sections in a fixed order, and each one follows the same steps: set alignment, print
 * a title, print a column header, print the rows or a zero row, then print a split line. Sections
 * controlled by SysShiftTurnOverParam flags or by ShiftTurnOverType are skipped when their
 * condition fails. Every helper call shares the one NetworkStream passed by ref, so alignment set
 * by one call carries over to the next. The receipt ends with blank lines, an optional paper cut,
 * and a log-and-close path for any error.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;

namespace poscashier
{
     public partial class TicketPrint
    {
		//门店交班统计小票       
		private void NetworkPrintGMShiftTurnOver(string ipPort, int pageWidth, int cut, int feed)
        {
            // Used when ipPort carries no port part. For example, "printer-host" keeps 9100, while
            // "printer-host,9101" gives 9101.
            int port = 9100;
            // Only a comma is treated as the separator, and nothing is trimmed. Whatever comes
            // before the first comma is used unchanged as the host name.
            string[] parts = ipPort.Split(new char[] { ',' });

            // The port is read only when there are exactly two parts. Input with two or more
            // commas keeps the default 9100 and still connects to parts[0].
            if (parts.Length == 2)
            {
                // This conversion runs before the try block. A non-numeric or out-of-range port
                // therefore throws to the caller instead of being logged by the catch below.
                port = Convert.ToInt32(parts[1]);
            }

            string server = parts[0];
            // The client is created outside the try so that the finally block can always reach it.
            // This holds even when Connect or deserialization fails before any stream exists.
            TcpClient client = new TcpClient();

            try {
                // The whole receipt comes from TicketJson. Deserializing inside the try means a
                // malformed or empty payload ends the method with the error logged, and finally
                // still closes the client.
                GMUserShiftTurnoverStatisticsDto ticketDto = JsonConvert.DeserializeObject<GMUserShiftTurnoverStatisticsDto>(TicketJson);
                // Connecting only after deserialization succeeds means a bad payload never opens a
                // connection to the printer.
                client.Connect(server, port);
                // These two bytes go out first, ahead of any alignment command or text, so every
                // later command is sent after them.
                byte[] buffer = new byte[] { 0x1b, 0x40 };
                // This one stream is passed by ref to every print helper below. Alignment set by
                // one call stays in effect until another call changes it.
                NetworkStream networkStream = client.GetStream();
                networkStream.Write(buffer, 0, buffer.Length);

                // Only the title lines are centred. The key/value rows that follow switch back to
                // left alignment.
                SetCenterAlignText(ref networkStream);

                // Integer division sets the column widths. A pageWidth of 48 gives titleLen 16 and
                // valueLen 32. A pageWidth of 32 gives 10 and 20, so the row totals 30, two short
                // of the page width.
                var titleLen = pageWidth / 3;
                var valueLen = titleLen * 2;

                // The reprint banner appears only for a positive PrintNum. Zero or a negative
                // count prints the receipt without it.
                if (ticketDto.PrintNum > 0)
                {
                    // SubStringByByte binds to the "\n" literal alone, not to the whole
                    // expression. The banner text is concatenated as-is, and only the newline goes
                    // through the call.
                    PrintText($"第{ticketDto.PrintNum}次重打印" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                }
                PrintText($"门店交班单" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                // Each header row places a label padded to titleLen next to a value padded to
                // valueLen. Together the two fill the computed row width.
                SetLeftAlignText(ref networkStream);
                PrintSplitLine(pageWidth, ref networkStream);
                PrintText($"{"门店名称".PadRightChar(titleLen)}{ticketDto.ShopName.PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                // Both time fields are turned into strings and passed through NumberToDate.
                // Whatever numeric form the payload uses is therefore handled by that helper, not
                // here.
                PrintText($"{"开始时间".PadRightChar(titleLen)}{ticketDto.StatisticalTime.ToString().NumberToDate().PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                PrintText($"{"结束时间".PadRightChar(titleLen)}{ticketDto.TurnOverTime.ToString().NumberToDate().PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                // A null, empty or whitespace-only MasterName is replaced by the literal "xxx", so
                // the cashier row is never left blank.
                if (string.IsNullOrWhiteSpace(ticketDto.MasterName))
                {
                    PrintText($"{"收银员".PadRightChar(titleLen)}{"xxx".PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                }
                else
                {
                    PrintText($"{"收银员".PadRightChar(titleLen)}{ticketDto.MasterName.PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                }

                // Only ShiftTurnOverType 1 selects the store-wide label. Every other value,
                // including 0 or an unknown code, falls back to the current-account label. The
                // same value of 1 also turns on the employee section further down.
                string shiftTurnOverTypeName = "当前账户交班";
                if (ticketDto.ShiftTurnOverType == 1) {
                    shiftTurnOverTypeName = "当前门店统一交班";
                }
                PrintText($"{"交班方式".PadRightChar(titleLen)}{shiftTurnOverTypeName.PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);

                // Every money value on the receipt is written as "￥" followed by the amount's
                // RemoveZero output, then padded as a whole. The symbol therefore counts toward
                // the column width.
                PrintText($"{"订单总额".PadRightChar(titleLen)}{("￥" + ticketDto.OrderTotalAmount.RemoveZero()).PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                PrintText($"{"优惠金额".PadRightChar(titleLen)}{("￥" + ticketDto.OrderDiscountAmount.RemoveZero()).PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                PrintText($"{"退款金额".PadRightChar(titleLen)}{("￥" + ticketDto.OrderRefundAmount.RemoveZero()).PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                PrintText($"{"实收金额".PadRightChar(titleLen)}{("￥" + ticketDto.OrderActualAmount.RemoveZero()).PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                // This split line closes the header block. Every section after it ends with its
                // own split line as well.
                PrintSplitLine(pageWidth, ref networkStream);

                // Centre the section title, then go back to left alignment for the three-column
                // header and rows. Without the second call, the rows would print centred.
                SetCenterAlignText(ref networkStream);
                PrintText($"— 订单金额统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                SetLeftAlignText(ref networkStream);
                // Three columns of titleLen each are used here, padded right, centred and left.
                // With pageWidth 48 that is 16+16+16.
                PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);

                // A null list and an empty list take the same path. The && short-circuits, so
                // Any() is never called on null, and both cases print the zero "合计" row.
                if (ticketDto.OrderAmountStatistics != null && ticketDto.OrderAmountStatistics.Any())
                {
                    foreach (var item in ticketDto.OrderAmountStatistics)
                    {
                        PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                    }
                }
                else
                {
                    // This zero row is the placeholder the statistics tables print when they have
                    // no data: a count of 0 and "￥0.00".
                    PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                }
                PrintSplitLine(pageWidth, ref networkStream);

                SetCenterAlignText(ref networkStream);
                PrintText($"— 优惠统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                SetLeftAlignText(ref networkStream);
                PrintText($"{"项目".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);

                // Discount statistics follow the same rules as the order-amount table. Rows come
                // from name, number and amount, with a zero row when the list is null or empty.
                if (ticketDto.PreferentialStatistics != null && ticketDto.PreferentialStatistics.Any())
                {
                    foreach (var item in ticketDto.PreferentialStatistics)
                    {
                        PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                    }
                }
                else
                {
                    PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                }

                // Every section from here on that is not always printed is switched on by its own
                // flag in SysShiftTurnOverParam, and only the value 1 enables it. If
                // SysShiftTurnOverParam is null, the first flag read throws. The catch then logs it
                // and drops the rest of the receipt after the part already sent, and the paper is
                // not cut.
                PrintSplitLine(pageWidth, ref networkStream);

                //油品折扣统计
                if (ticketDto.SysShiftTurnOverParam.IsShiftOilDiscountData == 1)
                {
                    // This section prints only when IsShiftOilDiscountData is 1. Its rows use a
                    // two-line layout instead of the three-column one.
                    SetCenterAlignText(ref networkStream);
                    PrintText($"— 油品折扣优惠统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    // The middle column of this header is a single space. Each item shows its
                    // count on the name line and its amount on a separate line.
                    PrintText($"{"项目（笔数）".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                    if (ticketDto.ShiftOilDiscountList != null && ticketDto.ShiftOilDiscountList.Any())
                    {
                        foreach (var item in ticketDto.ShiftOilDiscountList)
                        {
                            // The two trailing spaces keep the right-aligned amount away from the
                            // paper edge.
                            string money = "￥" + item.DiscountMoney.RemoveZero()+"  ";

                            // The comparison is an exact string match. A total row named "合计"
                            // prints as "合计 : n", and every other item prints as "name  ×  n".
                            if (item.GoodsName=="合计")
                            {
                                PrintText($"{item.GoodsName} : {item.TotalNum.ToString()}" +
                                    $"\n", ref networkStream);
                            }
                            else
                            {
                                PrintText($"{item.GoodsName}  ×  {item.TotalNum.ToString()}" +
                                    $"\n", ref networkStream);
                            }
                            // The amount line is right-aligned. Left alignment must be restored
                            // right after it, or the next item's name line would also print at the
                            // right edge.
                            SetRightAlignText(ref networkStream);
                            PrintText($"{" "}{money.PadLeftChar(valueLen)}" +
                                $"\n", ref networkStream);
                            SetLeftAlignText(ref networkStream);
                        }
                    }
                    else
                    {
                        // With no discount items, only "合计 : 0" prints, and both other columns are
                        // blank.
                        PrintText($"{"合计 : 0".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{(" ").PadLeftChar(titleLen)}" +
                                  $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                // The refund table is not tied to any SysShiftTurnOverParam flag. Like the order
                // and discount tables, it prints whenever the code reaches this point.
                SetCenterAlignText(ref networkStream);
                PrintText($"— 退款统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                SetLeftAlignText(ref networkStream);
                PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);

                if (ticketDto.RefundAmountStatistics != null && ticketDto.RefundAmountStatistics.Any())
                {
                    foreach (var item in ticketDto.RefundAmountStatistics)
                    {
                        PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                    }
                }
                else
                {
                    PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                }

                PrintSplitLine(pageWidth, ref networkStream);



                //充值统计
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverTopUpData == 1)
                {
                    SetCenterAlignText(ref networkStream);
                    // The section title leaves the printer centred. Each sub-table below therefore
                    // sets left alignment itself before printing.
                    PrintText($"— 充值统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);

                    // accountTableCount counts how many top-up sub-tables were actually printed. The zero
                    // placeholder below is printed only when none were, whether the statistics
                    // object was null or every list in it was null or empty.
                    int accountTableCount = 0;
                    // With no top-up statistics object, none of the five sub-tables is attempted,
                    // and control goes straight to the placeholder check.
                    if (ticketDto.MemberTopUpAccountStatistics != null)
                    {
                        var data = ticketDto.MemberTopUpAccountStatistics;

                        //预充值
                        if (data.MoneyStatistics != null && data.MoneyStatistics.Any())
                        {
                            accountTableCount++;
                            // Each sub-table is preceded by a blank line, and its account heading
                            // is padded to the full pageWidth, not to titleLen.
                            NextLine(ref networkStream);
                            SetLeftAlignText(ref networkStream);
                            PrintText($"{"余额账户".PadRightChar(pageWidth)}"+ $"\n", ref networkStream);
                            PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                            foreach (var item in data.MoneyStatistics)
                            {
                                PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            }
                        }

                        //预充值
                        if (data.PetrolMoneyStatistics != null && data.PetrolMoneyStatistics.Any())
                        {
                            // The petrol account table uses the same layout and the same
                            // null-or-empty rule as the balance account table above it.
                            accountTableCount++;
                            NextLine(ref networkStream);
                            SetLeftAlignText(ref networkStream);
                            PrintText($"{"汽油账户".PadRightChar(pageWidth)}" + $"\n", ref networkStream);
                            PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                            foreach (var item in data.PetrolMoneyStatistics)
                            {
                                PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            }
                        }
                        //预充值
                        if (data.DieselOilMoneyStatistics != null && data.DieselOilMoneyStatistics.Any())
                        {
                            // The diesel account table follows the same rule: it counts toward
                            // accountTableCount only when it has at least one row.
                            accountTableCount++;
                            NextLine(ref networkStream);
                            SetLeftAlignText(ref networkStream);
                            PrintText($"{"柴油账户".PadRightChar(pageWidth)}" + $"\n", ref networkStream);
                            PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                            foreach (var item in data.DieselOilMoneyStatistics)
                            {
                                PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            }
                        }
                        //预充值
                        if (data.NaturalGasMoneyStatistics != null && data.NaturalGasMoneyStatistics.Any())
                        {
                            // The natural-gas account table is printed the same way. An empty list
                            // here adds no heading and no blank line.
                            accountTableCount++;
                            NextLine(ref networkStream);
                            SetLeftAlignText(ref networkStream);
                            PrintText($"{"天然气账户".PadRightChar(pageWidth)}" + $"\n", ref networkStream);
                            PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                            foreach (var item in data.NaturalGasMoneyStatistics)
                            {
                                PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            }
                        }
                        //预充值
                        if (data.TopUpStatistics != null && data.TopUpStatistics.Any())
                        {
                            // The summary table is printed last among the top-up sub-tables. Like
                            // the others, it is skipped entirely when its list is null or empty.
                            accountTableCount++;
                            NextLine(ref networkStream);
                            SetLeftAlignText(ref networkStream);
                            PrintText($"{"汇总数据".PadRightChar(pageWidth)}" + $"\n", ref networkStream);
                            PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                            foreach (var item in data.TopUpStatistics)
                            {
                                PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            }
                        }
                    }

                    // The null check is needed here as well as the counter. If
                    // MemberTopUpAccountStatistics is null, accountTableCount stays 0 and the placeholder
                    // prints.
                    if (ticketDto.MemberTopUpAccountStatistics == null || accountTableCount == 0)
                    {
                        // The placeholder prints its own column header, because no sub-table
                        // header was written when every table was skipped.
                        SetLeftAlignText(ref networkStream);
                        PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                                  $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                //充次统计
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverRechargeCountData == 1)
                {
                    // Recharge-count statistics print only when IsShiftTurnOverRechargeCountData
                    // is 1. The table uses the standard three-column layout with a zero-row
                    // fallback.
                    SetCenterAlignText(ref networkStream);
                    PrintText($"— 充次统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);

                    SetLeftAlignText(ref networkStream);
                    PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                    if (ticketDto.MemberRechargeCountStatistics != null && ticketDto.MemberRechargeCountStatistics.Any())
                    {
                        foreach (var item in ticketDto.MemberRechargeCountStatistics)
                        {
                            PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                    }
                    else
                    {
                        PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                                  $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                //油品消费统计
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverOilData == 1)
                {
                    // Oil statistics print only when IsShiftTurnOverOilData is 1, and they use the
                    // standard layout.
                    SetCenterAlignText(ref networkStream);
                    PrintText($"— 油品统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    PrintText($"{"油品".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                    if (ticketDto.OilStatistics != null && ticketDto.OilStatistics.Any())
                    {
                        foreach (var item in ticketDto.OilStatistics)
                        {
                            PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                    }
                    else
                    {
                        PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                                  $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                //油枪消费统计
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverOilGunData == 1)
                {
                    SetCenterAlignText(ref networkStream);
                    PrintText($"— 油枪统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    // The middle column here is headed with the litres label, but each row fills
                    // it from item.number, just as the count columns elsewhere do.
                    PrintText($"{"油枪".PadRightChar(titleLen)}{"升数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                    if (ticketDto.OilGunStatistics != null && ticketDto.OilGunStatistics.Any())
                    {
                        foreach (var item in ticketDto.OilGunStatistics)
                        {
                            PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                    }
                    else
                    {
                        PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                                  $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                //非油消费统计
                if (ticketDto.SysShiftTurnOverParam.IsShiftNoOilConsumeData == 1)
                {
                    SetCenterAlignText(ref networkStream);
                    PrintText($"— 非油统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    PrintText($"{"项目".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                    if (ticketDto.NoOilSellStatistics != null && ticketDto.NoOilSellStatistics.Any())
                    {
                        foreach (var item in ticketDto.NoOilSellStatistics)
                        {
                            // Non-oil items expose Name, Num and Amount rather than name, number
                            // and amount, so this loop cannot share row code with the other
                            // tables.
                            PrintText($"{item.Name.PadRightChar(titleLen)}{item.Num.ToString().PadCenterChar(titleLen)}{("￥" + item.Amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                    }
                    else
                    {
                        PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                                  $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);

                    // The goods and quick-sale tables sit inside the non-oil flag block. Unlike
                    // the other tables, they print nothing at all when their list is null or
                    // empty: no title, no placeholder and no split line.
                    if (ticketDto.ShiftNoOilGoodsList != null && ticketDto.ShiftNoOilGoodsList.Any())
                    {
                        SetCenterAlignText(ref networkStream);
                        PrintText($"— 商品消费统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                        SetLeftAlignText(ref networkStream);
                        PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        foreach (var item in ticketDto.ShiftNoOilGoodsList)
                        {
                            PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                        PrintSplitLine(pageWidth, ref networkStream);
                    }
                    // The quick-sale table is independent of the goods table above. Either, both
                    // or neither may print, depending on which list has rows.
                    if (ticketDto.ShiftNoOilQuickList != null && ticketDto.ShiftNoOilQuickList.Any())
                    {
                        SetCenterAlignText(ref networkStream);
                        PrintText($"— 快速消费统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                        SetLeftAlignText(ref networkStream);
                        PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        foreach (var item in ticketDto.ShiftNoOilQuickList)
                        {
                            PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                        PrintSplitLine(pageWidth, ref networkStream);
                    }
                }

                //员工统计
                if (ticketDto.ShiftTurnOverType == 1)
                {
                    // Employee statistics print only for a store-wide handover (ShiftTurnOverType
                    // 1), not under a SysShiftTurnOverParam flag.
                    SetCenterAlignText(ref networkStream);
                    PrintText($"— 员工统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    // The header puts the employee and count in the first column, the amount in
                    // the centre and the discount amount on the right.
                    PrintText($"{"员工/笔数".PadRightChar(titleLen)}{"金额".PadCenterChar(titleLen)}{"优惠金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                    if (ticketDto.OperatorStatistics != null && ticketDto.OperatorStatistics.Any())
                    {
                        foreach (var item in ticketDto.OperatorStatistics)
                        {
                            // A blank operator name skips the name line, but that operator's
                            // figures row is still printed.
                            if (!string.IsNullOrWhiteSpace(item.name))
                            {
                                PrintText($"{item.name}" + "\n", ref networkStream);
                                SetLeftAlignText(ref networkStream);
                            }
                            // Here the count is padded right into the first column, the amount is
                            // centred, and the discount amount is padded left.
                            PrintText($"{item.number.ToString().PadRightChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadCenterChar(titleLen)}{("￥" + item.discountamount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                    }
                    else
                    {
                        // With no operators, a bare "合计" line is followed by a zero row for the
                        // count, amount and discount.
                        PrintText($"合计" + "\n", ref networkStream);
                        SetLeftAlignText(ref networkStream);
                        PrintText($"{0.ToString().PadRightChar(titleLen)}{("￥0.00").PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                //汇总收入
                SetCenterAlignText(ref networkStream);
                // The income summary is printed regardless of flags or handover type, and it falls
                // back to the usual zero row.
                PrintText($"— 汇总收入 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                SetLeftAlignText(ref networkStream);
                PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);

                if (ticketDto.SummaryStatistics != null && ticketDto.SummaryStatistics.Any())
                {
                    foreach (var item in ticketDto.SummaryStatistics)
                    {
                        PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                    }
                }
                else
                {
                    PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                }
                PrintSplitLine(pageWidth, ref networkStream);

                //兑换统计
                SetCenterAlignText(ref networkStream);
                PrintText($"— 兑换统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                SetLeftAlignText(ref networkStream);
                // The exchange table uses the same two-line layout as oil discounts: a name and
                // quantity line, then a right-aligned value line.
                PrintText($"{"名称（数量）".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);

                if (ticketDto.ShiftClassExchangList != null && ticketDto.ShiftClassExchangList.Any())
                {
                    foreach (var item in ticketDto.ShiftClassExchangList)
                    {
                        // The value text starts as "0积分" and is replaced as follows. If both money
                        // and points are positive, for example 5 and 100, it becomes "￥5+100积分".
                        // If only money is positive it becomes "￥5", and if only points are
                        // positive it becomes "100积分". Zero or negative values in both keep "0积分".
                        string money = "0积分";
                        // Exchange amounts use plain ToString rather than RemoveZero, so their
                        // formatting follows the numeric type's default output.
                        if (item.TotalMoney > 0 && item.TotalPoint > 0)
                        { money = "￥" + item.TotalMoney.ToString() + "+" + item.TotalPoint.ToString() + "积分"; }
                        else
                        {
                            if (item.TotalMoney > 0)
                            { money = "￥" + item.TotalMoney.ToString(); }
                            if (item.TotalPoint > 0)
                            { money = item.TotalPoint.ToString() + "积分"; }
                        }
                        if (item.GoodsName=="合计")
                        {
                            PrintText($"{item.GoodsName} : {item.TotalNum.ToString()}" +
                                $"\n", ref networkStream);
                        }
                        else
                        {
                            PrintText($"{item.GoodsName}  ×  {item.TotalNum.ToString()}" +
                                $"\n", ref networkStream);
                        }
                        // As in the oil-discount table, the value line is right-aligned and
                        // alignment is reset to left, so the next item's name line starts on the
                        // left.
                        SetRightAlignText(ref networkStream);
                        PrintText($"{" "}{money.PadLeftChar(valueLen)}" +
                            $"\n", ref networkStream);
                        SetLeftAlignText(ref networkStream);
                    }
                }
                else
                {
                    // With no exchange items, only "合计 : 0" prints, and the value columns are
                    // blank.
                    PrintText($"{"合计 : 0".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{(" ").PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                }
                PrintSplitLine(pageWidth, ref networkStream);

                //会员详情
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverMemberMoneyData == 1||
                    ticketDto.SysShiftTurnOverParam.IsShiftTurnOverMemberPointData == 1||
                    ticketDto.SysShiftTurnOverParam.IsShiftTurnOverMemberData == 1)
                {
                    // The "other statistics" banner and its blank line print if any one of the
                    // three member flags is 1. Each flag then controls its own block below.
                    SetCenterAlignText(ref networkStream);
                    PrintText($"— 其它统计 —" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    NextLine(ref networkStream);
                }

                //会员信息
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverMemberMoneyData == 1)
                {
                    // The member balance block prints only when IsShiftTurnOverMemberMoneyData is
                    // 1.
                    SetCenterAlignText(ref networkStream);
                    PrintText($"会员余额" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    // Only a non-null statistics object with a blank HistoryData gets the single
                    // total layout. A non-empty HistoryData or a null object both fall to the
                    // per-account table in the else branch.
                    if (ticketDto.MemberMoneyStatistics != null && string.IsNullOrWhiteSpace(ticketDto.MemberMoneyStatistics.HistoryData))
                    {
                        PrintText($"{"总金额".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{(" ").PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        if (ticketDto.MemberMoneyStatistics != null)
                        {
                            PrintText($"{("￥" + ticketDto.MemberMoneyStatistics.TotalMoney.RemoveZero()).PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{(" ").PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        }
                        else
                        {
                            PrintText($"{("￥0.00").PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{(" ").PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        }
                    }
                    else
                    {
                        // This per-account layout lists the general, petrol, diesel and
                        // natural-gas balances and then their total.
                        PrintText($"{"账户".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{"余额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        if (ticketDto.MemberMoneyStatistics != null)
                        {
                            PrintText($"{"通用账户".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{("￥" + ticketDto.MemberMoneyStatistics.YeTotalMoney.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            PrintText($"{"汽油账户".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{("￥" + ticketDto.MemberMoneyStatistics.PetrolTotalMoney.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            PrintText($"{"柴油账户".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{("￥" + ticketDto.MemberMoneyStatistics.DieselOilTotalMoney.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            PrintText($"{"天然气账户".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{("￥" + ticketDto.MemberMoneyStatistics.NaturalGasTotalMoney.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                            PrintText($"{"合计".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{("￥" + ticketDto.MemberMoneyStatistics.TotalMoney.RemoveZero()).PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        }
                        else
                        {
                            // A null MemberMoneyStatistics reaches this branch through the first
                            // test and prints only a "合计 ￥0.00" row under the account header.
                            PrintText($"{"合计".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                        }
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverMemberPointData == 1)
                {
                    SetCenterAlignText(ref networkStream);
                    PrintText($"积分详情" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    // The points table has three columns: remaining total, added and used, filled
                    // from TotalPoint, AddPoint and UsePoint.
                    PrintText($"{"总剩余".PadRightChar(titleLen)}{"新增".PadCenterChar(titleLen)}{"核销".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                    if (ticketDto.MemberPointStatistics != null)
                    {
                        PrintText($"{ticketDto.MemberPointStatistics.TotalPoint.ToString().PadRightChar(titleLen)}{ticketDto.MemberPointStatistics.AddPoint.ToString().PadCenterChar(titleLen)}{ticketDto.MemberPointStatistics.UsePoint.ToString().PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                    }
                    else
                    {
                        // With no points statistics, the points table still prints, with "0" in
                        // all three columns.
                        PrintText($"{"0".PadRightChar(titleLen)}{"0".PadCenterChar(titleLen)}{"0".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                // IsShiftTurnOverMemberData controls three consecutive blocks: new members, card
                // sales and membership extensions. Turning it off removes all three.
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverMemberData == 1)
                {
                    SetCenterAlignText(ref networkStream);
                    PrintText($"新增会员" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    // The new-member count fills the wider valueLen column, like the header
                    // key/value rows.
                    PrintText($"{"新增会员数".PadRightChar(titleLen)}{ticketDto.OpenCardNum.ToString().PadLeftChar(valueLen)}" +
                          $"\n", ref networkStream);
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverMemberData == 1)
                {
                    SetCenterAlignText(ref networkStream);
                    // Card sales use the standard three-column table with the zero-row fallback.
                    PrintText($"售卡总额" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                    if (ticketDto.SaleCardStatistics != null && ticketDto.SaleCardStatistics.Any())
                    {
                        foreach (var item in ticketDto.SaleCardStatistics)
                        {
                            PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                    }
                    else
                    {
                        PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                                  $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }
                //延长会期
                if (ticketDto.SysShiftTurnOverParam.IsShiftTurnOverMemberData == 1)
                {
                    SetCenterAlignText(ref networkStream);
                    // Membership extension totals follow the same table layout and fallback as
                    // card sales.
                    PrintText($"延期总额" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                    SetLeftAlignText(ref networkStream);
                    PrintText($"{"支付方式".PadRightChar(titleLen)}{"笔数".PadCenterChar(titleLen)}{"金额".PadLeftChar(titleLen)}" +
                              $"\n", ref networkStream);
                    if (ticketDto.MemberDelayStatistics != null && ticketDto.MemberDelayStatistics.Any())
                    {
                        foreach (var item in ticketDto.MemberDelayStatistics)
                        {
                            PrintText($"{item.name.PadRightChar(titleLen)}{item.number.ToString().PadCenterChar(titleLen)}{("￥" + item.amount.RemoveZero()).PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);
                        }
                    }
                    else
                    {
                        PrintText($"{"合计".PadRightChar(titleLen)}{0.ToString().PadCenterChar(titleLen)}{("￥0.00").PadLeftChar(titleLen)}" +
                                  $"\n", ref networkStream);
                    }
                    PrintSplitLine(pageWidth, ref networkStream);
                }

                //优惠券
                SetCenterAlignText(ref networkStream);
                // Coupon redemption statistics print regardless of flags. They show only counts
                // and no amounts.
                PrintText($"优惠券核销统计" + "\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                SetLeftAlignText(ref networkStream);
                PrintText($"{"优惠券(核销数量)".PadRightChar(titleLen)}{" ".PadCenterChar(titleLen)}{" ".PadLeftChar(titleLen)}" +
                          $"\n", ref networkStream);

                if (ticketDto.ShiftClassConponList != null && ticketDto.ShiftClassConponList.Any())
                {
                    foreach (var item in ticketDto.ShiftClassConponList)
                    {
                        // Rows named exactly "合计" print with a colon, and the others use "×".
                        // Alignment is never changed inside this loop, so every row prints
                        // left-aligned.
                        if (item.Title=="合计")
                        {
                            PrintText($"{item.Title} : {item.TotalNum.ToString()}" +
                                $"\n", ref networkStream);
                        }
                        else
                        {
                            PrintText($"{item.Title}  ×  {item.TotalNum.ToString()}" +
                                $"\n", ref networkStream);
                        }    
                    }
                }
                else
                {
                    // With no coupon data, the single line "合计 : 0" prints.
                    PrintText($"合计 : 0" +
                          $"\n", ref networkStream);
                }
                PrintSplitLine(pageWidth, ref networkStream);

                // IsNullOrEmpty lets a whitespace-only remark through, so such a remark still
                // prints as a "备注:" line.
                if (!string.IsNullOrEmpty(ticketDto.Remark))
                {
                    // Unlike the section titles, the whole remark line, newline included, is
                    // passed through SubStringByByte with pageWidth and "...".
                    PrintText($"{"备注"}:{ticketDto.Remark}\n".SubStringByByte(pageWidth, "..."), ref networkStream);
                }

                // Four blank lines are always fed before the optional extra feed and the cut.
                NextLine(ref networkStream); NextLine(ref networkStream); NextLine(ref networkStream); NextLine(ref networkStream);
                // The extra feed adds exactly feed more blank lines. For example, feed 3 gives
                // seven blank lines in total, and zero or a negative value adds none.
                if(feed > 0)
                {
                    while(feed > 0)
                    {
                        feed--;
                        NextLine(ref networkStream);
                    }
                }
                // The paper is cut only when cut is exactly 1. Any other value leaves the paper
                // uncut.
                if(cut == 1)
                {
                    CutPrint(ref networkStream);
                }
                // The stream is closed here only on the success path. An exception thrown earlier
                // skips this line and goes straight to the catch.
                networkStream.Close();
            } catch (Exception ex) {
                // The exception is logged with a fixed prefix and not rethrown, so the caller gets
                // no signal that printing failed or stopped partway through.
                LoggerHelper.Error("门店交班单网口打印：" + ex.Message, ex);
            } finally {
                // The client is closed on every path: success, failed deserialization, failed
                // Connect, or a write error in the middle of the receipt.
                client.Close();
            }

        }

    }
}
