/*
 * Opens the main window's second screen with SetCashierSetting and a JSON setting, then fills that
 * window's goods list and total buttons with ShowShoppingCart and a cart JSON. The tests read the
 * results back by control name. Each form is built through FormWithSecondScreen, so the setting is
 * always applied before any cart is shown. The advert test serves real PNG files from a
 * StubServer, and the screen test needs a machine with exactly two screens.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// The second screen: SetCashierSetting and ShowShoppingCart on the main window.
    /// </summary>
    public class SecondScreenTests
    {
        /// <summary>
        /// Turns on the second screen and the fixed cart, turns audio off and leaves the advert
        /// list empty. The advert test replaces that list's "[]", the only one in the string.
        /// </summary>
        private const string SecondScreenSetting = "{\"IsEnableViceScreen\":1,\"IsEnableShoppingCart\":1,\"IsFixedShoppingCart\":1,\"IsEnableAudio\":0,\"PictureSwitchTime\":3,\"ImageDomain\":\"http://127.0.0.1:9\",\"CashierAdverts\":[]}";

        /// <summary>The main window with its second-screen window opened by SetCashierSetting (two screens).</summary>
        private static Frmposcashier FormWithSecondScreen()
        {
            var form = new Frmposcashier("https://cashier.example");
            form.SetCashierSetting(SecondScreenSetting);
            return form;
        }

        /// <summary>
        /// Searches all nested children. Single throws when the name matches no control or more
        /// than one, so a missing or duplicated label fails the test.
        /// </summary>
        private static string Text(Control parent, string name)
        {
            return parent.Controls.Find(name, true).Single().Text;
        }

        /// <summary>Each cart row: name, quantity, amount.</summary>
        private static string[] Rows(Frmposcashier form)
        {
            // Each child of the list control is one cart row, read in child order, and each row
            // yields "name|quantity|amount".
            Control list = form.SecondaryScreenPointListFrm.Controls.Find("lbxShoppingCart_ShowGoodsList", true).Single();
            return list.Controls.Cast<Control>()
                .Select(row => Text(row, "dlblGoodsName") + "|" + Text(row, "dlblNum") + "|" + Text(row, "dlblTotalMoney"))
                .ToArray();
        }

        [Fact]
        public void CartOfTwoGoodsFillsTwoRowsAndTheTotals()
        {
            var form = FormWithSecondScreen();

            form.ShowShoppingCart("{\"details\":[{\"GoodsName\":\"可乐\",\"Qty\":2,\"TotalMoney\":6},{\"GoodsName\":\"面包\",\"Qty\":1,\"TotalMoney\":14}],\"dismoney\":\"2.00\",\"paymoney\":\"18.00\"}");

            // Quantity gets an "x" prefix and the amount a "￥" with no forced decimals: Qty 2 and
            // TotalMoney 6 give "x2" and "￥6".
            Assert.Equal(new[] { "可乐|x2|￥6", "面包|x1|￥14" }, Rows(form));
            Control list = form.SecondaryScreenPointListFrm.Controls.Find("lbxShoppingCart_ShowGoodsList", true).Single();
            foreach (Control row in list.Controls)
            {
                Control amount = row.Controls.Find("dlblTotalMoney", true).Single();
                // Compares screen rectangles, so an amount label pushed outside the list's visible
                // client area fails.
                Assert.True(list.RectangleToScreen(list.ClientRectangle).Contains(amount.RectangleToScreen(amount.ClientRectangle)));
            }
            // The item count is padded to two digits: two rows give "02".
            Assert.Equal("共02项", Text(form.SecondaryScreenPointListFrm, "btnTotalNum"));
            Assert.Equal("优惠：2.00元\n应付：18.00元", Text(form.SecondaryScreenPointListFrm, "btnTotalMoney"));
        }

        [Fact]
        public void BareGoodsListTakesTheFallbackAndSumsTheAmounts()
        {
            var form = FormWithSecondScreen();

            // A bare array instead of an object. With no paymoney, the amount due is the sum of
            // TotalMoney (3.5 + 2 = 5.50), shown with two decimals and no discount line.
            form.ShowShoppingCart("[{\"GoodsName\":\"可乐\",\"Qty\":1,\"TotalMoney\":3.5},{\"GoodsName\":\"面包\",\"Qty\":1,\"TotalMoney\":2}]");

            Assert.Equal(new[] { "可乐|x1|￥3.5", "面包|x1|￥2" }, Rows(form));
            Assert.Equal("应付：5.50元", Text(form.SecondaryScreenPointListFrm, "btnTotalMoney"));
        }

        [Fact]
        public void CartWithoutDetailsEmptiesTheRowsAndTheTotals()
        {
            var form = FormWithSecondScreen();
            form.ShowShoppingCart("{\"details\":[{\"GoodsName\":\"可乐\",\"Qty\":2,\"TotalMoney\":6}]}");

            // A null details list must clear the row left by the first cart.
            form.ShowShoppingCart("{\"details\":null}");

            Assert.Empty(Rows(form));
            Assert.Equal("共00项", Text(form.SecondaryScreenPointListFrm, "btnTotalNum"));
            Assert.Equal("应付：0.00元", Text(form.SecondaryScreenPointListFrm, "btnTotalMoney"));
        }

        [Fact]
        public void EachImageAdvertIsShown()
        {
            using (var server = new StubServer())
            {
                // Writes four small PNGs under the server root, named to match the FileUrl paths
                // below.
                for (int i = 1; i <= 4; i++)
                    using (var picture = new Bitmap(64, 48))
                        picture.Save(Path.Combine(server.Root, "ad" + i + ".png"), ImageFormat.Png);
                var form = new Frmposcashier("https://cashier.example");
                form.SetCashierSetting(SecondScreenSetting.Replace("http://127.0.0.1:9", server.Url).Replace("[]", "[" + string.Join(",",
                    Enumerable.Range(1, 4).Select(i => "{\"AdvertType\":1,\"FileUrl\":\"/ad" + i + ".png\"}")) + "]"));

                // Gives one image per AdvertType 1 advert: four adverts, four images.
                Assert.Equal(4, ((DSkin.Controls.DSkinPictureBox)form.SecondaryScreenPointListFrm.Controls.Find("picImg", true).Single()).Images.Length);
                form.SecondaryScreenPointListFrm.Close();
            }
        }

        [Fact]
        public void SetCashierSetting_OpensTheSecondWindowOnTheSecondScreenOnlyWhenTheViceScreenIsOn()
        {
            Assert.Equal(2, Screen.AllScreens.Length);
            var off = new Frmposcashier("https://cashier.example");
            off.SetCashierSetting(SecondScreenSetting.Replace("\"IsEnableViceScreen\":1", "\"IsEnableViceScreen\":0"));
            // With IsEnableViceScreen at 0, no second window is created at all.
            Assert.Null(off.SecondaryScreenPointListFrm);

            var form = FormWithSecondScreen();
            Assert.True(form.SecondaryScreenPointListFrm.Visible);
            // The window must fill the second screen's working area exactly.
            Assert.Equal(Screen.AllScreens[1].WorkingArea, form.SecondaryScreenPointListFrm.Bounds);
            form.SecondaryScreenPointListFrm.Close();
        }
    }
}
