// Stand-in for AutoUpdate.exe, the separate updater program that poscashier starts (through
// ShellExecute) and whose file version GetEditionInfo reads. It only says that it was started:
// a line on its standard output and the same line appended to AutoUpdate.log in its folder.
using System;
using System.IO;

namespace AutoUpdate
{
    static class Program
    {
        static void Main(string[] args)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} AutoUpdate {1} started {2}",
                DateTime.Now, typeof(Program).Assembly.GetName().Version, string.Join(" ", args));
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoUpdate.log"), line + Environment.NewLine);
        }
    }
}
