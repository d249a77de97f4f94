// Stand-in for the DSkin UI library (not to be had here): its skinned form as a plain WinForms
// form, with the caption and border settings the designers set kept as values.
using System.Drawing;
using System.Windows.Forms;
using DSkin.Common;

namespace DSkin.Forms
{
    /// <summary>标题栏的关闭按钮</summary>
    public class ControlBoxStyle
    {
        public Color NormalColor { get; set; }
        public Size Size { get; set; }
    }

    public class DSkinForm : Form
    {
        private readonly ControlBoxStyle closeBox = new ControlBoxStyle();

        public Color BorderColor { get; set; }
        public bool CanResize { get; set; }
        public Color[] CaptionBackColors { get; set; }
        public Color CaptionColor { get; set; }
        public Font CaptionFont { get; set; }
        public int CaptionHeight { get; set; }
        public Point CaptionOffset { get; set; }
        public TextShowModes CaptionShowMode { get; set; }
        public ControlBoxStyle CloseBox { get { return closeBox; } }
        public bool DrawIcon { get; set; }
        public bool EnableAnimation { get; set; }
    }
}
