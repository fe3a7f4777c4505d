/*
 * Shows or hides the series tied to each legend checkbox on a Visifire chart, and keeps the
 * primary and secondary Y axes, the title and a "No Data Available" message in step with what
 * remains plotted. Each checkbox Tag holds a series tag and an axis type joined by '+', and both
 * handlers match that pair against every series. Unchecking the last enabled series swaps in an
 * invisible placeholder series named "blankS" and removes the titles. Checking a box later removes
 * that placeholder and rebuilds the title from chartTitle, so the two handlers depend on that
 * shared name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;
using System.Windows.Browser;

namespace VALLEMEX.WebParts.TreeChartWebPart
{
    public partial class  LayoutRoot : CombinedDataWebPartControl
    {
        /// <summary>
        /// Disables the series tied to the unchecked box, then decides from what is still enabled
        /// whether the secondary axis stays on and whether the empty-chart placeholder is needed.
        /// </summary>
        private void chkLegend_Unchecked(object sender, RoutedEventArgs e)
        {
            #region Fields

            totText.Visibility = Visibility.Collapsed;
            var chk = (CheckBox)sender;
            // For example, a Tag of "Sales+Secondary" gives keyValue ["Sales", "Secondary"], which
            // matches a series whose Tag is "Sales" and whose AxisYType prints as "Secondary".
            string[] keyValue = chk.Tag.ToString().Split('+');

            #endregion

            if (chk.Tag != null)
            {
                // Only the first matching series is disabled, because the loop breaks on the first
                // hit.
                foreach (Visifire.Charts.DataSeries s in chart.Series)
                {
                    if (s.Tag.ToString() == keyValue[0] && s.AxisYType.ToString() == keyValue[1])
                    {
                        s.Enabled = false;
                        break;
                    }
                }

                // hasYSeries becomes true if any series at all is still enabled, whatever its
                // axis, so the placeholder below appears only once every series is off.
                bool hasYSeries = false;
                bool hasY2Series = false;
                foreach (Visifire.Charts.DataSeries s in chart.Series)
                {
                    if (s.Enabled == true)
                    {
                        hasYSeries = true;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(y2Field))
                {
                    string[] sortedFields = y2Field.Split(';');
                    string y2RealName = string.Empty;
                    // With a single stacked Y2 field, any series on the Secondary axis keeps
                    // hasY2Series true, even if that series is disabled.
                    if (sortedFields.Count() == 1 && y2Stacked == true)
                    {
                        var n = from s in chart.Series
                                where s.AxisYType == Visifire.Charts.AxisTypes.Secondary
                                select s;
                        if (n.Count() > 0)
                            hasY2Series = true;
                    }
                    else
                    {
                        foreach (Visifire.Charts.DataSeries s in chart.Series)
                        {
                            foreach (var y2F in sortedFields)
                            {
                                // For a qualified field such as "List.Amount", only "Amount" is
                                // matched against the DisplayName attributes under ViewFields.
                                // Single throws unless exactly one element matches.
                                if (y2F.Contains('.'))
                                    y2RealName =
                                        (from items in chartItems.Element("ViewFields").Elements()
                                         where
                                             items.Attribute("DisplayName").Value ==
                                             y2F.Split('.')[1]
                                         select items).Single().Attribute("DisplayName").Value;
                                else
                                    y2RealName =
                                        (from items in chartItems.Element("ViewFields").Elements()
                                         where
                                             items.Attribute("DisplayName").Value ==
                                             y2F
                                         select items).Single().Attribute("DisplayName").Value;
                                // This break leaves only the inner loop, so the outer loop goes on
                                // scanning the remaining series after a match.
                                if (s.Enabled == true && y2RealName.Equals(s.Tag.ToString()))
                                {
                                    hasY2Series = true;
                                    break;
                                }

                            }
                        }
                    }
                }

                if (!hasY2Series)
                {
                    aY2.Enabled = false;
                }
                // With nothing enabled, the titles are cleared and a transparent date series
                // spanning the period is added, so the chart keeps its X range behind the message.
                if (hasYSeries == false)
                {
                    // Titles are removed from the last index down so that each RemoveAt leaves the
                    // lower indexes unchanged.
                    for (int k = chart.Titles.Count - 1; k >= 0; k--)
                    {
                        chart.Titles.RemoveAt(k);
                    }
                    DateTime d1 = myPeriod.GetPreviousPeriod();
                    DateTime d2 = myPeriod.EndDate;
                    var s = new Visifire.Charts.DataSeries { XValueType = Visifire.Charts.ChartValueTypes.Date };
                    // The do-while always adds at least one point, starting at GetPreviousPeriod
                    // and stepping by Interval days or months while the date is not past EndDate.
                    do
                    {
                        var p = new Visifire.Charts.DataPoint();
                        p.XValue = d1;

                        if (myPeriod.IntervalType == Visifire.Charts.IntervalTypes.Days)
                            d1 = d1.AddDays(myPeriod.Interval);
                        else
                            d1 = d1.AddMonths(myPeriod.Interval);
                        s.DataPoints.Add(p);
                    } while (d1 <= myPeriod.EndDate);
                    s.Opacity = 0;
                    s.ShowInLegend = false;
                    // chkLegend_Checked looks for this exact name to remove the placeholder again.
                    s.Name = "blankS";
                    chart.Series.Add(s);
                    aY1.Enabled = false;
                    totText.Visibility = Visibility.Visible;
                    totText.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    totText.Text = "No Data Available";
                }
            }
        }

        /// <summary>
        /// Removes any placeholder and restores the title, then re-enables the series tied to the
        /// checked box and turns the Y axes back on as its axis needs.
        /// </summary>
        private void chkLegend_Checked(object sender, RoutedEventArgs e)
        {
            #region Fields

            bool tmp = false;
            Visifire.Charts.DataSeries blankSeries = new Visifire.Charts.DataSeries();

            #endregion

            //check if there is any blank series and remove it before plotting original data
            foreach (Visifire.Charts.DataSeries s in chart.Series)
            {
                // Only the first series named "blankS" is taken, and it is removed after the loop
                // so the collection is not changed while it is being enumerated.
                if (s.Name == "blankS")
                {
                    tmp = true;
                    blankSeries = s;
                    break;
                }
            }
            if (tmp)
                chart.Series.Remove(blankSeries);

            //check if title exists, if not: recreate it [it is disposed in the blank plotting section above, if there is no data to plot]
            if (chart.Titles.Count == 0)
                chart.Titles.Add(new Visifire.Charts.Title() { Text = chartTitle });

            // The message hidden here is the one shown by the unchecked handler when no series
            // remains.
            totText.Visibility = Visibility.Collapsed;
            var chk = (CheckBox)sender;
            string[] keyValue = chk.Tag.ToString().Split('+');
            string[] sortedFields = y2Field.Split(';');
            string y2RealName = string.Empty;

            if (chk.Tag != null)
            {
                // In the single stacked Y2 case, every Secondary series is re-enabled together
                // with the secondary axis, and then the series for the checked box is enabled.
                if (sortedFields.Count() == 1 && y2Stacked == true)
                {
                    var n = from s in chart.Series
                            where s.AxisYType == Visifire.Charts.AxisTypes.Secondary
                            select s;
                    if (n.Count() > 0)
                    {
                        if (chart.Visibility == Visibility.Collapsed)
                            chart.Visibility = Visibility.Visible;
                        foreach (Visifire.Charts.DataSeries s in n)
                        {
                            s.Enabled = true;
                            if (aY2.Enabled == false && s.AxisYType == Visifire.Charts.AxisTypes.Secondary)
                                aY2.Enabled = true;
                        }
                    }
                    foreach (Visifire.Charts.DataSeries s in chart.Series)
                    {
                        if (s.Tag.ToString() == keyValue[0] && s.AxisYType.ToString() == keyValue[1])
                        {
                            if (chart.Visibility == Visibility.Collapsed)
                                chart.Visibility = Visibility.Visible;
                            s.Enabled = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Otherwise, only the matching series is enabled, and the secondary axis comes
                    // back only if that series' tag equals one of the resolved Y2 display names.
                    foreach (Visifire.Charts.DataSeries s in chart.Series)
                    {
                        if (s.Tag.ToString() == keyValue[0] && s.AxisYType.ToString() == keyValue[1])
                        {
                            //if the chart isnt visible reenable it
                            if (chart.Visibility == Visibility.Collapsed)
                                chart.Visibility = Visibility.Visible;
                            s.Enabled = true;
                            if (!string.IsNullOrEmpty(y2Field))
                            {
                                foreach (var y2F in sortedFields)
                                {
                                    // The name is resolved the same way as in the unchecked
                                    // handler: the part after '.' is used if there is one, and
                                    // Single throws unless exactly one ViewFields entry matches.
                                    if (y2F.Contains('.'))
                                        y2RealName =
                                            (from items in chartItems.Element("ViewFields").Elements()
                                             where
                                                 items.Attribute("DisplayName").Value ==
                                                 y2F.Split('.')[1]
                                             select items).Single().Attribute("DisplayName").Value;
                                    else
                                        y2RealName =
                                            (from items in chartItems.Element("ViewFields").Elements()
                                             where
                                                 items.Attribute("DisplayName").Value ==
                                                 y2F
                                             select items).Single().Attribute("DisplayName").Value;
                                    if (y2RealName.Equals(s.Tag.ToString()))
                                    {
                                        aY2.Enabled = true;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }

                // A LINQ query expression gives a non-null object even when nothing matches, so
                // the primary axis is re-enabled on every check whose Tag is non-null.
                var n2 = from s in chart.Series
                         where s.AxisYType == Visifire.Charts.AxisTypes.Primary
                         select s;

                if (n2 != null)
                    aY1.Enabled = true;
            }
        }

        /// <summary>
        /// Picks the Y axis step from the largest value. Nothing is changed for an empty list.
        /// </summary>
        private void SetAxisInterval(Visifire.Charts.Axis axis, System.Collections.Generic.List<double> allValues)
        {
            if (allValues.Count != 0)
            {
                double maxVal = allValues.Max();
                // Worked values: a max of 7 has Log10 of 0.85 and gets step 1. A max of 0.4 gets
                // 0.1. A max of 250 has Log10 above 1 and gets NaN. A max of -5 gives a NaN Log10,
                // fails every test and leaves the axis as it was.
                if (Math.Log10(maxVal) <= 1 && maxVal >= 1 && Math.Log10(maxVal) >= 0)
                    axis.Interval = 1;
                else if (maxVal < 1 && maxVal > -1)

                    axis.Interval = 0.1;
                else if (Math.Log10(maxVal) > 1 && maxVal > 1)
                    axis.Interval = double.NaN;
            }
        }

        /// <summary>
        /// Decides whether an XML row passes the id filter. Every row passes while the filter is
        /// ignored or no id set exists.
        /// </summary>
        protected bool JoinIncludeItem(XElement x)
        {
            if (_ignoreFilter || _filterIds == null) return true;
            string cid;
            // For a qualified X field such as "Orders.Date", the id attribute name is the
            // formatted list name "Orders" followed by "." and _idField.
            if (_xField.Contains('.'))
            {
                cid = x.Attribute(this.FormatSharePointListName(_xField.Split('.')[0]) + "." + _idField).Value;
                return _filterIds.Contains(cid);
            }
            // If the row lacks the id attribute, Attribute returns null and reading Value throws
            // NullReferenceException.
            cid = x.Attribute(_idField).Value;
            return _filterIds.Contains(cid);
        }
    }
}
