/*
 * Turns a grid row's field data into what one cell shows, choosing the output from the field's
 * type together with the converter parameter. For an integer parameter the value is a collection
 * of key/field pairs and the parameter is the column index. Other non-header parameters derive the
 * index from the static GridItemViewer.lastCount, so columns must be converted in order.
 * RowHeader, ID and Attachments take a single field directly and reset that count. A type switch
 * then returns trimmed text, a built control, or null when the parameter does not match the
 * field's kind.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Text;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Telerik.Windows.Controls;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    /// <summary>
    /// Converts the value of a details field to the control or text shown in a grid cell
    /// </summary>
    public class ColumnTypeControlConverter : IValueConverter
    {        
        /// <summary>
        /// Index into the pair collection, starting at 1; it persists on the instance and is
        /// rewritten on every call.
        /// </summary>
        int colCount = 1;
        public static bool scrollGrid = false;
        /// <summary>
        /// Field chosen by the current call; both parameter branches assign it before the type
        /// switch reads it.
        /// </summary>
        ListItemDetailField field;
        /// <summary>
        /// Returns a string for text kinds, a control for link, note and edit-icon kinds, and null
        /// when the parameter names a different column kind than the field's type. The instance
        /// field colCount and the static GridItemViewer.lastCount carry over between calls, so
        /// results depend on call order.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Read only in the Note case below, to detect when the count has run past the last
            // item and must wrap.
            int i = GridItemViewer.itemCount;                       
            ObservableCollection<KeyValuePair<string, ListItemDetailField>> des = value as ObservableCollection<KeyValuePair<string, ListItemDetailField>>;
            //Handling for grouped grid
            if (parameter.ToString() != "RowHeader" && parameter.ToString() != "ID" && parameter.ToString() != "Attachments")
            {
                // The cast succeeds only when the parameter is a boxed int; any other parameter,
                // such as a string, throws and falls to the catch, which derives the index
                // instead.
                try
                {
                   
                    colCount = (int)parameter;
                    GridItemViewer.lastCount = colCount;
                }
                 //If not grouped
                catch 
                {
                    // Example: lastCount 3 and parameter MultiChoice gives colCount 4. For Note
                    // with itemCount 5 and lastCount 4, the index wraps back to 1 instead of
                    // becoming 5.
                    if (parameter.ToString() == "Note" && i == GridItemViewer.lastCount + 1)
                        colCount = 1;
                    else
                        colCount = GridItemViewer.lastCount + 1;
                    // Stored so the next column's call continues from this index.
                    GridItemViewer.lastCount = colCount;
                }//End of retriving column index 
                //Condition for grouped grid where column values are null
                try
                {
                    // The value may be null or shorter than colCount in a grouped grid. The
                    // exception is swallowed and field is cleared.
                    field = des[colCount].Value; 
                }
                catch { field = null; }
            }
            else if (parameter.ToString() == "RowHeader" || parameter.ToString() == "ID" || parameter.ToString() == "Attachments")
            {
                // Here the bound value is one field rather than the collection; any other value
                // casts to null, and the cell then gets empty text.
                field = value as ListItemDetailField;
                colCount = 1;
                // Resetting to 0 makes the next non-integer column resolve to index 1.
                GridItemViewer.lastCount = 0;
            }
          
            TextBlock textBlock = new TextBlock();
            // A new TextBlock's Text is an empty string, so a missing field shows as blank text
            // rather than null.
            if (field == null)
                return textBlock.Text;
            switch (field.Type)
            {
                case ListItemDetailFieldType.Text:
                    // Plain text is shown only in ordinary columns; the special-kind columns get
                    // null, so they show nothing for a text field.
                    if (parameter.ToString() != "RowHeader" && parameter.ToString() != "Note" && parameter.ToString() != "MultiChoice" && parameter.ToString() != "LookUpMulti" && parameter.ToString() != "ID" && parameter.ToString() != "Attachments")
                    {
                        textBlock.Text = field.Value.Trim();
                        return textBlock.Text;
                    }
                    return null;
                case ListItemDetailFieldType.HyperLink:
                    Grid hyperGrid = new Grid();
                    RowDefinition rowDef = new RowDefinition() { Height=GridLength.Auto};
                    // The value holds a target and a caption separated by the first comma. For
                    // example, "page.aspx,Docs" gives a link captioned Docs pointing at page.aspx.
                    // With no comma the caption is empty and no target is set.
                    if (!string.IsNullOrEmpty(field.Value) && parameter.ToString() != "RowHeader" && parameter.ToString() != "MultiChoice" && parameter.ToString() != "LookUpMulti" && parameter.ToString() != "ID" && parameter.ToString() != "Attachments")
                    {
                        int index = field.Value.IndexOf(',');
                        textBlock.Text = index != -1 ? field.Value.Substring(index + 1).Trim() : string.Empty;
                        HyperlinkButton hyperlink = new HyperlinkButton();
                        hyperlink.BorderThickness = new Thickness(0);
                        hyperlink.TargetName = "_blank";
                        hyperlink.Content = textBlock.Text;
                        if (index != -1)
                            hyperlink.NavigateUri = new Uri(field.Value.Remove(index), UriKind.RelativeOrAbsolute);
                        hyperlink.VerticalAlignment = VerticalAlignment.Center;
                        hyperlink.VerticalContentAlignment = VerticalAlignment.Center;
                        return hyperlink;
                    }
                    else if (parameter.ToString() != "RowHeader")
                    {
                        // An empty value, or an excluded non-header column, gets invisible text
                        // inside a Grid, so the cell still takes up layout space without showing
                        // anything.
                        TextBlock txtblk = new TextBlock() { Text = "placeholder", Foreground = new SolidColorBrush(Colors.Transparent) };
                        hyperGrid.Children.Add(txtblk);
                        return hyperGrid;
                    }
                    return null;
                case ListItemDetailFieldType.MultiHyperLink:
                    if (parameter.ToString() == "MultiUrls")
                    {
                        StackPanel StackUrls = new StackPanel() { VerticalAlignment = VerticalAlignment.Center, Orientation = System.Windows.Controls.Orientation.Horizontal };
                        // Entries are separated by '|' and each entry is "caption;target". For
                        // example, "A;u1|B;u2" gives two side-by-side links captioned A and B.
                        string[] MultiUrls = field.Value.Split('|');

                        // An empty value returns an invisible placeholder, the same as the
                        // single-link case, before any links are built.
                        if (field.Value == "")
                        {
                            TextBlock txtblk = new TextBlock() { Text = "placeholder1", Foreground = new SolidColorBrush(Colors.Transparent) };
                            Grid Gridhyper = new Grid();
                            Gridhyper.Children.Add(txtblk);
                            return Gridhyper;
                        }
                        foreach (string MultiUrlsForeachloop in MultiUrls)
                        {
                            if (!string.IsNullOrEmpty(MultiUrlsForeachloop))
                            {
                                string[] UrlSplit = MultiUrlsForeachloop.Split(';');
                                if (UrlSplit.Length > 0)
                                {
                                    textBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextWrapping = System.Windows.TextWrapping.Wrap, Text = UrlSplit[0].Trim(), Margin = new Thickness(5, 0, 5, 0) };
                                    HyperlinkButton HyperlinkMulti=new HyperlinkButton();
                                     HyperlinkMulti.TargetName = "_blank";
                                     HyperlinkMulti.Content = textBlock;
                                     // An entry without a second part gives a link with no target.
                                     // A target must be an absolute URI, because this Uri
                                     // constructor rejects relative strings.
                                     if (UrlSplit.Length > 1 && !String.IsNullOrEmpty(UrlSplit[1]))
                                         HyperlinkMulti.NavigateUri = new Uri(UrlSplit[1]);
                                    StackUrls.Children.Add(HyperlinkMulti);
                                }
                            }                          
                        }
                        return StackUrls;
                    }
                    return null;
                case ListItemDetailFieldType.MultiChoice:
                    if (parameter.ToString() == "MultiChoice")
                    {
                        // Items are joined with ", ", and the last piece also gets a trailing
                        // space. For example, "A,B,C" becomes "A, B, C ". The position counter
                        // also counts empty pieces, so it does not always match the number of
                        // shown items.
                        string[] MultiChoice = field.Value.Split(','); //Handling for MultiChoice Column
                        StringBuilder builder = new StringBuilder();
                        int incr = 1;
                        foreach (string Choice in MultiChoice)
                        {
                            if (!string.IsNullOrEmpty(Choice))
                            {
                                if (incr == 1)
                                    builder.Append(Choice.Trim());
                                else if (MultiChoice.GetLength(0)>incr)
                                    builder.Append(", " + Choice.Trim());
                               else if (MultiChoice.GetLength(0) == incr)
                                builder.Append(", " + Choice.Trim()+" ");

                            }
                            incr++;
                            // Reassigned on each pass; only the final full string is returned.
                            textBlock.Text = builder.ToString();
                        }
                        return textBlock.Text;
                    }
                    return null;
                case ListItemDetailFieldType.LookupMulti:
                    if (parameter.ToString() == "LookupMulti")
                    {
                        // Pieces split on ';' are numbered from 1, and only odd positions are
                        // kept. For example, "A;x;#B;y" yields "A" and then ", B", giving "A, B".
                        string[] MultiChoice = field.Value.Split(';');//Handling for Lokup Multi
                        StringBuilder builder = new StringBuilder();
                        int incr = 1;
                        foreach (string Choice in MultiChoice)
                        {
                            if (!string.IsNullOrEmpty(Choice))
                            {
                                if (incr % 2 != 0)
                                {
                                    // A '#' prefix is dropped and replaced by a ", " separator;
                                    // when the piece is the last in the split, a trailing space is
                                    // added.
                                    if (Choice.StartsWith("#") && MultiChoice.GetLength(0) > incr)
                                        builder.Append(", " + Choice.Substring(1, Choice.Length - 1).Trim() + "");
                                    else if (Choice.StartsWith("#") && MultiChoice.GetLength(0) == incr)
                                        builder.Append(", " + Choice.Substring(1, Choice.Length - 1).Trim() + " ");
                                    else
                                        builder.Append(Choice.Trim());
                                }
                            }
                            incr++;
                        }
                        textBlock.Text = builder.ToString();
                        return textBlock.Text;
                    }
                    return null;
                case ListItemDetailFieldType.Html:             //Handling for Note column
                    Grid grid = new Grid();
                    StackPanel stackPanel = new StackPanel() { HorizontalAlignment = System.Windows.HorizontalAlignment.Left, VerticalAlignment = System.Windows.VerticalAlignment.Center, Orientation = System.Windows.Controls.Orientation.Vertical };
                    if (parameter.ToString() == "Note")
                    {
                        HtmlRichTextBox rtb = new HtmlRichTextBox();
                        // When the markup contains "Class", everything before the first '<' that
                        // follows the first '>' is cut, and div tags are removed. For example,
                        // "<div Class=x><p>a</p></div>" becomes "<p>a</p>".
                        if (field.Value.Contains("Class")) //Handles issue with special characters
                        {
                            string t = field.Value.Substring(field.Value.IndexOfAny(new char[] { '<' }, field.Value.IndexOf(">")));

                            t = t.Replace("<div>", "").Replace("</div>", "").Trim();
                            rtb.Load(t);
                        }
                        else
                            rtb.Load(field.Value.Trim());

                        // Caps the editor at 50 pixels wide when the shared
                        // LayoutRoot._enableTextWrapping flag is set.
                        if (LayoutRoot._enableTextWrapping)
                        {
                            rtb.MaxWidth = 50;
                        }
                        rtb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        rtb.BorderThickness = new Thickness(0);
                        // No border and a transparent background, so only the rendered content
                        // appears in the cell.
                        rtb.Background = new SolidColorBrush(Colors.Transparent);
                        stackPanel.Children.Add(rtb);
                        grid.Children.Add(stackPanel);
                        return grid;
                    }
                    return null;

                case ListItemDetailFieldType.HyperlinkButton:
                    Grid HypBtnGrid = new Grid();
                    // The edit icon appears only in the row-header column. field.Value must be an
                    // absolute URI, because the Uri(string) constructor below rejects relative
                    // strings.
                    if (parameter.ToString() == "RowHeader")
                    {
                        HyperlinkButton hyperlink = new HyperlinkButton() { TargetName = "_blank" };
                        // Relative path, resolved against the application's location when the
                        // image loads.
                        Uri uri = new Uri("Images/EditIcon_new.png", UriKind.Relative);

                        System.Windows.Media.ImageSource src = new System.Windows.Media.Imaging.BitmapImage(uri);
                        Image img = new Image
                        {
                            Source = src
                        };
                        ToolTip tipView = new ToolTip() { Content = "View Item" };
                        ToolTipService.SetToolTip(img, tipView);
                        hyperlink.Content = img;
                        hyperlink.NavigateUri = new Uri(field.Value);
                        hyperlink.BorderThickness = new Thickness(0);
                        hyperlink.VerticalAlignment = VerticalAlignment.Center;
                        hyperlink.VerticalContentAlignment = VerticalAlignment.Center;
                        hyperlink.Padding = new Thickness(0, 5, 0, 0);
                        HypBtnGrid.Children.Add(hyperlink);
                        return HypBtnGrid;
                    }
                    return null;
                case ListItemDetailFieldType.ID:
                    // ID and Attachments fields show trimmed text only in their own matching
                    // columns.
                    if (parameter.ToString() == "ID")
                    {
                        textBlock.Text = field.Value.Trim();
                        return textBlock.Text;
                    }
                    return null;

                case ListItemDetailFieldType.Attachments:
                    if (parameter.ToString() == "Attachments")
                    {
                        textBlock.Text = field.Value.Trim();
                        return textBlock.Text;
                    }
                    return null;
                // Any type outside the enum's listed kinds gives an empty cell.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The conversion is one-way; a binding that writes back will get NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
