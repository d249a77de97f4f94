/*
 * Carries one order line for printing: goods code, name, type and specs, prices, quantity, total
 * and unit, all money and counts as decimals. Details holds child lines of this same type, so one
 * line can contain others. The properties with internal setters can be assigned only within this
 * assembly.
 */
using System.Collections.Generic;

namespace PosCashier.DTO
{
    public class OrderDetailPrintOutputDto
    {
        public OrderDetailPrintOutputDto()
        {
        }

        public int GoodsType { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
        public decimal DiscountPrice { get; set; }
        public decimal Number { get; set; }

        public decimal TotalMoney { get; set; }
        public string SpecsName { get; set; }
        public string IndustryObjectID { get; set; }
        public decimal OverCount { get; set; }
        public string MeasureUnit { get; set; }
        public int IsWeighable { get; set; }

        public string VenueName { get; internal set; }

        public decimal Price { get; internal set; }

        public List<OrderDetailPrintOutputDto> Details { get; internal set; }

        public long StartTime { get; internal set; }

        public long EndTime { get; internal set; }
    }
}
