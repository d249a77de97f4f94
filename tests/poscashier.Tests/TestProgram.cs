using System;
using System.Diagnostics;
using System.IO;

namespace poscashier.Tests
{
    /// <summary>
    /// Runs the program as a user starts it: poscashier.exe under Mono in a copy of its folder, with the
    /// page's calls typed on its standard input.
    /// </summary>
    public static class TestProgram
    {
        /// <summary>
        /// Copies the program's folder, lets prepare change the copy, starts the program there, types the
        /// lines and returns what it printed; folder is the copy.
        /// </summary>
        public static string Run(Action<string> prepare, out string folder, params string[] lines)
        {
            folder = Path.Combine(Path.GetTempPath(), "program-" + Guid.NewGuid().ToString("N"));
            CopyFolder(AppDomain.CurrentDomain.BaseDirectory, folder);
            File.Delete(Path.Combine(folder, "config.ini"));
            if (prepare != null)
                prepare(folder);

            var info = new ProcessStartInfo("mono", "poscashier.exe")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process program = Process.Start(info))
            {
                try
                {
                    foreach (string line in lines)
                        program.StandardInput.WriteLine(line);
                    program.StandardInput.Close();
                }
                catch (IOException)
                {
                    // the program has already ended
                }
                string output = program.StandardOutput.ReadToEnd();
                if (!program.WaitForExit(60000))
                    program.Kill();
                return output;
            }
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
