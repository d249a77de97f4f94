// Stand-in for the DSkin UI library (not to be had here): its skinned form as a plain WinForms
// form, with the caption and border settings the designers set kept as values.
using System.Drawing;
using System.Linq;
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

        private Rectangle? maximizedBounds;
        private bool created;

        /// <summary>皮肤窗体自己画标题栏和边框，也不按字体缩放：设计时的位置、大小就是显示的</summary>
        public DSkinForm()
        {
            FormBorderStyle = FormBorderStyle.None;
        }

        protected override bool ScaleChildren { get { return false; } }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }

        /// <summary>
        /// 窗体状态。Maximized 时窗体自己铺满所在的屏幕（这里没有窗口管理器替它做）：所在屏幕是
        /// 位置所在的屏幕，几块屏幕重叠时（Xvfb 的 Xinerama 把每块屏幕都放在 0,0）取最后一块。
        /// 窗体显示之前设的，等 Mono 显示时缩放、摆放完窗体之后再铺满。
        /// </summary>
        public new FormWindowState WindowState
        {
            get { return maximizedBounds != null ? FormWindowState.Maximized : base.WindowState; }
            set
            {
                base.WindowState = value;
                maximizedBounds = null;
                if (value == FormWindowState.Maximized)
                {
                    Screen screen = Screen.AllScreens.LastOrDefault(s => s.Bounds.Contains(Location)) ?? Screen.PrimaryScreen;
                    maximizedBounds = screen.WorkingArea;
                    if (created)
                        Bounds = maximizedBounds.Value;
                }
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            created = true;
            if (maximizedBounds != null)
            {
                // 最大化的窗体不自动调整大小（Mono 对 AutoSize 的窗体不按 Anchor 排子控件）
                AutoSize = false;
                Bounds = maximizedBounds.Value;
            }
        }
    }
}
