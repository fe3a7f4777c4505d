/*
 * Turns a bound XElement into the value of the attribute named by the ConverterParameter;
 * converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Data;
using System.Globalization;
using System.Xml.Linq;

namespace VALLEMEX.WebParts.Common
{
    public class XmlConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            XElement x = (XElement)value;

            // A missing attribute makes Attribute return null, so .Value throws
            // NullReferenceException.
            return x.Attribute((string)parameter).Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
