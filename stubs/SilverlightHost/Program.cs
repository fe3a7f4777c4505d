// Example of the Silverlight plug-in's part (the stand-in's host): creates the application class of
// a web part's assembly, raises Startup with the initParams the server part rendered, runs the
// dispatcher queue and the network completions until the page is idle, and prints the visual tree
// each time it has changed. Usage:
//   SilverlightHost.exe <app assembly> "<initParams>" [page URL] [--part <app assembly> "<initParams>"]...
//       [--event "<selectedItemChanged xml>"] [--click "<text>"] [--link "<uri>"] [--select "<item>"] [--key "<key> <text>"]...
// Each call the part makes to a page function is printed with its arguments. --click raises a
// click on the first element whose printed line holds the text (a data point, a button);
// "<text>@x,y" clicks at that point (else at 0,0). --link raises a click on that link of an item
// of each PivotViewer. --select chooses that item in the
// first selector (combo box) that holds it. --key presses a key (Escape) on the first element whose
// printed line holds the text. Each --part adds another part to the page: each part
// runs in its own application domain (its own plug-in), the page functions reach every part, and
// each tree is printed under its part's number.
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
using Telerik.Windows.Controls;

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
            var parts = new List<string[]> { new[] { Path.GetFullPath(args[0]), args[1] } };
            for (int i = 2; i < args.Length; i++)
            {
                if (args[i] == "--part" && i + 2 < args.Length)
                {
                    parts.Add(new[] { Path.GetFullPath(args[i + 1]), args[i + 2] });
                    i += 2;
                }
                else if ((args[i] == "--event" || args[i] == "--click" || args[i] == "--link" || args[i] == "--select" || args[i] == "--key") && i + 1 < args.Length)
                    events.Add(args[i] == "--click" ? ClickPrefix + args[++i] : args[i] == "--key" ? KeyPrefix + args[++i] : args[i] == "--link" ? LinkPrefix + args[++i] : args[i] == "--select" ? SelectPrefix + args[++i] : args[++i]);
                else
                    rest.Add(args[i]);
            }
            string pageUrl = rest.Count > 0 ? rest[0] : "http://127.0.0.1/default.aspx";
            // An app's ServiceReferences.ClientConfig (its WCF endpoints) is the configuration of
            // the domain it runs in.
            string clientConfig = Path.Combine(Path.GetDirectoryName(parts[0][0]), "ServiceReferences.ClientConfig");
            if (File.Exists(clientConfig) && AppDomain.CurrentDomain.SetupInformation.ConfigurationFile != clientConfig)
                return AppDomain.CreateDomain("plug-in", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = clientConfig })
                                .ExecuteAssembly(typeof(Program).Assembly.Location, args);
            if (parts.Count == 1)
                Run(parts[0][0], ParseInitParams(parts[0][1]), pageUrl, events, Console.Out);
            else
                Page.Run(parts, pageUrl, events, Console.Out);
            return 0;
        }

        /// <summary>
        /// The plug-in's reading of initParams: pairs split at ',', each at its first '='.
        /// </summary>
        // A --click among the events, told from an --event's XML by this prefix.
        private const string ClickPrefix = "\u0001click:";
        private const string LinkPrefix = "\u0001link:";
        private const string SelectPrefix = "\u0001select:";
        private const string KeyPrefix = "\u0001key:";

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
            Application app = StartApp(appAssembly, initParams, pageUrl, output, null);
            var watch = Stopwatch.StartNew();
            string last = RunUntilSettled(app, null, output, watch);
            foreach (string e in events)
            {
                output.WriteLine(Heading(e));
                PluginHost.Dispatcher.BeginInvoke(() => Act(app, e));
                last = RunUntilSettled(app, last, output, watch);
            }
        }

        internal static string HeadingOf(string e) { return Heading(e); }

        internal static bool ActOn(Application app, string e) { return Act(app, e); }

        internal static void CallScriptableMethod(string method, string arg) { CallScriptable(method, new object[] { arg }); }

        /// <summary>An action on a page of several parts: an event goes to every part, the others to the first part they act on.</summary>
        internal static void SendAction(List<PartRunner> parts, string e)
        {
            bool toAll = !(e.StartsWith(ClickPrefix) || e.StartsWith(SelectPrefix) || e.StartsWith(KeyPrefix));
            foreach (PartRunner part in parts)
                if (part.Act(e) && !toAll)
                    return;
        }

        private static string Heading(string e)
        {
            if (e.StartsWith(ClickPrefix))
                return "=== click " + e.Substring(ClickPrefix.Length);
            if (e.StartsWith(LinkPrefix))
                return "=== link " + new Uri(e.Substring(LinkPrefix.Length));
            if (e.StartsWith(SelectPrefix))
                return "=== select " + e.Substring(SelectPrefix.Length);
            if (e.StartsWith(KeyPrefix))
                return "=== key " + e.Substring(KeyPrefix.Length);
            return "=== selectedItemChanged " + e;
        }

        /// <summary>Does an --event, --click, --link or --select on the app (on the UI thread); false when it had nothing to act on.</summary>
        private static bool Act(Application app, string e)
        {
            if (e.StartsWith(ClickPrefix))
                return Click(app, e.Substring(ClickPrefix.Length));
            if (e.StartsWith(LinkPrefix))
                ClickLink(app, new Uri(e.Substring(LinkPrefix.Length)));
            else if (e.StartsWith(SelectPrefix))
                return Select(app, e.Substring(SelectPrefix.Length));
            else if (e.StartsWith(KeyPrefix))
                return Key(app, e.Substring(KeyPrefix.Length));
            else
                CallScriptable("OnSelectedItemChanged", new object[] { e });
            return true;
        }

        /// <summary>
        /// Sets up the page (its address, the part's element, the page functions: each call printed,
        /// and sent to <paramref name="page"/> when the part shares a page with others), creates the
        /// app, raises Startup with the initParams and Loaded.
        /// </summary>
        internal static Application StartApp(string appAssembly, IDictionary<string, string> initParams, string pageUrl, TextWriter output, PartPage page)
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
            // its persistStateId, popitSelector shows an alert, TreeList's localStore keeps its
            // argument under 'ClickThrough', and SharePoint's createNewDocumentWithProgID (a new
            // document from a template) only returns. Each call is printed.
            string storeKey;
            initParams.TryGetValue("persistStateId", out storeKey);
            storeKey = storeKey ?? string.Empty;
            if (page == null)
            {
                DefinePageFunction(output, "selectedItemChanged", a => CallScriptable("OnSelectedItemChanged", a));
                DefinePageFunction(output, "requestMasterState", a => CallScriptable("OnRequestMasterState", a));
                var localStore = new Dictionary<string, object>();
                DefinePageFunction(output, "localStoreSetValue", a => localStore[storeKey] = a.Length > 0 ? a[0] : null);
                DefinePageFunction(output, "localStoreGetValue", a => localStore.ContainsKey(storeKey) ? localStore[storeKey] : null);
                DefinePageFunction(output, "popitSelector", a => null);
                DefinePageFunction(output, "createNewDocumentWithProgID", a => null);
                DefinePageFunction(output, "localStore", a => localStore["ClickThrough"] = a.Length > 0 ? a[0] : null);
            }
            else
                foreach (string name in new[] { "selectedItemChanged", "requestMasterState", "localStoreSetValue", "localStoreGetValue", "popitSelector", "localStore", "createNewDocumentWithProgID" })
                {
                    string function = name;
                    PluginHost.DefineFunction(function, a => page.Call(function, storeKey, a.Select(v => v == null ? null : v.ToString()).ToArray()));
                }

            Type appType = Assembly.LoadFrom(appAssembly).GetTypes().First(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
            var app = (Application)Activator.CreateInstance(appType);
            PluginHost.Start(app, initParams);
            _startContent = app.RootVisual is UserControl ? ((UserControl)app.RootVisual).Content : null;
            if (app.RootVisual is FrameworkElement)
                PluginHost.RaiseLoaded((FrameworkElement)app.RootVisual);
            return app;
        }

        private static void DefinePageFunction(TextWriter output, string name, Func<object[], object> body)
        {
            PluginHost.DefineFunction(name, args =>
            {
                output.WriteLine(">>> page call {0}({1})", name, string.Join(", ", args.Select(a => a == null ? "null" : "\"" + a + "\"")));
                return body(args);
            });
        }

        /// <summary>Raises a click on the first printed element whose line holds the text: a button is clicked, another element gets MouseLeftButtonDown (at x,y after an '@').</summary>
        private static bool Click(Application app, string text)
        {
            var point = System.Text.RegularExpressions.Regex.Match(text, @"@(-?[\d.]+),(-?[\d.]+)$");
            if (point.Success)
                text = text.Substring(0, point.Index);
            var lines = new List<KeyValuePair<object, string>>();
            Print(app, lines);
            // A text (a check box's or button's content) stands for the element it is printed under
            // (the nearest line above it that is less indented); an element inside a button also
            // clicks the button.
            int index = lines.FindIndex(l => l.Value.Contains(text) && (l.Key is UIElement || l.Key is string));
            int indent = index < 0 ? 0 : lines[index].Value.Length - lines[index].Value.TrimStart().Length;
            if (index >= 0 && lines[index].Key is string)
                do index--;
                while (index >= 0 && !(lines[index].Key is UIElement && lines[index].Value.Length - lines[index].Value.TrimStart().Length < indent));
            object target = index < 0 ? null : lines[index].Key;
            if (target != null && !(target is System.Windows.Controls.Primitives.ButtonBase) && point.Success)
                PluginHost.RaiseMouse((UIElement)target, "down", new Point(double.Parse(point.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(point.Groups[2].Value, CultureInfo.InvariantCulture)));
            else if (target != null && !(target is System.Windows.Controls.Primitives.ButtonBase))
                PluginHost.RaiseMouseLeftButtonDown((UIElement)target);
            for (object element = target; element is FrameworkElement; element = ((FrameworkElement)element).Parent)
                if (element is System.Windows.Controls.Primitives.ButtonBase)
                {
                    PluginHost.Click((System.Windows.Controls.Primitives.ButtonBase)element);
                    break;
                }
            return target != null;
        }

        /// <summary>Presses the key ("Escape StackPanel #2 ") on the first printed element whose line holds the text after it.</summary>
        private static bool Key(Application app, string keyAndText)
        {
            int space = keyAndText.IndexOf(' ');
            var lines = new List<KeyValuePair<object, string>>();
            Print(app, lines);
            var target = lines.Where(l => l.Value.Contains(keyAndText.Substring(space + 1))).Select(l => l.Key).OfType<UIElement>().FirstOrDefault();
            if (target != null)
                PluginHost.RaiseKeyDown(target, (System.Windows.Input.Key)Enum.Parse(typeof(System.Windows.Input.Key), keyAndText.Substring(0, space)));
            return target != null;
        }

        /// <summary>Chooses the item in the first printed selector (combo box) that holds it, as the user does.</summary>
        private static bool Select(Application app, string item)
        {
            var lines = new List<KeyValuePair<object, string>>();
            Print(app, lines);
            var selector = lines.Select(l => l.Key).OfType<System.Windows.Controls.Primitives.Selector>().FirstOrDefault(c => c.Items.Cast<object>().Any(i => Convert.ToString(i) == item));
            if (selector != null)
                selector.SelectedItem = selector.Items.Cast<object>().First(i => Convert.ToString(i) == item);
            // Else a row of a printed grid that shows the item in a cell is added to the grid's selection.
            var grid = selector != null ? null : lines.Select(l => l.Key).OfType<RadGridView>().FirstOrDefault(g => g.Rows.Any(r => r.Cells.Any(c => Convert.ToString(c.Value) == item)));
            if (grid != null)
                grid.SelectedItems.Add(grid.Rows.First(r => r.Cells.Any(c => Convert.ToString(c.Value) == item)).Item);
            return selector != null || grid != null;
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
        /// the same for three seconds with no Lists.asmx call pending (network completions arrive on
        /// other threads).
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
                else if (PluginHost.PendingOperations > 0)
                    quiet.Restart();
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
            foreach (FrameworkElement component in PluginHost.Components.ToList())
            {
                // Checked as it goes: a control built inside an earlier one is printed there, with no heading of its own.
                if (shown.Contains(component))
                    continue;
                lines.Add(new KeyValuePair<object, string>(null, "(built, not shown)"));
                Print(component, 1, lines, shown);
            }
            // The view a control's XAML built, whose place the licence message has taken.
            foreach (UIElement built in PluginHost.BuiltContents.Values.Where(c => c != null && !shown.Contains(c)).ToList())
            {
                lines.Add(new KeyValuePair<object, string>(null, "(built, not shown)"));
                Print(built, 1, lines, shown);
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
                if (!(child is string) || element is ItemsControl || element is ContentControl)
                    Print(child, depth + 1, lines, shown);
        }

        /// <summary>The values of third-party controls that show the app's result.</summary>
        private static void PrintValues(object element, StringBuilder text)
        {
            PrintMapValues(element, text);
            // A place on a canvas (a flow chart's cell), and a line's ends.
            if (element is DependencyObject && PluginHost.Attached((DependencyObject)element, "Canvas.Left") != null)
                text.AppendFormat(CultureInfo.InvariantCulture, " Left={0} Top={1}", PluginHost.Attached((DependencyObject)element, "Canvas.Left"), PluginHost.Attached((DependencyObject)element, "Canvas.Top"));
            if (element is System.Windows.Shapes.Line)
            {
                var line = (System.Windows.Shapes.Line)element;
                text.AppendFormat(CultureInfo.InvariantCulture, " X1={0} Y1={1} X2={2} Y2={3}", line.X1, line.Y1, line.X2, line.Y2);
            }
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
            else if (element is System.Windows.Controls.Primitives.Selector && ((System.Windows.Controls.Primitives.Selector)element).SelectedIndex >= 0)
                text.AppendFormat(" SelectedItem=\"{0}\"", ((System.Windows.Controls.Primitives.Selector)element).SelectedItem);
            else if (element is System.Windows.Controls.Primitives.ToggleButton)
                text.AppendFormat(" IsChecked={0}", ((System.Windows.Controls.Primitives.ToggleButton)element).IsChecked);
            else if (element is HyperlinkButton && ((HyperlinkButton)element).NavigateUri != null)
                text.AppendFormat(" NavigateUri={0}", ((HyperlinkButton)element).NavigateUri);
            else if (element is System.Windows.Documents.Run)
                text.AppendFormat(" Text=\"{0}\"{1}", ((System.Windows.Documents.Run)element).Text, ((System.Windows.Documents.Run)element).FontWeight.Equals(FontWeights.Bold) ? " Bold" : string.Empty);
            else if (element is TabItem)
                text.AppendFormat(" Header=\"{0}\"", ((TabItem)element).Header);
            else if (element is TextBlock && ((TextBlock)element).Parent is WrapPanel && ((TextBlock)element).Foreground != null)
            {
                // A tag cloud's tags: size, colour and the underline of the selected one.
                text.AppendFormat(CultureInfo.InvariantCulture, " FontSize={0} Foreground={1}", ((TextBlock)element).FontSize, ((TextBlock)element).Foreground);
                if (((TextBlock)element).TextDecorations != null)
                    text.Append(" TextDecorations=").Append(((TextBlock)element).TextDecorations);
            }
            else if (element is Image && ((Image)element).Source is BitmapImage)
                text.AppendFormat(" Source={0}", ((BitmapImage)((Image)element).Source).UriSource);
            if (element is DataPoint && ((DataPoint)element).XValue is DateTime)
                text.AppendFormat(" XValue={0:yyyy-MM-dd}", ((DataPoint)element).XValue);
            // Ids an element keeps for its click: a list of them, or a list of such lists.
            if (element is FrameworkElement && ((FrameworkElement)element).Tag is IEnumerable && !(((FrameworkElement)element).Tag is string))
                text.Append(" Tag=").Append(FormatList((IEnumerable)((FrameworkElement)element).Tag));
            PrintChartSettings(element, text);
            if (element is Telerik.Windows.Controls.GridView.GridViewHeaderCell && !double.IsPositiveInfinity(((FrameworkElement)element).MaxWidth))
                text.AppendFormat(CultureInfo.InvariantCulture, " MaxWidth={0}", ((FrameworkElement)element).MaxWidth);
        }

        /// <summary>
        /// What else a chart's parts are set to: a series' tag, axis and disabling, a point's other X
        /// value, axis label and hidden label, an axis' type, interval, bounds and disabling; and the
        /// tag of a check box (the TreeChart's legend names its series with it).
        /// </summary>
        private static void PrintChartSettings(object element, StringBuilder text)
        {
            var series = element as DataSeries;
            if (series != null)
            {
                if (series.Tag is string)
                    text.AppendFormat(" Tag=\"{0}\"", series.Tag);
                if (series.AxisYType == AxisTypes.Secondary)
                    text.Append(" AxisYType=Secondary");
                if (series.Enabled == false)
                    text.Append(" Enabled=False");
            }
            var point = element as DataPoint;
            if (point != null)
            {
                if (point.XValue != null && !(point.XValue is DateTime))
                    text.AppendFormat(CultureInfo.InvariantCulture, " XValue={0}", point.XValue);
                if (point.AxisXLabel != null)
                    text.AppendFormat(" AxisXLabel=\"{0}\"", point.AxisXLabel);
                if (point.LabelEnabled == false)
                    text.Append(" LabelEnabled=False");
            }
            var axis = element as Axis;
            if (axis != null)
            {
                text.AppendFormat(CultureInfo.InvariantCulture, " AxisType={0}", axis.AxisType);
                if (axis.Interval != null)
                    text.AppendFormat(CultureInfo.InvariantCulture, " Interval={0}", axis.Interval);
                foreach (var bound in new[] { new KeyValuePair<string, object>("AxisMinimum", axis.AxisMinimum), new KeyValuePair<string, object>("AxisMaximum", axis.AxisMaximum) })
                    if (bound.Value != null)
                        text.AppendFormat(CultureInfo.InvariantCulture, bound.Value is DateTime ? " {0}={1:yyyy-MM-dd}" : " {0}={1}", bound.Key, bound.Value);
                if (axis.Enabled == false)
                    text.Append(" Enabled=False");
            }
            if (element is System.Windows.Controls.Primitives.ToggleButton && ((FrameworkElement)element).Tag is string)
                text.AppendFormat(" Tag=\"{0}\"", ((FrameworkElement)element).Tag);
        }

        /// <summary>A Bing map's view, the location of what a map layer holds, map shapes' locations; shapes' colours and sizes, polygon and line points; an ImageTools image's source.</summary>
        private static void PrintMapValues(object element, StringBuilder text)
        {
            var map = element as Microsoft.Maps.MapControl.Core.MapBase;
            if (map != null)
                text.AppendFormat(CultureInfo.InvariantCulture, " Center={0} ZoomLevel={1} Mode={2}", map.Center, map.ZoomLevel, map.Mode == null ? null : map.Mode.GetType().Name);
            var location = element is DependencyObject ? Microsoft.Maps.MapControl.MapLayer.GetPosition((DependencyObject)element) : null;
            if (location != null)
                text.Append(" Location=").Append(location);
            var mapShape = element as Microsoft.Maps.MapControl.MapShapeBase;
            if (mapShape != null && mapShape.Locations != null)
                text.Append(" Locations=").Append(string.Join(" ", mapShape.Locations));
            var points = element is System.Windows.Shapes.Polygon ? ((System.Windows.Shapes.Polygon)element).Points : element is System.Windows.Shapes.Polyline ? ((System.Windows.Shapes.Polyline)element).Points : null;
            if (points != null)
                text.Append(" Points=").Append(string.Join(" ", points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##}", p.X, p.Y))));
            var shape = element as System.Windows.Shapes.Shape;
            if (shape != null)
                text.AppendFormat(CultureInfo.InvariantCulture, " Fill={0} Stroke={1} StrokeThickness={2} Size={3:0.##}x{4:0.##}", shape.Fill, shape.Stroke, shape.StrokeThickness, shape.Width, shape.Height);
            var picture = element is Image ? ((Image)element).Source as BitmapSource : null;
            if (picture != null && picture.PixelWidth > 0)
                text.AppendFormat(" Pixels={0}x{1}", picture.PixelWidth, picture.PixelHeight);
            var image = element as ImageTools.Controls.AnimatedImage;
            if (image != null && image.Source != null)
                text.Append(" Source=").Append(image.Source.UriSource);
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
            if (element is RichTextBox)
                return ((RichTextBox)element).Blocks;
            if (element is HeaderedContentControl)
                return new[] { ((HeaderedContentControl)element).Header, ((HeaderedContentControl)element).Content }.Where(c => c != null);
            if (element is System.Windows.Documents.Paragraph)
                return ((System.Windows.Documents.Paragraph)element).Inlines;
            if (element is System.Windows.Documents.Span)
                return ((System.Windows.Documents.Span)element).Inlines;
            return PluginHost.Children(element);
        }
    }

    /// <summary>
    /// A page holding several parts: each part runs in its own application domain on its own UI
    /// thread, as each Silverlight plug-in has its own runtime. The page functions are here: each
    /// call is printed; selectedItemChanged and requestMasterState are queued to every part's
    /// LayoutRoot; the local store keeps one value per key.
    /// </summary>
    public sealed class Page : MarshalByRefObject
    {
        private readonly TextWriter _output;
        private readonly List<PartRunner> _parts = new List<PartRunner>();
        private readonly Dictionary<string, string> _localStore = new Dictionary<string, string>();

        private Page(TextWriter output) { _output = output; }

        public override object InitializeLifetimeService() { return null; }

        public static void Run(List<string[]> parts, string pageUrl, IEnumerable<string> events, TextWriter output)
        {
            // Each part is started once the page has settled, as a part added to a page whose
            // masters have already made their selection.
            var page = new Page(output);
            var watch = Stopwatch.StartNew();
            var last = new string[parts.Count];
            for (int i = 0; i < parts.Count; i++)
            {
                AppDomain domain = AppDomain.CreateDomain("part " + (i + 1), null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var runner = (PartRunner)domain.CreateInstanceAndUnwrap(typeof(PartRunner).Assembly.FullName, typeof(PartRunner).FullName);
                lock (page._parts)
                    page._parts.Add(runner);
                page.Write(string.Format("=== part {0}: {1}", i + 1, Path.GetFileNameWithoutExtension(parts[i][0])));
                runner.Start(i + 1, parts[i][0], parts[i][1], pageUrl, page);
                page.RunUntilSettled(last, watch);
            }
            foreach (string e in events)
            {
                page.Write(Program.HeadingOf(e));
                Program.SendAction(page.Parts, e);
                page.RunUntilSettled(last, watch);
            }
            foreach (PartRunner runner in page.Parts)
                runner.Stop();
        }

        private List<PartRunner> Parts { get { lock (_parts) return _parts.ToList(); } }

        private void Write(string line)
        {
            lock (_output)
                _output.WriteLine(line);
        }

        /// <summary>Prints each part's tree whenever it changed, until none has changed for three seconds.</summary>
        private void RunUntilSettled(string[] last, Stopwatch watch)
        {
            var quiet = Stopwatch.StartNew();
            while (quiet.Elapsed < TimeSpan.FromSeconds(3) && watch.Elapsed < TimeSpan.FromMinutes(2))
            {
                System.Threading.Thread.Sleep(300);
                List<PartRunner> parts = Parts;
                for (int i = 0; i < parts.Count; i++)
                {
                    string tree = parts[i].Print();
                    if (tree != last[i])
                    {
                        lock (_output)
                        {
                            _output.WriteLine("--- {0:0.0}s part {1}", watch.Elapsed.TotalSeconds, i + 1);
                            _output.Write(tree);
                        }
                        last[i] = tree;
                        quiet.Restart();
                    }
                }
            }
        }

        /// <summary>A page function called by a part (on its UI thread).</summary>
        public string Call(int part, string name, string storeKey, string[] args)
        {
            Write(string.Format(">>> page call {0}({1}) from part {2}", name, string.Join(", ", args.Select(a => a == null ? "null" : "\"" + a + "\"")), part));
            string value;
            switch (name)
            {
                case "selectedItemChanged":
                    foreach (PartRunner runner in Parts)
                        runner.Post("OnSelectedItemChanged", args[0]);
                    return null;
                case "requestMasterState":
                    foreach (PartRunner runner in Parts)
                        runner.Post("OnRequestMasterState", args[0]);
                    return null;
                case "localStoreSetValue":
                    lock (_localStore)
                        _localStore[storeKey] = args.Length > 0 ? args[0] : null;
                    return null;
                case "localStoreGetValue":
                    lock (_localStore)
                        return _localStore.TryGetValue(storeKey, out value) ? value : null;
                case "localStore":
                    lock (_localStore)
                        _localStore["ClickThrough"] = args.Length > 0 ? args[0] : null;
                    return null;
                default:
                    return null;
            }
        }
    }

    /// <summary>One part of a page, in its own application domain: its app runs on its own UI thread.</summary>
    public sealed class PartRunner : MarshalByRefObject
    {
        private Application _app;
        private volatile bool _stopped;
        private readonly System.Threading.ManualResetEvent _started = new System.Threading.ManualResetEvent(false);

        public string Name { get; private set; }

        public override object InitializeLifetimeService() { return null; }

        public string Start(int number, string appAssembly, string initParams, string pageUrl, Page page)
        {
            Name = Path.GetFileNameWithoutExtension(appAssembly);
            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    _app = Program.StartApp(appAssembly, Program.ParseInitParams(initParams), pageUrl, null, new PartPage(page, number));
                }
                finally
                {
                    _started.Set();
                }
                while (!_stopped)
                    PluginHost.RunUntilIdle(TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(500));
            }) { IsBackground = true };
            thread.Start();
            _started.WaitOne();
            return Name;
        }

        public void Stop() { _stopped = true; }

        /// <summary>Queues a call to the part's LayoutRoot, as the page's script makes it.</summary>
        public void Post(string method, string arg)
        {
            PluginHost.Dispatcher.BeginInvoke(() => Program.CallScriptableMethod(method, arg));
        }

        /// <summary>Does an --event, --click, --link or --select on the part (false: nothing to act on).</summary>
        public bool Act(string action)
        {
            return OnUiThread(() => Program.ActOn(_app, action));
        }

        public string Print()
        {
            return OnUiThread(() => Program.Print(_app));
        }

        private T OnUiThread<T>(Func<T> body)
        {
            T result = default(T);
            Exception error = null;
            using (var done = new System.Threading.ManualResetEvent(false))
            {
                PluginHost.Dispatcher.BeginInvoke(() =>
                {
                    try { result = body(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.WaitOne(TimeSpan.FromSeconds(30));
            }
            if (error != null)
                throw new InvalidOperationException(error.Message);
            return result;
        }
    }

    /// <summary>A part's view of the page: its calls go to the page with the part's number.</summary>
    public sealed class PartPage
    {
        private readonly Page _page;
        private readonly int _number;

        public PartPage(Page page, int number) { _page = page; _number = number; }

        public object Call(string name, string storeKey, string[] args) { return _page.Call(_number, name, storeKey, args); }
    }
}
