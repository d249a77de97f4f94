namespace PosCashier
{
    partial class Camera
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.cmb_drivers = new DSkin.Controls.DSkinComboBox();
            this.btn_Selected = new DSkin.Controls.DSkinButton();
            this.btn_Camera = new DSkin.Controls.DSkinButton();
            this.dSkinLabel12 = new DSkin.Controls.DSkinLabel();
            this.pictureBox_Show = new System.Windows.Forms.PictureBox();
            this.videoPlayer = new AForge.Controls.VideoSourcePlayer();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_drivers.InnerListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Show)).BeginInit();
            this.SuspendLayout();
            // 
            // cmb_drivers
            // 
            this.cmb_drivers.AdaptImage = true;
            this.cmb_drivers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmb_drivers.AutoDrawSelecedItem = true;
            this.cmb_drivers.Borders.BottomColor = System.Drawing.Color.Transparent;
            this.cmb_drivers.Borders.LeftColor = System.Drawing.Color.Transparent;
            this.cmb_drivers.Borders.RightColor = System.Drawing.Color.Transparent;
            this.cmb_drivers.Borders.TopColor = System.Drawing.Color.Transparent;
            this.cmb_drivers.ButtonBorderColor = System.Drawing.Color.Gray;
            this.cmb_drivers.ButtonBorderWidth = 0;
            this.cmb_drivers.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmb_drivers.DisplayMember = null;
            this.cmb_drivers.DuiBackgroundRender.BorderColor = System.Drawing.Color.LightGray;
            this.cmb_drivers.DuiBackgroundRender.Radius = 10;
            this.cmb_drivers.DuiBackgroundRender.RenderBorders = true;
            this.cmb_drivers.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cmb_drivers.ForeColor = System.Drawing.Color.FromArgb(146, 146, 146);
            this.cmb_drivers.HoverColor = System.Drawing.Color.Empty;
            this.cmb_drivers.HoverImage = null;
            // 
            // 
            // 
            this.cmb_drivers.InnerListBox.BackColor = System.Drawing.Color.Transparent;
            this.cmb_drivers.InnerListBox.Location = new System.Drawing.Point(0, 0);
            this.cmb_drivers.InnerListBox.Name = "";
            this.cmb_drivers.InnerListBox.ScrollBarWidth = 12;
            this.cmb_drivers.InnerListBox.TabIndex = 0;
            this.cmb_drivers.InnerListBox.Value = 0D;
            this.cmb_drivers.IsDrawText = false;
            this.cmb_drivers.ItemHoverBackColor = System.Drawing.Color.FromArgb(51, 153, 255);
            this.cmb_drivers.Location = new System.Drawing.Point(279, 339);
            this.cmb_drivers.Margin = new System.Windows.Forms.Padding(4);
            this.cmb_drivers.Name = "cmb_drivers";
            this.cmb_drivers.NormalImage = null;
            this.cmb_drivers.PaddingLeft = 2;
            this.cmb_drivers.PressColor = System.Drawing.Color.Empty;
            this.cmb_drivers.PressedImage = null;
            this.cmb_drivers.Radius = 0;
            this.cmb_drivers.RoundStyle = DSkin.Common.RoundStyle.None;
            this.cmb_drivers.SelectedIndex = -1;
            this.cmb_drivers.ShowArrow = true;
            this.cmb_drivers.ShowButtonBorder = false;
            this.cmb_drivers.Size = new System.Drawing.Size(134, 27);
            this.cmb_drivers.TabIndex = 16;
            this.cmb_drivers.Text = "dSkinComboBox1";
            this.cmb_drivers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmb_drivers.TextPadding = 3;
            // 
            // 
            // 
            this.cmb_drivers.ToolStripDropDown.BorderColor = System.Drawing.Color.DarkGray;
            this.cmb_drivers.ToolStripDropDown.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.cmb_drivers.ToolStripDropDown.MinimumSize = new System.Drawing.Size(18, 18);
            this.cmb_drivers.ToolStripDropDown.Name = "";
            this.cmb_drivers.ToolStripDropDown.Padding = new System.Windows.Forms.Padding(0);
            this.cmb_drivers.ToolStripDropDown.Resizable = false;
            this.cmb_drivers.ToolStripDropDown.ResizeGridColor = System.Drawing.Color.FromArgb(125, 125, 125);
            this.cmb_drivers.ToolStripDropDown.ResizeGridSize = new System.Drawing.Size(16, 16);
            this.cmb_drivers.ToolStripDropDown.Size = new System.Drawing.Size(18, 18);
            this.cmb_drivers.ToolStripDropDown.WhereIsResizeGrid = DSkin.ResizeGridLocation.BottomRight;
            this.cmb_drivers.ValueMember = null;
            this.cmb_drivers.SelectedIndexChanged += new System.EventHandler(this.cmb_drivers_SelectedIndexChanged);
            // 
            // btn_Selected
            // 
            this.btn_Selected.AdaptImage = true;
            this.btn_Selected.BaseColor = System.Drawing.Color.FromArgb(65, 192, 96);
            this.btn_Selected.ButtonBorderColor = System.Drawing.Color.Transparent;
            this.btn_Selected.ButtonBorderWidth = 1;
            this.btn_Selected.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_Selected.Enabled = false;
            this.btn_Selected.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btn_Selected.ForeColor = System.Drawing.Color.White;
            this.btn_Selected.HoverColor = System.Drawing.Color.Empty;
            this.btn_Selected.HoverImage = null;
            this.btn_Selected.Location = new System.Drawing.Point(118, 338);
            this.btn_Selected.Margin = new System.Windows.Forms.Padding(4);
            this.btn_Selected.Name = "btn_Selected";
            this.btn_Selected.NormalImage = null;
            this.btn_Selected.PressColor = System.Drawing.Color.Empty;
            this.btn_Selected.PressedImage = null;
            this.btn_Selected.Radius = 10;
            this.btn_Selected.ShowButtonBorder = true;
            this.btn_Selected.Size = new System.Drawing.Size(85, 28);
            this.btn_Selected.TabIndex = 15;
            this.btn_Selected.Text = "选定";
            this.btn_Selected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn_Selected.TextPadding = 0;
            this.btn_Selected.Click += new System.EventHandler(this.btn_Selected_Click);
            // 
            // btn_Camera
            // 
            this.btn_Camera.AdaptImage = true;
            this.btn_Camera.BaseColor = System.Drawing.Color.FromArgb(65, 192, 96);
            this.btn_Camera.ButtonBorderColor = System.Drawing.Color.Transparent;
            this.btn_Camera.ButtonBorderWidth = 1;
            this.btn_Camera.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_Camera.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btn_Camera.ForeColor = System.Drawing.Color.White;
            this.btn_Camera.HoverColor = System.Drawing.Color.Empty;
            this.btn_Camera.HoverImage = null;
            this.btn_Camera.Location = new System.Drawing.Point(18, 338);
            this.btn_Camera.Margin = new System.Windows.Forms.Padding(4);
            this.btn_Camera.Name = "btn_Camera";
            this.btn_Camera.NormalImage = null;
            this.btn_Camera.PressColor = System.Drawing.Color.Empty;
            this.btn_Camera.PressedImage = null;
            this.btn_Camera.Radius = 10;
            this.btn_Camera.ShowButtonBorder = true;
            this.btn_Camera.Size = new System.Drawing.Size(85, 28);
            this.btn_Camera.TabIndex = 14;
            this.btn_Camera.Text = "拍照";
            this.btn_Camera.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn_Camera.TextPadding = 0;
            this.btn_Camera.Click += new System.EventHandler(this.btn_Camera_Click);
            // 
            // dSkinLabel12
            // 
            this.dSkinLabel12.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.dSkinLabel12.ForeColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.dSkinLabel12.Location = new System.Drawing.Point(213, 342);
            this.dSkinLabel12.Margin = new System.Windows.Forms.Padding(4);
            this.dSkinLabel12.Name = "dSkinLabel12";
            this.dSkinLabel12.Size = new System.Drawing.Size(63, 21);
            this.dSkinLabel12.TabIndex = 13;
            this.dSkinLabel12.Text = "设备列表";
            // 
            // pictureBox_Show
            // 
            this.pictureBox_Show.Location = new System.Drawing.Point(0, 33);
            this.pictureBox_Show.Name = "pictureBox_Show";
            this.pictureBox_Show.Size = new System.Drawing.Size(418, 303);
            this.pictureBox_Show.TabIndex = 12;
            this.pictureBox_Show.TabStop = false;
            this.pictureBox_Show.Visible = false;
            // 
            // videoPlayer
            // 
            this.videoPlayer.Location = new System.Drawing.Point(0, 30);
            this.videoPlayer.Name = "videoPlayer";
            this.videoPlayer.Size = new System.Drawing.Size(418, 303);
            this.videoPlayer.TabIndex = 11;
            this.videoPlayer.Text = "videoPlayer";
            this.videoPlayer.VideoSource = null;
            // 
            // Camera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderColor = System.Drawing.Color.FromArgb(65, 192, 96);
            this.CanResize = false;
            this.CaptionBackColors = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(65, 192, 96)};
            this.CaptionColor = System.Drawing.Color.White;
            this.CaptionFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.CaptionHeight = 29;
            this.CaptionOffset = new System.Drawing.Point(5, 0);
            this.CaptionShowMode = DSkin.TextShowModes.Ordinary;
            this.ClientSize = new System.Drawing.Size(420, 370);
            this.CloseBox.NormalColor = System.Drawing.Color.White;
            this.Controls.Add(this.cmb_drivers);
            this.Controls.Add(this.btn_Selected);
            this.Controls.Add(this.btn_Camera);
            this.Controls.Add(this.dSkinLabel12);
            this.Controls.Add(this.pictureBox_Show);
            this.Controls.Add(this.videoPlayer);
            this.DrawIcon = false;
            this.EnableAnimation = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Camera";
            this.ShowIcon = false;
            this.Text = "视频拍照";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Camera_FormClosing);
            this.Load += new System.EventHandler(this.Camera_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cmb_drivers.InnerListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Show)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DSkin.Controls.DSkinComboBox cmb_drivers;
        private DSkin.Controls.DSkinButton btn_Selected;
        private DSkin.Controls.DSkinButton btn_Camera;
        private DSkin.Controls.DSkinLabel dSkinLabel12;
        private System.Windows.Forms.PictureBox pictureBox_Show;
        private AForge.Controls.VideoSourcePlayer videoPlayer;
    }
}
