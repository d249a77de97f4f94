namespace PosCashier
{
    /// <summary>
    /// Held in GlobalSettings.User after login. It includes the password as a plain string.
    /// </summary>
    public class SysInfo
    {
        /// <summary>
        /// 账套Code
        /// </summary>
        public string CompCode { get; set; }   /*账套编码*/

        /// <summary>
        /// 登录人昵称
        /// </summary>
        public string UserName { get; set; }   /*用户昵称*/

        /// <summary>
        /// 登录人密码
        /// </summary>
        public string Password { get; set; }   /*密码*/

        /// <summary>
        /// 登录人账户
        /// </summary>
        public string UserAccount { get; set; }  /*用户账户*/

    }
}
