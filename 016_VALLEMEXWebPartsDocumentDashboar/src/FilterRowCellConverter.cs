using System;
using System.Globalization;
using System.Windows.Data;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    public class FilterRowCellConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a FilterGroupItem. Value is used as a format string, so a lone "{"
            // throws FormatException and "{{" becomes "{".
            FilterGroupItem m = (FilterGroupItem)value;
            return string.Format(m.Value);
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
