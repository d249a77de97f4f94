// Stand-in for AForge.NET's AForge.Video.DirectShow.VideoCaptureDevice: only the members the
// program's Camera form and the VideoSourcePlayer use.
// The device is the virtual camera of FilterInfoCollection: while running, a background thread
// reads its picture and hands it out as a frame through NewFrame, DesiredFrameRate times a second.
using System;
using System.Drawing;
using System.IO;
using System.Threading;

namespace AForge.Video.DirectShow
{
    public class VideoCaptureDevice
    {
        private readonly string deviceMoniker;
        private Thread thread;
        private ManualResetEvent stopEvent;

        public VideoCaptureDevice(string deviceMoniker)
        {
            this.deviceMoniker = deviceMoniker;
        }

        /// <summary>
        /// The size asked for; the virtual camera delivers its picture at the picture's own size.
        /// </summary>
        public Size DesiredFrameSize { get; set; }

        /// <summary>
        /// Frames a second.
        /// </summary>
        public int DesiredFrameRate { get; set; } = 30;

        /// <summary>
        /// Raised on the capture thread for every frame.
        /// </summary>
        public event NewFrameEventHandler NewFrame;

        /// <summary>
        /// Starts the capture thread (nothing when it runs already).
        /// </summary>
        public void Start()
        {
            if (thread != null && thread.IsAlive)
                return;
            stopEvent = new ManualResetEvent(false);
            thread = new Thread(WorkerThread) { IsBackground = true, Name = "VideoCaptureDevice" };
            thread.Start();
        }

        public void SignalToStop()
        {
            if (stopEvent != null)
                stopEvent.Set();
        }

        public void WaitForStop()
        {
            if (thread != null)
                thread.Join();
            thread = null;
        }

        public void Stop()
        {
            SignalToStop();
            WaitForStop();
        }

        private void WorkerThread()
        {
            int interval = 1000 / Math.Max(1, DesiredFrameRate);
            do
            {
                Bitmap frame;
                try
                {
                    // A frame is a fresh bitmap of the picture, read without keeping the file open.
                    using (FileStream stream = File.OpenRead(deviceMoniker))
                    using (Image picture = Image.FromStream(stream))
                        frame = new Bitmap(picture);
                }
                catch (Exception)
                {
                    // The device is gone (picture removed or unreadable): capture ends.
                    return;
                }
                NewFrameEventHandler handler = NewFrame;
                if (handler != null)
                    handler(this, new NewFrameEventArgs(frame));
                frame.Dispose();
            }
            while (!stopEvent.WaitOne(interval));
        }
    }
}
