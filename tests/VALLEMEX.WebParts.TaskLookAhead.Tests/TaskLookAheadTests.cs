/*
 * Runs the task look-ahead app in the plug-in host over a Schedule list whose due dates are reset
 * relative to today. It then rebuilds the printed grid into a dictionary keyed by row and column
 * labels, to check which tasks land in which bucket. ScheduleServer, the class fixture, sets each
 * item's due date, saves the copy to a temp file, repoints the site-data variable and keeps a
 * ListsServer whose Url gives the expected link targets. The single test runs every period in both
 * layouts, then clicks a task and the overflow entry to check where each navigates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.TaskLookAhead.Tests
{
    /// <summary>
    /// The Lists.asmx stand-in over a copy of the site data whose Schedule due dates are set from
    /// today, since the look-ahead buckets are counted from today.
    /// </summary>
    public sealed class ScheduleServer : IDisposable
    {
        public readonly ListsServer Server = new ListsServer();

        public ScheduleServer()
        {
            DateTime today = DateTime.Today;
            // The Monday of this week: DayOfWeek counts Sunday as 0, so (d + 6) % 7 is the number
            // of days since Monday. A Sunday gives 6 and a Monday 0.
            DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            // Due dates by item ID: items 1 and 6 fall before today, items 2 to 4 on today, item 5
            // on next Monday, item 7 on the 15th of next month and item 8 in January next year.
            var due = new Dictionary<string, DateTime>
            {
                { "1", today.AddDays(-10) }, { "2", today }, { "3", today }, { "4", today }, { "5", monday.AddDays(7) },
                { "6", today.AddDays(-3) }, { "7", new DateTime(today.Year, today.Month, 15).AddMonths(1) }, { "8", new DateTime(today.Year + 1, 1, 15) }
            };
            XDocument data = XDocument.Load(Environment.GetEnvironmentVariable("VALLEMEX_SITE_DATA"));
            // The indexer throws for any Schedule item whose ID is not a key.
            foreach (XElement item in data.Descendants("List").Single(l => (string)l.Attribute("Title") == "Schedule").Elements("Item"))
                item.SetAttributeValue("DueDate", due[(string)item.Attribute("ID")].ToString("yyyy-MM-dd 00:00:00"));
            // A new file name per fixture, so separate runs do not overwrite one another's data.
            string path = Path.Combine(Path.GetTempPath(), "schedule-site-" + Guid.NewGuid().ToString("N") + ".xml");
            data.Save(path);
            Environment.SetEnvironmentVariable("VALLEMEX_SITE_DATA", path);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    public class TaskLookAheadTests : IClassFixture<ScheduleServer>
    {
        private readonly string _url;

        public TaskLookAheadTests(ScheduleServer server)
        {
            // Kept to build the expected navigation targets.
            _url = server.Server.Url;
        }

        private static string Run(string period, string datesAcrossTop, string buttonFormat, params string[] clicks)
        {
            // MaxTasksDisplayedPerPeriod=2 is what makes a bucket of three tasks show two of them
            // and a "..." entry.
            string initParams = AppRun.Render("TaskLookAheadWebPart", "Width=600px", "Height=400px", "WebUrl=/", "List=Schedule", "ListView=All Tasks", "IdField=ID",
                "TitleColumn=Title", "DueDateColumn=Due Date", "DescriptionColumn=Description", "CategoryColumn=Category", "StatusColumn=Status",
                "CompletedStatusValue=Completed", "PriorityColumn=Priority", "PriorityValue=(1) High", "MaxLookAhead=3", "MaxTasksDisplayedPerPeriod=2",
                "ColumnWidth=110", "ShowOverdue=true", "ShowCompleted=true", "Period=" + period, "DatesAcrossTop=" + datesAcrossTop, "ButtonFormat=" + buttonFormat);
            // Each click is passed to the host as its own --click pair.
            return AppRun.Mono("SilverlightHost.exe", new[] { "VALLEMEX.WebParts.TaskLookAheadWebPart.dll", initParams }.Concat(clicks.SelectMany(c => new[] { "--click", c })).ToArray());
        }

        /// <summary>
        /// The look-ahead grid of the last printed tree, by "row label / column label" (labels are
        /// a header cell's first text): each cell's texts, outside tool tips, joined with '|'.
        /// </summary>
        private static Dictionary<string, string> Grid(string printed, int columns)
        {
            // Reads the last printed tree; the grid starts at the line that is exactly "Grid"
            // indented six spaces.
            string[] lines = printed.Substring(Math.Max(0, printed.LastIndexOf("\n--- ", StringComparison.Ordinal))).Split('\n');
            int at = Array.IndexOf(lines, "      Grid");
            var cells = new List<List<string>>();
            int tip = int.MaxValue;
            foreach (string line in lines.Skip(at + 1))
            {
                // Indentation gives the nesting: a line at eight spaces opens a new cell, and a
                // line indented less ends the grid.
                int indent = line.Length - line.TrimStart().Length;
                if (indent < 8)
                    break;
                if (indent == 8)
                    cells.Add(new List<string>());
                // tip holds the indent of an open tool tip, and deeper lines are skipped. A line
                // at or above that indent closes the tool tip, or opens a new one if it is itself
                // a tool tip.
                if (indent <= tip)
                    tip = line.Contains("(tool tip)") ? indent : int.MaxValue;
                Match text = Regex.Match(line, "^ *(?:TextBlock Text=|String )\"([^\"]*)\"");
                if (tip == int.MaxValue && text.Success)
                    cells.Last().Add(text.Groups[1].Value);
            }
            var grid = new Dictionary<string, string>();
            // Cells come row by row, and the first `columns` cells are the header row. With 6
            // columns, cell 8 sits in the row of cells 6 to 11, so its key is cell 6's first text,
            // " / ", and cell 2's first text. Label cells (i % columns == 0) are skipped.
            for (int i = columns; i < cells.Count; i++)
                if (i % columns > 0)
                    grid[cells[i - i % columns].FirstOrDefault() + " / " + cells[i % columns].FirstOrDefault()] = string.Join("|", cells[i]);
            return grid;
        }

        [Fact]
        public void BucketsTheTasksOfEachPeriodInBothLayouts()
        {
            foreach (string period in new[] { "Week", "Month", "Year" })
            {
                foreach (bool across in new[] { true, false })
                {
                    // The across layout has a label column, Overdue, Completed and three periods
                    // (6 columns); the other layout has a label column and the four categories
                    // (5).
                    Dictionary<string, string> grid = Grid(Run(period, across.ToString(), "Hyperlink"), across ? 6 : 5);
                    // Hides the layout: across puts categories in row labels, the other layout
                    // puts them in column labels.
                    Func<string, string, string> cell = (category, column) => across ? grid[category + " / " + column] : grid[column + " / " + category];
                    string context = period + " " + across;
                    // Categories sorted, "(blank)" last; open tasks due before today are overdue.
                    Assert.True(grid.ContainsKey(across ? "(blank) / Overdue" : "Overdue / (blank)"), context);
                    Assert.Equal(new[] { "Build", "Design", "Test", "(blank)" }, grid.Keys.Select(k => k.Split(new[] { " / " }, StringSplitOptions.None)[across ? 0 : 1]).Distinct());
                    Assert.Equal("!|Kick-off review", cell("Design", "Overdue"));
                    Assert.Equal("Budget sign-off", cell("Design", "Completed"));
                    // Three Build tasks due today: two shown, then one "..." entry.
                    Assert.Equal("Fix login page|Release notes|...", cell("Build", period + " 1"));
                    Assert.Equal("", cell("Build", "Overdue"));
                    // Next Monday falls in Week 2.
                    if (period == "Week")
                        Assert.Equal("!|Renew the d...", cell("(blank)", "Week 2"));
                    if (period == "Month")
                        Assert.Equal("Quarterly audit", cell("Test", "Month 2"));
                    if (period == "Year")
                        Assert.Equal("Annual plan", cell("Design", "Year 2"));
                }
            }

            // Button format: clicks the task, then the "..." entry; the grid is unchanged by
            // either.
            string clicked = Run("Week", "True", "Button", "Fix login page", "String \"...\"");
            Assert.Equal("Fix login page|Release notes|...", Grid(clicked, 6)["Build / Week 1"]);
            // A task opens its display form by ID in a new window, and "..." opens the list's view
            // page.
            Assert.Contains(">>> navigate " + _url + "/Lists/Schedule/DispForm.aspx?ID=2 (_blank)", clicked);
            Assert.Contains(">>> navigate " + _url + "/Lists/Schedule/AllItems.aspx (_blank)", clicked);
        }
    }
}
