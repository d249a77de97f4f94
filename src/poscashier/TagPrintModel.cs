using System.Collections.Generic;

namespace poscashier
{
    /// <summary>
    /// A label layout made of placed fields, and the goods to print with it. Each good is laid out
    /// with every detail.
    /// </summary>
    public class TagPrintModel
    {
        public List<TagPrintDetail> detailsList { get; set; }

        public List<TagGoods> GoodsList { get; set; }
    }

    public class TagPrintDetail
    {
        /// <summary>
        /// Flag that marks this field to be printed as a barcode.
        /// </summary>
        public int IsBarcode { get; set; }
        /// <summary>
        /// 字段代码
        /// </summary>
        public string FieldCode { get; set; }
        /// <summary>
        /// 字段名称
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// 字段值
        /// </summary>
        public string FieldValue { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int FieldSort { get; set; }
        /// <summary>
        /// 对齐方式
        /// </summary>
        public int AlignType { get; set; }
        /// <summary>
        /// X轴
        /// </summary>
        public string XAxis { get; set; }
        /// <summary>
        /// Y轴
        /// </summary>
        public string YAxis { get; set; }
        /// <summary>
        /// 字体大小
        /// </summary>
        public string FontSize { get; set; }
        /// <summary>
        /// 字体颜色
        /// </summary>
        public string FontColor { get; set; }
        /// <summary>
        /// 是否默认分行
        /// </summary>
        public int IsRow { get; set; }
        /// <summary>
        /// 是否加粗
        /// </summary>
        public int IsBold { get; set; }
        /// <summary>
        /// 是否替换货品名称
        /// </summary>
        public int IsRepalce { get; set; }
        /// <summary>
        /// 是否显示名称
        /// </summary>
        public int IsShowName { get; set; }
    }

    /// <summary>
    /// Values that fill the label fields for one item. PrintNum is an int while Num is text.
    /// </summary>
    public class TagGoods
    {
        /// <summary>
        /// 商铺名称
        /// </summary>
        public string ShopName { get; set; }
        /// <summary>
        /// 货品名称
        /// </summary>
        public string GoodsName { get; set; }
        /// <summary>
        /// 货品编码
        /// </summary>
        public string GoodsCode { get; set; }
        /// <summary>
        /// 规格编码
        /// </summary>
        public string SpecsNo { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string SpecsName { get; set; }
        /// <summary>
        /// 会员价
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 打印数量
        /// </summary>
        public int PrintNum { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string Num { get; set; }

        /// <summary>
        /// Phone number to print on the label.
        /// </summary>
        public string Phone { get; set; }
    }

    /// <summary>
    /// Request to print a label. Several numeric values, LineNum, Cut, PrintNum and IsCloudPrint,
    /// are sent as strings.
    /// </summary>
    public class PrintTagInputDto
    {
        /// <summary>
        ///门店ID
        /// </summary>
        public string ShopID { get; set; }

        /// <summary>
        /// Merchant code.
        /// </summary>
        public string CompCode { get; set; }

        /// <summary>
        ///换行数
        /// </summary>
        public string LineNum { get; set; }
        /// <summary>
        ///切纸
        /// </summary>
        public string Cut { get; set; }
        /// <summary>
        ///0销售单1退货单(暂不处理)
        /// </summary>
        public int OrderType { get; set; }
        /// <summary>
        ///是否云标签打印
        /// </summary>
        public string IsCloudPrint { get; set; }

        /// <summary>
        /// Number of copies, sent as a string.
        /// </summary>
        public string PrintNum { get; set; }
        /// <summary>
        /// 打印机商码
        /// </summary> 
        public string EquipmentID { get; set; }

        /// <summary>
        /// 标签单据
        /// </summary>
        public string OrderID { get; set; }
        /// <summary>
        /// 标签单据
        /// </summary>
        public int IsRest { get; set; }

        /// <summary>
        /// 票据纸宽
        /// </summary>
        public string TicketPageWidth { get; set; }

        /// <summary>
        /// 品牌代码
        /// </summary>
        public string EquipmentBrand { get; set; }

        /// <summary>
        /// 打印机型号
        /// </summary>
        public string EquipmentCode { get; set; } 
    }
}
