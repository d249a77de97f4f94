/*
 * Cart snapshot: a list of ShowGoods rows plus discount and payable amounts kept as strings.
 */
using System.Collections.Generic;

namespace poscashier
{
    /// <summary>
    /// 购物车展示模型
    /// </summary>
    public class ShowShoppingCartDto
    {
        public List<ShowGoods> details { get; set; }

        public string dismoney { get; set; }

        public string paymoney { get; set; }
    }
}
