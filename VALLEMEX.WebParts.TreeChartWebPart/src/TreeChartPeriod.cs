/*
 * Parses a period string into a step of days or months, plus an optional start and end date. The
 * step and StartDate are static, so the static helpers that snap dates to period boundaries and
 * test membership read whatever the last constructed instance set. An instance must therefore be
 * constructed before those helpers are used, and each new instance overwrites the shared state.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Visifire.Charts;

namespace VALLEMEX.WebParts.TreeChartWebPart
{
    public class TreeChartPeriod
    {
        #region public properties

        public static DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// Bounds of a Number X axis; 0 is no bound, and nothing sets them.
        /// </summary>
        public static double YStartValue { get; private set; }
        public static double YEndValue { get; private set; }

        /// <summary>
        /// Months and Days read the static fields, so every instance reports the step of the most
        /// recently constructed one.
        /// </summary>
        public int Months 
        {
            get { return _months; }
        }
        
        public double Days
        {
            get { return _days; }
        }

        public IntervalTypes IntervalType { get; private set; }
        public int Interval { get; private set; }

        #endregion

        #region class fields

        private static int _months;
        private static double _days;

        #endregion

        public static string DateFormatString { get; set; }

        /// <summary>
        /// Defaults to a one-month step before parsing, so input that does not parse still leaves a
        /// usable period.
        /// </summary>
        public TreeChartPeriod(string periodString)
        {
            _months = 1;
            _days = 0.0;
            Interval = 1;
            IntervalType = IntervalTypes.Months;
            StartDate = new DateTime(1900, 1, 1);
            EndDate = new DateTime(1900, 1, 1);

            ParseString(periodString);
        }

        /// <summary>
        /// The expected form is "DAY;n" or "MONTH;n", optionally followed by ";start" or
        /// ";start;end"; the unit is matched case-insensitively. With fewer than two items the
        /// monthly default applies. An unrecognised unit keeps the defaults, but any dates are
        /// still read.
        /// </summary>
        private void ParseString(string periodString)
        {
            var items = periodString.Split(";".ToArray(), StringSplitOptions.RemoveEmptyEntries);

            int months = 1;
            double days = 1.0;

            if (items.Length >= 2)
            {
                if (String.Compare(items[0], "DAY", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // If the count cannot be parsed or is not above 0, the one-month default
                    // stays. A fractional count such as 1.5 steps by 1.5 days, while
                    // Convert.ToInt32 rounds Interval to 2.
                    if (double.TryParse(items[1], out days) && days > 0)
                    {
                        _days = days;
                        _months = 0;
                        this.IntervalType = IntervalTypes.Days;
                        this.Interval = Convert.ToInt32(days);
                    }
                }
                else if (String.Compare(items[0], "MONTH", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (int.TryParse(items[1], out months) && months > 0)
                    {
                        _days = 0.0;
                        _months = months;
                        this.IntervalType = IntervalTypes.Months;
                        this.Interval = months;
                    }
                }

                // Dates are read only when there are exactly three or four items; with five or
                // more, none are set. A date string that does not convert makes Convert.ToDateTime
                // throw.
                if (items.Length == 3)
                {
                    TreeChartPeriod.StartDate = Convert.ToDateTime(items[2]);
                }

                if (items.Length == 4)
                {
                    TreeChartPeriod.StartDate = Convert.ToDateTime(items[2]);
                    this.EndDate = Convert.ToDateTime(items[3]);
                }
            }
            else
            {
                _days = 0.0;
                _months = 1;
                this.IntervalType = IntervalTypes.Months;
                this.Interval = 1;
            }
        }

        internal static DateTime GetPeriodStartDate(DateTime dateTime)
        {
            // Steps from StartDate in whole periods. For a date at or after StartDate, it moves
            // forward until it passes the date, then steps back once. Example: with a one-month
            // step, StartDate on the 1st and a date on the 15th two months later, the loop stops
            // on the 1st three months later and returns the 1st two months later.
            DateTime periodStart = new DateTime(TreeChartPeriod.StartDate.Ticks);
            
            if(DateTime.Compare(dateTime, periodStart) >= 0)
            {
                do 
                {
                    periodStart = periodStart.AddDays(TreeChartPeriod._days)
                        .AddMonths(TreeChartPeriod._months);
                }
                while (periodStart <= dateTime);

                periodStart = periodStart.AddDays(TreeChartPeriod._days * -1.0)
                    .AddMonths(TreeChartPeriod._months * -1);
            }
            else
            {
                // For a date before StartDate, it steps back until the boundary is strictly
                // earlier than the date.
                do
                {
                    periodStart = periodStart.AddDays(TreeChartPeriod._days * -1.0)
                            .AddMonths(TreeChartPeriod._months * -1);
                }
                while (periodStart >= dateTime);
            }

            return periodStart;
        }

        /// <summary>
        /// Returns true only when both strings parse, the date snaps to exactly periodStartDate,
        /// and the date is not before StartDate; otherwise it returns false.
        /// </summary>
        internal static bool IsInPeriod(string date, string periodStartDate)
        {
            DateTime psd = DateTime.MaxValue;
            DateTime ed = DateTime.MinValue;
            bool ret = false;

            if (DateTime.TryParse(periodStartDate, out psd))
            {
                if (DateTime.TryParse(date, out ed))
                {
                    if (DateTime.Compare(TreeChartPeriod.GetPeriodStartDate(ed), psd) == 0 && DateTime.Compare(ed, TreeChartPeriod.StartDate) >= 0)
                        ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the boundary one step before StartDate.
        /// </summary>
        internal DateTime GetPreviousPeriod()
        {
            DateTime dt = new DateTime(TreeChartPeriod.StartDate.Ticks);
            return dt.AddDays(_days * -1).AddMonths(_months * -1);
        }

        /// <summary>
        /// Returns false for an unparseable value.
        /// </summary>
        internal static bool IsPriorToStartDate(string xValue)
        {
            DateTime dt = DateTime.MinValue;
            bool ret = false;

            if (DateTime.TryParse(xValue, out dt))
            {
                if (DateTime.Compare(dt, TreeChartPeriod.StartDate) < 0)
                    ret = true;
            }

            return ret;
        }
    }
}
