/*
 * Drives the camera window that a page's OpenCamera opens, using a devices folder that either
 * holds a camera.jpg picture or is empty, and checks what reaches the page. Run points POS_DEVICES
 * at that folder and starts a timer that clicks the window's buttons, while Browser.Captured
 * records the js: lines printed meanwhile. The tests decode the sent photo from base64, then find
 * and delete the copy saved in UserFace; the closing case runs on its own thread.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// OpenCamera (Camera.cs) with the virtual camera (camera.jpg in the devices folder) or none.
    /// </summary>
    public class CameraTests
    {
        /// <summary>
        /// Runs <paramref name="openCamera"/> with POS_DEVICES set to <paramref name="devices"/>; while the camera
        /// window is open a timer clicks 拍照 and, once the photo shows, 选定 (or, with <paramref name="close"/>,
        /// closes the window right after 拍照). Returns what the page was sent.
        /// </summary>
        private static string Run(string devices, Action openCamera, bool close = false)
        {
            // A Windows Forms timer ticks on this thread's message loop, so it acts while
            // OpenCamera's window is running.
            var timer = new Timer { Interval = 200 };
            bool taken = false;
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                Camera form = Application.OpenForms.OfType<Camera>().FirstOrDefault();
                if (form == null) return;
                var take = (Button)form.Controls["btn_Camera"];
                var select = (Button)form.Controls["btn_Selected"];
                // After 100 ticks with the window open, about 20 seconds, the window is closed so
                // a photo that never shows cannot hang the test; the first tick clicks 拍照, and
                // later ticks wait for 选定 to be enabled.
                if (++ticks > 100) form.Close();
                else if (!taken) { taken = true; take.PerformClick(); if (close) form.Close(); }
                else if (select.Enabled) { timer.Stop(); select.PerformClick(); }
            };
            // This is set for this run only and cleared in finally, so later tests see no devices
            // folder.
            Environment.SetEnvironmentVariable("POS_DEVICES", devices);
            try
            {
                return Browser.Captured(() =>
                {
                    timer.Start();
                    openCamera();
                });
            }
            finally
            {
                timer.Dispose();
                Environment.SetEnvironmentVariable("POS_DEVICES", null);
            }
        }

        private static string NewFolder()
        {
            // A GUID in N format gives a fresh, empty folder for each call.
            string folder = Path.Combine(Path.GetTempPath(), "camera-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void PhotoOfTheCameraPictureReachesThePageAndUserFace()
        {
            string devices = NewFolder();
            using (var picture = new Bitmap(320, 240))
            {
                using (Graphics g = Graphics.FromImage(picture))
                {
                    // The left half is red and the right half blue, so the pixels sampled below
                    // show that the photo is this picture, the right way round.
                    g.FillRectangle(Brushes.Red, 0, 0, 160, 240);
                    g.FillRectangle(Brushes.Blue, 160, 0, 160, 240);
                }
                picture.Save(Path.Combine(devices, "camera.jpg"), ImageFormat.Jpeg);
            }
            // Starting one second earlier lets a file written in the same second as the start pass
            // the write-time check.
            DateTime start = DateTime.Now.AddSeconds(-1);

            string output = Run(devices, () => Browser.Page<pages.create>("create.html").OpenCamera());

            Match js = Regex.Match(output, "js: Cashier_video\\(\"([^\"]+)\"\\)");
            Assert.True(js.Success, output);
            byte[] jpeg = Convert.FromBase64String(js.Groups[1].Value);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2).ToArray());
            using (var photo = new Bitmap(new MemoryStream(jpeg)))
            {
                Assert.Equal(new Size(320, 240), photo.Size);
                // The thresholds at the centre of each half are loose because JPEG compression
                // shifts the colours slightly.
                Assert.True(photo.GetPixel(80, 120).R > 200 && photo.GetPixel(80, 120).B < 60);
                Assert.True(photo.GetPixel(240, 120).B > 200 && photo.GetPixel(240, 120).R < 60);
            }
            // UserFace must hold exactly one .jpg newer than start, and it is deleted so later
            // runs find only their own.
            string saved = Directory.GetFiles(Path.Combine(Application.StartupPath, "UserFace"), "*.jpg")
                .Single(f => File.GetLastWriteTime(f) >= start);
            using (var file = Image.FromFile(saved))
                Assert.Equal(new Size(320, 240), file.Size);
            File.Delete(saved);
        }

        [Fact]
        public void ClosingRightAfterTheClickEndsTheWindow()
        {
            string devices = NewFolder();
            using (var picture = new Bitmap(320, 240))
                picture.Save(Path.Combine(devices, "camera.jpg"), ImageFormat.Jpeg);

            DateTime start = DateTime.Now.AddSeconds(-1);
            TextWriter stdout = Console.Out;
            // The thread lets Join give up after 20 s if the window never ends, and as a
            // background thread it does not keep the test process alive.
            var thread = new System.Threading.Thread(() => Run(devices, () => Browser.Page<pages.addMember>("addMember.html").OpenCamera(), true)) { IsBackground = true };
            thread.Start();

            bool ended = thread.Join(20000);
            // Console.Out is restored here because Captured's own restore does not run while the
            // thread is still stuck.
            Console.SetOut(stdout);
            Assert.True(ended);
            foreach (string photo in Directory.GetFiles(Path.Combine(Application.StartupPath, "UserFace"), "*.jpg").Where(f => File.GetLastWriteTime(f) >= start))
                File.Delete(photo);
        }

        [Fact]
        public void WithoutCameraTheCashierWindowGetsTheError()
        {
            // The folder has no camera.jpg, so no camera is found.
            string output = Run(NewFolder(), () => new Frmposcashier("about:blank").OpenCamera());

            Assert.Contains("js: $.luck.error(\"未检测到摄像头！\")", output);
            Assert.DoesNotContain("Cashier_video", output);
        }
    }
}
