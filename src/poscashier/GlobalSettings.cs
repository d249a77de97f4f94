/*
 * Holds process-wide state in static properties: the signed-in user, the access token, the update
 * URL and the cashier settings. Each one is null until some caller assigns it.
 */
namespace PosCashier
{
    public class GlobalSettings
    {
        private static SysInfo _User = null;

        private static string _AccessToken;

        private static string _PosCashierUpdateUrl;//更新地址

        public static SysInfo User { get => _User; set => _User = value; }

        public static string AccessToken { get => _AccessToken; set => _AccessToken = value; }

        public static string PosCashierUpdateUrl { get => _PosCashierUpdateUrl; set => _PosCashierUpdateUrl = value; }

        public static CashierSetting CashierSetting { get; set; }  // 设备配置
    }
}
