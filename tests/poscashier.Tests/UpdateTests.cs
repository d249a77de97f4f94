using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// The update at the start (Program.DoMain): a newer version in update\updatelist.xml and Setting.IsUpdate 1
    /// start AutoUpdate.exe and end the program; otherwise the cashier window starts. Each start is a run of
    /// the program (TestProgram), since the update ends the process. Also the update's download (DownLoadUpdate)
    /// and SecureHelper's checks, in the tests' process.
    /// </summary>
    public class UpdateTests
    {
        /// <summary>
        /// Starts the program with the version in updatelist.xml and IsUpdate in config.ini and types
        /// GetEditionInfo() and window.close() for the window; returns the program's folder.
        /// </summary>
        private static string Start(string version, int isUpdate, out string output)
        {
            string folder;
            output = TestProgram.Run(f =>
            {
                File.WriteAllText(Path.Combine(f, "config.ini"), "[config]\nIsUpdate=" + isUpdate + "\n");
                Directory.CreateDirectory(Path.Combine(f, "update"));
                File.WriteAllText(Path.Combine(f, "update", "updatelist.xml"),
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><Update><Soft><Verson>" + version + "</Verson><DownLoad>update.zip</DownLoad>" +
                    "<DownLoadUpdateExe IsUpdate=\"1\">AutoUpdate.exe</DownLoadUpdateExe></Soft></Update>");
            }, out folder, "GetEditionInfo()", "window.close()");
            return folder;
        }

        [Fact]
        public void Start_WithANewerVersionAndIsUpdate1_StartsTheUpdaterAndClearsIsUpdate()
        {
            string output;
            string folder = Start("9.9.9.9", 1, out output);

            string log = Path.Combine(folder, "AutoUpdate.log");
            for (int i = 0; i < 100 && !File.Exists(log); i++)
                Thread.Sleep(100);
            // The updater ends right after its log line; let it end first.
            Thread.Sleep(1000);
            Assert.Contains("AutoUpdate 1.2.0.0 started", File.ReadAllText(log));
            Assert.Contains("IsUpdate=0", File.ReadAllText(Path.Combine(folder, "config.ini")));
            Assert.DoesNotContain("GetEditionInfo =>", output);
            Directory.Delete(folder, true);
        }

        [Theory]
        [InlineData("1.0.0.0", 1)]
        [InlineData("0.9.10.0", 1)]
        [InlineData("9.9.9.9", 0)]
        public void Start_WithTheSameOrAnOlderVersionOrIsUpdate0_StartsTheWindow(string version, int isUpdate)
        {
            string output;
            string folder = Start(version, isUpdate, out output);

            Assert.Contains("GetEditionInfo => {\"VersionExe\":\"1.0.0.0\",\"VersionAutoExe\":\"1.2.0.0\"}", output);
            Assert.False(File.Exists(Path.Combine(folder, "AutoUpdate.log")));
            Assert.Contains("IsUpdate=" + isUpdate, File.ReadAllText(Path.Combine(folder, "config.ini")));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The window's and the settings page's DownLoadUpdate: when update.zip cannot be downloaded, IsUpdate stays 0
        /// and the page is not told the download is done.
        /// </summary>
        [Fact]
        public void DownLoadUpdate_WhenTheZipIsMissing_LeavesIsUpdateAndDoesNotTellThePage()
        {
            string nodes = "{\"Verson\":\"9.9.9.9\",\"DownLoad\":\"update.zip\"}";
            Setting.IsUpdate = 0;
            using (var server = new StubServer())
            using (var form = new Frmposcashier("https://cashier.example?skin=luck"))
            {
                var page = Browser.Page<pages.settings>("settings.html");
                string js = Browser.Captured(() =>
                {
                    form.DownLoadUpdate(nodes, server.Url);
                    Pump();
                    page.DownLoadUpdate(nodes, server.Url);
                    Pump();
                });
                Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update"), true);

                Assert.Equal(0, Setting.IsUpdate);
                Assert.DoesNotContain("updateDown()", js);
            }
        }

        private static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void SecureHelper_ChecksTheWholeStringForBase64_AndWholeWordsForSql()
        {
            Assert.True(SecureHelper.IsBase64String("YWJj"));
            Assert.False(SecureHelper.IsBase64String("a!!"));
            Assert.True(SecureHelper.IsSafeSqlString("Gordon"));
            Assert.False(SecureHelper.IsSafeSqlString("drop table x"));
        }
    }
}
