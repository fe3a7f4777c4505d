using System;
using System.Windows.Data;
using System.Xml.Linq;

namespace VALLEMEX.WebParts.UIControls
{
    public class UrlNameConverter : IValueConverter
    {
        /// <summary>
        /// Used to separate AttributeValue into FieldHyperlink Url and Name
        /// </summary>
        /// <param name="value">XElement whose values are to be used to fill the grid</param>
        /// <param name="targetType">Not Used</param>
        /// <param name="parameter">string which specifies which attribute is to be separated ie FieldHyperLinkDetailUrlName, FieldHyperLinkNewFormUrlName, FieldHyperLinkEditFormUrlName</param>
        /// <param name="culture">Not Used</param>
        /// <returns>string which represents the Url or Name of FieldHyperLink</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            XElement XElementValue = (XElement)value;
            string TypeOfField = (string)parameter;
            if (XElementValue.Attribute(TypeOfField).Value.Contains(","))
            {
                return XElementValue.Attribute(TypeOfField).Value.Substring(((XElement)value).Attribute(TypeOfField).Value.IndexOf(',') + 1);
            }
            else
            {
                return XElementValue.Attribute(TypeOfField).Value;
            }

        }

        /// <summary>
        /// Display-only converter. Any two-way binding reaching this throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
