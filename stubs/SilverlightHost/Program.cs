// Example of the Silverlight plug-in's part (the stand-in's host): creates the application class of
// a web part's assembly, raises Startup with the initParams the server part rendered, runs the
// dispatcher queue and the network completions until the page is idle, and prints the visual tree
// each time it has changed. Usage:
//   SilverlightHost.exe <app assembly> "<initParams>" [page URL] [--event "<selectedItemChanged xml>"]...
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Silverlight.Stub;

namespace SilverlightHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: SilverlightHost.exe <app assembly> \"<initParams>\" [page URL] [--event \"<xml>\"]...");
                return 2;
            }
            var events = new List<string>();
            var rest = new List<string>();
            for (int i = 2; i < args.Length; i++)
            {
                if (args[i] == "--event" && i + 1 < args.Length)
                    events.Add(args[++i]);
                else
                    rest.Add(args[i]);
            }
            Run(Path.GetFullPath(args[0]), ParseInitParams(args[1]), rest.Count > 0 ? rest[0] : "http://127.0.0.1/default.aspx", events, Console.Out);
            return 0;
        }

        /// <summary>
        /// The plug-in's reading of initParams: pairs split at ',', each at its first '='.
        /// </summary>
        public static IDictionary<string, string> ParseInitParams(string initParams)
        {
            var result = new Dictionary<string, string>();
            foreach (string pair in initParams.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                    result[pair.Substring(0, equals).Trim()] = pair.Substring(equals + 1);
            }
            return result;
        }

        public static void Run(string appAssembly, IDictionary<string, string> initParams, string pageUrl, IEnumerable<string> events, TextWriter output)
        {
            string folder = Path.GetDirectoryName(appAssembly);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string candidate = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(candidate) ? Assembly.LoadFrom(candidate) : null;
            };

            PluginHost.Reset();
            PluginHost.SetDocumentUri(new Uri(pageUrl));
            if (initParams.ContainsKey("webPartId"))
                PluginHost.AddElement(initParams["webPartId"]);
            // The page functions the server parts register: each calls every plug-in's LayoutRoot.
            PluginHost.DefineFunction("selectedItemChanged", a => CallScriptable("OnSelectedItemChanged", a));
            PluginHost.DefineFunction("requestMasterState", a => CallScriptable("OnRequestMasterState", a));

            Type appType = Assembly.LoadFrom(appAssembly).GetTypes().First(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
            var app = (Application)Activator.CreateInstance(appType);
            PluginHost.Start(app, initParams);
            if (app.RootVisual is FrameworkElement)
                PluginHost.RaiseLoaded((FrameworkElement)app.RootVisual);

            var watch = Stopwatch.StartNew();
            string last = RunUntilSettled(app, null, output, watch);
            foreach (string e in events)
            {
                output.WriteLine("=== selectedItemChanged " + e);
                PluginHost.Dispatcher.BeginInvoke(() => CallScriptable("OnSelectedItemChanged", new object[] { e }));
                last = RunUntilSettled(app, last, output, watch);
            }
        }

        private static object CallScriptable(string method, object[] args)
        {
            foreach (object target in PluginHost.ScriptableObjects.Values.ToList())
            {
                MethodInfo m = target.GetType().GetMethod(method);
                if (m != null)
                    m.Invoke(target, args);
            }
            return null;
        }

        /// <summary>
        /// Runs the queue in short slices and prints the tree whenever it changed, until it has stayed
        /// the same for three seconds (network completions arrive on other threads).
        /// </summary>
        private static string RunUntilSettled(Application app, string last, TextWriter output, Stopwatch watch)
        {
            var quiet = Stopwatch.StartNew();
            while (quiet.Elapsed < TimeSpan.FromSeconds(3) && watch.Elapsed < TimeSpan.FromMinutes(2))
            {
                PluginHost.RunUntilIdle(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(1));
                string tree = Print(app);
                if (tree != last)
                {
                    output.WriteLine("--- {0:0.0}s", watch.Elapsed.TotalSeconds);
                    output.Write(tree);
                    last = tree;
                    quiet.Restart();
                }
            }
            return last;
        }

        /// <summary>
        /// The visual tree, the open pop-ups, then each element built from XAML that is not in them
        /// (such as a part's view whose place the licence message has taken).
        /// </summary>
        public static string Print(Application app)
        {
            var text = new StringBuilder();
            var shown = new HashSet<object>();
            Print(app.RootVisual, 0, text, shown);
            foreach (ChildWindow window in PluginHost.OpenWindows)
            {
                text.AppendLine("(pop-up)");
                Print(window, 1, text, shown);
            }
            foreach (FrameworkElement component in PluginHost.Components.Where(c => !shown.Contains(c)).ToList())
            {
                text.AppendLine("(built, not shown)");
                Print(component, 1, text, shown);
            }
            return text.ToString();
        }

        private static void Print(object element, int depth, StringBuilder text, HashSet<object> shown)
        {
            if (element == null || !shown.Add(element))
                return;
            text.Append(new string(' ', depth * 2)).Append(element.GetType().Name);
            var framework = element as FrameworkElement;
            if (framework != null && !string.IsNullOrEmpty(framework.Name))
                text.Append(" #").Append(framework.Name);
            if (element is TextBlock)
                text.AppendFormat(" Text=\"{0}\"", ((TextBlock)element).Text);
            if (element is UIElement && ((UIElement)element).Visibility != Visibility.Visible)
                text.Append(" Visibility=").Append(((UIElement)element).Visibility);
            text.AppendLine();
            if (element is DependencyObject && ToolTipService.GetToolTip((DependencyObject)element) != null)
            {
                text.Append(new string(' ', depth * 2 + 2)).AppendLine("(tool tip)");
                Print(ToolTipService.GetToolTip((DependencyObject)element), depth + 2, text, shown);
            }
            foreach (object child in PluginHost.Children(element))
                if (!(child is string))
                    Print(child, depth + 1, text, shown);
        }
    }
}
