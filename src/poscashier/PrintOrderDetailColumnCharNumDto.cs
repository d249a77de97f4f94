/*
 * Carries four integer character counts for receipt detail columns; it has no logic of its own.
 */
namespace poscashier
{
    /// <summary> 
    /// 打印小票主体信息设置  商品\数量\价格\小计位数设置Dto
    /// </summary>
    public class PrintOrderDetailColumnCharNumDto
    {
        /// <summary>
        /// The constructor body is empty, so every count starts at zero until it is set.
        /// </summary>
        public PrintOrderDetailColumnCharNumDto()
        {

        }
        public int gCharNum { get; set; }
        public int pCharNum { get; set; }
        public int nCharNum { get; set; }
        public int tCharNum { get; set; }

    }
}
