/*
 * Lets a data binding show a filter row cell as the Value of its FilterGroupItem; binding the
 * other way is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    public class FilterRowCellConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a FilterGroupItem. Value is returned as literal text.
            FilterGroupItem m = (FilterGroupItem)value;
            return m.Value;
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any two-way binding that writes back through this converter fails here with
            // NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
