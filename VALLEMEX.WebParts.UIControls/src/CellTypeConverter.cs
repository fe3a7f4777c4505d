/*
 * Turns a bound collection of key/value pairs into the ListItemDetailField of its first entry, so
 * a cell can bind to that field; ConvertBack is not supported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace VALLEMEX.WebParts.UIControls
{    
    public enum ListItemDetailFieldType
    {
        Text,
        HyperLink,
        Html,
        MultiHyperLink,
        MultiChoice,
        LookupMulti,
        HyperlinkButton
    }

    public class CellTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var item = value as ObservableCollection<KeyValuePair<string, ListItemDetailField>>;            
            // A value that is not such a collection, or an empty one, throws here instead of
            // returning null.
            return item[0].Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
