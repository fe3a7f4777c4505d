/*
 * Drives the TreeList app over the demo site's Initiatives list in two ways. In process, through
 * SilverlightHost.Program.Run, the built RadGridView can be read back from PluginHost.Components.
 * Through AppRun.Mono, each run gets its own process, so the part's static state starts fresh.
 * Each test instance points the isolated storage variable at its own temp folder. Render sets the
 * part's title and masters by string replacement, and the helpers pull row ids, printed ids and
 * page calls from the output.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Silverlight.Stub;
using Telerik.Windows.Controls;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.TreeList.Tests
{
    /// <summary>The TreeList app over the demo site's Initiatives list, rendered by the page host and started in the plug-in host.</summary>
    public class TreeListTests : IClassFixture<ListsServer>
    {
        private const string App = "VALLEMEX.WebParts.TreeListWebPart.dll";
        private readonly ListsServer _server;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own storage folder and
        /// stored files do not carry over.
        /// </summary>
        private readonly string _store = Path.Combine(Path.GetTempPath(), "TreeListTests-" + Guid.NewGuid().ToString("N"));

        public TreeListTests(ListsServer server)
        {
            _server = server;
            // Set before any run so that the host keeps the app's storage in this folder.
            Environment.SetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE", _store);
        }

        /// <summary>Renders a TreeList part titled "Initiatives" with those masters (the page host renders no title or masters under Mono).</summary>
        private static string Render(string masters, params string[] properties)
        {
            // Budget is hidden, Status is the click-through column, and Title's width is capped.
            // Each Replace changes nothing unless the rendered text holds that exact fragment.
            return AppRun.Render(new[] { "TreeListWebPart", "Width=700px", "Height=300px", "WebUrl=/", "List=Initiatives", "ListView=All Initiatives", "IdField=ID",
                "HiddenColumns=Budget", "DetailsUrlColumns=Related_x0020_Links", "ClickThrought=Status;http://intranet.example/SitePages/Deliverables.aspx", "MaxColumnWidth=Title;120" }.Concat(properties).ToArray())
                .Replace("webPartDisplayTitle=Untitled,", "webPartDisplayTitle=Initiatives,").Replace("messagingMasters=,", "messagingMasters=" + masters + ",");
        }

        private static string Run(string initParams, params string[] events)
        {
            var output = new StringWriter();
            // In process, so the grid it builds can be inspected afterwards.
            SilverlightHost.Program.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, App), SilverlightHost.Program.ParseInitParams(initParams), "http://127.0.0.1/default.aspx", events, output);
            return output.ToString();
        }

        /// <summary>The grid of the last DataGridControl the app built (a master's message builds a new one).</summary>
        private static RadGridView Grid()
        {
            // The last match, since a master's message builds a new DataGridControl.
            return (RadGridView)PluginHost.Components.Last(c => c.GetType().Name == "DataGridControl").FindName("DataGrid");
        }

        private static string[] Ids(RadGridView grid)
        {
            // Takes the text after the first '=' of each row's LinkToList link:
            // "DispForm.aspx?ID=3" gives "3".
            return grid.Rows.Select(r => r.Item.GetType().GetProperty("LinkToList").GetValue(r.Item, null).ToString()).Select(u => u.Substring(u.IndexOf('=') + 1)).ToArray();
        }

        private static string[] PageCalls(string printed)
        {
            // Multiline lets ^ and $ match each output line.
            return Regex.Matches(printed, "^>>> page call (.*)$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void GridShowsTheViewsItemsInTheirCellTemplatesWithoutTheHiddenField()
        {
            string printed = Run(Render(""));
            var grid = Grid();
            // The cast throws for a header that is neither a string nor a TextBlock.
            Assert.Equal(new[] { "", "Title", "Owner", "Status", "Site", "Related Links", "Summary" },
                grid.Columns.Select(c => c.Header as string ?? ((System.Windows.Controls.TextBlock)c.Header).Text).ToArray());
            Assert.Matches("GridViewHeaderCell MaxWidth=125\\s+TextBlock Text=\"Title\"", printed);
            Assert.Equal(TextWrapping.Wrap, grid.Columns[1].TextWrapping);
            // The rows appear in the view's order, and the hidden Budget value is never printed.
            Assert.Equal(new[] { "1", "2", "3", "4" }, Ids(grid));
            Assert.Contains("HyperlinkButton #btnLinkToList NavigateUri=" + _server.Url + "/Lists/Initiatives/DispForm.aspx?ID=1", printed);
            // URL "url, text"; multi-link "text;url|text;url"; Note as rich text.
            Assert.Matches("HyperlinkButton NavigateUri=http://portal.example/home\\s+TextBlock Text=\"Portal home\"", printed);
            Assert.Matches("HyperlinkButton NavigateUri=http://docs.example/portal-spec.docx\\s+TextBlock Text=\"Spec\"\\s+HyperlinkButton NavigateUri=http://docs.example/portal-plan.docx\\s+TextBlock Text=\"Plan\"", printed);
            Assert.Matches("Run Text=\"Phase \"\\s+Run Text=\"one\" Bold\\s+Run Text=\" live\"", printed);
            Assert.DoesNotContain("12,000", printed);
        }

        [Fact]
        public void SelectingRowsPublishesTheirIdsUnderThePartsTitleWithoutRefilteringItself()
        {
            string initParams = Render("");
            var output = new StringWriter();
            // Runs without events so rows can be selected on the real grid afterwards.
            SilverlightHost.Program.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, App), SilverlightHost.Program.ParseInitParams(initParams), "http://127.0.0.1/default.aspx", new string[0], output);
            var grid = Grid();
            grid.SelectedItems.Add(grid.Rows[0].Item);
            grid.SelectedItems.Add(grid.Rows[2].Item);
            PluginHost.RunUntilIdle(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(10));
            // Each selection publishes every id selected so far under the part's title: first 1,
            // then 1,3.
            Assert.Equal(new[] { "selectedItemChanged(\"<TreeListChanged Items=\"1\" webPartSender=\"Initiatives\" />\")", "selectedItemChanged(\"<TreeListChanged Items=\"1,3\" webPartSender=\"Initiatives\" />\")" },
                PageCalls(output.ToString()));
            // The same grid with all four rows: the part's own message does not rebuild or filter
            // it.
            Assert.Same(grid, Grid());
            Assert.Equal(4, grid.Rows.Count);
        }

        /// <summary>The ids of the rows of the last grid printed.</summary>
        private static string[] PrintedIds(string printed)
        {
            // From the last DataGridControl printed to the end of the output. This throws if none
            // was printed.
            string last = printed.Substring(printed.LastIndexOf("DataGridControl", StringComparison.Ordinal));
            return Regex.Matches(last, "DispForm.aspx\\?ID=(\\d+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void AMastersMessageFiltersTheGrid()
        {
            // In their own processes: the part keeps its master in a static, as each plug-in has its own runtime.
            string printed = AppRun.Mono("SilverlightHost.exe", App, Render(""), "--event", "<selectedItemChanged webPartSender='Selector' Items='4,2'/>");
            // Before the message all four ids are printed; after it, only 2 and 4, in id order.
            Assert.Equal(new[] { "1", "2", "3", "4" }, PrintedIds(printed.Substring(0, printed.IndexOf("=== selectedItemChanged", StringComparison.Ordinal))));
            Assert.Equal(new[] { "2", "4" }, PrintedIds(printed));

            // With a master named, the grid starts empty, drops another part's message and takes the master's ids.
            printed = AppRun.Mono("SilverlightHost.exe", App, Render("Selector"), "--event", "<selectedItemChanged webPartSender='Other' Items='1'/>", "--event", "<selectedItemChanged webPartSender='Selector' Items='3'/>");
            // With Selector named as master, the part asks the page for that master's state.
            Assert.Contains("requestMasterState(\"Selector\")", PageCalls(printed));
            Assert.Contains("TextBlock #TxtInfo Text=\"No Matching Records Found\"", printed);
            // The message from Other is dropped, so item 1 never appears.
            Assert.DoesNotContain("ID=1", printed);
            Assert.Equal(new[] { "3" }, PrintedIds(printed));
        }

        [Fact]
        public void ClickThroughStoresTheCellForTheSitesPartsAndOpensTheTarget()
        {
            string printed = AppRun.Mono("SilverlightHost.exe", App, Render(""), "--click", "Text=\"Closed\"");
            // Clicking a Status cell calls localStore with its value, then opens the target page.
            Assert.Equal(new[] { "localStore(\"Closed\")" }, PageCalls(printed));
            Assert.Contains(">>> navigate http://intranet.example/SitePages/Deliverables.aspx (_blank)", printed);
            string file = Path.Combine(_store, "site", "clickThroughFile");
            // The file holds the column, the value and the row id, separated by "||".
            Assert.Equal("columnName:Status||columnValue:Closed||rowId:3", File.ReadAllText(file));

            // A Selector of the site starts on that value and publishes its items.
            string selector = AppRun.Render("SelectorWebPart", "Width=400px", "Height=300px", "WebPartRenderMode=Silverlight", "WebUrl=/", "IdField=ID", "List=Initiatives", "ListView=All Initiatives", "SelectorColumnName=Status");
            printed = AppRun.Mono("SilverlightHost.exe", "VALLEMEX.WebParts.SelectorWebPart.dll", selector);
            // The Selector starts on the stored value, and the file no longer exists after it
            // runs.
            Assert.Contains("ComboBox SelectedItem=\"Closed\"", printed);
            Assert.False(File.Exists(file));

            // With the value sent in the URL nothing is stored.
            printed = AppRun.Mono("SilverlightHost.exe", App, Render("", "ClickThroughValueToURL=true"), "--click", "Text=\"Open\"");
            // With the value sent in the URL, it is appended straight to the target and no page
            // call is made.
            Assert.Empty(PageCalls(printed));
            Assert.Contains(">>> navigate http://intranet.example/SitePages/Deliverables.aspxOpen (_blank)", printed);
            Assert.False(File.Exists(file));
        }
    }
}
