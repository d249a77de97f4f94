// Stand-in for System.Speech.Synthesis (Windows' speech synthesizer, which Mono does not have): the
// SpeechSynthesizer and prompt types that Sound.cs uses. Speaking hands the text to Debian's
// espeak-ng. There is no sound card here, so what is spoken goes to the devices folder (environment
// variable POS_DEVICES, else the program's folder) as sound-NNNN.wav, numbered in the order spoken,
// with the text handed to the synthesizer beside it as sound-NNNN.txt.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace System.Speech.Synthesis
{
    public enum VoiceGender
    {
        NotSet,
        Male,
        Female,
        Neutral
    }

    public enum PromptRate
    {
        NotSet,
        ExtraFast,
        Fast,
        Medium,
        Slow,
        ExtraSlow
    }

    public enum PromptVolume
    {
        NotSet,
        Silent,
        ExtraSoft,
        Soft,
        Medium,
        Loud,
        ExtraLoud,
        Default
    }

    /// <summary>语速与音量</summary>
    public class PromptStyle
    {
        public PromptRate Rate { get; set; }
        public PromptVolume Volume { get; set; }
    }

    /// <summary>要朗读的内容：文字及其样式</summary>
    public class PromptBuilder
    {
        private readonly StringBuilder text = new StringBuilder();
        private readonly Stack<PromptStyle> styles = new Stack<PromptStyle>();

        /// <summary>已加入的文字</summary>
        internal string Text { get { return text.ToString(); } }

        /// <summary>最后加入文字时的样式</summary>
        internal PromptStyle Style { get; private set; }

        public void StartStyle(PromptStyle style)
        {
            styles.Push(style);
        }

        public void AppendText(string textToSpeak)
        {
            text.Append(textToSpeak);
            // Only the style open at the last AppendText is kept, and Speak applies it to all the
            // text. The real PromptBuilder gives each appended text the style open when it was
            // added.
            if (styles.Count > 0)
                Style = styles.Peek();
        }

        public void EndStyle()
        {
            styles.Pop();
        }
    }

    /// <summary>语音合成：交给 espeak-ng，写成设备目录中的 .wav</summary>
    public sealed class SpeechSynthesizer : IDisposable
    {
        private static readonly object fileLock = new object();
        private VoiceGender gender;

        /// <summary>
        /// Only the gender is kept, and only Female changes the voice (to cmn+f3). The real method
        /// picks an installed voice that matches the hint.
        /// </summary>
        public void SelectVoiceByHints(VoiceGender gender)
        {
            this.gender = gender;
        }

        public void Speak(PromptBuilder promptBuilder)
        {
            PromptStyle style = promptBuilder.Style ?? new PromptStyle();
            // The speech goes to a numbered .wav rather than to the default audio device as in the
            // real class; for example, Fast and Loud become -s 215 -a 150.
            string wav = NextSoundFile(".wav");
            File.WriteAllText(Path.ChangeExtension(wav, ".txt"), promptBuilder.Text);
            // 普通话；女声用 espeak-ng 的女声变体
            string voice = "cmn" + (gender == VoiceGender.Female ? "+f3" : "");
            var info = new ProcessStartInfo("espeak-ng")
            {
                Arguments = string.Format("-v {0} -s {1} -a {2} -w \"{3}\" --stdin", voice, WordsPerMinute(style.Rate), Amplitude(style.Volume), wav),
                UseShellExecute = false,
                RedirectStandardInput = true
            };
            using (Process p = Process.Start(info))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(promptBuilder.Text);
                p.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                p.StandardInput.Close();
                p.WaitForExit();
            }
        }

        public void Dispose()
        {
        }

        private static int WordsPerMinute(PromptRate rate)
        {
            switch (rate)
            {
                case PromptRate.ExtraFast: return 260;
                case PromptRate.Fast: return 215;
                case PromptRate.Slow: return 135;
                case PromptRate.ExtraSlow: return 100;
                default: return 175;
            }
        }

        private static int Amplitude(PromptVolume volume)
        {
            switch (volume)
            {
                case PromptVolume.Silent: return 0;
                case PromptVolume.ExtraSoft: return 20;
                case PromptVolume.Soft: return 50;
                case PromptVolume.Loud: return 150;
                case PromptVolume.ExtraLoud: return 200;
                default: return 100;
            }
        }

        /// <summary>设备目录中下一个未用的 sound-NNNN 文件名</summary>
        private static string NextSoundFile(string extension)
        {
            string dir = Environment.GetEnvironmentVariable("POS_DEVICES");
            if (string.IsNullOrEmpty(dir))
                dir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(dir);
            lock (fileLock)
            {
                for (int n = 1; ; n++)
                {
                    string path = Path.Combine(dir, string.Format("sound-{0:D4}{1}", n, extension));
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
}
