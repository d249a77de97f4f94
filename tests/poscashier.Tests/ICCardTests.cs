using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// IC member cards: F2 reads a card through ICCardMgrForm (ReadCard), the settings page initialises one (ReInitCard)
    /// and keeps the reader settings. The card is a file of card memory in the devices folder (stubs/native).
    /// </summary>
    public class ICCardTests
    {
        private const string Number = "1234567890123456";

        /// <summary>
        /// A devices folder with a card in the reader of Setting.ICCardType <paramref name="type"/> ("1" M1, "2" USB 4442,
        /// "3" 4442 on COM3), holding <paramref name="number"/> where the card number is kept (F-padded; "" = a blank card).
        /// </summary>
        private static string Devices(string type, string number)
        {
            string devices = Path.Combine(Path.GetTempPath(), "iccard-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(devices);
            byte[] block = HexBytes(number.PadRight(32, 'f'));
            byte[] card;
            if (type == "1")
            {
                // 16 sectors of 4 blocks: serial number in block 0, sector 1's key A (all 0) in block 7, number in block 4.
                card = new byte[1024];
                new byte[] { 0x11, 0x22, 0x33, 0x44 }.CopyTo(card, 0);
                block.CopyTo(card, 64);
            }
            else
            {
                // 256 bytes of main memory (number at 64), then error counter 7 and PSC FFFFFF.
                card = Enumerable.Repeat((byte)0xFF, 260).ToArray();
                card[256] = 0x07;
                block.CopyTo(card, 64);
            }
            File.WriteAllBytes(Path.Combine(devices, CardFile(type)), card);
            return devices;
        }

        private static string CardFile(string type)
        {
            return type == "1" ? "iccard-m1.bin" : type == "2" ? "iccard-4442-usb.bin" : "iccard-4442-com3.bin";
        }

        private static byte[] HexBytes(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }

        /// <summary>
        /// Runs <paramref name="job"/> with the reader settings and POS_DEVICES; an ICCardMgrForm still open after 3 s
        /// has its label kept in <paramref name="label"/> and is closed with 关闭, as a cashier would. Returns what the page was sent.
        /// </summary>
        private static string Run(string devices, string type, Action job, out string label)
        {
            Setting.IsEnableICCard = 1;
            Setting.ICCardType = type;
            Setting.ICCardCom = "COM3";
            Setting.ICCardBaudRate = "9600";
            string shown = null;
            var timer = new Timer { Interval = 3000 };
            timer.Tick += (s, e) =>
            {
                ICCardMgrForm form = Application.OpenForms.OfType<ICCardMgrForm>().FirstOrDefault();
                if (form == null) return;
                shown = form.Controls.Find("label_Result", true)[0].Text;
                ((Button)form.Controls.Find("Button_Close", true)[0]).PerformClick();
            };
            Environment.SetEnvironmentVariable("POS_DEVICES", devices);
            try
            {
                return Browser.Captured(() =>
                {
                    timer.Start();
                    job();
                });
            }
            finally
            {
                timer.Dispose();
                Environment.SetEnvironmentVariable("POS_DEVICES", null);
                label = shown;
            }
        }

        [Theory]
        [InlineData("1")]
        [InlineData("2")]
        [InlineData("3")]
        public void F2_ReadsTheCardNumber_OnEachReaderType(string type)
        {
            string label;
            string output = Run(Devices(type, Number), type, () => new Frmposcashier("about:blank").ProcessHotkey("9999"), out label);

            Assert.Contains("js: getMemberCardMsg(\"" + Number + "\")", output);
            Assert.Null(label);
        }

        [Fact]
        public void F2_WithoutReader_ReportsNoDevice_AndABlankCardIsNotRead()
        {
            string label;
            string output = Run(Devices("2", Number), "3", () => new FrmBackstage("about:blank").ProcessHotkey("9999"), out label);
            Assert.Contains("js: $.luck.error(\"未检测到IC卡设备\")", output);

            output = Run(Devices("1", ""), "1", () => new Frmposcashier("about:blank").ProcessHotkey("9999"), out label);
            Assert.DoesNotContain("getMemberCardMsg", output);
            Assert.Equal("此卡还未进行发卡操作，请先发卡！", label);

            output = Run(Devices("1", new string('0', 32)), "1", () => new Frmposcashier("about:blank").ProcessHotkey("9999"), out label);
            Assert.DoesNotContain("getMemberCardMsg", output);
            Assert.Equal("此卡还未进行发卡操作，请先发卡！", label);
        }

        [Fact]
        public void InitICCard_MovesTheNumberToTheThirdBlock_AndBlanksTheCard()
        {
            string devices = Devices("2", Number);
            string label;
            string answer = null;
            string output = Run(devices, "2", () => answer = Browser.Page<pages.settings>("settings.html").InitICCard(), out label);

            Assert.Equal(1, (int)JObject.Parse(answer)["status"]);
            Assert.Contains("js: $.luck.error(\"初始化成功\")", output);
            byte[] card = File.ReadAllBytes(Path.Combine(devices, CardFile("2")));
            Assert.All(card.Skip(64).Take(64), b => Assert.Equal(0xFF, b));
            Assert.Equal(HexBytes(Number.PadRight(32, 'F')), card.Skip(128).Take(16).ToArray());
        }

        [Fact]
        public void InitICCard_WithoutSettingOrReader_SaysWhy()
        {
            string label;
            string answer = null;
            Run(Devices("1", Number), "", () => answer = Browser.Page<pages.settings>("settings.html").InitICCard(), out label);
            Assert.Equal("请先保存IC卡的相关设置，再进行此操作！", (string)JObject.Parse(answer)["msg"]);

            string output = Run(Devices("2", Number), "1", () => answer = Browser.Page<pages.settings>("settings.html").InitICCard(), out label);
            Assert.Contains("js: $.luck.error(\"未检测到正确的IC卡设备", output);
            Assert.Null(label);
        }

        [Fact]
        public void SaveICCardSetting_IsWhatGetICCardSettingGives()
        {
            var page = Browser.Page<pages.settings>("settings.html");
            string json = "{\"IsEnableICCard\":1,\"ICCardType\":\"3\",\"ICCardCom\":\"COM5\",\"ICCardBaudRate\":\"115200\"}";

            Assert.Equal(1, (int)JObject.Parse(page.SaveICCardSetting(json))["status"]);
            Assert.True(JToken.DeepEquals(JObject.Parse(json), JObject.Parse(page.GetICCardSetting())["data"]));
        }
    }
}
