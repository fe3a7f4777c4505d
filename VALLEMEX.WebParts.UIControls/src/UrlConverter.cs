/*
 * Reads the attribute named by the converter parameter from a bound XElement and returns its text
 * up to the first comma, or the whole value when it has no comma. For example, "12,Item" gives
 * "12".
 */
using System;
using System.Windows.Data;
using System.Linq;
using System.Xml.Linq;

namespace VALLEMEX.WebParts.UIControls
{    
    public class UrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var item = (XElement)value;
            var parentKey = (string)parameter;
            // A missing attribute makes Attribute return null, so this line throws.
            if (item.Attribute(parentKey).Value.ToString().Contains(","))
            {
                // The substring stops before the first comma. A value such as ",x" therefore gives
                // an empty string.
                var listItemIdVal = string.Format("{0}", item.Attribute(parentKey).Value.ToString().Substring(0, item.Attribute(parentKey).Value.ToString().IndexOf(',')));
                return listItemIdVal;
            }
            else
            {
                var results = string.Format("{0}", item.Attribute(parentKey).Value);
                return results;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
