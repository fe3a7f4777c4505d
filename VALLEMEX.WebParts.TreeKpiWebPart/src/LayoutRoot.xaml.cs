/*
 * Draws a 3D pie chart that counts list items by the value of one status column, with green, amber
 * and red slices for three configured values and an optional gray Other slice, and publishes the
 * ids behind a clicked slice as a TreeChartChanged event. The constructor reads the settings,
 * wraps the chart in a border and starts an asynchronous list-view load. Its completion stores the
 * returned XML in kpiItems and calls UpdateChart. When a selector column is configured,
 * UpdateChart fills a dropdown, and each selection rebuilds comboKpiItems, redraws the pie from it
 * and publishes its ids; otherwise the pie is drawn from every included item. Slice and legend
 * clicks go to SendKpiFilter, and incoming publisher events other than TreeChartChanged and
 * TreeListChanged go to the base class and trigger a full redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using Visifire.Charts;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Windows.Controls;
using System.Windows.Browser;

namespace VALLEMEX.WebParts.TreeKpiWebPart
{
    /// <summary>
    /// Together with the RegisterScriptableObject call in the constructor, this attribute exposes
    /// the instance to browser script under the name LayoutRoot.
    /// </summary>
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    { 
        /// <summary>
        /// Holds a single pie series; every method reaches it as Series[0].
        /// </summary>
        private readonly Chart chart;
               
        /// <summary>
        /// Name of the item attribute whose value decides the slice; kpiValue1, kpiValue2 and
        /// kpiValue3 are the values drawn green, amber and red, matched by exact string equality.
        /// </summary>
        private readonly String kpiField;
        private readonly String kpiValue1;
        private readonly String kpiValue2;
        private readonly String kpiValue3;

        private readonly String chartTitle;
        /// <summary>
        /// Kept as text and compared literally: "True" merges empty and unlisted values into a gray
        /// Other slice, "False" skips unlisted non-empty values while counting, and an empty
        /// setting selects a separate path in SendKpiFilter.
        /// </summary>
        private readonly String showOtherValues;

        /// <summary>
        /// When non-empty, a dropdown of this column's values narrows the items the pie is drawn
        /// from.
        /// </summary>
        private readonly String selectorColumnName;
        private readonly Boolean showLegends;

        private readonly SolidColorBrush redBrush;
        private readonly SolidColorBrush amberBrush;
        private readonly SolidColorBrush greenBrush;
        private readonly SolidColorBrush grayBrush;
        
        /// <summary>
        /// Equals the sum of the drawn slices' counts after each showPie call, which resets it
        /// first.
        /// </summary>
        private Int32 totalCount = 0;

        private ComboBox comboBox;
        /// <summary>
        /// Null until the first list load completes; UpdateChart and UpdateCombo return early while
        /// it is null.
        /// </summary>
        private XElement kpiItems;
        private List<String> comboItem;
        private TextBlock totText;

        /// <summary>
        /// A deferred LINQ query, so each later enumeration in showPie or SendKpiFilter re-runs the
        /// filter over the elements of kpiItems.
        /// </summary>
        private IEnumerable<XElement> comboKpiItems;

        private StackPanel panel;
        private StackPanel childPanel;

        /// <summary>
        /// Stored as text and parsed in showPie; anything that is not a positive integer leaves
        /// labels untruncated.
        /// </summary>
        private String maxLabelLength = "0";

        public LayoutRoot(IDictionary<String, String> properties)
            : base("TreeKpi", properties)
        {
            // Lets browser script reach this object by name; see the ScriptableType attribute on
            // the class.
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);
            
            chart = new Chart { View3D = true };
            // Selection is enabled so ProcessPublisherEvent can clear selected slices when a new
            // filter arrives.
            var series = new DataSeries { RenderAs = RenderAs.Pie, SelectionEnabled = true };
            chart.Series.Add(series);
            chart.SmartLabelEnabled = true;

            var chartGrid = new Grid();
            chartGrid.Children.Add(chart);
            // Each setting is read with the indexer, so every one of these keys is expected in the
            // dictionary.
            kpiField = properties["kpiField"];
            maxLabelLength = properties["maxLabelLength"];
            kpiValue1 = properties["kpiValue1"];
            kpiValue2 = properties["kpiValue2"];
            kpiValue3 = properties["kpiValue3"];
            
            chartTitle = properties["chartTitle"];
            // bool.Parse accepts only "True" or "False" (case-insensitive) and throws on anything
            // else, including an empty string.
            showLegends = bool.Parse(properties["showLegends"]);

            var webPartBorderThickness = string.Empty;
            var webPartBorderColor = "Black";

            // An empty thickness setting resolves to "0"; otherwise the setting text is kept as
            // given.
            if (!string.IsNullOrEmpty(properties["WebPartBorderThickness"]))
            {
                webPartBorderThickness = !string.IsNullOrEmpty(properties["WebPartBorderThickness"]) ? properties["WebPartBorderThickness"] : "0";
            }
            else webPartBorderThickness = "0";

            if (!string.IsNullOrEmpty(properties["WebPartBorderColor"]))
            {
                webPartBorderColor = !string.IsNullOrEmpty(properties["WebPartBorderColor"]) ? properties["WebPartBorderColor"] : "Black";
            }
            
            // ToColor yields a nullable colour; the border falls back to the default Color value
            // when it is null.
            var borderColor = webPartBorderColor.ToColor();

            if (webPartBorderThickness != "0" || string.IsNullOrEmpty(properties["WebPartBorderThickness"]))
            {
                var border = new Border { BorderThickness = new Thickness(Convert.ToDouble(webPartBorderThickness)), BorderBrush = new SolidColorBrush(borderColor.GetValueOrDefault()), MinHeight = Height };
                border.Child = chartGrid;
                Content = border;
            }
            else if ((!string.IsNullOrEmpty(properties["WebPartBorderThickness"]) &&
                (properties["WebPartBorderThickness"] == "0")))
            {
                // An explicit "0" gets no border and a -1 margin on every side.
                var border = new Border { Margin = new Thickness(-1), BorderThickness = new Thickness(0) };
                border.Child = chartGrid;
                Content = border;
            }
            
            showOtherValues = properties["showOtherValues"];
            redBrush = new SolidColorBrush(Colors.Red);
            amberBrush = new SolidColorBrush(Color.FromArgb(255, 255, 191, 000));
            greenBrush = new SolidColorBrush(Colors.Green);
            grayBrush = new SolidColorBrush(Colors.LightGray);

            selectorColumnName = properties["selectorColumnName"];
            // Shared total/no-data caption, placed on the chart grid and rewritten on every
            // showPie call.
            totText = new TextBlock();
            totText.FontSize = 11;
            totText.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            chartGrid.Children.Add(totText);
            // Subscribed before the request starts so the completion is not missed; each
            // completion replaces kpiItems and redraws everything.
            _client.GetListItemsCompleted += kpiItems =>
            {
                this.kpiItems = kpiItems;
                UpdateChart();
            };

            _client.BeginGetListViewItems(_list, _listView);
            // The Loaded handler opens the loading dialog, which UpdateChart closes once data
            // arrives.
            Loaded += LayoutRoot_Loaded;

            // The dropdown is built only with a selector column; without it UpdateChart draws the
            // pie directly.
            if (!string.IsNullOrEmpty(selectorColumnName))
                AddCombobox(chartGrid);
            
        }
        void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            
                WebPartControl.ShowLoadingDialog();
        }
        
        private void AddCombobox(Grid grid)
        {
            // Outer panel sits at the top right, 50 units down, holding the caption panel and then
            // the dropdown.
            panel = new StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    Margin = new Thickness(0, 50, 0, 0),
                    VerticalAlignment = VerticalAlignment.Top
                };
            childPanel = new StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center
                };
            // Index 0 of childPanel; UpdateCombo casts it back to TextBlock and writes the
            // column's display name into it.
            childPanel.Children.Add(new TextBlock
                {
                    TextWrapping = TextWrapping.Wrap,
                    FontSize = 11,
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center
                });
            comboBox = new ComboBox
                           {
                               Height = 25,
                               HorizontalAlignment = System.Windows.HorizontalAlignment.Right
                           };
            
            // Every selection change, including the one made by UpdateCombo, redraws the pie and
            // publishes ids.
            comboBox.SelectionChanged += comboBox_SelectionChanged;
            panel.Children.Add(childPanel);
            panel.Children.Add(comboBox);
            grid.Children.Add(panel);
        }

        private void UpdateCombo()
        {
            // The caption below comes from the DisplayName of the first ViewFields descendant
            // whose Name equals selectorColumnName; ElementAt(0) throws if none matches.
            if (kpiItems == null)
                return;
            ((TextBlock)childPanel.Children[0]).Text = kpiItems.Descendants("ViewFields").Descendants().Where(l => l.Attribute("Name").Value == selectorColumnName).ElementAt(0).Attribute("DisplayName").Value + ": ";
            comboItem = new List<String>();
            comboItem.Clear();
            // "(All)" is always entry 0, the one UpdateCombo selects.
            comboItem.Add("(All)");
            
            // "(Empty)" follows only when some included item has an empty selector value; reading
            // Value throws if an item lacks the attribute.
            IEnumerable<XElement> nonexist = kpiItems.Descendants("Item").Where(m => IncludeItem(m) && m.Attribute(selectorColumnName).Value == "");
            if (nonexist.Count() > 0)
                comboItem.Add("(Empty)");

            // The column Type decides how values are parsed and sorted before being shown as text.
            if (kpiItems.Descendants("ViewFields").Descendants().Where(n => n.Attribute("Name").Value == selectorColumnName).ElementAt(0).Attribute("Type").Value == "DateTime")
            {
                var DateItems = new List<DateTime>();
                foreach (var i in kpiItems.Descendants("Item").Where(o => IncludeItem(o)))
                    if(!string.IsNullOrEmpty(i.Attribute(selectorColumnName).Value)) DateItems.Add(DateTime.Parse(i.Attribute(selectorColumnName).Value));
                        // Dates are sorted chronologically, not as text. Two values on the same
                        // day at different times stay distinct here but format to the same short
                        // date string, so the final Distinct keeps one.
                        var SortDate = DateItems.OrderBy(d => d);

                foreach (var Date in SortDate.Distinct())
                {
                    comboItem.Add(Date.ToShortDateString());
                }
            }
            else if (kpiItems.Descendants("ViewFields").Descendants().Where(q => q.Attribute("Name").Value == selectorColumnName).ElementAt(0).Attribute("Type").Value == "Number")
            {
                // Numbers are sorted numerically; texts such as "1.50" and "1.5" parse to the same
                // double and end up as one entry.
                var NumberItems = new List<double>();
                foreach (var i in kpiItems.Descendants("Item").Where(r => IncludeItem(r)))
                    if (!string.IsNullOrEmpty(i.Attribute(selectorColumnName).Value)) NumberItems.Add(double.Parse(i.Attribute(selectorColumnName).Value));
                        var SortNumber = NumberItems.OrderBy(d => d);

                 foreach (var Number in SortNumber.Distinct())
                 {
                     comboItem.Add(Number.ToString());
                 }
            }
            else{
                 
                    // Other types are sorted with the default string comparer and shown as stored,
                    // skipping empty values.
                    foreach (var i in kpiItems.Descendants("Item").Where(u => IncludeItem(u)).OrderBy(v => v.Attribute(selectorColumnName).Value))
                    if (!string.IsNullOrEmpty(i.Attribute(selectorColumnName).Value))
                        comboItem.Add(i.Attribute(selectorColumnName).Value);
            }

            // Distinct removes repeated strings, such as repeated text values or same-day dates,
            // so each dropdown entry is unique.
            comboBox.ItemsSource = comboItem.Distinct();
            // Choosing "(All)" runs comboBox_SelectionChanged, which draws the pie; UpdateChart
            // does not draw it on this path.
            comboBox.SelectedIndex = 0;
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e1)
        {
            // Index -1 means nothing is selected, for example while the items source is being
            // replaced.
            if (comboBox.SelectedIndex == -1) return;
           
            // The chosen entry is matched against the attribute text formatted as in the dropdown.
            if (comboBox.Items[comboBox.SelectedIndex].ToString() == "(All)")
                comboKpiItems = kpiItems.Descendants("Item").Where(w => IncludeItem(w));
            else if (comboBox.Items[comboBox.SelectedIndex].ToString() == "(Empty)")
                comboKpiItems = kpiItems.Descendants("Item").Where(y => IncludeItem(y) && y.Attribute(selectorColumnName).Value == "");
            else
                comboKpiItems = kpiItems.Descendants("Item").Where(z => IncludeItem(z) && FormatSelectorValue(z.Attribute(selectorColumnName).Value) == comboBox.Items[comboBox.SelectedIndex].ToString());

            // The pie shows every status in the selection; only the published ids below are
            // narrowed further.
            showPie(comboKpiItems);
            var filteredKpiItems = comboKpiItems;
            
            // Published ids are limited to the received filter, if any. With other values hidden,
            // they are also limited to items whose status is one of the three configured values.
            if (_filterIds != null)
                filteredKpiItems = filteredKpiItems.Where(i => _filterIds.Contains(i.Attribute(_idField).Value));
            if (showOtherValues != "True")
                filteredKpiItems = filteredKpiItems.Where(i => !string.IsNullOrEmpty(i.Attribute(kpiField).Value) && ((i.Attribute(kpiField).Value == kpiValue1 || i.Attribute(kpiField).Value == kpiValue2) || (i.Attribute(kpiField).Value == kpiValue3)));
            
            // The ids are collected into an array, so the published list reflects the data at this
            // moment.
            var items = filteredKpiItems.Select(i => i.Attribute(_idField).Value).ToArray();
            
            var se = new XElement("TreeChartChanged", new XAttribute("Items", GetDelimitedString(items)));
            SendEvent(se);
        }
        /// <summary>
        /// Reproduces the dropdown's text for a raw attribute value so selection matching agrees;
        /// for a Number column "3.0" becomes "3". Empty input is returned unchanged.
        /// </summary>
        private String FormatSelectorValue(String raw)
        {
            if (string.IsNullOrEmpty(raw))
                return raw;
            // Looks up the column type the same way UpdateCombo does and throws in the same way if
            // the column is absent.
            var type = kpiItems.Descendants("ViewFields").Descendants().Where(n => n.Attribute("Name").Value == selectorColumnName).ElementAt(0).Attribute("Type").Value;
            if (type == "DateTime")
                return DateTime.Parse(raw).ToShortDateString();
            if (type == "Number")
                return double.Parse(raw).ToString();
            return raw;
        }

        /// <summary>
        /// Incoming events first clear every slice selection; then TreeChartChanged and
        /// TreeListChanged are ignored, and any other message goes to the base handler before a
        /// redraw.
        /// </summary>
        protected override void ProcessPublisherEvent(string s)
        {
            foreach (var dp in chart.Series[0].DataPoints) { dp.Selected = false; }
            // XElement.Parse throws on text that is not well-formed XML.
            var x = XElement.Parse(s);
            if(x.Name != "TreeChartChanged" && x.Name != "TreeListChanged")
            { 
                base.ProcessPublisherEvent(s);
                UpdateChart();
            }
        }

        /// <summary>
        /// Entry point after a load or an accepted publisher event; with no data yet it does
        /// nothing.
        /// </summary>
        private void UpdateChart()
        {
            if (kpiItems == null)
            {
                return;
            }

            try
            {
                // Any exception from closing the dialog is swallowed so the redraw still happens.
                WebPartControl.CloseLoadingDialog();
            }
            catch { }

            if (!string.IsNullOrEmpty(selectorColumnName))
            {
                UpdateCombo();
            }
            else
            {
                // Without a dropdown the pie covers every item that passes IncludeItem.
                showPie(kpiItems.Descendants("Item").Where(x => IncludeItem(x)));
            }
        }
        
        private void showPie(IEnumerable<XElement> kpiSlice)
        {
            // Resets the total and removes old slices so each call redraws from scratch.
            totalCount = 0;
            var dps = (chart.Series[0].DataPoints);
            dps.Clear();
            var items = new Dictionary<String, Int32>();
            foreach (var xElement in kpiSlice)
            {
                var value = xElement.Attribute(kpiField).Value;
                // Only the exact text "False" skips unlisted non-empty values; empty values are
                // still counted here.
                if (showOtherValues.Equals("False"))
                {
                    if (!String.IsNullOrEmpty(value))
                    {
                        if (value != kpiValue1 && 
                            value != kpiValue2 && 
                            value != kpiValue3)
                        {
                            continue;
                        }
                    }
                }
                        
                // Tallies items per distinct status value, including the empty string.
                if (items.ContainsKey(value))
                    items[value]++;
                else
                    items.Add(value, 1);
            }

            int maxLabelLengthInt;
            // A failed parse leaves the number at 0, which turns truncation off below.
            Boolean status = Int32.TryParse(maxLabelLength, out maxLabelLengthInt);

            // With maxLabelLength "5", a value "Completed" is labelled "Compl..." while its
            // tooltip and legend keep the full text.
            var kpiLabel1 = maxLabelLengthInt > 0 && !String.IsNullOrEmpty(maxLabelLength) && status ? (kpiValue1.Length > maxLabelLengthInt ? String.Concat(kpiValue1.Substring(0, maxLabelLengthInt), "...") : kpiValue1) : kpiValue1;
            var kpiLabel2 = maxLabelLengthInt > 0 && !String.IsNullOrEmpty(maxLabelLength) && status ? (kpiValue2.Length > maxLabelLengthInt ? String.Concat(kpiValue2.Substring(0, maxLabelLengthInt), "...") : kpiValue2) : kpiValue2;
            var kpiLabel3 = maxLabelLengthInt > 0 && !String.IsNullOrEmpty(maxLabelLength) && status ? (kpiValue3.Length > maxLabelLengthInt ? String.Concat(kpiValue3.Substring(0, maxLabelLengthInt), "...") : kpiValue3) : kpiValue3;

            int otherCount = 0;
            // Slices are added in the dictionary's enumeration order.
            foreach (var i in items)
            {
                if (i.Key == kpiValue1) // Green Status
                {
                    // Each handler captures its own copy of the key rather than the loop variable.
                    string kpi = i.Key;
                    var dp = new DataPoint { Cursor = Cursors.Hand, ShowInLegend = true, LegendText = kpiValue1 };
                    dp.MouseLeftButtonDown += (s, e) => SendKpiFilter(kpi);
                    dp.YValue = (double)i.Value;
                    dp.Color = greenBrush;
                    dp.LabelText = String.Format("{0} ({1})", kpiLabel1, i.Value);
                    totalCount += i.Value;
                    dp.ToolTipText = String.Format("{0} ({1})", kpiValue1, i.Value);
                    dps.Add(dp);
                }
                else if (i.Key == kpiValue2) // Amber Status
                {
                    string kpi = i.Key;
                    var dp = new DataPoint { Cursor = Cursors.Hand, ShowInLegend = true, LegendText = kpiValue2 };
                    dp.MouseLeftButtonDown += (s, e) => SendKpiFilter(kpi);
                    dp.YValue = (double)i.Value;
                    dp.Color = amberBrush;
                    dp.LabelText = String.Format("{0} ({1})", kpiLabel2, i.Value);
                    totalCount += i.Value;
                    dp.ToolTipText = String.Format("{0} ({1})", kpiValue2, i.Value);
                    dps.Add(dp);
                }
                else if (i.Key == kpiValue3) // Red Status
                {
                    string kpi = i.Key;
                    var dp = new DataPoint { Cursor = Cursors.Hand, ShowInLegend = true, LegendText = kpiValue3 };
                    dp.MouseLeftButtonDown += (s, e) => SendKpiFilter(kpi);
                    dp.YValue = (double)i.Value;
                    dp.Color = redBrush;
                    dp.LabelText = String.Format("{0} ({1})", kpiLabel3, i.Value);
                    totalCount += i.Value;
                    dp.ToolTipText = String.Format("{0} ({1})", kpiValue3, i.Value);
                    dps.Add(dp);
                }
                else if ((showOtherValues == "True") && (i.Key == ""))
                {
                    // With "True", items with an empty status join Other and the total.
                    totalCount += i.Value;
                    otherCount += i.Value;
                    continue;
                }
                else if ((showOtherValues == "True") && 
                    (i.Key != kpiValue1 && 
                    i.Key != kpiValue2 &&
                    i.Key != kpiValue3))
                {
                    // With "True", any status outside the three configured values also joins
                    // Other.
                    totalCount += i.Value;
                    otherCount += i.Value;
                }
                else
                {
                    // Keys not drawn as a slice are left out of totalCount as well.
                    continue;
                }
            }
            // Example with "True": three items at kpiValue1, one empty and two with another value
            // give a green slice of 3, Other of 3 and Total:6.
            if (otherCount > 0)
            {
                var dp = new DataPoint { Cursor = Cursors.Hand, ShowInLegend = true, LegendText = "Other" };
                dp.Color = grayBrush;
                dp.MouseLeftButtonDown += (s, e) => SendKpiFilter("Other");
                dp.ToolTipText = String.Format("{0} ({1})", "Other", otherCount);
                dp.YValue = (double)otherCount;
                dp.LabelText = String.Format("{0} ({1})", "Other", otherCount);
                dps.Add(dp);
            }

            // Titles are cleared and re-added on each call so they do not accumulate.
            chart.Titles.Clear();
            // With no slices the caption is centred and reads "No Data Available"; otherwise it
            // shows the total near the top.
            if (dps.Count > 0)
            {
                totText.Text = "Total:" + totalCount;
                totText.VerticalAlignment = VerticalAlignment.Top;
                totText.Margin = new Thickness(0, 25, 0, 0);
            }
            else
            {
                totText.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                totText.Text = "No Data Available";
            }
            chart.Titles.Add(new Title { VerticalAlignment = System.Windows.VerticalAlignment.Top, Text = chartTitle, TextAlignment = TextAlignment.Left });
            // The legend is rebuilt each time, so its click handler is attached to exactly one
            // legend.
            if (chart.Legends.Count > 0) chart.Legends.Clear();
            var legend = new Legend { Enabled = showLegends, DockInsidePlotArea = false, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Bottom };
            legend.MouseLeftButtonDown += legend_MouseLeftButtonDown;
            chart.Legends.Add(legend);
        }

        /// <summary>
        /// A legend click toggles the explosion of the matching slice, collapses all others and
        /// publishes that entry's ids.
        /// </summary>
        void legend_MouseLeftButtonDown(object sender, LegendMouseButtonEventArgs e)
        {
            if (e.DataPoint != null)
            {
                foreach (DataSeries ds in chart.Series)
                {
                    foreach (DataPoint dp in ds.DataPoints)
                    {
                        if (dp.LegendText == e.DataPoint.LegendText)
                        {
                            // A slice whose Exploded is null matches neither test and stays null,
                            // though its filter is still sent.
                            if (!dp.Exploded.GetValueOrDefault() && dp.Exploded != null) dp.Exploded = true;
                            else if (dp.Exploded.GetValueOrDefault() && dp.Exploded != null) dp.Exploded = false;
                            SendKpiFilter(e.DataPoint.LegendText);
                        }
                        else
                        {
                            dp.Exploded = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the items behind a slice or legend entry, intersects them with the received id
        /// filter when one is set, and publishes their ids as TreeChartChanged.
        /// </summary>
        private void SendKpiFilter(String kpi)
        {
            // With an empty showOtherValues setting, items are matched by exact status over all
            // items, ignoring any dropdown selection.
            if (String.IsNullOrEmpty(showOtherValues))
            {
                var outIds = kpiItems.Descendants("Item").Where(i => i.Attribute(kpiField).Value == kpi);
                if (_filterIds != null)
                {
                    outIds = outIds.Where(i => _filterIds.Contains(i.Attribute(_idField).Value));
                }
                var items = outIds.Select(i => i.Attribute(_idField).Value).ToArray();
                var se = new XElement("TreeChartChanged", new XAttribute("Items", GetDelimitedString(items)));
                SendEvent(se);
            }
            else
            {
                // Without a dropdown the source is every item in kpiItems; otherwise it is the
                // current dropdown selection.
                if (String.IsNullOrEmpty(selectorColumnName))
                {
                    if (kpi == "Other")
                    {
                        if (showOtherValues == "True")
                        {
                            // Other with "True" means an empty status or one outside the three
                            // configured values, as counted in showPie.
                            var outIds = kpiItems.Descendants("Item").Where(i => i.Attribute(kpiField).Value == "" || (
                                i.Attribute(kpiField).Value != kpiValue1 &&
                                i.Attribute(kpiField).Value != kpiValue2 &&
                                i.Attribute(kpiField).Value != kpiValue3));
                            if (_filterIds != null)
                            {
                                outIds = outIds.Where(i => _filterIds.Contains(i.Attribute(_idField).Value));
                            }
                            var items = outIds.Select(i => i.Attribute(_idField).Value).ToArray();
                            var se = new XElement("TreeChartChanged", new XAttribute("Items", GetDelimitedString(items)));
                            SendEvent(se);
                        }
                        else
                        {
                            // With any setting other than "True", Other selects only items whose
                            // status is empty.
                            var outIds = kpiItems.Descendants("Item").Where(i => i.Attribute(kpiField).Value == "");
                            if (_filterIds != null)
                            {
                                outIds = outIds.Where(i => _filterIds.Contains(i.Attribute(_idField).Value));
                            }
                            var items = outIds.Select(i => i.Attribute(_idField).Value).ToArray();
                            var se = new XElement("TreeChartChanged", new XAttribute("Items", GetDelimitedString(items)));
                            SendEvent(se);
                        }
                    }
                    else
                    {
                        // A coloured slice selects items whose status equals its key exactly.
                        var outIds = kpiItems.Descendants("Item").Where(i => i.Attribute(kpiField).Value == kpi);
                        if (_filterIds != null)
                        {
                            outIds = outIds.Where(i => _filterIds.Contains(i.Attribute(_idField).Value));
                        }
                        var items = outIds.Select(i => i.Attribute(_idField).Value).ToArray();
                        var se = new XElement("TreeChartChanged", new XAttribute("Items", GetDelimitedString(items)));
                        SendEvent(se);
                    }
                }
                else
                {
                    if (kpi == "Other")
                    {
                        if (showOtherValues == "True")
                        {
                            // Same rules over comboKpiItems, whose deferred query re-reads the
                            // current dropdown selection each time it runs.
                            var outIds = comboKpiItems.Where(i => i.Attribute(kpiField).Value == "" || (
                                i.Attribute(kpiField).Value != kpiValue1 &&
                                i.Attribute(kpiField).Value != kpiValue2 &&
                                i.Attribute(kpiField).Value != kpiValue3));
                            if (_filterIds != null)
                            {
                                outIds = outIds.Where(i => _filterIds.Contains(i.Attribute(_idField).Value));
                            }
                            var items = outIds.Select(i => i.Attribute(_idField).Value).ToArray();
                            var se = new XElement("TreeChartChanged", new XAttribute("Items", GetDelimitedString(items)));
                            SendEvent(se);
                        }
                        else
                        {
                            var outIds = comboKpiItems.Where(i => i.Attribute(kpiField).Value == "");
                            if (_filterIds != null)
                            {
                                outIds = outIds.Where(i => _filterIds.Contains(i.Attribute(_idField).Value));
                            }
                            var items = outIds.Select(i => i.Attribute(_idField).Value).ToArray();
                            var se = new XElement("TreeChartChanged", new XAttribute("Items", GetDelimitedString(items)));
                            SendEvent(se);
                        }
                    }
                    else
                    {
                        var outIds = comboKpiItems.Where(i => i.Attribute(kpiField).Value == kpi);
                        if (_filterIds != null)
                        {
                            outIds = outIds.Where(i => _filterIds.Contains(i.Attribute(_idField).Value));
                        }
                        var items = outIds.Select(i => i.Attribute(_idField).Value).ToArray();
                        var se = new XElement("TreeChartChanged", new XAttribute("Items", GetDelimitedString(items)));
                        SendEvent(se);
                    }
                }
            }
        }
    }
}
