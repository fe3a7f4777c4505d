/*
 * Turns a bound field value into a display control, choosing the control by the converter
 * parameter: a list box of hyperlink buttons for multi-link values, one hyperlink button for URL
 * or HyperLink values, and an empty TextBlock for anything else. Conversion is one-way, and
 * ConvertBack returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    /// <summary>
    /// The custom converter for a datagrid column from sharepoint to the appropriate control
    /// </summary>
    public class DataGridColumnTypeControlConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TextBlock tbLink = new TextBlock();

            // The parameter names the field kind and must not be null, since ToString is called on
            // it; the case labels match case-sensitively.
            switch (parameter.ToString())
            {
                case "MultiHyperLink" :
                    ListBox listBox = new ListBox();                    


                    // Entries are separated by '|' and each is read as 'text;url'. Empty entries,
                    // such as the one left after a trailing '|', are skipped.
                    string[] urls = value.ToString().Split('|');
                    foreach (string url in urls)
                    {
                        if (string.IsNullOrEmpty(url)) { continue; }
                        string[] linkUrl = url.Split(';');
                        if (linkUrl.Length > 0)
                        {
                            tbLink = new TextBlock();
                            tbLink.Text = linkUrl[0].Trim();
                            tbLink.Margin = new Thickness(5, 0, 5, 0);
                            HyperlinkButton hl = new HyperlinkButton();
                            hl.TargetName = "_blank";
                            hl.Content = tbLink;

                            // An entry with no ';' or with an empty URL part still shows its text,
                            // but the button has no navigation target.
                            if (linkUrl.Length > 1 && !String.IsNullOrEmpty(linkUrl[1]))
                                hl.NavigateUri = new Uri(linkUrl[1]);

                            listBox.Items.Add(hl);
                        }

                    }


                    return listBox;

                case "URL":
                case "HyperLink":

                    // The value is read as 'url,label', split at the first comma. For 'x,  Report'
                    // the button shows 'Report' and points to 'x'; with no comma the button gets
                    // empty text and no URI.
                    int index = value.ToString().IndexOf(',');

                    tbLink.Margin = new Thickness(5, 0, 5, 0);
                    tbLink.Text = index == -1 ? string.Empty : value.ToString().Substring(index + 1).Trim();

                    HyperlinkButton hl2 = new HyperlinkButton();
                    hl2.BorderThickness = new Thickness(0);
                    hl2.TargetName = "_blank";
                    hl2.Content = tbLink.Text;
                    if (index != -1)
                        hl2.NavigateUri = new Uri(value.ToString().Remove(index), UriKind.RelativeOrAbsolute);


                    return hl2;

                default:
                    // For other field kinds the empty TextBlock created at the top is returned,
                    // and the value itself is not shown.
                    return tbLink;
            }

        }
        #endregion

        #region IValueConverter Members

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
