/*
 * Starts the cashier application. It installs handlers for unhandled exceptions, kills any other
 * running poscashier process, and relaunches itself through UAC when it is installed under
 * "C:\Program Files" without administrator rights. Otherwise it hands over to DoMain. DoMain
 * configures logging and embedded page resources, may hand off to AutoUpdate.exe and exit, and
 * then runs the main form against the cashier host with the AC and Skin settings as query
 * parameters. When the main form's loop ends, DoMain sets glExitApp, which releases the wait loop
 * in the AppDomain exception handler.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using poscashier;
using System.Diagnostics;
using System.Security.Principal;
using System.Reflection;
using log4net;
using DSkin.DirectUI;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using System.Threading;

namespace poscashier
{
    static class Program
    {
        /// <summary>
        /// 正常释放程序
        /// </summary>
        static bool glExitApp = false;
        /// <summary>
        /// 调用外壳程序打开文件
        /// </summary>
        /// <returns></returns>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        public static extern IntPtr ShellExecute(
        IntPtr hwnd,
        string lpszOp,
        string lpszFile,
        string lpszParams,
        string lpszDir,
        ShowWindowCommands FsShowCmd
        );

        /// <summary>
        /// 枚举打开类型
        /// </summary>
        public enum ShowWindowCommands : int
        {
            /// <summary>
            /// 隐藏窗口并激活其他窗口
            /// </summary>        
            SW_HIDE = 0,

            /// <summary>
            /// 激活并显示一个窗口。
            /// 如果窗口最小化或最大化，则系统将其恢复到原来的尺寸和位置。
            /// 在应用程序第一次显示窗口的时候应指定此标志。
            /// </summary>              
            SW_SHOWNORMAL = 1,

            /// <summary>
            /// 激活并显示窗口<同 SW_SHOWNORMAL>
            /// </summary>                
            SW_NORMAL = 1,

            /// <summary>
            /// 激活窗口并将其最小化
            /// </summary>             
            SW_SHOWMINIMIZED = 2,

            /// <summary>
            /// 激活窗口并将其最大化
            /// </summary>                
            SW_SHOWMAXIMIZED = 3,

            /// <summary>
            /// 激活窗口并将其最大化<同SW_SHOWMAXIMIZED>
            /// </summary>            
            SW_MAXIMIZE = 3,

            /// <summary>
            /// 以窗口最近一次的大小和状态显示窗口。
            /// 激活窗口仍然维持激活状态。
            /// </summary>   
            SW_SHOWNOACTIVATE = 4,

            /// <summary>
            /// 在窗口原来的位置以原来的尺寸激活和显示窗口
            /// </summary>                
            SW_SHOW = 5,

            /// <summary>
            /// 最小化窗口并激活在Z序中的下一个顶层窗口
            /// </summary>            
            SW_MINIMIZE = 6,

            /// <summary>
            /// 窗口以最小化的形式显示。
            /// 激活窗口仍然维持激活状态。    
            /// </summary>
            SW_SHOWMINNOACTIVE = 7,

            /// <summary>
            /// 以窗口原来的状态显示窗口。
            /// 激活窗口仍然维持激活状态。 
            /// </summary>        
            SW_SHOWNA = 8,

            /// <summary>
            /// 激活并显示窗口，如果窗口最小化或最大化，则将其恢复到原来的尺寸和位置
            /// </summary>             
            SW_RESTORE = 9,

            /// <summary>
            /// 依照在STARTUPINFO结构中指定的SW_FLAG标志设定显示状态
            /// STARTUPINFO 结构是由启动应用程序的程序传递给CreateProcess函数的
            /// </summary>     
            SW_SHOWDEFAULT = 10,

            /// <summary>
            /// 枚举的最大值<同 SW_SHOWDEFAULT>
            /// </summary>
            SW_MAX = 10
        }
        /// <summary>
        /// 打开已存在的命名互斥量
        /// </summary>
        /// <param name="dwDesiredAccess"></param>
        /// <param name="bInheritHandle"></param>
        /// <param name="lpName"></param>
        /// <returns></returns>
        [DllImport("Kernel32.dll", EntryPoint = "OpenMutex", CharSet = CharSet.Auto)]
        private static extern IntPtr OpenMutex(
            uint dwDesiredAccess,
            int bInheritHandle,
            string lpName
        );

        /// <summary>
        /// 创建命名互斥量
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "CreateMutex", CharSet = CharSet.Auto)]
        private static extern IntPtr CreateMutex(
            IntPtr lpMutexAttributes,
            int bInitialOwner,
            string lpName
        );
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {


            #region 异常处理
            // CatchException sends exceptions on the UI thread to Application_ThreadException
            // instead of letting them end the process. This mode must be set before any window is
            // created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // This handler catches exceptions from threads that Application.ThreadException does
            // not cover.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            #endregion

            try
            {
                #region 清理上次退出可能未结束的应用程序进程
                // Every other process named poscashier is killed, in any session, where this user may
                // end it; one it may not end is left running. This runs before
                // elevation, so the elevated relaunch also kills the non-elevated copy that
                // started it, if that copy is still alive.
                foreach (var p in Process.GetProcesses())
                {
                    try
                    {
                        // ProcessName has no ".exe" extension, and the current process is excluded
                        // by its Id.
                        if (p.ProcessName.ToLower() == "poscashier" && p.Id != Process.GetCurrentProcess().Id)
                        {
                            p.Kill();
                        }
                    }
                    catch (InvalidOperationException) { }//扫描期间已退出的进程
                    catch (System.ComponentModel.Win32Exception) { }//无权结束的进程（其他用户或会话）
                }
                #endregion



                #region 以管理员权限启动应用程序
                // Any base directory containing "C:\Program Files", which includes "C:\Program
                // Files (x86)", takes the elevation path. The test is case-sensitive, so other
                // drives or spellings start directly.
                if (AppDomain.CurrentDomain.BaseDirectory.IndexOf(@"C:\Program Files") != -1 || AppDomain.CurrentDomain.BaseDirectory.IndexOf(@"C:\Program Files(x86)") != -1)//在默认安装硬盘以管理员权限启动应用程序
                {
                    WindowsIdentity identity = WindowsIdentity.GetCurrent();
                    WindowsPrincipal principal = new WindowsPrincipal(identity);
                    if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                    {
                        DoMain();
                    }
                    else
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.FileName = Application.ExecutablePath;
                        startInfo.Arguments = string.Join(" ", args);
                        // The "runas" verb shows the UAC prompt. If the user declines,
                        // Process.Start throws, the exception is caught below and written to the
                        // console, and Main returns without starting the application.
                        startInfo.Verb = "runas";
                        Process.Start(startInfo);
                        // No message loop is running yet, so the non-elevated copy simply ends
                        // when Main returns.
                        Application.Exit();
                    }
                }
                else
                {
                    //直接启动应用
                    DoMain();
                }
                #endregion

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                if (e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.Message);
                    Console.WriteLine(e.InnerException.StackTrace);
                }
            }

        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            LoggerHelper.Error("CurrentDomain_UnhandledException");
            LoggerHelper.Error("IsTerminating : " + e.IsTerminating.ToString());
            LoggerHelper.Error(e.ExceptionObject.ToString());
            // This blocks the thread that raised the exception, checking every 2 seconds, until
            // DoMain sets glExitApp after its forms have closed. It then logs "ExitApp" and
            // returns.
            while (true)
            {
                if (glExitApp)
                {
                    LoggerHelper.Error("ExitApp");
                    break;
                }
                System.Threading.Thread.Sleep(2000);
            }
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // The exception is only logged. Under CatchException the application keeps running.
            LoggerHelper.Error("Application_ThreadException", e.Exception);
        }

        static void DoMain()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The log4net configuration is read from Configs\log4net.config under the base
            // directory, so LoggerHelper output before this line has no configuration loaded from
            // here.
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\Configs\\log4net.config"));

            //如果使用Mb核心代替浏览器，必需添加以下两个静态属性
            MiniblinkPInvoke.ResourceAssemblys.Add("poscashier", Assembly.GetExecutingAssembly());
            // Registers this assembly and namespace as the source of embedded pages for the
            // Miniblink core.
            MiniblinkPInvoke.PageNameSpace = "poscashier.pages";

            #region 自动升级
            try
            {
                //检查自动更新
                string updatelist = Application.StartupPath + "\\update\\updatelist.xml";
                Console.WriteLine(updatelist);
                if (File.Exists(updatelist))
                {
                    string exeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    string autoVersion = "";

                    XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    // A null resolver stops the loader from fetching external DTDs or entities
                    // referenced by the update list.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(updatelist);

                    // Every child of every top-level element is scanned for an element named
                    // "Verson". The inner break leaves only the inner loop, so when several
                    // entries have one, the last one found wins.
                    foreach (XmlNode ff in xmlDoc.DocumentElement.ChildNodes)
                    {
                        foreach (XmlNode xx in ff.ChildNodes)
                        {
                            if (xx.Name == "Verson")
                            {
                                autoVersion = xx.InnerText;
                                break;
                            }
                        }
                    }

                    Console.WriteLine(xmlDoc.InnerXml);
                    Console.WriteLine(Setting.IsUpdate);
                    Version exeVer = new Version(exeVersion);
                    // With no "Verson" element, autoVersion stays "" and the Version constructor
                    // throws. The catch below logs this and startup continues without updating.
                    Version autoVer = new Version(autoVersion);
                    Console.WriteLine(string.Format("exe:{0}", exeVer));
                    Console.WriteLine(string.Format("autoexe:{0}", autoVer));
                    if (autoVer > exeVer && Setting.IsUpdate == 1)
                    {
                        Console.WriteLine(string.Format("autoexe > exe:{0}", autoVer > exeVer));
                        // The flag is cleared before the updater starts. How it persists depends
                        // on Setting.
                        Setting.IsUpdate = 0;
                        // The updater is started from the startup directory, and Environment.Exit
                        // ends this process at once, so the main form never opens.
                        ShellExecute(IntPtr.Zero, "open", "AutoUpdate.exe", null, System.Windows.Forms.Application.StartupPath, ShowWindowCommands.SW_SHOWNORMAL);
                        Environment.Exit(0);
                    }

                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("自动更新失败" + ex.Message, ex);
            }

            #endregion
            // For example, AC "abc" with no Skin setting gives the host followed by
            // "?ac=abc&skin=luck". With AC empty, only "?skin=luck" is appended.
            string newappid = Configs.AppSettingsValue("AC");
            string skin = Configs.AppSettingsValue("Skin");
            if (string.IsNullOrEmpty(skin))
            {
                skin = "luck";
            }
            string host = "https://cashier.example";
            if (!string.IsNullOrEmpty(newappid))
            {
                Application.Run(new Frmposcashier(host + "?ac=" + newappid + "&skin=" + skin));
            }
            else
            {
                Application.Run(new Frmposcashier(host + "?skin=" + skin));
            }

            // Application.Run returns once the main form closes. Any forms still open are then
            // closed one by one. The loop relies on each Close removing that form from OpenForms.
            if (Application.OpenForms != null && Application.OpenForms.Count > 0)
            {
                while (Application.OpenForms.Count > 0)
                {
                    Application.OpenForms[0].Close();
                }
            }
            // Releases the wait loop in CurrentDomain_UnhandledException.
            glExitApp = true;
        }


        /// <summary>
        /// 判断是否为第一个运行的实例，若是则创建命名互斥量
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static bool IsFirst(string appId)
        {
            bool bFirst = false;
            // If no mutex with this name can be opened, one is created without an initial owner
            // and the call reports true. If the name already exists, it reports false. The
            // returned handles are kept for the life of the process.
            if (OpenMutex(0x1F0001, 0, appId) == IntPtr.Zero)
            {
                CreateMutex(IntPtr.Zero, 0, appId);
                bFirst = true;
            }
            return bFirst;
        }
    }
}
