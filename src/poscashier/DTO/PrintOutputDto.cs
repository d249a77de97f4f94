using System.Collections.Generic;

namespace poscashier.DTO
{
    /// <summary>
    /// One printed order line. Details holds nested lines of the same type, so lines can nest to
    /// any depth. No constructor assigns Details, Payments or ConponDetail, so each stays null
    /// until set.
    /// </summary>
    public class OrderDetailPrintOutputDto
    {
        public OrderDetailPrintOutputDto()
        {
            // IsLimit starts at 1, which its own comment marks as filtered. A line built without
            // touching it is therefore filtered, and 0 has to be set explicitly.
            IsLimit = 1;
        }
        /// <summary>
        /// 商品类型
        /// </summary>
        public int GoodsType { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string GoodsCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName { get; set; }
        /// <summary>
        /// 商品折扣价
        /// </summary>
        public decimal DiscountPrice { get; set; }
        /// <summary>
        /// 商品折扣积分
        /// </summary>
        public decimal DiscountPoint { get; set; }
        /// <summary>
        /// 销售数量
        /// </summary>
        public decimal Number { get; set; }
        /// <summary>
        /// 合计价格
        /// </summary>
        public decimal TotalMoney { get; set; }
        /// <summary>
        /// 合计积分
        /// </summary>
        public decimal TotalPoint { get; set; }
        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecsName { get; set; }
        /// <summary>
        /// 组合业态ID
        /// </summary>
        public string IndustryObjectID { get; set; }
        /// <summary>
        /// 超出数量
        /// </summary>
        public decimal OverCount { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string MeasureUnit { get; set; }
        /// <summary>
        /// 是否称重，1称重，2不称重
        /// </summary>
        public int IsWeighable { get; set; }
        /// <summary>
        /// 包厢名称
        /// </summary>
        public string VenueName { get; set; }
        /// <summary>
        /// 商品详情
        /// </summary>
        public List<OrderDetailPrintOutputDto> Details { get; set; }
        /// <summary>
        /// 商品金额
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 取号开始时间
        /// </summary>
        public long StartTime { get; set; }
        /// <summary>
        /// 取号结束时间
        /// </summary>
        public long EndTime { get; set; }
        /// <summary>
        /// 加油枪号
        /// </summary>
        public string OilGunNum { get; set; }
        /// <summary>
        /// 购物满减，满赠
        /// 0为空
        /// 格式：
        /// 1-满{met}元，直减{par}元
        /// 2-满{met}元，赠{par}积分
        /// 3-满{met}元，赠送{par}优惠券
        /// 4-满{met}元，{par:礼品卡名称}，${par2:礼品卡面值1}元，${par3:赠送数量}${par4:计量单位}
        /// 5-首单立减寸，{par}元
        /// 6-满{met}元，集品换货，{par}兑换
        /// </summary>
        public string ActivityInfo { get; set; }
        /// <summary>
        /// 充电时长，保留2位小数，单位小时
        /// </summary>
        public string ChargingDuration { get; set; }
        /// <summary>
        /// 停车时长
        /// </summary>
        public string TimeLength { get; set; }
        /// <summary>
        /// 积分和时长使用，赠送
        /// </summary>
        public string OutTotalMoney { get; set; }
        /// <summary>
        /// 积分和时长使用，赠送
        /// </summary>
        public string OutTimeLength { get; set; }
        public string TotalTimeLength { get; set; }
        public decimal SumTotalMoney { get; set; }
        /// <summary>
        /// 0-未支付,1-已支付
        /// </summary>
        public int IsPay { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public List<OrderPaymentPrintOutputDto> Payments { get; set; }
        /// <summary>
        /// 0,1 1过滤
        /// </summary>
        public int IsLimit { get; set; }
        /// <summary>
        /// 兑换状态 0-未兑换 1-已兑换 
        /// </summary>
        public int ExchangeType { get; set; }
        /// <summary>
        /// 兑换信息 兑换码;兑换券;兑换时间
        /// </summary>
        public string ExchangeConpon { get; set; }
        /// <summary>
        /// 优惠券信息 （名称，数量，0-普通/1-兑换）
        /// </summary>
        public List<ConponDetailPrintOutDto> ConponDetail { get; set; }
    }
    /// <summary>
    /// One payment entry, used both per line and for the whole order in PrintOrderDto.Payments.
    /// PayContent is a free-form extension string.
    /// </summary>
    public class OrderPaymentPrintOutputDto
    {
        /// <summary>
        /// 支付名称 微信，现金
        /// </summary>
        public string PaymentName { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmount { get; set; }
        /// <summary>
        /// 扩展
        /// </summary>
        public string PayContent { get; set; }
    }
    /// <summary>
    /// 优惠券详情
    /// </summary>
    public class ConponDetailPrintOutDto
    {
        /// <summary>
        /// 优惠券编号
        /// </summary>
        public string ConponId { get; set; }

        /// <summary>
        /// 优惠券名称
        /// </summary>
        public string ConponName { get; set; }
        /// <summary>
        /// 兑换数量
        /// </summary>
        public int ExchangeNum { get; set; }
        /// <summary>
        /// 类型：0-普通/1-兑换
        /// </summary>
        public int Type { get; set; }
    }


}
