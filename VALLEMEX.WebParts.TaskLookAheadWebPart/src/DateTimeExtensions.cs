/*
 * Date helpers that move a date back to midnight on the first day of its week, month or year.
 */
using System;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                // Wraps a negative gap into 0–6. With a Monday start, a Sunday gives -1, which
                // becomes 6 days back.
                diff += 7;
            }

            return dt.AddDays(-1 * diff).Date;
        }

        public static DateTime StartofMonth(this DateTime dt)
        {
            DateTime d = new DateTime(dt.Year, dt.Month, 1);
            return d;
        }

        public static DateTime StartofYear(this DateTime dt)
        {
            DateTime d = new DateTime(dt.Year, 1, 1);
            return d;
        }
    }
}
