/*
 * Renders one goods row in a DSkin list. InitializeComponent lays out three labels left to right:
 * name, quantity and total. OnLoad then fills each label from the bound item through Eval.
 */
using DSkin.DirectUI;
using DSkin.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PosCashier.Templates
{ 
    /// <summary>
    /// 显示列表的模板类
    /// </summary>
	public class ShowGoodsListItemTemplate : DSkinListItemTemplate
	{
        //商品名称
        DuiLabel dlblGoodsName;
        //数量(倍率)
        DuiLabel dlblNum;
        //价格
        DuiLabel dlblTotalMoney;
        
        /// <summary>
        /// Dispose releases this only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 构造函数
        /// </summary>	
        public ShowGoodsListItemTemplate()
		{
			
			// The labels must exist before OnLoad writes to them.
			InitializeComponent();	
		} 
        /// <summary>
        /// 页面加载完成之后
        /// </summary>	
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Each field is checked on its own. A null value leaves that label's design-time text,
            // so a missing Qty still shows "x1".
            if (Eval("GoodsName") != null)
            {
                this.dlblGoodsName.Text = Eval("GoodsName").ToString();
                // The label is a fixed 187 px wide, so the tooltip lets a long name still be read
                // in full.
                this.dlblGoodsName.ToolTip = Eval("GoodsName").ToString();

            }

            if (Eval("Qty") != null)
            {
                // A Qty of 2 shows as "x2".
                this.dlblNum.Text = string.Format("x{0}", Eval("Qty"));
            }

            if (Eval("TotalMoney") != null)
            {
                // No fixed decimal places are applied, so 12.5 shows as "￥12.5".
                this.dlblTotalMoney.Text = string.Format("￥{0}", Eval("TotalMoney"));
            }
        }

        /// <summary>
        /// 释放模板资源
        /// </summary>	
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				this.components.Dispose();
			}
			// The base disposal runs whether or not disposing is true.
			base.Dispose( disposing );
           
        }
          
        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
		{
            this.dlblGoodsName = new DuiLabel();
            this.dlblNum = new DuiLabel();
            this.dlblTotalMoney = new DuiLabel();
            this.SuspendLayout();
            // 
            // dlblGoodsName
            // 
            this.dlblGoodsName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dlblGoodsName.Font = new System.Drawing.Font("微软雅黑", 18F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Pixel);
            this.dlblGoodsName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.dlblGoodsName.Location = new System.Drawing.Point(5, 15);
            this.dlblGoodsName.Name = "dlblGoodsName";
            this.dlblGoodsName.Size = new System.Drawing.Size(187, 20);
            this.dlblGoodsName.Text = "零一二三四五六七八九……";
            this.dlblGoodsName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dlblNum
            // 
            this.dlblNum.AutoSize = true;
            this.dlblNum.DesignModeCanResize = false;
            this.dlblNum.Font = new System.Drawing.Font("微软雅黑", 18F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Pixel);
            this.dlblNum.Location = new System.Drawing.Point(210, 15);
            this.dlblNum.Name = "dlblNum";
            this.dlblNum.Size = new System.Drawing.Size(29, 27);
            this.dlblNum.Text = "x1";
            this.dlblNum.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dlblTotalMoney
            // 
            this.dlblTotalMoney.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dlblTotalMoney.AutoSize = true;
            this.dlblTotalMoney.DesignModeCanResize = false;
            this.dlblTotalMoney.Font = new System.Drawing.Font("微软雅黑", 18F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Pixel);
            this.dlblTotalMoney.Location = new System.Drawing.Point(270, 15);
            this.dlblTotalMoney.Name = "dlblTotalMoney";
            this.dlblTotalMoney.Size = new System.Drawing.Size(65, 27);
            this.dlblTotalMoney.Text = "￥0.00";
            this.dlblTotalMoney.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ShowGoodsListItemTemplate
            // 
            this.Borders.BottomColor = Color.Silver;
            this.Controls.Add(this.dlblGoodsName);
            this.Controls.Add(this.dlblNum);
            this.Controls.Add(this.dlblTotalMoney);
            this.Font = new System.Drawing.Font("微软雅黑", 25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), System.Drawing.GraphicsUnit.Pixel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.Size = new System.Drawing.Size(360, 50);
            this.ResumeLayout();
        }
        #endregion
    }
}
