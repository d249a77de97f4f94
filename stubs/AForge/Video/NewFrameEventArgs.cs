// Stand-in for AForge.NET's AForge.Video (NewFrameEventArgs, NewFrameEventHandler): only the members
// the program's Camera form uses.
using System;
using System.Drawing;

namespace AForge.Video
{
    /// <summary>
    /// A new frame from a video source. The frame belongs to the source and is disposed after the
    /// handlers return: a handler that keeps it must clone it.
    /// </summary>
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; }
    }

    /// <summary>
    /// Handler of a video source's NewFrame event; called on the source's capture thread.
    /// </summary>
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);
}
