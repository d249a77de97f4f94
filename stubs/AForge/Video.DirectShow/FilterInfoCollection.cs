// Stand-in for AForge.NET's AForge.Video.DirectShow device list (FilterInfoCollection, FilterInfo,
// FilterCategory): only the members the program's Camera form uses.
// The machine has one virtual camera: it is plugged in while the devices folder (environment
// variable POS_DEVICES, else the program's folder) holds camera.jpg, and its frames are that picture.
using System;
using System.Collections.Generic;
using System.IO;

namespace AForge.Video.DirectShow
{
    /// <summary>
    /// Device categories.
    /// </summary>
    public static class FilterCategory
    {
        /// <summary>
        /// Video capture devices (CLSID_VideoInputDeviceCategory).
        /// </summary>
        public static readonly Guid VideoInputDevice = new Guid(0x860BB310, 0x5D01, 0x11D0, 0xBD, 0x3B, 0x00, 0xA0, 0xC9, 0x11, 0xCE, 0x86);
    }

    /// <summary>
    /// A device: its display name and the moniker string that opens it.
    /// </summary>
    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }

        public string Name { get; }

        public string MonikerString { get; }
    }

    /// <summary>
    /// The devices of a category present when the collection is made.
    /// </summary>
    public class FilterInfoCollection
    {
        private readonly List<FilterInfo> filters = new List<FilterInfo>();

        public FilterInfoCollection(Guid category)
        {
            // The virtual camera's moniker is the path of its picture.
            string picture = Path.Combine(DevicesFolder(), "camera.jpg");
            if (category == FilterCategory.VideoInputDevice && File.Exists(picture))
                filters.Add(new FilterInfo("Virtual Camera", picture));
        }

        public int Count
        {
            get { return filters.Count; }
        }

        public FilterInfo this[int index]
        {
            get { return filters[index]; }
        }

        /// <summary>
        /// Where the devices keep their state: POS_DEVICES, else the program's folder.
        /// </summary>
        internal static string DevicesFolder()
        {
            string folder = Environment.GetEnvironmentVariable("POS_DEVICES");
            return string.IsNullOrEmpty(folder) ? AppDomain.CurrentDomain.BaseDirectory : folder;
        }
    }
}
