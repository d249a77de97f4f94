/*
 * Carries login inputs: company code, account, password, interface key and service URL as plain
 * strings.
 */
namespace poscashier
{
    public class LoginOnDto
    {
        public string CompCode { get; set; }

        public string Account { get; set; }

        public string Password { get; set; }

        public string InterfaceKey { get; set; }

        public string Url { get; set; }
    }
}
