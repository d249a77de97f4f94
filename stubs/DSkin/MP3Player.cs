// Stand-in for DSkin's MP3 player (DSkin.Win.MP3Player, not to be had here): Play fetches each file of
// the list and plays it through Debian's mpg123. There is no sound card here, so each file played
// goes to the devices folder (environment variable POS_DEVICES, else the program's folder) as
// sound-NNNN.wav (`mpg123 -w`), numbered in the order played.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;

namespace DSkin.Win
{
    /// <summary>MP3 播放器</summary>
    public class MP3Player
    {
        /// <summary>
        /// 在后台依次播放列表中的文件（地址或路径）：整个列表播放 times 遍，0 为一直循环；
        /// 每个文件播完后停顿 interval 毫秒。循环播放时，同一文件每遍写入同一个 .wav。
        /// </summary>
        public void Play(List<string> files, int times, int interval)
        {
            Thread thread = new Thread(() =>
            {
                var mp3s = new List<string>();
                foreach (string url in files)
                {
                    try
                    {
                        string mp3 = Path.GetTempFileName();
                        using (var client = new WebClient())
                            client.DownloadFile(url, mp3);
                        mp3s.Add(mp3);
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("MP3Player: " + url + ": " + ex.Message);
                    }
                }
                var wavs = new string[mp3s.Count];
                for (int round = 0; times == 0 || round < times; round++)
                {
                    for (int i = 0; i < mp3s.Count; i++)
                    {
                        if (wavs[i] == null)
                            wavs[i] = NextSoundFile();
                        PlayFile(mp3s[i], wavs[i]);
                        Thread.Sleep(interval);
                    }
                    if (mp3s.Count == 0)
                        break;
                }
                foreach (string mp3 in mp3s)
                    File.Delete(mp3);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>用 mpg123 播放（写成 wav）</summary>
        private static void PlayFile(string mp3, string wav)
        {
            string part = wav + ".part";
            var info = new ProcessStartInfo("mpg123", string.Format("-q -w \"{0}\" \"{1}\"", part, mp3)) { UseShellExecute = false };
            using (Process p = Process.Start(info))
                p.WaitForExit();
            if (File.Exists(part))
            {
                File.Delete(wav);
                File.Move(part, wav);
            }
        }

        /// <summary>设备目录中下一个未用的 sound-NNNN.wav</summary>
        private static string NextSoundFile()
        {
            string dir = Environment.GetEnvironmentVariable("POS_DEVICES");
            if (string.IsNullOrEmpty(dir))
                dir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(dir);
            for (int n = 1; ; n++)
            {
                string path = Path.Combine(dir, string.Format("sound-{0:D4}.wav", n));
                try
                {
                    using (new FileStream(path, FileMode.CreateNew)) { }
                    return path;
                }
                catch (IOException) when (File.Exists(path))
                {
                }
            }
        }
    }
}
