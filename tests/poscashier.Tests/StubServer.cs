using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace poscashier.Tests
{
    /// <summary>
    /// Starts stubs/server (the vendor's servers and a raw printer on 127.0.0.1) with a new root folder,
    /// on the port of the tests' App.config (ApiUrl, CloudPrintUrl, NetworkListUrl), and the printer on the
    /// given port (0: a free one).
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
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.py");
            int httpPort = new Uri(ConfigurationManager.AppSettings["ApiUrl"]).Port;
            process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + httpPort + " " + printerPort + " \"" + Root + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            Match m = Regex.Match(process.StandardOutput.ReadLine() ?? "", @"http=(\d+) printer=(\d+)");
            HttpPort = int.Parse(m.Groups[1].Value);
            PrinterPort = int.Parse(m.Groups[2].Value);
        }

        public void Dispose()
        {
            try { process.Kill(); } catch { }
            process.Dispose();
        }
    }
}
