/*
 * Turns one cell of a list item grid into display content for data binding. Convert first picks
 * the field to show. An integer parameter is the column index into the row's field collection. A
 * keyword parameter derives the column from the shared GridItemViewer.lastCount and itemCount
 * counters. "RowHeader" takes the bound value as the field itself. It then switches on the field's
 * type and the parameter keyword to build a string, a TextBlock, hyperlink buttons, bulleted
 * panels, a read-only HTML box or an edit-icon link. It returns null when the keyword does not
 * match that type's column. ConvertBack is not supported, so bindings through it must be one-way.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VALLEMEX.WebParts.Common;
using System.Collections.Generic;

namespace VALLEMEX.WebParts.UIControls
{
    /// <summary>
    /// Results depend on call order. colCount persists between calls, and the column for
    /// non-integer parameters comes from the static GridItemViewer.lastCount. One instance must see
    /// a row's cells in column order.
    /// </summary>
    public class ColumnTypeControlConverter : IValueConverter
    {
        /// <summary>
        /// Set on each Convert call and read by the type switch in the same call; as instance state
        /// it holds only the last cell converted.
        /// </summary>
        ListItemDetailField field;
        /// <summary>
        /// Index into the row's field collection for the current cell; starts at 1 and is rewritten
        /// on every Convert call.
        /// </summary>
        int colCount = 1;
        bool enableTextWrapping;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Shared counter from GridItemViewer, compared with lastCount + 1 below to decide
            // whether a Note column wraps back to column 1.
            int count = GridItemViewer.itemCount;

            // For ordinary columns the bound value is the row's field list; for RowHeader the
            // value is a single field, so this cast yields null.
            ObservableCollection<KeyValuePair<string, ListItemDetailField>> alField = value as ObservableCollection<KeyValuePair<string, ListItemDetailField>>;
            // parameter must be non-null, since ToString is called on it throughout the method.
            if (parameter.ToString() != "RowHeader")
            {
                try
                {
                    // Unboxing succeeds only when the parameter is a boxed int; a string keyword
                    // such as "Note" throws here and falls into the catch, which derives the
                    // column instead.
                    colCount = (int)parameter;
                    GridItemViewer.lastCount = colCount;
                }
                catch
                {
                    // Example: with lastCount 3 and itemCount 4, a "Note" cell gets column 1,
                    // while any other keyword gets column 4; either way lastCount is then updated
                    // so the next keyword cell continues from here.
                    if (parameter.ToString() == "Note" && (count == GridItemViewer.lastCount + 1)) colCount = 1;
                    else colCount = GridItemViewer.lastCount + 1;
                    GridItemViewer.lastCount = colCount;
                }
                
                try
                {
                    // If alField is null or the index is out of range, field is cleared and the
                    // cell renders empty.
                    field = alField[colCount].Value;
                }
                catch
                {
                    field = null;
                } 
            }
            else if (parameter.ToString() == "RowHeader")
            {
                // A row header binds directly to one field; resetting lastCount to 0 makes the
                // next keyword column in this row start at column 1.
                field = value as ListItemDetailField;
                colCount = 1;
                GridItemViewer.lastCount = 0;
            }
                
                
            TextBlock text = new TextBlock();

            if (field == null) return text.Text;

            switch (field.Type)
            {
                case ListItemDetailFieldType.Text:
                    // Plain text is rendered only in ordinary columns; the keyword columns return
                    // null for it. The result is the trimmed string, not the TextBlock.
                    if(parameter.ToString() != "RowHeader" && parameter.ToString() != "Note" && parameter.ToString() != "MultiChoice" && parameter.ToString() != "LookUpMulti")
                    {
                        text.Text = field.Value.Trim();
                        return text.Text;
                    }
                    else
                        return null;
                case ListItemDetailFieldType.HyperLink:
                    if (!string.IsNullOrEmpty(field.Value) && parameter.ToString() != "RowHeader" && parameter.ToString() != "MultiChoice" && parameter.ToString() != "LookUpMulti")
                    {
                        // The value is read as "address, label": for "A, B" the button shows "B"
                        // and navigates to "A"; without a comma the label is empty and no address
                        // is set.
                        int index = field.Value.IndexOf(',');
                        text.Margin = new Thickness(5, 0, 5, 0);
                        text.Text = (index != -1 ? field.Value.Substring(index + 1).Trim() : string.Empty);
                        HyperlinkButton button = new HyperlinkButton();
                        button.BorderThickness = new Thickness(0);
                        // _blank opens the link in a new browser window.
                        button.TargetName = "_blank";
                        button.Content = text.Text;
                        // RelativeOrAbsolute accepts both absolute and relative addresses.
                        if (index != -1) button.NavigateUri = new Uri(field.Value.Remove(index), UriKind.RelativeOrAbsolute);

                        return button;
                    }
                    else
                        return new TextBlock();
                case ListItemDetailFieldType.MultiHyperLink:
                    if (parameter.ToString() == "MultiUrls")
                    {
                        StackPanel panel = new StackPanel();
                        // Each '|'-separated entry is "label;address": "A;u1|B;u2" yields two
                        // buttons labelled A and B, and empty entries are skipped.
                        string[] multiFields = field.Value.Split('|'); //Name ; URL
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
                                    HyperlinkButton button = new HyperlinkButton();
                                    button.TargetName = "_blank";
                                    button.Content = text;
                                    // The address is parsed with the single-argument Uri
                                    // constructor, which takes an absolute URI string, unlike the
                                    // single-link case above.
                                    if (parseMultiField.Length > 1 && !string.IsNullOrEmpty(parseMultiField[1])) button.NavigateUri = new Uri(parseMultiField[1]);
                                    panel.Children.Add(button);
                                }                                
                            }
                        }
                        return panel;
                    }
                    else
                        return null;
                case ListItemDetailFieldType.MultiChoice:
                    if (parameter.ToString() == "MultiChoice")
                    {
                        // Comma-separated choices become a horizontal row of bullets: "a,b" shows
                        // " • a " then " • b ".
                        string[] multiFields = field.Value.Split(',');

                        StackPanel panel = new StackPanel();
                        panel.Orientation = Orientation.Horizontal;
                        foreach (string multiField in multiFields)
                        {
                            if (!string.IsNullOrEmpty(multiField))
                            {
                                text = new TextBlock();
                                text.Text = " • " + multiField.Trim() + " ";
                                panel.Children.Add(text);
                            }
                        }
                        return panel;
                    }
                    else
                        return null;
                case ListItemDetailFieldType.LookupMulti:
                    if (parameter.ToString() == "LookupMulti")
                    {
                        string[] multiFields = field.Value.Split(';');

                        StackPanel panel = new StackPanel();
                        // Only entries at odd positions (1st, 3rd, ...) after splitting on ';' are
                        // shown, with a leading '#' removed: "x;#y;#z" shows x and z.
                        int loopCtr = 1;
                        foreach (string multiField in multiFields)
                        {
                            if (!string.IsNullOrEmpty(multiField) && (loopCtr % 2 != 0))
                            {
                                text = new TextBlock();
                                if (multiField.StartsWith("#"))
                                    text.Text = " • " + multiField.Substring(1, multiField.Length - 1).Trim() + " ";
                                else
                                    text.Text = " • " + multiField.Trim() + " ";

                                panel.Children.Add(text);
                            }
                            loopCtr++;
                        }
                        return panel;
                    }
                    else
                        return null;
                case ListItemDetailFieldType.Html:
                    StackPanel parentPanel = new StackPanel() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center
                                                                ,Orientation = Orientation.Vertical};

                 
                    if (parameter.ToString() == "Note")
                    {
                        
                        HtmlRichTextBox r = new HtmlRichTextBox();
                        // When the markup contains "Class" (case-sensitive), everything before the
                        // first '<' after the first '>' is dropped and div tags are stripped:
                        // "<div Class=a><p>t</p></div>" loads as "<p>t</p>".
                        if (field.Value.Contains("Class"))
                        {
                            string Result = field.Value.Substring(field.Value.IndexOfAny(new char[] { '<' }, field.Value.IndexOf(">")));
                            Result = Result.Replace("<div>", "").Replace("</div>", "").Trim();
                            r.Load(Result);
                        }
                        else
                            r.Load(field.Value.Trim());
                        
                        
                        r.VerticalAlignment = VerticalAlignment.Center;
                        // Read-only, borderless and transparent so the HTML reads as cell content
                        // rather than as an editor.
                        r.IsReadOnly = true;
                        r.BorderThickness = new Thickness(0);
                        r.Background = new SolidColorBrush(Colors.Transparent);
                        parentPanel.Children.Add(r);

                        return parentPanel;
                    }
                    else
                        return null;
                case ListItemDetailFieldType.HyperlinkButton:
                    // The edit-icon link appears only in the row header; the field value must be
                    // an absolute URI string.
                    if (parameter.ToString() == "RowHeader")
                    {
                        HyperlinkButton hyperlinkButton = new HyperlinkButton();
                        hyperlinkButton.TargetName = "_blank";
                        // The icon path is relative, so it resolves against the application's base
                        // location.
                        Uri HyperLinkQuick = new Uri("Images/EditIcon_new.png", UriKind.Relative);
                        ImageSource _imgSource = new BitmapImage(HyperLinkQuick);
                        Image MyImage = new Image()
                        {
                            Source = _imgSource
                        };
                        ToolTip ViewItem = new ToolTip();
                        ViewItem.Content = "View Item";
                        ToolTip ViewItemTooltip = ViewItem;
                        ToolTipService.SetToolTip(MyImage, ViewItemTooltip);
                        hyperlinkButton.Content = MyImage;
                        hyperlinkButton.NavigateUri = new Uri(field.Value);
                        hyperlinkButton.BorderThickness = new Thickness(0);
                        hyperlinkButton.VerticalAlignment = VerticalAlignment.Center;
                        return hyperlinkButton;
                    }
                    else
                        return null;

                default:
                    // Other field types get an empty TextBlock.
                    return text;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one-way; any binding that writes back through this converter throws.
            throw new NotImplementedException();
        }

        public bool EnableTextWrapping
        {
            set { enableTextWrapping = value; }
            get { return enableTextWrapping; }
        }

        public static bool scrollGrid = false;
    }
}
