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


namespace VALLEMEX.WebParts.TaskDashboardWebPart
{
    [ScriptableType]
    public partial  class LayoutRoot : VALLEMEX.WebParts.Common.DataWebPartControl
    {
        
        XElement taskItems;
        Grid grid;
        TabItem listTabItem;
        TabItem calenderTabItem;
        TabItem completeTabItem;
        TabItem avgTabItem;
        Chart avgOverRunChart;
        Chart taskDashChart;
        /// <summary>
        /// Both messages start collapsed and are shown only when a chart has no data.
        /// </summary>
        TextBlock txtMsgV = new TextBlock() { Text = "No data available", Visibility = Visibility.Collapsed, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
        TextBlock txtMsgC = new TextBlock() { Text = "No data available", Visibility = Visibility.Collapsed, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
        public LayoutRoot(IDictionary<string, string> properties)
            : base("TaskDashboard", properties)
        {
            // Lets page script reach this instance under the name "LayoutRoot".
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);


            
            grid = new Grid();

            #region properties

            // These keys are required; the indexer throws KeyNotFoundException if one is missing.
            // Only behindStatusValue and Usefirststatusnameastooltip are optional.
            this.groupColumn = properties["groupColumn"];
            this.categoryColumn = properties["categoryColumn"];
            this.dueDateColumn = properties["dueDateColumn"];
            this.startDateColumn = properties["startDateColumn"];
            this.statusColumn = properties["statusColumn"];
            this.completeStatusValue = properties["completeStatusValue"];
            this.inProgressStatusValue = properties["inProgressStatusValue"];
            this.futureStatusValue = properties["futureStatusValue"];
            this.calendarViewPeriods = properties["calendarViewPeriods"];
            this.calendarViewPeriodLabels = properties["calendarViewPeriodLabels"];
            this.completedDateColumn = properties["completedDateColumn"];
            // Convert.ToBoolean accepts "True" or "False" in any case, turns null into false and
            // throws FormatException on any other text.
            listTabV = System.Convert.ToBoolean(properties["myEditorPartListCheck"]);
            listTabText = properties["myEditorPartListText"];
            calenderTabV = System.Convert.ToBoolean(properties["myEditorPartCalenderCheck"]);
            calenderTabText = properties["myEditorPartCalenderText"];
            completeTabV = System.Convert.ToBoolean(properties["myEditorPartCompleteCheck"]);
            completeTabText = properties["myEditorPartCompleteText"];
            avgTabV = System.Convert.ToBoolean(properties["myEditorPartAvgCheck"]);

            avgTabText = properties["myEditorPartAvgText"];
            this.showOtherTask = System.Convert.ToBoolean(properties["showOtherTask"]);

            if (properties.ContainsKey("behindStatusValue"))
            {
                this.behindStatusValue = properties["behindStatusValue"];
            }
            if (properties.ContainsKey("Usefirststatusnameastooltip"))
            {
                if (properties["Usefirststatusnameastooltip"] != null)
                {
                    // This is an exact, case-sensitive match, unlike Convert.ToBoolean above, so
                    // "true" leaves the tooltip option off.
                    if (properties["Usefirststatusnameastooltip"].Equals("True"))
                    {
                        this.userFirstStatusNameAsTooltip = true;
                    }
                }
            }
            #endregion

            #region Tabs
            TabControl tabCtrl = new TabControl();

            if (listTabV)
            {
                // Null or empty header text falls back to the default label.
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
                taskDashChart = new Chart { View3D = true };
                // Leave exactly one Y axis so the "No. of Task" title is the one shown.
                if (taskDashChart.AxesY.Count > 0)
                    taskDashChart.AxesY.Clear();
                Axis xAxis = new Axis();
                taskDashChart.AxesX.Add(xAxis);
                Axis yAxis = new Axis() { AxisType = AxisTypes.Primary, Title = "No. of Task" };
                taskDashChart.AxesY.Add(yAxis);
              
                // One tick per month, labelled with the full month name.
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

                // A dashed gray line at zero days separates tasks finished late (above) from those
                // finished early (below).
                TrendLine trendLine = new TrendLine { LineColor = new SolidColorBrush(Colors.Gray), AxisType = AxisTypes.Primary, Enabled = true, LineStyle = LineStyles.Dashed, Value = 0 };
                avgOverRunChart.TrendLines.Add(trendLine);
                #endregion
            }
            #endregion

            #region
            Border border = new Border();
            border.Child = grid;
            grid.Children.Add(tabCtrl);
            this.Content = border;
            #endregion


            this.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);
            // Subscribe before starting the request so its completion is not missed. Every
            // completion replaces taskItems and rebuilds the grid.
            _client.GetListItemsCompleted += (x2) => { taskItems = x2; CreateGrid(); };
            _client.BeginGetListViewItems(_list, _listView);
        }
        void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Messages named TreeChartChanged, TreeListChanged or TaskDashboardChanged are ignored.
        /// Any other message goes to the base handler and then rebuilds the grid. Malformed XML
        /// makes XElement.Parse throw.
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
            // Every item passes when filtering is switched off or no filter id set exists yet.
            if (_ignoreFilter | _filterIds == null)
                return true;
            // Assumes IDs are unique, unlike super parent-child field
            string id = x.Attribute(_idField).Value;

            return _filterIds.Contains(id);
        }
    }
}
