/*
 * Turns raw item values into per-category figures (counts, sums, or a sum plus a count for
 * averaging), builds Visifire data points from them, and turns a click on a point back into a
 * "TreeChartChanged" event listing the IDs of matching items. ProcessResultSets is the entry point
 * for new data: it stores both web service result sets, joins them, redraws the chart and may send
 * an HTML event. Plot2Series lines a second series up against the keys already held in
 * firstSeries, so both series share one category order. The methods share fields kept elsewhere in
 * the class, chiefly chartItems, _xField, xFieldType, _filterIds, firstSeries, showEmptyValues,
 * stacked and maxVal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;

using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.TreeChart;

using Visifire.Charts;
using Visifire.Commons;

namespace VALLEMEX.WebParts.TreeChartWebPart
{
    public partial class LayoutRoot : CombinedDataWebPartControl
    {
        /// <summary>
        /// Counts records per (xValue, yValue) pair in a nested dictionary, creating the inner
        /// dictionary the first time an xValue is seen. Both Count branches count in the same way,
        /// so the result does not depend on showEmptyValues, and any other aggregation leaves
        /// values unchanged. Example: calls with ("A","x"), ("A","x"), ("A","y") leave values["A"]
        /// = {x: 2, y: 1}.
        /// </summary>
        private void AggregateDataSingleStacked(Aggregation aggregation, Dictionary<string, Dictionary<string, double>> values, string xValue, string yValue, bool ShowEmptyValues, CultureInfo culture)
        {
            if (aggregation == Aggregation.Count && showEmptyValues)
            {
                if (values.ContainsKey(xValue))
                {
                    var currentValues = values[xValue];
                    if (currentValues.ContainsKey(yValue))


                        currentValues[yValue] += 1;
                    else
                        values[xValue].Add(yValue, 1);

                }
                else
                {
                    // A new category starts with this record's yValue counted once.
                    var currentValues = new Dictionary<string, double>();
                    currentValues.Add(yValue, 1);
                    values.Add(xValue, currentValues);

                }
            }
            else if (aggregation == Aggregation.Count)
            {
                if (values.ContainsKey(xValue))
                {
                    var currentValues = values[xValue];
                    if (currentValues.ContainsKey(yValue))


                        currentValues[yValue] += 1;
                    else
                        values[xValue].Add(yValue, 1);

                }
                else
                {
                    var currentValues = new Dictionary<string, double>();
                    currentValues.Add(yValue, 1);
                    values.Add(xValue, currentValues);

                }
            }
       
        }

        /// <summary>
        /// Folds one record into values, keyed by its category xValue. For Average, values holds
        /// the running sum and cValues the number of records, so the average of a key is
        /// values[key] / cValues[key]. Sum and Average skip values that do not parse unless
        /// ShowEmptyValues is set, in which case the category is still created with zero added.
        /// </summary>
        private void AggregateData(Aggregation aggregation, Dictionary<string, double> values, string xValue, string yValue, bool ShowEmptyValues, Dictionary<string, double> cValues, CultureInfo culture)
        {
            if (aggregation == Aggregation.Sum)
            {
                double yVal;
                // NumberStyles.Any accepts signs, currency symbols and group separators in the
                // field's culture; with en-US, "1,250.5" parses as 1250.5.
                bool success = double.TryParse(yValue, NumberStyles.Any, culture.NumberFormat, out yVal);
                if (success)
                {
                    if (values.ContainsKey(xValue))
                        values[xValue] += yVal;
                    else
                        values.Add(xValue, yVal);
                }
                else if (ShowEmptyValues)
                {
                    // Adding zero keeps the category on the chart even though none of its values
                    // are numeric.
                    if (values.ContainsKey(xValue))
                        values[xValue] += 0;
                    else
                        values.Add(xValue, 0);
                }
            }
            else if (aggregation == Aggregation.Count && ShowEmptyValues)
            {
                if (values.ContainsKey(xValue))
                    values[xValue] += 1;
                else
                    values.Add(xValue, 1);
            }
            else if (aggregation == Aggregation.Count)
            {
                // Once a category exists, every later record increments it, even one with an empty
                // yValue.
                if (values.ContainsKey(xValue))
                    values[xValue] += 1;
                else
                {
                    // Without ShowEmptyValues, a record with an empty yValue never creates a new
                    // category.
                    if (!string.IsNullOrEmpty(yValue))
                        values.Add(xValue, 1);
                }
            }
            else if (aggregation == Aggregation.Average)
            {
                double yVal;
                // The percent sign is stripped before parsing, so "45%" is read as 45. Example:
                // records "10" and "20%" for key A give values[A] = 30 and cValues[A] = 2, an
                // average of 15.
                bool success = double.TryParse(yValue.Replace("%", string.Empty), NumberStyles.Any, culture, out yVal);
                if (success)
                {
                    if (values.ContainsKey(xValue))
                    {
                        values[xValue] += yVal;
                        if (!string.IsNullOrEmpty(yValue))
                            cValues[xValue] += 1;
                    }
                    else
                    {
                        values.Add(xValue, yVal);
                        if (!string.IsNullOrEmpty(yValue))
                            cValues.Add(xValue, 1);
                        else
                            cValues.Add(xValue, 0);
                    }
                }
                else if (ShowEmptyValues)
                { 
                    // A value that cannot be parsed counts as a zero in the average: "10" followed
                    // by "" for key A gives a sum of 10 over a count of 2, an average of 5.
                    if (values.ContainsKey(xValue))
                    {
                        values[xValue] += 0;
                        cValues[xValue] += 1;

                    }
                    else
                    {
                        values.Add(xValue, 0);
                        cValues.Add(xValue, 1);

                    }  
                }
            }
        }

        #region HTML Integration

        /// <summary>
        /// Handles three kinds of key: a combined category of several keys joined by '+', a key on
        /// a dotted "List.Field" x field, and a plain key that may carry a "**" suffix. Each path
        /// selects the matching Item elements, keeps only IDs allowed by _filterIds when it is set,
        /// maps the items to IDs and sends them as one delimited "Items" attribute.
        /// </summary>
        private void SendFilter(string xValue)
        {
            if (xValue.Contains("+"))
            {
                // Example: "North+South" becomes ["North", "South"], and an item matches if its x
                // value equals either one.
                var keyValues = xValue.Split('+');
                var filterItems = chartItems.Descendants("Item").Where(x =>
                    keyValues.Contains(x.Attribute(_xField).Value));
                // Date categories are compared by the start of their period, as the chart keys them.
                // This query replaces the one above rather than narrowing it.
                if (xFieldType == "DateTime")
                    filterItems = chartItems.Descendants("Item").Where(x =>
                        keyValues.Contains(TreeChartPeriod.GetPeriodStartDate(Convert.ToDateTime(x.Attribute(_xField).Value)).ToString(DATE_FORMAT_STRING)));
             
                // When earlier filtering has limited the records, only IDs in _filterIds are sent.
                if (_filterIds != null)
                    filterItems = filterItems.Where(IsXFilter);

                // Each remaining item becomes an ID through GetXFilterId before being joined into
                // the event.
                var items = filterItems.Select(GetXFilterId).ToArray();
                var eventArgs = new XElement("TreeChartChanged", new XAttribute("Items", WebPartControl.GetDelimitedString(items)));
                SendEvent(eventArgs);
            }
            else if (_xField.Contains('.'))
            {
                // A dotted field "List.Field" is read from the joined item's "List.Field" attribute.
                var filterItems = chartItems.Descendants("Item").Where(x => x.Attribute(FormatSharePointListName(_xField.Split('.')[0]) + "." + _xField.Split('.')[1]).Value == xValue);
                // The dotted-field path uses IsXAndYFilter and GetXAndYFilterId in place of the
                // X-only versions used by the other paths.
                if (_filterIds != null)
                    filterItems = filterItems.Where(IsXAndYFilter);

                var items = filterItems.Select(GetXAndYFilterId).ToArray();
                var eventArgs = new XElement("TreeChartChanged", new XAttribute("Items", WebPartControl.GetDelimitedString(items)));
                SendEvent(eventArgs);
            }
            else
            {

                // Both branches build the same query, so the event sent does not depend on
                // showEmptyValues.
                if (showEmptyValues)
                {
                    // Only the part before "**" is compared: "Q1**Sales" matches items whose x
                    // value is "Q1".
                    var xyValue = xValue.Split(new[] { "**" }, StringSplitOptions.None);
                    var filterItems = chartItems.Descendants("Item").Where(x =>
                        x.Attribute(_xField).Value == xyValue[0]);
                    // Each item's date is reduced to the start of its period and compared with the
                    // clicked key, so every item in that period matches.
                    if (xFieldType == "DateTime")
                        filterItems = chartItems.Descendants("Item").Where(x =>
                            TreeChartPeriod.GetPeriodStartDate(Convert.ToDateTime(x.Attribute(_xField).Value)) ==
                            Convert.ToDateTime(xyValue[0]));
                    if (_filterIds != null)
                        filterItems =
                            filterItems.Where(IsXFilter);


                    var items = filterItems.Select(GetXFilterId).ToArray();
                    var eventArgs = new XElement("TreeChartChanged",
                                                 new XAttribute("Items",
                                                                WebPartControl.GetDelimitedString(items)));
                    SendEvent(eventArgs);
                }
                else
                {
                    var xyValue = xValue.Split(new[] { "**" }, StringSplitOptions.None);
                    var filterItems = chartItems.Descendants("Item").Where(x =>
                        x.Attribute(_xField).Value == xyValue[0]);
                    if (xFieldType == "DateTime")
                        filterItems = chartItems.Descendants("Item").Where(x =>
                            TreeChartPeriod.GetPeriodStartDate(Convert.ToDateTime(x.Attribute(_xField).Value)) ==
                            Convert.ToDateTime(xyValue[0]));
                    if (_filterIds != null)
                        filterItems =
                            filterItems.Where(IsXFilter);

                    var items = filterItems.Select(GetXFilterId).ToArray();
                    var eventArgs = new XElement("TreeChartChanged",
                                                 new XAttribute("Items",
                                                                WebPartControl.GetDelimitedString(items)));
                    SendEvent(eventArgs);
                }
            }
        }


        #endregion HTML Integration

        #region Chart Plotting

        /// <summary>
        /// Series 0 is deselected only when the chart has more than one series, and series 1 only
        /// when a second y field is set.
        /// </summary>
        private void ClearDataPoints()
        {
            if (chart.Series.Count > 1)
            {
                foreach (var item in chart.Series[0].DataPoints)
                {
                    item.Selected = false;
                }
            }
            if (!string.IsNullOrEmpty(y2Field) && chart.Series.Count > 1)
            {
                foreach (var item in chart.Series[1].DataPoints)
                {
                    item.Selected = false;
                }
            }
        }

        /// <summary>
        /// Maps the configured series type to the Visifire render type; any type not listed here is
        /// drawn as a line.
        /// </summary>
        private RenderAs GetSeriesType(SeriesType type)
        {
            switch (type)
            {
                case SeriesType.Pie:
                    return RenderAs.Pie;
                case SeriesType.Column:
                    return RenderAs.Column;
                case SeriesType.Line:
                    return RenderAs.Line;
                case SeriesType.Area:
                    return RenderAs.Area;
                case SeriesType.StackedColumn:
                    return RenderAs.StackedColumn;
                case SeriesType.StackedArea:
                    return RenderAs.StackedArea;
                case SeriesType.StackedBar:
                    return RenderAs.StackedBar;
                case SeriesType.StepLine:
                    return RenderAs.StepLine;
                case SeriesType.Point:
                    return RenderAs.Point;
                case SeriesType.Spline:
                    return RenderAs.Spline;
                case SeriesType.Bar:
                    return RenderAs.Bar;
                default:
                    return RenderAs.Line;
            }
        }

        #endregion Chart Plotting

        /// <summary>
        /// Returns the Type attribute of the FieldRef whose Name matches; if several match, the
        /// last one wins, and an empty string is returned if none do.
        /// </summary>
        private string GetColumnType(string fieldName)
        {
            string columnType = string.Empty;
            var type = chartItems.Descendants("FieldRef").Where(x => x.Attribute("Name").Value == fieldName).Select(x => x.Attribute("Type").Value);
            foreach (var item in type)
            {
                columnType = item;
            }
            return columnType;
        }

        /// <summary>
        /// Uses the current culture unless the field's FieldRef has an LCID attribute. In that case
        /// the LCID text is used as a resource key, and the culture name stored under that key
        /// builds the CultureInfo. Single throws unless exactly one FieldRef has this name.
        /// </summary>
        private CultureInfo GetFieldCultureInfo(string fieldName)
        {
            var xfCulture = CultureInfo.CurrentCulture;

            var lcidCode = chartItems.Descendants("FieldRef").Single(x => x.Attribute("Name").Value == fieldName).Attribute("LCID");
            if (lcidCode != null)
            {
                var value = VALLEMEX.WebParts.Common.CommonResources.ResourceManager.GetString(string.Format("{0}", lcidCode.Value));
                xfCulture = new CultureInfo(value);
            }
            return xfCulture;
        }

        /// <summary>
        /// When firstSeries has entries, the second series is rebuilt in the first series' key
        /// order, sorted by xSortOrder on the first series' values. A key that the second series
        /// lacks is added with a "%Skip%" suffix and the last value seen. Example: firstSeries
        /// {A:5, B:3, C:8} and val {A:1, C:4} with no sorting give A:1, B%Skip%:1, C:4. With no
        /// first series, val is plotted as it is.
        /// </summary>
        private void Plot2Series(Dictionary<string, double> val, DataPointCollection points, string yAxisFlyOut, string field)
        {
            Dictionary<string, double> values = new Dictionary<string, double>();
            values.Clear();
            // previousValue stays NaN until a key matches, so a skipped key before any match
            // carries NaN.
            double previousValue = double.NaN;
            if (firstSeries.Count > 0)
            {
                switch (xSortOrder)
                {
                    case SortOrder.None:
                        foreach (var item in firstSeries)
                        {
                            var yValue = val.Where(val1 => item.Key == val1.Key).Select(val1 => val1.Value);
                            if (yValue.Count() > 0)
                            {
                                values.Add(item.Key, yValue.ToArray()[0]);
                                previousValue = yValue.ToArray()[0];
                            }
                            else
                            {
                                // The suffix marks a gap in the data; later code recovers the
                                // label by cutting the key at its first '%'.
                                values.Add(item.Key + "%Skip%", previousValue);
                            }
                        }
                        break;
                    case SortOrder.LowToHigh:
                        foreach (var item in firstSeries.OrderBy(pair => pair.Value))
                        {
                            var yValue = val.Where(val1 => item.Key == val1.Key).Select(val1 => val1.Value);
                            if (yValue.Count() > 0)
                            {
                                values.Add(item.Key, yValue.ToArray()[0]);
                                previousValue = yValue.ToArray()[0];
                            }
                            else
                            {
                                values.Add(item.Key + "%Skip%", previousValue);
                            }
                        }
                        break;
                    case SortOrder.HighToLow:
                        foreach (var item in firstSeries.OrderByDescending(pair => pair.Value))
                        {
                            var yValue = val.Where(val1 => item.Key == val1.Key).Select(val1 => val1.Value);
                            if (yValue.Count() > 0)
                            {
                                values.Add(item.Key, yValue.ToArray()[0]);
                                previousValue = yValue.ToArray()[0];
                            }
                            else
                            {
                                values.Add(item.Key + "%Skip%", previousValue);
                            }
                        }
                        break;
                }
            }
            else
                values = val;

            // For stacked charts, points are numbered 1, 2, 3 in order, so the two series line up
            // by position rather than by label.
            int i = 0;
            foreach (var item in values)
            {
                int maxLength;
                // Labels are truncated only when maxLabelLength parses as a positive integer.
                bool success = int.TryParse(maxLabelLength, out maxLength);

                var newDataPoint = new DataPoint()
                {
                    Cursor = Cursors.Hand,
                    LegendText = item.Key.ToString()
                };
                var x = item.Key.ToString();
                // x is a fresh copy on each pass, so each point sends its own key on click; for a
                // skipped point that key still carries the "%Skip%" suffix.
                newDataPoint.MouseLeftButtonDown += delegate
                {
                    SendFilter(x);
                };

                // A skipped point gets a Y value only when y2Accumulate is set, in which case it
                // carries the previous value. In a stacked chart without y2Accumulate and with
                // showEmptyValues off it gets 0; otherwise no Y value is assigned.
                if (x.Contains("%Skip%"))
                {
                    if (stacked)
                    {
                        i++;
                        newDataPoint.XValue = i;
                        if (y2Accumulate)
                        {
                            newDataPoint.YValue = item.Value;
                            if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                newDataPoint.ToolTipText = string.Format("{0} ({1})", x.Substring(0, x.IndexOf('%')), item.Value.ToString(yAxisFlyOut));
                            else
                                newDataPoint.ToolTipText = string.Format("{0} ({1})", x.Substring(0, x.IndexOf('%')), item.Value);
                        }
                        else if (!showEmptyValues)
                            newDataPoint.YValue = 0.0;
                    }
                    else if (y2Accumulate)
                    {
                        newDataPoint.YValue = item.Value;
                        if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                            newDataPoint.ToolTipText = string.Format("{0} ({1})", x.Substring(0, x.IndexOf('%')), item.Value.ToString(yAxisFlyOut));
                        else
                            newDataPoint.ToolTipText = string.Format("{0} ({1})", x.Substring(0, x.IndexOf('%')), item.Value);
                    }
                    // Example: with maxLabelLength "5", the key "December%Skip%" is labelled
                    // "Decem...".
                    if (!string.IsNullOrEmpty(maxLabelLength) && maxLength > 0 && success)
                        newDataPoint.AxisXLabel = x.Substring(0, x.IndexOf('%')).Length > maxLength ? x.Substring(0, x.IndexOf('%')).Substring(0, maxLength) + "..." : x.Substring(0, x.IndexOf('%'));
                    else
                        newDataPoint.AxisXLabel = x.Substring(0, x.IndexOf('%'));

                    points.Add(newDataPoint);
                }
                else
                {
                    if (stacked)
                    {
                        i++;
                        newDataPoint.XValue = i;
                    }
                    newDataPoint.YValue = item.Value;
                    if (!string.IsNullOrEmpty(maxLabelLength) && maxLength > 0 && success)
                        newDataPoint.AxisXLabel = x.Length > maxLength ? x.Substring(0, maxLength) + "..." : x;
                    else
                        newDataPoint.AxisXLabel = x;
                    // When y2AxisFlyOutFormat is set, the value is formatted with yAxisFlyOut;
                    // with "0.00" a point shows "Jan (12.50)".
                    if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                        newDataPoint.ToolTipText = string.Format("{0} ({1})", x, item.Value.ToString(yAxisFlyOut));
                    else
                        newDataPoint.ToolTipText = string.Format("{0} ({1})", x, item.Value);
                    points.Add(newDataPoint);
                }
            }
            // maxVal is updated only when there is at least one value, since Max throws on an
            // empty sequence.
            if (values.Count > 0)
                maxVal = values.Max((pair => pair.Value));
        }

        /// <summary>
        /// The two result sets are stored first, then joined, and only then is the chart redrawn,
        /// so UpdateChart works from the newly received data.
        /// </summary>
        private void ProcessResultSets(XElement resultSet, XElement resultSet2)
        {
            // Store the element that contains the result from the web service
            chartItems1 = resultSet;
            chartItems2 = resultSet2;


            JoinList();
            UpdateChart();
            try
            {
                // The HTML event is sent only while the shared flag is false, and any exception
                // from sending it is swallowed, so the chart update above still stands.
                if (!DataWebPartControl._isMessageSendForHTMLSelector)
                    DataWebPartControl.SendHTMLEvent();
            }
            catch
            {
            }
        }
    }
}
