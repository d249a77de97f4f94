/*
 * A DSkin form for the second monitor. On load it moves to the first non-primary screen and
 * maximizes, plays the audio adverts once, and loads the image adverts into a rotating picture
 * box. A left-hand cart panel shows the goods passed to form_SetShowData with their item count and
 * total, and GlobalSettings.CashierSetting flags decide whether the panel is visible. When the
 * cart panel is hidden, the advert panel moves to x=0 and takes the full form width. Otherwise it
 * sits at x=360 beside the cart.
 */
using DSkin.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PosCashier
{
    /// <summary>
    /// 重点显示器
    /// </summary>
    public class SecondaryScreenPointList : DSkinForm
    {
        private DSkin.Controls.DSkinPanel dSkinPanel1;
        private DSkin.Controls.DSkinPanel dSkinPanel2;
        private DSkin.Controls.DSkinPictureBox picImg;
        private DSkin.Controls.DSkinLabel dSkinLabel1;
        private DSkin.Controls.DSkinListBox lbxShoppingCart_ShowGoodsList;
        private DSkin.Controls.DSkinButton btnTotalNum;
        private DSkin.Controls.DSkinButton btnTotalMoney;

        public Form form { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int type { get; set; }


        /// <summary>
        /// 图片集合
        /// </summary>
        List<System.Drawing.Image> filelist = new List<System.Drawing.Image>();

        private IContainer components = null;

        /// <summary>
        /// 必须得有的构造函数参数
        /// </summary>
        public SecondaryScreenPointList()
        {
            // Builds the controls and hooks the Load handler, so it must run before any control is
            // touched.
            InitializeComponent();
        }

        private void SecondaryScreenPointList_Load(object sender, EventArgs e)
        {
            // 设置窗口显示位置
            StartPosition = FormStartPosition.Manual;
            try
            {
                // With a single monitor, FirstOrDefault returns null and reading Bounds throws;
                // the catch then leaves the form at its default position.
                Screen screen = Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();
                Location = new System.Drawing.Point(screen.Bounds.Location.X, screen.Bounds.Location.Y);
                // Setting Normal first and then Maximized makes the maximize take effect after the
                // move to the second screen.
                WindowState = FormWindowState.Normal;
                WindowState = FormWindowState.Maximized;
            }
            catch (Exception) { }
            // 播放一次声音
            SoundPlay();
            // 加载图片
            LoadImg();

            // At load the cart shows only when it is both enabled and fixed; a cart that is
            // enabled but not fixed starts hidden until form_SetShowData receives goods.
            if (GlobalSettings.CashierSetting.IsEnableShoppingCart != 1 || GlobalSettings.CashierSetting.IsFixedShoppingCart != 1)
                this.dSkinPanel1.Visible = false;

            if (!this.dSkinPanel1.Visible)
            {
                this.dSkinPanel2.Location = new System.Drawing.Point(0, 0);
                this.dSkinPanel2.Width = this.Width;
            }
        }

        /// <summary>
        /// 提供给当前站点的所有客户端连接调用的将要加入购物车的数据集
        /// </summary>
        /// <param name="Goods"></param>
        public void form_SetShowData(List<ShowGoods> Goods)
        {
            // A null list is treated as empty, so the labels read "共00项" and "应付：0.00元".
            if (Goods == null)
                Goods = new List<ShowGoods>();
            this.lbxShoppingCart_ShowGoodsList.Template = typeof(Templates.ShowGoodsListItemTemplate);
            this.lbxShoppingCart_ShowGoodsList.DataSource = Goods;
            this.lbxShoppingCart_ShowGoodsList.DataBind();
            // Counts below ten are padded to two digits: 3 gives "共03项" and 12 gives "共12项".
            this.btnTotalNum.Text = string.Format("共{0}项", Goods.Count > 9 ? Goods.Count.ToString() : Goods.Count.ToString().PadLeft(2, '0'));
            // Sums TotalMoney with two decimals; for example, 12.5 and 3 give "应付：15.50元".
            this.btnTotalMoney.Text = string.Format("应付：{0}元", Goods.Sum(p => p.TotalMoney).ToString("f2"));

            // A disabled cart is always hidden. An enabled cart that is not fixed shows only while
            // goods exist. An enabled and fixed cart keeps the visibility it had.
            if (GlobalSettings.CashierSetting.IsEnableShoppingCart != 1)
                this.dSkinPanel1.Visible = false;

            else if (GlobalSettings.CashierSetting.IsEnableShoppingCart == 1 && GlobalSettings.CashierSetting.IsFixedShoppingCart != 1)
            {
                if (Goods == null || Goods.Count < 1)
                    this.dSkinPanel1.Visible = false;
                else
                    this.dSkinPanel1.Visible = true;
            }

            if (!this.dSkinPanel1.Visible)
            {
                this.dSkinPanel2.Location = new System.Drawing.Point(0, 0);
                this.dSkinPanel2.Width = this.Width;
            }
            else
            {
                // The cart panel is 360 wide, so the adverts start there and lose the label's
                // width, e.g. 1024 - 360 = 664.
                this.dSkinPanel2.Location = new System.Drawing.Point(360, 0);
                this.dSkinPanel2.Width = this.Width - this.dSkinLabel1.Width;
            }
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        void LoadImg()
        {
            try
            {
                // AdvertType 1 marks image adverts.
                var q = GlobalSettings.CashierSetting.CashierAdverts.Where(p => p.AdvertType == 1);
                foreach (var item in q)
                {
                    // The image URL is ImageDomain and FileUrl joined as they stand.
                    var img = GlobalSettings.CashierSetting.ImageDomain + item.FileUrl;
                    using (System.Net.WebResponse response = System.Net.WebRequest.Create(img).GetResponse())
                    {
                        // The stream is left open because Image.FromStream needs it for as long as
                        // the image lives.
                        System.IO.MemoryStream stream = new System.IO.MemoryStream();
                        response.GetResponseStream().CopyTo(stream);
                        filelist.Add(System.Drawing.Image.FromStream(stream));
                    }
                }
                // Any exception in a download skips the remaining images and the interval below,
                // because one catch wraps the whole block.
                if (filelist != null && filelist.Count > 0)
                {
                    picImg.Images = filelist.ToArray();
                }
                // The setting is in seconds, so 5 becomes 5000 ms; if this line is never reached,
                // the 3000 ms from the designer stays.
                this.picImg.Interval = GlobalSettings.CashierSetting.PictureSwitchTime * 1000;

            }
            catch
            {
            }
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        void SoundPlay()
        {
            // Audio plays only when it is enabled and at least one AdvertType 2 advert exists.
            if (GlobalSettings.CashierSetting.IsEnableAudio == 1)
            {
                if (GlobalSettings.CashierSetting.CashierAdverts.Any(p => p.AdvertType == 2))
                {
                    var q = GlobalSettings.CashierSetting.CashierAdverts.Where(p => p.AdvertType == 2).Select(p => GlobalSettings.CashierSetting.ImageDomain + p.FileUrl).ToList();
                    MP3Player player = new MP3Player();
                    player.Play(q, 0, 2000);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 1024×715 client area: the 360-wide cart panel on the left and the 664-wide
        /// advert panel starting at x=360.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecondaryScreenPointList));
            this.dSkinPanel2 = new DSkin.Controls.DSkinPanel();
            this.picImg = new DSkin.Controls.DSkinPictureBox();
            this.dSkinPanel1 = new DSkin.Controls.DSkinPanel();
            this.btnTotalNum = new DSkin.Controls.DSkinButton();
            this.btnTotalMoney = new DSkin.Controls.DSkinButton();
            this.lbxShoppingCart_ShowGoodsList = new DSkin.Controls.DSkinListBox();
            this.dSkinLabel1 = new DSkin.Controls.DSkinLabel();
            this.dSkinPanel2.SuspendLayout();
            this.dSkinPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbxShoppingCart_ShowGoodsList)).BeginInit();
            this.SuspendLayout();
            // 
            // dSkinPanel2
            // 
            this.dSkinPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dSkinPanel2.AutoScroll = true;
            this.dSkinPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.dSkinPanel2.Controls.Add(this.picImg);
            this.dSkinPanel2.Location = new System.Drawing.Point(360, 0);
            this.dSkinPanel2.Name = "dSkinPanel2";
            this.dSkinPanel2.RightBottom = ((System.Drawing.Image)(resources.GetObject("dSkinPanel2.RightBottom")));
            this.dSkinPanel2.Size = new System.Drawing.Size(664, 715);
            this.dSkinPanel2.TabIndex = 1;
            this.dSkinPanel2.Text = "dSkinPanel2";
            // 
            // picImg
            // 
            this.picImg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picImg.Image = null;
            this.picImg.Images = null;
            this.picImg.Interval = 3000;
            this.picImg.Location = new System.Drawing.Point(0, 0);
            this.picImg.Name = "picImg";
            this.picImg.Size = new System.Drawing.Size(664, 715);
            this.picImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picImg.TabIndex = 0;
            this.picImg.Text = "dSkinPictureBox1";
            // 
            // dSkinPanel1
            // 
            this.dSkinPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dSkinPanel1.BackColor = System.Drawing.Color.Gainsboro;
            this.dSkinPanel1.Controls.Add(this.btnTotalNum);
            this.dSkinPanel1.Controls.Add(this.btnTotalMoney);
            this.dSkinPanel1.Controls.Add(this.lbxShoppingCart_ShowGoodsList);
            this.dSkinPanel1.Controls.Add(this.dSkinLabel1);
            this.dSkinPanel1.Location = new System.Drawing.Point(0, 0);
            this.dSkinPanel1.Name = "dSkinPanel1";
            this.dSkinPanel1.RightBottom = ((System.Drawing.Image)(resources.GetObject("dSkinPanel1.RightBottom")));
            this.dSkinPanel1.Size = new System.Drawing.Size(360, 715);
            this.dSkinPanel1.TabIndex = 0;
            this.dSkinPanel1.Text = "dSkinPanel1";
            // 
            // btnTotalNum
            // 
            this.btnTotalNum.AdaptImage = true;
            this.btnTotalNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTotalNum.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(197)))), ((int)(((byte)(138)))));
            this.btnTotalNum.Borders.AllColor = System.Drawing.Color.Transparent;
            this.btnTotalNum.Borders.BottomColor = System.Drawing.Color.Transparent;
            this.btnTotalNum.Borders.LeftColor = System.Drawing.Color.Transparent;
            this.btnTotalNum.Borders.RightColor = System.Drawing.Color.Transparent;
            this.btnTotalNum.Borders.TopColor = System.Drawing.Color.Transparent;
            this.btnTotalNum.ButtonBorderColor = System.Drawing.Color.Transparent;
            this.btnTotalNum.ButtonBorderWidth = 1;
            this.btnTotalNum.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnTotalNum.Enabled = false;
            this.btnTotalNum.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnTotalNum.ForeColor = System.Drawing.Color.White;
            this.btnTotalNum.HoverColor = System.Drawing.Color.Red;
            this.btnTotalNum.HoverImage = null;
            this.btnTotalNum.IsPureColor = true;
            this.btnTotalNum.Location = new System.Drawing.Point(5, 649);
            this.btnTotalNum.Name = "btnTotalNum";
            this.btnTotalNum.NormalImage = null;
            this.btnTotalNum.PressColor = System.Drawing.Color.Empty;
            this.btnTotalNum.PressedImage = null;
            this.btnTotalNum.Radius = 10;
            this.btnTotalNum.ShowButtonBorder = true;
            this.btnTotalNum.Size = new System.Drawing.Size(100, 60);
            this.btnTotalNum.TabIndex = 96;
            this.btnTotalNum.Text = "共0项";
            this.btnTotalNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTotalNum.TextPadding = 0;
            // 
            // btnTotalMoney
            // 
            this.btnTotalMoney.AdaptImage = true;
            this.btnTotalMoney.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTotalMoney.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(197)))), ((int)(((byte)(138)))));
            this.btnTotalMoney.Borders.BottomColor = System.Drawing.Color.Transparent;
            this.btnTotalMoney.Borders.LeftColor = System.Drawing.Color.Transparent;
            this.btnTotalMoney.Borders.RightColor = System.Drawing.Color.Transparent;
            this.btnTotalMoney.Borders.TopColor = System.Drawing.Color.Transparent;
            this.btnTotalMoney.ButtonBorderColor = System.Drawing.Color.Transparent;
            this.btnTotalMoney.ButtonBorderWidth = 1;
            this.btnTotalMoney.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnTotalMoney.DuiBackgroundRender.BorderColor = System.Drawing.Color.Transparent;
            this.btnTotalMoney.DuiBackgroundRender.Radius = 10;
            this.btnTotalMoney.DuiBackgroundRender.RenderBorders = true;
            this.btnTotalMoney.Enabled = false;
            this.btnTotalMoney.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnTotalMoney.ForeColor = System.Drawing.Color.White;
            this.btnTotalMoney.HoverColor = System.Drawing.Color.Empty;
            this.btnTotalMoney.HoverImage = null;
            this.btnTotalMoney.IsPureColor = true;
            this.btnTotalMoney.Location = new System.Drawing.Point(110, 649);
            this.btnTotalMoney.Name = "btnTotalMoney";
            this.btnTotalMoney.NormalImage = null;
            this.btnTotalMoney.PressColor = System.Drawing.Color.Empty;
            this.btnTotalMoney.PressedImage = null;
            this.btnTotalMoney.Radius = 10;
            this.btnTotalMoney.ShowButtonBorder = true;
            this.btnTotalMoney.Size = new System.Drawing.Size(245, 60);
            this.btnTotalMoney.TabIndex = 95;
            this.btnTotalMoney.Text = "应付：0.00元";
            this.btnTotalMoney.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTotalMoney.TextPadding = 0;
            // 
            // lbxShoppingCart_ShowGoodsList
            // 
            this.lbxShoppingCart_ShowGoodsList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbxShoppingCart_ShowGoodsList.BackColor = System.Drawing.Color.Transparent;
            this.lbxShoppingCart_ShowGoodsList.Font = new System.Drawing.Font("微软雅黑", 25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbxShoppingCart_ShowGoodsList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(78)))), ((int)(((byte)(78)))));
            this.lbxShoppingCart_ShowGoodsList.Location = new System.Drawing.Point(0, 60);
            this.lbxShoppingCart_ShowGoodsList.Name = "lbxShoppingCart_ShowGoodsList";
            this.lbxShoppingCart_ShowGoodsList.ScrollBarWidth = 12;
            this.lbxShoppingCart_ShowGoodsList.Size = new System.Drawing.Size(360, 592);
            this.lbxShoppingCart_ShowGoodsList.TabIndex = 1;
            this.lbxShoppingCart_ShowGoodsList.Text = "dSkinListBox1";
            this.lbxShoppingCart_ShowGoodsList.Value = 0D;
            // 
            // dSkinLabel1
            // 
            this.dSkinLabel1.AutoSize = false;
            this.dSkinLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(197)))), ((int)(((byte)(138)))));
            this.dSkinLabel1.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.dSkinLabel1.ForeColor = System.Drawing.Color.White;
            this.dSkinLabel1.Location = new System.Drawing.Point(0, 0);
            this.dSkinLabel1.Name = "dSkinLabel1";
            this.dSkinLabel1.Size = new System.Drawing.Size(360, 62);
            this.dSkinLabel1.TabIndex = 0;
            this.dSkinLabel1.Text = "您的点单";
            this.dSkinLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SecondaryScreenPointList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(197)))), ((int)(((byte)(138)))));
            this.ClientSize = new System.Drawing.Size(1024, 715);
            this.Controls.Add(this.dSkinPanel2);
            this.Controls.Add(this.dSkinPanel1);
            this.Name = "SecondaryScreenPointList";
            this.ShowInTaskbar = false;
            this.Text = "";
            this.Load += new System.EventHandler(this.SecondaryScreenPointList_Load);
            this.dSkinPanel2.ResumeLayout(false);
            this.dSkinPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lbxShoppingCart_ShowGoodsList)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
