/*
 * Drives the ProcessViewer web part end to end, inside this process. Each test renders the part's
 * init parameters from the Processes list and runs its app in the plug-in host against the shared
 * lists server fixture. It then either reads the visual tree back as text or raises mouse and
 * keyboard events on it. Root finds the part's top element from its navigation control, and Walk
 * flattens that tree in child order into "|"-joined entries that the tests compare whole. Page
 * calls the app makes land in one writer, so LastPageCall shows what the latest click asked of the
 * page. Start must run before any view helper, since those helpers look up components the host has
 * created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Silverlight.Stub;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.FlowChart.Tests
{
    public class ProcessViewerTests : IClassFixture<ListsServer>
    {
        /// <summary>
        /// Assembly file name, resolved against the test's base directory in Start.
        /// </summary>
        private const string App = "VALLEMEX.WebParts.ProcessViewerWebPart.dll";
        /// <summary>
        /// Collects everything the host prints for every Start in this test instance, including the
        /// "&gt;&gt;&gt; page call" lines; it is never cleared, so a second Start appends after the
        /// first.
        /// </summary>
        private readonly StringWriter _output = new StringWriter();
        /// <summary>
        /// The fixture's base URL, used to build the expected template and library addresses in
        /// page calls.
        /// </summary>
        private readonly string _site;

        public ProcessViewerTests(ListsServer server)
        {
            _site = server.Url;
        }

        /// <summary>Renders the part from the Processes list and starts its app in the plug-in host, in this process.</summary>
        private void Start(params string[] properties)
        {
            // The part name and ten fixed properties come first and the caller's follow;
            // Start("DefaultProcessId=P1") passes twelve entries in all.
            string initParams = AppRun.Render(new[] { "ProcessViewerWebPart", "Width=700px", "Height=400px", "WebUrl=/", "List=Processes", "IdField=Title",
                "ActivityImportance=Activity Importance", "BackgroundImageUrlColumn=BackgroundImage", "ShowGrid=true", "ShowHotspots=true", "EnableZooming=true" }.Concat(properties).ToArray());
            // The app's printed output goes to _output, which is shared across calls; no extra
            // host arguments are passed.
            SilverlightHost.Program.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, App), SilverlightHost.Program.ParseInitParams(initParams), "http://127.0.0.1/default.aspx", new string[0], _output);
        }

        /// <summary>
        /// Lets the host work through queued UI work after an event, so the view is read only after
        /// the app has reacted.
        /// </summary>
        private static void Idle()
        {
            PluginHost.RunUntilIdle(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// The part's view (built beside the licence check, whose message has taken its place): the
        /// breadcrumb, the shown process chart (each control's cell, texts and image, each line),
        /// the hotspots and the zoom box, as "|"-joined text.
        /// </summary>
        private static string Site = Environment.GetEnvironmentVariable("VALLEMEX_SITE_URL");

        /// <summary>
        /// Gives the element that holds breadcrumb, chart, hotspots and zoom box together, so one
        /// Walk covers the whole view.
        /// </summary>
        private static FrameworkElement Root()
        {
            FrameworkElement root = PluginHost.Components.Last(c => c.GetType().Name == "NavigationControl");
            // Climbs while the parent is still an element, stopping below the part's UserControl;
            // with several navigation controls the last one created is the starting point.
            while (root.Parent is FrameworkElement && !(root.Parent is UserControl))
                root = (FrameworkElement)root.Parent;
            return root;
        }

        /// <summary>
        /// Pre-order sequence of an element and all its descendants as PluginHost.Children reports
        /// them; non-element children such as strings are included, which is why callers filter
        /// with OfType.
        /// </summary>
        private static IEnumerable<object> All(object element)
        {
            return new[] { element }.Concat(PluginHost.Children(element).SelectMany(All));
        }

        private static string View()
        {
            return Text(Root());
        }

        private static string Text(object element)
        {
            var parts = new List<string>();
            Walk(element, parts);
            // Strips every occurrence of the Site value, so URLs compare without their host part.
            return string.Join("|", parts).Replace(Site, "");
        }

        private static void Walk(object element, List<string> parts)
        {
            // Only elements with Canvas.Left attached get a position entry; Rectangles are left
            // out of that and show just as "cell".
            object left = element is DependencyObject ? PluginHost.Attached((DependencyObject)element, "Canvas.Left") : null;
            if (left != null && !(element is Rectangle))
                parts.Add("@" + left + "," + PluginHost.Attached((DependencyObject)element, "Canvas.Top") + " " + ((FrameworkElement)element).Width + "x" + ((FrameworkElement)element).Height);
            // Empty TextBlocks are skipped so blank labels add no "|" entries.
            if (element is TextBlock && ((TextBlock)element).Text.Length > 0)
                parts.Add(((TextBlock)element).Text);
            if (element is TextBox)
                parts.Add("zoom " + ((TextBox)element).Text);
            if (element is ComboBox)
                parts.Add("[" + string.Join(",", ((ComboBox)element).Items) + "] " + ((ComboBox)element).SelectedItem);
            if (element is Image && ((Image)element).Source is BitmapImage)
                parts.Add(((BitmapImage)((Image)element).Source).UriSource.ToString());
            if (element is Line)
                parts.Add(string.Format("line {0},{1}-{2},{3}", ((Line)element).X1, ((Line)element).Y1, ((Line)element).X2, ((Line)element).Y2));
            if (element is Rectangle)
                parts.Add("cell");
            if (element is TabItem)
                parts.Add("tab " + ((TabItem)element).Header);
            // String children are skipped because the TextBlocks that show them already give their
            // text.
            foreach (object child in PluginHost.Children(element))
                if (!(child is string))
                    Walk(child, parts);
        }

        /// <summary>The shown activity control whose text is that.</summary>
        private static FrameworkElement Shown(string text)
        {
            // Takes the first match in pre-order, and matches any TextBlock in the control's
            // StackPanel, so a hotspot's label such as "Order desk" is found too.
            return All(Root()).OfType<FrameworkElement>().First(e => e.GetType().Name == "ActivityControl"
                && ((StackPanel)e.FindName("StackPanel")).Children.OfType<TextBlock>().Any(t => t.Text == text));
        }

        private static void Click(string activity)
        {
            // The press goes to the control's inner "Grid", where the app handles the click.
            PluginHost.RaiseMouseLeftButtonDown((UIElement)Shown(activity).FindName("Grid"));
            Idle();
        }

        private string LastPageCall()
        {
            // The newest line the app printed, which after a click is its page call.
            return _output.ToString().Trim().Split('\n').Last();
        }

        [Fact]
        public void ChartShowsTheProcessAndNavigatesIntoSubprocesses()
        {
            // DefaultProcessId picks the process the chart opens on.
            Start("DefaultProcessId=P1");
            // Order to Cash's "Sales" subprocess on 150 by 90 cells (built-in shapes by type, the
            // importance icons, the lines between cells); the hotspot is not on the grid.
            Assert.Equal("Order to Cash|>|[Sales,Billing] Sales|/SiteAssets/order-desk.png|cell|cell|cell|line 75,45-225,45|line 225,45-375,45"
                + "|@150,0 90x90|Images/gate.png|Approve|Credit|Images/optional.png|@300,0 120x60|Images/required.png|Ship"
                + "|@0,0 120x60|Images/activity.png|Take Order|Images/mandatory.png|@20,200 120x60|Order desk|+|-|zoom 100%", View());

            // The subprocess combo shows Billing.
            var combo = (ComboBox)PluginHost.Components.Last(c => c.GetType().Name == "NavigationControl").FindName("ComboBox");
            // Setting SelectedItem directly stands in for a user choice; Idle then lets the app
            // redraw the chart. Billing's cells stack in one column, so the line runs from centre
            // 75,45 down to 75,135, one 90-high row lower.
            combo.SelectedItem = "Billing";
            Idle();
            Assert.Equal("Order to Cash|>|[Sales,Billing] Billing|cell|cell|line 75,45-75,135|@0,90 120x60|Images/consecutive.png|Collect|@0,0 120x60|Images/recurring.png|Send Invoice|+|-|zoom 100%", View());

            // "Take Order" has a subprocess: a click on its preview navigates into it.
            combo.SelectedItem = "Sales";
            Idle();
            // The preview is the content of the activity's Popup; a press on it adds "Take Order"
            // to the breadcrumb and shows its own subprocess.
            var preview = ((System.Windows.Controls.Primitives.Popup)Shown("Take Order").FindName("Popup")).Child;
            PluginHost.RaiseMouseLeftButtonDown(preview);
            Idle();
            Assert.Equal("Order to Cash|>|Take Order|>|[Entry] Entry|cell|cell|line 75,45-225,45|@150,0 120x60|Images/activity.png|Enter Order|@0,0 120x60|Images/activity.png|Check Stock|+|-|zoom 100%", View());
        }

        [Fact]
        public void ActivityClickPublishesItOrShowsItsDetails()
        {
            Start("DefaultProcessId=P1");
            Click("Take Order");
            // A plain click publishes the activity's id through a page call.
            Assert.Equal(">>> page call selectedItemChanged(\"<ProcessViewerItemChanged Items=\"P1.1\" webPartSender=\"Untitled\" />\")", LastPageCall());

            // In PopUp mode the click opens the details window: one tab per checked column.
            Start("DefaultProcessId=P1", "ProcessViewerDetailsViewSource=PopUp", "ProcessViewerDetailsTitleColumn=Title", "myEditorPartListCheck=True", "myEditorPartCalenderCheck=True",
                "myEditorPartCompleteCheck=True", "myEditorPartAvgCheck=True", "myEditorPartRACICheck=True");
            Click("Take Order");
            // Exactly one window must be open after the click.
            ChildWindow window = PluginHost.OpenWindows.Single();
            Assert.Equal("tab Inputs|Customer request|tab Summary|tab Documents|Order form|tab Outputs|Sales order"
                + "|tab RACI|Responsible|Sales|Accountable|Sales Lead|Consult|Finance|Inform|Warehouse", Text(window));

            // A four-part templates entry is a button that asks the page for a new document from the library's template.
            Click("Approve");
            // Last picks the newest window, since the one opened for "Take Order" may still be
            // open.
            var template = All(PluginHost.OpenWindows.Last()).OfType<HyperlinkButton>().Single(b => b.Content as string == "Credit form");
            PluginHost.Click(template);
            // The page call carries the template URL and the library URL, both built on the
            // fixture's URL, then the handler name and "false".
            Assert.Equal(">>> page call createNewDocumentWithProgID(\"" + _site + "/Shared Documents/Forms/Templates/credit.dotx\", \"" + _site + "/Shared Documents\", \"SharePoint.OpenDocuments\", \"false\")", LastPageCall());
        }

        [Fact]
        public void HotspotsLieOverTheBackgroundAtTheirAreas()
        {
            Start("DefaultProcessId=P1");
            FrameworkElement hotspot = Shown("Order desk");
            var inner = (Grid)hotspot.FindName("innerGrid");
            // The description is built only when the control sits on a Canvas inside a
            // HotspotControl; otherwise "elsewhere" fails the check and shows the mismatch.
            Assert.Equal("HotspotControl 20,200 120x60 #FFFFA500 0.3", hotspot.Parent is Canvas && ((FrameworkElement)hotspot.Parent).Parent.GetType().Name == "HotspotControl"
                ? "HotspotControl " + PluginHost.Attached(hotspot, "Canvas.Left") + "," + PluginHost.Attached(hotspot, "Canvas.Top") + " " + hotspot.Width + "x" + hotspot.Height + " " + ((SolidColorBrush)inner.Background).Color + " " + inner.Opacity
                : "elsewhere");
            Click("Order desk");
            // A hotspot click publishes its own id in the same way as an activity click.
            Assert.Contains("Items=\"P1.H\"", LastPageCall());
        }

        [Fact]
        public void ZoomStaysBetweenFiveAndFourHundredPercent()
        {
            Start("DefaultProcessId=P1");
            var plus = All(Root()).OfType<TextBlock>().Single(t => t.Text == "+");
            var minus = All(Root()).OfType<TextBlock>().Single(t => t.Text == "-");
            var box = All(Root()).OfType<TextBox>().Single();
            // The scale is the first transform of the only Canvas with a TransformGroup, which is
            // the zoomed chart.
            var scale = (ScaleTransform)((TransformGroup)All(Root()).OfType<Canvas>().Single(c => c.RenderTransform is TransformGroup).RenderTransform).Children[0];
            Func<string> zoom = () => box.Text + " " + scale.ScaleX;

            // Each press and release of + or - steps by ten points: 100% to 110%, then two presses
            // of - give 90%.
            PluginHost.RaiseMouseLeftButtonDown(plus);
            PluginHost.RaiseMouse(plus, "up");
            Assert.Equal("110% 1.1", zoom());
            PluginHost.RaiseMouseLeftButtonDown(minus);
            PluginHost.RaiseMouse(minus, "up");
            PluginHost.RaiseMouseLeftButtonDown(minus);
            PluginHost.RaiseMouse(minus, "up");
            Assert.Equal("90% 0.9", zoom());

            // A typed value within range sets both text and scale: "250%" gives 2.5.
            PluginHost.Type(box, "250%");
            Assert.Equal("250% 2.5", zoom());
            PluginHost.Type(box, "5%");
            Assert.Equal("5% 0.05", zoom());
            // Outside 5%-400% the scale stays.
            PluginHost.Type(box, "500%");
            // The box keeps the typed "500%" while the scale stays at the last valid 0.05.
            Assert.Equal("500% 0.05", zoom());
            // Text that is not a number once threw a FormatException.
            PluginHost.Type(box, "abc");
            Assert.Equal("abc 0.05", zoom());

            // Held for the timer's two seconds, + steps up to the largest level within 400%.
            PluginHost.Type(box, "100%");
            PluginHost.RaiseMouseLeftButtonDown(plus);
            // Sleeping past the two seconds, then Idle, lets the timer's repeated steps run before
            // the release.
            System.Threading.Thread.Sleep(2500);
            Idle();
            PluginHost.RaiseMouse(plus, "up");
            Assert.Equal("400% 4", zoom());
        }
    }
}
