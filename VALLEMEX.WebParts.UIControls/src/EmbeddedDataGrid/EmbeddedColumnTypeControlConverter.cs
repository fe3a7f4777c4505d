/*
 * Builds link controls for cells of the embedded data grid, choosing the output only by the
 * parameter keyword. "URL" and "HyperLink" turn an "address, label" string into one hyperlink
 * button. "MultiHyperLink" turns a '|'-separated list of "label;address" entries into a ListBox of
 * buttons. Any other keyword yields an empty TextBlock. Convert reads no instance or shared state,
 * so calls may come in any order, and ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using VALLEMEX.WebParts.UIControls;

namespace VALLEMEX.WebParts.UIControls.EmbeddedDataGrid
{
    public class EmbeddedColumnTypeControlConverter : IValueConverter
    {

        int colCount = 1;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TextBlock text = new TextBlock();
            switch (parameter.ToString())
            {
                
                case "URL":
                case "HyperLink":

                    // A null value is treated as empty, giving a button with an empty label and no
                    // address.
                    if (value == null) value = string.Empty;
                    int index = value.ToString().IndexOf(',');
                    text.Margin = new Thickness(5, 0, 5, 0);
                    // For "A, B" the label is "B" and the address "A"; with no comma the label
                    // stays empty.
                    text.Text = ((index != -1) ? value.ToString().Substring(index + 1).Trim() : string.Empty);
                    HyperlinkButton button = new HyperlinkButton();
                    button.BorderThickness = new Thickness(0);
                    button.TargetName = "_blank";
                    button.Content = text.Text;
                    if (index != -1) button.NavigateUri = new Uri(value.ToString().Remove(index), UriKind.RelativeOrAbsolute);

                    return button;
                case "MultiHyperLink":

                    // Entries with a second part get an absolute address: "A;u1|B" gives a linked
                    // button A and an unlinked button B.
                    if (value == null) value = string.Empty;
                    ListBox _multiHyperlinkListBox = new ListBox();
                    StackPanel panel = new StackPanel();
                    string[] multiFields = value.ToString().Split('|'); //Name ; URL
                    foreach (string multiField in multiFields)
                    {
                        if (!string.IsNullOrEmpty(multiField))
                        {
                            string[] parseMultiField = multiField.Split(';');
                            if (parseMultiField.Length > 0)
                            {
                                text = new TextBlock();
                                text.Text = parseMultiField[0].Trim();
                                text.Margin = new Thickness(5, 0, 5, 0);
                                HyperlinkButton button1 = new HyperlinkButton();
                                button1.TargetName = "_blank";
                                button1.Content = text;
                                if (parseMultiField.Length > 1 && !string.IsNullOrEmpty(parseMultiField[1])) button1.NavigateUri = new Uri(parseMultiField[1]);
                                _multiHyperlinkListBox.Items.Add(button1);
                            }
                        }
                    }
                    return _multiHyperlinkListBox;
            }
            // Unknown keywords fall through to the empty TextBlock.
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public static bool scrollGrid = false;
    }

}
