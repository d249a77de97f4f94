using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// The settings page (pages/settings.cs): print settings, their checks, the serial port list and the network printer check.
    /// </summary>
    public class SettingsPageTests
    {
        [Fact]
        public void NewSavePrintSetting_SavesADriverPrinter_AndNewGetPrintSettingReadsItBack()
        {
            var page = new pages.settings();
            string saved = page.NewSavePrintSetting("{\"IsOpenOnePrint\":1,\"OneType\":0,\"OnePrintName\":\"PDF\",\"OnePrintNum\":2,\"OneSize\":48,\"OneFunc\":\"1,6\"}");

            Assert.Equal(1, (int)JObject.Parse(saved)["status"]);
            JToken data = JObject.Parse(page.NewGetPrintSetting())["data"];
            Assert.Equal("PDF", (string)data["OnePrintName"]);
            Assert.Equal(2, (int)data["OnePrintNum"]);
            Assert.Equal(48, (int)data["OneSize"]);
            Assert.Equal("1,6", (string)data["OneFunc"]);
        }

        [Theory]
        [InlineData("NewSavePrintSetting", "{\"IsOpenOnePrint\":1,\"OneType\":0}", "请选择驱动打印机")]
        [InlineData("NewSavePrintSetting", "{\"IsOpenOnePrint\":1,\"OneType\":1}", "请输入云打印编码")]
        [InlineData("NewSavePrintSetting", "{\"IsOpenTwoPrint\":1,\"TwoType\":2}", "请输入网络打印机IP")]
        [InlineData("SavePrintSetting", "{\"IsPrint\":1,\"PrintName\":\"PDF\",\"PrintSize\":0}", "请选择打印尺寸")]
        public void SaveChecks_RefuseTheMissingField(string method, string json, string message)
        {
            var page = new pages.settings();
            var answer = JObject.Parse((string)typeof(pages.settings).GetMethod(method).Invoke(page, new object[] { json }));

            Assert.Equal(0, (int)answer["status"]);
            Assert.Equal(message, (string)answer["msg"]);
        }

        /// <summary>
        /// A port that fails to open (a link to nothing) is left out; the ports after it are still listed.
        /// /dev/ttyS0 is a serial port that opens here.
        /// </summary>
        [Fact]
        public void LoadSerialPort_KeepsThePortsThatOpen_WhenOneFails()
        {
            string broken = "/dev/ttyUSB9" + new Random().Next(10, 99);
            File.Delete(broken);
            System.Diagnostics.Process.Start("ln", "-s /nonexistent-serial-port " + broken).WaitForExit();
            try
            {
                var page = new pages.settings();

                Assert.DoesNotContain(broken, page.Coms);
                Assert.Contains("/dev/ttyS0", page.Coms);
            }
            finally
            {
                File.Delete(broken);
            }
        }

        /// <summary>
        /// The check tries the given port of the host: a printer listening there on 127.0.0.1 is online,
        /// 127.0.0.2 where nothing listens is not.
        /// </summary>
        [Fact]
        public void NewCheckIPPrint_AnswersOnlineOnlyWhenTheGivenPortListens()
        {
            var printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            try
            {
                var page = new pages.settings();
                int port = ((IPEndPoint)printer.LocalEndpoint).Port;

                Assert.Contains("已成功连接打印机", page.NewCheckIPPrint("{\"ip\":\"127.0.0.1," + port + "\"}"));
                Assert.Contains("打印机不在线", page.NewCheckIPPrint("{\"ip\":\"127.0.0.2," + port + "\"}"));
            }
            finally
            {
                printer.Stop();
            }
        }
    }
}
