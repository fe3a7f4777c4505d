/*
 * Turns a ListItemDetail into a list of TabItems, one per displayable field, so a tab control can
 * bind to it. Convert walks item.Fields and picks a control by field type: wrapped text, a link
 * button, a list of links, spaced-out choices or read-only HTML. The four role fields are the
 * exception: they share one ScrollViewer, StackPanel and Grid built before the loop, and their
 * values are held in four locals until the fourth role row decides what that tab shows.
 * CheckRelativePath builds document addresses inside the click handlers of multi-link buttons.
 * AddEmbeddedDataGrid and AddGridItemViewer build controls for an EmbeddedListColumn, and
 * ConvertBack throws, so the converter only works one way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.UIControls;

namespace VALLEMEX.UserControls.TabRecordViewerControl
{
    /// <summary>
    /// Kind of a detail field. Convert has no branch for EmbeddedList or DocumentLibrary, so such
    /// fields get no tab.
    /// </summary>
    public enum ListItemDetailFieldType
    { 
        Text, 
        HyperLink,
        Html,
        MultiHyperLink,
        MultiChoice,
        EmbeddedList,
        DocumentLibrary,
        /// <summary>
        /// Rendered exactly like MultiChoice: one wrapped text block with a space added after each
        /// comma.
        /// </summary>
        TaxonomyFieldTypeMulti
    }

    /// <summary>
    /// Each call to Convert creates new controls, so tab content is rebuilt whenever the bound
    /// value changes. Because ConvertBack throws, a binding that uses this converter has to be
    /// OneWay or OneTime.
    /// </summary>
    public class ColumnTypeControlConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Builds one TabItem per field of a ListItemDetail, in field order, and returns null for
        /// any other value. Empty values show "No data available", centred, instead of the field's
        /// control.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or a value of any other type, leaves item null. Convert then returns null
            // rather than an empty list.
            ListItemDetail item = value as ListItemDetail;
            // Tabs are appended in the order item.Fields enumerates. Fields of a type with no
            // matching branch add nothing, so there can be fewer tabs than fields.
            List<TabItem> tabItems = new List<TabItem>();

            // The listStyle resource read below is applied only to the MultiHyperLink ListBox.
            if (item != null)
            {
                //TextWrapping type style values
                Style listStyle = Application.Current.Resources["listStyle"] as Style;
                    
                //Prepare the Content of the TabItems
                ScrollViewer scroll = new ScrollViewer();
                // With horizontal scrolling disabled, the grid is held to the viewer's width, so
                // the wrapping values in column 1 wrap instead of widening the grid. The vertical
                // bar appears only when the rows overflow.
                scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

                // The scroll viewer, this panel and the grid are created once per Convert call and
                // shared by every role field. A UIElement can have only one parent, so they can
                // appear in at most one tab.
                StackPanel container = new StackPanel();

                Grid grid = new Grid();
                // Role names sit in a fixed 100-pixel column; values take the rest of the width.
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                // row is both the Grid.Row index for the next role field and the count of role
                // fields seen so far.
                int row = 0;
                container.Children.Add(grid);
                scroll.Content = container;

                // Role values are kept apart from the grid so that, at the fourth role, the code
                // can tell whether all four were empty.
                string responsible = string.Empty;
                string accountable = string.Empty;
                string consult = string.Empty;
                string inform = string.Empty;

                //Prepare the Header and Content of the TabItems based on Rows
                foreach (KeyValuePair<string, ListItemDetailField> detail in item.Fields)
                {
                    var field = detail.Value;
                    // A new TextBlock is made for every field. Role rows other than the fourth
                    // leave it unused, and the MultiHyperLink branch replaces it for each link
                    // entry.
                    TextBlock textBlock = new TextBlock();

                    //When a string is sent then return the TabItems.
                    if (field.Type == ListItemDetailFieldType.Text)
                    {
                        // The four role fields fill one shared grid, one row each, instead of
                        // getting their own tabs.
                        if (detail.Key == "Responsible" ||
                            detail.Key == "Accountable" ||
                            detail.Key == "Consult" ||
                            detail.Key == "Inform")
                        {
                            // One new row per role field; the name cell and the value cell below
                            // both go into index row.
                            grid.RowDefinitions.Add(new RowDefinition());
                            // A 1-pixel bottom-only border draws a divider line under each cell.
                            Border border = new Border()
                                            {
                                                BorderBrush = new SolidColorBrush(Colors.LightGray),
                                                BorderThickness = new Thickness(0, 0, 0, 1)
                                            };

                            border.SetValue(Grid.RowProperty, row);
                            border.SetValue(Grid.ColumnProperty, 0);
                            grid.Children.Add(border);
                            TextBlock title = new TextBlock()
                            {
                                Text = detail.Key,
                                TextAlignment = TextAlignment.Center,
                                Margin = new Thickness(2)
                            };

                            border.Child = title;

                            // border now points to a second Border for the value cell; the name
                            // cell built above stays in the grid.
                            border = new Border()
                                    {
                                        BorderBrush = new SolidColorBrush(Colors.LightGray),
                                        BorderThickness = new Thickness(0, 0, 0, 1)
                                    };

                            border.SetValue(Grid.RowProperty, row);
                            border.SetValue(Grid.ColumnProperty, 1);
                            grid.Children.Add(border);
                            // Role values are shown exactly as stored, not trimmed as other Text
                            // fields are.
                            TextBlock contentText = new TextBlock()
                                                    {
                                                        Text = field.Value,
                                                        TextWrapping = TextWrapping.Wrap,
                                                        TextAlignment = TextAlignment.Center,
                                                        Margin=new Thickness(2)
                                                    };

                            border.Child = contentText;


                        // Only the four role keys reach this switch, so one case always matches.
                        switch (detail.Key)
                        {
                            case "Responsible":
                                responsible = field.Value;
                                break;
                            case "Accountable":
                                accountable = field.Value;
                                break;
                            case "Consult":
                                consult = field.Value;
                                break;
                            case "Inform":
                                inform = field.Value;
                                break;
                        }

                        // The grid's tab is added when the fourth role row is built, using that
                        // field's header. Fewer than four role fields yield no grid tab. The tab
                        // shows the placeholder only if all four values are empty.
                        if (row == 3)
                        {
                            // This is an exact comparison with no trimming, so a role value of
                            // only spaces counts as data. For example, Responsible = " " with the
                            // other three empty still shows the grid tab rather than the
                            // placeholder.
                            if (responsible == string.Empty && accountable == string.Empty && consult == string.Empty && inform == string.Empty)
                            {
                                textBlock.Text = "No data available";
                                textBlock.VerticalAlignment = VerticalAlignment.Center;
                                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                                // The tab takes the header of whichever role field comes fourth.
                                // If Inform is enumerated fourth, its Header labels the tab.
                                tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = textBlock });
                            }
                            else
                            {
                                tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = scroll });
                            }

                        }
                        // row counts role fields only, so other Text fields between them do not
                        // shift the grid.
                        row++;
                        }
                        else
                        {
                            textBlock.TextWrapping = TextWrapping.Wrap;
                            // "  abc " is shown as "abc". "   " trims to empty and shows the
                            // placeholder, but it is not centred, because the test below checks
                            // the untrimmed value.
                            textBlock.Text = field.Value.Trim() != string.Empty ? field.Value.Trim() : "No data available";
                            if (field.Value == string.Empty)
                            {
                                textBlock.VerticalAlignment = VerticalAlignment.Center;
                                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                            }
                            tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = textBlock });
                        }
                    }
                    
                    else if (field.Type == ListItemDetailFieldType.HyperLink)
                    {
                        // The value is "address, label": text after the first comma is the label
                        // and the part before it is the link. "U, Home" shows "Home" and navigates
                        // to "U".
                        int commaIndex = field.Value.IndexOf(',');
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        // Without a comma the label is empty and no NavigateUri is set below.
                        textBlock.Text = commaIndex != -1 ? field.Value.Substring(commaIndex + 1).Trim() : string.Empty;
                    
                        HyperlinkButton linkButton = new HyperlinkButton();
                        // "_blank" makes the link open in a new browser window.
                        linkButton.TargetName = "_blank";
                        linkButton.Content = textBlock;

                        // Remove(commaIndex) keeps only the text before the comma.
                        // RelativeOrAbsolute accepts both full and relative addresses.
                        if (commaIndex != -1)
                        linkButton.NavigateUri = new Uri(field.Value.Remove(commaIndex), UriKind.RelativeOrAbsolute);


                        // The empty test runs after the button is built; for an empty value that
                        // button is dropped and the placeholder is used instead.
                        if (field.Value == string.Empty)
                        {
                            textBlock.Text = "No data available";
                            textBlock.VerticalAlignment = VerticalAlignment.Center;
                            textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                            tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = textBlock });
                        }
                        else
                        {
                            tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = linkButton });
                        }
                    }

                    //Multiple hyperlinks - List with multiple hyperlinks
                    else if (field.Type == ListItemDetailFieldType.MultiHyperLink)
                    {
                        ListBox lb = new ListBox();
                        lb.Style = listStyle;
                        string multiURLs = field.Value;

                        // Links are separated by '|' and each link's parts by ';'. Empty entries
                        // between separators are skipped.
                        foreach (string sw in multiURLs.Split('|'))
                        {
                            // This skips the empty entries that "||" or a trailing '|' produce.
                            if (!string.IsNullOrEmpty(sw))
                            {
                                // handler is declared anew for each entry, so the handler ??
                                // (handler = ...) below gives each button its own closure over
                                // that entry's link array.
                                RoutedEventHandler handler = null;
                                string[] link = sw.Split(';');

                                // String.Split always returns at least one element, so this test
                                // always passes. The branches below are picked by part count: 2
                                // parts make a link, more than 3 make a document button, and 1 or
                                // 3 parts make plain text ("a;b;c" shows "a").
                                if (link.Length > 0)
                                {
                                    // Exactly two parts are label and address. An address that
                                    // fails as absolute is retried as relative.
                                    if (link.Length >= 2 && link.Length < 3)
                                    {
                                        textBlock = new TextBlock();
                                        textBlock.TextWrapping = TextWrapping.Wrap;
                                        textBlock.Text = link[0].Trim();
                                        HyperlinkButton button = new HyperlinkButton() { BorderThickness = new Thickness(0), IsTabStop = false, Foreground = new SolidColorBrush(Colors.Blue) };
                                        HyperlinkButton linkb = button;
                                        linkb.TargetName = "_blank";
                                        linkb.Content = textBlock;

                                        // An empty address part gives a button with a label but no
                                        // NavigateUri.
                                        if (!string.IsNullOrEmpty(link[1]))
                                        {
                                            try
                                            {
                                                // new Uri(string) accepts only absolute addresses. A
                                                // relative one such as "/sites/x" throws, and the
                                                // catch below retries it as UriKind.Relative.
                                                linkb.NavigateUri = new Uri(link[1]);
                                            }
                                            catch (Exception)
                                            {
                                                linkb.NavigateUri = new Uri(link[1], UriKind.Relative);
                                            }
                                        }

                                        lb.Items.Add(linkb);
                                    }
                                    else if (link.Length > 3)
                                    {
                                        object obj = null;
                                        // The first part is used as the button content untrimmed
                                        // and without wrapping.
                                        HyperlinkButton button = new HyperlinkButton() { Content = link[0], Foreground = new SolidColorBrush(Colors.Blue), Margin = new Thickness(0, 0, 20, 0), IsTabStop = false };

                                        obj = button;
                                        (obj as HyperlinkButton).Click += handler ?? (handler = delegate(object sndr, RoutedEventArgs e)
                                        {
                                            // With WebPartWebURL = W and parts
                                            // "Name;/lib;T;f.docx", location becomes W +
                                            // "/lib/Forms/T/f.docx".
                                            String location = String.Format("{0}/Forms/{1}/{2}", CheckRelativePath(link[1]), link[2], link[3]);
                                            // The second argument is the library path made
                                            // absolute.
                                            object[] parameters = { location, new Uri(CheckRelativePath(link[1])).ToString(), "SharePoint.OpenDocuments", "false" };

                                            // This calls the JavaScript function
                                            // createNewDocumentWithProgID on the hosting page's
                                            // window with the four arguments, so it only works
                                            // where the page defines that function.
                                            System.Windows.Browser.HtmlPage.Window.Invoke("createNewDocumentWithProgID", parameters);
                                        });

                                        // obj is the same button created above, typed as object.
                                        lb.Items.Add(obj);
                                    }
                                    else
                                    {
                                        // An entry with one part or exactly three parts shows its
                                        // first part as non-clickable wrapped text.
                                        textBlock = new TextBlock();
                                        textBlock.TextWrapping = TextWrapping.Wrap;
                                        textBlock.Text = link[0].Trim();
                                        lb.Items.Add(textBlock);
                                    }
                                }

                            }
                        }

                    // An empty value yields no list entries, so this field's fresh textBlock
                    // carries the placeholder.
                    if (field.Value == string.Empty)
                    {
                        textBlock.Text = "No data available";
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                        tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = textBlock });
                    }
                    else
                    {
                        // A value made only of separators, such as "||", is not empty, so it gets
                        // a tab holding an empty ListBox.
                        tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = lb });
                    }

                    }
                    else if (field.Type == ListItemDetailFieldType.TaxonomyFieldTypeMulti || field.Type == ListItemDetailFieldType.MultiChoice)
                    {
                        // The text is trimmed, but the comma and emptiness tests below look at the
                        // untrimmed field.Value.
                        string cast = field.Value.Trim();

                        // Choices arrive comma-separated; a space is added after each comma, so
                        // "A,B" shows as "A, B".
                        if (field.Value.Contains(","))
                            cast = cast.Replace(",", ", ");

                        // A value of only spaces trims to an empty string and shows as blank text,
                        // not the placeholder, because the check below compares the raw value with
                        // string.Empty.
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Text = cast;

                        if (field.Value == string.Empty)
                        {
                            textBlock.Text = "No data available";
                            textBlock.VerticalAlignment = VerticalAlignment.Center;
                            textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                            // Both branches show the same textBlock; they differ only in the
                            // placeholder text and centring.
                            tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = textBlock });

                        }
                        else
                        {
                            tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = textBlock });
                        }
                    }

                    else if (field.Type == ListItemDetailFieldType.Html)
                    {
                        var htmlValue = field.Value;
                        // Spaces right after opening and closing div tags are dropped before
                        // loading.
                        htmlValue = htmlValue.Replace("<div> ", "<div>").Replace("</div> ", "</div>").Trim();
                        // The box has a transparent background and no border, padding or margin,
                        // so it blends into the tab; read-only mode stops editing.
                        HtmlRichTextBox html = new HtmlRichTextBox();
                        html.Background = new SolidColorBrush(Colors.Transparent);
                        html.Load(htmlValue);
                        html.IsReadOnly = true;
                        html.BorderThickness = new Thickness(0);
                        html.Padding = new Thickness(0);
                        html.Margin = new Thickness(0);

                        // The rich text box is loaded even when the value is empty; in that case
                        // it is discarded and the placeholder shown instead.
                        if (field.Value == string.Empty)
                        {
                            textBlock.Text = "No data available";
                            textBlock.VerticalAlignment = VerticalAlignment.Center;
                            textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                            tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = textBlock });
                        }
                        else
                        {
                            tabItems.Add(new TabItem() { Header = detail.Value.Header, Content = html });
                        }
                    }
                }
                
                // A ListItemDetail with no fields, or with only EmbeddedList and DocumentLibrary
                // fields, returns an empty list, not null.
                return tabItems;
            }
            else
            return null;
        }

        /// <summary>
        /// Values not starting with "htt", in any case, are treated as relative. They are prefixed
        /// with TabRecordViewer.WebPartWebURL as-is, with no separator added.
        /// </summary>
        private string CheckRelativePath(string url)
        {
            // ToLower makes the check case-insensitive, so "HTTP" and "https" both pass unchanged,
            // while any other scheme gets prefixed. With WebPartWebURL = W, "/lib" becomes "W/lib"
            // and "lib" becomes "Wlib".
            if (!url.ToLower().StartsWith("htt"))
            {
                return string.Format("{0}" + url, TabRecordViewer.WebPartWebURL);
            }
            else
                return url;
        }

        /// <summary>
        /// Passes the column's FilteredData and FieldTypes collections to the grid along with its
        /// list settings; ScrollHeight comes from EmbeddedListHeight.
        /// </summary>
        private object AddEmbeddedDataGrid(EmbeddedListColumn column,string val)
        {
            // The column's settings go to the constructor. ScrollHeight is set by the initializer
            // straight after construction.
            EmbeddedDataGridControl dataGrid = new EmbeddedDataGridControl(column.FilteredData, column.FieldTypes, column.WebUrl, column.MultiListName, column.MultiURLCol,column.EmbeddedListColumnWidth)
                                               { ScrollHeight = column.EmbeddedListHeight };

            return dataGrid;
        }

        /// <summary>
        /// Shows items of the related list whose MultiListField equals val, with text wrapping and
        /// a one-pixel border.
        /// </summary>
        public object AddGridItemViewer(EmbeddedListColumn column, string val)
        {
            // The initializer sets WebUrl, List and IdColumnName before the search below runs, so
            // the search uses this column's list.
            GridItemViewer gridDetails = new GridItemViewer()
                                         {
                                            WebUrl = column.WebUrl,
                                            WebPartBorderThickness = "1",
                                            EnableTextWrapping = true,
                                            IdColumnName = column.MultiListField,
                                            List = column.MultiListName
                                         };

            // Searches the MultiListField column for the single value val.
            gridDetails.FindItemByValue(column.MultiListField, new string[] { val });

            return gridDetails;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting a tab list back into a ListItemDetail is not supported; any TwoWay
            // binding that reaches this throws NotImplementedException.
            throw new NotImplementedException();
        }

        #endregion
    }
}
