/*
 * Decides whether a detail section is shown from a ListItemDetail binding value. The section stays
 * visible while attachments or documents are still loading. After that, the converter parameter
 * picks which collection must be non-empty for it to show.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VALLEMEX.UserControls.TabRecordViewerControl
{
    public class ListItemDetailBindingVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Throws for any other bound value, including null.
        /// </summary>
        public object Convert(object sharepointClientCompleted, Type targetType, object parameter, CultureInfo culture)
        {
            //Here Items (of SmartCollection) are used with the same referece of ListItemDetail.

            ListItemDetail SharePointClientData = sharepointClientCompleted as ListItemDetail;

            if (SharePointClientData == null)
                throw new Exception("ListItemDetailBindingVisibilityConverter should be used with a ListItemDetail databinding.");

            // Both loads must finish before counts decide anything; until then Visible is returned
            // whatever the parameter.
            if (!SharePointClientData.AttachmentsClientCompleted)
                  return Visibility.Visible;

            if (!SharePointClientData.DocumentsClientCompleted)
                  return Visibility.Visible;

            string param = System.Convert.ToString(parameter);

            if (param != null)
            {
                // Matching is exact and case-sensitive, and an unknown parameter falls through to
                // Collapsed. Example: "Images" with three images gives Visible, and with none
                // gives Collapsed.
                switch (param)
                {
                    case "Images":
                            return SharePointClientData.Images.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

                    case "Attachments":
                        return SharePointClientData.Attachments.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

                    case "EmbeddedList":
                        return SharePointClientData.EmbeddedList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

                    case "Documents":
                        return SharePointClientData.Documents.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                }

            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Converting back always throws, so the converter fits only one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
