using System.Collections.Generic;

namespace PosCashier
{
    /// <summary>
    /// 收银机设置
    /// </summary>
    public class CashierSetting
    {
        /// <summary>
        /// 收银屏幕启动状态：0：禁用；1启用
        /// </summary>
        public int IsEnableViceScreen { get; set; }

        /// <summary>
        /// 购物车启动状态：0：禁用；1启用
        /// </summary>
        public int IsEnableShoppingCart { get; set; }

        /// <summary>
        /// 购物车固定位置：0：浮动；1固定
        /// </summary>
        public int IsFixedShoppingCart { get; set; }

        /// <summary>
        /// 语音播报：0：禁用；1启用
        /// </summary>
        public int IsEnableAudio { get; set; }

        /// <summary>
        /// 图片切换时间
        /// </summary>
        public int PictureSwitchTime { get; set; }

        /// <summary>
        /// 文件服务域名地址
        /// </summary>
        public string ImageDomain { get; set; }

        /// <summary>
        /// 广告集合
        /// </summary>
        public List<CashierAdvert> CashierAdverts { get; set; }
    }
}
