/*
 * Turns the XML items in chartItems into Visifire data points for one series, keying each item by
 * an x-axis string and combining its y-field text through AggregateData. X keys come from date,
 * number or text attributes according to xFieldType; dates are mapped to a period start through
 * TreeChartPeriod and cut off at myPeriod.EndDate. The per-key totals may then be averaged and
 * turned into running sums before they take one of three routes. Date axes get DateTime points
 * padded across gaps and period edges. Pie charts get labelled slices plus a total in totText or
 * the chart titles. Other axes get ordered category points or go to Plot2Series. The method writes
 * the shared fields totalCount, maxVal and firstSeries, and each point it creates sends its x
 * value to SendFilter when clicked.
 */
using VALLEMEX.WebParts.Common;
#region Packages
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using Visifire.Charts;
using System.Globalization;
using System.Windows.Browser;
using Visifire.Commons;
using System.Windows.Interop;
using VALLEMEX.WebParts.TreeChart;

#endregion
namespace VALLEMEX.WebParts.TreeChartWebPart
{
	/// <summary>
	/// A combined data webpart control for the chart
	/// </summary>
    public partial class LayoutRoot : CombinedDataWebPartControl
    {
        /// <summary>
        /// A method for adding data points
        /// </summary>
        /// <param name="field">The field to use</param>
        /// <param name="aggregation">The type of aggregation</param>
        /// <param name="accumulate">To know if it should accumulate</param>
        /// <param name="points">The collection of data points</param>
        private void AddDataPoints(string field, Aggregation aggregation, bool accumulate, DataPointCollection points, bool fSeries, double prePoints, int sCount)
        {
            #region Variables

            // Per-x-key values passed to AggregateData together with hitCount. The averaging,
            // accumulation and gap-filling steps below rewrite this dictionary. Its final contents
            // feed every output branch and may be stored in firstSeries.
            Dictionary<string, double> runningTotals = new Dictionary<string, double>();
            // Passed to AggregateData under the same keys as runningTotals. The Average step looks
            // up each runningTotals key here, so a key that is missing from this dictionary throws
            // KeyNotFoundException.
            Dictionary<string, double> hitCount = new Dictionary<string, double>();
            Dictionary<string, Dictionary<string, double>> runningTotalsMerge = new Dictionary<string, Dictionary<string, double>>();

            // field2 is the y field. It is used for the attribute lookup, in tooltips, and as the
            // last argument to Plot2Series.
            string field2 = field;
            string columnType = GetColumnType(field2);

            // The current culture drives number parsing, x-key number formatting and tooltip
            // formatting. The same data can therefore produce different keys on different locales,
            // for example "1,234.5" versus "1.234,5".
            System.Globalization.CultureInfo ci = CultureInfo.CurrentCulture;

            #endregion

            #region Calculate aggregations

            // An item must carry an attribute named exactly _xField and be accepted by
            // JoinIncludeItem. For dotted field names, the value read below comes from an
            // attribute whose list part has gone through FormatSharePointListName. This filter,
            // however, still tests the unaltered _xField name.
            var points2 = chartItems.Descendants("Item").Where(item => item.Attribute(_xField) != null && JoinIncludeItem(item));

            foreach (XElement item in points2)
            {
                #region Calculate the xAxisValue
                // xAxisValue stays empty when the attribute is missing, when parsing throws (the
                // catch swallows it), or when a date falls before the start date. Empty keys are
                // dropped in the aggregation step, so any of these cases leaves the item out of
                // the series.
                string xAxisValue = string.Empty;
                DateTime dateValue = DateTime.MinValue;
                try
                {
                    switch (xFieldType)
                    {
                        case "DateTime":
                            // For a dotted name such as "List.Column", only the first two segments
                            // are used. The first segment is passed through
                            // FormatSharePointListName and joined back to the second with a dot to
                            // form the attribute name. DateTime.Parse reads the text using the
                            // current culture.
                            if (_xField.Contains('.'))
                            {
                                string[] dotArray = _xField.Split('.');
                                dateValue = DateTime.Parse(item.Attribute(FormatSharePointListName(dotArray[0]) + "." + dotArray[1]).Value);
                            }
                            else
                            {
                                dateValue = DateTime.Parse(item.Attribute(_xField).Value);
                            }

                            
                            // Compare returns 1 only when StartDate is later than dateValue, so
                            // only dates on or after StartDate get a key. The key is the date
                            // returned by GetPeriodStartDate, formatted with DATE_FORMAT_STRING,
                            // so items that map to the same start date aggregate together.
                            if (DateTime.Compare(TreeChartPeriod.StartDate, dateValue) != 1)
                            {
                                xAxisValue = TreeChartPeriod.GetPeriodStartDate(dateValue).ToString(DATE_FORMAT_STRING);
                            }

                            // A date later than myPeriod.EndDate skips the whole item: continue
                            // applies to the enclosing foreach, not the switch. When EndDate is 1
                            // Jan 1900, this cutoff does not apply.
                            if (DateTime.Compare(dateValue, myPeriod.EndDate) == 1 && myPeriod.EndDate != new DateTime(1900, 1, 1) && !string.IsNullOrEmpty(myPeriod.EndDate.ToString()))
                            {
                                continue;
                            }

                            break;
                        case "Number":

                            if (_xField.Contains('.'))
                            {
                                string[] dotArray = _xField.Split('.');
                                // The value is parsed with NumberStyles.Any and rewritten with
                                // group separators and up to 16 fraction digits. Under en-US,
                                // "1234.50" and "1234.5" both become the key "1,234.5" and so
                                // aggregate together.
                                xAxisValue = string.Format(ci.NumberFormat, "{0:#,0.################}", double.Parse(item.Attribute(FormatSharePointListName(dotArray[0]) + "." + dotArray[1]).Value, NumberStyles.Any));
                            }
                            else
                            {
                                xAxisValue = string.Format(ci.NumberFormat, "{0:#,0.################}", double.Parse(item.Attribute(_xField).Value, NumberStyles.Any));
                            }

                            break;
                        default:
                            
                            if (_xField.Contains('.'))
                            {
                                string[] dotArray = _xField.Split('.');
                                // Text keys are taken verbatim, so values that differ only in case
                                // or spacing stay separate keys.
                                xAxisValue = item.Attribute(FormatSharePointListName(dotArray[0]) + "." + dotArray[1]).Value;
                            }
                            else
                                xAxisValue = item.Attribute(_xField).Value;

                            break;
                    }
                }
                catch { }
                #endregion

                #region Calculate the yAxisValue
                // Raw y text for AggregateData. A missing attribute leaves it empty, because the
                // exception is swallowed below.
                string stringValue = string.Empty;
                try
                {
                    if (field2.Contains('.'))
                    {
                        string[] dotArray = field2.Split('.');
                        stringValue = item.Attribute(FormatSharePointListName(dotArray[0]) + "." + dotArray[1]).Value;
                    }
                    else
                    {
                        stringValue = item.Attribute(field2).Value;
                    }
                }
                catch { }

                #endregion

                #region Aggregate the data
                // With showEmptyValues, an item that has an x key but no y text still reaches
                // AggregateData, with the flag set to true. Without it, both strings must be
                // non-empty. How an empty y string is counted is decided by AggregateData.
                if (showEmptyValues)
                {
                    if (!string.IsNullOrEmpty(xAxisValue))
                    {
                        AggregateData(aggregation, runningTotals, xAxisValue, stringValue, true, hitCount, ci);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(xAxisValue) && !string.IsNullOrEmpty(stringValue))
                    {
                        AggregateData(aggregation, runningTotals, xAxisValue, stringValue, false, hitCount, ci);
                    }
                }
                #endregion
            }
            #endregion

            #region calculate the average
            // Each running total is divided by the hitCount entry for the same key: a total of 30
            // with a count of 4 becomes 7.5. The new dictionary then replaces runningTotals. This
            // happens before accumulation, so accumulated averages are running sums of the per-key
            // averages.
            if (aggregation == VALLEMEX.WebParts.TreeChart.Aggregation.Average)
            {
                Dictionary<string, double> averages = new Dictionary<string, double>();

                foreach (KeyValuePair<string, double> item in runningTotals)
                {
                    averages.Add(item.Key, item.Value / hitCount[item.Key]);
                }
                runningTotals.Clear();
                runningTotals = averages;
            }
            #endregion

            #region Accumulate
            // Turns per-key values into running sums in key order. For example, A=5, B=3, C=2
            // become A=5, B=8, C=10.
            if (accumulate)
            {
                string[] keys;
                if (xFieldType == "DateTime")
                {
                    // Date keys are sorted by default string comparison of their formatted text.
                    // This matches chronological order only when DATE_FORMAT_STRING produces text
                    // that sorts that way.
                    keys = runningTotals.Keys.OrderBy(key => key).ToArray();
                    for (int i = 1; i < keys.Length; i++)
                    {
                        #region Find Data Series Gap Period, fill missing months

                        // When two consecutive keys are more than one day apart, keys are inserted
                        // every myPeriod.Days days. Each inserted key copies keys[i-1], which
                        // already holds its cumulative total from the previous iteration. Example:
                        // 1st = 5 and 4th = 2 with Days = 1 inserts the 2nd and 3rd at 5. Inserted
                        // keys are not in the keys array, so they are never accumulated again.
                        if (myPeriod.IntervalType == IntervalTypes.Days)
                        {
                            TimeSpan dayPeriod = DateTime.Parse(keys[i]) - DateTime.Parse(keys[i - 1]);

                            if (dayPeriod.Days > 1)
                            {
                                DateTime next = DateTime.Parse(keys[i - 1]).AddDays(myPeriod.Days);
                                for (int q = 1; q < dayPeriod.Days; q += Convert.ToInt32(myPeriod.Days))
                                {
                                    if (!runningTotals.ContainsKey(next.ToString(DATE_FORMAT_STRING))) runningTotals.Add(next.ToString(DATE_FORMAT_STRING), runningTotals[keys[i - 1]]);
                                    next = next.AddDays(myPeriod.Days);
                                }
                            }

                        }
                        else
                        {
                            // The month distance ignores the day of month. Jan 2020 to Apr 2020
                            // gives 12*0 + 4 - 1 = 3, so with myPeriod.Months = 1 the loop inserts
                            // Feb and Mar, each carrying the January cumulative value.
                            int monthYearPeriod = 12 * (DateTime.Parse(keys[i]).Year - DateTime.Parse(keys[i - 1]).Year) + DateTime.Parse(keys[i]).Month - DateTime.Parse(keys[i - 1]).Month;
                            if (monthYearPeriod > 1)
                            {
                                DateTime next = DateTime.Parse(keys[i - 1]).AddMonths(myPeriod.Months);
                                for (int q = 1; q < monthYearPeriod; q += Convert.ToInt32(myPeriod.Months))
                                {
                                    if (!runningTotals.ContainsKey(next.ToString(DATE_FORMAT_STRING))) runningTotals.Add(next.ToString(DATE_FORMAT_STRING), runningTotals[keys[i - 1]]);
                                    next = next.AddMonths(myPeriod.Months);
                                }
                            }
                        }
                        #endregion
                        // This runs after the gap filling, so the fill above copied keys[i-1]'s
                        // running sum rather than keys[i]'s. Because keys are visited in sorted
                        // order, each key ends up holding the sum of itself and all earlier keys.
                        runningTotals[keys[i]] += runningTotals[keys[i - 1]];
                    }
                }
                else
                {
                    // Non-date keys are not sorted. The running sum follows the order in which the
                    // dictionary enumerates its keys.
                    keys = runningTotals.Keys.ToArray();

                    for (int i = 1; i < keys.Length; i++)
                    {
                        runningTotals[keys[i]] += runningTotals[keys[i - 1]];
                    }
                } // end of if
            }

            #endregion

            // Reset for this call, then increased by the YValue of each date point, pie slice or
            // category point added below. It feeds the pie "Total" text.
            totalCount = 0;

            int labelMaxLength;
            // maxLabelLength arrives as a string. A failed parse, or a value of zero or less,
            // turns off all label truncation further down.
            bool labelMaxLengthFlag = Int32.TryParse(maxLabelLength, out labelMaxLength);

            // When fSeries is set and sCount is 1, the final totals are kept in firstSeries. When
            // fSeries is not set and the axis is not a date axis, the totals go to Plot2Series
            // with the secondary flyout format. A non-fSeries date series falls through to the
            // date branch below.
            if (fSeries && sCount == 1)
                firstSeries = runningTotals;
            else if(!fSeries && xFieldType != "DateTime")
                Plot2Series(runningTotals, points, y2AxisFlyOutFormat, field2);

            #region Add the DataPoints
            // Gives category points the sequential X positions 1..n.
            int counter = 0;
            if (xFieldType == "DateTime" && _ySeriesType != SeriesType.Pie)
            {
                // Re-keys the totals by DateTime.Parse of each string key, using the current
                // culture. Keys that parse to the same instant keep the first value seen. A key
                // that fails to parse throws here.
                Dictionary<DateTime, double> repos = new Dictionary<DateTime, double>();
                foreach (KeyValuePair<string, double> item in runningTotals)
                {
                    if (!repos.ContainsKey(DateTime.Parse(item.Key))) repos.Add(DateTime.Parse(item.Key), item.Value);
                }


                // Here, unlike the accumulation step, gaps between consecutive dates are filled
                // with 0 rather than a carried value. For example, Jan and Apr with Months = 1
                // gain Feb = 0 and Mar = 0.
                if (showEmptyValues)
                {
                    var ld = from b in repos orderby b.Key select b;

                    int dcounter = 0;
                    // Sorted dates are copied into an array because the loop below adds entries to
                    // repos. Adding to a dictionary while a lazy query over it is being enumerated
                    // would throw InvalidOperationException. Only dates that existed before this
                    // filling act as gap boundaries.
                    DateTime[] dateTimeKeys = new DateTime[ld.Count<KeyValuePair<DateTime, double>>()];
                    foreach (var row in ld)
                    {
                        dateTimeKeys[dcounter] = row.Key;
                        dcounter++;
                    }


                    for (int i = 1; i < dateTimeKeys.Length; i++)
                    {
                        #region Find X-Axis Date Series Gap Period, fill missing months

                        if (myPeriod.IntervalType == IntervalTypes.Days)
                        {
                            TimeSpan dayPeriod = dateTimeKeys[i] - dateTimeKeys[i - 1];

                            if (dayPeriod.Days > 1)
                            {
                                DateTime next = dateTimeKeys[i - 1].AddDays(myPeriod.Days);
                                for (int q = 1; q < dayPeriod.Days; q += Convert.ToInt32(myPeriod.Days))
                                {
                                    if (!repos.ContainsKey(next)) repos.Add(next, 0);
                                    next = next.AddDays(myPeriod.Days);
                                }
                            }

                        }
                        else
                        {
                            int monthPeriod = 12 * (dateTimeKeys[i].Year - dateTimeKeys[i - 1].Year) + dateTimeKeys[i].Month - dateTimeKeys[i - 1].Month;
                            if (monthPeriod > 1)
                            {
                                DateTime next = dateTimeKeys[i - 1].AddMonths(myPeriod.Months);
                                for (int q = 1; q < monthPeriod; q += Convert.ToInt32(myPeriod.Months))
                                {
                                    if (!repos.ContainsKey(next)) repos.Add(next, 0);
                                    next = next.AddMonths(myPeriod.Months);
                                }
                            }
                        }
                        #endregion
                    }
                }

                // sd is a lazy sorted view. ElementAt(0) below reads the earliest date at that
                // moment, including any zeros just inserted.
                var sd = repos.OrderBy(kvp => kvp.Key);
                #region Find X-Axis Date Gap Period, fill missing data for fixed N months

                // Leading padding fills the dates from myPeriod.GetPreviousPeriod() up to the
                // first data date. When GetPreviousPeriod returns 1 Dec 1899, the padding is
                // skipped.
                if (sd.Count<KeyValuePair<DateTime, double>>() > 0)
                {

                    DateTime d1 = sd.ElementAt<KeyValuePair<DateTime, double>>(0).Key;
                    TimeSpan diff = d1.Subtract(myPeriod.GetPreviousPeriod());
                    if (myPeriod != null && xFieldType == "DateTime" && myPeriod.GetPreviousPeriod() != new DateTime(1899, 12, 1))
                    {
                        if (myPeriod.IntervalType == IntervalTypes.Months)
                        {
                            // monthPeriod minus the previous period's month is the month distance
                            // to d1. Example: previous period 2020-01-01, Interval 3, first data
                            // in Oct 2020 gives 10 - 1 = 9 > 3. Apr and Jul are then added at 0,
                            // and the loop stops when d2 reaches Oct.
                            int monthPeriod = 12 * (d1.Year - myPeriod.GetPreviousPeriod().Year) + d1.Month;
                            if (monthPeriod - myPeriod.GetPreviousPeriod().Month > myPeriod.Interval)
                            {
                                DateTime d2 = myPeriod.GetPreviousPeriod().AddMonths(myPeriod.Interval);
                                // d2 always advances, but zeros are added only when
                                // showEmptyValues is set. Without it, the loop just walks the
                                // dates.
                                do
                                {
                                    if (showEmptyValues)
                                        repos.Add(d2, 0);
                                    d2 = d2.AddMonths(myPeriod.Interval);
                                }
                                while (d2 < d1);
                            }
                        }
                        else
                        {
                            // The day case compares the whole-day distance in diff with Interval
                            // and steps d2 by Interval days until it reaches d1.
                            if (diff.TotalDays > myPeriod.Interval)
                            {
                                DateTime d2 = myPeriod.GetPreviousPeriod().AddDays(myPeriod.Interval);
                                do
                                {
                                    if (showEmptyValues)
                                        repos.Add(d2, 0);
                                    d2 = d2.AddDays(myPeriod.Interval);
                                }
                                while (d2 < d1);
                            }
                        }
                    }
                }
                #endregion

                // A lazy, date-ordered view of repos. It is enumerated to create the points, and
                // later legal.Last() re-sorts it to get the latest value for the trailing padding.
                var legal = repos.OrderBy(kvp => kvp.Key);

                foreach (KeyValuePair<DateTime, double> runningTotal in legal)
                {
                    // The click filter receives DateTime.ToString() in the current culture, not
                    // the formatted legend text. A fresh local per iteration makes each handler
                    // capture its own date.
                    string xValue = runningTotal.Key.ToString();
                    #region Create the data point

                    DataPoint dataPoint = new DataPoint
                    {
                        Cursor = System.Windows.Input.Cursors.Hand
                    };

                    // Legend text uses xAxisDateFormat when one is set, and DateTime.ToString()
                    // otherwise.
                    if (xFieldType == "DateTime")
                        if (!string.IsNullOrEmpty(xAxisDateFormat))
                            dataPoint.LegendText = runningTotal.Key.ToString(xAxisDateFormat);
                        else
                            dataPoint.LegendText = runningTotal.Key.ToString();
                    else
                        dataPoint.LegendText = runningTotal.Key.ToString();

                    // Setting a DateTime XValue places the point on a date axis.
                    dataPoint.XValue = runningTotal.Key;
                    dataPoint.YValue = runningTotal.Value;

                    dataPoint.MouseLeftButtonDown += delegate { SendFilter(xValue); };

                    // Tooltips read "date (value)". The date part uses xAxisDateFormat when set.
                    // The value uses yAxisFlyOutFormat for fSeries and y2AxisFlyOutFormat
                    // otherwise, and is shown unformatted when that format is empty.
                    if (!string.IsNullOrEmpty(xAxisDateFormat))
                    {
                        if (fSeries)
                        {
                            if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                dataPoint.ToolTipText = string.Format("{0} ({1})", runningTotal.Key.ToString(xAxisDateFormat), runningTotal.Value.ToString(yAxisFlyOutFormat, ci.NumberFormat));
                            else
                                dataPoint.ToolTipText = string.Format("{0} ({1})", runningTotal.Key.ToString(xAxisDateFormat), runningTotal.Value);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                dataPoint.ToolTipText = string.Format("{0} ({1})", runningTotal.Key.ToString(xAxisDateFormat), runningTotal.Value.ToString(y2AxisFlyOutFormat, ci.NumberFormat));
                            else
                                dataPoint.ToolTipText = string.Format("{0} ({1})", runningTotal.Key.ToString(xAxisDateFormat), runningTotal.Value);
                        }
                    }
                    else
                    {
                        if (fSeries)
                        {
                            if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, runningTotal.Value.ToString(yAxisFlyOutFormat, ci.NumberFormat));
                            else
                                dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, runningTotal.Value);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, runningTotal.Value.ToString(y2AxisFlyOutFormat, ci.NumberFormat));
                            else
                                dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, runningTotal.Value);
                        }
                    }

