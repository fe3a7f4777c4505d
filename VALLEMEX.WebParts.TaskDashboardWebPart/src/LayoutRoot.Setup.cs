/*
 * Builds a task dashboard of up to four tabs: a grouped task list, a calendar of upcoming due
 * dates, a chart of completed tasks per month and a chart of average overrun days per month. The
 * constructor reads the web part properties, creates only the tabs that are switched on, and then
 * asks `_client` for the list view's items. When the items arrive, or when a relevant publisher
 * event comes in, `CreateGrid` filters `taskItems` into `resultItems` and rebuilds the content of
 * every tab that exists. The tab fields are set once in the constructor, and `CreateGrid` relies
 * on them being either null or already in the tab control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows.Browser;
using Visifire.Charts;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VALLEMEX.WebParts.TaskDashboardModel;


namespace VALLEMEX.WebParts.TaskDashboardWebPart
{
    [ScriptableType]
    public partial  class LayoutRoot : VALLEMEX.WebParts.Common.DataWebPartControl
    {
        
        /// <summary>
        /// The "no data" messages. `txtMsgV` belongs to the overrun chart and `txtMsgC` to the
        /// completed chart. `FillChart` lays each one over its chart and shows it only when there
        /// is no month to plot.
        /// </summary>
        TextBlock txtMsgV = new TextBlock() { Text = "No data available", Visibility = Visibility.Collapsed, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
        TextBlock txtMsgC = new TextBlock() { Text = "No data available", Visibility = Visibility.Collapsed, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
        /// <summary>
        /// The properties indexer throws `KeyNotFoundException` for any missing key except
        /// `behindStatusValue` and `Usefirststatusnameastooltip`, which are checked with
        /// `ContainsKey` first.
        /// </summary>
        public LayoutRoot(IDictionary<string, string> properties)
            : base("TaskDashboard", properties)
        {
            // Together with the `ScriptableType` attribute, this makes the control's scriptable
            // members reachable from the page's JavaScript under the name "LayoutRoot".
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);


            
            grid = new Grid();

            #region properties

            groupColumn = properties["groupColumn"];
            categoryColumn = properties["categoryColumn"];
            dueDateColumn = properties["dueDateColumn"];
            startDateColumn = properties["startDateColumn"];
            statusColumn = properties["statusColumn"];
            completeStatusValue = properties["completeStatusValue"];
            inProgressStatusValue = properties["inProgressStatusValue"];
            futureStatusValue = properties["futureStatusValue"];
            calendarViewPeriods = properties["calendarViewPeriods"];
            calendarViewPeriodLabels = properties["calendarViewPeriodLabels"];
            completedDateColumn = properties["completedDateColumn"];
            // A tab check is "" until the TabPicker has been applied, and "" means checked, as the
            // editor reads it. Convert.ToBoolean accepts "True" or "False" in any case, turns null
            // into false and throws FormatException on any other text.
            listTabV = properties["myEditorPartListCheck"] == "" || System.Convert.ToBoolean(properties["myEditorPartListCheck"]);
            listTabText = properties["myEditorPartListText"];
            calenderTabV = properties["myEditorPartCalenderCheck"] == "" || System.Convert.ToBoolean(properties["myEditorPartCalenderCheck"]);
            calenderTabText = properties["myEditorPartCalenderText"];
            completeTabV = properties["myEditorPartCompleteCheck"] == "" || System.Convert.ToBoolean(properties["myEditorPartCompleteCheck"]);
            completeTabText = properties["myEditorPartCompleteText"];
            avgTabV = properties["myEditorPartAvgCheck"] == "" || System.Convert.ToBoolean(properties["myEditorPartAvgCheck"]);

            avgTabText = properties["myEditorPartAvgText"];
            // Unlike the tab checks, there is no empty-string shortcut here, so the value must be
            // "True" or "False" in any case, or null for false.
            showOtherTask = System.Convert.ToBoolean(properties["showOtherTask"]);

            if (properties.ContainsKey("behindStatusValue"))
            {
                behindStatusValue = properties["behindStatusValue"];
            }
            // Only the exact, case-sensitive text "True" turns the tooltip option on. Any other
            // value, or a missing key, leaves the field at its default.
            if (properties.ContainsKey("Usefirststatusnameastooltip"))
            {
                if (properties["Usefirststatusnameastooltip"] != null)
                {
                    if (properties["Usefirststatusnameastooltip"].Equals("True"))
                    {
                        userFirstStatusNameAsTooltip = true;
                    }
                }
            }
            #endregion

            #region Tabs
            TabControl tabCtrl = new TabControl();

            // Tabs are added in a fixed order: List, Calendar, Complete, Avg Overrun. An unchecked
            // tab keeps a null field, which `CreateGrid` uses to skip it.
            if (listTabV)
            {
                listTabItem = new TabItem { Name = "ListTab", Header = (!String.IsNullOrEmpty(listTabText) ? listTabText : "List") };
                tabCtrl.Items.Add(listTabItem);
            }
            if (calenderTabV)
            {
                calenderTabItem = new TabItem { Name = "calenderTab", Header = (!String.IsNullOrEmpty(calenderTabText) ? calenderTabText : "Calendar") };
                tabCtrl.Items.Add(calenderTabItem);
            }
            if (completeTabV)
            {
                completeTabItem = new TabItem { Name = "completeTab", Header = (!String.IsNullOrEmpty(completeTabText) ? completeTabText : "Complete") };
                tabCtrl.Items.Add(completeTabItem);

                #region chart
                // The chart is built here, but it is placed in the tab only on the first
                // `FillChart` call.
                taskDashChart = new Chart { View3D = true };
                if (taskDashChart.AxesY.Count > 0)
                    taskDashChart.AxesY.Clear();
                Axis xAxis = new Axis();
                taskDashChart.AxesX.Add(xAxis);
                Axis yAxis = new Axis() { AxisType = AxisTypes.Primary, Title = "No. of Task" };
                taskDashChart.AxesY.Add(yAxis);
              
                // One X-axis label per month, shown as the full month name ("MMMM"), to match the
                // per-month columns that `FillChart` plots.
                xAxis.IntervalType = IntervalTypes.Months;
                xAxis.Interval = 1;
                xAxis.ValueFormatString="MMMM";
                #endregion
            }
            if (avgTabV)
            {
                avgTabItem = new TabItem { Name = "avgTab", Header = (!String.IsNullOrEmpty(avgTabText) ? avgTabText : "Avg Overrun") };
                tabCtrl.Items.Add(avgTabItem);
                #region chart
                avgOverRunChart = new Chart();
                Axis axis = new Axis();
                if (avgOverRunChart.AxesY.Count > 0)
                    avgOverRunChart.AxesY.Clear();
                Axis yAxis = new Axis() { AxisType = AxisTypes.Primary, Title = "Days Over" };
                avgOverRunChart.AxesY.Add(yAxis);
                avgOverRunChart.AxesX.Add(axis);
                axis.IntervalType = IntervalTypes.Months;
                axis.Interval = 1;
                axis.ValueFormatString = "MMMM";

                // A dashed gray line at zero on the primary Y axis divides tasks finished late
                // (above) from tasks finished early (below).
                TrendLine trendLine = new TrendLine { LineColor = new SolidColorBrush(Colors.Gray), AxisType = AxisTypes.Primary, Enabled = true, LineStyle = LineStyles.Dashed, Value = 0 };
                avgOverRunChart.TrendLines.Add(trendLine);
                #endregion
            }
            #endregion

            #region
            // The tab control sits in `grid`, wrapped in a border, as the control's whole content.
            Border border = new Border();
            border.Child = grid;
            grid.Children.Add(tabCtrl);
            this.Content = border;
            #endregion


            this.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);
            // The handler is attached before the request is started, so the result is not missed.
            // Each completed load replaces `taskItems` and rebuilds all tabs.
            _client.GetListItemsCompleted += (x2) => { taskItems = x2; CreateGrid(); };
            _client.BeginGetListViewItems(_list, _listView);
        }
        void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// The event text must be well-formed XML, or `XElement.Parse` throws. Events whose root is
        /// TreeChartChanged, TreeListChanged or TaskDashboardChanged are dropped. Any other event
        /// is passed to the base class first and then triggers a rebuild, so the rebuild sees
        /// whatever the base call changed.
        /// </summary>
        protected override void  ProcessPublisherEvent(string s)
        {
 	        XElement e = XElement.Parse(s);
            
            if (e.Name != "TreeChartChanged" && e.Name != "TreeListChanged" && e.Name != "TaskDashboardChanged")
            {
                base.ProcessPublisherEvent(s);
                CreateGrid();
            }
        }

        protected bool JoinIncludeItem(XElement x)
        {
            // The non-short-circuit `|` still evaluates to `_ignoreFilter || (_filterIds ==
            // null)`, because `==` binds tighter. Either condition lets every item through.
            if (_ignoreFilter | _filterIds == null)
                return true;
            // Assumes IDs are unique, unlike super parent-child field
            string id = x.Attribute(_idField).Value;

            return _filterIds.Contains(id);
        }

        /// <summary>
        /// Fills the tabs the constructor created from taskItems, keeping the items JoinIncludeItem
        /// lets through: the List tab, the Calendar tab and the two charts.
        /// </summary>
        void CreateGrid()
        {
            // Nothing is drawn until the first load has completed.
            if (taskItems == null)
                return;
            // The filter applied here is `JoinColumn`. Its result, `resultItems`, is shared by all
            // four tabs for this rebuild.
            resultItems = taskItems.Elements("Item").Where(JoinColumn).ToList();
            if (listTabItem != null)
                listTabItem.Content = CreateList();
            if (calenderTabItem != null)
                calenderTabItem.Content = CreateCalendar();
            if (completeTabItem != null)
            {
                // Completed tasks per month of their due date; the handler blanks the repeated first id.
                var months = resultItems.Where(isPcomplete).Where(isPDueDateC).GroupBy(i => GetPComDate(i).ToString(DATE_FORMAT_STRING)).OrderBy(m => m.Key).ToList();
                // The tag lists the first id twice. For a month holding ids a and b, the tag is
                // ["a", "a", "b"].
                FillChart(completeTabItem, taskDashChart, txtMsgC, months, m => m.Count(), m => new List<string> { GetPComDateId(m.First()) }.Concat(m.Select(GetPComDateId)).ToList(), bwDataPoint_MouseLeftButtonDown);
            }
            if (avgTabItem != null)
            {
                // Completed tasks per month of their due date, by the average of the days between
                // the due date and the completed date.
                var months = resultItems.Where(isComplete).Where(isDueDateC).Where(i => !string.IsNullOrEmpty(completedDateColumn) && !string.IsNullOrEmpty(i.Attribute(completedDateColumn).Value))
                    .GroupBy(i => GetComLateDate(i).ToString(DATE_FORMAT_STRING)).OrderBy(m => m.Key).ToList();
                FillChart(avgTabItem, avgOverRunChart, txtMsgV, months,
                    m => m.Select(i => new avgOverrun { value = (DateTime.Parse(i.Attribute(completedDateColumn).Value) - GetComLateDate(i)).TotalDays }).Average(GetCompAverageO),
                    m => new[] { m.Select(GetComDelayId).ToList() }, avgP_MouseLeftButtonDown);
            }
        }

        /// <summary>
        /// One column per month (keys in DATE_FORMAT_STRING), its ids as the point's Tag; the
        /// message instead when there is no month.
        /// </summary>
        void FillChart(TabItem tab, Chart chart, TextBlock message, List<IGrouping<string, XElement>> months, Func<IGrouping<string, XElement>, double> value, Func<IGrouping<string, XElement>, object> tag, System.Windows.Input.MouseButtonEventHandler click)
        {
            // The chart and the message share one grid cell, so the message overlays the chart
            // area. This is built once and reused by later rebuilds.
            if (tab.Content == null)
                tab.Content = new Grid { Children = { chart, message } };
            // Clearing the series first makes each rebuild replace the previous data rather than
            // add to it.
            chart.Series.Clear();
            var series = new DataSeries { RenderAs = RenderAs.Column };
            foreach (var month in months)
            {
                // The key is parsed back with the invariant culture, so it must round-trip through
                // `DATE_FORMAT_STRING`.
                var point = new DataPoint { XValue = DateTime.ParseExact(month.Key, DATE_FORMAT_STRING, CultureInfo.InvariantCulture), YValue = value(month), Tag = tag(month) };
                point.MouseLeftButtonDown += click;
                series.DataPoints.Add(point);
            }
            // An empty series is never added, so a chart with no months shows only the message.
            if (months.Count > 0)
                chart.Series.Add(series);
            message.Visibility = months.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The tasks by group, then by category, each task's status an image (complete, overdue or
        /// behind, in progress, future) or, with showOtherTask, the text of another status.
        /// </summary>
        StackPanel CreateList()
        {
            var panel = new StackPanel();
            // Each element of `tasks` pairs a group name with one item (`groupChild`). It is
            // listed once here and then regrouped twice: by group, then by category within the
            // group.
            var tasks = resultItems.GroupBy(GetGroupColumn).Select(GetGroupName).Where(GroupColumnGroupByCategory).ToList();
            // The list is reset on every rebuild and gets one entry per category row, in display
            // order across all groups.
            listCatogories = new List<string>();
            foreach (string group in tasks.Where(GroupColumnGroupByResponsible).GroupBy(GroupColumnGroupByResponsibleSelect).Select(GroupColumnGroupByResponsibleGroupby))
            {
                panel.Children.Add(new TextBlock { Text = group, FontWeight = FontWeights.Bold });
                foreach (var category in tasks.Where(t => t.groupName == group).Where(GroupColumnGroupByPriority).GroupBy(GroupColumnGroupByPrioritySelect).OrderBy(GroupColumnGroupByPriorityOrderby))
                {
                    listCatogories.Add(GroupColumnGroupByPriorityGroupby(category));
                    var row = new StackPanel { Orientation = Orientation.Horizontal };
                    row.Children.Add(new TextBlock { Text = category.Key });
                    // A task whose status is null and with `showOtherTask` off adds nothing to the
                    // row.
                    foreach (groupCategory task in category)
                    {
                        string[] id = new[] { GroupColumnGroupCategoryId(task) };
                        string status = TaskStatus(task);
                        if (status != null)
                        {
                            // Spaces are removed from the status to form the file name, so "In
                            // Progress" loads "Images/InProgress.png". The one-element id array
                            // becomes the tag read by the click handler.
                            var image = new Image { Source = new BitmapImage(new Uri("Images/" + status.Replace(" ", "") + ".png", UriKind.Relative)), Tag = id, Cursor = Cursors.Hand };
                            // With the option on, the tooltip is built from the configured status
                            // value and the label. Otherwise the label alone is shown.
                            ToolTipService.SetToolTip(image, userFirstStatusNameAsTooltip ? SetToolTip(StatusValue(status), status) : status);
                            image.MouseLeftButtonDown += img_MouseLeftButtonDown;
                            row.Children.Add(image);
                        }
                        else if (showOtherTask)
                        {
                            // The raw status text is shown. If the item lacks the `statusColumn`
                            // attribute, this read throws `NullReferenceException`.
                            var text = new TextBlock { Text = task.groupChild.Attribute(statusColumn).Value, Tag = id, Cursor = Cursors.Hand };
                            text.MouseLeftButtonDown += tx_MouseLeftButtonDown;
                            row.Children.Add(text);
                        }
                    }
                    panel.Children.Add(row);
                }
            }
            return panel;
        }

        /// <summary>The first status whose rule the task meets, in this order; null for none.</summary>
        static string TaskStatus(groupCategory task)
        {
            // The order decides ties. A task that meets both the complete rule and the overdue
            // rule is shown as Complete.
            if (GroupColumnGroupByCategoryPercentageCompleteWhere(task))
                return "Complete";
            if (GroupColumnGroupByCategoryPercentageOverdueWhere(task))
                return string.IsNullOrEmpty(behindStatusValue) ? "Overdue" : "Behind";
            if (GroupColumnGroupByCategoryPercentageInprogressWhere(task))
                return "In Progress";
            if (GroupColumnGroupByCategoryPercentageFutureWhere(task))
                return "Future";
            return null;
        }

        /// <summary>
        /// Maps a label back to its configured status value. "Overdue" and unknown labels give
        /// null.
        /// </summary>
        static string StatusValue(string status)
        {
            return status == "Complete" ? completeStatusValue : status == "Behind" ? behindStatusValue : status == "In Progress" ? inProgressStatusValue : status == "Future" ? futureStatusValue : null;
        }

        /// <summary>
        /// Each period of calendarViewPeriods (days from today) under its label: the open tasks due
        /// in it, by day (DATE_FORMAT_STRING_DAY).
        /// </summary>
        StackPanel CreateCalendar()
        {
            var panel = new StackPanel();
            if (string.IsNullOrEmpty(calendarViewPeriods))
                return panel;
            // Periods and labels are paired by position, so there must be at least as many labels
            // as periods, or `labels[p]` throws `IndexOutOfRangeException`.
            string[] periods = calendarViewPeriods.Split(';'), labels = calendarViewPeriodLabels.Split(';');
            // Sorting by due date here makes the day groups below appear in date order, because
            // `GroupBy` keeps the order of first appearance.
            var open = resultItems.Where(GroupColumnCalendarByDueDateOrderWhere).Where(i => !isComplete(i)).OrderBy(GroupColumnCalendarByDueDateThree).ToList();
            for (int p = 0; p < periods.Length; p++)
            {
                // Each period is a whole number of days and throws `FormatException` otherwise.
                // Every window starts today rather than at the previous period's end. With "7;30",
                // the second section repeats the tasks of the first. A negative period gives an
                // empty section.
                DateTime end = DateTime.Today.AddDays(int.Parse(periods[p]));
                panel.Children.Add(new TextBlock { Text = labels[p], FontWeight = FontWeights.Bold });
                // The window is compared as full `DateTime` values from midnight today to midnight
                // of the end day. A due date carrying a time later on the end day falls outside
                // it.
                foreach (var day in open.Where(i => GroupColumnCalendarByDueDateThree(i) >= DateTime.Today && GroupColumnCalendarByDueDateThree(i) <= end).GroupBy(i => GroupColumnCalendarByDueDateThree(i).ToString(DATE_FORMAT_STRING_DAY)))
                {
                    // Each line shows the day and its task count, for example "key: 3". The tag
                    // holds the selected value of every task in that day for the click handler.
                    var text = new TextBlock { Text = day.Key + ": " + day.Count(), Tag = day.Select(GroupColumnCalendarSelect).ToArray(), Cursor = Cursors.Hand };
                    text.MouseLeftButtonDown += tx_MouseLeftButtonDown;
                    panel.Children.Add(text);
                }
            }
            return panel;
        }
    }
}
