// Stand-in for the DSkin UI library (not to be had here): its controls as plain WinForms controls,
// with the appearance properties the designers set kept as values.
using System;
using System.Drawing;
using System.Windows.Forms;
using DSkin.Common;

namespace DSkin.Controls
{
    /// <summary>四边边框颜色</summary>
    public class Borders
    {
        public Color TopColor { get; set; }
        public Color BottomColor { get; set; }
        public Color LeftColor { get; set; }
        public Color RightColor { get; set; }

        public Color AllColor
        {
            get { return TopColor; }
            set { TopColor = BottomColor = LeftColor = RightColor = value; }
        }
    }

    /// <summary>背景绘制设置</summary>
    public class DuiBackgroundRender
    {
        public Color BorderColor { get; set; }
        public int Radius { get; set; }
        public bool RenderBorders { get; set; }
    }

    public class DSkinPanel : Panel
    {
        /// <summary>右下角图片</summary>
        public Image RightBottom { get; set; }
    }

    /// <summary>标签：同 DuiLabel 画出放得下的文字</summary>
    public class DSkinLabel : DSkin.DirectUI.DuiLabel
    {
    }

    public class DSkinButton : Button
    {
        private readonly Borders borders = new Borders();
        private readonly DuiBackgroundRender duiBackgroundRender = new DuiBackgroundRender();
        private Color baseColor;

        public bool AdaptImage { get; set; }
        public Borders Borders { get { return borders; } }
        public DuiBackgroundRender DuiBackgroundRender { get { return duiBackgroundRender; } }
        public Color ButtonBorderColor { get; set; }
        public int ButtonBorderWidth { get; set; }
        public Color HoverColor { get; set; }
        public Image HoverImage { get; set; }
        public bool IsPureColor { get; set; }
        public Image NormalImage { get; set; }
        public Color PressColor { get; set; }
        public Image PressedImage { get; set; }
        public int Radius { get; set; }
        public RoundStyle RoundStyle { get; set; }
        public bool ShowButtonBorder { get; set; }
        public int TextPadding { get; set; }

        /// <summary>按钮底色</summary>
        public Color BaseColor
        {
            get { return baseColor; }
            set { baseColor = value; BackColor = value; }
        }

        /// <summary>
        /// 底色上画文字（可多行，禁用时也用 ForeColor）；窗体给的按钮图片都是空的，不画图片。Mono 的 Button 放不下的行不画。
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Unlike DSkin's own button, which paints its images, rounded corners, borders and
            // hover and press colours, this stub only fills BaseColor and centres the ForeColor
            // text. Radius, RoundStyle, Borders, the images and the hover and press settings are
            // stored but never drawn.
            e.Graphics.Clear(baseColor);
            using (var brush = new SolidBrush(ForeColor))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
        }
    }

    /// <summary>下拉框的弹出层</summary>
    public class DSkinToolStripDropDown : ToolStripDropDown
    {
        public Color BorderColor { get; set; }
        public bool Resizable { get; set; }
        public Color ResizeGridColor { get; set; }
        public Size ResizeGridSize { get; set; }
        public ResizeGridLocation WhereIsResizeGrid { get; set; }
    }

    /// <summary>下拉框：Items 中放 DuiLabel，显示其文字</summary>
    public class DSkinComboBox : ComboBox
    {
        private readonly Borders borders = new Borders();
        private readonly DuiBackgroundRender duiBackgroundRender = new DuiBackgroundRender();
        private readonly DSkinListBox innerListBox = new DSkinListBox();
        private readonly DSkinToolStripDropDown toolStripDropDown = new DSkinToolStripDropDown();

        public DSkinComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public bool AdaptImage { get; set; }
        public bool AutoDrawSelecedItem { get; set; }
        public Borders Borders { get { return borders; } }
        public DuiBackgroundRender DuiBackgroundRender { get { return duiBackgroundRender; } }
        public DSkinListBox InnerListBox { get { return innerListBox; } }
        public DSkinToolStripDropDown ToolStripDropDown { get { return toolStripDropDown; } }
        public Color ButtonBorderColor { get; set; }
        public int ButtonBorderWidth { get; set; }
        public DialogResult DialogResult { get; set; }
        public Color HoverColor { get; set; }
        public Image HoverImage { get; set; }
        public bool IsDrawText { get; set; }
        public Color ItemHoverBackColor { get; set; }
        public Image NormalImage { get; set; }
        public int PaddingLeft { get; set; }
        public Color PressColor { get; set; }
        public Image PressedImage { get; set; }
        public int Radius { get; set; }
        public RoundStyle RoundStyle { get; set; }
        public bool ShowArrow { get; set; }
        public bool ShowButtonBorder { get; set; }
        public ContentAlignment TextAlign { get; set; }
        public int TextPadding { get; set; }
    }
}
