using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using Silverlight.Stub;
using Telerik.Windows.Controls;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.DocumentDashboard.Tests
{
    /// <summary>
    /// The demo site with the Shared Documents dates moved by the days from 13 Dec 2026 to today, so
    /// that "Last Week" and the other date filters keep the same documents on any day.
    /// </summary>
    public sealed class DashboardSite : IDisposable
    {
        public static readonly DateTime DataDay = new DateTime(2026, 12, 13);
        public readonly ListsServer Server = new ListsServer();

        public DashboardSite()
        {
            var site = XDocument.Load(Environment.GetEnvironmentVariable("VALLEMEX_SITE_DATA"));
            // Both dates are midnight, so the difference is whole days. If today were 20 Dec 2026,
            // it would be 7, and a document modified on 10 Dec would show 17 Dec.
            double days = (DateTime.Today - DataDay).TotalDays;
            // Only the Modified attributes of Shared Documents items move; other lists keep their
            // dates.
            foreach (XAttribute modified in site.Descendants("List").Single(l => (string)l.Attribute("Title") == "Shared Documents").Elements("Item").Attributes("Modified"))
                modified.Value = DateTime.Parse(modified.Value, CultureInfo.InvariantCulture).AddDays(days).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            string path = Path.Combine(Path.GetTempPath(), "dashboard-site-" + Guid.NewGuid().ToString("N") + ".xml");
            site.Save(path);
            Environment.SetEnvironmentVariable("VALLEMEX_SITE_DATA", path);
        }

        /// <summary>A date of the data as the grid shows it (dd-MMM-yy), moved as the data is.</summary>
        public static string Day(int month, int day)
        {
            return new DateTime(2026, month, day).AddDays((DateTime.Today - DataDay).TotalDays).ToString("dd-MMM-yy");
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    /// <summary>
    /// xUnit creates one DashboardSite for all tests of this class and passes it to each instance.
    /// </summary>
    public class DocumentDashboardTests : IClassFixture<DashboardSite>
    {
        private const string App = "VALLEMEX.WebParts.DocumentDashboardWebPart.dll";
        private readonly DashboardSite _site;

        public DocumentDashboardTests(DashboardSite site)
        {
            _site = site;
        }

        private static string D(int month, int day) { return DashboardSite.Day(month, day); }

        /// <summary>Renders a part over Shared Documents and starts its app, then sends it the messages.</summary>
        private static void Start(params string[] events)
        {
            // The five fields of FilterList are the choices the row and column combos offer.
            string initParams = AppRun.Render("DocumentDashboardWebPart", "Width=800px", "Height=500px", "WebUrl=/", "List=Shared Documents", "IdField=ID",
                "FilterList=Document Type;Department;Owner;Reviewers;Topics");
            // Runs the plug-in host inside the test process, unlike AppRun.Start, so PluginHost's
            // components stay readable afterwards; what the host prints goes to a discarded
            // StringWriter.
            SilverlightHost.Program.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, App), SilverlightHost.Program.ParseInitParams(initParams), "http://127.0.0.1/default.aspx", events, new StringWriter());
        }

        private static FrameworkElement Page
        {
            // Last, so the newest MainPage is taken if earlier ones are still listed.
            get { return PluginHost.Components.Last(c => c.GetType().Name == "MainPage"); }
        }

        /// <summary>The first text shown in an element (its own, or that of what it holds).</summary>
        private static string Text(object element)
        {
            if (element is TextBlock)
                return ((TextBlock)element).Text;
            // Depth-first: the first text found among the children, in order, wins.
            return PluginHost.Children(element).Select(Text).FirstOrDefault(t => t != null);
        }

        private static IEnumerable<TextBlock> TextBlocks(object element)
        {
            return (element is TextBlock ? new[] { (TextBlock)element } : new TextBlock[0]).Concat(PluginHost.Children(element).SelectMany(TextBlocks));
        }

        /// <summary>The pivot grid: the column headers, then each row's cells, "|" between cells.</summary>
        private static string Grid()
        {
            var grid = (RadGridView)Page.FindName("_dataGrid1");
            // The first column's header is skipped, but each row keeps its first cell, the row
            // label. A cell without text adds null, which string.Join writes as empty, giving the
            // "||" of empty cells.
            return string.Join("|", grid.Columns.Skip(1).Select(c => c.Header)) + "\n"
                 + string.Join("\n", grid.Rows.Select(r => string.Join("|", r.Cells.Select(c => Text(c.Content)))));
        }

        private static void Choose(string combo, Func<object, bool> item)
        {
            var box = (ComboBox)Page.FindName(combo);
            box.SelectedItem = box.Items.Cast<object>().First(item);
            // Lets the work started by the selection finish before the grid is read.
            PluginHost.RunUntilIdle(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(20));
        }

        private static void ChooseField(string combo, string displayName)
        {
            // These combos hold key/value pairs whose Value is the field's display name.
            Choose(combo, i => ((KeyValuePair<string, string>)i).Value == displayName);
        }

        [Fact]
        public void TheGridCountsTheDocumentsOfEachRowAndColumnWithTheirLatestDate()
        {
            Start();
            // By default the rows are the folders and the columns the second filter field.
            Assert.Equal("Plan|Report\n"
                + "Shared Documents|" + D(1, 20) + " (1)|" + D(4, 3) + " (1)\n"
                + "Shared Documents/Plans|" + D(12, 10) + " (2)|\n"
                + "Shared Documents/Reports||" + D(12, 12) + " (2)\n"
                + "Shared Documents/Reports/Archive||", Grid());

            // A multi-lookup for the columns (each reviewer of the lookup list, and "(blank)" for a
            // document without one) and a multi-choice for the rows (each choice).
            ChooseField("CmbColumnFilter", "Reviewers");
            ChooseField("CmbRowFilter", "Topics");
            Assert.Equal("Alice Moreno|Bruno Diaz|Carla Ruiz|(blank)\n"
                + "Budget|" + D(12, 10) + " (1)|" + D(12, 10) + " (2)|" + D(1, 20) + " (1)|" + D(11, 25) + " (1)\n"
                + "Hiring||||" + D(11, 25) + " (1)\n"
                + "Sales|" + D(12, 12) + " (3)|" + D(12, 10) + " (1)|" + D(12, 12) + " (1)|\n"
                + "Sales Forecast|||" + D(7, 2) + " (1)|", Grid());

            // A single lookup for the rows: every owner of the lookup list has a row.
            ChooseField("CmbRowFilter", "Owner");
            Assert.Equal("Alice Moreno|Bruno Diaz|Carla Ruiz|(blank)\n"
                + "Alice Moreno|" + D(12, 10) + " (1)|" + D(12, 10) + " (2)|" + D(1, 20) + " (1)|\n"
                + "Bruno Diaz|" + D(12, 12) + " (2)||" + D(12, 12) + " (2)|\n"
                + "Carla Ruiz||||" + D(11, 25) + " (1)", Grid());
        }

        [Fact]
        public void TheDisplayAndDateFiltersRebuildTheGrid()
        {
            Start();
            Choose("CmbDisplayFilter", i => (string)i == "User Modified");
            Assert.Equal("Plan|Report\n"
                + "Shared Documents|Alice Moreno (1)|Bruno Diaz (1)\n"
                + "Shared Documents/Plans|Carla Ruiz (2)|\n"
                + "Shared Documents/Reports||Carla Ruiz (2)\n"
                + "Shared Documents/Reports/Archive||", Grid());

            Choose("CmbDisplayFilter", i => (string)i == "Date Modified");
            // With the data's day moved to today, "Last Week" keeps only the 10 Dec and 12 Dec
            // documents, one in each row.
            Choose("CmbDateFilter", i => (string)i == "Last Week");
            Assert.Equal("Plan|Report\n"
                + "Shared Documents/Plans|" + D(12, 10) + " (1)|\n"
                + "Shared Documents/Reports||" + D(12, 12) + " (1)\n"
                + "Shared Documents/Reports/Archive||", Grid());

            // "Last Month" also takes in 25 Nov, so Plans counts 2.
            Choose("CmbDateFilter", i => (string)i == "Last Month");
            Assert.Contains("Shared Documents/Plans|" + D(12, 10) + " (2)|", Grid());
            Choose("CmbDateFilter", i => (string)i == "Last Year");
            Assert.Contains("Shared Documents/Reports||" + D(12, 12) + " (2)", Grid());
        }

        [Fact]
        public void AMastersMessageKeepsItsDocumentsFromTheNextRebuild()
        {
            // The master message selects documents 6 and 7, and after the date-filter rebuild only
            // those are counted, all under Plans and Plan.
            Start("<selectedItemChanged Items='6,7'/>");
            Choose("CmbDateFilter", i => (string)i == "Last Year");
            Assert.Equal("Plan\n"
                + "Shared Documents/Plans|" + D(12, 10) + " (2)\n"
                + "Shared Documents/Reports|\n"
                + "Shared Documents/Reports/Archive|", Grid());
        }

        [Fact]
        public void ACellOpensThePopupOfItsDocumentsAndTheLinksPointAtTheSite()
        {
            Start();
            var links = PluginHost.Children(PluginHost.Children(Page.FindName("grdSharePointListLinks")).Single()).Cast<object>()
                .SelectMany(TextBlocks).Select(t => t.Text + " " + ((HyperlinkButton)t.Parent).NavigateUri);
            Assert.Equal(new[]
            {
                "Folder View " + _site.Server.Url + "/Shared Documents/Forms/WebFldr.aspx",
                "Library View " + _site.Server.Url + "/Shared Documents/Forms/AllItems.aspx",
                "View Other Lists " + _site.Server.Url + "/_layouts/viewlsts.aspx"
            }, links.ToArray());

            // The "Plans" row's "Plan" cell holds documents 6 and 7.
            var grid = (RadGridView)Page.FindName("_dataGrid1");
            // Row 1 is Plans and cell 1 the Plan column, since cell 0 is the row label.
            var cell = TextBlocks(grid.Rows[1].Cells[1].Content).Single();
            // The tag lists the cell's document IDs, each followed by a semicolon.
            Assert.Equal("6;7;", cell.Tag);
            PluginHost.RaiseMouseLeftButtonDown(cell);
            var popup = (Popup)Page.FindName("popup");
            Assert.True(popup.IsOpen);
            var list = (RadGridView)((FrameworkElement)popup.Child).FindName("popupGrid1");
            Assert.Equal(new[] { "(Click File Name to Open)", "Modified Date", "Modified User", "Version", "Size (kb)" }, list.Columns.Select(c => (string)c.Header).ToArray());
            Assert.Equal(new[]
            {
                "Roadmap.docx " + _site.Server.Url + "/Shared Documents/Plans/Roadmap.docx|" + D(12, 10) + "|Carla Ruiz|2|30720",
                "Hiring plan.docx " + _site.Server.Url + "/Shared Documents/Plans/Hiring plan.docx|" + D(11, 25) + "|Alice Moreno|1|12288"
            }, list.Rows.Select(r => string.Join("|", r.Cells.Select(c => c.Content is HyperlinkButton ? Text(c.Content) + " " + ((HyperlinkButton)c.Content).NavigateUri : Text(c.Content)))).ToArray());

            // A cell's documents are those of its own header only: "Sales" is not "Sales Forecast".
            ChooseField("CmbColumnFilter", "Topics");
            // The column index is looked up among all headers, first column included, so it lines
            // up with the row's cell index.
            var sales = TextBlocks(grid.Rows[2].Cells[grid.Columns.Select(c => c.Header).ToList().IndexOf("Sales")].Content).Single();
            // Only document 9 has the exact header "Sales"; a document tagged "Sales Forecast" is
            // not counted in this cell.
            Assert.Equal("9;", sales.Tag);
        }
    }
}
