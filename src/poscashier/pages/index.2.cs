/*
 * Declares the index page as a MiniBlinkPage that adds no members of its own.
 */
using DSkin.DirectUI;
using DSkin.Forms;
using Newtonsoft.Json;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PosCashier.Pages
{
    public class index : MiniBlinkPage
    {
    }
}
