/*
 * A binding converter that turns a ListItemDetail into the visibility of its images or attachments
 * section. Until the item's attachments have loaded, every section stays visible. After that, the
 * parameter "Images" or "Attachments" shows its section only when that collection has entries, and
 * any other parameter collapses it. Only one-way conversion is supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public class ListItemDetailBindingVisibilityConverter : IValueConverter
    {
        public object Convert(object sharepointClientCompleted, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other bound value, including null, throws instead of returning a visibility.
            var clientCompleted = sharepointClientCompleted as ListItemDetail;
            if (clientCompleted == null)
                throw new Exception("ListItemDetailBindingVisibilityConverter should be used with a ListItemDetail databinding.");

            // Keeping the section visible until loading completes means it does not disappear
            // while its contents are still arriving.
            if (!clientCompleted.AttachmentsClientCompleted)
                return Visibility.Visible;

            switch (System.Convert.ToString(parameter))
            {
                case "Images":
                    if (clientCompleted.Images.Count > 0)
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                case "Attachments":
                    if (clientCompleted.Attachments.Count > 0)
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                
                default:
                    return Visibility.Collapsed;

            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
