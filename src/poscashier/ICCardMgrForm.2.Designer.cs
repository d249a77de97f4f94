namespace PosCashier
{
    partial class ICCardMgrForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ICCardMgrForm));
            this.dSkinPanel1 = new DSkin.Controls.DSkinPanel();
            this.label_Result = new DSkin.Controls.DSkinLabel();
            this.Button_Close = new DSkin.Controls.DSkinButton();
            this.dSkinLabel1 = new DSkin.Controls.DSkinLabel();
            this.timer_M1 = new System.Timers.Timer();
            this.timer_4442_U = new System.Timers.Timer();
            this.timer_4442 = new System.Timers.Timer();
            this.timer_R310 = new System.Timers.Timer();
            this.dSkinPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dSkinPanel1
            // 
            this.dSkinPanel1.BackColor = System.Drawing.Color.Transparent;
            this.dSkinPanel1.Controls.Add(this.label_Result);
            this.dSkinPanel1.Controls.Add(this.Button_Close);
            this.dSkinPanel1.Controls.Add(this.dSkinLabel1);
            this.dSkinPanel1.Location = new System.Drawing.Point(0, 0);
            this.dSkinPanel1.Name = "dSkinPanel1";
            this.dSkinPanel1.RightBottom = ((System.Drawing.Image)(resources.GetObject("dSkinPanel1.RightBottom")));
            this.dSkinPanel1.Size = new System.Drawing.Size(353, 66);
            this.dSkinPanel1.TabIndex = 0;
            this.dSkinPanel1.Text = "dSkinPanel1";
            // 
            // label_Result
            // 
            this.label_Result.Location = new System.Drawing.Point(7, 46);
            this.label_Result.Name = "label_Result";
            this.label_Result.Size = new System.Drawing.Size(79, 16);
            this.label_Result.TabIndex = 13;
            this.label_Result.Text = "正在检测……";
            // 
            // Button_Close
            // 
            this.Button_Close.AdaptImage = true;
            this.Button_Close.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(186)))), ((int)(((byte)(233)))));
            this.Button_Close.ButtonBorderColor = System.Drawing.Color.Gray;
            this.Button_Close.ButtonBorderWidth = 0;
            this.Button_Close.DialogResult = System.Windows.Forms.DialogResult.None;
            this.Button_Close.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.Button_Close.ForeColor = System.Drawing.Color.White;
            this.Button_Close.HoverColor = System.Drawing.Color.Empty;
            this.Button_Close.HoverImage = null;
            this.Button_Close.IsPureColor = false;
            this.Button_Close.Location = new System.Drawing.Point(239, 9);
            this.Button_Close.Name = "Button_Close";
            this.Button_Close.NormalImage = null;
            this.Button_Close.PressColor = System.Drawing.Color.Empty;
            this.Button_Close.PressedImage = null;
            this.Button_Close.Radius = 10;
            this.Button_Close.RoundStyle = DSkin.Common.RoundStyle.None;
            this.Button_Close.ShowButtonBorder = true;
            this.Button_Close.Size = new System.Drawing.Size(100, 27);
            this.Button_Close.TabIndex = 12;
            this.Button_Close.Text = "关闭";
            ((DSkin.Controls.DSkinLabel)this.Button_Close).TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Button_Close.TextPadding = 0;
            this.Button_Close.Click += new System.EventHandler(this.Button_Close_Click);
            // 
            // dSkinLabel1
            // 
            this.dSkinLabel1.Location = new System.Drawing.Point(7, 14);
            this.dSkinLabel1.Name = "dSkinLabel1";
            this.dSkinLabel1.Size = new System.Drawing.Size(202, 16);
            this.dSkinLabel1.TabIndex = 0;
            this.dSkinLabel1.Text = "请正确连接IC卡设备，然后刷卡……";
            // 
            // timer_M1
            // 
            this.timer_M1.SynchronizingObject = this;
            this.timer_M1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_M1_Tick);
            // 
            // timer_4442_U
            // 
            this.timer_4442_U.SynchronizingObject = this;
            this.timer_4442_U.Interval = 500D;
            this.timer_4442_U.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_4442_U_Tick);
            // 
            // timer_4442
            // 
            this.timer_4442.SynchronizingObject = this;
            this.timer_4442.Interval = 500D;
            this.timer_4442.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_4442_Tick);
            // 
            // timer_R310
            // 
            this.timer_R310.SynchronizingObject = this;
            this.timer_R310.Interval = 500D;
            this.timer_R310.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_R310_Tick);
            // 
            // ICCardMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(353, 66);
            this.CloseBox.NormalColor = System.Drawing.Color.White;
            this.CloseBox.Size = new System.Drawing.Size(40, 40);
            this.Controls.Add(this.dSkinPanel1);
            this.EnableAnimation = false;
            this.Name = "ICCardMgrForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "";
            this.Deactivate += new System.EventHandler(this.ICCardMgrForm_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ICCardMgrForm_FormClosed);
            this.Load += new System.EventHandler(this.ICCardMgrForm_Load);
            this.dSkinPanel1.ResumeLayout(false);
            this.dSkinPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DSkin.Controls.DSkinPanel dSkinPanel1;
        private DSkin.Controls.DSkinLabel dSkinLabel1;
        private DSkin.Controls.DSkinButton Button_Close;
        private DSkin.Controls.DSkinLabel label_Result;
        private System.Timers.Timer timer_M1;
        private System.Timers.Timer timer_4442_U;
        private System.Timers.Timer timer_4442;
        private System.Timers.Timer timer_R310;
    }
}
