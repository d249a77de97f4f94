namespace PosCashier
{
    /// <summary>
    /// Login request data; Password is carried as plain text in this object.
    /// </summary>
    public class LoginOnDto
    {
        /// <summary>
        /// 账套号
        /// </summary>
        public string CompCode { get; set; }

        public string Account { get; set; } /*账号*/

        public string Password { get; set; } /*密码*/
        public string InterfaceKey { get; set; } /*授权码*/
        public string Url { get; set; } /*Url*/
    }
}
