/*
 * Builds the display-form address of a list item for binding. The item's ID attribute is read from
 * the bound XML element, and the parameter supplies the site base and list title. Conversion is
 * one-way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    public class ItemUrlConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            XElement itemNode = (XElement)value;

            string id = itemNode.Attribute("ID").Value;

            // The parameter is "base,list": with ID 7 and "S,Tasks" the result is
            // "S/Lists/Tasks/DispForm.aspx?ID=7".
            string[] items = ((string)parameter).Split(',');
            string baseUrl = items[0];
            string listTitle = items[1];

            string url = string.Format("{0}/Lists/{1}/DispForm.aspx?ID={2}", baseUrl, listTitle, id);

            return url;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
