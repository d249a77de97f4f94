/*
 * Result envelope carrying a status number, code, message and payload; each constructor fills more
 * of these fields and leaves the rest at their defaults.
 */
namespace poscashier
{
    public class ToResultJson
    {
        /// <summary>
        /// 0错误1正确2订单支付失效3登录失效
        /// </summary>
        public int status { get; set; }

        public string code { get; set; }

        public string msg { get; set; }

        public object data { get; set; }

        /// <summary>
        /// An unfilled result starts at status 0, the error value in the legend above, so it reads
        /// as a failure.
        /// </summary>
        public ToResultJson()
        {
            this.status = 0;
        }

        public ToResultJson(int status, string code)
        {
            this.status = status;
            this.code = code;
        }

        public ToResultJson(int status, string code, string msg)
        {
            this.status = status;
            this.code = code;
            this.msg = msg;
        }

        public ToResultJson(int status, string code, string msg, object data)
        {
            this.status = status;
            this.code = code;
            this.msg = msg;
            this.data = data;
        }
    }
}
