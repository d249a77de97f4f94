// Stand-in for the DSkin UI library (not to be had here): its windowless label, drawn here as a
// plain WinForms label.
using System.Windows.Forms;

namespace DSkin.DirectUI
{
    public class DuiLabel : Label
    {
        public string ToolTip { get; set; }
        public bool DesignModeCanResize { get; set; }

        /// <summary>列表和下拉框中显示的文字</summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
