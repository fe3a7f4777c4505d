using System;
using System.Globalization;
using System.Windows.Data;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// A folder row (FilterGroupItem whose Value is the folder's path, e.g. "Shared Documents/Plans",
    /// or "sites/docs/Shared Documents/Plans" in a sub-site) gives the folder's URL under SiteUrl.
    /// </summary>
    public class FolderUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FilterGroupItem m = (FilterGroupItem)value;
            string baseWeb = WebPartProperties.RelativePath.Trim('/');
            string folder = m.Value;
            if (baseWeb.Length > 0 && folder.StartsWith(baseWeb + "/", StringComparison.OrdinalIgnoreCase))
                folder = folder.Substring(baseWeb.Length + 1);
            return WebPartProperties.SiteUrl.TrimEnd('/') + "/" + folder;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>Passes an item's value through unchanged.</summary>
    public class ItemGeneralConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
