/*
 * Builds the Silverlight control that displays one ListItemDetailField in a binding, chosen by the
 * field's Type: wrapped text, a single hyperlink, a stack of hyperlinks, a bulleted list of
 * choices, or a read-only rich text box loaded with HTML. Multi-part values arrive as one
 * delimited string that each case splits its own way. Input that isn't a field, or a Type with no
 * case, yields an empty TextBlock. ConvertBack throws, so bindings using this converter must be
 * one-way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Browser;
using System.Windows.Controls.Primitives;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
public class ColumnTypeControlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Created first so it can serve as the fallback result and, in the Text and HyperLink
            // cases, as the displayed text.
            TextBlock defaultTextBlock = new TextBlock();
            ListItemDetailField field = value as ListItemDetailField;            

            if (field == null) return defaultTextBlock;

            switch (field.Type)
            {
                case ListItemDetailFieldType.Text:
                    defaultTextBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                    // Value must be non-null here and in every case below, because Trim,
                    // IndexOf and Split throw on null.
                    defaultTextBlock.Text = field.Value.Trim();
                    return defaultTextBlock;

                case ListItemDetailFieldType.HyperLink:

                    // HyperLink values take the form URI, comma, description, and only the first
                    // comma splits them. For "page.aspx, Home" the comma is at 9, so the text is
                    // "Home" and Remove(9) leaves "page.aspx", which RelativeOrAbsolute accepts.
                    int commaPosition = field.Value.IndexOf(',');

                    defaultTextBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                    // Without a comma the button shows empty text and gets no NavigateUri.
                    defaultTextBlock.Text = commaPosition != -1 ? field.Value.Substring(commaPosition + 1).Trim() : String.Empty;
                    
                    HyperlinkButton defaultHyperLinkButton = new HyperlinkButton();
                    defaultHyperLinkButton.TargetName = "_blank";
                    defaultHyperLinkButton.Content = defaultTextBlock;
           
                    // if uri exists navigate
                    if (commaPosition != -1) defaultHyperLinkButton.NavigateUri = new Uri(field.Value.Remove(commaPosition), UriKind.RelativeOrAbsolute);
                    return defaultHyperLinkButton;

                case ListItemDetailFieldType.MultiHyperLink:
                    StackPanel multiHyperLinkHolder = new StackPanel();
                            
                    // MultiHyperLink values list entries separated by '|', each written as text,
                    // semicolon, URI, and every non-empty entry becomes one vertically stacked
                    // button. An entry without a semicolon, or with nothing after it, gets a
                    // button with text but no NavigateUri.
                    foreach(string hyperlinkWithSeperator in field.Value.Split(new char[] { '|'})){
                        if (!String.IsNullOrEmpty(hyperlinkWithSeperator)) {
                            string[] hyperlinkWithDescription = hyperlinkWithSeperator.Split(new char[] { ';' });

                            if (hyperlinkWithDescription.Length > 0)
                            {
                                defaultTextBlock = new TextBlock();
                                defaultTextBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                                defaultTextBlock.Text = hyperlinkWithDescription[0].Trim();
                                defaultHyperLinkButton = new HyperlinkButton();
                                defaultHyperLinkButton.TargetName = "_blank";
                                defaultHyperLinkButton.Content = defaultTextBlock;

                                if (hyperlinkWithDescription.Length > 1 && !String.IsNullOrEmpty(hyperlinkWithDescription[1])) defaultHyperLinkButton.NavigateUri = new Uri(hyperlinkWithDescription[1]);
                                multiHyperLinkHolder.Children.Add(defaultHyperLinkButton);
                            }
                        }
                    }

                    return multiHyperLinkHolder;

                case ListItemDetailFieldType.MultiChoice:
                  
                    StackPanel multiChoiceHolder = new StackPanel();

                    // MultiChoice values are separated by commas, so a choice cannot itself
                    // contain one. "Red,,Blue" gives two rows, Red and Blue, because the empty
                    // piece between the commas is skipped.
                    foreach (string hyperlinkWithSeperator in field.Value.Split(new char[] { ',' }))
                    {
                        if (!String.IsNullOrEmpty(hyperlinkWithSeperator))
                        {
                            StackPanel containerPanel = new StackPanel();
                            containerPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;

                            // The 4-by-4 black ellipse with a 5-pixel right margin acts as the
                            // bullet before the choice text.
                            Ellipse dot = new Ellipse();
                            dot.Height = 4;
                            dot.Width = 4;
                            dot.Fill = new SolidColorBrush(System.Windows.Media.Colors.Black);
                            dot.Margin = new Thickness(0, 0, 5, 0);

                            containerPanel.Children.Add(dot);

                            defaultTextBlock = new TextBlock();
                            defaultTextBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                            defaultTextBlock.Text = hyperlinkWithSeperator.Trim();

                            containerPanel.Children.Add(defaultTextBlock);
                            multiChoiceHolder.Children.Add(containerPanel);
                        }                       
                    }

                    return multiChoiceHolder;

                case ListItemDetailFieldType.Html:
                                        
                    // The transparent background and zero border let the HTML blend into the
                    // surrounding layout, and read-only stops the user editing it.
                    HtmlRichTextBox htmlRichTextBox = new HtmlRichTextBox();
                    htmlRichTextBox.Background = new SolidColorBrush(Colors.Transparent);
                    htmlRichTextBox.Load(field.Value);
                    htmlRichTextBox.IsReadOnly = true;
                    htmlRichTextBox.BorderThickness = new Thickness(0);

                    return htmlRichTextBox;
            }

            // Reached only when Type matches none of the cases, returning the still-empty
            // TextBlock.
            return defaultTextBlock;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
