/*
 * Shows SharePoint list rows, held as XElement items described by XElement field definitions, in a
 * Telerik grid view, and reports selections and link clicks to the hosting page and other web
 * parts. SetUpDataGrid rebuilds the grid: it keeps a leading edit-link column, adds one column per
 * visible field with a cell template chosen by field type, and turns each row into a dictionary.
 * DataSourceCreator turns those dictionaries into the items source. Changes to the field and
 * element collections rerun the setup, and FindItemByValue narrows the rows to a set of ids. The
 * cell templates' Loaded handlers fill multi-link, HTML and click-through cells when they are
 * shown, and a click-through click writes row data to isolated storage before opening a new
 * browser window.
 */
#define TRACE
#define DEBUG

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using VALLEMEX.UserControls;
using VALLEMEX.WebParts.UIControls;
using System.Windows.Data;
using Telerik.Windows.Controls;
using System.IO.IsolatedStorage;
using System.Text;
using Telerik.Windows.Controls.GridView;
using System.Windows.Media.Imaging;
using System.Windows.Browser;
using System.Windows.Controls.Primitives;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    public partial class DataGridControl : UserControl
    {
        /// <summary>
        /// Base site URL that SetUpDataGrid joins with _list to build each row's DispForm link.
        /// </summary>
        string _webUrl;
        string _list;
        /// <summary>
        /// Row source. With the second constructor this is the caller's own collection, so any
        /// change the caller makes to it raises _elements_CollectionChanged and rebuilds the grid.
        /// </summary>
        SmartCollection<XElement> _elements = null;
        /// <summary>
        /// Field definitions; each element must carry Name, Type and DisplayName attributes,
        /// because SetUpDataGrid reads them without null checks.
        /// </summary>
        SmartCollection<XElement> _fields = null;
        SmartCollection<XElement> _filteredFields = new SmartCollection<XElement>();
        /// <summary>
        /// Rows matched by the last FindItemByValue call, kept in the order of the requested ids;
        /// cleared at the start of each call.
        /// </summary>
        SmartCollection<XElement> _filteredCollection = new SmartCollection<XElement>();
        SmartCollection<XElement> _filteredElements = new SmartCollection<XElement>();
        /// <summary>
        /// Set by SetUpDataGrid. Once it is true, _fields_CollectionChanged stops rebuilding, so
        /// field changes after the first successful setup do not alter the columns.
        /// </summary>
        bool setUpWasCalled = false;
        /// <summary>
        /// Names of columns shown as multi-link cells, with "_x0020_" already turned into spaces so
        /// they compare against decoded names.
        /// </summary>
        List<String> _multiUrlColumns;

        List<String> _clickthroughColUrls;
        /// <summary>
        /// Maps a column's display name to the click-through target URL. It stays null with the
        /// first constructor, which is why every lookup checks for null.
        /// </summary>
        Dictionary<string, string> _clickthrough;
        /// <summary>
        /// When true, a click opens the configured URL with the cell value appended; when false,
        /// the row data goes to isolated storage and the bare URL is opened.
        /// </summary>
        bool _clickthroughValueToURL;

        /// <summary>
        /// NaN leaves the grid width to layout; the height starts at 150 pixels.
        /// </summary>
        double _width = double.NaN;
        double _height = 150;
        double _borderThickness = 0;
        Color _borderColor;

        readonly ScriptObject _function;
        /// <summary>
        /// Name of the isolated-storage file that each click-through click creates again, replacing
        /// the previous contents.
        /// </summary>
        readonly string clickThroughFile = "clickThroughFile";
        /// <summary>
        /// Maximum column widths in pixels, keyed by decoded display name. SetUpDataGrid overwrites
        /// entries but never clears the dictionary, so removed entries stay in effect.
        /// </summary>
        Dictionary<string, double> _maxWidth = new Dictionary<string, double>();

        public double ScrollWidth
        {
            get { return _width; }
            set
            {
                // NaN never equals itself, so assigning NaN always passes this check and reapplies
                // the width to the grid.
                if (_width != value)
                {
                    _width = value;
                    DataGrid.Width = _width;
                }
            }
        }

        public double ScrollHeight
        {
            get { return _height; }
            set
            {
                // A zero value keeps the previous height (150 at first), but the stored height is
                // still applied to the grid.
                if (value != 0)
                    _height = value;

                DataGrid.Height = _height;
            }
        }

        public double ScrollBorderThickness
        {
            get { return _borderThickness; }
            set
            {
                if (_borderThickness != value)
                {
                    _borderThickness = value;
                    // Applies the same thickness to all four sides of this control's own border,
                    // not the grid's.
                    BorderThickness = new Thickness(_borderThickness);
                }
            }
        }

        public Color ScrollBorderColor
        {
            get { return _borderColor; }
            set
            {
                if (_borderColor != value)
                {
                    _borderColor = value;
                    BorderBrush = new SolidColorBrush(_borderColor);
                }
            }
        }

        public Border MyBorder
        {
            get { return _border; }
            set
            {
                // Only the border's thickness and brush are copied onto the grid; the Border
                // itself is not placed in the visual tree. A null value throws when its thickness
                // is read.
                if (_border != value)
                {
                    _border = value;
                    DataGrid.BorderThickness = _border.BorderThickness;
                    DataGrid.BorderBrush = _border.BorderBrush;
                }
            }
        }

        public DataGridControl(string webUrl, string list, string urlColumns)
        {
            // Starts with empty collections of its own, no click-through map and no selection
            // handler, so the first setup shows the no-records message.
            InitializeComponent();
            _elements = new SmartCollection<XElement>();
            _fields = new SmartCollection<XElement>();

            // For example "Web_x0020_Links;Docs;" becomes ["Web Links", "Docs"]; the empty
            // trailing entry is dropped. A null argument throws.
            _multiUrlColumns = urlColumns.Replace("_x0020_", " ").Split(";".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

            _webUrl = webUrl;
            _list = list;

            // Subscribing before the first setup means that any later additions to these private
            // collections rebuild the grid.
            _elements.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_elements_CollectionChanged);
            _fields.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_fields_CollectionChanged);
            setUpWasCalled = false;
            SetUpDataGrid();
        }

        public DataGridControl(SmartCollection<XElement> elements, SmartCollection<XElement> fields, string webUrl, string list, string urlColumns, string clickthroughs, bool clickthroughValueToURL)
        {
            // Shares the caller's collections instead of copying them, and adds the selection and
            // loaded handlers that the first constructor lacks.
            InitializeComponent();

            // This is null when the page defines no such global. The selection goes out through
            // LayoutRoot.dataGridSendEvent, which holds its own reference.
            _function = (ScriptObject)HtmlPage.Window.GetProperty("selectedItemChanged");
            //set selection changed event
            this.DataGrid.SelectionChanged += new EventHandler<Telerik.Windows.Controls.SelectionChangeEventArgs>(DataGrid_SelectionChanged);
            // The page HTML is sent only once the grid has loaded.
            this.DataGrid.Loaded += new RoutedEventHandler(DataGrid_Loaded);

            _elements = elements;
            _fields = fields;
            _webUrl = webUrl;
            _list = list;
            _multiUrlColumns = urlColumns.Replace("_x0020_", " ").Split(";".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            _clickthroughColUrls = clickthroughs.Replace("_x0020_", " ").Split("|".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            _clickthrough = new Dictionary<string, string>();
            _clickthroughValueToURL = clickthroughValueToURL;

            foreach (String p in _clickthroughColUrls)
            {
                string[] pair = p.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                // A pair without ';' throws IndexOutOfRangeException and a repeated column name
                // throws ArgumentException, either of which stops construction. Any text after a
                // second ';' in a pair is dropped.
                _clickthrough.Add(pair[0], pair[1]);
            }

            _elements.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_elements_CollectionChanged);
            _fields.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_fields_CollectionChanged);
            setUpWasCalled = false;
            SetUpDataGrid();
        }

        /// <summary>
        /// Send HTML once data grid has loaded
        /// </summary>
        void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from sendHTML is swallowed so that a failure there does not break grid
            // loading.
            try
            {
                LayoutRoot.sendHTML();
            }
            catch
            { }
        }

        /// <summary>
        /// Call javascript function when DataGrid selected item is changed
        /// </summary>
        void DataGrid_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // Clearing the selection sends nothing, so the other parts keep whatever ids they last
            // received.
            if (DataGrid.SelectedItems.Count == 0)
                return;

            List<string> listIdValues = new List<string>();

            foreach (var item in DataGrid.SelectedItems)
            {
                // The row objects come from DataSourceCreator, so LinkToList is read by
                // reflection. Its value is the item's display URL, e.g. ".../DispForm.aspx?ID=12",
                // and the text after the first '=' gives the id "12".
                var type = item.GetType().GetProperty("LinkToList");
                var value = type.GetValue(item, null);
                string id = value.ToString().Substring(value.ToString().IndexOf('=') + 1);

                listIdValues.Add(id);
            }

            //send data to other webparts through the part's publisher (TreeListChanged, sent with the part's title)
            ((LayoutRoot)Application.Current.RootVisual).dataGridSendEvent(listIdValues);
        }

        /// <summary>
        /// Joins the items with commas and no spaces: {"a","b","c"} gives "a,b,c", and an empty
        /// array gives an empty string.
        /// </summary>
        string GetDelimitedString(string[] array)
        {
            if (array.Length == 0)
                return string.Empty;

            var stringBuilder = new StringBuilder(array[0]);
            for (int i = 1; i < array.Length; i++)
            {
                stringBuilder.Append(',');
                stringBuilder.Append(array[i]);
            }
            return stringBuilder.ToString();
        }

        //if the data fields Xml is changed then set up datagrid again
        void _fields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Rebuilds only before the first setup has succeeded; see setUpWasCalled.
            if (_elements != null)
            {
                if (!setUpWasCalled)
                    SetUpDataGrid();
            }
        }

        //if the data element Xml is changed then set up datagrid again
        void _elements_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Every change notification rebuilds all columns and rows.
            if (_fields != null)
            {
                SetUpDataGrid();
            }
        }

        /// <summary>
        /// Method used to format the DataGrid when fields and values are initially bound from LayoutRooot (MainPage.xaml)
        /// </summary>
        public void SetUpDataGrid()
        {
            // Uses the full stored collections; FindItemByValue calls the overload instead to show
            // a subset.
            SetUpDataGrid(_fields, _elements);
        }

        /// <summary>
        /// Method used to format the DataGrid - overload method for method defined above
        /// Displays all fields as specified in the XML returned by SharePointManager, and 
        /// Sets each cell type depending on SharePoint field type (e.g. URL to hyperlinkbutton, text to textblock)
        /// </summary>
        public void SetUpDataGrid(SmartCollection<XElement> fields, SmartCollection<XElement> elements)
        {
            // If either collection is null, the grid is left as it is and the busy flag is not
            // set.
            if (fields == null || elements == null)
                return;

            // The busy indicator is cleared again in both branches near the end of this method.
            DataGrid.IsBusy = true;
            DataGrid.Visibility = Visibility.Visible;
            setUpWasCalled = true;

            if (!string.IsNullOrEmpty(LayoutRoot._maxColumnWidth))
            {
                // The format is "Column;width" pairs separated by '|', e.g.
                // "Due_x0020_Date;200|Owner;150" sets "Due Date" to 200 and "Owner" to 150. A
                // non-numeric width throws FormatException from double.Parse.
                List<string> maxColumnWidth = LayoutRoot._maxColumnWidth.Replace("_x0020_", " ").Split("|".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (String p in maxColumnWidth)
                {
                    string[] pair = p.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    _maxWidth[pair[0]] = double.Parse(pair[1]);
                }
            }

            //list link button, always the first column
            if (DataGrid.Columns.Count == 0)
            {
                // The link column is created only on the first setup and stays at index 0. Its
                // template is parsed from XAML rather than read from resources.
                Binding b = new Binding("LinkToList");
                //add item to link back to SharePoint
                DataGrid.Columns.Add(new GridViewDataColumn
                {
                    Header = "",
                    HeaderCellStyle = base.Resources["GridViewHeaderCellStyle1"] as Style,
                    CellTemplate = GetDataTemplate("LinkButton", "LinkToList"),
                    DataMemberBinding = b,
                });
            }

            // Removes every column after the link column, so each rebuild starts from that one
            // column.
            while (DataGrid.Columns.Count > 1)
                DataGrid.Columns.RemoveAt(DataGrid.Columns.Count - 1);

            //check if 'Title' was in view to add it only once
            bool TitleAdded = false;
            // Binding names already given to text-like columns. A second field that cleans to the
            // same name is bound under its display name without spaces, matching how row values
            // are stored further down.
            List<string> BindingPropertyCheck = new List<string>();

            foreach (var field in fields)
            {
                // Hidden fields get no column, but the row loop below still stores their values.
                if (LayoutRoot.HiddenFields.Contains(field.Attribute("Name").Value))
                { }
                else
                {
                    string name = field.Attribute("Name").Value; //e.g. Person_x0020_Comma_x0020_Online
                    string bindingName_Clean = CleanSharePointString(name); //e.g. Person Comma Online
                    string bindingName = CleanStringForBinding(name); //e.g. PersonCommaOnline
                    string type = field.Attribute("Type").Value;
                    string displayName = CleanSharePointString(field.Attribute("DisplayName").Value);

                    ToolTip tooltip = new ToolTip { HorizontalOffset = 10, VerticalOffset = 10, Content = displayName };
                    TextBlock txtHeader = new TextBlock { Text = displayName, Tag = displayName };
                    ToolTipService.SetToolTip(txtHeader, tooltip);

                    // The multi-link match uses the decoded internal name, while the row loop
                    // matches on the display name.
                    if (_multiUrlColumns.Contains(bindingName_Clean))
                    {
                        type = "MultiHyperLink";
                    }

                    //override in user has entered clickthroughs
                    if (_clickthrough != null)
                    {
                        // Matched on the decoded display name, so a click-through entry takes
                        // precedence over both URL and multi-link types.
                        if (_clickthrough.ContainsKey(displayName))
                        {
                            type = "ClickThroughLink";
                        }

                    }

                    //set column type to control displayed column type
                    if (name == "LinkTitle" || name == "Title")
                    {
                        // Whichever of LinkTitle or Title comes first in the field list gets a
                        // column; the other is skipped.
                        if (TitleAdded)
                            continue;

                        TitleAdded = true;
                    }

                    GridViewColumn column;
                    // These types, and Boolean below, use the default cell template, and their
                    // binding names are not added to BindingPropertyCheck.
                    if (type == "Choice" || type == "Lookup" || type == "Computed" || type == "Currency")
                    {
                        var col = new GridViewDataColumn
                        {
                            Header = txtHeader,
                            DataMemberBinding = new Binding(bindingName)
                        };

                        column = col;
                    }
                    else if (type == "Boolean")
                    {
                        var col = new GridViewDataColumn
                        {
                            Header = txtHeader,
                            DataMemberBinding = new Binding(bindingName),
                        };
                        column = col;
                    }
                    else
                    {
                        Binding b = new Binding(bindingName);

                        if (type == "URL" || type == "MultiHyperLink")
                        {
                            var urlColumn = new GridViewDataColumn
                            {
                                Header = txtHeader,
                                DataMemberBinding = b,
                            };
                            column = urlColumn;
                            // URL and multi-link columns share a template whose content
                            // ContentControl_Loaded builds from the cell value.
                            column.CellTemplate = (DataTemplate)Resources["HyperLinkTemplate"];
                        }
                        else if (type == "ClickThroughLink")
                        {
                            var clickthroughLinkCol = new GridViewDataColumn
                            {
                                Header = txtHeader,
                                DataMemberBinding = b,
                            };
                            column = clickthroughLinkCol;
                            // The header stays a TextBlock because ContentControl_Loaded_1 reads
                            // its Tag to find the column's click-through entry.
                            column.CellTemplate = (DataTemplate)Resources["ClickThroughTemplate"];
                        }
                        else if (type == "Note")
                        {
                            // Note columns use a plain string header, so they have no tooltip.
                            // Their header changes only if the width trimming below replaces it
                            // with the TextBlock.
                            var htmlCol = new GridViewDataColumn
                            {
                                Header = displayName,
                                DataMemberBinding = b,
                            };
                            column = htmlCol;
                            column.CellTemplate = (DataTemplate)Resources["HTMLTextTemplate"];
                        }
                        else
                        {
                            // For example, fields "Status" and "Sta_x0020_tus" both clean to
                            // "Status", so the second is bound to its display name with the spaces
                            // removed.
                            if (BindingPropertyCheck.Contains(bindingName))
                                bindingName = displayName.Replace(" ", "");

                            var cmn = new GridViewDataColumn
                            {
                                Header = txtHeader,
                                DataMemberBinding = new Binding(bindingName),
                            };
                            column = cmn;
                        }

                        BindingPropertyCheck.Add(bindingName);
                    }
                    column.HeaderCellStyle = base.Resources["GridViewHeaderCellStyle1"] as Style;

                    //adjust column width
                    if (_maxWidth.Count > 0)
                    {
                        // Widths match on the decoded display name. The column gets 5 pixels more
                        // than the configured width; for example, 200 becomes 205.
                        if (_maxWidth.ContainsKey(displayName))
                        {
                            column.TextWrapping = System.Windows.TextWrapping.Wrap;
                            column.MaxWidth = _maxWidth[displayName] + 5;
                            //trim header text if required
                            if (column.MaxWidth - 30 < txtHeader.ActualWidth)
                            {
                                // The width per character is the header's width divided by its
                                // length. For example, MaxWidth 105 leaves 75, and a 15-character
                                // header 150 wide gives 10 per character, so 75 / 10 - 3 = 4.5,
                                // which Math.Round takes to 4, giving the first four characters
                                // and "...".
                                int length = int.Parse(Math.Round((column.MaxWidth - 30) / (txtHeader.ActualWidth / txtHeader.Text.Length) - 3).ToString());
                                if (length < 0)
                                    txtHeader.Text = txtHeader.Text.Substring(0, 1) + "...";
                                else
                                    txtHeader.Text = txtHeader.Text.Substring(0, length) + "...";

                                // Only Text changes. Tag keeps the full display name, which the
                                // click-through lookup relies on.
                                column.Header = txtHeader;
                            }
                        }
                    }
                    DataGrid.Columns.Add(column);
                }
            }


            int _count = 0;
            ObservableCollection<System.Collections.IDictionary> items = new ObservableCollection<System.Collections.IDictionary>();
            if (fields != null && elements != null)
            {
                foreach (XElement element in elements)
                {
                    // Keys must equal the column binding names, because DataSourceCreator exposes
                    // them as properties for those bindings.
                    Dictionary<string, object> _items = new Dictionary<string, object>();
                    //create link button to SharePoint list
                    _items.Add("LinkToList", ConvertToType("LinkButton", string.Format("{0}/Lists/{1}/DispForm.aspx?ID={2},Link To Item", _webUrl, _list, element.Attribute("ID").Value)));
                    // Values are read for every field in _fields, hidden ones included, so each
                    // row holds keys that have no column.
                    foreach (XElement field in _fields)
                    {
                        _count += 1;
                        string name = field.Attribute("Name").Value;
                        string bindingName = CleanStringForBinding(name);
                        string type = field.Attribute("Type").Value;
                        type = CleanSharePointString(type);
                        string displayName = CleanSharePointString(field.Attribute("DisplayName").Value);
                        if (_multiUrlColumns.Contains(displayName))
                        {
                            type = "MultiHyperLink";
                        }

                        //override in user has entered clickthroughs
                        if (_clickthrough != null)
                        {
                            if (_clickthrough.ContainsKey(displayName))
                            {
                                type = "ClickThroughLink";
                            }

                        }

                        // Here the type only decides whether the value is read directly; a row
                        // missing the field's attribute throws NullReferenceException either way.
                        if (type == "URL")
                        {
                            var val = element.Attribute(name).Value;
                            _items.Add(bindingName, val);
                        }
                        else
                        {
                            object val;
                            // The LinkTitle value is taken from the row's Title attribute.
                            if (name == "LinkTitle")
                                val = element.Attribute("Title").Value;
                            else
                                val = element.Attribute(name).Value;

                            // The fallback key matches the renamed binding from the column loop.
                            // If that key is also taken, Add throws ArgumentException.
                            if (!_items.ContainsKey(bindingName))
                                _items.Add(bindingName, val);
                            else
                            {
                                _items.Add(displayName.Replace(" ", ""), val);
                            }
                                
                        }
                    }
                    items.Add(_items);
                }
            }

            // With no rows, the grid is hidden and the message is shown, but the empty items
            // source is still assigned below.
            if( elements.Count() == 0 )
            {
                DataGrid.Visibility = Visibility.Collapsed;
                TxtInfo.Text = "No Matching Records Found";
                TxtInfo.Visibility = Visibility.Visible;
                DataGrid.IsBusy = false;
            }
            else
            {
                DataGrid.Visibility = Visibility.Visible;
                TxtInfo.Visibility = Visibility.Collapsed;
                DataGrid.IsBusy = false;
            }            

            // The reflection in DataGrid_SelectionChanged and hyperLink_Click depends on these
            // items exposing each dictionary key as a property.
            IEnumerable data = DataSourceCreator.ToDataSource(items);
            DataGrid.ItemsSource = data;
        }

        /// <summary>
        /// Encode characters in a list name as SharePoint URL characters (e.g. _x0031_)
        /// </summary>
        /// <param name="listName">List name</param>
        /// <returns>List name with characters converted to SharePoint URL characters</returns>
        protected string FormatSharePointListName(string listName)
        {
            // An empty name throws here, because Substring needs at least one character.
            StringBuilder sb = new StringBuilder(listName);

            // When the name starts with a digit, every occurrence of that digit is encoded, but
            // other digits are not; for example "12" becomes "_x0031_2" and "7 Items" becomes
            // "_x0037__x0020_Items".
            switch (listName.Substring(0, 1))
            {
                case ("0"):
                    sb.Replace("0", "_x0030_");
                    break;
                case ("1"):
                    sb.Replace("1", "_x0031_");
                    break;
                case ("2"):
                    sb.Replace("2", "_x0032_");
                    break;
                case ("3"):
                    sb.Replace("3", "_x0033_");
                    break;
                case ("4"):
                    sb.Replace("4", "_x0034_");
                    break;
                case ("5"):
                    sb.Replace("5", "_x0035_");
                    break;
                case ("6"):
                    sb.Replace("6", "_x0036_");
                    break;
                case ("7"):
                    sb.Replace("7", "_x0037_");
                    break;
                case ("8"):
                    sb.Replace("8", "_x0038_");
                    break;
                case ("9"):
                    sb.Replace("9", "_x0039_");
                    break;
            }

            // Each Replace makes a single pass, so the hex text added by earlier steps is not
            // encoded again.
            sb.Replace(" ", "_x0020_");
            sb.Replace("!", "_x0021_");
            sb.Replace("“", "_x0022_"); // this is a nonkeyboard character
            sb.Replace("#", "_x0023_");
            sb.Replace("$", "_x0024_");
            sb.Replace("%", "_x0025_");
            sb.Replace("&", "_x0026_");
            sb.Replace("‘", "_x0027_"); // this is a nonkeyboard character
            sb.Replace("(", "_x0028_");
            sb.Replace(")", "_x0029_");
            sb.Replace("*", "_x002a_");
            sb.Replace("+", "_x002b_");
            sb.Replace(",", "_x002c_");
            sb.Replace("-", "_x002d_");
            sb.Replace(".", "_x002e_");
            sb.Replace("/", "_x002f_");
            sb.Replace(":", "_x003a_");
            sb.Replace(";", "_x003b_");
            sb.Replace("<", "_x003c_");
            sb.Replace("=", "_x003d_");
            sb.Replace(">", "_x003e_");
            sb.Replace("?", "_x003f_");
            sb.Replace("@", "_x0040_");
            sb.Replace("\\", "_x005c_");
            sb.Replace("^", "_x005e_");
            sb.Replace("`", "_x0060_");
            sb.Replace("|", "_x007c_");
            sb.Replace("{", "_x007b_");
            sb.Replace("}", "_x007d_");
            sb.Replace("~", "_x007e_");

            return sb.ToString();
        }

        /// <summary>
        /// To get the Datatemplate factory of a specific Datatype
        /// </summary>
        private DataTemplate GetDataTemplate(string type, string bindingName)
        {
            // Unknown types fall back to DefaultTemplate. Each LinkButton call parses a new
            // template from XAML.
            if (type == "Text")
            {
                DataTemplate _defaultTemplate = (DataTemplate)Resources["DefaultTemplate"];
                return _defaultTemplate;
            }
            else if (type == "URL")
            {
                DataTemplate _hyperLinkTemplate = (DataTemplate)Resources["HyperLinkTemplate"];
                return _hyperLinkTemplate;
            }
            else if (type == "Boolean")
            {
                DataTemplate _booleanTemplate = (DataTemplate)Resources["BooleanTemplate"];
                return _booleanTemplate;
            }
            else if (type == "MultiChoice")
            {
                DataTemplate _multiChoiceTemplate = (DataTemplate)Resources["MultiChoiceTemplate"];
                return _multiChoiceTemplate;
            }
            else if (type == "LinkButton")
            {
                DataTemplate _linkButtonTemplate = XamlReader.Load("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'  xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'  xmlns:HtmlRichTextBox='clr-namespace:VALLEMEX.WebParts.UIControls;assembly=VALLEMEX.WebParts.UIControls'  xmlns:MyConverter='clr-namespace:VALLEMEX.WebParts.UIControls.EmbeddedDataGrid;assembly=VALLEMEX.WebParts.UIControls.EmbeddedDataGrid' >" + ConvertToTypeString(type, bindingName) + "</DataTemplate>") as DataTemplate;
                return _linkButtonTemplate;
            }
            else
            {
                DataTemplate _defaultTemplate = (DataTemplate)Resources["DefaultTemplate"];
                return _defaultTemplate;
            }
        }

        /// <summary>
        /// Suppress SharePoint encoding
        /// </summary>
        private string CleanSharePointString(string str)
        {
            // The underscore-terminated forms come first so that "_x0020_" becomes a space with no
            // trailing underscore; the shorter forms then decode escapes cut short at the end. For
            // example, "Person_x0020_Comma" becomes "Person Comma".
            string[] replacements = new string[] { "_x0020_", "_x0026_", "_x0027_", "_x002d_", "_x005f_", "_x007b_", "_x007d_", "_x0020", "_x0026", "_x0027", "_x002d", "_x005f", "_x007b", "_x007d" };
            string[] replacements2 = new string[] { " ", "&", "'", "-", "_", "{", "}", " ", "&", "'", "-", "_", "{", "}" };
            for (int i = 0; i < replacements.Count(); i++)
                str = str.Replace(replacements[i], replacements2[i]);

            return str;
        }

        /// <summary>
        /// Same decoding as CleanSharePointString, except that one short form is swapped for
        /// "_x002f_" to "/". It is used to match click-through keys against header tags.
        /// </summary>
        private string CleanSharePointString1(string str)
        {
            string[] replacements = new string[] { "_x0020_", "_x0026_", "_x0027_", "_x002d_", "_x005f_", "_x007b_", "_x007d_", "_x0020", "_x0026", "_x0027", "_x002d", "_x005f", "_x002f_", "_x007d" };
            string[] replacements2 = new string[] { " ", "&", "'", "-", "_", "{", "}", " ", "&", "'", "-", "_", "/", "}" };
            for (int i = 0; i < replacements.Count(); i++)
                str = str.Replace(replacements[i], replacements2[i]);

            return str;
        }
        private string CleanStringForBinding(string str)
        {
            // Decodes first and then strips these characters, e.g. "Due_x0020_Date" gives "Due
            // Date" and then "DueDate", and "My_Field" gives "MyField". Distinct names can
            // collapse to the same result, which SetUpDataGrid handles with BindingPropertyCheck.
            string[] replacements = new string[] { " ", "&", "'", "-", "_", "{", "}" };
            str = CleanSharePointString(str);
            foreach (string s in replacements)
            {
                str = str.Replace(s, "");
            }
            return str;
        }

        private string CleanStringForURL(string str)
        {
            // Only spaces are percent-encoded after decoding, e.g. "My_x0020_List" gives
            // "My%20List".
            str = CleanSharePointString(str);
            str = str.Replace(" ", "%20");

            return str;
        }

        /// <summary>
        /// Convert the SharePoint field data type (e.g. URL) to the appropriate cell template which contains the plugable control
        /// </summary>
        /// <param name="type">SharePoint field type</param>
        /// <param name="bindingName">string with field name (to be bound with value in cell)</param>
        private string ConvertToTypeString(string type, string bindingName)
        {
            // Builds a 16 by 16 button with the edit icon as its background, whose target and
            // content both bind to bindingName. Other types return an empty string, which yields
            // an empty DataTemplate.
            switch (type)
            {
                case "LinkButton":
                    return "<HyperlinkButton HorizontalContentAlignment='Left' VerticalContentAlignment='Center' VerticalAlignment='Center'" +
                        " HorizontalAlignment='Left' Height='16' Width='16' BorderThickness='0' x:Name='btn" + bindingName + "' TargetName='_blank' " +
                        "NavigateUri='{Binding " + bindingName + "}' Content='{Binding " + bindingName + "}'>" +
                        "<HyperlinkButton.Background>" +
                        "<ImageBrush ImageSource='Images/EditIcon_new.png' />" +
                        "</HyperlinkButton.Background>" +
                        "</HyperlinkButton>";
            }
            return string.Empty;
        }

        /// <summary>
        /// Set the format of the value of each cell (e.g. DateTime value)
        /// </summary>
        private object ConvertToType(string type, string val)
        {
            // Types other than LinkButton get an empty TextBlock.
            TextBlock formatVal = new TextBlock();
            switch (type)
            {
                case "LinkButton":
                    // Removing from the last comma drops the ",Link To Item" suffix. A value
                    // without a comma throws, and the single-argument Uri constructor needs an
                    // absolute URL.
                    Uri uri = new Uri(CleanStringForURL(val.Remove(val.LastIndexOf(','))));
                    return uri;
            }
            return formatVal;
        }

        /// <summary>
        /// Filter datagrid to only show items relating to parent item
        /// </summary>
        /// <param name="idField">The ID field (e.g. LinkToItem or ID)</param>
        /// <param name="filterIds">The IDs identifying the items on the same page</param>
        public void FindItemByValue(string idField, string[] filterIds)
        {
            // When _elements is empty, nothing happens and the grid keeps its current rows.
            XElement foundItem;
            _filteredCollection.Clear();
            _filteredFields.Clear();
            if (_elements.Count > 0)
            {
                // Gathers any FieldRef descendants of the rows into _filteredFields.
                _filteredFields.AddRange(_elements.Descendants("FieldRef").Select(x => x));
                foreach (string id in filterIds)
                {
                    // Ids not present are skipped. Single then throws if two rows share the id,
                    // and the catch only rethrows. A row lacking idField throws
                    // NullReferenceException.
                    if (_elements.Any(item => item.Attribute(idField).Value == id))
                    {
                        try
                        {
                            foundItem = _elements.Single(item => item.Attribute(idField).Value == id);
                            _filteredCollection.Add(foundItem);
                        }
                        catch
                        {
                            throw;
                        }
                    }
                }

                // True only when the matches equal all rows in the same order; in that case no
                // reordering is needed.
                bool pagingCheck = _elements.SequenceEqual(_filteredCollection);

                ObservableCollection<XElement> sortedCollection = new ObservableCollection<XElement>();

                //sort array
                if (!pagingCheck)
                {
                    // Puts the matches back into row order: rows with ids 1, 2, 3 and filterIds
                    // ["3","1"] give matches [3, 1], which are shown as [1, 3].
                    foreach (XElement item in _elements)
                    {                        
                        bool foundId = false;
                        foreach (XElement selectedItem in _filteredCollection)
                        {
                            if (selectedItem.Attribute(idField).Value == item.Attribute(idField).Value)
                            {
                                foundId = true;
                                break;
                            }
                        }
                        if (foundId)
                        {
                            sortedCollection.Add(_filteredCollection.Single(i => i.Attribute(idField).Value == item.Attribute(idField).Value));
                        }
                    }
                }

                if (_filteredCollection.Count == 0)
                {
                    // No match clears the items source, but the columns and the no-records message
                    // are left unchanged.
                    DataGrid.ItemsSource = null;
                }
                else
                {
                    SmartCollection<XElement> rows = new SmartCollection<XElement>();
                    if (!pagingCheck)
                        rows.AddRange(sortedCollection);
                    else
                        rows.AddRange(_filteredCollection);
                    // Passes a new collection, so _elements keeps every row, and any later change
                    // to it rebuilds the grid with all rows.
                    SetUpDataGrid(_fields, rows);

                    DataGrid.Visibility = System.Windows.Visibility.Visible;

                    //select "Title" or "LinkText" by default 
                    if (DataGrid.Columns.Count > 1)
                    {
                        // Index 1 is the first field column, right after the link column.
                        DataGrid.CurrentColumn = DataGrid.Columns[1];
                    }
                }
            }
        }

        private void DataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void ContentControl_Loaded(object sender, RoutedEventArgs e)
        {
            ContentControl cc = (ContentControl)sender;

            // The cast throws if the template places the ContentControl under anything other than
            // a GridViewCell, and a null cell value throws at ToString.
            GridViewCell parent = (GridViewCell)cc.Parent;

            if (parent == null)
                return;

            string s = parent.Value.ToString();

            StackPanel sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            // Parts are separated by '|'. A part with a comma is "url,text", and the text keeps
            // any further commas. A part without one is "text;url"; parts with no
            // ';' are skipped.
            foreach (string s1 in s.Split('|'))
            {
                if (!string.IsNullOrEmpty(s1))
                {
                    if (s1.Contains(','))
                    {
                        // Splitting into at most two parts means a part containing a comma always
                        // yields both a URL and a text.
                        string[] s2 = s1.Split(new[] { ',' }, 2);
                        if (s2.Length > 0)
                        {
                            if (s2[0].ToLower().EndsWith(".jpg") || s2[0].ToLower().EndsWith(".png") || s2[0].ToLower().EndsWith(".gif") || s2[0].ToLower().EndsWith(".bmp"))
                            {
                                // Links to .jpg, .png, .gif or .bmp files show the image itself as
                                // a 60 by 60 button, with no text; the extension check ignores
                                // case.
                                var hpl = new HyperlinkButton { MinHeight = 60, MinWidth = 60 };
                                hpl.TargetName = "_blank";
                                if (!string.IsNullOrEmpty(s2[0]))
                                {
                                    hpl.NavigateUri = new Uri(s2[0]);
                                    hpl.Background = new ImageBrush() { ImageSource = new BitmapImage(new Uri(s2[0])) };
                                }

                                sp.Children.Add(hpl);
                            }
                            else
                            {
                                TextBlock link = new TextBlock();
                                link.Text = s2[1].Trim();
                                link.Margin = new Thickness(5, 0, 5, 0);
                                HyperlinkButton hpl = new HyperlinkButton();
                                hpl.TargetName = "_blank";
                                hpl.Content = link;

                                if (!string.IsNullOrEmpty(s2[0]))
                                {
                                    // The Uri constructor needs an absolute URL, so a relative one
                                    // throws.
                                    hpl.NavigateUri = new Uri(s2[0]);
                                }
                                sp.Children.Add(hpl);
                            }
                        }
                    }
                    else
                    {
                        string[] s2 = s1.Split(';');
                        // Parts with no ';' give a single element and are skipped.
                        if (s2.Length > 1)
                        {
                            if (s2[1].ToLower().EndsWith(".jpg") || s2[1].ToLower().EndsWith(".png") || s2[1].ToLower().EndsWith(".gif") || s2[1].ToLower().EndsWith(".bmp"))
                            {
                                var hpl = new HyperlinkButton { MinHeight = 60, MinWidth = 60 };
                                hpl.TargetName = "_blank";
                                if (!string.IsNullOrEmpty(s2[1]))
                                {
                                    hpl.NavigateUri = new Uri(s2[1]);
                                    hpl.Background = new ImageBrush() { ImageSource = new BitmapImage(new Uri(s2[1])) };
                                }

                                sp.Children.Add(hpl);
                            }
                            else
                            {
                                TextBlock link = new TextBlock();
                                link.Text = s2[0].Trim();
                                link.Margin = new Thickness(5, 0, 5, 0);
                                HyperlinkButton hpl = new HyperlinkButton();
                                hpl.TargetName = "_blank";
                                hpl.Content = link;

                                if (!string.IsNullOrEmpty(s2[1]))
                                {
                                    hpl.NavigateUri = new Uri(s2[1]);
                                }
                                sp.Children.Add(hpl);
                            }
                        }
                    }
                }
            }

            cc.Content = sp;
        }

        private void ContentControl_Loaded_2(object sender, RoutedEventArgs e)
        {
            ContentControl cc = (ContentControl)sender;

            GridViewCell parent = (GridViewCell)cc.Parent;

            if (parent == null)
                return;

            string s = parent.Value.ToString();

            HtmlRichTextBox html = new HtmlRichTextBox();
            // The Note value is passed unchanged to the rich text box as HTML.
            html.Load(s);

            cc.Content = html;
        }

        private void ContentControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            TextBlock link = new TextBlock();
            ContentControl cc = (ContentControl)sender;

            GridViewCell parent = (GridViewCell)cc.Parent;

            if (parent == null)
                return;

            string s = parent.Value.ToString();
            // An empty value leaves the cell's template content in place.
            if (string.IsNullOrEmpty(s))
                return;

            StackPanel sp = new StackPanel { Orientation = Orientation.Vertical };

            //get correct column
            TextBlock txtHeader = ((GridViewDataColumn)parent.DataColumn).Header as TextBlock;

            //get correct value from clickthroughs list
            KeyValuePair<string,string> kv = _clickthrough.SingleOrDefault(i=>CleanSharePointString1(i.Key) == txtHeader.Tag.ToString());

            // The TextBlock created at the top of the method is replaced here.
            link = new TextBlock();
            link.Text = s.Trim();   

            //adjust column width
            if (_maxWidth.ContainsKey(txtHeader.Tag.ToString()))
            {
                // The text is 5 pixels narrower than the configured width, while the column is 5
                // wider, so the text sits 10 pixels inside the column's maximum.
                link.TextWrapping = System.Windows.TextWrapping.Wrap;
                link.MaxWidth = _maxWidth[txtHeader.Tag.ToString()] - 5;
            }
            link.Margin = new Thickness(0, 0, 5, 0);

            HyperlinkButton hpl = new HyperlinkButton();
            hpl.IsTabStop = false;
            hpl.TargetName = "_blank";
            hpl.Content = link;

            if (!string.IsNullOrEmpty(kv.Value))
            {
                hpl.Tag = txtHeader.Tag.ToString() + ";" + s.Trim() + ";" + kv.Value;
            }
            else
            {
                hpl.Tag = txtHeader.Tag.ToString() + ";" + s.Trim();
            }
            
            // The click handler reads the column, value and URL back from this tag.
            hpl.Click += new RoutedEventHandler(hyperLink_Click);

            sp.Children.Add(hpl);
            cc.Content = sp;
        }

        private void hyperLink_Click(object sender, RoutedEventArgs e)
        {
            // Walks up the parents to the first GridViewCell, reads the row id, acts on that cell
            // and then stops.
            var control = sender as HyperlinkButton;
            var parents = control.Parent.GetParents();
            string id = string.Empty;
            GridViewCell item = new GridViewCell();
            foreach (var parent in parents)
            {
                if (parent.GetType().Name == "GridViewCell")
                {
                    item = parent as GridViewCell;
                    var type = item.ParentRow.Item.GetType();
                    // When the id column is "ID", the id is taken from the query in the row's
                    // LinkToList URL; otherwise it is read from the row property with that name.
                    if (LayoutRoot.IdColumnName == "ID")
                    {
                        var pinfo = type.GetProperty("LinkToList");
                        var value = pinfo.GetValue(item.ParentRow.Item, null);
                        id = value.ToString().Substring(value.ToString().IndexOf('=') + 1);
                    }
                    else
                    {
                        var value = type.GetProperty(LayoutRoot.IdColumnName).GetValue(item.ParentRow.Item, null);
                        id = value.ToString();
                    }
                    string[] tag = control.Tag.ToString().Split(new char[] { ';' });
                    if (tag.Length > 3)
                        tag = new string[] { tag[0], string.Join(";", tag, 1, tag.Length - 2), tag[tag.Length - 1] };

                    try
                    {
                        // Any exception in this block is swallowed, so navigation below still
                        // happens.
                        if (!_clickthroughValueToURL)
                        {
                            //Pass row data to site pages able to Get & Set fields from Isolated Storage
                            using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForSite())
                            {
                                using (IsolatedStorageFileStream fileStream = isolatedStorage.CreateFile(clickThroughFile))
                                {
                                    using (StreamWriter writer = new StreamWriter(fileStream))
                                    {
                                        // Replaces the file contents with, for example,
                                        // "columnName:Code||columnValue:A17||rowId:7".
                                        writer.Write("columnName:" + tag[0] + "||" + "columnValue:" + tag[1] + "||rowId:" + id);
                                    }
                                }
                            }

                            // Calls the page's localStore script with the cell value as its
                            // argument.
                            HtmlPage.Window.CreateInstance("localStore", tag[1]);
                        }
                    }
                    catch (Exception ex) { }

                    if (!_clickthroughValueToURL)
                        HtmlPage.Window.Navigate(new Uri(tag[2], UriKind.RelativeOrAbsolute), "_blank", "toolbar=1,menubar=1,resizable=1,scrollbars=1,addressbar=1,location=1,status=1,top=0,left=0");
                    else
                        HtmlPage.Window.Navigate(new Uri(tag[2] + tag[1], UriKind.RelativeOrAbsolute), "_blank", "toolbar=1,menubar=1,resizable=1,scrollbars=1,addressbar=1,location=1,status=1,top=0,left=0");
                    break;
                }
            }
        }
    }
}
