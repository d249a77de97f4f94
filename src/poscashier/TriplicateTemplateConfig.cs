using System.Collections.Generic;

namespace poscashier
{
    public class TriplicateTemplateConfig
    {
        /// <summary>
        /// Lists start as null, so check them before enumerating.
        /// </summary>
        public TriplicateTemplateConfig()
        {
        }

        /// <summary>
        /// 头部信息
        /// </summary>
        public List<TicketField> header { get; set; }

        /// <summary>
        /// 头信息
        /// </summary>
        public List<TicketField> top { get; set; }

        /// <summary>
        /// 合并字段
        /// </summary>
        public List<TicketField> center { get; set; }

        /// <summary>
        /// 底部信息
        /// </summary>
        public List<TicketField> bottom { get; set; }

        /// <summary>
        /// 尾部信息
        /// </summary>
        public TicketField footer { get; set; }
    }
}
