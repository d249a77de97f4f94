/*
 * Reads and writes key=value settings in config.ini next to the program. Each call rereads the
 * whole file, and each write rewrites it as UTF-8. Both public methods hold one static lock across
 * reading, searching and writing, so calls from different threads and instances don't interleave.
 * Find walks the lines once and matches section and key names case-insensitively, ignoring
 * surrounding spaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace poscashier
{
    /// <summary>
    /// 配置文件（程序目录下的 config.ini）读写
    /// </summary>
    public class INIFile
    {
        /// <summary>
        /// Static so that every INIFile instance shares it; a per-instance lock would let two
        /// instances rewrite the file at the same time.
        /// </summary>
        private static readonly object locker = new object();

        private readonly string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");

        /// <summary>
        /// 读取，没有时返回空字符串
        /// </summary>
        public string IniReadValue(string section, string key)
        {
            lock (locker)
            {
                List<string> lines = ReadLines();
                int start, index;
                Find(lines, section, key, out start, out index);
                // A missing file, section or key all give "", so an empty value and a missing key
                // look the same to the caller.
                if (index < 0)
                    return "";
                string line = lines[index];
                // The value is the text after the first '=', trimmed: "Port = 3 " gives "3", and
                // "a=b=c" gives "b=c" for key a.
                return line.Substring(line.IndexOf('=') + 1).Trim();
            }
        }

        /// <summary>
        /// 写入
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            lock (locker)
            {
                List<string> lines = ReadLines();
                int start, index;
                Find(lines, section, key, out start, out index);
                string line = key + "=" + value;
                // There are three cases. An existing key is replaced in place. A key missing from
                // an existing section goes right after that section's header. A missing section is
                // appended at the end of the file, followed by the key.
                if (index >= 0)
                    lines[index] = line;
                else if (start >= 0)
                    lines.Insert(start + 1, line);
                else
                {
                    lines.Add("[" + section + "]");
                    lines.Add(line);
                }
                // Every line read is written back, so comments and other sections survive a write.
                File.WriteAllLines(path, lines.ToArray(), Encoding.UTF8);
            }
        }

        private List<string> ReadLines()
        {
            return File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
        }

        /// <summary>
        /// 找到节所在行和键所在行，没有时为 -1
        /// </summary>
        private static void Find(List<string> lines, string section, string key, out int start, out int index)
        {
            start = -1;
            index = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string t = lines[i].Trim();
                if (t.StartsWith("[") && t.EndsWith("]"))
                {
                    // A header line switches the current section on or off. If a section appears
                    // twice and the key is not found, start ends up at the later header.
                    inSection = string.Equals(t.Substring(1, t.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                        start = i;
                    continue;
                }
                int eq = t.IndexOf('=');
                // eq > 0 skips lines without '=' or starting with '='. The first matching key in
                // the section wins.
                if (inSection && eq > 0 && string.Equals(t.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    index = i;
                    return;
                }
            }
        }
    }
}
