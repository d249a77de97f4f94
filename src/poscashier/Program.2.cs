/*
 * Starts the cashier application. It configures logging and the DSkin Miniblink page lookup, runs
 * the main FrmPosCashier window until that window closes, and then closes any forms left open.
 */
using log4net;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace PosCashier
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // log4net reads its settings from Configs\log4net.config under the application's base
            // directory.
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\Configs\\log4net.config"));
            // Registers this assembly under the name PosCashier and sets PosCashier.Pages as the
            // page namespace for DSkin's Miniblink lookup.
            DSkin.DirectUI.MiniblinkPInvoke.ResourceAssemblys.Add("PosCashier", Assembly.GetExecutingAssembly());
            DSkin.DirectUI.MiniblinkPInvoke.PageNameSpace = "PosCashier.Pages";
            // A non-empty AC setting is appended to the start address as the ac query parameter;
            // without it the bare address is used.
            var ac = Configs.AppSettingsValue("AC");
            if (!string.IsNullOrEmpty(ac))
            {
                FrmPosCashier main = new FrmPosCashier("https://cashier.example?ac=" + ac);
                Application.Run(main);
            }
            else
            {
                FrmPosCashier main = new FrmPosCashier("https://cashier.example");
                Application.Run(main);
            }
            // Runs after the main window has closed. The loop keeps closing the first entry in
            // Application.OpenForms until the collection is empty.
            if ((Application.OpenForms != null) && (Application.OpenForms.Count > 0))
            {
                while (Application.OpenForms.Count > 0)
                {
                    System.Windows.Forms.Form f = Application.OpenForms[0];
                    f.Close();
                }
            }
        }
    }
}
