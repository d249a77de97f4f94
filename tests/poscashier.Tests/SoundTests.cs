/*
 * Tests of the main window's speech and MP3 playback, with the devices folder standing in for a
 * sound card. Played gives each test a new devices folder through POS_DEVICES and runs the play
 * calls on a new cashier window. It then polls until enough non-empty WAV files appear, and
 * returns every sound file made there, sorted by name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace poscashier.Tests
{
    /// <summary>
    /// Speak and SoundMp3 on the main window. The sound card here is the devices folder: each sound
    /// played is a sound-NNNN.wav there (speech also leaves the text spoken as sound-NNNN.txt).
    /// </summary>
    public class SoundTests
    {
        /// <summary>Runs <paramref name="play"/> with POS_DEVICES set to a new folder and returns the sound files made there within <paramref name="seconds"/>.</summary>
        private static string[] Played(Action<Frmposcashier> play, int count, int seconds = 15)
        {
            string devices = Path.Combine(Path.GetTempPath(), "sound-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(devices);
            Environment.SetEnvironmentVariable("POS_DEVICES", devices);
            try
            {
                play(new Frmposcashier("https://cashier.example"));
                string[] wavs = new string[0];
                // Polls every 100 ms, so 15 seconds gives up to 150 checks; a WAV of 44 bytes or
                // less is only a PCM header with no sound yet.
                for (int i = 0; i < seconds * 10 && wavs.Length < count; i++)
                {
                    Thread.Sleep(100);
                    wavs = Directory.GetFiles(devices, "sound-*.wav").Where(f => new FileInfo(f).Length > 44).OrderBy(f => f).ToArray();
                }
                Thread.Sleep(500);
                // Lists the .txt files too, sorted by name so that the NNNN numbering gives the
                // order played.
                return Directory.GetFiles(devices, "sound-*").OrderBy(f => f).ToArray();
            }
            finally
            {
                // Cleared in finally so that later tests fall back to the program's folder even
                // when play throws.
                Environment.SetEnvironmentVariable("POS_DEVICES", null);
            }
        }

        [Fact]
        public void SpeakReadsTheChangedTextsInOrder()
        {
            string[] files = Played(form => { form.Speak("A-12 号"); form.Speak("B#3"); }, 2);

            Assert.Equal(new[] { "sound-0001.txt", "sound-0001.wav", "sound-0002.txt", "sound-0002.wav" }, files.Select(Path.GetFileName));
            Assert.Equal("A杠12、号", File.ReadAllText(files[0]));
            Assert.Equal("B号3", File.ReadAllText(files[2]));
        }

        [Fact]
        public void EmptyMessageSpeaksNothing()
        {
            // No WAV ever arrives here, so the poll runs its full 2 seconds before the check.
            Assert.Empty(Played(form => { form.Speak(""); form.Speak("  "); }, 1, 2));
        }

        [Fact]
        public void SoundMp3PlaysTheServedFile()
        {
            using (var server = new StubServer())
            {
                // Makes a real spoken ding.wav and its MP3 in the server's root, for the window to
                // fetch.
                Process.Start(new ProcessStartInfo("sh", "-c \"espeak-ng -w ding.wav ding && lame --quiet ding.wav ding.mp3\"") { WorkingDirectory = server.Root, UseShellExecute = false }).WaitForExit();

                string[] files = Played(form => form.SoundMp3(server.Url + "/ding.mp3"), 1);

                Assert.Equal("sound-0001.wav", Path.GetFileName(files.Single()));
                // Half the source WAV's size is the bar, so a truncated or header-only file fails.
                Assert.True(new FileInfo(files[0]).Length > new FileInfo(Path.Combine(server.Root, "ding.wav")).Length / 2);
            }
        }
    }
}
