/*
 * Turns the XML items in chartItems into stacked chart series, and handles legend clicks on pie
 * charts. stackYSeriesGroupBy filters the items by the X range of the current period and files
 * each item under an X key and a series value in a nested dictionary. It then pads every X key so
 * it holds every series, fills in empty date periods or turns values into running totals, and adds
 * one DataSeries per series value to chart. It shares fields of the partial class, among them
 * chart, the axes aX, aY1 and aY2, myPeriod and TreeChartPeriod, and rebuilds singleSeriesStacked
 * and allValues1 on each call. Both click paths hand a text key to SendFilter: the legend handler
 * joins legend text and the first Y field with "**", and a data point joins series, X key and Y
 * field with "+".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VALLEMEX.WebParts.TreeChart;
using System.Xml.Linq;
using Visifire.Charts;
using System.Windows.Input;

using VALLEMEX.WebParts.Common;
using System.Windows.Media.Effects;

namespace VALLEMEX.WebParts.TreeChartWebPart
{
    public partial class LayoutRoot : CombinedDataWebPartControl
    {
        /// <summary>
        /// Acts only when the Y series is drawn as a pie and the clicked legend entry has a data
        /// point. Every point in every series whose LegendText equals the clicked entry's has its
        /// Exploded flag flipped, and all other points are set unexploded, so only slices with that
        /// legend text can remain pulled out.
        /// </summary>
        private void legend_MouseLeftButtonDown(object sender, LegendMouseButtonEventArgs e)
        {
            if (_ySeriesType == SeriesType.Pie && e.DataPoint != null)
            {
                foreach (DataSeries ds1 in chart.Series)
                {
                    foreach (DataPoint dp in ds1.DataPoints)
                    {
                        if (dp.LegendText == e.DataPoint.LegendText)
                        {
                            if (dp.Exploded == false)
                                dp.Exploded = true;
                            else if (dp.Exploded == true)
                                dp.Exploded = false;
                            // SendFilter runs once for each matching point, not once per click.
                            // Legend "North" with first Y field "Sales" sends "North**Sales".
                            SendFilter(e.DataPoint.LegendText + "**" + yFields[0]);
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
        /// Builds the stacked series for one Y field. zIndexLoc is a by-value parameter that the
        /// series loop moves as it creates series, axisType picks aY1 or aY2, and accumulate turns
        /// the values into running totals across X keys. Padding must come before accumulation,
        /// since the totals index each key of the previous X key's map.
        /// </summary>
        void stackYSeriesGroupBy(int zIndexLoc, bool accumulate, string yField, SeriesType seriesType, string AxisFlyOutFormat, Aggregation YAggregation, AxisTypes axisType)
        {
            // The period filter runs lazily when records is enumerated below. Bounds are
            // inclusive, as in the loop below, so a date equal to StartDate or EndDate is kept.
            // TreeChartPeriod's default, 1 Jan 1900, means no lower or upper bound.
            IEnumerable<XElement> records = chartItems.Descendants("Item").Where(JoinIncludeItem).Where(p =>
            {
                // A record whose X value is missing or does not parse is left out, as in the
                // loop below, instead of ending the enumeration.
                try
                {
                    // The branch is chosen by the field xFieldType. The local XFieldType read
                    // further down is not consulted here.
                    switch (xFieldType)
                    {
                        case "DateTime":
                            DateTime xDate;
                            // When _xField has the form list.field, the attribute name is rebuilt
                            // from FormatSharePointListName of the part before the first dot plus
                            // the part after it, so "A.B.C" reads the attribute for A and B. The
                            // lower bound comes from TreeChartPeriod.StartDate and the upper one
                            // from myPeriod.EndDate. Each branch pairs which bounds are set with
                            // whether the name has a dot.
                            if (TreeChartPeriod.StartDate != new DateTime(1900, 1, 1) && myPeriod.EndDate == new DateTime(1900, 1, 1) && _xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                xDate = DateTime.Parse(p.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value);

                                return (TreeChartPeriod.StartDate <= xDate);
                            }
                            else if (TreeChartPeriod.StartDate == new DateTime(1900, 1, 1) && myPeriod.EndDate != new DateTime(1900, 1, 1) && _xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                xDate = DateTime.Parse(p.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value);

                                return (myPeriod.EndDate >= xDate);
                            }
                            else if (TreeChartPeriod.StartDate != new DateTime(1900, 1, 1) && myPeriod.EndDate != new DateTime(1900, 1, 1) && _xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                xDate = DateTime.Parse(p.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value);

                                return (TreeChartPeriod.StartDate <= xDate && myPeriod.EndDate >= xDate);
                            }
                            else if (TreeChartPeriod.StartDate != new DateTime(1900, 1, 1) && myPeriod.EndDate == new DateTime(1900, 1, 1))
                            {
                                // A plain field name is read as the attribute name unchanged.
                                xDate = DateTime.Parse(p.Attribute(_xField).Value);
                                return (TreeChartPeriod.StartDate <= xDate);
                            }
                            else if (TreeChartPeriod.StartDate == new DateTime(1900, 1, 1) && myPeriod.EndDate != new DateTime(1900, 1, 1))
                            {
                                xDate = DateTime.Parse(p.Attribute(_xField).Value);
                                return (myPeriod.EndDate >= xDate);
                            }
                            else if (TreeChartPeriod.StartDate != new DateTime(1900, 1, 1) && myPeriod.EndDate != new DateTime(1900, 1, 1))
                            {
                                xDate = DateTime.Parse(p.Attribute(_xField).Value);

                                return (TreeChartPeriod.StartDate <= xDate && myPeriod.EndDate >= xDate);
                            }
                            else
                            {
                                // With neither bound set, every record passes without its date
                                // being read.
                                return true;
                            }
                        case "Number":
                            double tXValue = 0;
                            // Numeric X values are bounded by YStartValue and YEndValue, where 0
                            // leaves that side open. The comparisons are strict: with YStartValue
                            // 10 and YEndValue 0, a value of 10 is dropped and 10.5 is kept.
                            // Parsing uses NumberStyles.Number under the current culture.
                            if (TreeChartPeriod.YStartValue != 0 && TreeChartPeriod.YEndValue == 0 && _xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                tXValue = Double.Parse(p.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value, NumberStyles.Number);

                                return (TreeChartPeriod.YStartValue < tXValue);
                            }
                            else if (TreeChartPeriod.YStartValue == 0 && TreeChartPeriod.YEndValue != 0 && _xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                tXValue = Double.Parse(p.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value, NumberStyles.Number);

                                return (TreeChartPeriod.YEndValue > tXValue);
                            }
                            else if (TreeChartPeriod.YStartValue != 0 && TreeChartPeriod.YEndValue != 0 && _xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                tXValue = Double.Parse(p.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value, NumberStyles.Number);

                                return (TreeChartPeriod.YStartValue < tXValue && TreeChartPeriod.YEndValue > tXValue);
                            }
                            else if (TreeChartPeriod.YStartValue != 0 && TreeChartPeriod.YEndValue == 0)
                            {
                                tXValue = Double.Parse(p.Attribute(_xField).Value, NumberStyles.Number);
                                return (TreeChartPeriod.YStartValue < tXValue);
                            }
                            else if (TreeChartPeriod.YStartValue == 0 && TreeChartPeriod.YEndValue != 0)
                            {
                                tXValue = Double.Parse(p.Attribute(_xField).Value, NumberStyles.Number);

                                return (TreeChartPeriod.YEndValue > tXValue);
                            }
                            else if (TreeChartPeriod.YStartValue != 0 && TreeChartPeriod.YEndValue != 0)
                            {
                                tXValue = Double.Parse(p.Attribute(_xField).Value, NumberStyles.Number);

                                return (TreeChartPeriod.YStartValue < tXValue && TreeChartPeriod.YEndValue > tXValue);
                            }
                            else
                            {
                                return true;
                            }
                        // Any other X type, such as text, is not range-filtered.
                        default:
                            return true;
                    }
                }
                catch
                {
                    return false;
                }
            });

            // Maps each X key (a period start date, a formatted number or a text) to a map from
            // series value to the aggregated number for that pair.
            Dictionary<string, Dictionary<string, double>> stackedData = new Dictionary<string, Dictionary<string, double>>();
            string XFieldType = GetColumnType(yField);
            // The current culture formats numeric X keys and tooltip values, and is handed to the
            // aggregation.
            var ci = CultureInfo.CurrentCulture;

            // Enumerating records runs the filter above. Each record then yields an X key in
            // xValue. An empty xValue drops the record at the check further down. This happens
            // after a failed parse, a missing attribute or a date before StartDate.
            foreach (XElement record in records)
            {
                string xValue = String.Empty;
                DateTime xDate = DateTime.MinValue;
                try
                {
                    // The attribute name is built the same way as in the filter.
                    switch (xFieldType)
                    {
                        case "DateTime":
                            if (_xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                xDate = DateTime.Parse(record.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value);
                            }
                            else
                            {
                                xDate = DateTime.Parse(record.Attribute(_xField).Value);
                            }


                            // A date on or after StartDate becomes the start of its period,
                            // formatted with DATE_FORMAT_STRING, so all records of one period
                            // share a key. An earlier date leaves xValue empty.
                            if (DateTime.Compare(TreeChartPeriod.StartDate, xDate) <= 0)
                            {
                                DateTime zDate = TreeChartPeriod.GetPeriodStartDate(xDate);
                                xValue = zDate.ToString(DATE_FORMAT_STRING);
                            }
                            // A date after a set EndDate skips the record through continue, since
                            // a formatted DateTime is never an empty string.
                            if (DateTime.Compare(xDate, myPeriod.EndDate) > 0 && myPeriod.EndDate != new DateTime(1900, 01, 01))
                            {
                                DateTime tDate = myPeriod.EndDate;
                                if (!String.IsNullOrEmpty(tDate.ToString()))
                                {
                                    continue;
                                }
                            }

                            break;
                        case "Number":
                            if (_xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                // With this pattern 1234.5 becomes "1,234.5" under an en-US
                                // culture, with up to 16 decimals and no trailing zeros, and 0
                                // becomes "0".
                                xValue = String.Format(ci.NumberFormat, "{0:#,0.################}", Double.Parse(record.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value, NumberStyles.Any));
                            }
                            else
                            {
                                // Unlike the filter, this parse accepts NumberStyles.Any, so the
                                // key is read with a wider set of number styles than the range
                                // check used.
                                xValue = String.Format(ci.NumberFormat, "{0:#,0.################}", Double.Parse(record.Attribute(_xField).Value, NumberStyles.Any));
                            }

                            break;
                        // Text X values are used unchanged as keys.
                        default:
                            if (_xField.Contains('.'))
                            {
                                var xFieldParts = _xField.Split('.');
                                xValue = record.Attribute(FormatSharePointListName(xFieldParts[0]) + "." + xFieldParts[1]).Value;
                            }
                            else
                                xValue = record.Attribute(_xField).Value;
                            break;
                    }
                }

                catch
                {
                }
                // A missing Y attribute is not an error. yValue stays empty and the record is
                // still aggregated if it has an X key.
                string yValue = String.Empty;
                try
                {
                    yValue = record.Attribute(yField).Value;

                }
                catch
                {
                }

                // Only records with an X key reach AggregateDataSingleStacked, which adds them
                // into stackedData. Below, outer keys are read as X labels and inner keys as
                // series names.
                if (!String.IsNullOrEmpty(xValue))
                    AggregateDataSingleStacked(YAggregation, stackedData, xValue, yValue, false, ci);
            }



            // Collects every series value seen under any X key, once each, in first-seen order.
            // The series loop further down sorts this list.
            singleSeriesStacked = new List<string>();
            foreach (KeyValuePair<string, Dictionary<string, double>> ls in stackedData)
            {

                foreach (KeyValuePair<string, double> tlst in ls.Value)
                {
                    if (!singleSeriesStacked.Contains(tlst.Key))
                        singleSeriesStacked.Add(tlst.Key);
                }
            }
            // Pads each X key's map with 0 for the series it lacks, so every map holds every
            // series. The running-total code reads prev[key] for each key of the current map and
            // would throw a KeyNotFoundException without this. Example: X "A" holds {Open: 2} and
            // X "B" holds {Closed: 1}. After padding, both hold Open and Closed.
            foreach (string fl in singleSeriesStacked)
            {

                string key = fl;
                foreach (KeyValuePair<string, Dictionary<string, double>> ls in stackedData)
                {
                    if (!stackedData[ls.Key].ContainsKey(key))
                        stackedData[ls.Key].Add(key, 0);
                }
            }
            // A map with every series at 0, stored for X keys that are filled in with no records.
            // One instance is stored under each such key, so these keys share it.
            Dictionary<string, double> emDict = new Dictionary<string, double>();
            foreach (string fl in singleSeriesStacked)
            {

                string key = fl;
                emDict.Add(key, 0);
            }

            // Without accumulation, empty date periods are added only when showEmptyValues is set:
            // before the first key, after the last key and between neighbours.
            if (showEmptyValues == true && accumulate == false)
            {
                // With no record aggregated there are no keys to fill between.
                if (xFieldType == "DateTime" && stackedData.Count > 0)
                {
                    
                    // Keys are sorted with OrderBy as strings, and the first and last elements are
                    // taken as the edges.
                    var xKeyscollection = stackedData.Keys.OrderBy(a=>a);
                    var xKeys = xKeyscollection.ToArray();
                    DateTime startDate = new DateTime();
                    if (myPeriod.IntervalType == IntervalTypes.Days)
                    {
                        // For day intervals, the first filled period is one step after
                        // myPeriod.GetPreviousPeriod(). Example: previous period on day 1, Days 1
                        // and first key on day 5 give diff 4, so j runs 1, 2, 3 and days 2, 3 and
                        // 4 are added. With Days 7 and the first key on day 22, j runs 1, 8, 15.
                        // The last candidate is day 22 itself, which ContainsKey keeps from being
                        // added twice.
                        startDate = myPeriod.GetPreviousPeriod().AddDays(myPeriod.Days);
                        TimeSpan diff = (Convert.ToDateTime(xKeys[0]) - myPeriod.GetPreviousPeriod());
                        // No periods are added before the first key when GetPreviousPeriod()
                        // returns the date tested here or the gap is one day or less.
                        if (myPeriod.GetPreviousPeriod() != new DateTime(1899, 12, 01) && diff.Days > 1)
                        {
                            for (int j = 1; j < diff.Days; j = j + Convert.ToInt32(myPeriod.Days))
                            {

                                if (!stackedData.ContainsKey(startDate.ToString(DATE_FORMAT_STRING)))
                                    stackedData.Add(startDate.ToString(DATE_FORMAT_STRING), emDict);
                                startDate = startDate.AddDays(myPeriod.Days);
                            }
                        }


                        // The tail starts one step after the last key and adds a key for each step
                        // while j stays below the day count up to myPeriod.EndDate.
                        startDate = Convert.ToDateTime(xKeys[xKeys.Length - 1]).AddDays(myPeriod.Days);
                        diff = myPeriod.EndDate - Convert.ToDateTime(xKeys[xKeys.Length - 1]);
                        if (myPeriod.EndDate != new DateTime(1990, 01, 01) && diff.Days > 1)
                        {
                            for (int j = 1; j < diff.Days; j = j + Convert.ToInt32(myPeriod.Days))
                            {
                                
                                if (!stackedData.ContainsKey(startDate.ToString(DATE_FORMAT_STRING)))
                                    stackedData.Add(startDate.ToString(DATE_FORMAT_STRING), emDict);
                                startDate = startDate.AddDays(myPeriod.Days);
                            }
                        }

                    }
                    else if (myPeriod.IntervalType == IntervalTypes.Months)
                    {
                        // Month intervals count whole calendar months as 12 times the year
                        // difference plus the month difference, ignoring days. Example: previous
                        // period in March and first key in July of the same year give prev 4. With
                        // Months 1, April, May and June are added.
                        startDate = myPeriod.GetPreviousPeriod().AddMonths(myPeriod.Months);
                        int prev = ((12 * (Convert.ToDateTime(xKeys[0]).Year - myPeriod.GetPreviousPeriod().Year)) + Convert.ToDateTime(xKeys[0]).Month) - myPeriod.GetPreviousPeriod().Month;
                        if (myPeriod.GetPreviousPeriod() != new DateTime(1899, 12, 01) && prev > 1)
                        {
                            for (int j = 1; j < prev; j = j + Convert.ToInt32(myPeriod.Months))
                            {

                                if (!stackedData.ContainsKey(startDate.ToString(DATE_FORMAT_STRING)))
                                    stackedData.Add(startDate.ToString(DATE_FORMAT_STRING), emDict);
                                startDate = startDate.AddMonths(myPeriod.Months);
                            }
                        }


                        startDate = Convert.ToDateTime(xKeys[xKeys.Length - 1]).AddMonths(myPeriod.Months);
                        // The month count up to myPeriod.EndDate is taken the same way, and steps
                        // of Months are added after the last key.
                        int diff = (12 * (myPeriod.EndDate.Year - Convert.ToDateTime(xKeys[xKeys.Length - 1]).Year)) + myPeriod.EndDate.Month - Convert.ToDateTime(xKeys[xKeys.Length - 1]).Month;
                        if (myPeriod.EndDate != new DateTime(1990, 01, 01) && diff > 1)
                        {
                            for (int j = 1; j < diff; j = j + Convert.ToInt32(myPeriod.Months))
                            {

                                if (!stackedData.ContainsKey(startDate.ToString(DATE_FORMAT_STRING)))
                                    stackedData.Add(startDate.ToString(DATE_FORMAT_STRING), emDict);
                                startDate = startDate.AddMonths(myPeriod.Months);
                            }
                        }

                    }
                    // The keys are sorted again, now including the edge keys, and each
                    // neighbouring pair is checked for missing periods. A key inserted inside this
                    // loop is not in xKeys1, so it never becomes a neighbour itself.
                    var xKeyscollection1 = stackedData.Keys.OrderBy(a => a);
                    var xKeys1 = xKeyscollection1.ToArray();
                                        for (int i = 1; i < xKeys1.Length; i++)
                    {
                        DateTime Date1 = Convert.ToDateTime(xKeys1[i]);
                        DateTime Date2 = Convert.ToDateTime(xKeys1[i - 1]);
                        if (myPeriod.IntervalType == IntervalTypes.Days)
                        {
                            TimeSpan diff = Date1 - Date2;
                            // Neighbours two days apart give diff 2 and one pass, which adds the
                            // day between them. Neighbours one day apart add nothing.
                            if (diff.Days > 1)
                            {
                                DateTime move = Date2.AddDays(myPeriod.Days);
                                for (int j = 1; j < diff.Days; j = j + Convert.ToInt32(myPeriod.Days))
                                {
                                    if (!stackedData.ContainsKey(move.ToString(DATE_FORMAT_STRING)))
                                        stackedData.Add(move.ToString(DATE_FORMAT_STRING), emDict);
                                    move = move.AddDays(myPeriod.Days);
                                }
                            }
                        }
                        else if (myPeriod.IntervalType == IntervalTypes.Months)
                        {
                            // Example: neighbours in January and April of one year give diff 3.
                            // With Months 1, February and March are added.
                            int diff = ((12 * (Date1.Year - Date2.Year)) + Date1.Month) - Date2.Month;
                            if (diff > 1)
                            {
                                DateTime move = Date2.AddMonths(myPeriod.Months);
                                for (int j = 1; j < diff; j = j + Convert.ToInt32(myPeriod.Months))
                                {
                                    if (!stackedData.ContainsKey(move.ToString(DATE_FORMAT_STRING)))
                                        stackedData.Add(move.ToString(DATE_FORMAT_STRING), emDict);
                                    move = move.AddMonths(myPeriod.Months);
                                }
                            }
                        }

                    }
                }
            }
            // With accumulate, each X key's values become running totals over the keys before it,
            // for every series. Missing periods are filled here whether or not showEmptyValues is
            // set.
            if (accumulate)
            {
                if (xFieldType == "DateTime" && stackedData.Count > 0)
                {
                    
                    var xKeycollection = stackedData.Keys.OrderBy(a=>a);
                    // xKeys is a snapshot, so keys added during the loop are neither visited nor
                    // summed.
                    var xKeys = xKeycollection.ToArray();
                    for (int i = 1; i < xKeys.Length; i++)
                    {
                        // prev already holds the total through key i-1 when key i is reached,
                        // since the previous pass updated it. Adding it into test gives the total
                        // through key i. Example: one series with 2, 3 and 5 under three keys ends
                        // as 2, 5 and 10.
                        Dictionary<string, double> test = stackedData[xKeys[i]];
                        Dictionary<string, double> prev = stackedData[xKeys[i - 1]];
                        string[] keys = stackedData[xKeys[i]].Keys.ToArray();
                        if (myPeriod.IntervalType == IntervalTypes.Days)
                        {
                            TimeSpan diff = DateTime.Parse(xKeys[i]) - DateTime.Parse(xKeys[i - 1]);
                            if (diff.Days > 1)
                            {
                                // Missing days between the two keys are stored with prev itself. A
                                // gap period therefore shows the total reached at key i-1 and
                                // shares that key's map.
                                DateTime move = DateTime.Parse(xKeys[i-1]).AddDays(myPeriod.Days);
                                for (int j = 1; j < diff.Days; j = j + Convert.ToInt32(myPeriod.Days))
                                {
                                    if (!stackedData.ContainsKey(move.ToString(DATE_FORMAT_STRING)))
                                        stackedData.Add(move.ToString(DATE_FORMAT_STRING), prev);
                                    move = move.AddDays(myPeriod.Days);
                                }
                            }
                            foreach (string s in keys)
                            {
                                string key = s;
                                test[key] += prev[key];
                            }
                        }
                        else if (myPeriod.IntervalType == IntervalTypes.Months)
                        {
                            int diff = ((12 * (DateTime.Parse(xKeys[i]).Year - DateTime.Parse(xKeys[i - 1]).Year)) + DateTime.Parse(xKeys[i]).Month) - DateTime.Parse(xKeys[i - 1]).Month;
                            if (diff > 1)
                            {
                                // Missing months are filled the same way, also with the previous
                                // key's map.
                                DateTime move = DateTime.Parse(xKeys[i - 1]).AddMonths(myPeriod.Months);
                                for (int j = 1; j < diff; j = j + Convert.ToInt32(myPeriod.Months))
                                {
                                    if (!stackedData.ContainsKey(move.ToString(DATE_FORMAT_STRING)))
                                        stackedData.Add(move.ToString(DATE_FORMAT_STRING), prev);
                                    move = move.AddMonths(myPeriod.Months);
                                }
                            }
                            foreach (string s in keys)
                            {
                                string key = s;
                                test[key] += prev[key];
                            }
                        }
                    }
                    // After the totals, the edges are filled by stepping one period: days for a
                    // day interval, months otherwise. Periods before the first key get zeros,
                    // since nothing has accumulated yet.
                    bool days = myPeriod.IntervalType == IntervalTypes.Days;
                    int step = days ? Convert.ToInt32(myPeriod.Days) : myPeriod.Months;
                    DateTime startDate = myPeriod.GetPreviousPeriod().AddDays(myPeriod.Days).AddMonths(myPeriod.Months);
                    // prev1 is the number of days, or calendar months, from GetPreviousPeriod() to
                    // the first key, counted as in the branch without accumulation.
                    int prev1 = days ? (Convert.ToDateTime(xKeys[0]) - myPeriod.GetPreviousPeriod()).Days : ((12 * (Convert.ToDateTime(xKeys[0]).Year - myPeriod.GetPreviousPeriod().Year)) + Convert.ToDateTime(xKeys[0]).Month) - myPeriod.GetPreviousPeriod().Month;
                    if (myPeriod.GetPreviousPeriod() != new DateTime(1899, 12, 01) && prev1 > 1)
                    {
                        for (int j = 1; j < prev1; j = j + step)
                        {

                            if (!stackedData.ContainsKey(startDate.ToString(DATE_FORMAT_STRING)))
                                stackedData.Add(startDate.ToString(DATE_FORMAT_STRING), emDict);
                            startDate = startDate.AddDays(myPeriod.Days).AddMonths(myPeriod.Months);
                        }
                    }


                    // Periods after the last key up to myPeriod.EndDate are stored with the last
                    // key's map, so the final total stays level to the end of the range.
                    startDate = Convert.ToDateTime(xKeys[xKeys.Length - 1]).AddDays(myPeriod.Days).AddMonths(myPeriod.Months);
                    int diff1 = days ? (myPeriod.EndDate - Convert.ToDateTime(xKeys[xKeys.Length - 1])).Days : (12 * (myPeriod.EndDate.Year - Convert.ToDateTime(xKeys[xKeys.Length - 1]).Year)) + myPeriod.EndDate.Month - Convert.ToDateTime(xKeys[xKeys.Length - 1]).Month;
                    if (myPeriod.EndDate != new DateTime(1990, 01, 01) && diff1 > 1)
                    {
                        for (int j = 1; j < diff1; j = j + step)
                        {

                            if (!stackedData.ContainsKey(startDate.ToString(DATE_FORMAT_STRING)))
                                stackedData.Add(startDate.ToString(DATE_FORMAT_STRING), stackedData[xKeys[xKeys.Length - 1]]);
                            startDate = startDate.AddDays(myPeriod.Days).AddMonths(myPeriod.Months);
                        }
                    }
                }

                else
                {
                    // Non-date X keys are neither sorted nor filled. Totals run in the order
                    // stackedData.Keys returns them. Example: "North" with 4 followed by "South"
                    // with 6 leaves South at 10.
                    string[] xKeys = stackedData.Keys.ToArray();
                    for (int i = 1; i < xKeys.Length; i++)
                    {
                        Dictionary<string, double> test = stackedData[xKeys[i]];
                        Dictionary<string, double> prev = stackedData[xKeys[i - 1]];
                        string[] keys = stackedData[xKeys[i]].Keys.ToArray();

                        foreach (string s in keys)
                        {
                            string key = s;
                            test[key] += prev[key];
                        }
                    }

                }

            }


            //store all values to look for the largest value on the y1 axis for accurate interval calculations
            allValues1 = new List<double>();
            foreach (KeyValuePair<string, Dictionary<string, double>> ls in stackedData)
            {

                foreach (KeyValuePair<string, double> tlst in ls.Value)
                {

                    // Padded zeros and filled keys are counted as well. The values handed to
                    // SetAxisInterval therefore include 0 whenever an X key lacked a series.
                    allValues1.Add(tlst.Value);
                }

            }
            


            //add the y-axis controls




            if ((axisType == AxisTypes.Primary))
            {
                //add custom Y axis labels
                SetAxisInterval(aY1, allValues1);

                // Only the primary pass adds the X axis and sets its title.
                // A secondary field drawn on the primary axis passes here too, so each axis is
                // added once.
                if (!chart.AxesX.Contains(aX))
                    chart.AxesX.Add(aX);
                // aY1 is also added only once. Its title is set only when no secondary axis is
                // shown.
                if (!chart.AxesY.Contains(aY1))
                    chart.AxesY.Add(aY1);
                aY1.AxisType = AxisTypes.Primary;
                // Pie charts get no axis titles.
                if (!String.IsNullOrEmpty(xAxisLabel) && seriesType != SeriesType.Pie && chart.AxesX.Count > 0)
                    aX.Title = xAxisLabel;
                if (!String.IsNullOrEmpty(yAxisLabel) && seriesType != SeriesType.Pie && chart.AxesY.Count > 0 && showSecondaryAxis == false)
                {
                    aY1.Title = yAxisLabel;
                }
            }

            else if ((axisType == AxisTypes.Secondary))
            {
                //add custom Y axis labels
                SetAxisInterval(aY2, allValues1);
                // The secondary pass adds aY2 and marks it secondary. Its title is set only when
                // showSecondaryAxis is true.
                chart.AxesY.Add(aY2);
                aY2.AxisType = AxisTypes.Secondary;

                if (!String.IsNullOrEmpty(y2AxisLabel) && seriesType != SeriesType.Pie && chart.AxesY.Count > 0 && showSecondaryAxis == true)
                    aY2.Title = y2AxisLabel;
            }
            Boolean TIS = false;
            int locMaxLabelLength;
            // TIS is true only when maxLabelLength parses as an int. Labels below are cut only in
            // that case and when the parsed value is above 0.
            TIS = int.TryParse(maxLabelLength, out locMaxLabelLength);
            // One DataSeries is made per series value, in sorted order. Tag, Legend and the
            // points' LegendText carry that value.
            foreach (string fl in singleSeriesStacked.OrderBy(a=>a))
            {
                string key = fl;
                //gridview will not break groups, so there will be some blanks that need to be remvoed from the set.
                if (!showEmptyValues && String.IsNullOrEmpty(key))
                    continue;
                String Legend = key;

                int i = 0;


                //Add the new Y axis control
                DataSeries txtDS;
                if (_displayMode == dMode.View2D.ToString())
                {
                    // In 2D mode, every series of this call gets the same ZIndex. For a column
                    // chart on the secondary axis with y2Stacked set, it is forced to 2 when
                    // stacked is false, because the inner test fails only when both flags are set.
                    if (_ySeriesType == SeriesType.Column && axisType == AxisTypes.Secondary && y2Stacked == true)
                    {
                        if (!(stacked == true && y2Stacked == true))
                            zIndexLoc = 2;
                    }
                    txtDS = new DataSeries() //renders as horizontal bar chart
                    {
                        ShowInLegend = false, //Don't show boolean label, set in datapoint
                        AxisYType = axisType,
                        ZIndex = zIndexLoc,
                        Tag = Legend,
                        ToolTipText = "#YValue",
                        SelectionEnabled = true,
                        XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Date : ChartValueTypes.Auto
                    };
                }
                else
                {
                    // Outside 2D mode, ZIndex takes the current zIndexLoc and then moves it. It
                    // goes up by one per series, but once zIndexLoc exceeds yFields.Length it goes
                    // down, unless _y2SeriesType is Area with stacked set. Example: with yFields
                    // of length 2 and zIndexLoc 2, three series get 2, 3 and 2, because the second
                    // finds 3 > 2 and counts down again.
                    if (zIndexLoc > yFields.Length)
                    {
                        if (_y2SeriesType == SeriesType.Area && stacked == true)
                        {
                            txtDS = new DataSeries() //renders as horizontal bar chart
                            {
                                ShowInLegend = false, //Don't show boolean label, set in datapoint
                                Legend = Legend,
                                Tag = Legend,
                                ToolTipText = "#YValue",
                                SelectionEnabled = true,
                                XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Date : ChartValueTypes.Auto,
                                ZIndex = zIndexLoc++
                            };
                        }
                        else
                        {
                            txtDS = new DataSeries() //renders as horizontal bar chart
                            {
                                ShowInLegend = false, //Don't show boolean label, set in datapoint
                                Legend = Legend,
                                Tag = Legend,
                                ToolTipText = "#YValue",
                                SelectionEnabled = true,
                                XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Date : ChartValueTypes.Auto,
                                ZIndex = zIndexLoc--
                            };

                        }
                    }
                    else if (xFieldType == "DateTime" && _ySeriesType != SeriesType.Pie)
                    {
                        txtDS = new DataSeries() //renders as horizontal bar chart
                        {
                            ShowInLegend = false, //Don't show boolean label, set in datapoint
                            Legend = Legend,
                            Tag = Legend,
                            ToolTipText = "#YValue",
                            SelectionEnabled = true,
                            XValueType = ChartValueTypes.Date,
                            ZIndex = zIndexLoc++
                        };
                    }
                    else
                    {
                        txtDS = new DataSeries() //renders as horizontal bar chart
                        {
                            ShowInLegend = false, //Don't show boolean label, set in datapoint
                            Tag = Legend,
                            ToolTipText = "#YValue",
                            SelectionEnabled = true,
                            XValueType = (xFieldType == "DateTime") ? ChartValueTypes.Date : ChartValueTypes.Auto,
                            ZIndex = zIndexLoc++
                        };

                    }
                    // Outside 2D mode, the Y axis type is set here rather than in the
                    // initializers.
                    txtDS.AxisYType = axisType;
                }
                if (showSecondaryAxis == false)
                {
                    if (_displayMode == dMode.View2D.ToString())
                    {
                        txtDS.RenderAs = GetSeriesType(_y2SeriesType);
                        if (y2Stacked == true)
                        {
                            if (_y2SeriesType == SeriesType.Column)
                                txtDS.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                            else if (_y2SeriesType == SeriesType.Area)
                                txtDS.RenderAs = GetSeriesType(SeriesType.StackedArea);
                            else if (_y2SeriesType == SeriesType.Bar)
                                txtDS.RenderAs = GetSeriesType(SeriesType.StackedBar);
                        }
                    }
                    else
                    {
                        if (y2Stacked == false)
                        {
                            txtDS.RenderAs = GetSeriesType(_y2SeriesType);
                        }
                        else
                        {
                            if (_y2SeriesType == SeriesType.Column)
                                txtDS.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                            else if (_y2SeriesType == SeriesType.Area)
                                txtDS.RenderAs = GetSeriesType(SeriesType.StackedArea);
                            else if (_y2SeriesType == SeriesType.Bar)
                                txtDS.RenderAs = GetSeriesType(SeriesType.StackedBar);
                        }
                    }
                }
                if (_displayMode == dMode.View2D.ToString())
                {
                    txtDS.Bevel = false;

                }

                // Only Column, Area and Bar are drawn, each in its stacked form. Any other
                // seriesType puts an error text on the grid, hides the chart and leaves the
                // method. Since seriesType does not change inside the loop, that happens on the
                // first series, before any series of this call is added.
                if (seriesType == SeriesType.Column)
                    txtDS.RenderAs = GetSeriesType(SeriesType.StackedColumn);
                else if (seriesType == SeriesType.Area)
                    txtDS.RenderAs = GetSeriesType(SeriesType.StackedArea);
                else if (seriesType == SeriesType.Bar)
                    txtDS.RenderAs = GetSeriesType(SeriesType.StackedBar);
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
                // The series is added to the chart before its points are filled in.
                chart.Series.Add(txtDS);




                //iterate the stackedData to match up the key value and Dictionary<string, double> values and add data points
                foreach (KeyValuePair<string, Dictionary<string, double>> ls in stackedData)
                {
                    // i counts every X key in stackedData's order, including keys this series
                    // skips. It is the X value of non-date points, so the points of all series at
                    // one key share a position.
                    i++;
                    //if timeTracking and no title value do not add to dictionary
                    if (xFieldType == "DateTime" && Legend == "")
                        continue;
                    //add the new record to specified stacked data series (y axis value)
                    if (ls.Value.ContainsKey(Legend))
                    {

                        DataPoint dataPoint = new DataPoint()
                        {
                            ShowInLegend = false,
                            Cursor = Cursors.Hand,
                            LegendText = Legend
                        };

                        // Example: series "Open" at X key "North" for field "Status" sends
                        // "Open+North+Status". key1 is declared inside the loop, so each point's
                        // handler keeps its own value.
                        string key1 = Legend + "+" + ls.Key + "+" + yField;
                        dataPoint.MouseLeftButtonDown += delegate { SendFilter(key1); };


                        if (xFieldType == "DateTime")
                        {
                            // Date points get an axis label only when xAxisDateFormat is set. The
                            // formatted date is cut to locMaxLabelLength characters plus "..."
                            // when it is longer.
                            if (!String.IsNullOrEmpty(xAxisDateFormat))
                            {
                                if (!String.IsNullOrEmpty(maxLabelLength) && locMaxLabelLength > 0 && TIS)
                                {
                                    if (Convert.ToDateTime(ls.Key).ToString(xAxisDateFormat).Length <= locMaxLabelLength)
                                    {
                                        dataPoint.AxisXLabel = Convert.ToDateTime(ls.Key).ToString(xAxisDateFormat);

                                    }
                                    else
                                    {

                                        dataPoint.AxisXLabel = Convert.ToDateTime(ls.Key).ToString(xAxisDateFormat).Substring(0, locMaxLabelLength) + "...";

                                    }
                                }
                                else
                                {
                                    dataPoint.AxisXLabel = Convert.ToDateTime(ls.Key).ToString(xAxisDateFormat);

                                }
                            }

                        }
                        else
                        {
                            // Example: with maxLabelLength "5", key "Northwest" is labelled
                            // "North..." and key "North" stays as it is.
                            if (!String.IsNullOrEmpty(maxLabelLength) && locMaxLabelLength > 0 && TIS)
                                dataPoint.AxisXLabel = ls.Key.Length > locMaxLabelLength ? ls.Key.Substring(0, locMaxLabelLength) + "..." : ls.Key;
                            else
                                dataPoint.AxisXLabel = ls.Key;
                        }
                        // Date points take the X key string as their X value. Other points take
                        // the position i.
                        if (xFieldType == "DateTime")
                            dataPoint.XValue = ls.Key;
                        else
                            dataPoint.XValue = i;
                        dataPoint.YValue = ls.Value[Legend];
                        // Example: with Legend "Open", value 1234.5 and AxisFlyOutFormat "N1", an
                        // en-US culture shows "Open (1,234.5)". Without a format, the number is
                        // written by double's default ToString.
                        if (!String.IsNullOrEmpty(AxisFlyOutFormat))
                            dataPoint.ToolTipText = String.Format("{0} ({1})", Legend, ls.Value[Legend].ToString(AxisFlyOutFormat, ci));
                        else
                            dataPoint.ToolTipText = String.Format("{0} ({1})", Legend, ls.Value[Legend]);

                        txtDS.DataPoints.Add(dataPoint);
                    }
                }
            }
        

        }




    }



}
