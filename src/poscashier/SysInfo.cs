/*
 * Holds company code, user name, password and account as plain strings.
 */
namespace poscashier
{
    public class SysInfo
    {
        public string CompCode { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string UserAccount { get; set; }
    }
}
