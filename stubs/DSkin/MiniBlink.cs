// Stand-in for the DSkin browser (MiniBlinkForm and its page binding), which is not to be had here.
// No page is fetched or drawn. What the site's script would do arrives as lines on the program's
// standard input, to the MiniBlinkForm shown last:
//   Name(arg, arg, ...)      calls the [JSFunction] method Name (arguments as JSON values) on the UI
//                            thread, on the page bound now if it has that method, else on the form,
//                            and prints "Name => value";
//   location.href = "url"    sets Url, which binds the page class named by the URL's file name
//                            (the page then reads the class's MiniBlinkCollections: SaveChanges);
//   window.close()           closes the form.
// Loading a URL prints "url: url"; InvokeJS(script) prints "js: script"; MiniBlinkCollection.SaveChanges()
// prints "js: Name = [json]".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DSkin.DirectUI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DSkin.DirectUI
{
    /// <summary>页面类所在的程序集和命名空间</summary>
    public static class MiniblinkPInvoke
    {
        public static Dictionary<string, Assembly> ResourceAssemblys = new Dictionary<string, Assembly>();
        public static string PageNameSpace;
    }
}

namespace DSkin.Forms
{
    /// <summary>标记可由页面脚本调用的方法</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class JSFunctionAttribute : Attribute
    {
    }

    /// <summary>页面的后台类：浏览器显示同名页面时，其 [JSFunction] 方法供页面脚本调用</summary>
    public class MiniBlinkPage
    {
        public MiniBlinkForm Form { get; internal set; }

        /// <summary>页面载入（绑定到窗体）前没有脚本可调用</summary>
        public object InvokeJS(string js)
        {
            // Before a page is bound to a form this returns null. After that, WriteScript only
            // prints the script and still returns null, where a real browser would run it.
            return Form == null ? null : MiniBlinkForm.WriteScript(js);
        }
    }

    /// <summary>与页面脚本中同名变量同步的集合</summary>
    public class MiniBlinkCollection<T> : List<T>
    {
        private readonly MiniBlinkPage page;
        private readonly string name;

        public MiniBlinkCollection(MiniBlinkPage page, string name)
        {
            this.page = page;
            this.name = name;
        }

        /// <summary>把集合交给页面</summary>
        public void SaveChanges()
        {
            page.InvokeJS(name + " = " + JsonConvert.SerializeObject(this));
        }
    }

    public class MiniBlinkForm : Form
    {
        private static readonly object consoleLock = new object();
        private static readonly List<MiniBlinkForm> shown = new List<MiniBlinkForm>();
        private static Thread reader;
        private static readonly Regex callPattern = new Regex(@"^\s*([A-Za-z_][A-Za-z0-9_]*)\s*\((.*)\)\s*;?\s*$", RegexOptions.Singleline);
        private static readonly Regex hrefPattern = new Regex(@"^\s*(?:window\.)?location\.href\s*=\s*[""'](.*)[""']\s*;?\s*$");

        private string url;

        /// <summary>当前绑定的页面类，页面不对应类时为 null</summary>
        public MiniBlinkPage Page { get; private set; }

        /// <summary>页面缩放：这里不缩放</summary>
        public float ZoomFactor { get { return 1; } }

        static MiniBlinkForm()
        {
            try
            {
                // 页面的文字是 UTF-8；区域设置没有字符集时 Mono 的控制台是 ASCII
                if (Console.OutputEncoding.WebName != "utf-8")
                    Console.OutputEncoding = new UTF8Encoding(false);
                if (Console.InputEncoding.WebName != "utf-8")
                    Console.InputEncoding = new UTF8Encoding(false);
            }
            catch
            {
            }
        }

        public MiniBlinkForm(string url)
        {
            Url = url;
        }

        /// <summary>页面地址；设置时绑定同名的页面类</summary>
        public string Url
        {
            get { return url; }
            set
            {
                url = value;
                lock (consoleLock)
                {
                    Console.WriteLine("url: " + value);
                }
                Page = CreatePage(value);
                if (Page != null)
                {
                    Page.Form = this;
                    // 页面载入后读取页面类的集合
                    foreach (PropertyInfo property in Page.GetType().GetProperties())
                    {
                        // Every public, non-indexed property whose type has a SaveChanges method,
                        // such as a MiniBlinkCollection, is saved each time Url binds a page. This
                        // stands in for the page reading those collections.
                        MethodInfo save = property.PropertyType.GetMethod("SaveChanges");
                        if (save != null && property.GetIndexParameters().Length == 0)
                            save.Invoke(property.GetValue(Page, null), null);
                    }
                }
            }
        }

