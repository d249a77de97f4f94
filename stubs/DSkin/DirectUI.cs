// Stand-in for the DSkin UI library (not to be had here): its windowless label, drawn here as a
// plain WinForms label.
using System.Drawing;
using System.Windows.Forms;

namespace DSkin.DirectUI
{
    public class DuiLabel : Label
    {
        public string ToolTip { get; set; }
        public bool DesignModeCanResize { get; set; }

        /// <summary>
        /// 画文字。Mono 的 Label 放不下一整行时什么也不画，这里同 Windows 一样画出放得下的部分。
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (var brush = new SolidBrush(ForeColor))
            using (var format = new StringFormat(StringFormatFlags.NoWrap))
            {
                string align = TextAlign.ToString();
                format.Alignment = align.EndsWith("Left") ? StringAlignment.Near : align.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
                format.LineAlignment = align.StartsWith("Top") ? StringAlignment.Near : align.StartsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            }
        }

        /// <summary>列表和下拉框中显示的文字</summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
