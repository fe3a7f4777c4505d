/*
 * Turns a DashBoardDoc into its modified date as display text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    public class PopupDateColumnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DashBoardDoc m = (DashBoardDoc)value;
            // Uses the current thread culture, not the culture argument: a two-digit day, an
            // abbreviated month name and a two-digit year.
            return m.ModifiedDate.ToString("dd-MMM-yy");
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
