/*
 * Turns a bound ListItemDetailField into the Silverlight control that displays it, choosing the
 * control by the field's Type. Plain text becomes a wrapping TextBlock, and single or multiple
 * links become HyperlinkButtons that open in a new window. Multi-value choices become a bulleted
 * vertical list, and HTML goes into a read-only HtmlRichTextBox. Input that is not a
 * ListItemDetailField, or whose Type has no case, yields an empty TextBlock, and conversion works
 * in one direction only.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Data;
using VALLEMEX.UserControls.ListRecordViewerControl;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.ListItemViewerWebPart
{
    public class ColumnTypeControlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ListItemDetailField listItemDetailField = value as ListItemDetailField;
            // The TextBlock is created before the type check so the null-input path and the
            // unmatched-type path can both return it empty; the multi-link and choice cases
            // reassign the variable for each new block.
            TextBlock text = new TextBlock();
            if (listItemDetailField == null)
            {
                return text;
            }

            switch (listItemDetailField.Type)
            {
                case ListItemDetailFieldType.Text:
                    text.TextWrapping = TextWrapping.Wrap;
                    text.Text = listItemDetailField.Value.Trim();
                    return text;
                case ListItemDetailFieldType.HyperLink:
                    {
                        // The value is "target, label" split at the first comma, so "A, B, Home"
                        // links to "A" with the text "B, Home". Without a comma the link has no
                        // text and no target.
                        var hypLeftof = listItemDetailField.Value.IndexOf(',');
                        text.TextWrapping = TextWrapping.Wrap;
                        text.Text = hypLeftof != -1 ? listItemDetailField.Value.Substring(hypLeftof + 1).Trim() : string.Empty;
                        HyperlinkButton link = new HyperlinkButton();
                        // A TargetName of _blank makes the link open in a new browser window
                        // rather than replacing the page that hosts the control.
                        link.TargetName = "_blank";
                        link.Content = text;
                        if (hypLeftof != -1)
                            link.NavigateUri = new Uri(listItemDetailField.Value.Remove(hypLeftof), UriKind.RelativeOrAbsolute);
                        return link;
                    }
                case ListItemDetailFieldType.MultiHyperLink:
                    var pan = new StackPanel();
                    string[] links = listItemDetailField.Value.Split(new char[] { '|' });
                    foreach (string linkString in links)
                    {
                        if (!string.IsNullOrEmpty(linkString))
                        {
                            // Split always returns at least one element, so a piece with no ';'
                            // becomes a button with a label and no target, and any text after a
                            // second ';' is ignored.
                            string[] linkElements = linkString.Split(new char[] { ';' });
                            if (linkElements.Length > 0)
                            {
                                text = new TextBlock();
                                text.TextWrapping = TextWrapping.Wrap;
                                text.Text = linkElements[0].Trim();
                                HyperlinkButton link = new HyperlinkButton();
                                link.TargetName = "_blank";
                                link.Content = text;
                                if (linkElements.Length > 1 && !string.IsNullOrEmpty(linkElements[1]))
                                    link.NavigateUri = new Uri(linkElements[1]);
                                pan.Children.Add(link);
                            }
                        }
                    }
                    return pan;
                case ListItemDetailFieldType.MultiChoice:
                case ListItemDetailFieldType.TaxonomyFieldTypeMulti:
                    // Values are split on commas and each non-empty part becomes a row with a
                    // small black dot and its trimmed text, so "Red,,Blue" shows two bullets; a
                    // part made only of spaces is not empty and yields a bullet with blank text.
                    string[] choices = listItemDetailField.Value.Split(new char[] { ',' });
                    var multiChoiceContainer = new StackPanel();
                    foreach (string choice in choices)
                    {
                        if (!string.IsNullOrEmpty(choice))
                        {
                            var stackPanel = new StackPanel();
                            stackPanel.Orientation = Orientation.Horizontal;
                            var ellipse = new Ellipse();
                            // A 4 by 4 black ellipse with a 5-unit right margin serves as the
                            // bullet that separates the mark from its text.
                            ellipse.Height = 4;
                            ellipse.Width = 4;
                            ellipse.Fill = new SolidColorBrush(Colors.Black);
                            ellipse.Margin = new Thickness(0, 0, 5, 0);
                            stackPanel.Children.Add(ellipse);

                            text = new TextBlock();
                            text.TextWrapping = TextWrapping.Wrap;
                            text.Text = choice.Trim();
                            stackPanel.Children.Add(text);

                            multiChoiceContainer.Children.Add(stackPanel);
                        }
                    }
                    return multiChoiceContainer;
                case ListItemDetailFieldType.Html:
                    var richText = new HtmlRichTextBox();
                    richText.Load(listItemDetailField.Value);
                    // The box is made read-only and borderless after loading, so the HTML reads as
                    // static content.
                    richText.IsReadOnly = true;
                    richText.BorderThickness = new Thickness(0);
                    return richText;
            }

            // Reached only when Type matches no case; the TextBlock returned here has had nothing
            // set on it.
            return text;
        }
        /// <summary>
        /// Binding back to the source is not supported, so this converter can only be used for
        /// display.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
