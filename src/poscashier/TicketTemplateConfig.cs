using System.Collections.Generic;

namespace PosCashier
{
    /// <summary>
    /// 打印模板格式
    /// </summary>
    public class TicketTemplateConfig
    {
        /// <summary>
        /// logo
        /// </summary>
        public TicketField logo { get; set; }

        /// <summary>
        /// 头部字段
        /// </summary>
        public List<TicketField> header { get; set; }

        /// <summary>
        /// top字段
        /// </summary>
        public List<TicketField> top { get; set; }


        /// <summary>
        /// bottom字段
        /// </summary>
        public List<TicketField> bottom { get; set; }

        /// <summary>
        /// 底部字段
        /// </summary>
        public TicketField footer { get; set; }

        /// <summary>
        /// 二维码
        /// </summary>
        public TicketField qrcode { get; set; }
    }
}
