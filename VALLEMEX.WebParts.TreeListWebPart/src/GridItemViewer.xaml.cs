/*
 * Builds a read-only Silverlight data grid from an XML list result, narrows it to chosen item ids,
 * and reports the selected rows to page script. AddItems is the entry point. It turns each Item
 * element into a ListItemDetail, counts fields and header text length into shared fields, then
 * calls uploadGrid, which uses those counts to create and size one column per field.
 * FindItemByValue later rebinds the grid to a subset of the loaded items. Any selection change is
 * sent to the page's JavaScript as a small XML string.
 */
using System;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Windows.Media;
using System.ComponentModel;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    public partial class GridItemViewer : UserControl
    {
        #region Global Variables

        /// <summary>
        /// Every item AddItems has built, in document order; FindItemByValue filters from it and
        /// keeps this order.
        /// </summary>
        private ObservableCollection<ListItemDetail> _listItems = new ObservableCollection<ListItemDetail>();
        /// <summary>
        /// Reused on each FindItemByValue call; the grid may stay bound to this same instance
        /// between calls.
        /// </summary>
        private ObservableCollection<ListItemDetail> filteredCollection = new ObservableCollection<ListItemDetail>();
        /// <summary>
        /// Shared by AddItems and uploadGrid so only the first of Title and LinkTitle becomes a
        /// column; each of them resets it before its own pass.
        /// </summary>
        private Boolean addedTitleField = false;
        /// <summary>
        /// Written by AddItems as the field count of the last item and read by uploadGrid as both
        /// the column limit and the divisor that spreads spare width.
        /// </summary>
        private Int32 columnCounter = 0;
        private Int32 rowCount = 0;
        /// <summary>
        /// Running total of header text lengths, summed over every item and every field AddItems
        /// keeps, and never reset, so a second AddItems call adds to the first.
        /// </summary>
        private Double usedspace = 0;
        /// <summary>
        /// Horizontal room left over after usedspace; it stays 0 until usedspace is smaller than
        /// sWidth, and 0 sends every column to header-based sizing.
        /// </summary>
        private Double unusedspace = 0;
        /// <summary>
        /// Page-script callback looked up once in the constructor; it is null when the page defines
        /// no such global.
        /// </summary>
        private readonly ScriptObject _function;
        /// <summary>
        /// Field count of the last item AddItems processed, shared across all instances because it
        /// is static.
        /// </summary>
        public static Int32 itemCount;
        /// <summary>
        /// Set to 0 each time FindItemByValue binds a non-empty result.
        /// </summary>
        public static Int32 lastCount;

        #endregion Global Variables

        public GridItemViewer()
        {
            InitializeComponent();
            // An empty or missing thickness is treated as "0" for the size maths below, although
            // the border itself then falls back to a 1-unit gray line.
            var webPartBorderThickness = String.Empty;
            var webPartBorderColor = "LightGray";
            if (!String.IsNullOrEmpty(LayoutRoot.webPartBorderThickness))
            {
                webPartBorderThickness = !String.IsNullOrEmpty(LayoutRoot.webPartBorderThickness) ? LayoutRoot.webPartBorderThickness : "0";
            }
            else webPartBorderThickness = "0";
            if (!String.IsNullOrEmpty(LayoutRoot.webPartBorderColor))
            {
                webPartBorderColor = !String.IsNullOrEmpty(LayoutRoot.webPartBorderColor) ? LayoutRoot.webPartBorderColor : "LightGray";
            }
            // ToColor yields a nullable colour; an unparsable name falls back to the default Color
            // value.
            var color = webPartBorderColor.ToColor().GetValueOrDefault();

            // A thickness of exactly "0" draws no border, and the -1 margin widens the border
            // element by one unit on every side.
            if (LayoutRoot.webPartBorderThickness == "0" && !String.IsNullOrEmpty(LayoutRoot.webPartBorderThickness))
            {
                _border.Margin = new Thickness(-1);
                _border.BorderThickness = new Thickness();
            }
            else if (!String.IsNullOrEmpty(LayoutRoot.webPartBorderThickness))
            {
                _border.BorderThickness = new Thickness(Convert.ToDouble(webPartBorderThickness));
                _border.BorderBrush = new SolidColorBrush(color);
            }
            else if (String.IsNullOrEmpty(LayoutRoot.webPartBorderThickness))
            {
                _border.BorderThickness = new Thickness(Convert.ToDouble(1));
                _border.BorderBrush = new SolidColorBrush(Colors.LightGray);
            }
            // With no thickness set, the default 1-unit border takes 2 units off each dimension;
            // otherwise twice the configured thickness is taken off, e.g. "3" with sHeight 400
            // gives 394.
            if (String.IsNullOrEmpty(LayoutRoot.webPartBorderThickness))
            {
                dataGridScrollBar.Height = LayoutRoot.sHeight - 2;
                dataGridScrollBar.Width = LayoutRoot.sWidth - 2;
            }
            else
            {
                dataGridScrollBar.Height = LayoutRoot.sHeight - (2 * Convert.ToDouble(webPartBorderThickness));
                dataGridScrollBar.Width = LayoutRoot.sWidth - (2 * Convert.ToDouble(webPartBorderThickness));
            }
            _border.Height = LayoutRoot.sHeight;
            _border.Width = LayoutRoot.sWidth;
            // The cast turns a missing global into null, which the selection handler checks before
            // calling it.
            _function = (ScriptObject)HtmlPage.Window.GetProperty("selectedItemChanged");
            // Subscribed last, so selections made while loading or filtering also reach page
            // script.
            _dataGrid.SelectionChanged += DataGrid_SelectionChanged;
        }

        #region Datagrid

        /// <summary>
        /// Builds the columns from the first Item's attributes and the FieldRef metadata. It relies
        /// on AddItems having already filled _listItems and set columnCounter and unusedspace. With
        /// text wrapping on, each width is the header length plus a type-specific constant plus an
        /// even share of unusedspace. The sum of those widths decides whether the horizontal scroll
        /// bar is shown.
        /// </summary>
        private void uploadGrid(XElement resultSet)
        {
            var tempWidth = 0.0;
            // Column 0 is a header column with no title; AddItems gives each item a matching
            // "rowHeader" field that holds its display-form link.
            var rowHeader = new DataGridTemplateColumn
            {
                Header = String.Empty,
                CellTemplate = (DataTemplate)Resources["myCellTemplate1"],
                IsReadOnly = true,
                CellStyle = (Style)Resources["AlignCenter"]
            };
            _dataGrid.Columns.Add(rowHeader);
            // Running field number passed to plain text columns as ConverterParameter, counted the
            // same way AddItems counts columnCounter.
            var Counter = 1;
            // Only the first Item's attribute names are used, so with no Item elements the loop
            // adds nothing and only the header column remains.
            var fields = resultSet.Elements("Item").Take(1).Attributes().Select(a => a.Name.ToString());
            foreach (var f in fields)
            {
                // An attribute with no matching FieldRef (such as a row attribute that is not a
                // list field) is skipped; SingleOrDefault throws if two FieldRefs share the name.
                var value = resultSet.Descendants("FieldRef").SingleOrDefault(i => i.Attribute("Name").Value == f.ToString());
                if (value == null)
                    continue;

                //Hides any fields that are listed in the 'hidden fields' property
                if (LayoutRoot.HiddenFields.Contains(value.Attribute("Name").Value))
                    continue;

                //This prevents duplicating the "Title" and "Linked Title" field
                if (value.Attribute("Name").Value == "Title" || value.Attribute("Name").Value == "LinkTitle")
                {
                    // The second of Title/LinkTitle still advances Counter so later text columns
                    // keep the same numbering AddItems gave their fields.
                    if (addedTitleField)
                    {
                        Counter++;
                        continue;
                    }
                    else addedTitleField = true;
                }

                //Renders the fields based on their type
                if (value.Attribute("Type").Value == "URL")
                {
                    var col = new DataGridTemplateColumn
                    {
                        CellTemplate = (DataTemplate)Resources["myCellTemplate2"],
                        IsReadOnly = true,
                        Header = value.Attribute("DisplayName").Value,
                        CellStyle = (Style)Resources["AlignCenter"]
                    };
                    if (LayoutRoot._enableTextWrapping)
                    {
                        if (unusedspace > 0)
                        {
                            // Example: header "Link" (4 characters), unusedspace 600 and
                            // columnCounter 6 give 4 + 39 + 100 = 143.
                            col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 39 + unusedspace / columnCounter);
                            tempWidth += col.Width.Value;
                        }
                        else
                            col.Width = DataGridLength.SizeToHeader;
                    }
                    _dataGrid.Columns.Add(col);
                }
                else if ((value.Attribute("Type").Value == "Note") && !LayoutRoot.multiUrlColumns.Contains(value.Attribute("Name").Value))
                {
                    var col = new DataGridTemplateColumn
                    {
                        CellTemplate = (DataTemplate)Resources["myCellTemplate20"],
                        IsReadOnly = true,
                        Header = value.Attribute("DisplayName").Value,
                        CellStyle = (Style)Resources["AlignCenter"]
                    };
                    if (LayoutRoot._enableTextWrapping)
                    {
                        if (unusedspace > 0)
                        {
                            col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 20 + unusedspace / columnCounter);
                            tempWidth += col.Width.Value;
                        }
                        else
                            col.Width = DataGridLength.SizeToHeader;
                    }
                    _dataGrid.Columns.Add(col);
                }
                else if (value.Attribute("Type").Value == "MultiChoice")
                {
                    var col = new DataGridTextColumn
                    {
                        Header = value.Attribute("DisplayName").Value,
                        Binding = new Binding { Path = new PropertyPath("Fields"), Converter = new ColumnTypeControlConverter { }, ConverterParameter = "MultiChoice" },
                        IsReadOnly = true
                    };
                    if (LayoutRoot._enableTextWrapping)
                    {
                        col.ElementStyle = new Style(typeof(TextBlock));
                        col.ElementStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Left));
                        col.ElementStyle.Setters.Add(new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
                        if (unusedspace > 0)
                        {
                            // The text block is kept 10 units narrower than its column, so wrapped
                            // text stays clear of the cell edge.
                            col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, value.Attribute("DisplayName").Value.Length + 39 + unusedspace / columnCounter));
                            col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 49 + unusedspace / columnCounter);
                            tempWidth += col.Width.Value;
                        }
                        else
                        {
                            col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, (double)(value.Attribute("DisplayName").Value.Length + 36)));
                            col.Width = DataGridLength.SizeToHeader;
                        }
                    }
                    _dataGrid.Columns.Add(col);
                }
                else if (value.Attribute("Type").Value == "LookupMulti")
                {
                    var col = new DataGridTextColumn
                    {
                        Header = value.Attribute("DisplayName").Value,
                        Binding = new Binding { Path = new PropertyPath("Fields"), Converter = new ColumnTypeControlConverter { }, ConverterParameter = "LookupMulti" },
                        IsReadOnly = true
                    };
                    if (LayoutRoot._enableTextWrapping)
                    {
                        col.ElementStyle = new Style(typeof(TextBlock));
                        col.ElementStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Left));
                        col.ElementStyle.Setters.Add(new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
                        if (unusedspace > 0)
                        {
                            col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, value.Attribute("DisplayName").Value.Length + 39 + unusedspace / columnCounter));
                            col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 49 + unusedspace / columnCounter);
                            tempWidth += col.Width.Value;
                        }
                        else
                        {
                            col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, (double)(value.Attribute("DisplayName").Value.Length + 36)));
                            col.Width = DataGridLength.SizeToHeader;
                        }
                    }
                    _dataGrid.Columns.Add(col);
                }
                else if (LayoutRoot.multiUrlColumns.Contains(value.Attribute("Name").Value))
                {
                    var col = new DataGridTemplateColumn
                    {
                        CellTemplate = (DataTemplate)Resources["myCellTemplate5"],
                        IsReadOnly = true,
                        Header = value.Attribute("DisplayName").Value
                    };
                    if (LayoutRoot._enableTextWrapping)
                    {
                        if (unusedspace > 0)
                        {
                            // Math.Max keeps the divisor at 1 or more, so a single counted column
                            // divides by 1 rather than 0.
                            col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 36 + unusedspace / Math.Max(columnCounter - 1, 1));
                            tempWidth += col.Width.Value;
                        }
                        else
                            col.Width = DataGridLength.SizeToHeader;
                    }
                    col.CellStyle = (Style)Resources["AlignCenter"];
                    _dataGrid.Columns.Add(col);
                }
                else if (value.Attribute("Name").Value == "ID")
                {
                    var col = new DataGridTemplateColumn
                    {
                        CellTemplate = (DataTemplate)Resources["myCellTemplate21"],
                        IsReadOnly = true,
                        Header = value.Attribute("DisplayName").Value,
                        CellStyle = (Style)Resources["AlignCenter"]
                    };
                    if (LayoutRoot._enableTextWrapping)
                    {
                        if (unusedspace > 0)
                        {
                            col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 20 + unusedspace / columnCounter);
                            tempWidth += col.Width.Value;
                        }
                        else
                            col.Width = DataGridLength.SizeToHeader;
                    }
                    _dataGrid.Columns.Add(col);
                }
                else if (value.Attribute("Type").Value == "Attachments")
                {
                    var col = new DataGridTemplateColumn
                    {
                        CellTemplate = (DataTemplate)Resources["myCellTemplate22"],
                        IsReadOnly = true,
                        Header = value.Attribute("DisplayName").Value,
                        CellStyle = (Style)Resources["AlignCenter"]
                    };
                    if (LayoutRoot._enableTextWrapping)
                    {
                        if (unusedspace > 0)
                        {
                            col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 20 + unusedspace / columnCounter);
                            tempWidth += col.Width.Value;
                        }
                        else
                            col.Width = DataGridLength.SizeToHeader;
                    }
                    _dataGrid.Columns.Add(col);
                }
                else
                {
                    var col = new DataGridTextColumn
                    {
                        Header = value.Attribute("DisplayName").Value,
                        Binding = new Binding { Path = new PropertyPath("Fields"), Converter = new ColumnTypeControlConverter { }, ConverterParameter = Counter },
                        IsReadOnly = true
                    };

                    if (LayoutRoot._enableTextWrapping)
                    {
                        col.ElementStyle = new Style(typeof(TextBlock));
                        col.ElementStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Left));
                        col.ElementStyle.Setters.Add(new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
                        if (unusedspace > 0)
                        {
                            // Above ten columns, the share of spare width is divided by one column
                            // fewer. Example: 12 columns, header "Description" (11 characters) and
                            // unusedspace 600 give a text width of 11 + 38 + 50 = 99 and a column
                            // width of 11 + 49 + 600/11 ≈ 114.5.
                            if (columnCounter <= 10)
                            {
                                if (value.Attribute("DisplayName").Value.Length >= 10)
                                {
                                    col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, value.Attribute("DisplayName").Value.Length + 38 + unusedspace / columnCounter));
                                    col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 49 + unusedspace / Math.Max(columnCounter - 1, 1));
                                }
                                else
                                {
                                    col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, value.Attribute("DisplayName").Value.Length + 17 + unusedspace / columnCounter));
                                    col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 25 + unusedspace / columnCounter);
                                }
                            }
                            else
                            {
                                if (value.Attribute("DisplayName").Value.Length >= 10)
                                {
                                    col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, value.Attribute("DisplayName").Value.Length + 38 + unusedspace / columnCounter));
                                    // columnCounter is above 10 on this path, so the divisor is at
                                    // least 10.
                                    col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 49 + unusedspace / (columnCounter - 1));
                                }
                                else
                                {
                                    col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, value.Attribute("DisplayName").Value.Length + 30 + unusedspace / columnCounter));
                                    col.Width = new DataGridLength(value.Attribute("DisplayName").Value.Length + 36 + unusedspace / (columnCounter - 1));
                                }
                            }
                            tempWidth += col.Width.Value;
                        }
                        else
                        {
                            col.ElementStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, (double)(value.Attribute("DisplayName").Value.Length + 36)));
                            col.Width = DataGridLength.SizeToHeader;
                        }
                    }
                    _dataGrid.Columns.Add(col);
                }
                Counter++;
                // Counter starts at 1, and columnCounter holds the field count AddItems left from
                // the last item, so the loop stops after the field numbered columnCounter.
                // Skipped duplicate title fields also advance Counter, but they continue
                // before this check.
                if (Counter > columnCounter)
                    break;
            }
            // The bar is hidden only when sized columns fit inside sWidth. A total of 0 means none
            // were explicitly sized, so the bar is forced visible; a total at or above sWidth
            // leaves its current setting.
            if (tempWidth < LayoutRoot.sWidth && tempWidth != 0)
                dataGridScrollBar.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            else if (tempWidth == 0)
                dataGridScrollBar.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;

            // With no items the grid stays visible with just its headers, and the info text shows
            // below it.
            if (_listItems.Count == 0)
            {
                _dataGrid.Visibility = System.Windows.Visibility.Visible;
                _dataGrid.ItemsSource = null;
                _txtInfo.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _txtInfo.Visibility = System.Windows.Visibility.Collapsed;
                _dataGrid.CanUserSortColumns = true;
                _dataGrid.ItemsSource = _listItems;
                // Selecting row 0 and column 1, the first data column after the link header, also
                // raises SelectionChanged, which reports that row to page script.
                if (_dataGrid.Columns.Count > 1)
                {
                    _dataGrid.SelectedIndex = 0;
                    _dataGrid.CurrentColumn = _dataGrid.Columns[1];
                }
            }
        }

        /// <summary>
        /// Turns each Item element into a ListItemDetail and records column counts and header text
        /// lengths. It then builds the grid through uploadGrid, so this call must come before
        /// FindItemByValue has anything to filter. Every Item needs the LayoutRoot.IdColumnName
        /// attribute and an integer ID attribute; otherwise Value or int.Parse throws.
        /// </summary>
        internal void AddItems(XElement items)
        {
            // Lazy query; Count() walks it once and the foreach walks it again.
            var itemLength = items.Descendants("Item");
            rowCount = itemLength.Count();
            var fields = items.Descendants("FieldRef").Select(a => a.Attribute("Name").Value);
            foreach (var item in itemLength)
            {
                ListItemDetail li = new ListItemDetail();
                // Id is the key FindItemByValue matches and the selection handler reports;
                // ListItemId is the numeric row ID.
                li.Id = item.Attribute(LayoutRoot.IdColumnName).Value;
                li.ListItemId = int.Parse(item.Attribute("ID").Value);
                var listname = string.Empty;
                // Hyphens are removed from the list name before it goes into the link, e.g.
                // "my-list" becomes "mylist".
                if (LayoutRoot.List.Contains('-'))
                    listname = LayoutRoot.List.Replace("-", "");
                else listname = LayoutRoot.List;
                // Gives each row a display-form link such as
                // {WebUrl}/Lists/Tasks/DispForm.aspx?ID=7, numbered "0" to sit before the data
                // fields.
                li.Fields.Add(new KeyValuePair<string, ListItemDetailField>("rowHeader", new ListItemDetailField { Value = string.Format("{0}/Lists/{1}/DispForm.aspx?ID={2}", LayoutRoot.WebUrl, listname, item.Attribute("ID").Value), Type = ListItemDetailFieldType.HyperlinkButton, Title = "0" }));
                // Counting restarts for every item, so after the loop columnCounter and itemCount
                // reflect only the last item.
                columnCounter = 0;
                var innerCounter = 0;
                // Reset per item so every row gets its own first title field.
                addedTitleField = false;
                foreach (var column in fields)
                {
                    if (LayoutRoot.HiddenFields.Contains(column))
                        continue;
                    // A duplicate title adds no field but still takes a number, so later fields
                    // keep the same numbering uploadGrid uses.
                    if (column == "Title" || column == "LinkTitle")
                        if (addedTitleField)
                        {
                            columnCounter++;
                            continue;
                        }
                        else addedTitleField = true;
                    columnCounter++;
                    // Single throws unless exactly one FieldRef carries this name.
                    var type = items.Descendants("FieldRef").Single(value => value.Attribute("Name").Value == column);
                    var typeName = ListItemDetailFieldType.Text;
                    switch (type.Attribute("Type").Value)
                    {
                        case "Text":
                            break;
                        case "Note":
                            typeName = ListItemDetailFieldType.Html;
                            break;
                        case "URL":
                            typeName = ListItemDetailFieldType.HyperLink;
                            break;
                        case "MultiChoice":
                            typeName = ListItemDetailFieldType.MultiChoice;
                            break;
                        case "LookupMulti":
                            typeName = ListItemDetailFieldType.LookupMulti;
                            break;
                        default: typeName = ListItemDetailFieldType.Text; break;

                    }
                    // Name-based overrides are checked after the type switch and win over it; a
                    // field listed in multiUrlColumns ends as MultiHyperLink whatever its type.
                    if (column == "ID")
                        typeName = ListItemDetailFieldType.ID;
                    if (column == "Attachments")
                        typeName = ListItemDetailFieldType.Attachments;
                    if (LayoutRoot.multiUrlColumns.Contains(column))
                        typeName = ListItemDetailFieldType.MultiHyperLink;
                    innerCounter++;
                    if (type.Attribute("Type").Value == "Note")
                    {
                        // The string cast turns a missing attribute into null, stored as an empty
                        // string; Title holds the field's running column number.
                        li.Fields.Add(new KeyValuePair<string, ListItemDetailField>(type.Attribute("Name").Value, new ListItemDetailField { Value = (string)item.Attribute(column) ?? string.Empty, Type = typeName, Title = columnCounter.ToString() }));
                    }
                    else if (type.Attribute("Type").Value == "URL")
                    {
                        li.Fields.Add(new KeyValuePair<string, ListItemDetailField>(type.Attribute("Name").Value, new ListItemDetailField { Value = (string)item.Attribute(column) ?? string.Empty, Type = typeName, Title = columnCounter.ToString() }));
                    }
                    else
                    {
                        li.Fields.Add(new KeyValuePair<string, ListItemDetailField>(type.Attribute("Name").Value, new ListItemDetailField { Value = (string)item.Attribute(column) ?? string.Empty, Type = typeName, Title = columnCounter.ToString() }));
                    }

                    // Header text length stands in for the width the column needs, in the same
                    // units as sWidth.
                    usedspace += type.Attribute("DisplayName").Value.Length;
                }
                itemCount = columnCounter;
                _listItems.Add(li);
            }
            // Cleared before uploadGrid, which would otherwise treat the first title field as a
            // duplicate and leave it out.
            addedTitleField = false;
            // Example: sWidth 800 and usedspace 200 give unusedspace 600; if usedspace reaches
            // 800, unusedspace keeps its previous value.
            if (usedspace < LayoutRoot.sWidth)
                unusedspace = (LayoutRoot.sWidth - usedspace);
            uploadGrid(items);
        }

        /// <summary>
        /// Rebinds the grid to the loaded items whose Id appears in filterIds, shown in loading
        /// order rather than filter order. Ids with no loaded item are ignored. With nothing
        /// loaded, the only effect is that filteredCollection is cleared.
        /// </summary>
        internal void FindItemByValue(string[] filterIds)
        {
            filteredCollection.Clear();
            if (_listItems.Count > 0)
            {
                for (int i = 0; i < filterIds.Length; i++)
                {
                    string id = filterIds[i];
                    // Any checks existence first so Single is reached only for present ids; Single
                    // still throws if two loaded items share an Id.
                    if (_listItems.Any(item => item.Id == id))
                    {
                        var result = _listItems.Single(item => item.Id == id);
                        filteredCollection.Add(result);
                    }
                }
                // Equal only when the filter picked every item in loading order; then the filtered
                // list can be bound as it is.
                var areEqual = _listItems.SequenceEqual(filteredCollection);
                var sorted = new ObservableCollection<ListItemDetail>();

                // Rebuilds the result in _listItems order. Example: items A, B, C with filter ids
                // C, A give filteredCollection C, A and sorted A, C. A repeated id puts one item
                // into filteredCollection twice, and the Single call below then throws.
                if (!areEqual)
                {
                    bool isLastItem = false;
                    foreach (var item in _listItems)
                    {
                        foreach (var i in filteredCollection)
                        {
                            if (i.Id == item.Id)
                            {
                                isLastItem = true;
                                break;
                            }
                        }//End of foreach for filteredCollection
                        if (isLastItem)
                        {
                            sorted.Add(filteredCollection.Single(i => i.Id == item.Id));
                            isLastItem = false;
                        }
                    }//End of foreach (var item in _listItems)
                }
                // An empty result, such as one where no id matched, clears the grid and shows the
                // info text.
                if (filteredCollection.Count == 0)
                {
                    _dataGrid.ItemsSource = null;
                    _txtInfo.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    _txtInfo.Visibility = System.Windows.Visibility.Collapsed;
                    lastCount = 0;
                    // sorted is a new collection on each call, while filteredCollection is reused.
                    if (!areEqual)
                        _dataGrid.ItemsSource = sorted;
                    else _dataGrid.ItemsSource = filteredCollection;
                    _dataGrid.Visibility = System.Windows.Visibility.Visible;
                    if (_dataGrid.Columns.Count > 1)
                    {
                        _dataGrid.SelectedIndex = 0;
                        _dataGrid.CurrentColumn = _dataGrid.Columns[1];
                    }
                }
            }
        }

        /// <summary>
        /// Collects the Id of every selected row and passes them to the page as one XML string.
        /// Example: ids "4" and "9" produce &lt;TreeListChanged Items="4,9" /&gt;. Nothing is sent
        /// when the callback is missing.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection, which also happens when ItemsSource is set to null, sends
            // nothing to the page.
            if (_dataGrid.SelectedItems.Count == 0)
                return;

            var selectedIdsList = new List<string>();
            foreach (ListItemDetail selectedItem in _dataGrid.SelectedItems)
            {
                var id = selectedItem.Id;
                selectedIdsList.Add(id);
            }
            var selectedIdsString = GetDelimitedString(selectedIdsList.ToArray());

            // DisableFormatting writes the element on one line with no indentation.
            var selectionChanged = new XElement("TreeListChanged", new XAttribute("Items", selectedIdsString));
            if (_function != null)
                _function.InvokeSelf(new object[] { selectionChanged.ToString(SaveOptions.DisableFormatting) });
        }

        /// <summary>
        /// Joins the strings with commas and no spaces, e.g. {"4","9","12"} gives "4,9,12"; an
        /// empty array gives an empty string.
        /// </summary>
        private string GetDelimitedString(string[] array)
        {
            if (array.Length == 0)
                return String.Empty;
            else
            {
                StringBuilder output = new StringBuilder(array[0]);
                for (int i = 1; i < array.Length; ++i)
                {
                    output.Append(',');
                    output.Append(array[i]);
                }
                return output.ToString();
            }
        }

        #endregion Datagrid

    }
}
