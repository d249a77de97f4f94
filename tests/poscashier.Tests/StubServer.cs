using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace poscashier.Tests
{
    /// <summary>
    /// Starts stubs/server (the vendor's servers and a raw printer on 127.0.0.1) on free ports with a
    /// new root folder, and points the program's server addresses (App.config) at it.
    /// </summary>
    public sealed class StubServer : IDisposable
    {
        private readonly Process process;

        public int HttpPort { get; private set; }
        public int PrinterPort { get; private set; }
        /// <summary>Files served at their path; orders/&lt;OrderID&gt;.json for NewPrintTicket.</summary>
        public string Root { get; private set; }
        /// <summary>cloudprint/job-N.json and printer/job-N.bin / .txt</summary>
        public string Record { get { return Path.Combine(Root, "record"); } }
        public string Url { get { return "http://127.0.0.1:" + HttpPort; } }

        public StubServer(int printerPort = 0)
        {
            Root = Path.Combine(Path.GetTempPath(), "stubserver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/server/server.py"));
            process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" 0 " + printerPort + " \"" + Root + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            Match m = Regex.Match(process.StandardOutput.ReadLine() ?? "", @"http=(\d+) printer=(\d+)");
            HttpPort = int.Parse(m.Groups[1].Value);
            PrinterPort = int.Parse(m.Groups[2].Value);
            SetAppSetting("ApiUrl", Url);
            SetAppSetting("CloudPrintUrl", Url);
            SetAppSetting("NetworkListUrl", Url + "/network.json");
        }

        /// <summary>Changes a key of the tests' App.config and reloads it.</summary>
        public static void SetAppSetting(string key, string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings[key].Value = value;
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }

        public void Dispose()
        {
            try { process.Kill(); } catch { }
            process.Dispose();
        }
    }
}
