/*
 * Shows list items, supplied as XML with Item rows and FieldRef field definitions, in a read-only
 * data grid and reports row selections to the host page's JavaScript. AddItems turns each Item
 * into a ListItemDetail whose fields are numbered and typed from the FieldRef Type attribute. It
 * then calls uploadGrid, which builds the grid columns and binds the items. The shared
 * columnCounter and addedTitleField state tie those two passes together. FindItemByValue narrows
 * the grid to items whose Id is in a given set. Each selection change, including the first row
 * being selected automatically after binding or filtering, sends the selected Ids to the page's
 * selectedItemChanged function as a small XML string.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Text;
using System.Windows.Data;
using System.Linq;
using System.Windows.Browser;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Collections.ObjectModel;

namespace VALLEMEX.WebParts.UIControls
{
    public partial class GridItemViewer : UserControl
    {
        /// <summary>
        /// Static, so shared by every GridItemViewer on the page; AddItems sets it to the field
        /// number reached by the last row it processed.
        /// </summary>
        public static int itemCount;
        /// <summary>
        /// JavaScript function selectedItemChanged, taken from the browser window at construction;
        /// DataGrid_SelectionChanged calls it only when it is not null.
        /// </summary>
        private readonly ScriptObject _function;
        /// <summary>
        /// Static like itemCount; FindItemByValue resets it to zero whenever it shows a non-empty
        /// filter result.
        /// </summary>
        public static int lastCount;
        
        /// <summary>
        /// WebUrl and List form the display-form link added to each row, as
        /// WebUrl/Lists/List/DispForm.aspx?ID=n.
        /// </summary>
        public string WebUrl { get; set; }
        public string List { get; set; }

        /// <summary>
        /// Read by the constructor to work out the border thickness and colour; an empty thickness
        /// counts as zero.
        /// </summary>
        public string WebPartBorderThickness { get; set; }
        public string WebPartBorderColor { get; set; }

        /// <summary>
        /// SHeight becomes the grid's minimum height when items are bound; both values also feed
        /// the inner size computed in the constructor.
        /// </summary>
        public int SHeight { get; set; }
        public int SWidth { get; set; }

        #region Properties support for html formatting
        /// <summary>
        /// When true, every data column is sized to its header, and plain text columns also wrap
        /// their text at a fixed width.
        /// </summary>
        public bool EnableTextWrapping { get; set; }
        #endregion

        /// <summary>
        /// Name of the Item attribute whose value becomes each ListItemDetail.Id, which is what
        /// filtering and selection notifications use; AddItems reads it on every row, so it must be
        /// set before that call.
        /// </summary>
        public XName IdColumnName { get; set; }
        /// <summary>
        /// Field names left out of both the item fields and the grid columns; null means none are
        /// hidden.
        /// </summary>
        public string[] HiddenFields { get; set; }
        
        #region Properties support for Multi-Hyperlink rendering
        /// <summary>
        /// Field names typed MultiHyperLink in AddItems whatever their FieldRef Type; null means
        /// none.
        /// </summary>
        public List<string> MultiUrlColumns { get; set; }
        #endregion
        
        /// <summary>
        /// Every item built by AddItems; it is never cleared here, so repeated AddItems calls
        /// accumulate items.
        /// </summary>
        ObservableCollection<ListItemDetail> _listItems = new ObservableCollection<ListItemDetail>();           

        /// <summary>
        /// Reused buffer for FindItemByValue, cleared at the start of each call.
        /// </summary>
        ObservableCollection<ListItemDetail> filteredCollection = new ObservableCollection<ListItemDetail>();

        /// <summary>
        /// Set once the first Title or LinkTitle field has been handled, so the other one is
        /// treated as a duplicate; shared by AddItems and uploadGrid and reset between them.
        /// </summary>
        private bool addedTitleField = false;

        /// <summary>
        /// Field number reached by the last row in AddItems; uploadGrid stops adding columns once
        /// its own count passes it.
        /// </summary>
        private Int32 columnCounter = 0;

        /// <summary>
        /// Number of Item descendants in the last AddItems input.
        /// </summary>
        private int rowCount = 0;

        public GridItemViewer()
        {
            InitializeComponent();

            string tmpBorderThickness = string.Empty;
            string tmpBorderColor = "LightGray";

            // A null or empty thickness becomes "0"; otherwise the configured value is kept.
            if (!String.IsNullOrEmpty(WebPartBorderThickness))
                tmpBorderThickness = !String.IsNullOrEmpty(WebPartBorderThickness) ? WebPartBorderThickness : "0";
            else
                tmpBorderThickness = "0";

            if (!String.IsNullOrEmpty(WebPartBorderColor))
            {
                tmpBorderColor = !String.IsNullOrEmpty(WebPartBorderColor) ? WebPartBorderColor : "LightGray";
            }

            // ToColor gives a nullable colour; GetValueOrDefault yields the default Color when it
            // has no value.
            System.Windows.Media.Color borderColor = tmpBorderColor.ToColor().GetValueOrDefault();

            double width;
            double height;
            
            // Without a thickness two units are taken off each dimension, otherwise twice the
            // thickness: SWidth 300 with thickness "3" gives 300 - 6 = 294.
            if (String.IsNullOrEmpty(WebPartBorderThickness))
            {
                height = SHeight - 2;
                width = SWidth - 2;
            }
            else
            {
                height = SHeight - (2 * Convert.ToDouble(tmpBorderThickness));
                width = SWidth - (2 * Convert.ToDouble(tmpBorderThickness));
            }

            // Read only once, so a selectedItemChanged function defined on the window after the
            // control is created is not picked up.
            _function = ((ScriptObject)HtmlPage.Window.GetProperty("selectedItemChanged"));

            _dataGrid.SelectionChanged += new SelectionChangedEventHandler(DataGrid_SelectionChanged);
        }

        /// <summary>
        /// Builds the grid columns from the field definitions and binds _listItems; called only
        /// from AddItems, after the items and columnCounter are ready.
        /// </summary>
        private void uploadGrid(XElement resultSet)
        {
            // Column with an empty header and myCellTemplate1 placed before the data columns,
            // which is why the first data column sits at index 1 below.
            DataGridTemplateColumn pg = new DataGridTemplateColumn();

            pg.Header = "";
            pg.CellTemplate = (DataTemplate)this.Resources["myCellTemplate1"];
            pg.IsReadOnly = true;
            pg.CellStyle = (System.Windows.Style)this.Resources["AlignCenter"];

            _dataGrid.Columns.Add(pg);

            // Column number passed to the text columns' converter; it starts at 1 and follows the
            // same rules as columnCounter in AddItems: a duplicate title advances it, hidden
            // fields and attributes without a FieldRef do not.
            int count = 1;
            
            // Field names come from the attribute names of the first direct Item child, in their
            // order; with no Item child only the leading column exists.
            foreach (string field in resultSet.Elements("Item").Take(1).Attributes().Select(i => i.Name.ToString()))
            {
                // SingleOrDefault throws if two FieldRef elements share this name; no match means
                // the attribute is not a field, so it is skipped without counting.
                XElement _element = resultSet.Descendants("FieldRef").SingleOrDefault(f => f.Attribute("Name").Value == field);
                if (_element == null)
                {
                   continue;
                }
                
                if (HiddenFields != null && HiddenFields.Contains(_element.Attribute("Name").Value))
                {
                   continue;
                }
                    //skip the creation of hyperlink columsn for title and Linktitle multiple times for lists
                if (_element.Attribute("Name").Value == "Title" || _element.Attribute("Name").Value == "LinkTitle")
                {
                    // The second of Title/LinkTitle still takes a number so later columns line up
                    // with the numbering of the item fields.
                    if (addedTitleField)
                    {
                        count++;
                        continue;
                    }
                    addedTitleField = true;
                }
                // Branch order decides the template: a URL, MultiChoice or LookupMulti field keeps
                // its own template even when listed in MultiUrlColumns; only other listed types
                // reach myCellTemplate5.
                if (_element.Attribute("Type").Value == "URL")
                {
                    DataGridTemplateColumn tpc = new DataGridTemplateColumn();
                    tpc.Header = _element.Attribute("DisplayName").Value;
                    // The display name is the sort path here, as for every other data column.
                    tpc.SortMemberPath = _element.Attribute("DisplayName").Value;
                    tpc.CanUserSort = true;
                    tpc.CellTemplate = (DataTemplate)this.Resources["myCellTemplate2"];
                    tpc.IsReadOnly = true;
                    tpc.CellStyle = (System.Windows.Style)this.Resources["AlignCenter"];
                   if (EnableTextWrapping) {
                            tpc.Width = DataGridLength.SizeToHeader;
                    }
 
                    _dataGrid.Columns.Add(tpc);
                }
                else if (_element.Attribute("Type").Value == "Note" && (MultiUrlColumns == null || (!MultiUrlColumns.Contains(_element.Attribute("Name").Value))))
                {
                    // Note fields not listed in MultiUrlColumns; AddItems types their values as
                    // Html.
                    DataGridTemplateColumn pgnt = new DataGridTemplateColumn();
                    pgnt.Header = _element.Attribute("DisplayName").Value;
                    pgnt.SortMemberPath = _element.Attribute("DisplayName").Value;
                    pgnt.CanUserSort = true;
                        pgnt.CellTemplate = (DataTemplate)this.Resources["myCellTemplate20"];
                        pgnt.IsReadOnly = true;
                    pgnt.CellStyle = (System.Windows.Style)this.Resources["AlignCenter"];
                    if (EnableTextWrapping) {
                            pgnt.Width = DataGridLength.SizeToHeader;
                    }
                    _dataGrid.Columns.Add(pgnt);
                }
                else if (_element.Attribute("Type").Value == "MultiChoice")
                {
                    DataGridTemplateColumn pgmt = new DataGridTemplateColumn();
                    pgmt.Header = _element.Attribute("DisplayName").Value;
                    pgmt.SortMemberPath = _element.Attribute("DisplayName").Value;
                    pgmt.CanUserSort = true;
                        pgmt.CellTemplate = (DataTemplate)this.Resources["myCellTemplate3"];
                        pgmt.IsReadOnly = true;
                    pgmt.CellStyle = (System.Windows.Style)this.Resources["AlignCenter"];
                    if (EnableTextWrapping) {
                            pgmt.Width = DataGridLength.SizeToHeader;
                    }

                    _dataGrid.Columns.Add(pgmt);
                }
                else if (_element.Attribute("Type").Value == "LookupMulti")
                {
                    DataGridTemplateColumn pgmt = new DataGridTemplateColumn();
                    pgmt.Header = _element.Attribute("DisplayName").Value;
                    pgmt.SortMemberPath = _element.Attribute("DisplayName").Value;
                    pgmt.CanUserSort = true;
                        pgmt.CellTemplate = (DataTemplate)this.Resources["myCellTemplate4"];
                        pgmt.IsReadOnly = true;
                    pgmt.CellStyle = (System.Windows.Style)this.Resources["AlignCenter"];
                    if (EnableTextWrapping) {
                            pgmt.Width = DataGridLength.SizeToHeader;
                    }

                    _dataGrid.Columns.Add(pgmt);
                }
                else if (MultiUrlColumns != null && MultiUrlColumns.Contains(_element.Attribute("Name").Value))
                {
                    // Reached by any field in MultiUrlColumns whose type was not matched above,
                    // including Note.
                    DataGridTemplateColumn dtct = new DataGridTemplateColumn();
                    dtct.Header = _element.Attribute("DisplayName").Value;
                    dtct.SortMemberPath = _element.Attribute("DisplayName").Value;
                    dtct.CanUserSort = true;
                    dtct.CellTemplate = (DataTemplate)this.Resources["myCellTemplate5"];
                    dtct.IsReadOnly = true;
                    if (EnableTextWrapping) {
                            dtct.Width = DataGridLength.SizeToHeader;
                    }
                    dtct.CellStyle = (System.Windows.Style)this.Resources["AlignCenter"];
                    _dataGrid.Columns.Add(dtct);
                }
                else
                {
                    // All remaining types get a plain text column.
                    DataGridTextColumn dtc = new DataGridTextColumn();

                    dtc.Header = _element.Attribute("DisplayName").Value;
                    //We will use the displayname of the field as the sortmemberpath which will let us sort it later
                    dtc.SortMemberPath = _element.Attribute("DisplayName").Value;
                    // Binds the whole Fields collection and passes count as the parameter, so the
                    // converter receives this column's number along with every field.
                    dtc.Binding = new Binding("Fields") { Converter = new ColumnTypeControlConverter(), ConverterParameter = count };
                    dtc.IsReadOnly = true;
                    dtc.CanUserSort = true;
                    if (EnableTextWrapping)
                    {
                        dtc.ElementStyle = new System.Windows.Style(typeof(TextBlock));
                        dtc.ElementStyle.Setters.Add(new System.Windows.Setter(TextBlock.TextAlignmentProperty, System.Windows.TextAlignment.Left));
                        // Fixed text width of the display name's character count plus 40, e.g. 46
                        // for a six-letter name such as Status.
                        dtc.ElementStyle.Setters.Add(new System.Windows.Setter(TextBlock.WidthProperty, (double)(_element.Attribute("DisplayName").Value.Length + 40)));
                        dtc.ElementStyle.Setters.Add(new System.Windows.Setter(TextBlock.TextWrappingProperty, System.Windows.TextWrapping.Wrap));
                        dtc.Width = DataGridLength.SizeToHeader;
                    }

                    _dataGrid.Columns.Add(dtc);
                }

                count++;
                // With columnCounter 3 the loop ends right after the column numbered 3 has been
                // added.
                if (count > columnCounter)
                {
                    break;
                }
            }
            
            // An empty item list hides the grid and shows _txtInfo instead; the columns built
            // above stay in place.
            if (_listItems.Count == 0)
            {
                _dataGrid.Visibility = Visibility.Collapsed;
                _txtInfo.Visibility = Visibility.Visible;

                return;
            }
            else
            {
                _dataGrid.MinHeight = SHeight;
                _txtInfo.Visibility = Visibility.Collapsed;
                _dataGrid.Visibility = Visibility.Visible;
                // The live collection is bound, so items added to _listItems later also appear.
                _dataGrid.ItemsSource = _listItems;
                _dataGrid.MaxHeight = 120;

                // Selecting row 0 raises SelectionChanged, so the page is told about the first
                // item right after binding; column 1 is the first data column.
                if (_dataGrid.Columns.Count > 1)
                {
                    _dataGrid.SelectedIndex = 0;
                    _dataGrid.CurrentColumn = _dataGrid.Columns[1];
                }
            }
        }

        /// <summary>
        /// Builds a ListItemDetail for each Item descendant, then calls uploadGrid to create the
        /// columns and bind the items. Each row needs the IdColumnName attribute and an integer ID
        /// attribute, otherwise reading them throws.
        /// </summary>
        public void AddItems(XElement items)
        {
            IEnumerable<XElement> rows = items.Descendants("Item");

            rowCount = rows.Count();

            // Deferred query over FieldRef names, evaluated again for every row.
            IEnumerable<string> columns = items.Descendants("FieldRef").Select(i => i.Attribute("Name").Value);

            foreach (XElement row in rows)
            {
                ListItemDetail listItem = new ListItemDetail();

                listItem.Id = row.Attribute(IdColumnName).Value;
                listItem.ListItemId = int.Parse(row.Attribute("ID").Value);
                // Every item starts with a rowHeader field numbered 0 that holds its display-form
                // link, e.g. WebUrl/Lists/List/DispForm.aspx?ID=12.
                listItem.Fields.Add(new KeyValuePair<string, ListItemDetailField>("rowHeader",
                                                                                  new ListItemDetailField()
                                                                                      {
                                                                                          Value =
                                                                                              string.Format(
                                                                                                  "{0}/Lists/{1}/DispForm.aspx?ID={2}",
                                                                                                  WebUrl, List,
                                                                                                  row.Attribute(
                                                                                                      "ID").Value),
                                                                                          Type =
                                                                                              ListItemDetailFieldType.
                                                                                              HyperlinkButton,
                                                                                          Title = "0"
                                                                                      }));

                // Numbering and the title flag restart for each row, so every row numbers its
                // fields the same way.
                columnCounter = 0;

                int totalCol = 0;

                addedTitleField = false;

                foreach (string column in columns)
                {
                    if (HiddenFields != null && HiddenFields.Contains(column))
                    {
                        continue;
                    }

                    // Worked case: for fields Title, LinkTitle, Status the numbers are Title 1,
                    // LinkTitle skipped but counted as 2, Status 3; a hidden field takes no
                    // number.
                    if (column == "Title" || column == "LinkTitle")
                    {
                        if (addedTitleField)
                        {
                            columnCounter++;
                            continue;
                        }

                        addedTitleField = true;
                    }

                    columnCounter++;

                    // Single throws if the name occurs on more than one FieldRef.
                    XElement coltype = items.Descendants("FieldRef").Single(value => value.Attribute("Name").Value == column);

                    ListItemDetailFieldType newType = ListItemDetailFieldType.Text;

                    // Types without a case, and Text itself, map to Text.
                    switch (coltype.Attribute("Type").Value)
                    {
                        case ("Text"):
                            newType = ListItemDetailFieldType.Text;
                            break;
                        case ("Note"):
                            newType = ListItemDetailFieldType.Html;
                            break;
                        case ("URL"):
                            newType = ListItemDetailFieldType.HyperLink;
                            break;
                        case ("MultiChoice"):
                            newType = ListItemDetailFieldType.MultiChoice;
                            break;
                        case ("LookupMulti"):
                            newType = ListItemDetailFieldType.LookupMulti;
                            break;
                        default:
                            newType = ListItemDetailFieldType.Text;
                            break;
                    }

                    // MultiUrlColumns overrides whatever type the switch chose.
                    if (MultiUrlColumns != null && MultiUrlColumns.Contains(column))
                        newType = ListItemDetailFieldType.MultiHyperLink;

                    totalCol++;
                    // All three branches add the same entry: the attribute value, or an empty
                    // string when the row lacks it, the chosen type, and the field's number as
                    // Title.
                    if (coltype.Attribute("Type").Value == "Note")
                    {
                        listItem.Fields.Add(new KeyValuePair<string, ListItemDetailField>(coltype.Attribute("Name").Value, new ListItemDetailField()
                        {
                            Value = (string)row.Attribute(column) ?? string.Empty,
                            Type = newType,
                            Title = columnCounter.ToString()
                        }));
                    }
                    else if (coltype.Attribute("Type").Value == "URL")
                    {
                        listItem.Fields.Add(new KeyValuePair<string, ListItemDetailField>(coltype.Attribute("Name").Value, new ListItemDetailField()
                        {
                            Value = (string)row.Attribute(column) ?? string.Empty,
                            Type = newType,
                            Title = columnCounter.ToString()
                        }));
                    }
                    else
                    {
                        listItem.Fields.Add(new KeyValuePair<string, ListItemDetailField>(coltype.Attribute("Name").Value, new ListItemDetailField()
                        {
                            Value = (string)row.Attribute(column) ?? string.Empty,
                            Type = newType,
                            Title = columnCounter.ToString()
                        }));
                    }
                }

                // Every row reaches the same count, so this holds the number for all of them.
                itemCount = this.columnCounter;

                _listItems.Add(listItem);
            }

            // Reset so uploadGrid's own Title/LinkTitle check starts fresh; without it the first
            // title column would be skipped as a duplicate.
            addedTitleField = false;

            // Runs even when no Item was found, so the leading column is still added and _txtInfo
            // is shown.
            uploadGrid(items);
        }

        /// <summary>
        /// Shows only the items whose Id is in filterIds, in the order they have in _listItems.
        /// </summary>
        public void FindItemByValue(string columnToFilter, string[] filterIds)
        {
            filteredCollection.Clear();

            // With no items loaded the call does nothing and the grid keeps its current contents.
            if (_listItems.Count > 0)
            {
                // Items are gathered in filterIds order; an id listed twice adds its items twice,
                // and unknown ids are ignored.
                foreach (string id in filterIds)
                {
                    if (_listItems.Any(item => item.Id == id))
                    {
                        //We will use LINQ to find items that matach the clicked filed value
                        IEnumerable<ListItemDetail> results = from listItem in _listItems where listItem.Id == id select listItem;

                        foreach (var res in results)
                        {
                            filteredCollection.Add(res);
                        }
                    }
                }


                // SequenceEqual compares element by element in order, so the same items in a
                // different order count as unequal.
                bool sequenceEquals = _listItems.SequenceEqual(filteredCollection);

                // diffSet receives the filtered items re-ordered to follow _listItems. Example:
                // items A, B, C with filterIds C, A give filteredCollection C, A, which is
                // unequal, and diffSet A, C.
                ObservableCollection<ListItemDetail> diffSet = new ObservableCollection<ListItemDetail>();

                if (!sequenceEquals)
                {
                    bool notFound = false;

                    foreach (var item in _listItems)
                    {
                        foreach (var filterItem in filteredCollection)
                        {
                            // notFound becomes true when this item's Id is in the filtered set,
                            // and is cleared again once its entries are copied.
                            if (filterItem.Id == item.Id)
                            {
                                notFound = true;
                                break;
                            }
                        }

                        if (notFound)
                        {
                            // Each filtered entry equal to this item by == is copied, so
                            // duplicates survive the reordering.
                            var diffqry = from listItem in filteredCollection where listItem == item select listItem;

                            foreach (var res in diffqry)
                            {
                                diffSet.Add(res);
                                notFound = false;
                            }
                        }

                    }
                }


                // No matching id hides the grid and shows _txtInfo.
                if (filteredCollection.Count == 0)
                {
                    _dataGrid.Visibility = Visibility.Collapsed;
                    _txtInfo.Visibility = Visibility.Visible;
                }
                else
                {
                    _txtInfo.Visibility = Visibility.Collapsed;

                    lastCount = 0;
                    
                    // When the filtered items already match _listItems in order they are shown
                    // directly.
                    if (!sequenceEquals)
                        _dataGrid.ItemsSource = diffSet;
                    else _dataGrid.ItemsSource = filteredCollection;

                    _dataGrid.Visibility = Visibility.Visible;

                    // As after binding, selecting row 0 notifies the page of the first item shown.
                    if (_dataGrid.Columns.Count > 1)
                    {
                        _dataGrid.SelectedIndex = 0;
                        _dataGrid.CurrentColumn = _dataGrid.Columns[1];
                    }
                }
            }
        }

        /// <summary>
        /// Sends the Ids of all selected items to the page's selectedItemChanged function.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection sends nothing.
            if (_dataGrid.SelectedItems.Count == 0) return;

            List<string> ids = new List<string>();

            foreach (ListItemDetail item in _dataGrid.SelectedItems)
            {
                string id = item.Id;
                ids.Add(id);
            }

            //convert string array to a comma delimited string list.
            string strList = GetDelimitedString(ids.ToArray());

            // For Ids 4 and 7 this builds a TreeListChanged element with Items="4,7", serialized
            // without indentation before it is passed to the script function.
            XElement itemSelection = new XElement("TreeListChanged",
                                                       new XAttribute("Items", strList));

            if (_function != null)
                _function.InvokeSelf(itemSelection.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// Joins the strings with commas and no trailing separator: ["4","7","9"] gives "4,7,9",
        /// one element gives itself, and an empty array gives an empty string.
        /// </summary>
        private string GetDelimitedString(string[] array)
        {
            if (array.Length == 0) return string.Empty;

            // Starting with the first element lets the loop put a comma before each later one.
            StringBuilder sb = new StringBuilder(array[0]);

            for (int i = 1; i < array.Length; i++)
            {
                sb.Append(',');
                sb.Append(array[i]);
            }

            return sb.ToString();
        }
    }
}
