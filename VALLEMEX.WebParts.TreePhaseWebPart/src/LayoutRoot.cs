/*
 * Builds a phase chart from configuration in the constructor, then requests the list view items,
 * and once they arrive Count fills in each phase's item count, each KPI value count and each
 * gateway count. A master's message re-runs Count over the items that the inherited filter keeps.
 * A selection on any count calls Select, which marks only that control as selected and publishes
 * the ids of the matching items. The control lists are indexed in step with phases, gateways and
 * kpiFields, and Count relies on that.
 */
namespace VALLEMEX.WebParts.TreePhaseWebPart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml.Linq;
    using VALLEMEX.WebParts.Common;
    using VALLEMEX.WebParts.ExtensionMethods;

    /// <summary>
    /// The phase chart: a chevron per phase with a gateway between phases, under each phase its item
    /// count and the counts of each KPI column's three values. Selecting a count publishes its items.
    /// </summary>
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        private readonly string phaseField;
        private readonly string[] phases;
        private readonly string[] gateways;
        private readonly string[] kpiFields;
        /// <summary>
        /// kpiValues[k] is the value set for kpiFields[k], so there must be at least as many sets
        /// as KPI fields, and each set needs three values at indexes 0 to 2.
        /// </summary>
        private readonly string[][] kpiValues;

        /// <summary>
        /// projectControls[i] belongs to phases[i], and Count pairs them by index.
        /// </summary>
        private readonly List<ProjectControl> projectControls = new List<ProjectControl>();
        /// <summary>
        /// gatewayControls[g] belongs to gateways[g], because controls are added in order from
        /// index 0. Gateways beyond the last phase get no control, so this list can be shorter than
        /// gateways.
        /// </summary>
        private readonly List<GatewayControl> gatewayControls = new List<GatewayControl>();
        // One row per phase, one KpiControl per KPI column.
        private readonly List<KpiControl[]> kpiControls = new List<KpiControl[]>();

        /// <summary>
        /// Stays null until the first response arrives. Until then Items yields nothing and
        /// ProcessPublisherEvent skips Count.
        /// </summary>
        private XElement xData;

        public LayoutRoot(IDictionary<string, string> properties) : base("TreePhase", properties)
        {
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            phaseField = properties["phaseField"];
            phases = Split(properties["phases"], ';');
            gateways = Split(properties["gateways"], ';');
            kpiFields = Split(properties["kpiFields"], ';');
            // Sets of 3 values separated by '|', one set per KPI column.
            kpiValues = properties["kpiValues"].Split('|').Select(set => set.Split(';')).ToArray();

            // An empty colour gives LightGray. A colour that ToColor cannot read gives the default
            // Color.
            Color borderColor = String.IsNullOrEmpty(properties["WebPartBorderColor"]) ? Colors.LightGray : properties["WebPartBorderColor"].ToColor().GetValueOrDefault();
            double borderThickness;
            // An empty thickness gives 1. Text that does not parse gives 0, which draws no border.
            borderThickness = String.IsNullOrEmpty(properties["WebPartBorderThickness"]) ? 1.0 : Double.TryParse(properties["WebPartBorderThickness"], out borderThickness) ? borderThickness : 0;

            // Row 0 holds the chevrons and gateways, row 1 the phase counts, and row 2+k the KPI
            // column k. Column 0 holds the labels, and row 1 has no label.
            var chart = new Grid();
            chart.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            chart.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            chart.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Add(chart, new TextBlock { Text = properties["PhasesLabel"], VerticalAlignment = VerticalAlignment.Center }, 0, 0);
            for (int k = 0; k < kpiFields.Length; k++)
            {
                chart.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Add(chart, new TextBlock { Text = kpiFields[k], VerticalAlignment = VerticalAlignment.Center }, 2 + k, 0);
            }

            for (int i = 0; i < phases.Length; i++)
            {
                string phase = phases[i];
                chart.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // The column is read after it is added, so the first phase lands in column 1. A
                // gateway takes the next column, so phase and gateway columns alternate.
                int column = chart.ColumnDefinitions.Count - 1;

                var phaseControl = new PhaseControl(phase);
                var projectControl = new ProjectControl();
                Add(chart, phaseControl, 0, column);
                Add(chart, projectControl, 1, column);
                // The handler captures this iteration's phase and control. Items() runs at click
                // time, so the filter in force then applies.
                projectControl.Selected += () => Select(projectControl, Constants.TreePhaseChangedEvent, Items().Where(x => Value(x, phaseField) == phase));
                // Clicking the chevron selects the phase's count.
                phaseControl.ChevronImgSelected += () => projectControl.SelectionControl.Select();
                projectControls.Add(projectControl);

                var kpiRow = new KpiControl[kpiFields.Length];
                for (int k = 0; k < kpiFields.Length; k++)
                {
                    string kpiField = kpiFields[k];
                    // The three values of this KPI's set become the control's three categories, in
                    // the same order Count uses for Value1 to Value3.
                    var kpiControl = kpiRow[k] = new KpiControl(kpiValues[k][0], kpiValues[k][1], kpiValues[k][2]);
                    Add(chart, kpiControl, 2 + k, column);
                    // value is the KPI value that was picked. The handler publishes the items in
                    // this phase whose KPI field equals it.
                    kpiControl.Selected += value => Select(kpiControl, Constants.TreePhaseKpiChangedEvent, Items().Where(x => Value(x, phaseField) == phase && Value(x, kpiField) == value));
                }
                kpiControls.Add(kpiRow);

                // A gateway stands between this phase and the next.
                if (i < gateways.Length && i < phases.Length - 1)
                {
                    string gateway = gateways[i];
                    var gatewayControl = new GatewayControl(gateway);
                    chart.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    Add(chart, gatewayControl, 0, chart.ColumnDefinitions.Count - 1);
                    // A gateway's items are those whose phase field holds the gateway name, so
                    // gateways act as phase values of their own.
                    gatewayControl.SelectionControlSelected += () => Select(gatewayControl, Constants.TreePhaseChangedEvent, Items().Where(x => Value(x, phaseField) == gateway));
                    gatewayControls.Add(gatewayControl);
                }
            }

            var layout = new Grid();
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition());
            Add(layout, new TextBlock { Text = properties["ChartTitle"], FontSize = 14, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center }, 0, 0);
            Add(layout, chart, 1, 0);
            this.Content = new Border { BorderBrush = new SolidColorBrush(borderColor), BorderThickness = new Thickness(borderThickness), Child = layout };

            // Both handlers are attached before the request starts. The first stores the data and
            // counts it, and the second closes the loading dialog.
            _client.GetListItemsCompleted += x =>
            {
                xData = x;
                Count();
            };
            _client.GetListItemsCompleted += x => WebPartControl.CloseLoadingDialog();
            WebPartControl.ShowLoadingDialog();
            _client.BeginGetListViewItems(_list, _listView);
        }

        /// <summary>
        /// A master's message: the counts are made again with only its items.
        /// </summary>
        protected override void ProcessPublisherEvent(string s)
        {
            // The base handles the message first, so Count sees the new filter.
            base.ProcessPublisherEvent(s);
            if (xData != null)
                Count();
        }

        private static string[] Split(string value, char separator)
        {
            // Empty entries are dropped and the rest trimmed, so "Plan; Build;;Run" gives ["Plan",
            // "Build", "Run"].
            return value.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray();
        }

        private static void Add(Grid grid, FrameworkElement element, int row, int column)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            grid.Children.Add(element);
        }

        private static string Value(XElement item, string field)
        {
            // The explicit string cast of a missing attribute gives null, so such an item matches
            // no phase or KPI value.
            return (string)item.Attribute(field);
        }

        /// <summary>
        /// The loaded items the filter of the last master's message keeps.
        /// </summary>
        private IEnumerable<XElement> Items()
        {
            return xData == null ? Enumerable.Empty<XElement>() : xData.Descendants("Item").Where(x => IncludeItem(x));
        }

        private void Count()
        {
            // The filtered items are listed once here, so the filter is not run again for every
            // count.
            var items = Items().ToList();
            for (int i = 0; i < phases.Length; i++)
            {
                var inPhase = items.Where(x => Value(x, phaseField) == phases[i]).ToList();
                projectControls[i].Value = inPhase.Count;
                for (int k = 0; k < kpiFields.Length; k++)
                {
                    // For example, phase items with Green, Green, Red, Amber, Red and the set
                    // ["Green", "Amber", "Red"] give Value1 = 2, Value2 = 1 and Value3 = 2.
                    kpiControls[i][k].Value1 = inPhase.Count(x => Value(x, kpiFields[k]) == kpiValues[k][0]);
                    kpiControls[i][k].Value2 = inPhase.Count(x => Value(x, kpiFields[k]) == kpiValues[k][1]);
                    kpiControls[i][k].Value3 = inPhase.Count(x => Value(x, kpiFields[k]) == kpiValues[k][2]);
                }
            }
            for (int g = 0; g < gatewayControls.Count; g++)
                gatewayControls[g].GetwayValue = items.Count(x => Value(x, phaseField) == gateways[g]);
        }

        /// <summary>
        /// Clears every other control's selection and publishes the ids of the selected items.
        /// </summary>
        private void Select(object selected, string eventName, IEnumerable<XElement> items)
        {
            foreach (var control in projectControls)
            {
                // This is a reference comparison, so across all three lists only the control that
                // raised the event stays selected.
                control.IsSelected = control == selected;
                if (!control.IsSelected)
                    control.ClearSelection();
            }
            foreach (var control in gatewayControls)
            {
                control.IsSelected = control == selected;
                if (!control.IsSelected)
                    control.ClearSelection();
            }
            foreach (var control in kpiControls.SelectMany(row => row))
            {
                control.IsSelected = control == selected;
                if (!control.IsSelected)
                    control.ClearSelection();
            }
            // The items are enumerated only here, after the selections are updated. Their id
            // attribute values are joined into the single Items attribute of the message.
            SendEvent(new XElement(eventName, new XAttribute("Items", WebPartControl.GetDelimitedString(items.Select(x => x.Attribute(_idField).Value).ToArray()))));
        }
    }
}
