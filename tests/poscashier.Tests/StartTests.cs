/*
 * Checks that Program.DoMain opens the cashier window on a URL built from the AC and Skin app
 * settings, and that Setting reads back from config.ini what it wrote, with missing keys giving
 * empty or zero.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// The start (Program.DoMain) and the settings store behind Setting.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Starts the program with the given appSettings and returns the URL its cashier window opens.
        /// </summary>
        private static string StartWindowUrl(string ac, string skin)
        {
            string folder;
            string output = TestProgram.Run(f =>
            {
                string config = Path.Combine(f, "poscashier.exe.config");
                // Each Replace only takes effect while the copied config still has that key with
                // an empty value.
                File.WriteAllText(config, File.ReadAllText(config)
                    .Replace("key=\"AC\" value=\"\"", "key=\"AC\" value=\"" + ac + "\"")
                    .Replace("key=\"Skin\" value=\"\"", "key=\"Skin\" value=\"" + skin + "\""));
            }, out folder, "window.close()");
            // The program has ended and its output is already read, so the copied folder can go.
            Directory.Delete(folder, true);
            // The window's constructor prints its URL.
            return Regex.Match(output, "构造函数url(\\S+)").Groups[1].Value;
        }

        [Fact]
        public void DoMain_OpensTheCashierWindowOnTheSiteWithAcAndSkin()
        {
            Assert.Equal("https://cashier.example?ac=A1&skin=blue", StartWindowUrl("A1", "blue"));
            // An empty AC leaves the ac parameter out, and an empty skin becomes luck.
            Assert.Equal("https://cashier.example?skin=luck", StartWindowUrl("", ""));
        }

        [Fact]
        public void Setting_ReadsBackWhatWasSaved_AndMissingKeysReadEmptyOrZero()
        {
            string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
            // Without the file, the string setting reads empty and the number reads zero.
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
