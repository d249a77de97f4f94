// Stand-in for the DSkin UI library (not to be had here): its picture box, list box and list item
// template as plain WinForms controls. DataBind makes one row (a template control) per item of
// DataSource, sets its data and calls its OnLoad, where the template fills its labels with Eval.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSkin.Controls
{
    /// <summary>轮播图片框：Images 中的图片每 Interval 毫秒换一张</summary>
    public class DSkinPictureBox : PictureBox
    {
        /// <summary>
        /// The ticking Timer raises Tick on the UI thread, so the image changes there.
        /// </summary>
        private readonly Timer timer = new Timer();
        private Image[] images;
        private int index;

        public DSkinPictureBox()
        {
            timer.Interval = 3000;
            timer.Tick += (s, e) => ShowNext();
        }

        public int Interval
        {
            get { return timer.Interval; }
            set { if (value > 0) timer.Interval = value; }
        }

        public Image[] Images
        {
            get { return images; }
            set
            {
                images = value;
                index = -1;
                timer.Enabled = images != null && images.Length > 0;
                ShowNext();
            }
        }

        private void ShowNext()
        {
            if (images == null || images.Length == 0)
                return;
            index = (index + 1) % images.Length;
            Image = images[index];
        }
    }

    /// <summary>列表项模板：每一行由 Template 类型生成，Eval 读取该行数据的属性</summary>
    public class DSkinListItemTemplate : Panel
    {
        private readonly Borders borders = new Borders();
        private bool loaded;

        public DSkinListItemTemplate()
        {
            ResizeRedraw = true;
        }

        public Borders Borders { get { return borders; } }

        /// <summary>该行的数据</summary>
        public object DataItem { get; set; }

        /// <summary>DataBind 设好该行数据后调用，模板在此从数据填写各控件</summary>
        protected virtual void OnLoad(EventArgs e)
        {
        }

        internal void Load()
        {
            // 模板的 InitializeComponent 先加子控件、后设大小，末尾 ResumeLayout()；Mono 此时按面板的
            // 默认大小排 Anchor 的子控件。所以加载前不排版，这里按模板设计的大小重记 Anchor 距离。
            SuspendLayout();
            ResumeLayout(false);
            loaded = true;
            OnLoad(EventArgs.Empty);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (loaded)
                base.OnLayout(levent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int right = Width - 1, bottom = Height - 1;
            DrawLine(e.Graphics, borders.TopColor, 0, 0, right, 0);
            DrawLine(e.Graphics, borders.BottomColor, 0, bottom, right, bottom);
            DrawLine(e.Graphics, borders.LeftColor, 0, 0, 0, bottom);
            DrawLine(e.Graphics, borders.RightColor, right, 0, right, bottom);
        }

        private static void DrawLine(Graphics g, Color color, int x1, int y1, int x2, int y2)
        {
            if (color.A == 0)
                return;
            using (Pen pen = new Pen(color))
                g.DrawLine(pen, x1, y1, x2, y2);
        }

        public object Eval(string name)
        {
            if (DataItem == null)
                return null;
            var property = TypeDescriptor.GetProperties(DataItem)[name];
            return property == null ? null : property.GetValue(DataItem);
        }
    }

    /// <summary>列表框：DataBind 按 Template 为 DataSource 的每一项生成一行</summary>
    public class DSkinListBox : Panel, ISupportInitialize
    {
        private readonly Borders borders = new Borders();

        public DSkinListBox()
        {
            AutoScroll = true;
        }

        public Borders Borders { get { return borders; } }
        public int ScrollBarWidth { get; set; }
        public double Value { get; set; }
        public object DataSource { get; set; }
        public Type Template { get; set; }

        public void DataBind()
        {
            SuspendLayout();
            while (Controls.Count > 0)
                Controls[0].Dispose();
            int top = 0;
            IEnumerable items = DataSource as IEnumerable;
            if (items != null && Template != null)
            {
                foreach (object item in items)
                {
                    // The Template type needs a parameterless constructor and must derive from
                    // DSkinListItemTemplate, or CreateInstance or the cast throws. Each row gets
                    // the list's client width at bind time and sits just below the row before it.
                    DSkinListItemTemplate row = (DSkinListItemTemplate)Activator.CreateInstance(Template);
                    row.DataItem = item;
                    row.Load();
                    row.Location = new Point(0, top);
                    row.Width = ClientSize.Width;
                    Controls.Add(row);
                    top += row.Height;
                }
            }
            ResumeLayout();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
