/*
 * Declares the index page, which adds nothing to the behaviour inherited from MiniBlinkPage.
 */
using DSkin.Forms;
using DSkin.DirectUI;
using System.Windows.Forms;
using DSkin;
using log4net;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;


namespace poscashier.pages
{
    public class index : MiniBlinkPage
    {
       
    }
}
