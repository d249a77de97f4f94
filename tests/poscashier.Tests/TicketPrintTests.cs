/*
 * Drives ticket printing through the cashier window's public print methods and checks what each
 * output received. Driver printers named PDF leave PDF files in PdfDir that pdftotext reads back.
 * A network printer's raw bytes and cloud-print jobs are read from files the StubServer records,
 * and failures are looked up in the in-memory log. Each test sets the printer fields on Setting
 * first, then builds a form and calls one print method. Outputs are polled with timeouts rather
 * than read at once. Tickets are told apart by a unique marker, usually the bill code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Newtonsoft.Json.Linq;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// Ticket printing on the cashier window: order tickets, online orders, shift statements, three-part forms and
    /// tag tickets, on the CUPS queue PDF (a PDF in ~/PDF), the stand-in server's raw printer and its cloud print.
    /// </summary>
    public class TicketPrintTests
    {
        /// <summary>
        /// Falls back to /root when HOME is unset. The PDF queue is expected to write its files
        /// into this folder.
        /// </summary>
        private static readonly string PdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");

        /// <summary>A sale of two goods paid in cash (20 given, 4 change); the bill code is the marker.</summary>
        private static string Sale(string billCode)
        {
            // The cash payment is 16 with PayContent "4", so the ticket shows 20 paid (16 + 4) and
            // 4 change, as the first test asserts.
            return "{\"template\":{\"header\":[{\"key\":\"ShopName\",\"value\":\"测试门店\"}],\"top\":[{\"name\":\"单号\",\"value\":\"" + billCode + "\"}]," +
                   "\"footer\":{\"value\":\"谢谢惠顾\"}},\"order\":{\"TotalNum\":3,\"TotalMoney\":16,\"DiscountMoney\":16," +
                   "\"Payments\":[{\"PaymentName\":\"现金\",\"PayAmount\":16,\"PayContent\":\"4\"}]},\"details\":[" +
                   "{\"GoodsName\":\"可乐\",\"GoodsType\":1,\"Number\":2,\"DiscountPrice\":3,\"TotalMoney\":6}," +
                   "{\"GoodsName\":\"面包\",\"GoodsType\":1,\"Number\":1,\"DiscountPrice\":10,\"TotalMoney\":10}]}";
        }

        /// <summary>A bill code of upper-case hex: the PDF's font joins a lower-case "ff" into one glyph, which pdftotext can't read back.</summary>
        private static string Marker()
        {
            // Takes "XS" plus the first 8 of a new GUID's 32 hex digits, upper-cased, so no
            // earlier PDF in the folder carries the same code.
            return "XS" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        }

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with no config.ini in
        /// the program's base directory.
        /// </summary>
        public TicketPrintTests()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"));
        }

        /// <summary>What the program logs, kept in memory.</summary>
        private static readonly MemoryAppender Log = StartLog();

        /// <summary>
        /// Configured once, when the type is first used, and shared by every test. Tests that look
        /// for errors call Log.Clear first so events from earlier tests do not count.
        /// </summary>
        private static MemoryAppender StartLog()
        {
            var log = new MemoryAppender();
            BasicConfigurator.Configure(log);
            return log;
        }

        private static bool LoggedError(string start)
        {
            // Matches only Error-level events whose rendered message begins with the given prefix.
            return Log.GetEvents().Any(e => e.Level == Level.Error && e.RenderedMessage.StartsWith(start));
        }

        private static string PdfText(string file)
        {
            // -layout keeps columns in place, so rows can be matched as whitespace-separated
            // fields. "-" sends the text to standard output.
            var info = new ProcessStartInfo("pdftotext", "-layout \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                // Reads all output before WaitForExit, so a full output pipe cannot leave both
                // processes waiting on each other.
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }

        /// <summary>Waits (up to 60 s) until <paramref name="count"/> PDFs made since <paramref name="since"/> hold the marker; returns their texts.</summary>
        private static List<string> Pdfs(DateTime since, string marker, int count = 1)
        {
            var texts = new List<string>();
            // Makes at most 120 tries of 500 ms (60 s). Each try rescans the whole folder and
            // replaces the list, so texts counts matching PDFs, not tries.
            for (int i = 0; i < 120 && texts.Count < count; i++)
            {
                Thread.Sleep(500);
                if (Directory.Exists(PdfDir))
                    texts = Directory.GetFiles(PdfDir, "*.pdf").Where(f => File.GetLastWriteTimeUtc(f) >= since)
                        .Select(PdfText).Where(t => t.Contains(marker)).ToList();
            }
            // Fails on too few matching PDFs, and also on more than count, so an extra copy is
            // caught.
            Assert.Equal(count, texts.Count);
            return texts;
        }

        /// <summary>Waits (up to 30 s) for a file the stand-in server records and returns its bytes.</summary>
        private static byte[] Recorded(string file)
        {
            // Makes up to 150 tries of 200 ms (30 s). If the file never appears, ReadAllBytes
            // throws and the test fails.
            for (int i = 0; i < 150 && !File.Exists(file); i++)
                Thread.Sleep(200);
            // A short pause after the file appears gives the writer time to finish it before the
            // bytes are read.
            Thread.Sleep(300);
            return File.ReadAllBytes(file);
        }

        private static void PrinterOneDriver()
        {
            // Sets printer One as a driver printer (type 0) on the PDF queue, one copy, serving
            // functions 1 and 6.
            Setting.IsOpenOnePrint = 1;
            Setting.OneType = 0;
            Setting.OnePrintName = "PDF";
            Setting.OnePrintNum = 1;
            Setting.OneFunc = "1,6";
        }

        private static void PrinterOneNetwork(StubServer server, string func)
        {
            // Sets printer One as a network printer (type 2) at the StubServer's printer port,
            // given as "host,port", 32 wide with cutting on. func lists the functions it serves.
            Setting.IsOpenOnePrint = 1;
            Setting.OneType = 2;
            Setting.OnePrintIp = "127.0.0.1," + server.PrinterPort;
            Setting.OnePrintNum = 1;
            Setting.OneSize = 32;
            Setting.OneCut = 1;
            Setting.OneFunc = func;
        }

        [Fact]
        public void TicketPrint_ASaleOnPrinterOneDriver_PrintsAPdfWithBillCodeGoodsTotalAndPayment()
        {
            PrinterOneDriver();
            string bill = Marker();
            // One second of slack, so a PDF stamped just before now still counts.
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            new Frmposcashier("https://cashier.example").TicketPrint(Sale(bill), 2);

            string text = Pdfs(since, bill)[0];
            Assert.Contains("单号:" + bill, text);
            // Each goods row shows the name with its type label, then price, quantity and amount:
            // 3 × 2 = 6.
            Assert.Matches(@"可乐\(普通\)\s+3\s+2\s+6", text);
            Assert.Matches(@"面包\(普通\)\s+10\s+1\s+10", text);
            Assert.Contains("订单总额:16", text);
            Assert.Contains("现金支付:20", text);
            Assert.Contains("现金找零:4", text);
        }

        /// <summary>Printer One on the network printer gets the ESC/POS ticket and a cut, printer Two on the cloud at once, ticket after ticket.</summary>
        [Fact]
        public void TicketPrint_RoutesEachOpenPrinterByItsType_NetworkGetsEscPosAndCloudRecordsTheJob()
        {
            using (var server = new StubServer())
            {
                PrinterOneNetwork(server, "1");
                Setting.IsOpenTwoPrint = 1;
                Setting.TwoType = 1;
                Setting.TwoPrintCode = "P002";
                Setting.TwoPrintNum = 2;

                var form = new Frmposcashier("https://cashier.example");
                form.TicketPrint(Sale("XS0001"), 2);

                // Network jobs are numbered from 1 in the order the StubServer's printer receives
                // them.
                byte[] bytes = Recorded(Path.Combine(server.Record, "printer", "job-1.bin"));
                string text = Encoding.UTF8.GetString(bytes);
                // The ticket must begin with exactly these two bytes and end with exactly these
                // three, so nothing may follow the cut.
                Assert.Equal(new byte[] { 0x1B, 0x40 }, bytes.Take(2));
                Assert.Equal(new byte[] { 0x1D, 0x56, 0x00 }, bytes.Skip(bytes.Length - 3));
                Assert.Contains("单号:XS0001\n", text);
                // On the 32-wide network ticket, the name takes its own line, and price, quantity
                // and amount follow in space-padded columns.
                Assert.Contains("可乐(普通)\n3         2         6\n", text);
                Assert.Contains("订单总额:16\n", text);
                Assert.Contains("现金支付:20\n现金找零:4\n", text);

                // Printer Two, type 1, prints through the cloud. Its job carries the printer code
                // and the copy count as strings.
                JObject job = JObject.Parse(Encoding.UTF8.GetString(Recorded(Path.Combine(server.Record, "cloudprint", "job-1.json"))));
                Assert.Equal("P002", (string)job["code"]);
                Assert.Equal("2", (string)job["num"]);
                Assert.Equal("2", (string)job["type"]);
                Assert.Contains("XS0001", (string)job["ticketMsg"]);

                // Each answer frees its connection: the tickets after the first two reach the cloud as well.
                for (int n = 2; n <= 3; n++)
                {
                    form.TicketPrint(Sale("XS000" + n), 2);
                    job = JObject.Parse(Encoding.UTF8.GetString(Recorded(Path.Combine(server.Record, "cloudprint", "job-" + n + ".json"))));
                    Assert.Contains("XS000" + n, (string)job["ticketMsg"]);
                }
            }
        }

        /// <summary>A reprint goes only to the printers whose functions hold "6".</summary>
        [Fact]
        public void TicketPrint_AReprint_PrintsOnlyOnPrintersWithFunction6()
        {
            using (var server = new StubServer())
            {
                // Printer One serves only function 1, while Two serves 1 and 6. Both write to the
                // same StubServer port, so job numbers count jobs from either printer.
                PrinterOneNetwork(server, "1");
                Setting.IsOpenTwoPrint = 1;
                Setting.TwoType = 2;
                Setting.TwoPrintIp = "127.0.0.1," + server.PrinterPort;
                Setting.TwoPrintNum = 1;
                Setting.TwoSize = 32;
                Setting.TwoFunc = "1,6";

                new Frmposcashier("https://cashier.example").TicketPrint(Sale("XS0002（重打）"), 2);

                Assert.Contains("XS0002（重打）", Encoding.UTF8.GetString(Recorded(Path.Combine(server.Record, "printer", "job-1.bin"))));
                // Waits a further second, so a second job, had one been sent, would be on disk
                // before its absence is checked.
                Thread.Sleep(1000);
                Assert.False(File.Exists(Path.Combine(server.Record, "printer", "job-2.bin")));
            }
        }

        /// <summary>
        /// With neither printer One nor Two open: nothing prints while IsPrint is 0; with IsPrint 1, PrintName and
        /// OtherPrintName each print TicketCount copies.
        /// </summary>
        [Fact]
        public void TicketPrint_WithNoPrinterOneOrTwo_PrintsTicketCountCopiesOnPrintNameAndOtherPrintName_OrNothingWhenOff()
        {
            var form = new Frmposcashier("https://cashier.example");
            Setting.PrintName = "PDF";
            Setting.OtherPrintName = "PDF";
            Setting.PrintSize = 58;
            Setting.TicketCount = 2;
            // With IsPrint at 0, the first sale must leave no PDF.
            Setting.IsPrint = 0;
            string off = Marker(), on = Marker();
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            form.TicketPrint(Sale(off), 2);
            // Gives the first call a second, so any PDF it should not make is already on disk for
            // the check below.
            Thread.Sleep(1000);
            Setting.IsPrint = 1;
            form.TicketPrint(Sale(on), 2);

            // TicketCount 2 on PrintName plus 2 on OtherPrintName, both the PDF queue, makes four
            // PDFs with the marker.
            Pdfs(since, on, 4);
            Assert.Empty(Directory.GetFiles(PdfDir, "*.pdf").Where(f => File.GetLastWriteTimeUtc(f) >= since).Select(PdfText).Where(t => t.Contains(off)));
        }

        [Fact]
        public void TicketPrintOnline_AnOnlineOrderOnTheNetworkPrinter_PrintsItsGoodsAndAmounts()
        {
            using (var server = new StubServer())
            {
                PrinterOneNetwork(server, "1");
                // DiscountMoney 12 less CouponAmount 2 leaves 10 due, which matches the single
                // payment of 10.
                string order = "{\"template\":{\"top\":[{\"name\":\"取餐号\",\"value\":\"A12\"}]},\"order\":{\"TotalNum\":2,\"DiscountMoney\":12,\"CouponAmount\":2," +
                               "\"Payments\":[{\"PaymentName\":\"微信\",\"PayAmount\":10}]},\"details\":[{\"GoodsName\":\"奶茶\",\"GoodsType\":1,\"Number\":2,\"DiscountPrice\":6,\"TotalMoney\":12}]}";

                new Frmposcashier("https://cashier.example").TicketPrintOnline(order);

                string text = Encoding.UTF8.GetString(Recorded(Path.Combine(server.Record, "printer", "job-1.bin")));
                Assert.Contains("取餐号:A12\n", text);
                Assert.Contains("奶茶(普通)\n6         2         12\n", text);
                Assert.Contains("优惠金额:2\n应付金额:10\n微信支付:10\n", text);
            }
        }

        [Fact]
        public void UserShiftTurnoverPrint_PrintsTheCashiersStatement()
        {
            PrinterOneDriver();
            Setting.OneFunc = "6";
            // short enough for the shop name's column, which wraps a longer one
            string shop = Marker().Substring(0, 6);
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            new Frmposcashier("https://cashier.example").UserShiftTurnoverPrint("{\"ShopName\":\"" + shop + "\",\"MasterName\":\"张三\",\"StatisticalTime\":1714528800000," +
                "\"ConsumeTotalAmount\":358.5,\"ConsumeDetail\":[{\"name\":\"微信\",\"amount\":58.5}],\"TopUpTotalAmount\":500,\"TotalInCome\":858.5,\"Remark\":\"交班备注\"}");

            string text = Pdfs(since, shop)[0];
            Assert.Contains("操作员:张三", text);
            // StatisticalTime is in Unix milliseconds and is shown in local time, so the expected
            // text is computed the same way rather than fixed.
            Assert.Contains("开始时间:" + DateTimeOffset.FromUnixTimeMilliseconds(1714528800000).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss"), text);
            Assert.Contains("消费总额:358.5", text);
            Assert.Contains("微信:58.5", text);
            Assert.Contains("充值总额:500", text);
            Assert.Contains("综合总收入:858.5", text);
            Assert.Contains("备注:交班备注", text);
        }

        [Fact]
        public void UserGMShiftTurnoverPrint_PrintsTheStoresStatementSections()
        {
            PrinterOneDriver();
            Setting.OneFunc = "6";
            // short enough for the shop name's column, which wraps a longer one
            string shop = Marker().Substring(0, 6);
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            // ShiftTurnOverType 1 with IsShiftTurnOverMemberData 1 brings in the member section.
            // No refund or top-up data is sent.
            new Frmposcashier("https://cashier.example").UserGMShiftTurnoverPrint("{\"ShopName\":\"" + shop + "\",\"MasterName\":\"店长\",\"ShiftTurnOverType\":1," +
                "\"OrderTotalAmount\":1000,\"OrderActualAmount\":950,\"OrderAmountStatistics\":[{\"name\":\"现金\",\"number\":10,\"amount\":600}]," +
                "\"OperatorStatistics\":[{\"name\":\"张三\",\"number\":8,\"amount\":500,\"discountamount\":20}],\"SysShiftTurnOverParam\":{\"IsShiftTurnOverMemberData\":1}," +
                "\"OpenCardNum\":4,\"ShiftClassConponList\":[{\"Title\":\"满100减10\",\"TotalNum\":3}],\"Remark\":\"门店备注\"}");

            string text = Pdfs(since, shop)[0];
            Assert.Matches(@"订单总额\s+￥1000", text);
            Assert.Matches(@"- 订单金额统计 -\s+支付方式\s+笔数\s+金额\s+现金\s+10\s+￥600", text);
            // The refund section still prints, with a zero total, though no refunds were sent.
            Assert.Matches(@"- 退款统计 -\s+支付方式\s+笔数\s+金额\s+合计\s+0\s+￥0.00", text);
            Assert.Matches(@"- 员工统计 -[\s\S]*张三\s+8\s+￥500\s+￥20", text);
            Assert.Matches(@"新增会员数\s+4", text);
            Assert.Matches(@"满100减10\s+×\s+3", text);
            Assert.Contains("备注:门店备注", text);
            // The top-up section is left out entirely when its data is absent.
            Assert.DoesNotContain("- 充值统计 -", text);
        }

        [Fact]
        public void TriplicatePrint_PrintsTheThreePartFormOnTheTriplicatePrinter()
        {
            Setting.Triplicate = 1;
            Setting.TriplicatePrintName = "PDF";
            Setting.TriplicateTicketCount = 1;
            string bill = Marker();
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            // The combined line carries the amount in words, the quantity 4 and the sum 100, which
            // is 25 × 4.
            new Frmposcashier("https://cashier.example").TriplicatePrint("{\"template\":{\"header\":[{\"value\":\"销售单\"}],\"top\":[{\"name\":\"单号\",\"value\":\"" + bill + "\"}]}," +
                "\"detaillist\":[{\"GoodsCode\":\"G001\",\"GoodsName\":\"A4纸\",\"SpecsValue\":\"70g\",\"Unit\":\"包\",\"DiscountMoney\":25,\"Number\":4,\"TotalMoney\":100}]," +
                "\"combined\":{\"CombinedStr\":\"壹佰元整\",\"Number\":4,\"SumMoney\":100}}");

            string text = Pdfs(since, bill)[0];
            Assert.Contains("销售单", text);
            Assert.Matches(@"商品编号\s+名称\s+规格\s+单位\s+单价\s+数量\s+金额", text);
            Assert.Matches(@"G001\s+A4纸\s+70g\s+包\s+25\s+4\s+100", text);
            Assert.Matches(@"壹佰元整\s+4\s+100", text);
        }

        /// <summary>Prints a three-part form of <paramref name="rows"/> rows (codes G001…, specs S001…) on PDF; returns its text.</summary>
        private static string Triplicate(string template, int rows, string bill, string firstName = "商品")
        {
            Setting.Triplicate = 1;
            Setting.TriplicatePrintName = "PDF";
            Setting.TriplicateTicketCount = 1;
            DateTime since = DateTime.UtcNow.AddSeconds(-1);
            // Rows are numbered from 1 with three-digit codes such as G001 and S001. Only the
            // first row's name can differ from the default.
            string details = string.Join(",", Enumerable.Range(1, rows).Select(i => "{\"GoodsCode\":\"G" + i.ToString("000") + "\",\"GoodsName\":\""
                + (i == 1 ? firstName : "商品") + "\",\"SpecsValue\":\"S" + i.ToString("000") + "\",\"Unit\":\"个\",\"DiscountMoney\":1,\"Number\":1,\"TotalMoney\":1}"));
            // template is a JSON fragment ending in a comma, or empty for a form without a
            // template. The marker is put in CombinedStr, so it appears on the totals line.
            new Frmposcashier("https://cashier.example").TriplicatePrint("{" + template + "\"detaillist\":[" + details + "],"
                + "\"combined\":{\"CombinedStr\":\"" + bill + "\",\"Number\":" + rows + ",\"SumMoney\":" + rows + "}}");
            return Pdfs(since, bill)[0];
        }

        [Fact]
        public void TriplicatePrint_PrintsEveryRow_WhenTheRowsAfterTheFirstPageFillLaterPagesExactly()
        {
            // On this queue's page a first page holds 27 rows and a later one 31 lines: 57 rows and the totals line leave 31.
            // A longer name keeps the table from the fixed widths of a narrow one, which would wrap from the second page.
            string text = Triplicate("\"template\":{},", 57, Marker(), "一种名称较长的商品名称");
            // G057 is the last row's code, so finding it shows no row was lost at a page break.
            Assert.Contains("G057", text);
        }

        [Fact]
        public void TriplicatePrint_PrintsEveryRow_OfAWrappedTableAfterTheNineOfItsFirstPage()
        {
            string bill = Marker();
            // Eight repeats of a long name make the table wrap. The marker also goes in the
            // header.
            string text = Triplicate("\"template\":{\"header\":[{\"value\":\"" + bill + "\"}]},", 12, bill, string.Concat(Enumerable.Repeat("很长的商品名称", 8)));
            // S012 is the last row's spec.
            Assert.Contains("S012", text);
        }

        [Fact]
        public void TriplicatePrint_PrintsAllColumnsAndTheTotals_OfAFormWithoutATemplate()
        {
            string bill = Marker();
            // Without a template, the row shows code, name, spec, unit, price, quantity and
            // amount, and the totals line with the marker follows it.
            Assert.Matches(@"G001\s+商品\s+S001\s+个\s+1\s+1\s+1\s+合计（大写）：" + bill, Triplicate("", 1, bill));
        }

        [Fact]
        public void TriplicatePrint_DrawsEachSubtitleOnItsOwnLine()
        {
            string bill = Marker();
            string text = Triplicate("\"template\":{\"header\":[{\"value\":\"销售单\"},{\"value\":\"一" + bill + "\"},{\"value\":\"二" + bill + "\"}]},", 1, bill);
            // The two subtitles must be separated by a line break, not drawn side by side.
            Assert.Matches("一" + bill + @"\s*\n\s*二" + bill, text);
        }

        [Fact]
        public void TicketPrint_Tag_PrintsTheLinesNewPrintTicketAnswersForTheOrder()
        {
            using (var server = new StubServer())
            {
                Directory.CreateDirectory(Path.Combine(server.Root, "orders"));
                // Stores the order under the StubServer's root, named after the bill code later
                // passed to TicketPrint_Tag.
                File.WriteAllText(Path.Combine(server.Root, "orders", "XS0003.json"), "{\"ShopName\":\"测试门店\",\"BillCode\":\"XS0003\"," +
                    "\"Details\":[{\"GoodsName\":\"可乐\",\"Number\":2,\"DiscountPrice\":3,\"TotalMoney\":6}],\"TotalNum\":2,\"TotalMoney\":6," +
                    "\"Payments\":[{\"PaymentName\":\"现金\",\"PayAmount\":6}]}");
                PrinterOneNetwork(server, "1");

                new Frmposcashier("https://cashier.example").TicketPrint_Tag("XS0003", 2, 0, "C001", "S001");

                byte[] bytes = Recorded(Path.Combine(server.Record, "printer", "job-1.bin"));
                string text = Encoding.UTF8.GetString(bytes);
                Assert.Contains("单号:XS0003\n", text);
                Assert.Contains("可乐\n", text);
                // The total prints with two decimals: 6 becomes 6.00.
                Assert.Contains("合计:6.00\n", text);
                Assert.Equal(new byte[] { 0x1D, 0x56, 0x00 }, bytes.Skip(bytes.Length - 3));
            }
        }

        [Fact]
        public void NewGetPrintSetting_AndGetTriplicatePrintSetting_AnswerTheSavedSettings()
        {
            PrinterOneDriver();
            Setting.TriplicatePrintName = "PDF";
            Setting.TriplicateTicketCount = 3;
            var form = new Frmposcashier("https://cashier.example");

            // Both methods answer JSON whose data object holds the values saved on Setting.
            JToken print = JObject.Parse(form.NewGetPrintSetting())["data"];
            JToken triplicate = JObject.Parse(form.GetTriplicatePrintSetting())["data"];

            Assert.Equal("PDF", (string)print["OnePrintName"]);
            Assert.Equal("1,6", (string)print["OneFunc"]);
            Assert.Equal("PDF", (string)triplicate["TriplicatePrintName"]);
            Assert.Equal(3, (int)triplicate["TriplicateTicketCount"]);
        }

        /// <summary>A coupon bundle whose exchange coupon is empty, in a redemption with no payments list, prints whole on both printers.</summary>
        [Fact]
        public void TicketPrint_ARedemptionWithAnEmptyExchangeCouponAndNoPayments_PrintsTheWholeTicket()
        {
            using (var server = new StubServer())
            {
                PrinterOneDriver();
                Setting.IsOpenTwoPrint = 1;
                Setting.TwoType = 2;
                Setting.TwoPrintIp = "127.0.0.1," + server.PrinterPort;
                Setting.TwoPrintNum = 1;
                Setting.TwoSize = 32;
                string bill = Marker();
                DateTime since = DateTime.UtcNow.AddSeconds(-1);

                // Type 4: a bundle (GoodsType 7) with an empty ExchangeConpon and no Payments
                // list. The ticket must still reach the footer.
                new Frmposcashier("https://cashier.example").TicketPrint("{\"template\":{\"top\":[{\"name\":\"单号\",\"value\":\"" + bill + "\"}]," +
                    "\"footer\":{\"value\":\"谢谢惠顾\"}},\"order\":{\"TotalNum\":1,\"ExchangeType\":1},\"details\":[{\"GoodsName\":\"券包A\",\"GoodsType\":7," +
                    "\"Number\":1,\"ExchangeType\":1,\"TotalMoney\":5,\"ExchangeConpon\":\"\",\"ConponDetail\":[{\"ConponName\":\"满10减2\",\"ExchangeNum\":2}]}]}", 4);

                string text = Pdfs(since, bill)[0];
                // Each coupon line is its name, "×", then the exchange count.
                Assert.Contains("满10减2×2", text);
                Assert.Contains("支付方式:", text);
                Assert.Contains("谢谢惠顾", text);
                text = Encoding.UTF8.GetString(Recorded(Path.Combine(server.Record, "printer", "job-1.bin")));
                // On the network ticket, coupon lines are indented by two spaces.
                Assert.Contains("  满10减2×2\n", text);
                // The payment label prints with nothing after it, since no payments were sent.
                Assert.Contains("支付方式:\n", text);
                Assert.Contains("谢谢惠顾", text);
            }
        }

        [Fact]
        public void UserShiftTurnoverPrint_OnTheNetworkPrinter_PrintsTheActivityDiscountAsThePageDoes()
        {
            using (var server = new StubServer())
            {
                PrinterOneNetwork(server, "6");

                new Frmposcashier("https://cashier.example").UserShiftTurnoverPrint("{\"ShopName\":\"门店\",\"MasterName\":\"张三\"," +
                    "\"PreferentialDetail\":{\"DiscountAmount\":1,\"SingleAmount\":2,\"ZeroAmount\":3,\"ActivityAmount\":5,\"CouponAmount\":4}}");

                string text = Encoding.UTF8.GetString(Recorded(Path.Combine(server.Record, "printer", "job-1.bin")));
                // ZeroAmount, ActivityAmount and CouponAmount must print in this order.
                // DiscountAmount and SingleAmount are not checked here.
                Assert.Contains("抹零金额:3\n优惠活动:5\n优惠券优惠:4\n", text);
            }
        }

        /// <summary>With the cloud service down, printer One's cloud print fails and printer Two still prints.</summary>
        [Fact]
        public void TicketPrintOnline_WithTheCloudServiceDown_StillPrintsOnPrinterTwo()
        {
            // A plain listener plays printer Two. Port 0 lets the system pick a free port, which
            // is read back below.
            var printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            try
            {
                Setting.IsOpenOnePrint = 1;
                // Printer One uses the cloud (type 1), which nothing serves in this test, so its
                // job fails.
                Setting.OneType = 1;
                Setting.OnePrintCode = "P001";
                Setting.OneFunc = "1";
                Setting.IsOpenTwoPrint = 1;
                Setting.TwoType = 2;
                Setting.TwoPrintIp = "127.0.0.1," + ((IPEndPoint)printer.LocalEndpoint).Port;
                Setting.TwoPrintNum = 1;
                Setting.TwoSize = 32;

                new Frmposcashier("https://cashier.example").TicketPrintOnline("{\"template\":{\"top\":[{\"name\":\"取餐号\",\"value\":\"A13\"}]},\"order\":{\"TotalNum\":1," +
                    "\"DiscountMoney\":6},\"details\":[{\"GoodsName\":\"奶茶\",\"GoodsType\":1,\"Number\":1,\"DiscountPrice\":6,\"TotalMoney\":6}]}");

                // Accepting after the call still works, because the connection waits in the
                // listener's backlog.
                Task<TcpClient> accepted = printer.AcceptTcpClientAsync();
                Assert.True(accepted.Wait(30000));
                using (TcpClient client = accepted.Result)
                    Assert.Contains("取餐号:A13\n", new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd());
            }
            finally
            {
                // Stops the listener even when an assertion fails.
                printer.Stop();
            }
        }

        [Fact]
        public void TicketPrint_Tag_WhenTheTicketServiceFails_LogsTheError()
        {
            using (var server = new StubServer())
            {
                Directory.CreateDirectory(Path.Combine(server.Root, "orders"));
                // A truncated JSON body, so reading the ticket content fails.
                File.WriteAllText(Path.Combine(server.Root, "orders", "XS0005.json"), "{");
                PrinterOneNetwork(server, "1");
                Log.Clear();

                new Frmposcashier("https://cashier.example").TicketPrint_Tag("XS0005", 2, 0, "C001", "S001");

                // Polls up to 50 × 200 ms (10 s) for the logged error.
                for (int i = 0; i < 50 && !LoggedError("获取打印内容-GetPrintTicketMsg"); i++)
                    Thread.Sleep(200);
                Assert.True(LoggedError("获取打印内容-GetPrintTicketMsg"));
            }
        }

        /// <summary>A store statement the network printer can't finish (no statement settings) is logged, not dropped silently.</summary>
        [Fact]
        public void UserGMShiftTurnoverPrint_OnTheNetworkPrinter_LogsAStatementItCannotFinish()
        {
            using (var server = new StubServer())
            {
                PrinterOneNetwork(server, "6");
                Log.Clear();

                new Frmposcashier("https://cashier.example").UserGMShiftTurnoverPrint("{\"ShopName\":\"门店\",\"MasterName\":\"店长\"}");

                // Waits for the network printer's job first, so the statement has been handled
                // before the log is read.
                Recorded(Path.Combine(server.Record, "printer", "job-1.bin"));
                Assert.True(LoggedError("门店交班单网口打印"));
            }
        }
    }
}
