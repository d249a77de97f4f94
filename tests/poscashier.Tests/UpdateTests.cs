using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// The update at the start (Program.DoMain): a newer version in update\updatelist.xml and Setting.IsUpdate 1
    /// start AutoUpdate.exe and end the program; otherwise the cashier window starts. Each start is a run of
    /// poscashier.exe in a copy of the program's folder, since the update ends the process.
    /// </summary>
    public class UpdateTests
    {
        /// <summary>
        /// Starts a copy of the program with the version in updatelist.xml and IsUpdate in config.ini,
        /// types GetEditionInfo() and window.close() for the window, and returns the copy's folder and what it printed.
        /// </summary>
        private static string Start(string version, int isUpdate, out string output)
        {
            string folder = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
            CopyFolder(AppDomain.CurrentDomain.BaseDirectory, folder);
            File.Delete(Path.Combine(folder, "AutoUpdate.log"));
            File.WriteAllText(Path.Combine(folder, "config.ini"), "[config]\nIsUpdate=" + isUpdate + "\n");
            Directory.CreateDirectory(Path.Combine(folder, "update"));
            File.WriteAllText(Path.Combine(folder, "update", "updatelist.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><Update><Soft><Verson>" + version + "</Verson><DownLoad>update.zip</DownLoad>" +
                "<DownLoadUpdateExe IsUpdate=\"1\">AutoUpdate.exe</DownLoadUpdateExe></Soft></Update>");

            var info = new ProcessStartInfo("mono", "poscashier.exe")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process program = Process.Start(info))
            {
                try
                {
                    program.StandardInput.WriteLine("GetEditionInfo()");
                    program.StandardInput.WriteLine("window.close()");
                    program.StandardInput.Close();
                }
                catch (IOException)
                {
                    // the program has already ended
                }
                output = program.StandardOutput.ReadToEnd();
                if (!program.WaitForExit(60000))
                    program.Kill();
            }
            return folder;
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        [Fact]
        public void Start_WithANewerVersionAndIsUpdate1_StartsTheUpdaterAndClearsIsUpdate()
        {
            string output;
            string folder = Start("9.9.9.9", 1, out output);

            string log = Path.Combine(folder, "AutoUpdate.log");
            for (int i = 0; i < 100 && !File.Exists(log); i++)
                Thread.Sleep(100);
            Assert.Contains("AutoUpdate", File.ReadAllText(log));
            Assert.Contains("IsUpdate=0", File.ReadAllText(Path.Combine(folder, "config.ini")));
            Assert.DoesNotContain("GetEditionInfo =>", output);
            Directory.Delete(folder, true);
        }

        [Theory]
        [InlineData("1.0.0.0", 1)]
        [InlineData("9.9.9.9", 0)]
        public void Start_WithTheSameVersionOrIsUpdate0_StartsTheWindow(string version, int isUpdate)
        {
            string output;
            string folder = Start(version, isUpdate, out output);

            Assert.Contains("GetEditionInfo => {\"VersionExe\":\"1.0.0.0\"", output);
            Assert.False(File.Exists(Path.Combine(folder, "AutoUpdate.log")));
            Assert.Contains("IsUpdate=" + isUpdate, File.ReadAllText(Path.Combine(folder, "config.ini")));
            Directory.Delete(folder, true);
        }
    }
}
