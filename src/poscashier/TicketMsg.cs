using poscashier.DTO;
using System.Collections.Generic;

namespace poscashier
{
    /// <summary>
    /// 票据模板
    /// </summary>
    public class TicketField {
        /// <summary>
        /// 字段名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 字段代码
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 字体大小
        /// </summary>
        public int size { get; set; }
        /// <summary>
        /// 对齐方式
        /// </summary>
        public string align { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string value { get; set; }
        /// <summary>
        /// 是否加粗
        /// </summary>
        public int bold { get; set; }
        /// <summary>
        /// 是否自定义字段
        /// </summary>
        public int iscustom { get; set; }
        /// <summary>
        /// 开关
        /// </summary>
        public int enable { get; set; }
    }

    /// <summary>
    /// 模板配置
    /// </summary>
    public class TicketTemplateConfig
    {
        /// <summary>
        /// 头部Logo
        /// </summary>
        public TicketField logo { get; set; }

        /// <summary>
        /// 头部信息
        /// </summary>
        public List<TicketField> header { get; set; }

        /// <summary>
        /// 头信息
        /// </summary>
        public List<TicketField> top { get; set; }

        /// <summary>
        /// 底部信息
        /// </summary>
        public List<TicketField> bottom { get; set; }

        /// <summary>
        /// 尾部信息
        /// </summary>
        public TicketField footer { get; set; }

        /// <summary>
        /// 二维码
        /// </summary>
        public TicketField qrcode { get; set; }

        /// <summary>
        /// 咨询电话
        /// </summary>
        public TicketField support { get; set; }
        /// <summary>
        /// Fields that come after the support line.
        /// </summary>
        public List<TicketField> below { get; set; }
    }

    /// <summary>
    /// 打印传参
    /// </summary>
    public class TicketMsg
    {
        /// <summary>
        /// Receipt layout to print with.
        /// </summary>
        public TicketTemplateConfig template { get; set; }

        /// <summary>
        /// Order header values that fill the template fields.
        /// </summary>
        public PrintOrderDto order { get; set; }

        /// <summary>
        /// Item lines. The ShowX flags and XSize widths below control which columns appear and how
        /// wide each one is.
        /// </summary>
        public List<OrderDetailPrintOutputDto> details { get; set; }

        /// <summary>
        /// Free gift lines printed apart from the item details.
        /// </summary>
        public List<GiveawayInfoOutputDto> giveaway { get; set; }
        /// <summary>
        /// 是否显示明细单价
        /// </summary>
        public int IsShowPrice { get; set; }
        /// <summary>
        /// 是否显示明细数量
        /// </summary>
        public int IsShowNum { get; set; }
        /// <summary>
        /// 是否显示明细油枪
        /// </summary>
        public int IsShowOilGun { get; set; }
        /// <summary>
        /// 是否显示明细油品
        /// </summary>
        public int IsShowOils { get; set; }
        /// <summary>
        /// 单价占位长度
        /// </summary>
        public int PriceSize { get; set; }
        /// <summary>
        /// 数量占位长度
        /// </summary>
        public int NumSize { get; set; }
        /// <summary>
        /// 油枪占位长度
        /// </summary>
        public int OilGunSize { get; set; }
        /// <summary>
        /// 加油品名占位长度
        /// </summary>
        public int OilsSize { get; set; }
    }

    /// <summary>
    /// 赠品信息
    /// </summary>
    public class GiveawayInfoOutputDto
    {
        /// <summary>
        /// 商品名
        /// </summary>
        public string GoodsName { get; set; }
        /// <summary>
        /// 商品类型(0:普通商品 3 赠品商品)
        /// </summary>
        public int GoodsType { get; set; }
        /// <summary>
        /// 赠送数量
        /// </summary>
        public decimal GiveawayNum { get; set; }
    }

    /// <summary>
    /// 订单收款信息
    /// </summary>
    public class OrderPaymentOutputDto
    {
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string PaymentName { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmount { get; set; }
    }

    /// <summary>
    /// 调用对象
    /// </summary>
    public class TicketPrintParam
    {
        /// <summary>
        /// 小票模板字符串
        /// </summary>
        public string TicketJson { get; set; }

        /// <summary>
        /// 小票类型
        /// </summary>
        public TicketTypeEnum TicketType { get; set; }

        /// <summary>
        /// 商户代码
        /// </summary>
        public string CompCode { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public string ShopID { get; set; }

        /// <summary>
        /// 订单编码
        /// </summary>
        public string OrderID { get; set; }

        /// <summary>
        /// 订单类型
        /// </summary>
        public int OrderType { get; set; }

        /// <summary>
        /// 餐饮退货状态
        /// 0全部退 1非全退
        /// </summary>
        public int IsRest { get; set; }
    }
}
