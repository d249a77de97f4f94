using System;
using System.IO;
using DSkin.DirectUI;
using DSkin.Forms;

namespace poscashier.Tests
{
    /// <summary>
    /// The browser stand-in as the tests use it: a page bound as location.href binds it, and what the page is sent.
    /// </summary>
    public static class Browser
    {
        /// <summary>The page class of <paramref name="file"/>, bound to a browser window (as Program.DoMain sets up the pages).</summary>
        public static T Page<T>(string file) where T : MiniBlinkPage
        {
            MiniblinkPInvoke.ResourceAssemblys["poscashier"] = typeof(Frmposcashier).Assembly;
            MiniblinkPInvoke.PageNameSpace = "poscashier.pages";
            return (T)new MiniBlinkForm(file).Page;
        }

        /// <summary>Runs <paramref name="job"/> and returns what it printed (the js: lines the page is sent).</summary>
        public static string Captured(Action job)
        {
            // The browser stand-in may set the console's encoding once, which replaces Console.Out: let it do so first.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MiniBlinkForm).TypeHandle);
            TextWriter before = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                job();
            }
            finally
            {
                Console.SetOut(before);
            }
            return output.ToString();
        }
    }
}
