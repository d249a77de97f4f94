// Stand-in for AForge.NET's AForge.Controls.VideoSourcePlayer: only the members the program's
// Camera form uses. A control that starts and stops its video source and shows its latest frame.
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;

namespace AForge.Controls
{
    public class VideoSourcePlayer : Control
    {
        private VideoCaptureDevice videoSource;
        private Bitmap currentFrame;
        private readonly object sync = new object();

        public VideoSourcePlayer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The source whose frames are shown.
        /// </summary>
        public VideoCaptureDevice VideoSource
        {
            get { return videoSource; }
            // This stub's property takes only a VideoCaptureDevice, unlike AForge, where
            // VideoSource takes any IVideoSource.
            set
            {
                if (videoSource != null)
                    videoSource.NewFrame -= videoSource_NewFrame;
                videoSource = value;
                if (videoSource != null)
                    videoSource.NewFrame += videoSource_NewFrame;
            }
        }

        public void Start()
        {
            if (videoSource != null)
                videoSource.Start();
        }

        public void Stop()
        {
            if (videoSource != null)
                videoSource.Stop();
        }

        public void SignalToStop()
        {
            if (videoSource != null)
                videoSource.SignalToStop();
        }

        public void WaitForStop()
        {
            if (videoSource != null)
                videoSource.WaitForStop();
        }

        private void videoSource_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            lock (sync)
            {
                if (currentFrame != null)
                    currentFrame.Dispose();
                currentFrame = (Bitmap)eventArgs.Frame.Clone();
            }
            // Asynchronous, so the capture thread never waits for the UI thread.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(Invalidate));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            lock (sync)
            {
                if (currentFrame != null)
                    e.Graphics.DrawImage(currentFrame, ClientRectangle);
            }
            base.OnPaint(e);
        }
    }
}
