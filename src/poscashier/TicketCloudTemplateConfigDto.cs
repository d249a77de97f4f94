/*
 * Groups a cloud ticket template with one order and its detail rows in one object.
 */
using poscashier.DTO;
using System.Collections.Generic;

namespace poscashier
{
    public class TicketCloudTemplateConfigDto{
        public TicketCloudTemplateConfig template { get; set; }

        public OrderLogPrintOutputDto order { get; set; }

        public List<OrderDetailPrintOutputDto> details { get; set; }
    }
}
