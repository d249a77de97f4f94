namespace poscashier
{
    /// <summary>
    /// Receipt body layout options; every int field is a 0/1 switch whose meaning is given on its
    /// own comment.
    /// </summary>
    public class CentreDetailSetting
    {
        public CentreDetailSetting()
        {
            // Every display and layout switch defaults to 1 here, so a new setting shows all
            // columns, prints units and combo details, and tries one-line layout until stored
            // values replace them.
            GoodsNameShow = 1;
            // This is a 0/1 switch like the others, not a point size; 0 keeps names at 9-point text,
            // as the size fields left unset do.
            GoodsNameSize = 0;
            PriceShow = 1;
            NumberShow = 1;
            SubtotalShow = 1;
            IsOneLineShow = 1;
            IsUnitShow = 1;
            IsNumInFront = 1;
            IsPrintComboDetail = 1;
        }

        /// <summary>
        /// 样式:0 普通票无标题
        /// </summary>
        public int StyleType { get; set; }

        /// <summary>
        /// 0:不显示商品名称   1:显示商品名称
        /// </summary>
        public int GoodsNameShow { get; set; }

        /// <summary>
        /// 0:商品名称字体大小为9号字体   1:商品名称的字体更改为标题格式的字体大小
        /// </summary>
        public int GoodsNameSize { get; set; }
        /// <summary>
        /// 0:不显示价格  1:显示价格
        /// </summary>
        public int PriceShow { get; set; }

        /// <summary>
        /// 0:单价字体大小为9号字体  1:单价的字体更改为标题格式的字体大小
        /// </summary>
        public int PriceSize { get; set; }
        /// <summary>
        /// 0:不显示数量  1:显示数量
        /// </summary>
        public int NumberShow { get; set; }

        /// <summary>
        /// 0:数量字体大小为9号字体  1:数量的字体更改为标题格式的字体大小
        /// </summary>
        public int NumberSize { get; set; }
        /// <summary>
        /// 0:不显示小计  1:显示小计
        /// </summary>
        public int SubtotalShow { get; set; }

        /// <summary>
        /// 0:小计字体大小为9号字体  1:小计的字体更改为标题格式的字体大小
        /// </summary>
        public int SubtotalSize { get; set; }

        /// <summary>
        /// 0:商品名称、单价、数量、小计一行显示不开打印在商品名称的下一行  1:商品名称、单价、数量、小计一行显示不开时尽量打印在一行
        /// </summary>
        public int IsOneLineShow { get; set; }

        /// <summary>
        /// 0:商品名称后不打印单位   1:商品名称后打印单位
        /// </summary>
        public int IsUnitShow { get; set; }

        /// <summary>
        /// 0:数量在单位后   1:数量在单位前
        /// </summary>
        public int IsNumInFront { get; set; }

        /// <summary>
        /// 是否打印组合商品组合明细。: 0谈打印 1 打印
        /// </summary>
        public int IsPrintComboDetail { get; set; }

        /// <summary>
        /// Left unset, this holds the enum's zero value rather than any chosen ticket type.
        /// </summary>
        public TicketTypeEnum TicketType { get; set; }

    }
}
