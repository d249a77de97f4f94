/*
 * A response envelope carrying a status, code, message and data object. Each constructor fills a
 * longer prefix of these fields and leaves the rest null.
 */
namespace PosCashier
{
    public class ToResultJson
    {
        /// <summary>
        /// 状态：-1=错误、1=成功、9=未登录
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 状态码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 数据包
        /// </summary>
        public object data { get; set; }

        public ToResultJson()
        {
            // status starts at 0, which is none of the values listed on the status property.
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

        /// <summary>
        /// Sets all four fields; data is stored as an object, so callers cast it back themselves.
        /// </summary>
        public ToResultJson(int status, string code, string msg, object data)
        {
            this.status = status;
            this.code = code;
            this.msg = msg;
            this.data = data;
        }
    }
}
