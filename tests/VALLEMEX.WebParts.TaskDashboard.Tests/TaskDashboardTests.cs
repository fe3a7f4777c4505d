/*
 * Runs the task dashboard app from end to end against a copy of the site's Tasks list, then checks
 * the tabs it prints and the messages it publishes or accepts. TasksSite is the class fixture, so
 * xUnit builds it once for the class. It rewrites the site data, points the site-data environment
 * variable at the copy and holds a ListsServer until it is disposed. Each test renders the part's
 * init parameters, runs the plug-in host with scripted clicks and events, and reads tabs out of
 * the last tree printed. Day and Month move fixed calendar days by the same offset the fixture
 * applies, so the expected labels match the shifted items.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.TaskDashboard.Tests
{
    /// <summary>
    /// The Lists.asmx stand-in over a copy of the demo site whose Tasks list has three more items
    /// and its dates moved by as many days as today is past Reference, so that the status rules
    /// (which compare with today) give the same result on any day.
    /// </summary>
    public sealed class TasksSite : IDisposable
    {
        /// <summary>
        /// Every date in the data is moved by today minus this day, so a task due some days after
        /// it stays that many days ahead of today whenever the tests run.
        /// </summary>
        internal static readonly DateTime Reference = new DateTime(2026, 4, 20);
        /// <summary>
        /// Opened when the fixture is created and closed in Dispose, so it serves every test of the
        /// class.
        /// </summary>
        private readonly ListsServer _server = new ListsServer();

        public TasksSite()
        {
            // Single throws unless exactly one list in the file is titled Tasks.
            XDocument site = XDocument.Load(Environment.GetEnvironmentVariable("VALLEMEX_SITE_DATA"));
            XElement tasks = site.Descendants("List").Single(l => (string)l.Attribute("Title") == "Tasks");
            // Item 6 finishes five days after its due day and item 7 one day after, which gives
            // the overrun chart its average of 3. Item 8's status, Waiting, matches none of the
            // configured status values.
            tasks.Add(XElement.Parse("<Item ID='6' Title='Style guide' Status='Completed' TaskCategory='Design' Phase='Close' StartDate='2026-03-02 00:00:00' DueDate='2026-04-15 00:00:00' Completed_x0020_Date='2026-04-20 00:00:00' />"),
                XElement.Parse("<Item ID='7' Title='Review' Status='Completed' TaskCategory='Test' Phase='Close' StartDate='2026-03-02 00:00:00' DueDate='2026-04-15 00:00:00' Completed_x0020_Date='2026-04-16 00:00:00' />"),
                XElement.Parse("<Item ID='8' Title='Sign-off' Status='Waiting' TaskCategory='Test' Phase='Close' StartDate='2026-04-01 00:00:00' DueDate='2026-05-01 00:00:00' />"));
            // Shifts every attribute whose name contains Date, on the added items too, by one
            // offset, so the gaps between dates stay fixed. ParseExact throws on any value not in
            // that format.
            foreach (XAttribute date in tasks.Elements("Item").Attributes().Where(a => a.Name.LocalName.Contains("Date")))
                date.Value = Shift(DateTime.ParseExact(date.Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            // The copy is saved into a SiteData folder under the test output directory and
            // overwritten on each run. The variable is then repointed so that later reads in this
            // process find the copy.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SiteData", "tasks-site.xml");
            site.Save(path);
            Environment.SetEnvironmentVariable("VALLEMEX_SITE_DATA", path);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// Adds today minus Reference: five days past Reference, every date moves five days later;
        /// on Reference itself nothing moves.
        /// </summary>
        internal static DateTime Shift(DateTime date)
        {
            return date + (DateTime.Today - Reference);
        }
    }

    public class TaskDashboardTests : IClassFixture<TasksSite>
    {
        /// <summary>
        /// A message from a part named Selector carrying ids 1 and 3, used by the chart and master
        /// tests.
        /// </summary>
        private const string FromSelector = "<selectedItemChanged webPartSender='Selector' Items='1,3'/>";

        /// <summary>
        /// Takes the fixture only so that xUnit builds it, and so rewrites the data, before any
        /// test of the class runs.
        /// </summary>
        public TaskDashboardTests(TasksSite site)
        {
        }

        /// <summary>
        /// Renders the part with the page host and starts its app in the plug-in host with the
        /// host's arguments (--event, --click).
        /// </summary>
        private static string Run(string[] properties, params string[] hostArguments)
        {
            // The base properties map each role the part needs to a column of the Dashboard view,
            // name the status values, and define two calendar periods: 30 and 90 days, labelled
            // Month and Quarter. Each test's own properties are appended after them.
            string initParams = AppRun.Render(new[] { "TaskDashboardWebPart", "WebUrl=/", "List=Tasks", "ListView=Dashboard", "IdField=ID", "GroupColumn=Phase", "CategoryColumn=Category",
                "StartDateColumn=Start Date", "DueDateColumn=Due Date", "StatusColumn=Status", "CompletedDateColumn=Completed Date", "CompleteStatusValue=Completed",
                "InProgressStatusValue=In Progress", "FutureStatusValue=Not Started", "CalendarViewPeriods=30;90", "CalendarViewPeriodLabels=Month;Quarter" }.Concat(properties).ToArray());
            return AppRun.Mono("SilverlightHost.exe", new[] { "VALLEMEX.WebParts.TaskDashboardWebPart.dll", initParams }.Concat(hostArguments).ToArray());
        }

        /// <summary>A tab of the last printed tree: its lines trimmed, without panels and tool tip headings.</summary>
        private static string Tab(string printed, string name)
        {
            // Starts at the last "--- " marker so the tab is read as it stood after the latest
            // rebuild. Substring throws if no marker was printed.
            string[] lines = printed.Substring(printed.LastIndexOf("--- ", StringComparison.Ordinal)).Split('\n');
            int start = Array.FindIndex(lines, l => l.Contains("TabItem #" + name));
            // Keeps the lines after the tab heading while they are indented at least ten spaces,
            // which are the tab's children. Panel and tool tip heading lines are dropped so that
            // only content is compared.
            return string.Join(" | ", lines.Skip(start + 1).TakeWhile(l => l.StartsWith("          ")).Select(l => l.Trim()).Where(l => l != "(tool tip)" && l != "StackPanel" && l != "Grid"));
        }

        /// <summary>
        /// The shifted day as yyyy-MM-dd, the form the calendar tab prints.
        /// </summary>
        private static string Day(int month, int day)
        {
            return TasksSite.Shift(new DateTime(2026, month, day)).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// The first of the shifted month: chart points are grouped by month, so Month(4, 15) names
        /// the point holding items 6 and 7.
        /// </summary>
        private static string Month(int month, int day)
        {
            return TasksSite.Shift(new DateTime(2026, month, day)).ToString("yyyy-MM-01");
        }

        [Fact]
        public void ListTabShowsEachTasksStatusByGroupAndCategoryAndPublishesAClick()
        {
            // ShowOtherTask brings in item 8, whose status is not configured. The click is on the
            // image tagged [5].
            string printed = Run(new[] { "ShowOtherTask=true" }, "--click", "Tag=[5]");
            // Tasks are grouped by phase, then category, each with a status image and label. Item
            // 5 shows as overdue, and item 8 appears only as text with no image.
            Assert.Equal("TextBlock Text=\"Execute\" | TextBlock Text=\"Build\" | Image Source=Images/InProgress.png Tag=[3] | String \"In Progress\" | Image Source=Images/Overdue.png Tag=[5] | String \"Overdue\""
                + " | TextBlock Text=\"Design\" | Image Source=Images/InProgress.png Tag=[1] | String \"In Progress\""
                + " | TextBlock Text=\"Plan\" | TextBlock Text=\"Design\" | Image Source=Images/Complete.png Tag=[2] | String \"Complete\""
                + " | TextBlock Text=\"Close\" | TextBlock Text=\"Design\" | Image Source=Images/Complete.png Tag=[6] | String \"Complete\""
                + " | TextBlock Text=\"Test\" | Image Source=Images/Future.png Tag=[4] | String \"Future\" | Image Source=Images/Complete.png Tag=[7] | String \"Complete\" | TextBlock Text=\"Waiting\" Tag=[8]",
                Tab(printed, "ListTab"));
            // The click publishes the single id under Untitled, the title the page host renders.
            Assert.Contains(">>> page call selectedItemChanged(\"<TaskDashboardChanged Items=\"5\" webPartSender=\"Untitled\" />\")", printed);

            // A behind status takes the place of overdue; the tool tips name the first configured status.
            string behind = Tab(Run(new[] { "BehindStatusValue=In Progress", "UseFirstStatusNameAsTooltip=true" }), "ListTab");
            // With a behind status set, item 5 gets the Behind image in place of Overdue, labelled
            // with that status value.
            Assert.Contains("TextBlock Text=\"Build\" | Image Source=Images/InProgress.png Tag=[3] | String \"In Progress\" | Image Source=Images/Behind.png Tag=[5] | String \"In Progress\"", behind);
            // The tool tip uses the configured complete value, Completed, where the default run
            // shows Complete.
            Assert.Contains("Image Source=Images/Complete.png Tag=[2] | String \"Completed\"", behind);
            // Without ShowOtherTask, item 8 is left out.
            Assert.DoesNotContain("Waiting", behind);
        }

        [Fact]
        public void CalendarTabShowsTheOpenTasksDueInEachPeriodByDay()
        {
            // Clicking the calendar entry tagged [1,4] publishes both ids.
            string printed = Run(new string[0], "--click", "Tag=[1,4]");
            // Each period lists the open tasks due within it, one line per due day with a count
            // and the ids. The 90-day period adds a later day holding tasks 1 and 4 that the
            // 30-day period does not reach.
            Assert.Equal("TextBlock Text=\"Month\" | TextBlock Text=\"" + Day(5, 1) + ": 1\" Tag=[8] | TextBlock Text=\"" + Day(5, 15) + ": 1\" Tag=[3]"
                + " | TextBlock Text=\"Quarter\" | TextBlock Text=\"" + Day(5, 1) + ": 1\" Tag=[8] | TextBlock Text=\"" + Day(5, 15) + ": 1\" Tag=[3] | TextBlock Text=\"" + Day(6, 30) + ": 2\" Tag=[1,4]",
                Tab(printed, "calenderTab"));
            Assert.Contains(">>> page call selectedItemChanged(\"<TaskDashboardChanged Items=\"1,4\" webPartSender=\"Untitled\" />\")", printed);
        }

        [Fact]
        public void ChartsShowCompletedTasksAndAverageOverrunPerMonthOrNoData()
        {
            // Clicks the overrun point of tasks 6 and 7 and the completed point of task 2, then
            // sends the Selector message.
            string printed = Run(new string[0], "--click", "Tag=[[6,7]]", "--click", "Tag=[2,2]", "--event", FromSelector);
            // Output before the Selector message is handled, so the charts are checked over the
            // full list first.
            string before = printed.Substring(0, printed.IndexOf("=== selectedItemChanged", StringComparison.Ordinal));
            string complete = Tab(before, "completeTab"), overrun = Tab(before, "avgTab");
            // One point per month: YValue is the count of completed tasks and Tag holds their ids.
            Assert.Contains("DataPoint YValue=1 LabelText=\"\" LegendText=\"\" ToolTipText=\"\" Color= XValue=" + Month(2, 13) + " Tag=[2,2]", complete);
            Assert.Contains("DataPoint YValue=2 LabelText=\"\" LegendText=\"\" ToolTipText=\"\" Color= XValue=" + Month(4, 15) + " Tag=[6,6,7]", complete);
            Assert.Contains("Axis Title=\"No. of Task\"", complete);
            // Task 2 ended two days early; tasks 6 and 7 five days and one day late.
            Assert.Contains("DataPoint YValue=-2 LabelText=\"\" LegendText=\"\" ToolTipText=\"\" Color= XValue=" + Month(2, 13) + " Tag=[[2]]", overrun);
            // Average overrun in days: (5 + 1) / 2 = 3 for tasks 6 and 7.
            Assert.Contains("DataPoint YValue=3 LabelText=\"\" LegendText=\"\" ToolTipText=\"\" Color= XValue=" + Month(4, 15) + " Tag=[[6,7]]", overrun);
            // With points present, a dashed zero line is drawn and the no-data text stays
            // collapsed.
            Assert.Contains("TrendLine Value=0 LineStyle=Dashed | TextBlock Text=\"No data available\" Visibility=Collapsed", overrun);
            // Each chart click publishes its own message, in click order.
            Assert.Contains(">>> page call selectedItemChanged(\"<TaskDashboardChanged Items=\"6,7\" webPartSender=\"Untitled\" />\")", printed);
            Assert.Contains(">>> page call selectedItemChanged(\"<TaskDashboardChanged Items=\"2,\" webPartSender=\"Untitled\" />\")", printed);

            // Tasks 1 and 3 are open: neither chart has a point.
            foreach (string tab in new[] { Tab(printed, "completeTab"), Tab(printed, "avgTab") })
            {
                // After the Selector message only tasks 1 and 3 remain, both open, so each chart
                // shows its visible no-data text instead of points.
                Assert.DoesNotContain("DataPoint", tab);
                Assert.EndsWith("TextBlock Text=\"No data available\"", tab);
            }
        }

        [Fact]
        public void TabPickerSettingsGiveTheTabs()
        {
            // Reads every tab header of the last printed tree, in order.
            Func<string, string[]> headers = printed => Regex.Matches(printed.Substring(printed.LastIndexOf("--- ", StringComparison.Ordinal)), "TabItem #\\w+ Header=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "List", "Calendar", "Complete", "Avg Overrun" }, headers(Run(new string[0])));
            // In this run, one checkbox set to false drops the Calendar tab and one text box
            // replaces the Avg Overrun header with Overrun.
            Assert.Equal(new[] { "List", "Complete", "Overrun" }, headers(Run(new[] { "Edit:_selCheckBoxC=false", "Edit:_selTextBoxA=Overrun" })));
        }

        [Fact]
        public void MastersMessageRebuildsWithItsItemsAndDashboardMessagesAreIgnored()
        {
            // The second event comes from another dashboard part and must not change this one.
            string printed = Run(new string[0], "--event", FromSelector, "--event", "<TaskDashboardChanged webPartSender='Other' Items='2'/>");
            // Only items 1 and 3 remain after the Selector message, both in the Execute phase.
            Assert.Equal("TextBlock Text=\"Execute\" | TextBlock Text=\"Build\" | Image Source=Images/InProgress.png Tag=[3] | String \"In Progress\" | TextBlock Text=\"Design\" | Image Source=Images/InProgress.png Tag=[1] | String \"In Progress\"",
                Tab(printed, "ListTab"));
            // Nothing is printed after the second message: the tree stayed as it was.
            Assert.DoesNotContain("--- ", printed.Substring(printed.IndexOf("=== selectedItemChanged <TaskDashboardChanged", StringComparison.Ordinal)));
        }
    }
}
