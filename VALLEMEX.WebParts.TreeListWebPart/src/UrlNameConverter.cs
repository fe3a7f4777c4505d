using System;
using System.Linq;
using System.Windows.Data;
using System.Xml.Linq;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    /// <summary>
    /// A Value Converter to assist with the display of the Url column from SPList 
    /// The reason for this converter is that we need to display only the caption of the url and 
    /// not the entire caption and name pairs 
    /// For eg. If the Url is http://site.example/site/Lists/DispForm.aspx?ID=1,Caption, 
    /// we need to return Caption only
    /// </summary>
    public class UrlNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be an XElement, and the attribute named by the parameter must exist
            // on it.
            var xmlItem = (XElement)value;
            var columnname = (string)parameter;

            //Check whether it is a valid url caption string
            if (xmlItem.Attribute(columnname).Value.Contains(","))
            {
                return xmlItem.Attribute(columnname).Value.Substring(xmlItem.Attribute(columnname).Value.IndexOf(',') + 1);
            }
            else
            {
                return xmlItem.Attribute(columnname).Value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
