/*
 * Shows one sold item as a row in a skinned list. The designer code lays out labels for name,
 * quantity and total money. OnLoad then fills those labels from the row's bound fields through
 * Eval.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Management;

namespace poscashier.Templates
{
    ///销售的商品
    public class ShowGoodsListItemTemplate : DSkin.Controls.DSkinListItemTemplate
    {
        private DSkin.DirectUI.DuiLabel dlblGoodsName;
        private DSkin.DirectUI.DuiLabel dlblNum;
        private DSkin.DirectUI.DuiLabel dlblTotalMoney;
        private System.ComponentModel.IContainer components = null;

        public ShowGoodsListItemTemplate()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Each field is checked for null first, so a missing column keeps the design-time
            // placeholder text. The name also goes into the tooltip, because the 187-pixel label
            // may clip it.
            if (Eval("GoodsName") != null) { dlblGoodsName.Text = Eval("GoodsName").ToString(); dlblGoodsName.ToolTip = Eval("GoodsName").ToString(); }
            // A Qty of 3 shows as "x3".
            if (Eval("Qty") != null) { dlblNum.Text = string.Format("x{0}", Eval("Qty")); }
            if (Eval("TotalMoney") != null) { dlblTotalMoney.Text = string.Format("￥{0}", Eval("TotalMoney")); }
           
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dlblGoodsName = new DSkin.DirectUI.DuiLabel();
            this.dlblNum = new DSkin.DirectUI.DuiLabel();
            this.dlblTotalMoney = new DSkin.DirectUI.DuiLabel();
            this.SuspendLayout();
            // 
            // dlblGoodsName
            // 
            this.dlblGoodsName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dlblGoodsName.Font = new Font("微软雅黑", 18F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.dlblGoodsName.ForeColor = Color.FromArgb(64, 64, 64);
            this.dlblGoodsName.Location = new Point(5, 15);
            this.dlblGoodsName.Name = "dlblGoodsName";
            this.dlblGoodsName.Size = new Size(187, 20);
            this.dlblGoodsName.Text = "零一二三四五六七八九……";
            this.dlblGoodsName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dlblNum
            // 
            this.dlblNum.AutoSize = true;
            this.dlblNum.DesignModeCanResize = false;
            this.dlblNum.Font = new Font("微软雅黑", 18F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.dlblNum.Location = new Point(210, 15);
            this.dlblNum.Name = "dlblNum";
            this.dlblNum.Size = new Size(29, 27);
            this.dlblNum.Text = "x1";
            this.dlblNum.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dlblTotalMoney
            // 
            this.dlblTotalMoney.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dlblTotalMoney.AutoSize = true;
            this.dlblTotalMoney.DesignModeCanResize = false;
            this.dlblTotalMoney.Font = new Font("微软雅黑", 18F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.dlblTotalMoney.Location = new Point(270, 15);
            this.dlblTotalMoney.Name = "dlblTotalMoney";
            this.dlblTotalMoney.Size = new Size(65, 27);
            this.dlblTotalMoney.Text = "￥0.00";
            this.dlblTotalMoney.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ShowGoodsListItemTemplate
            // 
            this.Borders.BottomColor = Color.Silver;
            this.Controls.Add(this.dlblGoodsName);
            this.Controls.Add(this.dlblNum);
            this.Controls.Add(this.dlblTotalMoney);
            this.Font = new Font("微软雅黑", 25F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.ForeColor = Color.FromArgb(68, 68, 68);
            this.Size = new Size(360, 50);
            this.ResumeLayout();
        }
    }
}
