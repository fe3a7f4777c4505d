/*
 * Sets the Visibility of a ListItemDetail's images or attachments part. The part stays visible
 * until its attachment request completes. After that, it shows only when the collection named by
 * the binding parameter has entries. The enum alongside lists the field kinds that
 * ColumnTypeControlConverter renders.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Data;
using VALLEMEX.UserControls.ListRecordViewerControl;

namespace VALLEMEX.WebParts.ListItemViewerWebPart
{
    public class ListItemDetailBindingVisibilityConverter : IValueConverter
    {
        public object Convert(object sharepointClientCompleted, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ListItemDetail listItemDetail = sharepointClientCompleted as ListItemDetail;
            if(listItemDetail == null)
                throw new Exception("ListItemDetailBindingVisibilityConverter should be used with a ListItemDetail databinding.");

            // Until attachments finish loading, the result is Visible regardless of the parameter.
            if (!listItemDetail.AttachmentsClientCompleted)
                return Visibility.Visible;

            var param = System.Convert.ToString(parameter);
            if (param != null) 
            {
                // The match is case-sensitive, so only "Images" or "Attachments" can show the part
                // once loading is done; any other parameter gives Collapsed.
                switch (param)
                {
                    case "Images":
                        return listItemDetail.Images.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    case "Attachments":
                        return listItemDetail.Attachments.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// ColumnTypeControlConverter renders TaxonomyFieldTypeMulti exactly like MultiChoice, as a
    /// bulleted list split on commas.
    /// </summary>
    public enum ListItemDetailFieldType
    {
        Text,
        HyperLink,
        Html,
        MultiHyperLink,
        MultiChoice,
        TaxonomyFieldTypeMulti
    }
}
