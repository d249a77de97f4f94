using System.Collections.Generic;

namespace poscashier.DTO
{
    /// <summary>
    /// Receipt layout sections. logo, footer, qrcode and support hold a single field each, while
    /// header, top and bottom hold lists. The lower-case property names are the member names that
    /// name-based serializers match, so renaming one changes that match.
    /// </summary>
    public class TicketCloudTemplateConfig
    {
        /// <summary>
        /// 取餐二维码
        /// </summary>
        public TicketField logo { get; set; }
        /// <summary>
        /// 页头
        /// </summary>
        public List<TicketField> header { get; set; }
        /// <summary>
        /// 订单信息
        /// </summary>
        public List<TicketField> top { get; set; }
        /// <summary>
        /// 订单明细
        /// </summary>
        public List<TicketField> bottom { get; set; }
        /// <summary>
        /// 页尾
        /// </summary>
        public TicketField footer { get; set; }
        /// <summary>
        /// 会员二维码
        /// </summary>
        public TicketField qrcode { get; set; }
        /// <summary>
        /// 支持
        /// </summary>
        public TicketField support { get; set; }
    }


}
