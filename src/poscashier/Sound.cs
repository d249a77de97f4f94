/*
 * Speaks text aloud one item at a time through System.Speech. AddToPlay enqueues under a shared
 * lock and, when no queue exists, creates one and starts a background thread. That thread dequeues
 * and speaks until the queue is empty, then sets it to null and exits, so the next AddToPlay
 * starts a new thread; a null queue means no speaking thread is running.
 */
using System;
using System.Threading;
using System.Speech.Synthesis;
using System.Collections.Generic;

namespace poscashier
{
    /// <summary>
    /// 语音处理
    /// </summary>
    public sealed class Sound
    {
        /// <summary>
        /// 语音播报队列
        /// </summary>
        private static Queue<string> speakList;
        /// <summary>
        /// 队列操作对象
        /// </summary>
        private static object obj = new object();

        /// <summary>
        /// 队列添加内部语音
        /// </summary>
        /// <param name="content">内容</param>
        public static void AddToPlay(string content)
        {
            // Blank or whitespace-only text is dropped without starting a thread.
            if (string.IsNullOrWhiteSpace(content))
                return;
            lock (obj)
            {
                if (speakList == null)
                {
                    speakList = new Queue<string>();
                    StartProcess();//开启语音播报
                }
                speakList.Enqueue(content);//队列添加
            }
        }

        /// <summary>
        /// 开启语音播报
        /// </summary>
        public static void StartProcess()
        {
            //线程
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    // Read outside the lock; the thread can start before the first Enqueue, so it
                    // loops here until an item arrives.
                    if (speakList != null && speakList.Count > 0)
                    {
                        string sound;
                        lock (obj)
                            sound = speakList.Dequeue();
                        sendSound(sound);
                        lock (obj)
                        {
                            // Checking and clearing under the same lock as AddToPlay keeps an item
                            // from landing in a queue whose thread has already exited.
                            if (speakList.Count == 0)
                            {
                                speakList = null;//注意空指针
                                return;
                            }
                        }
                    }
                }
            }
            );
            thread.IsBackground = true;//后台线程,随程序退出
            thread.Start();
        }

        /// <summary>
        /// 语音转换
        /// </summary>
        /// <param name="sound"></param>
        private static void sendSound(string sound)
        {
            // A new synthesizer per item; Speak blocks until the text is spoken, which keeps items
            // in queue order.
            using (SpeechSynthesizer speech = new SpeechSynthesizer())
            {
                speech.SelectVoiceByHints(VoiceGender.Female);//Female
                PromptBuilder builder = new PromptBuilder();
                PromptStyle style = new PromptStyle()
                {
                    Rate = PromptRate.Medium,
                    Volume = PromptVolume.ExtraLoud
                };
                builder.StartStyle(style);
                builder.AppendText(Changestring(sound));
                builder.EndStyle();
                speech.Speak(builder);
            }
        }

        /// <summary>
        /// 转换播放声音
        /// </summary>
        /// <param name="input">输入内容</param>
        /// <returns>转换后的内容</returns>
        private static string Changestring(string input)
        {
            // Spaces become "、", hyphens "杠" and '#' "号", e.g. "A-1 #2" becomes "A杠1、号2".
            return input.Replace(" ", "、").Replace("-", "杠").Replace('#', '号');
        }
    }
}
