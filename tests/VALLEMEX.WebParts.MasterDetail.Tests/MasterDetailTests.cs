/*
 * Drives the master/detail parts end to end against the fixture's list server. Each test renders a
 * part's initParams with the page host, runs the app under Mono in the plug-in host, and asserts
 * on the text the host prints. That output is read by markers: "=== " headings for each scripted
 * action, "--- " before each printed control tree, and ">>> page call" lines for calls the app
 * makes into the page. Render, Start and Titled build the arguments, while After, PageCalls and
 * Published slice the output. Every test reads the same list data, but the isolated storage
 * directory is new for each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.MasterDetail.Tests
{
    /// <summary>
    /// Selector, Filter, TreeKpi and ActivityViewer over the demo site's Deliverables and Activities
    /// lists, each rendered by the page host and started in the plug-in host.
    /// </summary>
    public class MasterDetailTests : IClassFixture<ListsServer>
    {
        /// <summary>
        /// Shared by every test in the class; its Url is the address the rendered webUrl must
        /// resolve to.
        /// </summary>
        private readonly ListsServer _server;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own storage directory,
        /// while the several runs within one test share it. The persistence tests rely on that to
        /// read back what their first run stored.
        /// </summary>
        public MasterDetailTests(ListsServer server)
        {
            _server = server;
            // A fresh isolated storage for the apps this class starts.
            Environment.SetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE", Path.Combine(Path.GetTempPath(), "MasterDetailTests-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// Puts the part name first, then the size, web, id-field settings and the test's own
        /// properties. The page host turns WebUrl=/ into the fixture's address; checking it with
        /// the trailing comma proves the whole value was replaced, because initParams separate
        /// their pairs with commas.
        /// </summary>
        private string Render(string part, params string[] properties)
        {
            string initParams = AppRun.Render(new[] { part, "Width=400px", "Height=300px", "WebUrl=/", "IdField=ID" }.Concat(properties).ToArray());
            Assert.Contains("webUrl=" + _server.Url + ",", initParams);
            return initParams;
        }

        /// <summary>Renders the part and starts its app; the actions are the plug-in host's (--event, --click, ...).</summary>
        private string Start(string part, string app, string[] properties, params string[] actions)
        {
            // The host receives the app, then the rendered initParams, then the scripted actions,
            // which the tests find again through the headings the host prints for them.
            return AppRun.Mono("SilverlightHost.exe", new[] { app, Render(part, properties) }.Concat(actions).ToArray());
        }

        /// <summary>
        /// Gives the part a title and its masters: under Mono the page host has no WebPartManager,
        /// so every part is "Untitled" and MessagingMasters cannot be rendered.
        /// </summary>
        private static string Titled(string initParams, string title, string masters)
        {
            // Both replacements match the page host's placeholders including their comma, so on
            // initParams that are already titled they change nothing. The second half of
            // ADetailAsksItsMasterForItsStateOnLoad swaps the masters with its own Replace for
            // that reason.
            return initParams.Replace("webPartDisplayTitle=Untitled,", "webPartDisplayTitle=" + title + ",").Replace("messagingMasters=,", "messagingMasters=" + masters + ",");
        }

        /// <summary>The text printed after the last heading that holds the marker (the last tree before it, with none).</summary>
        private static string After(string printed, string marker)
        {
            // The slice starts at the marker itself. A marker that never appears makes LastIndexOf
            // return -1 and Substring throw, which fails the test.
            return printed.Substring(printed.LastIndexOf(marker, StringComparison.Ordinal));
        }

        private static string[] PageCalls(string printed)
        {
            // Multiline makes ^ and $ match at each printed line, and . stops at a line end, so
            // each call is captured whole and in printed order. That includes any " from part N"
            // suffix the host adds when it runs several parts.
            return Regex.Matches(printed, "^>>> page call (.*)$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>
        /// Three KPI values are charted. With ShowOtherValues added, the remaining items form an
        /// "Other" slice. Deliverable 3 is the only Red one, as the click and event steps below
        /// show.
        /// </summary>
        private static readonly string[] Kpi = { "List=Deliverables", "ListView=All Items", "KpiField=KPI", "KpiValue1=Green", "KpiValue2=Amber", "KpiValue3=Red", "ChartTitle=Deliverables by KPI", "ShowLegends=True", "MaxLabelLength=5" };

        [Fact]
        public void TreeKpiCountsPerValueClickPublishesAndAMessageRedraws()
        {
            // At start the counts are Green 2 + Amber 1 + Other 2 + Red 1 = Total:6, so clicking
            // the "Red (1)" slice publishes only item 3. The later event narrows the chart to
            // items 1, 3 and 5: Green 1, Red 1 (item 3) and Other 1 give Total:3, with no Amber.
            // An applied event is not published again, so PageCalls holds the click's call alone.
            string printed = Start("TreeKpiWebPart", "VALLEMEX.WebParts.TreeKpiWebPart.dll", Kpi.Concat(new[] { "ShowOtherValues=True" }).ToArray(),
                "--click", "LabelText=\"Red (1)\"", "--event", "<selectedItemChanged webPartSender='Selector' Items='1,3,5'/>");
            // The slice ends at the click heading, so it holds only the first drawing. IndexOf
            // must find that heading, or Substring throws.
            string first = printed.Substring(0, printed.IndexOf("=== click", StringComparison.Ordinal));
            Assert.Contains("DataPoint YValue=2 LabelText=\"Green (2)\" LegendText=\"Green\" ToolTipText=\"Green (2)\" Color=#FF008000", first);
            Assert.Contains("DataPoint YValue=1 LabelText=\"Amber (1)\"", first);
            Assert.Contains("DataPoint YValue=2 LabelText=\"Other (2)\"", first);
            Assert.Contains("TextBlock Text=\"Total:6\"", first);
            Assert.Equal(new[] { "selectedItemChanged(\"<TreeChartChanged Items=\"3\" webPartSender=\"Untitled\" />\")" }, PageCalls(printed));
            string last = After(printed, "=== selectedItemChanged");
            Assert.Contains("LabelText=\"Green (1)\"", last);
            Assert.Contains("LabelText=\"Other (1)\"", last);
            Assert.DoesNotContain("Amber", last);
            Assert.Contains("TextBlock Text=\"Total:3\"", last);
        }

        private const string Selector = "VALLEMEX.WebParts.SelectorWebPart.dll";
        private static readonly string[] ByCategory = { "List=Deliverables", "ListView=All Items", "SelectorColumnName=Category", "SelectorLabelName=Category", "WebPartRenderMode=Silverlight" };

        [Fact]
        public void SelectorOffersTheDistinctValuesAndPublishesTheMatchingIds()
        {
            // One deliverable has no Category and is offered as "(Empty)". On start the part
            // publishes all six ids; picking Build then gives 2,3, and picking (Empty) gives 5. A
            // call that does not fit the exact pattern yields an empty string from the failed
            // match, so the comparison fails on it instead of skipping it.
            string printed = Start("SelectorWebPart", Selector, ByCategory, "--select", "Build", "--select", "(Empty)");
            // Indentation and order are part of the match: "(Select All)" is selected and listed
            // first, then "(Empty)", then Build, Design and Test.
            Assert.Contains("      ComboBox SelectedItem=\"(Select All)\"\n        String \"(Select All)\"\n        String \"(Empty)\"\n        String \"Build\"\n        String \"Design\"\n        String \"Test\"\n", printed);
            Assert.Equal(new[] { "1,2,3,4,5,6", "2,3", "5" },
                PageCalls(printed).Select(c => Regex.Match(c, "^selectedItemChanged\\(\"<selectedItemChanged Items=\"([^\"]*)\" webPartSender=\"Untitled\" />\"\\)$").Groups[1].Value).ToArray());
        }

        [Fact]
        public void SelectorStartsFromTheQueryStringThenTheDefaultThenThePersistedValue()
        {
            // Both runs use these initParams and, within this test, the same storage directory.
            // The query-string key equals the PersistStateID, so Design is picked, stored in the
            // page's local store, and only then published as item 1.
            string initParams = Render("SelectorWebPart", ByCategory.Concat(new[] { "PersistStateID=deliverables" }).ToArray());
            string printed = AppRun.Mono("SilverlightHost.exe", Selector, initParams, "http://127.0.0.1/default.aspx?deliverables=Design");
            Assert.Contains("ComboBox SelectedItem=\"Design\"", printed);
            Assert.Equal(new[] { "localStoreSetValue(\"Design\")", "selectedItemChanged(\"<selectedItemChanged Items=\"1\" webPartSender=\"Untitled\" />\")" }, PageCalls(printed));

            // The next page has no query string and a fresh local store: the value comes from isolated storage.
            printed = AppRun.Mono("SilverlightHost.exe", Selector, initParams);
            Assert.Contains("ComboBox SelectedItem=\"Design\"", printed);
            // The page's local store is asked first; the selection still ends on Design.
            Assert.Equal("localStoreGetValue()", PageCalls(printed)[0]);

            // Without a persistence id the default is chosen; a default that is no value gives all.
            Assert.Contains("ComboBox SelectedItem=\"Test\"", Start("SelectorWebPart", Selector, ByCategory.Concat(new[] { "DefaultSelectorValue=Test" }).ToArray()));
            Assert.Contains("ComboBox SelectedItem=\"(Select All)\"", Start("SelectorWebPart", Selector, ByCategory.Concat(new[] { "DefaultSelectorValue=Plan" }).ToArray()));
        }

        [Fact]
        public void ActivityViewerShowsTheSelectedActivity()
        {
            // Item 1 is selected first so the viewer has an activity to show. The click then
            // presses the template button whose text is "Order form".
            string printed = Start("ActivityViewerWebPart", "VALLEMEX.WebParts.ActivityViewerWebPart.dll", new[] { "List=Activities", "ListView=All Items", "DescriptionField=Description" },
                "--event", "<selectedItemChanged webPartSender='Selector' Items='1'/>", "--click", "String \"Order form\"");
            // Only the tree printed after the selection is checked.
            string shown = After(printed, "=== selectedItemChanged");
            string[] expected =
            {
                "TextBlock #DescriptionTextBlock Text=\"Record the customer's order\"",
                "WrapPanel #InputTextWrapPanel\n          TextBlock Text=\"Customer request\"",
                "\n          HyperlinkButton NavigateUri=" + _server.Url + "/Shared Documents/prices.xlsx\n            String \"Price list\"",
                "HtmlRichTextBox #SummaryTextBox\n          Paragraph\n            Run Text=\"Check\" Bold\n            Run Text=\" the stock before confirming.\"",
                "TextBlock #ResponsibleTextBlock Text=\"Sales\"\n          TextBlock #AccountableTextBlock Text=\"Sales Lead\"\n          TextBlock #ConsultTextBlock Text=\"Finance\"\n          TextBlock #InformTextBlock Text=\"Warehouse\"",
                "WrapPanel #TemplatesGuidesWrapPanel\n          HyperlinkButton\n            String \"Order form\"",
                "WrapPanel #OutputsWrapPanel\n          HyperlinkButton NavigateUri=http://intranet.example/orders\n            String \"Sales order\""
            };
            // Each fragment must appear verbatim, indentation included, so a change in nesting
            // depth breaks the match even when the texts are right. The price-list link keeps the
            // library's space unescaped in NavigateUri, while the template address sent to the
            // page is escaped with %20.
            foreach (string part in expected)
                Assert.Contains(part, shown);

            // The template button asks the page for a new document in the library (the port aligned to the web's).
            Assert.Equal("createNewDocumentWithProgID(\"" + _server.Url + "/Shared%20Documents/Forms/Templates/order.dotx\", \"" + _server.Url + "/Shared Documents\", \"SharePoint.OpenDocuments\", \"false\")", PageCalls(printed).Last());
        }

        private const string TreeKpi = "VALLEMEX.WebParts.TreeKpiWebPart.dll";

        [Fact]
        public void ADetailAsksItsMasterForItsStateOnLoad()
        {
            // Two parts run in one host. Part 1 is the Selector titled Chooser with Build as its
            // default; part 2 is a TreeKpi titled Viewer that names Chooser as its master. On load
            // part 2 asks for Chooser's state, and part 1 answers by publishing Build's items 2,3.
            // The last tree then shows Green 1 and Red 1, Total:2.
            string selector = Titled(Render("SelectorWebPart", ByCategory.Concat(new[] { "DefaultSelectorValue=Build" }).ToArray()), "Chooser", "");
            string detail = Titled(Render("TreeKpiWebPart", Kpi.Concat(new[] { "ShowOtherValues=True" }).ToArray()), "Viewer", "Chooser");
            string printed = AppRun.Mono("SilverlightHost.exe", Selector, selector, "--part", TreeKpi, detail);
            string[] calls = PageCalls(After(printed, "=== part 2"));
            Assert.Equal("requestMasterState(\"Chooser\") from part 2", calls[0]);
            Assert.Equal("selectedItemChanged(\"<selectedItemChanged Items=\"2,3\" webPartSender=\"Chooser\" />\") from part 1", calls[1]);
            string shown = After(printed, "--- ");
            Assert.Contains("LabelText=\"Green (1)\"", shown);
            Assert.Contains("LabelText=\"Red (1)\"", shown);
            Assert.Contains("TextBlock Text=\"Total:2\"", shown);

            // A master that has sent nothing answers nothing: the detail keeps its loading dialog
            // until the master publishes.
            string master = Titled(Render("TreeKpiWebPart", Kpi.Concat(new[] { "ShowOtherValues=True" }).ToArray()), "Kpi", "");
            // Titled leaves the already titled detail unchanged, so the Replace moves its master
            // from Chooser to Kpi. Before the click only the request is sent, and part 2 shows the
            // Loading Data pop-up. Clicking part 1's Red slice publishes item 3 as Kpi, and no
            // pop-up follows the last "part 2" line.
            printed = AppRun.Mono("SilverlightHost.exe", TreeKpi, master, "--part", TreeKpi, Titled(detail, "Viewer", "Kpi").Replace("messagingMasters=Chooser,", "messagingMasters=Kpi,"),
                "--click", "LabelText=\"Red (1)\"");
            // Both slices stop at the click heading, so they cover start-up only.
            Assert.Equal(new[] { "requestMasterState(\"Kpi\") from part 2" }, PageCalls(printed.Substring(0, printed.IndexOf("=== click", StringComparison.Ordinal))));
            Assert.Contains("(pop-up)\n  ChildWindow\n    Grid\n      TextBlock Text=\"Loading Data...\"", After(printed.Substring(0, printed.IndexOf("=== click", StringComparison.Ordinal)), "part 2\n"));
            Assert.Equal(new[] { "selectedItemChanged(\"<TreeChartChanged Items=\"3\" webPartSender=\"Kpi\" />\") from part 1" }, PageCalls(After(printed, "=== click")));
            Assert.DoesNotContain("(pop-up)", After(printed, "part 2\n"));
        }

        [Fact]
        public void AMessageFromAPartThatIsNotAMasterIsDropped()
        {
            // The detail's master is Chooser. A TreeItemChanged from Filter is dropped: no tree is
            // printed between its heading and the next. The second event's sender, chooser,
            // differs from the master only in case and is applied, which leaves item 1 alone:
            // Green 1, Total:1.
            string detail = Titled(Render("TreeKpiWebPart", Kpi.Concat(new[] { "ShowOtherValues=True" }).ToArray()), "Viewer", "Chooser");
            string printed = AppRun.Mono("SilverlightHost.exe", TreeKpi, detail,
                "--event", "<TreeItemChanged webPartSender='Filter' Items='1'/>", "--event", "<selectedItemChanged webPartSender='chooser' Items='1'/>");
            // The slice runs from the first event's heading up to the second's. Both headings must
            // be present, or Substring throws.
            string filter = printed.Substring(printed.IndexOf("=== selectedItemChanged <TreeItemChanged", StringComparison.Ordinal));
            filter = filter.Substring(0, filter.IndexOf("=== selectedItemChanged <selectedItemChanged", StringComparison.Ordinal));
            Assert.DoesNotContain("--- ", filter);
            string last = After(printed, "--- ");
            Assert.Contains("LabelText=\"Green (1)\"", last);
            Assert.Contains("TextBlock Text=\"Total:1\"", last);
        }

        private const string Filter = "VALLEMEX.WebParts.FilterWebPart.dll";
        /// <summary>
        /// FilterCategories names three columns, separated by semicolons. Each column gets its own
        /// group of checkboxes.
        /// </summary>
        private static readonly string[] Filters = { "List=Deliverables", "ListView=All Items", "FilterCategories=Category;Regions;Owner" };

        private static string[] Published(string printed)
        {
            // Keeps only the Items value of each page call, as printed. A call without Items
            // yields an empty string from the failed match.
            return PageCalls(printed).Select(c => Regex.Match(c, "Items=\\\"([^\"]*)\\\"").Groups[1].Value).ToArray();
        }

        [Fact]
        public void FilterListsEachColumnsValuesAndPublishesTheIdsLeftVisible()
        {
            // Ten publishes follow from the actions: three at start with all six ids, one each for
            // Build and North, two for "(Select All)" and three for "Clear All Filters". Of the
            // clearing publishes, the first still lacks 1 and 6, the second brings them back, and
            // the third repeats it. Ids are compared in published order, not as sets, so 5 leads.
            string printed = Start("FilterWebPart", Filter, Filters,
                "--click", "String \"Build\"", "--click", "String \"North\"", "--click", "String \"(Select All)\"", "--click", "String \"Clear All Filters\"");
            // The Regions group starts with every value checked, East listed before North,
            // indentation included.
            Assert.Contains("AccordionItem\n            TextBlock Text=\"Regions\"\n            StackPanel\n              CheckBox IsChecked=True\n                String \"(Select All)\"\n              ItemsControl\n"
                + "                ContentPresenter\n                  CheckBox IsChecked=True\n                    String \"East\"\n"
                + "                ContentPresenter\n                  CheckBox IsChecked=True\n                    String \"North\"\n", printed);
            Assert.Contains("CheckBox IsChecked=True\n                    String \"Alice Moreno\"", printed);
            // Unchecking Build hides 2 and 3; North hides 1 and 6, whose other regions are not
            // checked either (2 keeps South); "(Select All)" checks Category again (publishing
            // twice), and "Clear All Filters" every column (once per column).
            Assert.Equal(new[] { "5,2,3,1,4,6", "5,2,3,1,4,6", "5,2,3,1,4,6", "5,1,4,6", "5,4", "5,2,3,4", "5,2,3,4", "5,2,3,4", "5,2,3,1,4,6", "5,2,3,1,4,6" }, Published(printed));
            // The Clear All Filters button has no Visibility attribute once a filter is set, and
            // is collapsed after clearing.
            Assert.Contains("Button #ClearAllFiltersButton\n", After(printed, "=== click String \"North\""));
            Assert.Contains("Button #ClearAllFiltersButton Visibility=Collapsed", After(printed, "=== click String \"Clear All Filters\""));
        }

        [Fact]
        public void FilterKeepsTheCheckedValuesForTheNextStart()
        {
            // Both starts in this test share the storage directory and the PersistStateID. The
            // second start, with no click, therefore has Build unchecked and publishes 5,1,4,6
            // three times.
            string[] persisted = Filters.Concat(new[] { "PersistStateID=deliverables" }).ToArray();
            Assert.Equal("5,1,4,6", Published(Start("FilterWebPart", Filter, persisted, "--click", "String \"Build\"")).Last());
            string printed = Start("FilterWebPart", Filter, persisted);
            Assert.Contains("CheckBox IsChecked=False\n                    String \"Build\"", printed);
            Assert.Contains("CheckBox IsChecked=True\n                    String \"Design\"", printed);
            Assert.Contains("CheckBox IsChecked=True\n                    String \"North\"", printed);
            Assert.Equal(new[] { "5,1,4,6", "5,1,4,6", "5,1,4,6" }, Published(printed));
        }
    }
}
