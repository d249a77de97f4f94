/*
 * Drives Frmposcashier and FrmBackstage through the stub browser. Each test builds a form on a
 * fixed cashier or back-office URL, calls a page method directly, and checks the URL it binds, the
 * JSON it returns, or the script text that Browser.Captured returns. GetUrlItem is checked against
 * network.json written into a StubServer's root, listing a local listener that answers every
 * request with 503. The using blocks dispose the forms, except the back-office form that
 * GoToBackstage opens, which is disposed by hand.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// The back office window (GoToBackstage), the network list (GetUrlItem) and the hotkeys.
    /// </summary>
    public class BackOfficeTests
    {
        [Fact]
        public void GoToBackstage_OpensTheBackOfficeOnQuickLoginWithTheSidEncryptedByTheInterfaceKey()
        {
            using (var form = new Frmposcashier("https://cashier.example?skin=luck"))
            {
                form.GoToBackstage("{\"CompCode\":\"C001\",\"Account\":\"admin\",\"Password\":\"123\",\"InterfaceKey\":\"abcdefgh\",\"Url\":\"https://back.example\"}");
                Uri url = new Uri(form.BackstageFrm.Url);
                Assert.Equal("https://back.example/QuickLogin.html", url.GetLeftPart(UriPartial.Path));
                var query = HttpUtility.ParseQueryString(url.Query);
                Assert.Equal("C001", query["CompCode"]);
                // The sid is "Account|Password" encrypted with InterfaceKey, so decrypting it with
                // the same key must give back "admin|123".
                Assert.Equal("admin|123", DESEncryptHelper.Decrypt(query["sid"], "abcdefgh"));

                // With an empty InterfaceKey the sid is only URL-encoded and not encrypted, so "|"
                // becomes "%7c".
                form.GoToBackstage("{\"CompCode\":\"C001\",\"Account\":\"admin\",\"Password\":\"123\",\"InterfaceKey\":\"\",\"Url\":\"https://back.example\"}");
                Assert.Equal("https://back.example/QuickLogin.html?CompCode=C001&sid=admin%7c123", form.BackstageFrm.Url);

                // Going back from the back office must leave the cashier form visible and emit a
                // script that calls doLogin().
                string js = Browser.Captured(() => form.BackstageFrm.GoToPosCashier());
                Assert.Contains("doLogin()", js);
                Assert.True(form.Visible);
                // GoToBackstage created this form, and the using block covers only the cashier
                // form.
                form.BackstageFrm.Dispose();
            }
        }

        /// <summary>An API that is up but failing: every request answers 503.</summary>
        private static HttpListener DownApi(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // GetContext throws once the using block disposes the listener, and the
                        // catch below then ends this thread.
                        HttpListenerContext context = listener.GetContext();
                        context.Response.StatusCode = 503;
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // stopped
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void GetUrlItem_KeepsTheFirstEntryWhoseApiAnswers_AndFailsWhenNoneDoes()
        {
            using (var server = new StubServer())
            using (HttpListener down = DownApi(18766))
            using (var form = new Frmposcashier("https://cashier.example?skin=luck"))
            {
                // The failing entry comes first, so getting "up" back shows the 503 entry was
                // passed over rather than the first entry being taken.
                string downEntry = "{\"NetworkName\":\"down\",\"Api\":\"http://127.0.0.1:18766\"}";
                string upEntry = "{\"NetworkName\":\"up\",\"Api\":\"" + server.Url + "\"}";
                File.WriteAllText(Path.Combine(server.Root, "network.json"), "[" + downEntry + "," + upEntry + "]");
                JObject result = JObject.Parse(form.GetUrlItem());
                Assert.Equal(1, (int)result["status"]);
                Assert.Equal("up", (string)JObject.Parse((string)result["data"])["NetworkName"]);

                // UrlItem is cleared so the next call searches the new list instead of keeping the
                // entry found above.
                form.UrlItem = null;
                File.WriteAllText(Path.Combine(server.Root, "network.json"), "[" + downEntry + "]");
                // With only the 503 entry left, no API answers and status is 0.
                Assert.Equal(0, (int)JObject.Parse(form.GetUrlItem())["status"]);

                // an entry whose API nothing listens at is passed over too
                File.WriteAllText(Path.Combine(server.Root, "network.json"), "[{\"NetworkName\":\"gone\",\"Api\":\"http://127.0.0.1:1\"}," + upEntry + "]");
                Assert.Equal(1, (int)JObject.Parse(form.GetUrlItem())["status"]);
            }
        }

        [Fact]
        public void ProcessHotkey_SendsEachKeysCommandToThePage()
        {
            // IsEnableICCard is a static setting shared across tests. It is set before the form is
            // built, and the tests run one at a time.
            Setting.IsEnableICCard = 0;
            string[] cashierKeys = { "F2", "F3", "F5", "F6", "F7", "F8", "F9", "F10", "ESC", "DEL", "ALT1", "ALT2", "ALT3", "ALT4", "ALT5", "ALT6" };
            using (var form = new Frmposcashier("https://cashier.example?skin=luck"))
            {
                for (int i = 0; i < cashierKeys.Length; i++)
                {
                    // Hotkey ids count down from 9999, matched by index to cashierKeys: 9999 is
                    // F2, 9998 is F3, and 9984 (9999 − 15) is ALT6.
                    string js = Browser.Captured(() => form.ProcessHotkey((9999 - i).ToString()));
                    // The check is exact equality, so each key must print exactly one script line
                    // and nothing else.
                    Assert.Equal("js: shortcuts.executeCommand('" + cashierKeys[i] + "')", js.Trim());
                }
            }
            using (var backstage = new FrmBackstage("https://back.example/QuickLogin.html"))
            {
                // On the back office the same ids map to its own functions: 9999 to
                // shortcutKeysF2(), 9998 to shortcutKeysF3(), and 9997 to a script containing
                // "F5相关操作".
                Assert.Contains("shortcutKeysF2()", Browser.Captured(() => backstage.ProcessHotkey("9999")));
                Assert.Contains("shortcutKeysF3()", Browser.Captured(() => backstage.ProcessHotkey("9998")));
                Assert.Contains("F5相关操作", Browser.Captured(() => backstage.ProcessHotkey("9997")));
            }
        }
    }
}