        public object InvokeJS(string js)
        {
            return WriteScript(js);
        }

        internal static object WriteScript(string js)
        {
            lock (consoleLock)
            {
                Console.WriteLine("js: " + js);
            }
            return null;
        }

        private static MiniBlinkPage CreatePage(string url)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(MiniblinkPInvoke.PageNameSpace))
                return null;
            string path = url.Split('?', '#')[0];
            string file = path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            int dot = file.LastIndexOf('.');
            string name = dot > 0 ? file.Substring(0, dot) : file;
            if (name.Length == 0)
                return null;
            foreach (Assembly assembly in MiniblinkPInvoke.ResourceAssemblys.Values)
            {
                Type type = assembly.GetType(MiniblinkPInvoke.PageNameSpace + "." + name, false, true);
                if (type != null && typeof(MiniBlinkPage).IsAssignableFrom(type))
                    return (MiniBlinkPage)Activator.CreateInstance(type);
            }
            return null;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            lock (shown)
            {
                shown.Remove(this);
                if (Visible)
                    shown.Add(this);
            }
            if (Visible)
                StartReader();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            lock (shown)
            {
                shown.Remove(this);
            }
            base.OnFormClosed(e);
        }

        private static void StartReader()
        {
            lock (shown)
            {
                if (reader != null)
                    return;
                reader = new Thread(ReadInput);
                reader.IsBackground = true;
                reader.Start();
            }
        }

        /// <summary>逐行读取标准输入，交给最后显示的窗体</summary>
        private static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                MiniBlinkForm form;
                lock (shown)
                {
                    form = shown.LastOrDefault(f => !f.IsDisposed);
                }
                if (form == null)
                    continue;
                string input = line;
                try
                {
                    form.Invoke(new MethodInvoker(() => form.Run(input)));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("error: " + ex.Message);
                }
            }
        }

        /// <summary>执行页面脚本的一行</summary>
        private void Run(string line)
        {
            string trimmed = line.Trim();
            if (trimmed == "window.close()" || trimmed == "window.close();")
            {
                Close();
                return;
            }
            Match href = hrefPattern.Match(trimmed);
            if (href.Success)
            {
                Url = href.Groups[1].Value;
                return;
            }
            Match call = callPattern.Match(trimmed);
            if (!call.Success)
            {
                Console.Error.WriteLine("error: not understood: " + line);
                return;
            }
            string name = call.Groups[1].Value;
            // The text between the parentheses is parsed as one JSON array. For example,
            // Save({"a":1}, 2) gives two arguments, and the method is then chosen by name and that
            // count.
            JArray args = JArray.Parse("[" + call.Groups[2].Value + "]");
            object target = Page;
            MethodInfo method = FindMethod(Page, name, args.Count);
            if (method == null)
            {
                target = this;
                method = FindMethod(this, name, args.Count);
            }
            if (method == null)
            {
                Console.Error.WriteLine("error: no [JSFunction] " + name + " with " + args.Count + " arguments");
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                values[i] = args[i].Type == JTokenType.Null ? null : args[i].ToObject(parameters[i].ParameterType);
            object result;
            try
            {
                result = method.Invoke(target, values);
            }
            catch (TargetInvocationException ex)
            {
                lock (consoleLock)
                {
                    Console.WriteLine(name + " threw " + ex.InnerException.GetType().Name + ": " + ex.InnerException.Message);
                }
                return;
            }
            string text;
            if (method.ReturnType == typeof(void))
                text = "undefined";
            else if (result is string)
                text = (string)result;
            else
                text = JsonConvert.SerializeObject(result);
            lock (consoleLock)
            {
                Console.WriteLine(name + " => " + text);
            }
        }

        private static MethodInfo FindMethod(object target, string name, int count)
        {
            if (target == null)
                return null;
            return target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count
                    && m.GetCustomAttributes(typeof(JSFunctionAttribute), true).Length > 0);
        }
    }
}