                    points.Add(dataPoint);
                    #endregion
                    // increment totalCount
                    totalCount += runningTotal.Value;
                }

                // Adjust the date to fill empty spaces between data
                DateTime tempDate = new DateTime();
                // Trailing padding extends the series from the last key toward myPeriod.EndDate.
                // maxVal is taken from runningTotals only, so padding points never raise it.
                if (runningTotals.Count > 0)
                {
                    maxVal = runningTotals.Max(x => x.Value);

                    // Max over the string keys returns the greatest key by string comparison. This
                    // is the latest date only when the key format sorts chronologically. The key
                    // is then converted with Convert.ToDateTime.
                    tempDate = Convert.ToDateTime(runningTotals.Max(x => x.Key));

                    // Padding is skipped when the last key is on or after EndDate, or falls in the
                    // same calendar month number as EndDate in any year. Otherwise the date first
                    // steps one interval past the last key, so that key is not repeated.
                    if (tempDate < myPeriod.EndDate && tempDate.Month != myPeriod.EndDate.Month)
                    {
                        if (myPeriod.IntervalType == IntervalTypes.Days)
                            tempDate = tempDate.AddDays(myPeriod.Interval);
                        else
                            tempDate = tempDate.AddMonths(myPeriod.Interval);

                        // j is never changed, so the non-accumulated padding values below are
                        // always 0. The do-while body runs at least once, so one padding step is
                        // taken even when the first step already reaches or passes EndDate.
                        double j = 0;
                        do
                        {
                            // Without showEmptyValues, the loop still advances tempDate but adds
                            // no points.
                            if (showEmptyValues)
                            {
                                #region Create the data point
                                DataPoint dataPoint = new DataPoint
                                {
                                    Cursor = System.Windows.Input.Cursors.Hand
                                };


                                if (xFieldType == "DateTime")
                                {
                                    if (!string.IsNullOrEmpty(xAxisDateFormat))
                                        dataPoint.LegendText = tempDate.ToString(xAxisDateFormat);
                                    else
                                        dataPoint.LegendText = tempDate.ToString();
                                }
                                else
                                    dataPoint.LegendText = tempDate.ToString();

                                dataPoint.XValue = tempDate;

                                string aTempDate = tempDate.ToString();

                                dataPoint.MouseLeftButtonDown += delegate { SendFilter(aTempDate); };

                                // For Sum, Count and Average with accumulation, padding repeats
                                // the last cumulative value from legal, which keeps the line
                                // level. Every other case uses j. This block runs only when
                                // showEmptyValues is set, so the conditional always yields j and
                                // never NaN.
                                switch (aggregation)
                                {
                                    case Aggregation.Sum:
                                    case Aggregation.Count:
                                    case Aggregation.Average:
                                        if (accumulate)
                                            dataPoint.YValue = legal.Last().Value;
                                        else
                                            dataPoint.YValue = showEmptyValues ? j : Double.NaN;
                                        break;
                                    default:
                                        dataPoint.YValue = showEmptyValues ? j : Double.NaN;
                                        break;
                                }
                                // Padding tooltips show the same value chosen for YValue above.
                                // Here ci is passed as the format provider, which formats numbers
                                // the same way as ci.NumberFormat does in the main loop.
                                if (!string.IsNullOrEmpty(xAxisDateFormat))
                                {
                                    // fSeries selects yAxisFlyOutFormat, and other series use
                                    // y2AxisFlyOutFormat. An empty format prints the raw double.
                                    if (fSeries)
                                    {
                                        switch (aggregation)
                                        {
                                            case Aggregation.Sum:
                                            case Aggregation.Count:
                                            case Aggregation.Average:
                                                if (accumulate)
                                                {
                                                    if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), legal.Last().Value.ToString(yAxisFlyOutFormat, ci));
                                                    else
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), legal.Last().Value);
                                                }
                                                else
                                                {
                                                    if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), j.ToString(yAxisFlyOutFormat, ci));
                                                    else
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), j);
                                                }

                                                break;
                                            default:
                                                if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                                    dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), j.ToString(yAxisFlyOutFormat, ci));
                                                else
                                                    dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), j);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        switch (aggregation)
                                        {
                                            case Aggregation.Sum:
                                            case Aggregation.Count:
                                            case Aggregation.Average:
                                                if (accumulate)
                                                {
                                                    if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), legal.Last().Value.ToString(y2AxisFlyOutFormat, ci));
                                                    else
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), legal.Last().Value);
                                                }
                                                else
                                                {
                                                    if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), j.ToString(y2AxisFlyOutFormat, ci));
                                                    else
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), j);
                                                }

                                                break;
                                            default:
                                                if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                                    dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), j.ToString(y2AxisFlyOutFormat, ci));
                                                else
                                                    dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate.ToString(xAxisDateFormat), j);
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without xAxisDateFormat, tempDate is written with default
                                    // DateTime formatting through string.Format.
                                    if (fSeries)
                                    {
                                        switch (aggregation)
                                        {
                                            case Aggregation.Sum:
                                            case Aggregation.Count:
                                            case Aggregation.Average:
                                                if (accumulate)
                                                {
                                                    if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, legal.Last().Value.ToString(yAxisFlyOutFormat, ci));
                                                    else
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, legal.Last().Value);
                                                }
                                                else
                                                {
                                                    if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, j.ToString(yAxisFlyOutFormat, ci));
                                                    else
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, j);
                                                }

                                                break;
                                            default:
                                                if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                                    dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, j.ToString(yAxisFlyOutFormat, ci));
                                                else
                                                    dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, j);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        switch (aggregation)
                                        {
                                            case Aggregation.Sum:
                                            case Aggregation.Count:
                                            case Aggregation.Average:
                                                if (accumulate)
                                                {
                                                    if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, legal.Last().Value.ToString(y2AxisFlyOutFormat, ci));
                                                    else
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, legal.Last().Value);
                                                }
                                                else
                                                {
                                                    if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, j.ToString(y2AxisFlyOutFormat, ci));
                                                    else
                                                        dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, j);
                                                }
                                                break;
                                            default:
                                                if (!string.IsNullOrEmpty(y2AxisFlyOutFormat))
                                                    dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, j.ToString(y2AxisFlyOutFormat, ci));
                                                else
                                                    dataPoint.ToolTipText = string.Format("{0} ({1})", tempDate, j);
                                                break;
                                        }
                                    }
                                }
                                points.Add(dataPoint);
                                #endregion
                            }
                            // Increment the tempDate

                            if (myPeriod.IntervalType == IntervalTypes.Days)
                                tempDate = tempDate.AddDays(myPeriod.Interval);
                            else
                                tempDate = tempDate.AddMonths(myPeriod.Interval);

                        } while (tempDate < myPeriod.EndDate);
                    }
                }

            }
            else if (_ySeriesType == SeriesType.Pie)
            {
                // Slices are ordered by their key text, not by value.
                foreach (KeyValuePair<string, double> item in runningTotals.OrderBy(key => key.Key))
                {
                    KeyValuePair<string, double> dataItem = item;

                    #region Create the data point
                    DataPoint dataPoint = new DataPoint
                    {
                        Cursor = System.Windows.Input.Cursors.Hand,
                        LegendText = dataItem.Key.ToString()
                    };

                    string xValue = dataItem.Key.ToString();

                    dataPoint.MouseLeftButtonDown += delegate { SendFilter(xValue); };

                    dataPoint.YValue = dataItem.Value;

                    // On a date axis, the slice's XValue is the key string itself, not a parsed
                    // DateTime.
                    if (xFieldType == "DateTime")
                        dataPoint.XValue = xValue;

                    DateTime dvalue;
                    // dvalue is used only when labels or tooltips are formatted with
                    // xAxisDateFormat. If parsing fails, dvalue stays DateTime.MinValue, and that
                    // value is what gets formatted.
                    bool converted = DateTime.TryParse(xValue, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dvalue);

                    // Turns off label display only. LabelText is still computed below.
                    if (HidePieChartLabels)
                    {
                        dataPoint.LabelEnabled = false;
                    }
                    // Labels longer than labelMaxLength are cut and given "...". With a limit of
                    // 5, "January" with value 120 becomes "Janua... (120)". Semicolons in
                    // yAxisFormat are turned into commas before it is used as a numeric format,
                    // with the current culture.
                    if (!string.IsNullOrEmpty(maxLabelLength) && labelMaxLength > 0 && labelMaxLengthFlag)
                    {
                        if (!string.IsNullOrEmpty(yAxisFormat))
                            if (xFieldType == "DateTime" && !string.IsNullOrEmpty(xAxisDateFormat))
                            {
                                dataPoint.LabelText = string.Format("{0} ({1})", dvalue.ToString(xAxisDateFormat).Length > labelMaxLength ? dvalue.ToString(xAxisDateFormat).Substring(0, labelMaxLength) + "..." : dvalue.ToString(xAxisDateFormat), dataItem.Value.ToString(yAxisFormat.Replace(";", ",")));
                            }
                            else
                                dataPoint.LabelText = string.Format("{0} ({1})", xValue.Length > labelMaxLength ? xValue.Substring(0, labelMaxLength) + "..." : xValue, dataItem.Value.ToString(yAxisFormat.Replace(";", ",")));
                        else
                            dataPoint.LabelText = string.Format("{0} ({1})", xValue.Length > labelMaxLength ? xValue.Substring(0, labelMaxLength) + "..." : xValue, dataItem.Value);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(yAxisFormat))
                            if (xFieldType == "DateTime" && !string.IsNullOrEmpty(xAxisDateFormat))
                            {
                                dataPoint.LabelText = string.Format("{0} ({1})", dvalue.ToString(xAxisDateFormat), dataItem.Value.ToString(yAxisFormat.Replace(";", ",")));
                            }
                            else
                                dataPoint.LabelText = string.Format("{0} ({1})", xValue, dataItem.Value.ToString(yAxisFormat.Replace(";", ",")));
                        else
                            dataPoint.LabelText = string.Format("{0} ({1})", xValue, dataItem.Value);
                    }


                    // Tooltips are never truncated. They use yAxisFlyOutFormat with the current
                    // culture, or the raw value when that format is empty.
                    if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                        if (xFieldType == "DateTime" && !string.IsNullOrEmpty(xAxisDateFormat))
                        {
                            dataPoint.ToolTipText = string.Format("{0} ({1})", dvalue.ToString(xAxisDateFormat), dataItem.Value.ToString(yAxisFlyOutFormat, ci));
                        }
                        else
                            dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, dataItem.Value.ToString(yAxisFlyOutFormat, ci));
                    else
                        dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, dataItem.Value);

                    points.Add(dataPoint);
                    #endregion
                    // Adds each slice's value to the pie total.
                    totalCount += dataItem.Value;
                }
            }
            else
            {
                // Category points are built only for the single first series. The non-fSeries case
                // was already handed to Plot2Series above.
                if (fSeries && sCount == 1)
                {
                    // None keeps dictionary enumeration order. LowToHigh and HighToLow sort by
                    // value, and OrderBy keeps enumeration order for equal values. Because XValue
                    // is a running counter, the bars appear in exactly this order, and each key is
                    // shown through AxisXLabel.
                    switch (xSortOrder)
                    {
                        case SortOrder.None:
                            counter = 0;
                            foreach (KeyValuePair<string, double> item in runningTotals)
                            {
                                KeyValuePair<string, double> dataItem = item;

                                #region Create the data point
                                DataPoint dataPoint = new DataPoint
                                {
                                    Cursor = System.Windows.Input.Cursors.Hand,
                                    LegendText = dataItem.Key.ToString()
                                };

                                string xValue = dataItem.Key.ToString();

                                dataPoint.MouseLeftButtonDown += delegate { SendFilter(xValue); };

                                // Axis labels use the same truncation rule as pie labels. With a
                                // limit of 3, "North" shows as "Nor...", while the legend keeps
                                // the full key.
                                if (!string.IsNullOrEmpty(maxLabelLength) && labelMaxLength > 0 && labelMaxLengthFlag)
                                    dataPoint.AxisXLabel = xValue.Length > labelMaxLength ? xValue.Substring(0, labelMaxLength) + "..." : xValue;
                                else
                                    dataPoint.AxisXLabel = xValue;

                                counter++;
                                // counter is reset per sort case, so positions always run 1..n.
                                dataPoint.XValue = counter;
                                dataPoint.YValue = dataItem.Value;

                                if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                    dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, dataItem.Value.ToString(yAxisFlyOutFormat, ci));
                                else
                                    dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, dataItem.Value);

                                points.Add(dataPoint);
                                #endregion
                                totalCount += dataItem.Value;
                            }
                            break;
                        case SortOrder.LowToHigh:
                            counter = 0;
                            // Ascending by value, so the smallest total gets X = 1.
                            foreach (KeyValuePair<string, double> item in runningTotals.OrderBy(key => key.Value))
                            {
                                KeyValuePair<string, double> dataItem = item;

                                #region Create the data point
                                DataPoint dataPoint = new DataPoint
                                {
                                    Cursor = System.Windows.Input.Cursors.Hand,
                                    LegendText = dataItem.Key.ToString()

                                };
                                string xValue = dataItem.Key.ToString();

                                dataPoint.MouseLeftButtonDown += delegate { SendFilter(xValue); };

                                if (!string.IsNullOrEmpty(maxLabelLength) && labelMaxLength > 0 && labelMaxLengthFlag)
                                    dataPoint.AxisXLabel = xValue.Length > labelMaxLength ? xValue.Substring(0, labelMaxLength) + "..." : xValue;
                                else
                                    dataPoint.AxisXLabel = xValue;
                                counter++;
                                dataPoint.XValue = counter;
                                dataPoint.YValue = dataItem.Value;

                                if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                    dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, dataItem.Value.ToString(yAxisFlyOutFormat, ci));
                                else
                                    dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, dataItem.Value);
                                points.Add(dataPoint);
                                #endregion
                                totalCount += dataItem.Value;
                            }
                            break;
                        case SortOrder.HighToLow:
                            counter = 0;
                            // Descending by value, so the largest total gets X = 1.
                            foreach (KeyValuePair<string, double> item in runningTotals.OrderByDescending(key => key.Value))
                            {
                                KeyValuePair<string, double> dataItem = item;

                                #region Create the data point
                                DataPoint dataPoint = new DataPoint
                                {
                                    Cursor = System.Windows.Input.Cursors.Hand,
                                    LegendText = dataItem.Key.ToString()
                                };
                                string xValue = dataItem.Key.ToString();

                                dataPoint.MouseLeftButtonDown += delegate { SendFilter(xValue); };

                                if (!string.IsNullOrEmpty(maxLabelLength) && labelMaxLength > 0 && labelMaxLengthFlag)
                                    dataPoint.AxisXLabel = xValue.Length > labelMaxLength ? xValue.Substring(0, labelMaxLength) + "..." : xValue;
                                else
                                    dataPoint.AxisXLabel = xValue;
                                counter++;
                                dataPoint.XValue = counter;
                                dataPoint.YValue = dataItem.Value;

                                if (!string.IsNullOrEmpty(yAxisFlyOutFormat))
                                    dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, dataItem.Value.ToString(yAxisFlyOutFormat, ci));
                                else
                                    dataPoint.ToolTipText = string.Format("{0} ({1})", xValue, dataItem.Value);
                                points.Add(dataPoint);
                                #endregion
                                totalCount += dataItem.Value;
                            }
                            break;
                    }
                    if (runningTotals.Count > 0)
                    {
                        // maxVal holds the largest category total from this series.
                        maxVal = runningTotals.Max(x => x.Value);
                    }
                }
                else if (fSeries && _yField.Contains(';') && sCount > 1)
                {
                    Plot2Series(runningTotals, points, yAxisFlyOutFormat, field2);
                }
            } // end of if (_ySeriesType == SeriesType.Pie)
            #endregion

            #region Add the Total
            // The total is shown only for pie charts that received points. "Total: " is followed
            // by totalCount, formatted with pieChartTotalFormat after its semicolons are turned
            // into commas.
            if (_ySeriesType == SeriesType.Pie && points.Count > 0)
            {
                if (string.IsNullOrEmpty(pieChartTotalFormat))
                    totText.Text = "Total: " + totalCount;
                else
                    totText.Text = "Total: " + totalCount.ToString(pieChartTotalFormat.Replace(";", ","));

                totText.VerticalAlignment = VerticalAlignment.Top;
                // The 25-unit top margin pushes the total text below the top edge of its
                // container.
                totText.Margin = new Thickness(0, 25, 0, 0);
                // With a legend, the existing titles are removed by calling RemoveAt(0) once for
                // each title, with errors ignored. The chart title, the total text and a newline
                // spacer are then added as three titles. totText is collapsed so the total is not
                // shown twice.
                if (showLegend)
                {
                    try
                    {
                        int count = chart.Titles.Count;
                        for (int i = 0; i < count; i++)
                        {
                            chart.Titles.RemoveAt(0);
                        }
                    }
                    catch
                    { }
                    totText.Visibility = Visibility.Collapsed;
                    chart.Titles.Add(new Title { Text = chartTitle });
                    chart.Titles.Add(new Title { Text = totText.Text });
                    chart.Titles.Add(new Title { Text = "\n" });
                }
                else
                {
                    // Without a legend, the total is shown through totText itself.
                    totText.Visibility = Visibility.Visible;
                }
            }
            else if (chart.Series.Count == 1 && points.Count == 0)
            {
                try
                {
                    int count = chart.Titles.Count;
                    for (int i = 0; i < count; i++)
                    {
                        chart.Titles.RemoveAt(0);
                    }
                }
                catch
                { }
            }
            #endregion
        }

    }
}
