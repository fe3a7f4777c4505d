/*
 * Rebuilds the Visifire chart from the configured fields and the chartItems XML. UpdateChart first
 * clears earlier series and axes. It then checks the field and chart-type settings, and on an
 * unsupported combination it shows a bold error TextBlock in _grid, collapses the chart and
 * returns. Otherwise it builds one DataSeries per primary and per secondary field, or hands a
 * single stacked field to stackYSeriesGroupBy, filling points through AddDataPoints and scaling
 * axes through SetAxisInterval. The integer legend seeds and steps series ZIndex values, which a
 * 2D pass later overrides by chart type. It ends by fixing the DateTime X range from myPeriod and
 * lastKey and drawing either a check-box legend (non-Pie) or a positioned built-in legend (Pie);
 * fields such as showCheck, allValues1 and _yField keep their values from one call to the next.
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
using System.Windows.Media.Effects;
using System.Xml.Linq;
using VALLEMEX.WebParts.ExtensionMethods;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.TreeChart;
using System.Windows.Browser;
using Visifire.Charts;
using System.Windows.Shapes;

namespace VALLEMEX.WebParts.TreeChartWebPart
{
    [ScriptableType]
    public partial class LayoutRoot : CombinedDataWebPartControl
    {
        /// <summary>
        /// Takes no parameters and returns nothing. All its effects land on chart, the axes aX,
        /// aY1, aY2 and aY3, totText, _grid and the fields it reassigns. Every field lookup reads
        /// chartItems.Element("ViewFields"), whose children carry Name and DisplayName attributes.
        /// </summary>
        private void UpdateChart()
        {
            #region Clearing Chart
            // Series and axes are cleared first so that repeated calls do not add to earlier
            // results. Any exception from removing the axes is ignored so clearing always
            // continues.
            if (chart.Series.Count > 0)
                chart.Series.Clear();
            try
            {
                if (chart.AxesY.Count >= 1)
                    chart.AxesY.Clear();
                chart.AxesX.Clear();
            }
            catch
            {
            }
            // totText is hidden here and shown again only by the no-data branches near the end, so
            // a "No Data Available" message from an earlier call disappears once data exists.
            totText.Visibility = Visibility.Collapsed;
            #endregion
            #region Attributes
            // With no chartItems the method stops right after clearing and leaves an emptied
            // chart; every step below reads chartItems, so it must not be null past this point.
            if (chartItems == null)
                return;
            try
            {
                // The loading dialog is closed before validation, so it also closes when an error
                // message ends the method; any exception it throws is swallowed.
                WebPartControl.CloseLoadingDialog();
            }
            catch
            { }
            #region Pie Bar
            // A Pie primary accepts one field only; a ';' in _yField, as in "A;B", marks several
            // fields and replaces the chart with an error message.
            if (_ySeriesType == SeriesType.Pie && _yField.Contains(';'))
            {
                // Each error path follows this pattern: a new bold 11-point TextBlock is added at
                // the top left of _grid, the chart is collapsed and the method returns; this
                // method never removes these TextBlocks from _grid.
                errorText = new TextBlock();
                errorText.FontSize = 11;
                _grid.Children.Add(errorText);
                errorText.VerticalAlignment = VerticalAlignment.Top;
                errorText.HorizontalAlignment = HorizontalAlignment.Left;
                errorText.FontWeight = FontWeights.Bold;
                errorText.Text = "Error: " + _ySeriesType + " charts are not supported with multiple series.";
                chart.Visibility = Visibility.Collapsed;
                return;
            }
            #endregion
            #region Bar
            // Bar combines only with Bar: a Bar primary next to any configured non-Bar secondary
            // field is rejected, and the next block rejects the mirror case.
            if (_ySeriesType == SeriesType.Bar)
            {
                if (!string.IsNullOrEmpty(y2Field))
                    if (_y2SeriesType != SeriesType.Bar)
                    {
                        errorText = new TextBlock();
                        errorText.FontSize = 11;
                        _grid.Children.Add(errorText);
                        errorText.VerticalAlignment = VerticalAlignment.Top;
                        errorText.HorizontalAlignment = HorizontalAlignment.Left;
                        errorText.FontWeight = FontWeights.Bold;
                        errorText.Text = "Error: Wrong combination of charts.";
                        chart.Visibility = Visibility.Collapsed;
                        return;
                    }
            }
            // A Bar secondary needs a Bar primary whenever _yField is set; _y2SeriesType is tested
            // here whether or not y2Field is set.
            if (_y2SeriesType == SeriesType.Bar)
            {
                if (!string.IsNullOrEmpty(_yField))
                    if (_ySeriesType != SeriesType.Bar)
                    {
                        errorText = new TextBlock();
                        errorText.FontSize = 11;
                        _grid.Children.Add(errorText);
                        errorText.VerticalAlignment = VerticalAlignment.Top;
                        errorText.HorizontalAlignment = HorizontalAlignment.Left;
                        errorText.FontWeight = FontWeights.Bold;
                        errorText.Text = "Error: Wrong combination of charts.";
                        chart.Visibility = Visibility.Collapsed;
                        return;
                    }
            }
            #endregion
            // yFields keeps every split entry, empty ones included, so "A;B;" gives three entries
            // with the last one empty; the loops below skip empty entries, but Length and Count()
            // still include them.
            yFields = _yField.Split(';');
            #region Primary Column
            // A single stacked Text column cannot be summed or averaged; any other aggregation
            // mode passes. GetColumnType returns the column type as a string, compared here with
            // "Text".
            if (yFields.Count() == 1 && stacked && (GetColumnType(yFields[0]) == "Text"))
                if ((yAggregation == Aggregation.Average || yAggregation == Aggregation.Sum))
                {
                    errorText = new TextBlock();
                    errorText.FontSize = 11;
                    _grid.Children.Add(errorText);
                    errorText.VerticalAlignment = VerticalAlignment.Top;
                    errorText.HorizontalAlignment = HorizontalAlignment.Left;
                    errorText.FontWeight = FontWeights.Bold;
                    errorText.Text = "Error: Wrong combination of chart, Y-Axis Column type is text, and Y Aggregation mode is set to " + yAggregation + ".";
                    errorText.MaxWidth = Width;
                    errorText.TextWrapping = TextWrapping.Wrap;
                    chart.Visibility = Visibility.Collapsed;
                    return;
                }
            // With several primary fields, one Text column is enough to reject Sum or Average,
            // stacked or not; the scan stops at the first Text field.
            if (yFields.Count() > 1)
            {
                bool hasText = false;
                foreach (string s in yFields)
                    if (GetColumnType(s) == "Text")
                    {
                        hasText = true;
                        break;
                    }
                if (hasText && (yAggregation == Aggregation.Average || yAggregation == Aggregation.Sum))
                {
                    errorText = new TextBlock();
                    errorText.FontSize = 11;
                    _grid.Children.Add(errorText);
                    errorText.VerticalAlignment = VerticalAlignment.Top;
                    errorText.HorizontalAlignment = HorizontalAlignment.Left;
                    errorText.FontWeight = FontWeights.Bold;
                    errorText.Text = "Error: Wrong combination of chart, one of the Y-Axis Column type is text, and Y Aggregation mode is set to " + yAggregation + ".";
                    errorText.MaxWidth = Width;
                    errorText.TextWrapping = TextWrapping.Wrap;
                    chart.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            #endregion
            #region Secondary Column
            // The same Text-column rule is applied to each secondary field, using y2Aggregation
            // instead of yAggregation.
            if (!string.IsNullOrEmpty(y2Field))
            {
                bool hasText = false;
                foreach (string s in y2Field.Split(';'))
                    if (GetColumnType(s) == "Text")
                    {
                        hasText = true;
                        break;
                    }
                if (hasText && (y2Aggregation == Aggregation.Average || y2Aggregation == Aggregation.Sum))
                {
                    errorText = new TextBlock();
                    errorText.FontSize = 11;
                    _grid.Children.Add(errorText);
                    errorText.VerticalAlignment = VerticalAlignment.Top;
                    errorText.HorizontalAlignment = HorizontalAlignment.Left;
                    errorText.FontWeight = FontWeights.Bold;
                    errorText.Text = "Error: Wrong combination of chart, one of the 2nd Y-Axis Column type is text, and Y Aggregation mode is set to " + y2Aggregation + ".";
                    errorText.MaxWidth = Width;
                    errorText.TextWrapping = TextWrapping.Wrap;
                    chart.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            #endregion
            #region xAxis
            // The X axis takes exactly one field, so any ';' in _xField is rejected before
            // GetColumnType is called on it.
            if (_xField.Contains(';'))
            {
                errorText = new TextBlock();
                errorText.FontSize = 11;
                _grid.Children.Add(errorText);
                errorText.VerticalAlignment = VerticalAlignment.Top;
                errorText.HorizontalAlignment = HorizontalAlignment.Left;
                errorText.FontWeight = FontWeights.Bold;
                errorText.Text = "Error: X-Axis Column contains more than one field.";
                errorText.MaxWidth = Width;
                errorText.TextWrapping = TextWrapping.Wrap;
                chart.Visibility = Visibility.Collapsed;
                return;
            }
            #endregion
            // xFieldType steers much of what follows: "DateTime" gives numeric X values, the
            // period-based axis range and the placeholder series, while other types use
            // ChartValueTypes.Auto.
            xFieldType = GetColumnType(_xField);
            // Each ';' in a format string becomes ','. The two fly-out formats are rewritten in
            // place on their own fields, so a later call finds no ';' left and leaves them
            // unchanged.
            if (!string.IsNullOrEmpty(yAxisFormat))
                aY1.ValueFormatString = yAxisFormat.Replace(';', ',');
            if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                yAxisFlyOutFormat = yAxisFlyOutFormat.Replace(';', ',');
            if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                y2AxisFlyOutFormat = y2AxisFlyOutFormat.Replace(';', ',');
            string fName = string.Empty;
            //Number of series in primary Y-Axis.
            int sCount = 0, tempy2Count = 0;
            // tempy2Count counts split entries, empty ones included, so "C;D" and "C;" both give
            // 2.
            if (!string.IsNullOrEmpty(y2Field))
                tempy2Count = y2Field.Split(';').Length;
            // legend is the ZIndex seed shared by the primary and secondary loops. It stays 0
            // unless the switch below sets it, and each series takes the current value and moves
            // it one up or down.
            int legend = 0;
            // i holds the series being configured in each loop iteration until it is added to
            // chart.Series.
            DataSeries i;
            #region Attributes depending on XField Type
            // For a DateTime X axis, only line-like primary types get the seed tempy2Count + 2 *
            // yFields.Length + 1. For example, two primary fields and one secondary field give 1 +
            // 4 + 1 = 6, and with no secondary field 5. Column is not listed, so a DateTime Column
            // chart keeps 0.
            if (xFieldType == "DateTime")
            {
                #region Continuous
                switch (_ySeriesType)
                {
                    case SeriesType.Line:
                    case SeriesType.Area:
                    case SeriesType.StepLine:
                    case SeriesType.Point:
                    case SeriesType.Spline:
                        if (!string.IsNullOrEmpty(y2Field))
                            legend = tempy2Count + 2 * yFields.Length + 1;
                        else
                            legend = 2 * yFields.Length + 1;
                        break;
                    default:
                        break;
                }
                #endregion
            }
            else
            {
                #region Continuous
                // For other X types Column also gets the seed, but only with a single primary
                // field; a multi-field Column primary keeps legend at 0.
                switch (_ySeriesType)
                {
                    case SeriesType.Column:
                    case SeriesType.Line:
                    case SeriesType.Area:
                    case SeriesType.StepLine:
                    case SeriesType.Point:
                    case SeriesType.Spline:
                        if (!(_ySeriesType == SeriesType.Column && _yField.Contains(';')))
                        {
                            if (!string.IsNullOrEmpty(y2Field))
                                legend = tempy2Count + 2 * yFields.Length + 1;
                            else
                                legend = 2 * yFields.Length + 1;
                        }
                        break;
                    default:
                        break;
                }
                #endregion
            }
            #endregion
            #region When User Selects Stacked with one y axis series and aggregate is not categorical(Sum or Avg) but has text values
            // A single stacked primary field goes entirely to stackYSeriesGroupBy on the primary
            // axis, with the seed, accumulate flag, fly-out format and aggregation. The per-field
            // loop, the aY1 interval step and the aX and aY1 adds below are then skipped.
            if (yFields.Count() == 1 && stacked)
            {
                stackYSeriesGroupBy(legend, yAccumulate, yFields[0], _ySeriesType, yAxisFlyOutFormat, yAggregation, AxisTypes.Primary);
            }
            #endregion
            else
            {
                #region Primary Graph
                #region Primary DataSeries
                // Builds one DataSeries per non-empty primary field; sCount numbers them from 1
                // and is passed on to AddDataPoints.
                foreach (string yField in yFields)
                {
                    if (string.IsNullOrEmpty(yField))
                        continue;
                    sCount++;
                    // Both branches fetch the DisplayName of the ViewFields element whose Name
                    // equals the field. Single throws when no element, or more than one, has that
                    // Name, so each configured field must appear exactly once in ViewFields.
                    if (yField.Contains('.'))
                        fName = chartItems.Element("ViewFields").Elements().Single(e => e.Attribute("Name").Value == yField).Attribute("DisplayName").Value;
                    else
                        fName = chartItems.Element("ViewFields").Elements().Single(e => e.Attribute("Name").Value == yField).Attribute("DisplayName").Value;
                    // _displayMode is compared with the enum member's name as text. A 2D series
                    // gets neither Legend text nor a ZIndex here.
                    if (_displayMode == dMode.View2D.ToString())
                    {
                        DataSeries temp = new DataSeries();
                        temp.Tag = fName;
                        temp.ToolTipText = "#YValue";
                        temp.SelectionEnabled = true;
                        temp.XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Numeric : ChartValueTypes.Auto;
                        i = temp;
                    }
                    else
                    {
                        // legend exceeds yFields.Length only when a seed was computed, since 2n +
                        // 1 > n. With an Area secondary and a stacked primary the ZIndex counts up
                        // from the seed, otherwise down: a seed of 5 with two fields gives 5 then
                        // 4 and leaves legend at 3.
                        if (legend > yFields.Length)
                        {
                            if (_y2SeriesType == SeriesType.Area && stacked)
                            {
                                DataSeries temp = new DataSeries();
                                temp.Legend = fName;
                                temp.Tag = fName;
                                temp.ToolTipText = "#YValue";
                                temp.SelectionEnabled = true;
                                temp.XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Numeric : ChartValueTypes.Auto;
                                temp.ZIndex = legend++;
                                i = temp;
                            }
                            else
                            {
                                DataSeries temp = new DataSeries();
                                temp.Legend = fName;
                                temp.Tag = fName;
                                temp.ToolTipText = "#YValue";
                                temp.SelectionEnabled = true;
                                temp.XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Numeric : ChartValueTypes.Auto;
                                temp.ZIndex = legend--;
                                i = temp;
                            }
                        }
                        else if (xFieldType == "DateTime" && _ySeriesType != SeriesType.Pie)
                        {
                            DataSeries temp = new DataSeries();
                            temp.Legend = fName;
                            temp.Tag = fName;
                            temp.ToolTipText = "#YValue";
                            temp.SelectionEnabled = true;
                            temp.XValueType = ChartValueTypes.Numeric;
                            temp.ZIndex = legend++;
                            i = temp;
                        }
                        else
                        {
                            // Remaining cases, such as a multi-field Column on a text X axis or
                            // any Pie, also count up from 0 but set no Legend text.
                            DataSeries temp = new DataSeries();
                            temp.Tag = fName;
                            temp.ToolTipText = "#YValue";
                            temp.SelectionEnabled = true;
                            temp.XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Numeric : ChartValueTypes.Auto;
                            temp.ZIndex = legend++;
                            i = temp;
                        }
                    }
                    // Pie relies on the built-in legend set up near the end, so its series is
                    // marked for that legend when showLegend is on.
                    if (showLegend && _ySeriesType == SeriesType.Pie)
                        i.ShowInLegend = true;

                    // Bevel is switched off for 2D series; in 3D the library default stays.
                    if (_displayMode == dMode.View2D.ToString())
                    {
                        i.Bevel = false;
                    }
                    // Unstacked: a single-field Column primary next to a Column secondary is
                    // rendered as StackedColumn; every other type maps straight through
                    // GetSeriesType.
                    if (!stacked)
                    {
                        if (_ySeriesType == SeriesType.Column && !string.IsNullOrEmpty(y2Field) && _y2SeriesType == SeriesType.Column && !_yField.Contains(';'))
                            i.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                        else
                            i.RenderAs = GetSeriesType(_ySeriesType);
                    }
                    else
                    {
                        // Stacked: only Column, Area and Bar have stacked forms. Any other type
                        // shows an error and returns; series added in earlier iterations stay in
                        // chart.Series.
                        if (_ySeriesType == SeriesType.Column)
                            i.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                        else if (_ySeriesType == SeriesType.Area)
                            i.RenderAs = GetSeriesType(SeriesType.StackedArea);
                        else if (_ySeriesType == SeriesType.Bar)
                            i.RenderAs = GetSeriesType(SeriesType.StackedBar);
                        else
                        {
                            errorText = new TextBlock();
                            errorText.FontSize = 11;
                            _grid.Children.Add(errorText);
                            errorText.VerticalAlignment = VerticalAlignment.Top;
                            errorText.HorizontalAlignment = HorizontalAlignment.Left;
                            errorText.FontWeight = FontWeights.Bold;
                            errorText.Text = "Error: Stacked " + _ySeriesType + " charts are not supported.";
                            chart.Visibility = Visibility.Collapsed;
                            return;
                        }
                    }
                    // The series is added to the chart before AddDataPoints fills i.DataPoints.
                    // This primary call passes true, 0 and sCount; the secondary loop passes
                    // false, a point count and 0 in those positions.
                    i.AxisYType = AxisTypes.Primary;
                    chart.Series.Add(i);
                    AddDataPoints(yField, yAggregation, yAccumulate, i.DataPoints, true, 0, sCount);
                }
                #endregion
                //Forming string to calculate axis interval.
                if (_yField[_yField.Length - 1] == ';')
                    _yField = _yField.Remove(_yField.Length - 1);
                // The trailing ';' is removed from _yField itself, so the field stays trimmed for
                // later calls and for the secondary interval step. For "A;B;" this gives 2, so
                // series 0 and 1 feed allValues1.
                string[] trimmedYFields = _yField.Split(';');
                // allValues1 is reassigned only on this path; after stackYSeriesGroupBy it keeps
                // its earlier contents, and the no-data check near the end reads it.
                allValues1 = new List<double>();
                for (int processing = 0; processing < trimmedYFields.Count(); processing++)
                {
                    // Series are read by position, which works because no secondary series has
                    // been added yet, so the first entries of chart.Series are the primary ones.
                    foreach (DataPoint d in chart.Series[processing].DataPoints)
                    {
                        allValues1.Add(d.YValue);
                    }
                }
                //Setting Axis Interval.
                SetAxisInterval(aY1, allValues1);
                // The chart is made visible again here, since an error path in an earlier call may
                // have collapsed it; aX and aY1 are added only once the primary series exist.
                chart.Visibility = Visibility.Visible;
                chart.AxesX.Add(aX);
                chart.AxesY.Add(aY1);
                aY1.AxisType = AxisTypes.Primary;
                #endregion
            }
            #region Secondary Graph
            // seriesCount numbers the secondary fields from 1; it is incremented before the empty
            // check, so empty entries also take a number.
            int seriesCount = 0;
            // A Pie primary never gets secondary series, even when y2Field is set.
            if (!string.IsNullOrEmpty(y2Field) && _ySeriesType != SeriesType.Pie)
            {
                string[] y2F = y2Field.Split(';');
                // legTemp keeps the seed from before the reset below; it is read only when both
                // axes are Column and the single primary field is stacked.
                int legTemp = legend;
                bool isColumnY1 = false;
                #region Reset Legend Position based on type combination.
                // The seed is re-derived before the secondary series are built. With different
                // types it becomes 0 when it exceeds either field count and the secondary is neither
                // Column nor Bar. It becomes -1 when
                // only one axis is stacked, or when the primary is a single Column. With equal
                // types it becomes -1 when only one axis is stacked, or when both are stacked
                // Area.
                if (_ySeriesType != _y2SeriesType)
                {
                    if (((legend > y2F.Length || legend > yFields.Length) && (_y2SeriesType != SeriesType.Column && _y2SeriesType != SeriesType.Bar)))
                        legend = 0;
                    // Example: a Line primary with two fields, an Area secondary with one, and a
                    // seed of 6. The types differ, 6 exceeds both counts and Area is neither
                    // Column nor Bar, so legend becomes 0; if exactly one of stacked and y2Stacked
                    // is set, it becomes -1 instead.
                    if ((stacked && !y2Stacked) || (!stacked && y2Stacked))
                        legend = -1;
                    if (yFields.Length == 1 && (_ySeriesType == SeriesType.Column))
                        legend = -1;
                }
                else if ((!stacked && y2Stacked) || (stacked && !y2Stacked) || ((stacked && y2Stacked) && (_ySeriesType == SeriesType.Area && _y2SeriesType == SeriesType.Area)))
                    legend = -1;
                #endregion
                #region For DateTime Column
                // isColumnY1 is true for line-like secondary types, and on a non-DateTime X axis
                // also for Column. When it is true, most secondary branches count ZIndex down with
                // legend--, otherwise up.
                if (xFieldType == "DateTime")
                {
                    #region Continuous
                    switch (_y2SeriesType)
                    {
                        case SeriesType.Line:
                        case SeriesType.Area:
                        case SeriesType.StepLine:
                        case SeriesType.Point:
                        case SeriesType.Spline:
                            isColumnY1 = true;
                            break;
                        default:
                            break;
                    }
                    #endregion
                }
                #endregion
                #region For Other Column Types
                else
                {
                    #region Continuous
                    switch (_y2SeriesType)
                    {
                        case SeriesType.Column:
                        case SeriesType.Line:
                        case SeriesType.Area:
                        case SeriesType.StepLine:
                        case SeriesType.Point:
                        case SeriesType.Spline:
                            isColumnY1 = true;
                            break;
                        default:
                            break;
                    }
                    #endregion
                }
                #endregion
                #region When User Selects Stacked with one y axis series and aggregate is not categorical(Sum or Avg) but has text values
                // A single stacked secondary field goes to stackYSeriesGroupBy. It lands on the
                // secondary axis only when showSecondaryAxis is set, otherwise on the primary one,
                // and the per-field loop is skipped.
                if (y2F.Count() == 1 && y2Stacked)
                {
                    if (showSecondaryAxis)
                        stackYSeriesGroupBy(legend, y2Accumulate, y2F[0], _y2SeriesType, y2AxisFlyOutFormat, y2Aggregation, AxisTypes.Secondary);
                    else
                        stackYSeriesGroupBy(legend, y2Accumulate, y2F[0], _y2SeriesType, y2AxisFlyOutFormat, y2Aggregation, AxisTypes.Primary);
                }
                #endregion
                else
                {
                    #region Secondary DataSeries
                    // Builds one DataSeries per non-empty secondary field. All branches below set
                    // the same Tag, tooltip and selection; they differ only in XValueType (Numeric
                    // for DateTime, Auto otherwise) and in whether ZIndex steps up or down.
                    foreach (string f in y2F)
                    {
                        seriesCount++;
                        if (string.IsNullOrEmpty(f))
                            continue;
                        if (f.Contains('.'))
                            fName = chartItems.Element("ViewFields").Elements().Single(e => e.Attribute("Name").Value == f).Attribute("DisplayName").Value;
                        else
                            fName = chartItems.Element("ViewFields").Elements().Single(e => e.Attribute("Name").Value == f).Attribute("DisplayName").Value;
                        if (_displayMode == dMode.View2D.ToString())
                        {
                            DataSeries temp = new DataSeries();
                            temp.Tag = fName;
                            // In 2D the ZIndex comes from seriesCount: a multi-field Column gives
                            // -1, -2, …, a single Column gives +1, and every other type gives -1,
                            // -2, …. For example, a Line secondary "C;D" gives C -1 and D -2.
                            temp.ZIndex = _y2SeriesType == SeriesType.Column ? y2F.Count() > 1 ? -1 * seriesCount : seriesCount : -1 * seriesCount;
                            temp.ToolTipText = "#YValue";
                            temp.SelectionEnabled = true;
                            temp.XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Numeric : ChartValueTypes.Auto;
                            i = temp;
                            // When both axes are Column and the single primary field is stacked,
                            // the ZIndex comes instead from the saved seed, counting up from it.
                            if (_ySeriesType == SeriesType.Column && _y2SeriesType == SeriesType.Column && yFields.Count() == 1 && stacked)
                                i.ZIndex = legTemp++;
                        }
                        else
                        {
                            // A Bar secondary always has a Bar primary and a seed of 0, and
                            // isColumnY1 is false for Bar, so ZIndex counts up. That gives 0, 1, 2
                            // when both axes are stacked alike and -1, 0, 1 when only one is; both
                            // branches set identical values.
                            if (_y2SeriesType == SeriesType.Bar)
                            {
                                if ((!stacked & !y2Stacked) || (stacked && y2Stacked))
                                {
                                    #region When both axes are stacked alike.
                                    if (xFieldType == "DateTime")
                                    {
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Numeric;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                    }
                                    else
                                    {
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Auto;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                    }
                                    #endregion
                                }
                                else
                                {
                                    #region When only one of the axes is stacked.
                                    if (xFieldType == "DateTime")
                                    {
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Numeric;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                    }
                                    else
                                    {
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Auto;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                    }
                                    #endregion
                                }
                            }
                            else
                            {
                                // Unstacked primary with a stacked secondary: an Area secondary
                                // reverses the usual direction. For example, on a DateTime axis
                                // with a Line primary and a stacked Area secondary, legend is
                                // reset to -1 and isColumnY1 is true, giving -1, 0, 1.
                                if (!stacked && y2Stacked)
                                {
                                    if (xFieldType == "DateTime")
                                    {
                                        #region  When it is not in stacked mode on primary axis with y2 enabled and stacked.
                                        if (_y2SeriesType == SeriesType.Area)
                                        {
                                            DataSeries temp = new DataSeries();
                                            temp.Tag = fName;
                                            temp.ToolTipText = "#YValue";
                                            temp.SelectionEnabled = true;
                                            temp.XValueType = ChartValueTypes.Numeric;
                                            temp.ZIndex = !isColumnY1 ? legend-- : legend++;
                                            i = temp;
                                        }
                                        else
                                        {
                                            DataSeries temp = new DataSeries();
                                            temp.Tag = fName;
                                            temp.ToolTipText = "#YValue";
                                            temp.SelectionEnabled = true;
                                            temp.XValueType = ChartValueTypes.Numeric;
                                            temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                            i = temp;
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        #region  When it is not in stacked mode on primary axis with y2 enabled and stacked.
                                        if (_y2SeriesType == SeriesType.Area)
                                        {
                                            DataSeries temp = new DataSeries();
                                            temp.Tag = fName;
                                            temp.ToolTipText = "#YValue";
                                            temp.SelectionEnabled = true;
                                            temp.XValueType = ChartValueTypes.Auto;
                                            temp.ZIndex = !isColumnY1 ? legend-- : legend++;
                                            i = temp;
                                        }
                                        else
                                        {
                                            DataSeries temp = new DataSeries();
                                            temp.Tag = fName;
                                            temp.ToolTipText = "#YValue";
                                            temp.SelectionEnabled = true;
                                            temp.XValueType = ChartValueTypes.Auto;
                                            temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                            i = temp;
                                        }
                                        #endregion
                                    }
                                }
                                else if (!showSecondaryAxis || (y2Stacked && y2Field.Contains(';')))
                                {
                                    if (xFieldType == "DateTime")
                                    {
                                        #region When primary axis and secondary axis values are different or secondary is stacked values are stacked.
                                        if (_y2SeriesType == SeriesType.Area)
                                        {
                                            DataSeries temp = new DataSeries();
                                            temp.Tag = fName;
                                            temp.ToolTipText = "#YValue";
                                            temp.SelectionEnabled = true;
                                            temp.XValueType = ChartValueTypes.Numeric;
                                            temp.ZIndex = !isColumnY1 ? legend-- : legend++;
                                            i = temp;
                                        }
                                        else
                                        {
                                            DataSeries temp = new DataSeries();
                                            temp.Tag = fName;
                                            temp.ToolTipText = "#YValue";
                                            temp.SelectionEnabled = true;
                                            temp.XValueType = ChartValueTypes.Numeric;
                                            temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                            i = temp;
                                        }
                                        #endregion
                                    }
                                    else if (_y2SeriesType == SeriesType.Area)
                                    {
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Auto;
                                        temp.ZIndex = !isColumnY1 ? legend-- : legend++;
                                        i = temp;
                                    }
                                    else
                                    {
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Auto;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                    }
                                }
                                else if (!y2Stacked && showSecondaryAxis)
                                {
                                    // Secondary on its own axis and not stacked: ZIndex follows
                                    // isColumnY1 alone, with no Area exception.
                                    if (xFieldType == "DateTime")
                                    {
                                        #region If properties showSecondaryAxis is set and secondary is not stacked.
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Numeric;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                        #endregion
                                    }
                                    else
                                    {
                                        #region If properties showSecondaryAxis is set and secondary is not stacked.
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Auto;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                        #endregion
                                    }
                                }
                                else
                                {
                                    if (xFieldType == "DateTime")
                                    {
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Numeric;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                    }
                                    else
                                    {
                                        DataSeries temp = new DataSeries();
                                        temp.Tag = fName;
                                        temp.ToolTipText = "#YValue";
                                        temp.SelectionEnabled = true;
                                        temp.XValueType = ChartValueTypes.Auto;
                                        temp.ZIndex = !isColumnY1 ? legend++ : legend--;
                                        i = temp;
                                    }
                                }
                            }
                        }
                        if (_displayMode == dMode.View2D.ToString())
                        {
                            i.Bevel = false;
                        }
                        // aY2 is added with the first secondary series. The first grid of aY1 is
                        // hidden so only one set of grid lines is drawn.
                        if (showSecondaryAxis)
                        {
                            // Series and axis are both marked Secondary; the Contains test keeps
                            // aY2 from being added again for the second and later fields.
                            i.AxisYType = AxisTypes.Secondary;
                            aY2.AxisType = AxisTypes.Secondary;
                            if (!chart.AxesY.Contains(aY2))
                                chart.AxesY.Add(aY2);
                            if (aY1.Grids.Count > 0)
                                aY1.Grids[0].Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // Without a secondary axis the series go on the primary side through
                            // aY3, which gets the same yAxisFormat as aY1 and is likewise added
                            // only once.
                            i.AxisYType = AxisTypes.Primary;
                            aY3.AxisType = AxisTypes.Primary;
                            if (!string.IsNullOrEmpty(yAxisFormat))
                                aY3.ValueFormatString = yAxisFormat.Replace(';', ',');
                            if (!chart.AxesY.Contains(aY3))
                                chart.AxesY.Add(aY3);
                        }
                        #region Rendering Style
                        // No secondary axis, 2D: the base type applies, a single-field
                        // Column/Column or Bar/Bar secondary becomes stacked, and y2Stacked then
                        // overrides with the stacked form of Column, Area or Bar. In 3D only
                        // y2Stacked matters, and a stacked type other than those three leaves
                        // RenderAs unset.
                        if (!showSecondaryAxis)
                        {
                            if (_displayMode == dMode.View2D.ToString())
                            {
                                i.RenderAs = GetSeriesType(_y2SeriesType);
                                if (_ySeriesType == SeriesType.Column && _y2SeriesType == SeriesType.Column && y2F.Count() == 1)
                                    i.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                                if (_ySeriesType == SeriesType.Bar && _y2SeriesType == SeriesType.Bar && y2F.Count() == 1)
                                    i.RenderAs = GetSeriesType(SeriesType.StackedBar);
                                if (y2Stacked)
                                {
                                    if (_y2SeriesType == SeriesType.Column)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                                    else if (_y2SeriesType == SeriesType.Area)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedArea);
                                    else if (_y2SeriesType == SeriesType.Bar)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedBar);
                                }
                            }
                            else
                            {
                                if (!y2Stacked)
                                {
                                    i.RenderAs = GetSeriesType(_y2SeriesType);
                                }
                                else
                                {
                                    if (_y2SeriesType == SeriesType.Column)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                                    else if (_y2SeriesType == SeriesType.Area)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedArea);
                                    else if (_y2SeriesType == SeriesType.Bar)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedBar);
                                }
                            }
                        }
                        else
                        {
                            // With a secondary axis, the 2D single-field stacking also needs the
                            // primary to be stacked. In 3D, a stacked secondary of another type
                            // ends with an error after earlier secondary series have already been
                            // added.
                            if (_displayMode == dMode.View2D.ToString())
                            {
                                i.RenderAs = GetSeriesType(_y2SeriesType);
                                if (_ySeriesType == SeriesType.Column && _y2SeriesType == SeriesType.Column && y2F.Count() == 1 && stacked)
                                    i.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                                if (_ySeriesType == SeriesType.Bar && _y2SeriesType == SeriesType.Bar && y2F.Count() == 1 && stacked)
                                    i.RenderAs = GetSeriesType(SeriesType.StackedBar);
                                if (y2Stacked)
                                {
                                    if (_y2SeriesType == SeriesType.Column)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                                    else if (_y2SeriesType == SeriesType.Area)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedArea);
                                    else if (_y2SeriesType == SeriesType.Bar)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedBar);
                                }
                            }
                            else
                            {
                                if (!y2Stacked)
                                {
                                    i.RenderAs = GetSeriesType(_y2SeriesType);
                                }
                                else
                                {
                                    if (_y2SeriesType == SeriesType.Column)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                                    else if (_y2SeriesType == SeriesType.Area)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedArea);
                                    else if (_y2SeriesType == SeriesType.Bar)
                                        i.RenderAs = GetSeriesType(SeriesType.StackedBar);
                                    else
                                    {
                                        errorText = new TextBlock();
                                        errorText.FontSize = 11;
                                        _grid.Children.Add(errorText);
                                        errorText.VerticalAlignment = VerticalAlignment.Top;
                                        errorText.HorizontalAlignment = HorizontalAlignment.Left;
                                        errorText.FontWeight = FontWeights.Bold;
                                        errorText.Text = "Error: Stacked " + _y2SeriesType + " charts are not supported.";
                                        chart.Visibility = Visibility.Collapsed;
                                        return;
                                    }
                                }
                            }
                        }
                        #endregion
                        chart.Series.Add(i);
                        // t is the point count of the first series right now, for example 12 when
                        // the first primary series has twelve points; it goes in the slot where
                        // the primary loop passes 0.
                        double t = (chart.Series[0].DataPoints).Count;
                        AddDataPoints(f, y2Aggregation, y2Accumulate, i.DataPoints, false, t, 0);
                    }
                    #endregion
                }
            }
            #endregion
            #region Logic to reset zIndex of all series based on type to let all series be rendered properly.
            // ZIndex values from the loops are overridden here when the chart is not 3D. Both
            // queries are lazy, so each Count(), ElementAt and foreach reads chart.Series again
            // with its current AxisYType values.
            if (!chart.View3D)
            {
                var yPrimarySeries = chart.Series.Where(o => o.AxisYType == AxisTypes.Primary);
                var ySecondSeries = chart.Series.Where(o => o.AxisYType == AxisTypes.Secondary);
                int zTemp = 0;
                #region Handling legend of Line chart.
                // Line-type primaries get 0, -1, -2, … in series order, and zTemp keeps the last
                // value: three series give 0, -1, -2 and zTemp -2. Without a secondary axis the
                // secondary series are marked Primary as well and join the same numbering.
                if (_ySeriesType == SeriesType.Line || _ySeriesType == SeriesType.Spline || _ySeriesType == SeriesType.StepLine)
                {
                    for (int zIndexCounter = 0; zIndexCounter < yPrimarySeries.Count(); zIndexCounter++)
                    {
                        yPrimarySeries.ElementAt(zIndexCounter).ZIndex = -1 * zIndexCounter;
                        zTemp = -1 * zIndexCounter;
                    }
                }
                #endregion
                #region Handling legend of Column and Column when both primary & secondary have column or Bar and Bar when both primary & secondary have Bar.
                // Matching Column/Column or Bar/Bar charts put every series on both axes at ZIndex
                // 0, undoing the values set above.
                if ((_ySeriesType == SeriesType.Column && _y2SeriesType == SeriesType.Column) || (_ySeriesType == SeriesType.Bar && _y2SeriesType == SeriesType.Bar))
                {
                    foreach (DataSeries d in yPrimarySeries)
                        d.ZIndex = 0;
                    foreach (DataSeries d in ySecondSeries)
                        d.ZIndex = 0;
                }
                #endregion
                #region Handling legend of Line and Column all series should be shown with column type as column should start from 0.
                // With a Line primary and a Column secondary, each secondary-axis series goes one
                // below the lowest line, e.g. -3 after 0, -1, -2. Without a secondary axis
                // ySecondSeries is empty and nothing changes.
                if ((_ySeriesType == SeriesType.Line) && (_y2SeriesType == SeriesType.Column))
                {
                    foreach (DataSeries d in ySecondSeries)
                        d.ZIndex = zTemp - 1;
                }
                #endregion
            }
            #endregion
            // Titles are set only for non-empty labels, and aY2's title also needs
            // showSecondaryAxis.
            if (showSecondaryAxis && !string.IsNullOrEmpty(y2AxisLabel))
            {
                aY2.Title = y2AxisLabel;
            }
            if (!string.IsNullOrEmpty(xAxisLabel) && _ySeriesType != SeriesType.Pie && chart.AxesX.Count > 0)
                aX.Title = xAxisLabel;
            // Without a secondary axis both aY1 and aY3 get the primary label; with one, only aY1
            // gets it and aY2 uses y2AxisLabel.
            if (!string.IsNullOrEmpty(yAxisLabel) && _ySeriesType != SeriesType.Pie && chart.AxesY.Count > 0 && !showSecondaryAxis)
            {
                aY3.Title = yAxisLabel;
                aY1.Title = yAxisLabel;
            }
            if (!string.IsNullOrEmpty(yAxisLabel) && _ySeriesType != SeriesType.Pie && chart.AxesY.Count > 0 && showSecondaryAxis)
                aY1.Title = yAxisLabel;
            if (showSecondaryAxis && !string.IsNullOrEmpty(y2AxisFormat))
                aY2.ValueFormatString = y2AxisFormat.Replace(';', ',');
            #region Handling Axis for Datetime type.
            // Everything in this block, including the aY2 interval, the point-width rule and the
            // placeholder series, runs only for a DateTime X field on a non-Pie chart that has an
            // X axis.
            if (xFieldType == "DateTime" && _ySeriesType != SeriesType.Pie && chart.AxesX.Count > 0)
            {
                // The tick unit and step on aX come from myPeriod; the same pair also drives the
                // range and placeholder steps below.
                aX.IntervalType = myPeriod.IntervalType;
                aX.Interval = myPeriod.Interval;
                if (!string.IsNullOrEmpty(xAxisDateFormat))
                    aX.ValueFormatString = xAxisDateFormat.Replace(";", ",");
                // Only a configured period fixes the range: the minimum is the start of the
                // previous period, and the maximum depends on lastKey, EndDate and the last point
                // of the first series.
                if (!string.IsNullOrEmpty(xAxisDatePeriod))
                {
                    aX.AxisMinimum = (DateTime)myPeriod.GetPreviousPeriod();
                    // When EndDate equals the fixed DateTime in this test, no maximum is set and
                    // the library chooses it.
                    if (!string.IsNullOrEmpty(myPeriod.EndDate.ToString()) && myPeriod.EndDate != new DateTime(1900, 01, 01))
                    {
                        // With lastKey left at MinValue, the maximum is derived from the X value
                        // of the last point in chart.Series[0]. If that series is missing or has
                        // no points, the branch further down is used.
                        if (lastKey == DateTime.MinValue)
                        {
                            if (chart.Series.Count > 0 && chart.Series[0].DataPoints.Count > 0)
                            {

                                // A last point after EndDate pushes the axis one interval past
                                // that point, adding days or months as IntervalType says.
                                if (Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue) > myPeriod.EndDate)
                                {
                                    if (myPeriod.IntervalType == IntervalTypes.Days)
                                        aX.AxisMaximum = (Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue)).AddDays(myPeriod.Interval);
                                    else
                                        aX.AxisMaximum = (Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue)).AddMonths(myPeriod.Interval);
                                }
                                else if (Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue) < myPeriod.EndDate)
                                {
                                    // A last point before EndDate in EndDate's month and on an
                                    // earlier day also gets one interval past the point.
                                    if (Convert.ToDateTime((chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue)).Month == myPeriod.EndDate.Month && Convert.ToDateTime((chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue)).Day < myPeriod.EndDate.Day)
                                    {
                                        if (myPeriod.IntervalType == IntervalTypes.Days)
                                            aX.AxisMaximum = (Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue)).AddDays(myPeriod.Interval);
                                        else
                                            aX.AxisMaximum = (Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue)).AddMonths(myPeriod.Interval);
                                    }
                                    else
                                    {
                                        // Otherwise the month gap is 12 * (EndDate.Year -
                                        // last.Year) + EndDate.Month - last.Month. For example, a
                                        // last point in November and an EndDate in February of the
                                        // next year give 12 + 2 - 11 = 3.
                                        if ((12 * (myPeriod.EndDate.Year - Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue).Year) + myPeriod.EndDate.Month) - Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue).Month >= 1)
                                        {
                                            // With a gap of a month or more and an earlier day,
                                            // the maximum is EndDate plus one interval, moved to
                                            // the last point's day and clamped to that month's
                                            // length: day 31 in a 30-day month becomes 30. The
                                            // date is built as Year-Month-Day text and parsed with
                                            // Convert.ToDateTime.
                                            if (Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue).Day < myPeriod.EndDate.Day)
                                            {
                                                if (myPeriod.IntervalType == IntervalTypes.Days)
                                                    aX.AxisMaximum = Convert.ToDateTime((myPeriod.EndDate.AddDays(myPeriod.Interval)).Year + "-" + (myPeriod.EndDate.AddDays(myPeriod.Interval)).Month + "-" + Math.Min((Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue)).Day, DateTime.DaysInMonth((myPeriod.EndDate.AddDays(myPeriod.Interval)).Year, (myPeriod.EndDate.AddDays(myPeriod.Interval)).Month)));
                                                else
                                                    aX.AxisMaximum = Convert.ToDateTime((myPeriod.EndDate.AddMonths(myPeriod.Interval)).Year + "-" + (myPeriod.EndDate.AddMonths(myPeriod.Interval)).Month + "-" + Math.Min((Convert.ToDateTime(chart.Series[0].DataPoints[chart.Series[0].DataPoints.Count - 1].XValue)).Day, DateTime.DaysInMonth((myPeriod.EndDate.AddMonths(myPeriod.Interval)).Year, (myPeriod.EndDate.AddMonths(myPeriod.Interval)).Month)));
                                            }
                                            else
                                            {
                                                // If the last point's day is on or after EndDate's
                                                // day, the maximum is EndDate itself.
                                                aX.AxisMaximum = myPeriod.EndDate;
                                            }
                                        }
                                        else
                                        {
                                            // A gap under one month here means the same day as
                                            // EndDate at an earlier time, so the maximum is
                                            // EndDate plus one interval.
                                            if (myPeriod.IntervalType == IntervalTypes.Days)
                                                aX.AxisMaximum = myPeriod.EndDate.AddDays(myPeriod.Interval);
                                            else
                                                aX.AxisMaximum = myPeriod.EndDate.AddMonths(myPeriod.Interval);
                                        }
                                    }
                                }
                                else
                                {
                                    // A last point exactly at EndDate ends the axis there.
                                    aX.AxisMaximum = myPeriod.EndDate;
                                }
                            }
                            else
                            {
                                // If there is no series or the first has no points, the
                                // maximum is EndDate plus one interval, in days or in months
                                // according to IntervalType.
                                if (myPeriod.IntervalType == IntervalTypes.Days)
                                    aX.AxisMaximum = myPeriod.EndDate.AddDays(myPeriod.Interval);
                                else
                                    aX.AxisMaximum = myPeriod.EndDate.AddMonths(myPeriod.Interval);
                            }
                        }
                        else if (lastKey > DateTime.MinValue)
                        {
                            // A set lastKey takes precedence and becomes the maximum directly.
                            aX.AxisMaximum = lastKey;
                        }
                        else
                        {
                            aX.AxisMaximum = myPeriod.EndDate;
                        }
                    }
                }
                // Secondary values are read from the series after the first trimmedFields.Count()
                // entries. For example, _yField "A;B" with one secondary series reads series 2
                // only, and aY2's interval is computed from those values.
                if (!string.IsNullOrEmpty(y2Field) && chart.Series.Count > 1)
                {
                    if (_yField[_yField.Length - 1] == ';')
                        _yField = _yField.Remove(_yField.Length - 1);
                    string[] trimmedFields = _yField.Split(';');
                    allValues = new List<double>();
                    for (int processing = trimmedFields.Count(); processing < chart.Series.Count; processing++)
                    {
                        foreach (DataPoint d in chart.Series[processing].DataPoints)
                        {
                            allValues.Add(d.YValue);
                        }
                    }
                    SetAxisInterval(aY2, allValues);
                }
                // DataPointWidth returns to automatic (NaN) on each call and becomes 4 when any
                // enabled series has only one or two points; a series whose Enabled is null does
                // not count.
                chart.DataPointWidth = double.NaN;
                foreach (DataSeries d in chart.Series)
                {
                    if (d.Enabled.GetValueOrDefault() && d.Enabled != null)
                    {
                        if (d.DataPoints.Count != 0 && d.DataPoints.Count <= 2)
                            chart.DataPointWidth = 4;
                    }
                }
                // When neither value list holds anything, a placeholder series is built and "No
                // Data Available" is shown. The placeholder is disabled, hidden from the legend
                // and holds one empty point per interval, running from the previous period's start
                // through EndDate.
                if ((allValues1 == null || allValues1.Count == 0) && (allValues == null || allValues.Count == 0))
                {
                    if (xFieldType == "DateTime")
                    {
                        DateTime sDate = myPeriod.GetPreviousPeriod();
                        DataSeries fs = new DataSeries();
                        fs.XValueType = ChartValueTypes.Numeric;
                        // The do-while always adds at least one point. For example, with a monthly
                        // interval of 1 and a start three months before EndDate, points go at the
                        // start and at +1, +2 and +3 months, the last equal to EndDate, and the
                        // loop then stops.
                        do
                        {
                            DataPoint df = new DataPoint();
                            df.ShowInLegend = false;
                            df.XValue = sDate;
                            if (myPeriod.IntervalType == IntervalTypes.Days)
                                sDate = sDate.AddDays(myPeriod.Interval);
                            else
                                sDate = sDate.AddMonths(myPeriod.Interval);
                            fs.DataPoints.Add(df);
                        } while (sDate <= myPeriod.EndDate);
                        fs.Enabled = false;
                        // This name is how the legend code below recognises the placeholder and
                        // leaves it out.
                        fs.Name = "defaultBlankS";
                        fs.ShowInLegend = false;
                        chart.Series.Add(fs);
                    }
                    totText.Visibility = Visibility.Visible;
                    totText.VerticalAlignment = VerticalAlignment.Center;
                    totText.Text = "No Data Available";
                }
            }
            else if (_ySeriesType == SeriesType.Pie)
            {
                // Pie charts skip the axis block, so only the empty-data message is handled here;
                // allValues1 was filled from the pie series like any other primary.
                if ((allValues1 == null || allValues1.Count == 0) && (allValues == null || allValues.Count == 0))
                {
                    totText.Visibility = Visibility.Visible;
                    totText.VerticalAlignment = VerticalAlignment.Center;
                    totText.Text = "No Data Available";
                }
            }
            #endregion
            // Adding of custom legend.
            if (!(_ySeriesType == SeriesType.Pie))
            {
                // Series names are collected so the check below can tell whether the placeholder
                // series was added.
                List<string> showLegendCheck = new List<string>();
                foreach (DataSeries d in chart.Series)
                {
                    showLegendCheck.Add(d.Name);
                }

                // showCheck stays false until a custom legend has been built; after that, later
                // calls take the else branch and reuse the existing legend instead of building
                // another.
                if (_ySeriesType != SeriesType.Pie && !showCheck)
                {
                    // One series, or a single primary field with only the placeholder beside it,
                    // gets no legend at all: every built-in entry is hidden and showCheck stays
                    // false.
                    if (chart.Series.Count == 1 || (!_yField.Contains(';') && showLegendCheck.Contains("defaultBlankS")))
                    {
                        showCheck = false;
                        foreach (DataSeries d in chart.Series)
                        {
                            d.ShowInLegend = false;
                        }
                    }
                    else
                    {
                        // Each shown series gets its own horizontal WrapPanel holding, in order,
                        // an optional check box and a spacer, a symbol, and the label. The reuse
                        // branch further down depends on this child order.
                        WrapPanel wrapOuter = new WrapPanel() { HorizontalAlignment = HorizontalAlignment.Center, Orientation = Orientation.Horizontal };
                        int count = 0;
                        foreach (DataSeries d in chart.Series)
                        {
                            // The untagged placeholder series has no legend entry.
                            if (d.Name == "defaultBlankS")
                                continue;
                            WrapPanel wrap1 = new WrapPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(6) };
                            d.ShowInLegend = false;
                            // Check boxes appear only when there are several series. The Tag joins
                            // the series Tag and its axis type with '+', so a series tagged Amount
                            // on the secondary axis gives "Amount+Secondary"; the box is wired to
                            // chkLegend_Checked and chkLegend_Unchecked.
                            if (chart.Series.Count > 1)
                            {
                                CheckBox chk = new CheckBox();
                                chk.Tag = d.Tag + "+" + d.AxisYType;
                                chk.IsChecked = true;
                                chk.Checked += new RoutedEventHandler(chkLegend_Checked);
                                chk.Unchecked += new RoutedEventHandler(chkLegend_Unchecked);
                                wrap1.Children.Add(chk);
                                wrap1.Children.Add(new TextBlock() { Text = " " });
                            }
                            // Colors go by entry position, not by series. Positions 0 to 4 have
                            // one color for Line and Spline series and another for all other
                            // types; positions 5 to 14 have one color each, and positions from 15
                            // on get no color assigned.
                            SolidColorBrush tempColor = new SolidColorBrush();
                            switch (count)
                            {
                                case 0:
                                    if (d.RenderAs == RenderAs.Line || d.RenderAs == RenderAs.Spline)
                                        tempColor.Color = "#29558C".ToColor().Value;
                                    else
                                        tempColor.Color = "#4386d8".ToColor().Value;
                                    break;
                                case 1:
                                    if (d.RenderAs == RenderAs.Line || d.RenderAs == RenderAs.Spline)
                                        tempColor.Color = "#A56518".ToColor().Value;
                                    else
                                        tempColor.Color = "#ff9a2e".ToColor().Value;
                                    break;
                                case 2:
                                    if (d.RenderAs == RenderAs.Line || d.RenderAs == RenderAs.Spline)
                                        tempColor.Color = "#8C2C29".ToColor().Value;
                                    else
                                        tempColor.Color = "#db443f".ToColor().Value;
                                    break;
                                case 3:
                                    if (d.RenderAs == RenderAs.Line || d.RenderAs == RenderAs.Spline)
                                        tempColor.Color = "#6B8631".ToColor().Value;
                                    else
                                        tempColor.Color = "#a8d44f".ToColor().Value;
                                    break;
                                case 4:
                                    if (d.RenderAs == RenderAs.Line || d.RenderAs == RenderAs.Spline)
                                        tempColor.Color = "#523C73".ToColor().Value;
                                    else
                                        tempColor.Color = "#8560b3".ToColor().Value;
                                    break;
                                case 5:
                                    tempColor.Color = "#3cbfe3".ToColor().Value;
                                    break;
                                case 6:
                                    tempColor.Color = "#AFD8F8".ToColor().Value;
                                    break;
                                case 7:
                                    tempColor.Color = "#008E8E".ToColor().Value;
                                    break;
                                case 8:
                                    tempColor.Color = "#8BBA00".ToColor().Value;
                                    break;
                                case 9:
                                    tempColor.Color = "#FABD0F".ToColor().Value;
                                    break;
                                case 10:
                                    tempColor.Color = "#FA6E46".ToColor().Value;
                                    break;
                                case 11:
                                    tempColor.Color = "#9D080D".ToColor().Value;
                                    break;
                                case 12:
                                    tempColor.Color = "#A186BE".ToColor().Value;
                                    break;
                                case 13:
                                    tempColor.Color = "#CC6600".ToColor().Value;
                                    break;
                                case 14:
                                    tempColor.Color = "#FDC689".ToColor().Value;
                                    break;
                            }
                            // count rises only for entries actually shown, because the placeholder
                            // was skipped earlier, so it never takes a color position.
                            count++;
                            // The symbol follows the render type: a triangle for areas, an 8x8
                            // square for columns and bars, a bar with an open circle for Line and
                            // StepLine, a filled circle for Point, and a bar with an open square
                            // for Spline. The other listed types get no symbol.
                            switch (d.RenderAs)
                            {
                                case RenderAs.Area:
                                case RenderAs.StackedArea:
                                    Polygon p = new Polygon() { Margin = new Thickness(0, 3, 0, 0), Fill = tempColor };
                                    p.Points.Add(new System.Windows.Point() { X = 0, Y = 8 });
                                    p.Points.Add(new System.Windows.Point() { X = 4, Y = 0 });
                                    p.Points.Add(new System.Windows.Point() { X = 8, Y = 8 });
                                    wrap1.Children.Add(p);
                                    break;
                                case RenderAs.Column:
                                case RenderAs.Bar:
                                case RenderAs.StackedColumn:
                                case RenderAs.StackedBar:
                                    Grid g = new Grid() { Height = 8, Width = 8, Background = tempColor };
                                    wrap1.Children.Add(g);
                                    break;
                                case RenderAs.Line:
                                case RenderAs.StepLine:
                                    Canvas cor = new Canvas() { Width = 20 };
                                    Rectangle r = new Rectangle { Height = 3, Width = 17, Fill = tempColor, Margin = new Thickness(0, 7, 0, 0) };
                                    Ellipse e = new Ellipse() { Height = 8, Width = 8, Stroke = tempColor, Fill = new SolidColorBrush(Colors.White), Margin = new Thickness(4.5, 4.5, 0, 0) };
                                    cor.Children.Add(r);
                                    cor.Children.Add(e);
                                    wrap1.Children.Add(cor);
                                    break;
                                case RenderAs.Point:
                                    Ellipse en = new Ellipse() { Height = 8, Width = 8, Fill = tempColor };
                                    wrap1.Children.Add(en);
                                    break;
                                case RenderAs.Spline:
                                    Canvas cor1 = new Canvas() { Width = 20 };
                                    Rectangle r1 = new Rectangle { Height = 3, Width = 17, Fill = tempColor, Margin = new Thickness(0, 7, 0, 0) };
                                    Rectangle r2 = new Rectangle { Height = 8, Width = 8, Stroke = tempColor, Fill = new SolidColorBrush(Colors.White), Margin = new Thickness(4.5, 4.5, 0, 0) };
                                    cor1.Children.Add(r1);
                                    cor1.Children.Add(r2);
                                    wrap1.Children.Add(cor1);
                                    break;
                                case RenderAs.Pie:
                                case RenderAs.Doughnut:
                                case RenderAs.StackedColumn100:
                                case RenderAs.StackedBar100:
                                case RenderAs.StackedArea100:
                                case RenderAs.Bubble:
                                    break;
                            }
                            // Line-type labels get one leading space and the others two; an empty
                            // Tag shows as "(Empty)", in 10-point Arial.
                            if (d.RenderAs == RenderAs.Spline || d.RenderAs == RenderAs.Line || d.RenderAs == RenderAs.StepLine)
                            {
                                TextBlock text = new TextBlock() { Text = " " + (string.IsNullOrEmpty(d.Tag.ToString()) ? "(Empty)" : d.Tag), TextWrapping = TextWrapping.Wrap, FontFamily = new FontFamily("Arial"), Foreground = new SolidColorBrush("#4A4A4A".ToColor().Value), FontStyle = FontStyles.Normal, FontWeight = FontWeights.Normal, FontSize = 10, VerticalAlignment = VerticalAlignment.Center };
                                wrap1.Children.Add(text);
                            }
                            else
                            {
                                TextBlock text = new TextBlock() { Text = "  " + (string.IsNullOrEmpty(d.Tag.ToString()) ? "(Empty)" : d.Tag), TextWrapping = TextWrapping.Wrap, FontFamily = new FontFamily("Arial"), Foreground = new SolidColorBrush("#4A4A4A".ToColor().Value), FontStyle = FontStyles.Normal, FontWeight = FontWeights.Normal, FontSize = 10, VerticalAlignment = VerticalAlignment.Center };
                                wrap1.Children.Add(text);
                            }
                            wrapOuter.Children.Add(wrap1);
                        }
                        DropShadowEffect kd = new DropShadowEffect() { BlurRadius = 7, Color = Colors.Gray, Direction = 300, ShadowDepth = 5 };
                        // The legend box is white, bordered and shadowed, and sits in the wide
                        // middle column of a 0.01/0.97/0.02 star split. That grid is ten units
                        // narrower than the control and goes into row 1 of _grid.
                        Grid g1 = new Grid() { Width = base.Width - 10, VerticalAlignment = VerticalAlignment.Bottom, Margin = new Thickness(0, 0, 0, 9) };
                        g1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.01, GridUnitType.Star) });
                        g1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.97, GridUnitType.Star) });
                        g1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.02, GridUnitType.Star) });
                        g1.RowDefinitions.Add(new RowDefinition());
                        Border b1 = new Border() { VerticalAlignment = VerticalAlignment.Bottom, HorizontalAlignment = HorizontalAlignment.Center, Child = wrapOuter, Effect = kd, BorderThickness = new Thickness(1), BorderBrush = new SolidColorBrush(Colors.LightGray), Background = new SolidColorBrush(Colors.White) };
                        Grid.SetRow(b1, 0);
                        Grid.SetColumn(b1, 1);
                        g1.Children.Add(b1);
                        Grid.SetRow(g1, 1);
                        _grid.Children.Add(g1);
                        // From here on, later calls take the reuse branch instead of building a
                        // second legend.
                        showCheck = true;
                    }
                }
                else
                {

                    // Reuse path: the legend is read back as _grid.Children[2], then its Border,
                    // then the WrapPanel, so it depends on the order in which children were added
                    // to _grid. Any failure along this chain is swallowed and the legend is left
                    // as it is.
                    if (_grid.Children.Count > 1)
                    {
                        try
                        {
                            Grid g = _grid.Children[2] as Grid;
                            Border B = g.Children[0] as Border;
                            WrapPanel wr = B.Child as WrapPanel;
                            if (chart.Series.Count > 1)
                            {
                                try
                                {
                                    // For each entry whose check box is unchecked, the label at
                                    // child index 3 (check box, spacer, symbol, label) is trimmed.
                                    // Every series with that Tag is then disabled, so series the
                                    // user switched off stay off after the rebuild.
                                    foreach (WrapPanel w1 in wr.Children)
                                    {
                                        foreach (var d in w1.Children)
                                        {
                                            try
                                            {
                                                // Children that are not check boxes give null here;
                                                // the exception from reading IsChecked is caught by
                                                // the innermost handler, so only check boxes reach
                                                // the test.
                                                CheckBox chk = d as CheckBox;
                                                if ((bool)!(chk.IsChecked) && chk.IsChecked != null)
                                                {
                                                    var dataS = (w1.Children[3] as TextBlock).Text.Trim();
                                                    var dataSer = from t in chart.Series where t.Tag.ToString() == dataS select t;
                                                    foreach (DataSeries d1 in dataSer)
                                                        d1.Enabled = false;
                                                }
                                            }
                                            catch
                                            { }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // The custom legend takes the place of Visifire's own, so every series
                            // is hidden from the built-in legend.
                            foreach (DataSeries d in chart.Series)
                            {
                                d.ShowInLegend = false;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else if (_ySeriesType == SeriesType.Pie)
            {
                // Existing legends are copied to a list before removal, so chart.Legends is never
                // changed while it is being enumerated.
                List<Legend> hardLegend = new List<Legend>();
                foreach (Legend l in chart.Legends)
                    hardLegend.Add(l);
                for (int z = 0; z < hardLegend.Count; z++)
                {
                    chart.Legends.Remove(hardLegend[z]);
                }
                // A new legend outside the plot area is enabled by showLegend and placed by
                // legendPos; any other legendPos value keeps the default alignment.
                Legend legd = new Legend() { Enabled = showLegend, DockInsidePlotArea = false };
                switch (legendPos)
                {
                    case LegendPos.Bottom:
                        legd.HorizontalAlignment = HorizontalAlignment.Center;
                        legd.VerticalAlignment = VerticalAlignment.Bottom;
                        break;
                    case LegendPos.Top:
                        legd.HorizontalAlignment = HorizontalAlignment.Center;
                        legd.VerticalAlignment = VerticalAlignment.Top;
                        break;
                    case LegendPos.Left:
                        legd.HorizontalAlignment = HorizontalAlignment.Left;
                        legd.VerticalAlignment = VerticalAlignment.Center;
                        break;
                    case LegendPos.Right:
                        legd.HorizontalAlignment = HorizontalAlignment.Right;
                        legd.VerticalAlignment = VerticalAlignment.Center;
                        break;
                    default:
                        break;
                }
                // Clicks on the pie legend are routed to legend_MouseLeftButtonDown.
                legd.MouseLeftButtonDown += new EventHandler<LegendMouseButtonEventArgs>(legend_MouseLeftButtonDown);
                chart.Legends.Add(legd);
            }
            else
            {
                foreach (DataSeries d in chart.Series)
                {
                    d.ShowInLegend = false;
                }
            }
            // Bar charts tilt the Y-axis labels to -30 degrees: on aY3 when secondary series share
            // the primary axis, otherwise on both aY1 and aY2.
            if (_ySeriesType == SeriesType.Bar)
            {
                if (!string.IsNullOrEmpty(y2Field) && !showSecondaryAxis)
                {
                    aY3.AxisLabels = new AxisLabels();
                    aY3.AxisLabels.Angle = -30;
                }
                else
                {
                    aY1.AxisLabels = new AxisLabels();
                    aY1.AxisLabels.Angle = -30;
                    aY2.AxisLabels = new AxisLabels();
                    aY2.AxisLabels.Angle = -30;
                }
            }
            #endregion
        }
    }
}
