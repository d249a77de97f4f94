/*
 * These tests drive the label printer, the customer display and the scale through Frmposcashier,
 * FrmBackstage and pages.settings, then check what each device leaves as a file in the test output
 * folder. The label tests first delete old label-VID-*.prn jobs and give each test its own VID, so
 * no test can read another's job. They start a print, then poll with LabelJob until the job's
 * final line appears. The display tests read display-COMn.txt files. The scale tests write
 * scale.txt as the reading, open a socat pty as /dev/ttyUSB77, and watch console output for the js
 * calls the window makes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// The devices the window and the settings page drive through the stand-ins in stubs/native, which
    /// keep their state in the devices folder (here the tests' folder): the USB label printer, the LED
    /// customer display and the weighing scale.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// The folder where the device files are written and read: the application base directory.
        /// </summary>
        private static readonly string Devices = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Three fields, placed in FieldSort order: name on its own row, price on its own row with
        /// its FieldName shown, then the code as a barcode. The first goods has PrintNum 2 and the
        /// second has 1.
        /// </summary>
        private const string TwoGoods = @"{
            ""detailsList"": [
                { ""FieldCode"": ""GoodsCode"", ""IsBarcode"": 1, ""IsRepalce"": 1, ""FieldSort"": 3 },
                { ""FieldCode"": ""GoodsName"", ""IsRepalce"": 1, ""IsRow"": 1, ""FieldSort"": 1 },
                { ""FieldCode"": ""Price"", ""FieldName"": ""价格"", ""IsRepalce"": 1, ""IsShowName"": 1, ""IsRow"": 1, ""FieldSort"": 2 } ],
            ""GoodsList"": [
                { ""GoodsName"": ""可乐"", ""GoodsCode"": ""6901234567892"", ""Price"": 3.50, ""PrintNum"": 2 },
                { ""GoodsName"": ""面包"", ""GoodsCode"": ""6909876543210"", ""Price"": 12.00, ""PrintNum"": 1 } ] }";

        /// <summary>
        /// Waits until the label job of the printer holds <paramref name="last"/>; returns the job, its lines
        /// ending in \n.
        /// </summary>
        private static string LabelJob(int vid, int pid, string last)
        {
            // Up to 100 checks 100 ms apart, about 10 s in all. The Sleep is in the iterator, so
            // it runs only after a check fails. Returns null on timeout, and callers then assert
            // on that null.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                // Only the first job file for this VID and PID is read; the trailing * matches
                // whatever the name holds after the PID.
                string file = Directory.GetFiles(Devices, "label-" + vid + "-" + pid + "-*.prn").FirstOrDefault();
                // A job file that is not there yet counts as empty text, so the loop keeps waiting
                // instead of throwing.
                string text = file == null ? "" : File.ReadAllText(file);
                if (text.Contains(last))
                    return text;
            }
            return null;
        }

        private static void ClearLabels(int vid)
        {
            // Every PID of the VID is cleared, so a job left by an earlier run cannot satisfy
            // LabelJob.
            foreach (string file in Directory.GetFiles(Devices, "label-" + vid + "-*.prn"))
                File.Delete(file);
        }

        [Fact]
        public void TagsPrint_SendsEachGoodsLabelPrintNumTimes_AndTheTestLabel()
        {
            ClearLabels(4611);
            // The setting is saved through the settings page before the window is made; the next
            // assert checks that the window reports the saved VID.
            new pages.settings().SaveTagPrintSetting("{\"TagPrintName\":\"L\",\"TagVID\":4611,\"TagPID\":1,\"TagLandscape\":1}");
            var form = new Frmposcashier("https://cashier.example");
            Assert.Contains("\"TagVID\":4611", form.GetTagPrintSetting());

            form.TagsPrint(4030, TwoGoods);
            // The awaited text is the end of the second goods' label, which comes last in the job,
            // so the whole job is there once it matches.
            string job = LabelJob(4611, 1, "6909876543210\"\nPRINT 1,1");
            Assert.NotNull(job);
            // TagLandscape 1 is expected to appear as DIRECTION 1.
            Assert.Contains("DIRECTION 1", job);
            // Worked layout: GoodsName (sort 1) at y 30, Price (sort 2) at y 60 with its name
            // prefixed, the barcode (sort 3) at y 90 with its text line at y 144. PRINT 1,2 comes
            // from PrintNum 2.
            Assert.Contains("TEXT 0,30,\"TSS24.BF2\",0,1,1,\"可乐\"\nTEXT 0,60,\"TSS24.BF2\",0,1,1,\"价格：3.50\"\n"
                + "BARCODE 30,90,\"128\",50,2,0,2,2,\"6901234567892\"\nTEXT 56,144,\"2\",0,1,1,\"6901234567892\"\nPRINT 1,2", job);
            Assert.Contains("\"面包\"", job);
            Assert.Contains("\"价格：12.00\"", job);

            // The test label goes to PID 2, a separate job file, so waiting for PRINT 1 cannot
            // match the goods job.
            form.TagsTestPrint(4611, 2);
            Assert.Contains("\"打印测试页\"", LabelJob(4611, 2, "PRINT 1"));
        }

        [Fact]
        public void LightTagsPrint_SendsTheSizeAndDirectionAsked()
        {
            ClearLabels(4612);
            var form = new Frmposcashier("https://cashier.example");
            // LightTagPrintNum 3 sets the copies. The wait below expects PRINT 1,3 for a goods
            // whose PrintNum is 1, so the goods' own PrintNum is not used here.
            form.SaveLightTagPrintSetting("{\"LightTagVID\":4612,\"LightTagPID\":1,\"LightTagLandscape\":1,\"LightTagPrintNum\":3}");

            form.LightTagsPrint(6040, TwoGoods);
            string job = LabelJob(4612, 1, "6909876543210\"\nPRINT 1,3");
            Assert.NotNull(job);
            // Size 6040 is expected to give SIZE 60 mm,40 mm, and the saved landscape flag gives
            // DIRECTION 1.
            Assert.StartsWith("SIZE 60 mm,40 mm\nCLS\nDENSITY 10\nDIRECTION 1\n", job);

            // The test print takes PID 2, direction 0 and size 3020 as arguments, giving SIZE 30
            // mm,20 mm and DIRECTION 0. It prints one copy, not the saved 3.
            form.LightTagsTestPrint(4612, 2, 0, 3020, TwoGoods);
            job = LabelJob(4612, 2, "6909876543210\"\nPRINT 1,1");
            Assert.NotNull(job);
            Assert.StartsWith("SIZE 30 mm,20 mm\nCLS\nDENSITY 10\nDIRECTION 0\n", job);
        }

        [Fact]
        public void LabelPrints_PairNonRowFieldsTwoToALine_AndARowFieldEndsThePair()
        {
            ClearLabels(4615);
            ClearLabels(4616);
            new pages.settings().SaveTagPrintSetting("{\"TagVID\":4615,\"TagPID\":1}");
            var form = new Frmposcashier("https://cashier.example");
            form.SaveLightTagPrintSetting("{\"LightTagVID\":4616,\"LightTagPID\":1,\"LightTagPrintNum\":1}");
            // These fields have no FieldCode, so their FieldValue is printed. A and B share a line
            // at x 0 and x 150. C stands alone because the next field, D, is a row. D and E each
            // take their own line.
            string fields = "{\"detailsList\":[{\"FieldValue\":\"A\",\"FieldSort\":1},{\"FieldValue\":\"B\",\"FieldSort\":2},{\"FieldValue\":\"C\",\"FieldSort\":3},"
                + "{\"FieldValue\":\"D\",\"IsRow\":1,\"FieldSort\":4},{\"FieldValue\":\"E\",\"FieldSort\":5}],\"GoodsList\":[{\"PrintNum\":1}]}";
            // Both printers are expected to lay this out identically at 30-dot steps from y 30;
            // the job ends in PRINT 1,1 followed by a newline.
            string wide = "TEXT 0,30,\"TSS24.BF2\",0,1,1,\"A\"\nTEXT 150,30,\"TSS24.BF2\",0,1,1,\"B\"\nTEXT 0,60,\"TSS24.BF2\",0,1,1,\"C\"\n"
                + "TEXT 0,90,\"TSS24.BF2\",0,1,1,\"D\"\nTEXT 0,120,\"TSS24.BF2\",0,1,1,\"E\"\nPRINT 1,1";

            form.TagsPrint(4030, fields);
            Assert.EndsWith(wide + "\n", LabelJob(4615, 1, "PRINT 1,1"));
            form.LightTagsPrint(6040, fields);
            Assert.EndsWith(wide + "\n", LabelJob(4616, 1, "PRINT 1,1"));
            // At size 3020 the same fields start at y 46 with different gaps, as spelled out in
            // the expected text.
            form.LightTagsTestPrint(4616, 2, 0, 3020, fields);
            Assert.EndsWith("TEXT 0,46,\"TSS24.BF2\",0,1,1,\"A\"\nTEXT 150,46,\"TSS24.BF2\",0,1,1,\"B\"\nTEXT 0,106,\"TSS24.BF2\",0,1,1,\"C\"\n"
                + "TEXT 0,136,\"TSS24.BF2\",0,1,1,\"D\"\nTEXT 0,196,\"TSS24.BF2\",0,1,1,\"E\"\nPRINT 1,1\n", LabelJob(4616, 2, "PRINT 1,1"));
        }

        [Fact]
        public void LabelPrints_LeaveAValueTheGoodsLacksEmpty_AndPrintTheOtherGoods()
        {
            ClearLabels(4617);
            ClearLabels(4618);
            new pages.settings().SaveTagPrintSetting("{\"TagVID\":4617,\"TagPID\":1}");
            var form = new Frmposcashier("https://cashier.example");
            form.SaveLightTagPrintSetting("{\"LightTagVID\":4618,\"LightTagPID\":1,\"LightTagPrintNum\":1}");
            // The first goods has no SpecsName, and the second has one.
            string goods = "{\"detailsList\":[{\"FieldCode\":\"SpecsName\",\"FieldName\":\"规格\",\"IsRepalce\":1,\"IsShowName\":1,\"IsRow\":1}],"
                + "\"GoodsList\":[{\"GoodsName\":\"散装糖\",\"PrintNum\":1},{\"GoodsName\":\"面包\",\"SpecsName\":\"袋\",\"PrintNum\":1}]}";

            form.TagsPrint(4030, goods);
            // The wait targets the second goods' label. The check then needs the first label to
            // hold the field name with an empty value, followed by its PRINT line.
            Assert.Contains("\"规格：\"\nPRINT 1,1\n", LabelJob(4617, 1, "\"规格：袋\"\nPRINT 1,1"));
            form.LightTagsPrint(6040, goods);
            Assert.Contains("\"规格：\"\nPRINT 1,1\n", LabelJob(4618, 1, "\"规格：袋\"\nPRINT 1,1"));
        }

        /// <summary>Whether this process keeps a label job of the printer open (checked for up to 5 s after the job's file appears).</summary>
        private static bool LabelJobKeptOpen(int vid)
        {
            // Runs ls -l on /proc/<this pid>/fd, whose entries show the files the process holds
            // open, 50 times 100 ms apart. Returns false as soon as a job file exists and no
            // descriptor points at it. Returns true when that never happens, including when no job
            // file ever appears.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
            {
                var info = new ProcessStartInfo("ls", "-l /proc/" + Process.GetCurrentProcess().Id + "/fd") { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process ls = Process.Start(info))
                {
                    string fds = ls.StandardOutput.ReadToEnd();
                    ls.WaitForExit();
                    if (Directory.GetFiles(Devices, "label-" + vid + "-*.prn").Any() && !fds.Contains("label-" + vid + "-"))
                        return false;
                }
            }
            return true;
        }

        [Fact]
        public void LabelPrints_CloseThePrinter_WhenAJobFails()
        {
            ClearLabels(4619);
            ClearLabels(4620);
            new pages.settings().SaveTagPrintSetting("{\"TagVID\":4619,\"TagPID\":1}");
            var form = new Frmposcashier("https://cashier.example");
            form.SaveLightTagPrintSetting("{\"LightTagVID\":4620,\"LightTagPID\":1}");

            // The details have no GoodsList, so the job fails. The assert needs a job file to
            // exist and this process to no longer hold it open.
            form.TagsPrint(4030, "{\"detailsList\":[]}");
            Assert.False(LabelJobKeptOpen(4619));
            form.LightTagsPrint(6040, "{\"detailsList\":[]}");
            Assert.False(LabelJobKeptOpen(4620));
        }

        [Fact]
        public void UsbPrinterList_IsEmptyWithStatus1_WhereWmiDoesNotRun()
        {
            // GetTagPrintList returns JSON whose status is expected to be 1 and whose data is
            // empty where WMI cannot run; the settings page's TagPrints is empty too.
            JObject list = JObject.Parse(new Frmposcashier("https://cashier.example").GetTagPrintList());
            Assert.Equal(1, (int)list["status"]);
            Assert.Empty(list["data"]);
            Assert.Empty(new pages.settings().TagPrints);
        }

        private static string Shown(int port)
        {
            string file = Path.Combine(Devices, "display-COM" + port + ".txt");
            // Null when nothing has been shown on that port, so Assert.Equal on a string fails.
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        [Fact]
        public void CustomerDisplay_ShowsTheAmountToTwoPlacesWithTheLampOfItsType()
        {
            // File.Delete does not throw when a file is missing, so a fresh folder is fine.
            File.Delete(Path.Combine(Devices, "display-COM3.txt"));
            File.Delete(Path.Combine(Devices, "display-COM4.txt"));
            var settings = new pages.settings();
            settings.SaveDisplaySetting("{\"IsDisplayCom\":1,\"GuestDisplayCom\":\"COM3\"}");
            var form = new Frmposcashier("https://cashier.example");

            // "12.345" is rounded to two places, giving 12.35. The lamp name is written as passed,
            // and the port COM3 comes from the saved setting.
            form.ShowCustomerDisplay("12.345", "Total");
            Assert.Equal("value: 12.35\nlamp: Total\n", Shown(3));
            // FrmBackstage takes a float and writes to the same saved port.
            new FrmBackstage("https://back.example").ShowCustomerDisplay(1.5f, "Change");
            Assert.Equal("value: 1.50\nlamp: Change\n", Shown(3));
            // TestDisplay writes to the port it is given (COM4), not the saved one.
            settings.TestDisplay(9.9f, "Price", "COM4");
            Assert.Equal("value: 9.90\nlamp: Price\n", Shown(4));

            // With lamp type "Nothing", neither call changes either display, as the two asserts
            // show.
            form.ShowCustomerDisplay("7", "Nothing");
            settings.TestDisplay(7f, "Nothing", "COM4");
            Assert.Equal("value: 1.50\nlamp: Change\n", Shown(3));
            Assert.Equal("value: 9.90\nlamp: Price\n", Shown(4));

            // With IsDisplayCom 0 the window writes nothing, so COM3 keeps its last value.
            settings.SaveDisplaySetting("{\"IsDisplayCom\":0,\"GuestDisplayCom\":\"COM3\"}");
            form.ShowCustomerDisplay("28.5", "Total");
            Assert.Equal("value: 1.50\nlamp: Change\n", Shown(3));
        }

        /// <summary>
        /// A serial port for the scale: a pty made by socat, linked as /dev/ttyUSB77 so that
        /// SerialPort.GetPortNames lists it.
        /// </summary>
        private static Process OpenSerialPort()
        {
            // socat makes two joined ptys and links the first as /dev/ttyUSB77. The loop waits up
            // to 5 s for the link, but the process is returned even if the link never appears.
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=/dev/ttyUSB77 pty,raw,echo=0") { UseShellExecute = false });
            for (int i = 0; i < 50 && !File.Exists("/dev/ttyUSB77"); i++)
                Thread.Sleep(100);
            return socat;
        }

        private static bool Printed(StringWriter output, string text)
        {
            // Checks the captured output 50 times, 100 ms apart. Each read holds a lock on
            // Console.Out, the writer that output goes through after SetOut.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
                lock (Console.Out)
                    if (output.ToString().Contains(text))
                        return true;
            return false;
        }

        [Fact]
        public void Scale_FoundAtStart_ReadingsReachThePageWhileAutoWeighing()
        {
            string scale = Path.Combine(Devices, "scale.txt");
            // The scale reports the number in this file.
            File.WriteAllText(scale, "1.250");
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            Process port = OpenSerialPort();
            // Output is captured only from here on, after the port exists, so the calls made when
            // the window is shown are caught.
            Console.SetOut(output);
            try
            {
                var form = new Frmposcashier("https://cashier.example");
                form.Show();
                Assert.True(form.isSupportWeight());
                Assert.True(Printed(output, "js: LuckUtil.rejudge_isOpen_weight()"));
                Assert.Equal(1.25f, form.DJOS2GetWeight());
                Assert.True(Printed(output, "js: LuckUtil.set_weighing_data(1.250,'S')"));

                File.WriteAllText(scale, "2.000");
                // A change of reading first reports 0 with 'F', then the new value with 'S'; both
                // must appear.
                Assert.True(Printed(output, "js: LuckUtil.set_weighing_data(0,'F')"));
                Assert.True(Printed(output, "js: LuckUtil.set_weighing_data(2.000,'S')"));
                File.WriteAllText(scale, "31.000");
                // A reading of 31.000 is reported with 'U'.
                Assert.True(Printed(output, "js: LuckUtil.set_weighing_data(31.000,'U')"));

                form.DJOS2IsAutoGetWeight(false);
                File.WriteAllText(scale, "0.300");
                // One second is long enough for an automatic reading to have appeared if weighing
                // were still on.
                Thread.Sleep(1000);
                lock (Console.Out)
                    Assert.DoesNotContain("0.300", output.ToString());
                // Zeroing at 0.300 makes the current weight 0. Later readings have that offset
                // taken off: 0.800 - 0.300 = 0.5.
                form.DJOS2Zero();
                Assert.Equal(0f, form.DJOS2GetWeight());

                File.WriteAllText(scale, "0.800");
                Assert.Equal(0.5f, form.DJOS2GetWeight());
                form.Close();
                // Once the window is closed, the weight reads 0.
                Assert.Equal(0f, form.DJOS2GetWeight());
            }
            finally
            {
                // Output is restored first, then the socat process is killed and the link and
                // scale file are removed, even when an assert fails.
                Console.SetOut(stdout);
                port.Kill();
                File.Delete("/dev/ttyUSB77");
                File.Delete(scale);
            }
        }

        [Fact]
        public void Scale_WithoutTheScaleFile_IsNotFound()
        {
            // A port is listed but there is no scale.txt, so the scale must not be found. The page
            // check is made on the text Browser.Captured returns.
            File.Delete(Path.Combine(Devices, "scale.txt"));
            Process port = OpenSerialPort();
            try
            {
                string output = Browser.Captured(() =>
                {
                    var form = new Frmposcashier("https://cashier.example");
                    form.Show();
                    Assert.False(form.isSupportWeight());
                    Assert.Equal(0f, form.DJOS2GetWeight());
                    form.Close();
                });
                Assert.DoesNotContain("rejudge_isOpen_weight", output);
            }
            finally
            {
                port.Kill();
                File.Delete("/dev/ttyUSB77");
            }
        }
    }
}
