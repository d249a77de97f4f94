/*
 * Defines the data for printing a receipt: a template layout, the order header and the order's
 * detail lines, together with a type pairing one payment name with its amount.
 */
using System.Collections.Generic;
using PosCashier.DTO;

namespace PosCashier
{
    public class TicketMsg
    {
        /// <summary>
        /// 小票模板配置
        /// </summary>
        public TicketTemplateConfig template { get; set; }

        /// <summary>
        /// 订单主体数据
        /// </summary>
        public PrintOrderDto order { get; set; }

        /// <summary>
        /// 订单商品数据
        /// </summary>
        public List<OrderDetailPrintOutputDto> details { get; set; }
    }

    public class OrderPaymentOutputDto
    {
        public string PaymentName { get; set; }

        public decimal PayAmount { get; set; }
    }
}
