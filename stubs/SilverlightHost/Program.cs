// Example of the Silverlight plug-in's part (the stand-in's host): creates the application class of
// a web part's assembly, raises Startup with the initParams the server part rendered, runs the
// dispatcher queue and the network completions until the page is idle, and prints the visual tree
// each time it has changed. Usage:
//   SilverlightHost.exe <app assembly> "<initParams>" [page URL] [--event "<selectedItemChanged xml>"] [--click "<text>"] [--link "<uri>"]...
// Each call the part makes to a page function is printed with its arguments. --click raises a
// click on the first element whose printed line holds the text (a data point, a button). --link
// raises a click on that link of an item of each PivotViewer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Globalization;
using System.Windows.Media.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Silverlight.Stub;
using System.Windows.Pivot;
using Microsoft.SilverlightMediaFramework.Core;
using Microsoft.SilverlightMediaFramework.Core.Media;
using Visifire.Charts;

namespace SilverlightHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: SilverlightHost.exe <app assembly> \"<initParams>\" [page URL] [--event \"<xml>\"] [--click \"<text>\"] [--link \"<uri>\"]...");
                return 2;
            }
            var events = new List<string>();
            var rest = new List<string>();
            for (int i = 2; i < args.Length; i++)
            {
                if ((args[i] == "--event" || args[i] == "--click" || args[i] == "--link") && i + 1 < args.Length)
                    events.Add(args[i] == "--click" ? ClickPrefix + args[++i] : args[i] == "--link" ? LinkPrefix + args[++i] : args[++i]);
                else
                    rest.Add(args[i]);
            }
            Run(Path.GetFullPath(args[0]), ParseInitParams(args[1]), rest.Count > 0 ? rest[0] : "http://127.0.0.1/default.aspx", events, Console.Out);
            return 0;
        }

        /// <summary>
        /// The plug-in's reading of initParams: pairs split at ',', each at its first '='.
        /// </summary>
        // A --click among the events, told from an --event's XML by this prefix.
        private const string ClickPrefix = "\u0001click:";
        private const string LinkPrefix = "\u0001link:";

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
            // The page functions the server parts register: selectedItemChanged and requestMasterState
            // call every plug-in's LayoutRoot; Selector's keep a value in the page's local store under
            // its persistStateId, and popitSelector shows an alert. Each call is printed.
            DefinePageFunction(output, "selectedItemChanged", a => CallScriptable("OnSelectedItemChanged", a));
            DefinePageFunction(output, "requestMasterState", a => CallScriptable("OnRequestMasterState", a));
            var localStore = new Dictionary<string, object>();
            string storeKey;
            initParams.TryGetValue("persistStateId", out storeKey);
            storeKey = storeKey ?? string.Empty;
            DefinePageFunction(output, "localStoreSetValue", a => localStore[storeKey] = a.Length > 0 ? a[0] : null);
            DefinePageFunction(output, "localStoreGetValue", a => localStore.ContainsKey(storeKey) ? localStore[storeKey] : null);
            DefinePageFunction(output, "popitSelector", a => null);

            Type appType = Assembly.LoadFrom(appAssembly).GetTypes().First(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
            var app = (Application)Activator.CreateInstance(appType);
            PluginHost.Start(app, initParams);
            _startContent = app.RootVisual is UserControl ? ((UserControl)app.RootVisual).Content : null;
            if (app.RootVisual is FrameworkElement)
                PluginHost.RaiseLoaded((FrameworkElement)app.RootVisual);

            var watch = Stopwatch.StartNew();
            string last = RunUntilSettled(app, null, output, watch);
            foreach (string e in events)
            {
                if (e.StartsWith(ClickPrefix))
                {
                    string text = e.Substring(ClickPrefix.Length);
                    output.WriteLine("=== click " + text);
                    PluginHost.Dispatcher.BeginInvoke(() => Click(app, text));
                }
                else if (e.StartsWith(LinkPrefix))
                {
                    var link = new Uri(e.Substring(LinkPrefix.Length));
                    output.WriteLine("=== link " + link);
                    PluginHost.Dispatcher.BeginInvoke(() => ClickLink(app, link));
                }
                else
                {
                    output.WriteLine("=== selectedItemChanged " + e);
                    PluginHost.Dispatcher.BeginInvoke(() => CallScriptable("OnSelectedItemChanged", new object[] { e }));
                }
                last = RunUntilSettled(app, last, output, watch);
            }
        }

        private static void DefinePageFunction(TextWriter output, string name, Func<object[], object> body)
        {
            PluginHost.DefineFunction(name, args =>
            {
                output.WriteLine(">>> page call {0}({1})", name, string.Join(", ", args.Select(a => a == null ? "null" : "\"" + a + "\"")));
                return body(args);
            });
        }

        /// <summary>Raises a click on the first printed element whose line holds the text.</summary>
        private static void Click(Application app, string text)
        {
            var lines = new List<KeyValuePair<object, string>>();
            Print(app, lines);
            object target = lines.Where(l => l.Value.Contains(text)).Select(l => l.Key).FirstOrDefault();
            if (!(target is UIElement))
                throw new InvalidOperationException("No element to click shows \"" + text + "\".");
            PluginHost.RaiseMouseLeftButtonDown((UIElement)target);
        }

        /// <summary>Raises LinkClicked on each printed PivotViewer, as a click on an item's link does.</summary>
        private static void ClickLink(Application app, Uri link)
        {
            var lines = new List<KeyValuePair<object, string>>();
            Print(app, lines);
            foreach (PivotViewer viewer in lines.Select(l => l.Key).OfType<PivotViewer>().ToList())
                viewer.RaiseLinkClicked(link);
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
            var lines = new List<KeyValuePair<object, string>>();
            Print(app, lines);
            var text = new StringBuilder();
            foreach (var line in lines)
                text.AppendLine(line.Value);
            return text.ToString();
        }

        /// <summary>The printed lines, each with the element it shows (null for a heading).</summary>
        private static void Print(Application app, List<KeyValuePair<object, string>> lines)
        {
            var shown = new HashSet<object>();
            Print(app.RootVisual, 0, lines, shown);
            foreach (ChildWindow window in PluginHost.OpenWindows)
            {
                lines.Add(new KeyValuePair<object, string>(null, "(pop-up)"));
                Print(window, 1, lines, shown);
            }
            foreach (FrameworkElement component in PluginHost.Components.Where(c => !shown.Contains(c)).ToList())
            {
                lines.Add(new KeyValuePair<object, string>(null, "(built, not shown)"));
                Print(component, 1, lines, shown);
            }
            // The view a part built in code at startup, whose place the licence message has taken.
            if (_startContent != null && !shown.Contains(_startContent))
            {
                lines.Add(new KeyValuePair<object, string>(null, "(built, not shown)"));
                Print(_startContent, 1, lines, shown);
            }
        }

        // The root's content right after Startup.
        private static UIElement _startContent;

        private static void Print(object element, int depth, List<KeyValuePair<object, string>> lines, HashSet<object> shown)
        {
            if (element == null || (!(element is string) && !shown.Add(element)))
                return;
            var text = new StringBuilder();
            text.Append(new string(' ', depth * 2)).Append(element.GetType().Name);
            var framework = element as FrameworkElement;
            if (framework != null && !string.IsNullOrEmpty(framework.Name))
                text.Append(" #").Append(framework.Name);
            if (element is TextBlock)
                text.AppendFormat(" Text=\"{0}\"", ((TextBlock)element).Text);
            if (element is string)
                text.AppendFormat(" \"{0}\"", element);
            if (element is UIElement && ((UIElement)element).Visibility != Visibility.Visible)
                text.Append(" Visibility=").Append(((UIElement)element).Visibility);
            PrintValues(element, text);
            lines.Add(new KeyValuePair<object, string>(element, text.ToString()));
            if (element is DependencyObject && ToolTipService.GetToolTip((DependencyObject)element) != null)
            {
                lines.Add(new KeyValuePair<object, string>(null, new string(' ', depth * 2 + 2) + "(tool tip)"));
                Print(ToolTipService.GetToolTip((DependencyObject)element), depth + 2, lines, shown);
            }
            foreach (object child in Children(element))
                if (!(child is string) || element is ItemsControl)
                    Print(child, depth + 1, lines, shown);
        }

        /// <summary>The values of third-party controls that show the app's result.</summary>
        private static void PrintValues(object element, StringBuilder text)
        {
            if (element is Chart)
                text.AppendFormat(" View3D={0}", ((Chart)element).View3D);
            else if (element is Title)
                text.AppendFormat(" Text=\"{0}\"", ((Title)element).Text);
            else if (element is DataSeries)
                text.AppendFormat(" RenderAs={0}", ((DataSeries)element).RenderAs);
            else if (element is DataPoint)
            {
                var point = (DataPoint)element;
                text.AppendFormat(CultureInfo.InvariantCulture, " YValue={0} LabelText=\"{1}\" LegendText=\"{2}\" ToolTipText=\"{3}\" Color={4}", point.YValue, point.LabelText, point.LegendText, point.ToolTipText, point.Color);
                if (point.Exploded == true)
                    text.Append(" Exploded");
            }
            else if (element is Legend)
                text.AppendFormat(" Enabled={0}", ((Legend)element).Enabled);
            else if (element is Axis)
                text.AppendFormat(" Title=\"{0}\" IntervalType={1} ValueFormatString=\"{2}\"", ((Axis)element).Title, ((Axis)element).IntervalType, ((Axis)element).ValueFormatString);
            else if (element is TrendLine)
                text.AppendFormat(CultureInfo.InvariantCulture, " Value={0} LineStyle={1}", ((TrendLine)element).Value, ((TrendLine)element).LineStyle);
            else if (element is SMFPlayer)
                text.AppendFormat(" AutoPlay={0} PlayerGraphVisibility={1} PlaylistVisibility={2}", ((SMFPlayer)element).AutoPlay, ((SMFPlayer)element).PlayerGraphVisibility, ((SMFPlayer)element).PlaylistVisibility);
            else if (element is PlaylistItem)
                text.AppendFormat(" Title=\"{0}\" MediaSource={1} DeliveryMethod={2}", ((PlaylistItem)element).Title, ((PlaylistItem)element).MediaSource.AbsoluteUri, ((PlaylistItem)element).DeliveryMethod);
            else if (element is PivotViewer)
                text.AppendFormat(" Collection=\"{0}\"", ((PivotViewer)element).CollectionUri);
            else if (element is TabItem)
                text.AppendFormat(" Header=\"{0}\"", ((TabItem)element).Header);
            else if (element is Image && ((Image)element).Source is BitmapImage)
                text.AppendFormat(" Source={0}", ((BitmapImage)((Image)element).Source).UriSource);
            if (element is DataPoint && ((DataPoint)element).XValue is DateTime)
                text.AppendFormat(" XValue={0:yyyy-MM-dd}", ((DataPoint)element).XValue);
            // Ids an element keeps for its click: a list of them, or a list of such lists.
            if (element is FrameworkElement && ((FrameworkElement)element).Tag is IEnumerable && !(((FrameworkElement)element).Tag is string))
                text.Append(" Tag=").Append(FormatList((IEnumerable)((FrameworkElement)element).Tag));
        }

        private static string FormatList(IEnumerable list)
        {
            return "[" + string.Join(",", list.Cast<object>().Select(o => o is IEnumerable && !(o is string) ? FormatList((IEnumerable)o) : o)) + "]";
        }

        /// <summary>The stand-in's children, then what third-party controls hold.</summary>
        private static IEnumerable<object> Children(object element)
        {
            var chart = element as Chart;
            if (chart != null)
                return chart.Titles.Cast<object>().Concat(chart.Series).Concat(chart.Legends).Concat(chart.AxesX).Concat(chart.AxesY).Concat(chart.TrendLines);
            if (element is DataSeries)
                return ((DataSeries)element).DataPoints;
            if (element is SMFPlayer)
                return ((SMFPlayer)element).Playlist;
            return PluginHost.Children(element);
        }
    }
}
