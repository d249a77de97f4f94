/*
 * Bundles a triplicate template, its detail rows and one combined row; TripCombined holds the
 * merged text with total quantity and money.
 */
using System.Collections.Generic;

namespace poscashier
{
    public class TriplicateMsg
    {
        public TriplicateTemplateConfig template { get; set; }

        public List<OrderTriplicatePrintDto> detaillist { get; set; }

        public TripCombined combined { get; set; }
    }

    public class TripCombined
    {
        public string CombinedStr { get; set; }

        public decimal Number { get; set; }

        public decimal SumMoney { get; set; }
    }
}
