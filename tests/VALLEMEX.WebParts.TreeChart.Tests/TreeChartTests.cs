/*
 * Drives the TreeChart app end to end. Start renders the part through the page host with Sales
 * defaults plus each case's properties, and checks that the initParams point at the fixture's
 * server. It then runs the app in the plug-in host with optional --click and --event actions and
 * returns everything the host printed. Tree cuts that output down to the last printed tree, or the
 * last one before a marker. Series reduces each DataSeries in that tree to 'legend=Y' pairs. Most
 * assertions compare aggregated values this way; the others match exact attribute text of the
 * printed tree.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.TreeChart.Tests
{
    /// <summary>
    /// The TreeChart part over the demo site's Sales list (and Regions, for the join), rendered by the
    /// page host and started in the plug-in host.
    /// </summary>
    public class TreeChartTests : IClassFixture<ListsServer>
    {
        /// <summary>
        /// The app assembly for the plug-in host, passed as the first argument, before the
        /// initParams.
        /// </summary>
        private const string App = "VALLEMEX.WebParts.TreeChartWebPart.dll";
        /// <summary>
        /// The lists server fixture, created once per test class under IClassFixture; its Url must
        /// appear in the rendered webUrl.
        /// </summary>
        private readonly ListsServer _server;

        public TreeChartTests(ListsServer server)
        {
            _server = server;
        }

        /// <summary>Renders the part over Sales and starts its app; the actions are the plug-in host's (--event, --click).</summary>
        private string Start(string[] properties, params string[] actions)
        {
            // The defaults come first and the case's properties after them. The cases that switch
            // to Locations or Tasks, or to IdField=Region, rely on the later setting taking
            // effect.
            string initParams = AppRun.Render(new[] { "TreeChartWebPart", "Width=500px", "Height=400px", "WebUrl=/", "List=Sales", "ListView=All Sales", "IdField=ID", "YField=Amount" }.Concat(properties).ToArray());
            // The trailing comma makes this match the whole webUrl entry, not just a prefix of it.
            Assert.Contains("webUrl=" + _server.Url + ",", initParams);
            return AppRun.Mono("SilverlightHost.exe", new[] { App, initParams }.Concat(actions).ToArray());
        }

        /// <summary>The last tree printed before the marker (the last one, with none).</summary>
        private static string Tree(string printed, string marker = null)
        {
            // Cutting at the marker isolates the state before a later action, such as the tree
            // printed before the selectedItemChanged event is handled. A marker that never occurs
            // makes Substring throw, which fails the test.
            if (marker != null)
                printed = printed.Substring(0, printed.IndexOf(marker, StringComparison.Ordinal));
            // Takes everything from the last '--- ' header to the end, so trees printed before a
            // click or event are ignored.
            return printed.Substring(printed.LastIndexOf("--- ", StringComparison.Ordinal));
        }

        /// <summary>Each series of the tree: its points as "legend text=Y", in order.</summary>
        private static string[] Series(string tree)
        {
            // Splitting on 'DataSeries ' and skipping the first piece drops the text before the
            // first series. Within each series, only the DataPoint lines directly after its header
            // count; each becomes LegendText=YValue, and the pairs are joined with spaces.
            return tree.Split(new[] { "DataSeries " }, StringSplitOptions.None).Skip(1)
                .Select(s => string.Join(" ", s.Split('\n').Skip(1).TakeWhile(l => l.TrimStart().StartsWith("DataPoint "))
                    .Select(l => Regex.Match(l, "YValue=(\\S+) LabelText=\"[^\"]*\" LegendText=\"([^\"]*)\"")).Select(m => m.Groups[2].Value + "=" + m.Groups[1].Value))).ToArray();
        }

        [Fact]
        public void ColumnChartSumsCountsAndAveragesYPerXInTheSortOrder()
        {
            string sum = Tree(Start(new[] { "XField=Region", "ChartTitle=Sales by region", "XAxisLabel=Region", "YAxisLabel=Amount", "YAxisFormat=#,##0" }));
            Assert.Equal(new[] { "North=2400 South=1850 East=1250" }, Series(sum));
            Assert.Contains("Title Text=\"Sales by region\"", sum);
            Assert.Contains("Axis Title=\"Region\"", sum);
            Assert.Contains("Axis Title=\"Amount\" IntervalType=Months ValueFormatString=\"#,##0\"", sum);

            // Count in HighToLow order: North and South have three sales each, East has two.
            Assert.Equal(new[] { "North=3 South=3 East=2" }, Series(Tree(Start(new[] { "XField=Region", "YAggregation=Count", "XSortOrder=HighToLow" }))));

            // Average in LowToHigh order: South 1850/3 = 616.666..., East 1250/2 = 625, North
            // 2400/3 = 800. The flyout format rounds South to 616.7 in the tooltip, and
            // MaxLabelLength=3 shortens its axis label to 'Sou...'.
            string average = Tree(Start(new[] { "XField=Region", "YAggregation=Average", "XSortOrder=LowToHigh", "YAxisFlyOutFormat=#,##0.0", "MaxLabelLength=3" }));
            Assert.Equal(new[] { "South=616.666666666667 East=625 North=800" }, Series(average));
            Assert.Contains("ToolTipText=\"South (616.7)\" Color= XValue=1 AxisXLabel=\"Sou...\"", average);

            // A numeric X value of 0 is a category of its own.
            Assert.Equal(new[] { "45=1 210=1 8=1 0=1 120=1" },
                Series(Tree(Start(new[] { "List=Locations", "ListView=Image Map", "XField=Headcount", "YField=X", "YAggregation=Count" }))));
        }

        [Fact]
        public void DateAxisBucketsByPeriodFillsEmptyPeriodsAndAccumulates()
        {
            // Monthly buckets from January to June; clicking the Feb point publishes the IDs of
            // the February sales. ShowEmptyValues keeps March and June with 0, and the axis runs
            // one month beyond each end, from 2025-12-01 to 2026-07-01.
            string printed = Start(new[] { "XField=SaleDate", "XAxisDatePeriod=MONTH;1;2026-01-01;2026-06-30", "XAxisDateFormat=MMM yyyy", "ShowEmptyValues=true" }, "--click", "LegendText=\"Feb 2026\"");
            Assert.Contains(">>> page call selectedItemChanged(\"<TreeChartChanged Items=\"3,4\" webPartSender=\"Untitled\" />\")", printed);
            string months = Tree(printed);
            Assert.Equal(new[] { "Jan 2026=2000 Feb 2026=1450 Mar 2026=0 Apr 2026=1100 May 2026=950 Jun 2026=0" }, Series(months));
            Assert.Contains("IntervalType=Months ValueFormatString=\"MMM yyyy\" AxisType=Primary Interval=1 AxisMinimum=2025-12-01 AxisMaximum=2026-07-01", months);

            // Running totals: 2000, then 2000+1450 = 3450, unchanged through March, then +1100 =
            // 4550 and +950 = 5500.
            Assert.Equal(new[] { "Jan 2026=2000 Feb 2026=3450 Mar 2026=3450 Apr 2026=4550 May 2026=5500" },
                Series(Tree(Start(new[] { "XField=SaleDate", "XAxisDatePeriod=MONTH;1;2026-01-01;2026-06-30", "XAxisDateFormat=MMM yyyy", "YAccumulate=true" }))));

            // Fourteen-day steps from 5 January label each bucket by its start date: 05 Jan, 19
            // Jan, 02 Feb, 16 Feb, 02 Mar.
            Assert.Equal(new[] { "05 Jan=1200 19 Jan=800 02 Feb=500 16 Feb=950 02 Mar=0" },
                Series(Tree(Start(new[] { "XField=SaleDate", "XAxisDatePeriod=DAY;14;2026-01-05;2026-03-01", "XAxisDateFormat=dd MMM", "ShowEmptyValues=true" }))));

            // A zero step once looped forever; it now keeps the one-month period.
            Assert.Equal(new[] { "Jan 2026=2000 Feb 2026=1450 Mar 2026=0 Apr 2026=1100 May 2026=950 Jun 2026=0" },
                Series(Tree(Start(new[] { "XField=SaleDate", "XAxisDatePeriod=DAY;0;2026-01-01;2026-06-30", "XAxisDateFormat=MMM yyyy", "ShowEmptyValues=true" }))));

            // The axis ends a day past the end date, on the last sale's day (30) as far as February has it.
            Assert.Contains("AxisMinimum=2025-12-31 AxisMaximum=2027-02-28", Tree(Start(new[] { "XField=SaleDate", "XAxisDatePeriod=DAY;1;2026-01-01;2027-01-31" })));

            // Two fields and no sale in the period: the legend lists the fields, not the
            // placeholder.
            string empty = Tree(Start(new[] { "XField=SaleDate", "YField=Amount;Units", "XAxisDatePeriod=MONTH;1;2026-07-01;2026-12-31" }));
            Assert.Contains("TextBlock Text=\"No Data Available\"", empty);
            Assert.Contains("CheckBox IsChecked=True Tag=\"Units+Primary\"", empty);
        }

        [Fact]
        public void StackedCountOfOneFieldPerMonthKeepsRecordsWithoutAnEndDate()
        {
            // TreeChartPeriod's "no end date" (1 Jan 1900) once dropped every record here.
            string tree = Tree(Start(new[] { "XField=SaleDate", "YField=Channel", "YAggregation=Count", "Stacked=true", "XAxisDatePeriod=MONTH;1;2026-01-01", "XAxisDateFormat=MMM", "ChartDisplayMode=View2D" }));
            // Counting a text field in stacked mode makes each distinct Channel value its own
            // series, with one point per month in the same order.
            Assert.Equal(new[] { "Online=1 Online=1 Online=2 Online=0", "Store=1 Store=1 Store=0 Store=2" }, Series(tree));
            Assert.Contains("XValue=2026-05-01 AxisXLabel=\"May\"", tree);

            // Running totals by fortnight: zeros before the first sale, the last total carried to
            // the end.
            string fortnights = Tree(Start(new[] { "XField=SaleDate", "YField=Channel", "YAggregation=Count", "Stacked=true", "YAccumulate=true", "XAxisDatePeriod=DAY;14;2025-09-01;2026-08-31", "ChartDisplayMode=View2D" }));
            // Fourteen-day steps from 2025-09-01: the running total is still 0 in the bucket
            // starting 2025-12-22 and reaches 4 by 2026-08-17.
            Assert.Contains("ToolTipText=\"Online (0)\" Color= XValue=2025-12-22", fortnights);
            Assert.Contains("ToolTipText=\"Online (4)\" Color= XValue=2026-08-17", fortnights);

            // A period with no sale shows the text, with empty values shown or with running totals.
            foreach (string option in new[] { "ShowEmptyValues=true", "YAccumulate=true" })
                Assert.Contains("TextBlock Text=\"No Data Available\"", Tree(Start(new[] { "XField=SaleDate", "YField=Channel", "YAggregation=Count", "Stacked=true", option, "XAxisDatePeriod=MONTH;1;2026-07-01;2026-12-31" })));

            // Sales on the period's first and last day are counted, as unstacked.
            Assert.Equal(new[] { "Online=1 Online=1 Online=1 Online=1 Online=0", "Store=2 Store=0 Store=0 Store=1 Store=1" },
                Series(Tree(Start(new[] { "XField=SaleDate", "YField=Channel", "YAggregation=Count", "Stacked=true", "XAxisDatePeriod=MONTH;1;2026-01-10;2026-05-30", "ChartDisplayMode=View2D" }))));

            // A task with no completed date is left out; the completed one is counted.
            Assert.Equal(new[] { "Completed=1" }, Series(Tree(Start(new[] { "List=Tasks", "ListView=Dashboard", "XField=Completed Date", "YField=Status", "YAggregation=Count", "Stacked=true", "XAxisDatePeriod=MONTH;1;2026-01-01" }))));
        }

        [Fact]
        public void SecondaryAxisSeveralStackedFieldsAndPie()
        {
            string secondary = Tree(Start(new[] { "XField=Region", "Y2Field=Units", "Y2SeriesType=Line", "ShowSecondaryAxis=true", "YAxisLabel=Amount", "Y2AxisLabel=Units", "ChartDisplayMode=View2D" }));
            // Y2Field adds a second series on the secondary axis, with points in the same X order
            // as the primary series.
            Assert.Equal(new[] { "North=2400 South=1850 East=1250", "North=24 South=18 East=13" }, Series(secondary));
            Assert.Contains("DataSeries RenderAs=Line Tag=\"Units\" AxisYType=Secondary", secondary);
            Assert.Contains("Axis Title=\"Units\" IntervalType=Months ValueFormatString=\"\" AxisType=Secondary", secondary);

            // The second field follows the first's categories and order.
            Assert.Equal(new[] { "East=1250 South=1850 North=2400", "East=13 South=18 North=24" },
                Series(Tree(Start(new[] { "XField=Region", "YField=Amount;Units", "Stacked=true", "XSortOrder=LowToHigh", "ChartDisplayMode=View2D" }))));

            // Pie labels use YAxisFormat. The total, 2400+1850+1250 = 5500, uses
            // PieChartTotalFormat and shows as 5,500.00.
            string pie = Tree(Start(new[] { "XField=Region", "YSeriesType=Pie", "YAxisFormat=#,##0", "PieChartTotalFormat=#,##0.00" }));
            Assert.Contains("DataPoint YValue=2400 LabelText=\"North (2,400)\" LegendText=\"North\"", pie);
            Assert.Contains("TextBlock Text=\"Total: 5,500.00\"", pie);
            string legend = Tree(Start(new[] { "XField=Region", "YSeriesType=Pie", "HidePieChartLabels=true", "ShowLegends=true", "ChartTitle=Share" }));
            Assert.Contains("LegendText=\"East\" ToolTipText=\"East (1250)\" Color= LabelEnabled=False", legend);
            // The total follows the chart title as a second Title element, and this match depends
            // on the printed tree's indentation.
            Assert.Contains("Title Text=\"Share\"\n        Title Text=\"Total: 5500\"", legend);
            Assert.Contains("Legend Enabled=True", legend);
        }

        [Fact]
        public void RejectedCombinationsShowTheirErrorInsteadOfTheChart()
        {
            Assert.Contains("TextBlock Text=\"Error: Pie charts are not supported with multiple series.\"",
                Tree(Start(new[] { "XField=Region", "YField=Amount;Units", "YSeriesType=Pie" })));
            // A bar series combined with a line series on the secondary field is rejected: the
            // chart is collapsed and the error text is shown in its place.
            string tree = Tree(Start(new[] { "XField=Region", "YSeriesType=Bar", "Y2Field=Units", "Y2SeriesType=Line" }));
            Assert.Contains("Chart Visibility=Collapsed", tree);
            Assert.Contains("TextBlock Text=\"Error: Wrong combination of charts.\"", tree);
        }

        [Fact]
        public void TwoListsJoinedOnTheirIdFields()
        {
            // Sales rows are joined to Regions by matching Sales.Region with Regions.Title, the
            // two ID fields. The secondary series takes Target from the joined Regions rows, under
            // the same Channel categories as the primary series.
            string tree = Tree(Start(new[] { "IdField=Region", "WebUrl2=/", "List2=Regions", "ListView2=All Regions", "IdField2=Title", "XField=Sales.Channel", "YField=Sales.Amount", "Y2Field=Regions.Target", "Y2SeriesType=Line", "ShowSecondaryAxis=true", "ChartDisplayMode=View2D" }));
            Assert.Equal(new[] { "Online=3250 Store=2250", "Online=9500 Store=8500" }, Series(tree));
            Assert.Contains("Tag=\"Target\" AxisYType=Secondary", tree);
        }

        [Fact]
        public void PointClickPublishesLegendCheckHidesASeriesAndAMessageRedrawsWithItsItems()
        {
            string printed = Start(new[] { "XField=Region", "Y2Field=Units", "Y2SeriesType=Line", "ShowSecondaryAxis=true", "ChartDisplayMode=View2D" },
                "--click", "ToolTipText=\"North (2400)\"",
                "--click", "CheckBox IsChecked=True Tag=\"Units+Secondary\"",
                "--event", "<selectedItemChanged webPartSender='Selector' Items='1,2,5'/>");
            // Clicking the North point publishes the IDs of the North sales.
            Assert.Contains(">>> page call selectedItemChanged(\"<TreeChartChanged Items=\"1,3,6\" webPartSender=\"Untitled\" />\")", printed);
            // Unchecking the Units legend box disables that series, which is visible in the tree
            // printed before the event is handled.
            Assert.Contains("DataSeries RenderAs=Line Tag=\"Units\" AxisYType=Secondary Enabled=False", Tree(printed, "=== selectedItemChanged"));
            Assert.Contains("CheckBox IsChecked=False Tag=\"Units+Secondary\"", Tree(printed, "=== selectedItemChanged"));

            // The redraw keeps the unchecked series hidden.
            string filtered = Tree(printed);
            // The event restricts the chart to items 1, 2 and 5, which leaves 1200 each for North
            // and South.
            Assert.Equal(new[] { "North=1200 South=1200", "North=12 South=12" }, Series(filtered));
            Assert.Contains("DataSeries RenderAs=Line Tag=\"Units\" AxisYType=Secondary Enabled=False", filtered);
            // The redraw lays the axes out afresh: the primary ones, then the secondary.
            Assert.True(filtered.IndexOf("AxisType=Secondary", StringComparison.Ordinal) > filtered.LastIndexOf("AxisType=Primary", StringComparison.Ordinal), filtered);
        }
    }
}
