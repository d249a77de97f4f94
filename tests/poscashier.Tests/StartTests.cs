using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// The start (Program.DoMain) and the settings store behind Setting.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Runs Program.DoMain on a UI thread with the given appSettings and returns the URL of the
        /// cashier window it opens, then closes that window.
        /// </summary>
        internal static string StartWindowUrl(string ac, string skin)
        {
            StubServer.SetAppSetting("AC", ac);
            StubServer.SetAppSetting("Skin", skin);

            string url = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<Frmposcashier>().FirstOrDefault();
                    if (form != null)
                    {
                        timer.Stop();
                        url = form.Url;
                        form.Close();
                    }
                };
                timer.Start();
                typeof(Frmposcashier).Assembly.GetType("poscashier.Program")
                    .GetMethod("DoMain", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "the cashier window did not close");
            return url;
        }

        [Fact]
        public void DoMain_OpensTheCashierWindowOnTheSiteWithAcAndSkin()
        {
            Assert.Equal("https://cashier.example?ac=A1&skin=blue", StartWindowUrl("A1", "blue"));
            Assert.Equal("https://cashier.example?skin=luck", StartWindowUrl("", ""));
        }

        [Fact]
        public void Setting_ReadsBackWhatWasSaved_AndMissingKeysReadEmptyOrZero()
        {
            string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
            File.Delete(ini);
            Assert.Equal("", Setting.OnePrintName);
            Assert.Equal(0, Setting.TicketCount);

            Setting.OnePrintName = "PDF";
            Setting.TicketCount = 2;
            Assert.Equal("PDF", Setting.OnePrintName);
            Assert.Equal(2, Setting.TicketCount);
            Assert.Contains("OnePrintName=PDF", File.ReadAllText(ini));
        }
    }
}
