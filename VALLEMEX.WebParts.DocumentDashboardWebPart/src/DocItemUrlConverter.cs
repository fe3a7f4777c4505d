using System;
using System.Windows.Data;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    public class DocItemUrlConverter : IValueConverter
    {
        public object Convert(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DashBoardDoc m = (DashBoardDoc)value;
            // FileRef starts with '/' (MainPage keeps it from its first '/'), so it is joined as is.
            // A RelativePath of one character or less gives SiteUrl/ListName/FileRef. Otherwise
            // the first segment is dropped, so "/sites/rt" becomes "/rt". When FileRef starts with
            // that (ignoring case), the rest of FileRef follows SiteUrl. A single-segment path
            // puts FileRef straight after SiteUrl.
            if (WebPartProperties.RelativePath.Length > 1)
            {
                string relativePath = WebPartProperties.RelativePath.TrimStart('/');
                if (relativePath.IndexOf('/') > 0)
                {
                    relativePath = relativePath.Remove(0, relativePath.IndexOf('/'));
                    if (m.FileRef.StartsWith(relativePath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        relativePath=m.FileRef.Remove(0, relativePath.Length);
                    }
                    return string.Format("{0}" + relativePath, WebPartProperties.SiteUrl);
                }
                else
                {
                    return string.Format("{0}" + m.FileRef, WebPartProperties.SiteUrl);
                }

            }
            else
                return string.Format("{0}/{1}" + m.FileRef, WebPartProperties.SiteUrl, WebPartProperties.ListName);

        }

        public object ConvertBack(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
