/*
 * Runs the customer-facing display on the second monitor, with an order list panel on the left and
 * rotating image adverts on the right. On load, the form moves to the first non-primary screen and
 * maximizes. It then starts the audio adverts, downloads the image adverts and hides the order
 * panel unless the cart setting is on and set to fixed. Each call to form_SetShowData rebinds the
 * list and rewrites the count and amount texts. It also decides again whether the order panel
 * shows, and widens the image panel to the full form when the panel is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Drawing;
using DSkin.Win;

namespace poscashier
{
    /// <summary>
    /// 顾客屏点单。
    /// </summary>
    public partial class SecondaryScreenPointList : DSkin.Forms.DSkinForm
    {
        /// <summary>
        /// 顾客屏幕窗体
        /// </summary>
        public System.Windows.Forms.Form form { get; set; }

        /// <summary>
        /// Holds the images that LoadImg downloads, which are handed to picImg as one array.
        /// </summary>
        List<Image> filelist = new List<Image>();

        /// <summary>
        /// 判断副屏中使用的是点单列表还是图片广告
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 顾客屏点单。
        /// </summary>
        public SecondaryScreenPointList()
        {
            InitializeComponent();
        }

        private void SecondaryScreenPointList_Load(object sender, EventArgs e)
        {
            StartPosition = FormStartPosition.CenterScreen;
            try
            {
                // With no secondary screen, tscreen is null and reading its Bounds throws, so the
                // empty catch leaves the form where it was placed.
                Screen tscreen = Screen.AllScreens.Where(p => p.Primary != true).FirstOrDefault();  //第二屏幕   

                Location = new Point(tscreen.Bounds.Location.X, tscreen.Bounds.Location.Y);
                WindowState = FormWindowState.Normal;
                WindowState = FormWindowState.Maximized;
            }
            catch { }

            // Both calls run inside Load, so image downloads finish before the form first shows.
            SoundPlay();//播放广告
            LoadImg();//加载图片广告
            //控制是否固定显示购物车顾客屏
            if (GlobalSettings.CashierSetting.IsEnableShoppingCart != 1 || GlobalSettings.CashierSetting.IsFixedShoppingCart != 1)
            {
                // The order panel stays visible on load only when both IsEnableShoppingCart and
                // IsFixedShoppingCart equal 1.
                dSkinPanel1.Visible = false;
            }

            if (!dSkinPanel1.Visible)
            {
                dSkinPanel2.Location = new Point(0, 0);
                dSkinPanel2.Width = this.Width;
            }
        }

        public void form_SetShowData(List<ShowGoods> Goods, string disMoney = "", string payMoney = "")
        {
            if (Goods == null)
                Goods = new List<ShowGoods>();
            // The item template is set before DataBind so each ShowGoods row renders through it.
            lbxShoppingCart_ShowGoodsList.Template = typeof(Templates.ShowGoodsListItemTemplate);
            lbxShoppingCart_ShowGoodsList.DataSource = Goods;
            lbxShoppingCart_ShowGoodsList.DataBind();
            // A null Goods shows as an empty cart. Counts below 10 get a leading zero: 5 gives "共05项",
            // 12 gives "共12项".
            btnTotalNum.Text = string.Format("共{0}项", Goods.Count > 9 ? Goods.Count.ToString() : Goods.Count.ToString().PadLeft(2, '0'));
            // With neither amount passed, the total is the sum of TotalMoney to two decimals:
            // items of 12.5 and 3 give "应付：15.50元".
            if (string.IsNullOrEmpty(disMoney) && string.IsNullOrEmpty(payMoney))
            {
                btnTotalMoney.Text = string.Format("应付：{0}元", Goods.Sum(p => p.TotalMoney).ToString("f2"));
            }
            else
            {
                // If either string is given, both are shown exactly as passed, so an empty one
                // prints as a blank amount.
                btnTotalMoney.Text = string.Format("优惠：{0}元" + "\n应付：{1}元", disMoney, payMoney);
            }

            //控制是否固定显示购物车顾客屏
            //如果不固定显示，且点菜列表没有数据或开关关闭不显示
            if (GlobalSettings.CashierSetting.IsEnableShoppingCart != 1)
            {
                dSkinPanel1.Visible = false;
            }
            else if (GlobalSettings.CashierSetting.IsEnableShoppingCart == 1 && GlobalSettings.CashierSetting.IsFixedShoppingCart != 1)
            {
                // Enabled but not fixed shows the panel only while the cart has items. Goods
                // cannot be null here, because it was replaced by an empty list above. When the
                // cart is enabled and fixed, visibility is left unchanged.
                if (Goods == null || Goods.Count < 1)
                    dSkinPanel1.Visible = false;
                else
                    dSkinPanel1.Visible = true;
            }

            if (!dSkinPanel1.Visible)
            {
                dSkinPanel2.Location = new Point(0, 0);
                dSkinPanel2.Width = this.Width;
            }
            else
            {
                dSkinPanel2.Location = new Point(360, 0);
                // The label is as wide as the order panel (360), so the image panel fills the
                // space right of it.
                dSkinPanel2.Width = this.Width - dSkinLabel1.Width;
            }
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        private void LoadImg()
        {
            try
            {
                // Only adverts with AdvertType 1 are images, and type 2 are audio, see SoundPlay.
                var imgs = GlobalSettings.CashierSetting.CashierAdverts.Where(p => p.AdvertType == 1);
                foreach (var item in imgs)
                {
                    // A failed download jumps to the catch, so picImg.Images and Interval stay
                    // unset even for images already fetched.
                    using (WebResponse response = WebRequest.Create(GlobalSettings.CashierSetting.ImageDomain + item.FileUrl).GetResponse())
                    {
                        // The image keeps reading its stream, so it gets a copy that outlives the response.
                        MemoryStream stream = new MemoryStream();
                        response.GetResponseStream().CopyTo(stream);
                        filelist.Add(Image.FromStream(stream));
                    }
                }
                if (filelist != null && filelist.Count > 0)
                {
                    picImg.Images = filelist.ToArray();
                }

                // PictureSwitchTime is in seconds: 5 becomes an interval of 5000 milliseconds.
                picImg.Interval = GlobalSettings.CashierSetting.PictureSwitchTime * 1000;//拿到开关时间
            }
            catch { }
        }
        private void SoundPlay()
        {
            if (GlobalSettings.CashierSetting.IsEnableAudio == 1 && GlobalSettings.CashierSetting.CashierAdverts.Any(p => p.AdvertType == 2))
            {
                DSkin.Win.MP3Player player = new DSkin.Win.MP3Player();
                // All audio advert URLs, built as ImageDomain plus FileUrl, are passed to one
                // player as a single list.
                player.Play(GlobalSettings.CashierSetting.CashierAdverts.Where(p => p.AdvertType == 2).Select(p => GlobalSettings.CashierSetting.ImageDomain + p.FileUrl).ToList(), 0, 2000);
            }
        }

    }
}
