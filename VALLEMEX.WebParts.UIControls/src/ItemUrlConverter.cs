/*
 * Builds a list item's display-form URL from a ListItemDetail and a "site,list" converter
 * parameter. For example, "siteA,Tasks" with ListItemId 7 gives
 * "siteA/Lists/Tasks/DispForm.aspx?ID=7".
 */
using System;
using System.Windows.Data;

namespace VALLEMEX.WebParts.UIControls
{    
    public class ItemUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var item = (ListItemDetail)value;
            var itemid = item.ListItemId.ToString();


            // The parameter must contain at least one comma. Parts after the second one are
            // ignored.
            var param = ((string)parameter).Split(',');
            var siteurl = param[0];
            var listname = param[1];
            var results = string.Format("{0}/Lists/{1}/DispForm.aspx?ID={2}", siteurl, listname, itemid);
            return results;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
