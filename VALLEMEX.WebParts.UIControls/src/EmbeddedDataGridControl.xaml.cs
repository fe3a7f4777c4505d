/*
 * Shows list items, given as XML Item elements described by FieldRef elements, in a Telerik grid
 * with one column per field and a leading link column that points to each item's display form. The
 * constructors store or create the field and item collections, subscribe to their
 * CollectionChanged events and build the grid at once. AddDataToGrid appends FieldRef and Item
 * descendants, and each item change rebuilds the grid through SetUpDataGrid. SetUpDataGrid chooses
 * a column kind per field type, turns every item into a dictionary keyed by cleaned field names
 * and binds those dictionaries. FindItemByValue copies chosen items into the filtered collections
 * and rebuilds the grid from them, while the two Loaded handlers render link-list and HTML cell
 * values when cells appear.
 */
#pragma warning disable 0168,0219

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VALLEMEX.WebParts.UIControls.EmbeddedDataGrid;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls.GridView;
using VALLEMEX.UserControls;
using HtmlAgilityPack;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.UIControls
{
    public partial class EmbeddedDataGridControl : UserControl
    {
        #region Private variables
        /// <summary>
        /// Site URL placed in front of "/Lists/{list}/DispForm.aspx?ID=..." to build each row's
        /// link.
        /// </summary>
        string _webUrl;
        string _list;
        /// <summary>
        /// Item rows shown by the grid; any change to this collection rebuilds the grid.
        /// </summary>
        SmartCollection<XElement> _elements = null;
        /// <summary>
        /// FieldRef elements whose Name, Type, DisplayName and ListName attributes define the
        /// columns.
        /// </summary>
        SmartCollection<XElement> _fields = null;
        /// <summary>
        /// Fields used for a filtered rebuild; FindItemByValue fills it with every field from
        /// _fields.
        /// </summary>
        SmartCollection<XElement> _filteredFields = new SmartCollection<XElement>();
        /// <summary>
        /// Items matched by FindItemByValue, in the order of the requested ids.
        /// </summary>
        SmartCollection<XElement> _filteredCollection = new SmartCollection<XElement>();
        /// <summary>
        /// Items actually passed to SetUpDataGrid on a filtered rebuild; refilled before each use.
        /// </summary>
        SmartCollection<XElement> _filteredElements = new SmartCollection<XElement>();
        /// <summary>
        /// Set to true by every SetUpDataGrid run that gets non-null collections, so after
        /// construction the fields handler no longer rebuilds the grid.
        /// </summary>
        bool setUpWasCalled = false;
        /// <summary>
        /// Field names to render as several links in one cell, taken from the ';'-separated
        /// urlColumns argument.
        /// </summary>
        List<string> _multiUrlColumns;
        /// <summary>
        /// NaN until ScrollWidth is set, which leaves the grid width unbounded by this control.
        /// </summary>
        double _width = double.NaN;
        /// <summary>
        /// Default height used until ScrollHeight gets a non-zero value.
        /// </summary>
        double _height = 150;
        double _borderThickness;
        Color _borderColor;
        #endregion

        #region Public Properties
        public double ScrollWidth
        {
            // MaxWidth is written only when the value changes.
            set { if (_width != value) { _width = value; DataGrid.MaxWidth = _width; } }
            get { return _width; }
        }
        public double ScrollHeight
        {
            // A zero value is ignored and the previous height is kept, but MaxHeight is applied
            // again on every set, including zero.
            set { if (value != 0) _height = value; DataGrid.MaxHeight = _height; }
            get { return _height; }
        }

        /// <summary>
        /// Entries separated by '|', each "ListName.DisplayName;width"; for example
        /// "Tasks.Due_x0020_Date;120" gives the key "Tasks.Due Date" with width 120 when
        /// SetUpDataGrid parses it.
        /// </summary>
        public string _embeddedListColumnWidth { get; set; }

        public double ScrollBorderThickness
        {
            set { if (_borderThickness != value) { _borderThickness = value; this.BorderThickness = new Thickness(_borderThickness); } }
            get { return _borderThickness; }
        }
        public Color ScrollBorderColor
        {
            set { if (_borderColor != value) { _borderColor = value; this.BorderBrush = new SolidColorBrush(_borderColor); } }
            get { return _borderColor; }
        }



        #endregion

        #region Constructor
        /// <summary>
        /// Starts with empty collections, so the SetUpDataGrid call at the end shows "No Matching
        /// Records Found" until AddDataToGrid supplies items.
        /// </summary>
        public EmbeddedDataGridControl(string webUrl, string list, string urlColumns)
        {
            InitializeComponent();
            _elements = new SmartCollection<XElement>();
            _fields = new SmartCollection<XElement>();

            // urlColumns must not be null. For example "Links;Related_x0020_Docs" becomes
            // ["Links", "Related Docs"], and empty parts between separators are dropped.
            _multiUrlColumns = urlColumns.Replace("_x0020_", " ").Split(";".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            _webUrl = webUrl;
            _list = list;

            // The handlers are attached only after the collections exist, so the initial set-up
            // below runs once, from the explicit call.
            _elements.CollectionChanged += elements_CollectionChanged;
            _fields.CollectionChanged += fields_CollectionChanged;
            setUpWasCalled = false;
            SetUpDataGrid();
        }
        /// <summary>
        /// Uses the caller's collections directly, so later changes the caller makes to the items
        /// also rebuild this grid.
        /// </summary>
        public EmbeddedDataGridControl(SmartCollection<XElement> elements, SmartCollection<XElement> fields, string webUrl, string list, string urlColumns)
        {
            InitializeComponent();
            _elements = elements;
            _fields = fields;

            _webUrl = webUrl;
            _list = list;

            _multiUrlColumns = urlColumns.Replace("_x0020_", " ").Split(";".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

            _elements.CollectionChanged += elements_CollectionChanged;
            _fields.CollectionChanged += fields_CollectionChanged;
            setUpWasCalled = false;
            SetUpDataGrid();
        }
        /// <summary>
        /// Same as the previous constructor, but also takes the column-width specification that
        /// SetUpDataGrid parses.
        /// </summary>
        public EmbeddedDataGridControl(SmartCollection<XElement> elements, SmartCollection<XElement> fields, string webUrl, string list, string urlColumns, string EmbeddedListColumnWidth)
        {
            InitializeComponent();
            _elements = elements;
            _fields = fields;

            _webUrl = webUrl;
            _list = list;
            _embeddedListColumnWidth = EmbeddedListColumnWidth;

            _multiUrlColumns = urlColumns.Replace("_x0020_", " ").Split(";".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

            _elements.CollectionChanged += elements_CollectionChanged;
            _fields.CollectionChanged += fields_CollectionChanged;
            setUpWasCalled = false;
            SetUpDataGrid();
        }
        #endregion


        /// <summary>
        /// Fields are added before items: adding items triggers the rebuild, and by then the new
        /// columns are already in _fields.
        /// </summary>
        public void AddDataToGrid(XElement elements)
        {
            _fields.AddRange(from f in elements.Descendants("FieldRef") select f);
            _elements.AddRange(from e in elements.Descendants("Item") select e);
        }

        #region Collection Events Handlers
        /// <summary>
        /// The constructors always run SetUpDataGrid with non-null collections, so by the time
        /// fields are added setUpWasCalled is true and this handler does nothing.
        /// </summary>
        void fields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (_elements != null && setUpWasCalled == false)
                SetUpDataGrid();
        }

        /// <summary>
        /// Rebuilds columns and rows on every item change, so each item added separately causes its
        /// own full rebuild.
        /// </summary>
        void elements_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (_fields != null)
                SetUpDataGrid();
        }
        #endregion

        /// <summary>
        /// Decodes escaped characters in field names, for example "Due_x0020_Date" becomes "Due
        /// Date". The forms with a trailing underscore come first in the arrays; if "_x0020" were
        /// replaced first, "_x0020_" would become " _".
        /// </summary>
        string CleanSharePointString(string str)
        {
            // Both arrays are matched by index, so each escape at position i maps to the character
            // at position i of _175texts.
            string[] _175santitizers = new[]{"_x0020_", "_x0026_", "_x0027_","_x002d_",
												"_x005f_","_x007b_","_x007d_","_x0020","_x0026","_x0027","_x002d","_x005f","_x007b","_x007d" };

            string[] _175texts = new[]{" ","&","'","-","_","{","}"," ","&","'","-","_","{","}" };

            for (int i = 0; i < _175santitizers.Count(); i++)
                str = str.Replace(_175santitizers[i], _175texts[i]);

            return str;
        }

        /// <summary>
        /// Makes a dictionary key and binding path by decoding and then removing spaces and the
        /// symbols "&amp;'-_{}". For example "Due_x0020_Date" gives "DueDate", and "Start_Date"
        /// also gives "StartDate", so different fields can produce the same key.
        /// </summary>
        string CleanStringForBinding(string str)
        {
            string[] _175sanitization_CharactersAscii = new[] { " ", "&", "'", "-", "_", "{", "}" };
            str = CleanSharePointString(str);
            //renove _175 sanitiztion characters
            foreach (string _175character in _175sanitization_CharactersAscii)
                str = str.Replace(_175character, "");
            return str;
        }

        /// <summary>
        /// Decodes the list name and then percent-encodes the same seven characters for use in a
        /// URL path. For example "My_x0020_List" gives "My%20List". The replacement strings contain
        /// none of the replaced characters, so the order of replacements does not matter.
        /// </summary>
        string CleanStringForURL(string str)
        {
            // Clean it first
            str = CleanSharePointString(str);

            // Anasporelize it second
            string[] real_175sateneizers = new[] { " ", "&", "'", "-", "_", "{", "}" };
            string[] ascii_175satanized_characters = new[] { "%20", "%26", "%27", "%2d", "%5f", "%7b", "%7d" };

            for (int i = 0; i < real_175sateneizers.Count(); i++)
                str = str.Replace(real_175sateneizers[i], ascii_175satanized_characters[i]);

            return str;
        }



        /// <summary>
        /// Rebuilds from the unfiltered collections.
        /// </summary>
        public void SetUpDataGrid()
        {
            SetUpDataGrid(_fields, _elements);
        }


        /// <summary>
        /// Rebuilds columns and rows together: it keeps the link column, replaces the field
        /// columns, creates one dictionary per item and binds the result. Column bindings and
        /// dictionary keys both come from CleanStringForBinding, and that shared key is what lets
        /// cells find their values.
        /// </summary>
        public void SetUpDataGrid(SmartCollection<XElement> fields, SmartCollection<XElement> elements)
        {
            if (fields == null || elements == null)
                return;
            DataGrid.IsBusy = true;
            DataGrid.Visibility = System.Windows.Visibility.Visible;

            // Set before any column work, so the fields handler stays inactive even if the rest of
            // the set-up throws.
            setUpWasCalled = true;
            GridViewColumn boundColumn;
            
            // Each entry needs a ';' and a number after it. A missing width throws
            // IndexOutOfRangeException, a repeated key throws ArgumentException, and Double.Parse
            // uses the current culture.
            Dictionary<String, Double> columnWidthList = new Dictionary<string, double>();
            if (!String.IsNullOrEmpty(_embeddedListColumnWidth))
            {
                var cList = _embeddedListColumnWidth.Replace("_x0020_", " ").Split("|".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (string c in cList)
                {
                    var cVal = c.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);
                    columnWidthList.Add(cVal[0], Double.Parse(cVal[1]));
                }
            }

            Binding b;
            // The link column is created only on the first set-up and then stays at index 0 across
            // rebuilds.
            if (DataGrid.Columns.Count == 0)
            {
                b = new Binding("LinkToList");
                DataGrid.Columns.Add(new GridViewDataColumn()
                {
                    Header = "",
                    CellTemplate = GetDataTemplate("LinkButton", "LinkToList"),
                    DataMemberBinding = b,
                });
            }
            // Field columns from an earlier set-up are removed so they are not added twice.
            while (DataGrid.Columns.Count > 1) DataGrid.Columns.RemoveAt(1);

            // Only the first of LinkTitle and Title gets a column, because both show the item
            // title.
            bool titleadded = false;
            foreach (var f in fields)
            {
                string fieldName = f.Attribute("Name").Value;
                string sanitizedFieldName = CleanSharePointString(fieldName);
                // The column binding uses the cleaned Name; the row dictionaries below use the
                // same function, so keys and bindings match.
                string bindingName = CleanStringForBinding(fieldName);

                string type = f.Attribute("Type").Value;
                string displayName = CleanSharePointString(f.Attribute("DisplayName").Value);
                // ListName and DisplayName together form the "ListName.DisplayName" key looked up
                // in columnWidthList.
                string listName = f.Attribute("ListName").Value;

                #region multiple hyperlinks in one column
                ToolTip tt = new ToolTip();
                tt.HorizontalOffset = 10;
                tt.VerticalOffset = 10;
                tt.Content = displayName;


                TextBlock dName = new TextBlock()
                {
                    Text = displayName,
                    Tag = displayName
                };
                ToolTipService.SetToolTip(dName, tt);

                // Here the decoded Name is compared with _multiUrlColumns; row building below
                // compares the decoded DisplayName.
                if (_multiUrlColumns.Contains(sanitizedFieldName))
                {
                    type = "MultiHyperLink";
                }
                #endregion
                // The check comes after the tooltip and header are built, so a skipped title field
                // still creates and then drops them.
                if (fieldName == "LinkTitle" || fieldName == "Title")
                {
                    if (titleadded)
                        continue;
                    titleadded = true;
                }

                // These types get a plain bound column with the default cell, the same as unlisted
                // types.
                if (type == "Choice" || type == "Lookup" || type == "Computed" || type == "Currency")
                { // Grid ComboBox Column
                    var combobox = new GridViewDataColumn()
                    {
                        Header = dName,
                        DataMemberBinding = new Binding(bindingName)
                    };
                    boundColumn = combobox;
                }
                else if (type == "Boolean")
                { // Grid CheckBox Column
                    var check = new GridViewCheckBoxColumn()
                    {
                        Header = dName,
                        DataMemberBinding = new Binding(bindingName)
                    };
                    boundColumn = check;
                }
                else
                { // Grid Default
                    b = new Binding(bindingName);
                    // Link fields use the HyperLinkTemplate resource, which renders the bound
                    // string as one or more links.
                    if (type == "URL" || type == "MultiHyperLink")
                    {
                        var urlCol = new GridViewDataColumn()
                        {
                            Header = dName,
                            DataMemberBinding = b,
                        };
                        boundColumn = urlCol;
                        boundColumn.CellTemplate = (DataTemplate)Resources["HyperLinkTemplate"];
                    }
                    else if (type == "Note")
                    {
                        var htmlCol = new GridViewDataColumn()
                        {
                            Header = dName,
                            DataMemberBinding = b
                        };
                        boundColumn = htmlCol;
                        boundColumn.CellTemplate = (DataTemplate)Resources["HTMLTextTemplate"];
                    }
                    else
                    {
                        var defaultCol = new GridViewDataColumn()
                        {
                            Header = dName,
                            DataMemberBinding = new Binding(bindingName)
                        };
                        boundColumn = defaultCol;
                    }
                }

                // A configured width sets MaxWidth to the width plus 5 and turns on wrapping. If
                // the header is wider than MaxWidth minus 30, it is shortened to fit, leaving 3
                // characters' room for the ellipsis.
                if (columnWidthList.Count > 0)
                {
                    if (columnWidthList.ContainsKey(listName + "." + displayName))
                    {
                        boundColumn.TextWrapping = TextWrapping.WrapWithOverflow;
                        // For example a configured 95 gives MaxWidth 100, leaving 70 for header
                        // text.
                        boundColumn.MaxWidth = (columnWidthList[listName + "." + displayName] + 5);
                        if (boundColumn.MaxWidth - 30 < dName.ActualWidth)
                        {
                            // Worked case: header ActualWidth 120 for 12 characters gives 10 per
                            // character; 70 / 10 = 7, minus 3 gives 4, so the header becomes its
                            // first 4 characters plus "...".
                            int characters = int.Parse(Math.Round(((boundColumn.MaxWidth - 30) / (dName.ActualWidth / dName.Text.Length)) - 3).ToString());
                            // When the available width is smaller than three characters, the
                            // result is negative, and the header keeps only its first character.
                            if (characters < 0) dName.Text = dName.Text.Substring(0, 1) + "...";
                            else dName.Text = dName.Text.Substring(0, characters) + "...";
                            boundColumn.Header = dName;
                        }
                    }
                }

                DataGrid.Columns.Add(boundColumn);
            }
            int i = 0;
            // check that we are not setting null values
            ObservableCollection<IDictionary> dictionaries = new ObservableCollection<IDictionary>();
            if (fields != null && elements != null)
            {
                foreach (XElement item in elements)
                {
                    var dict = new Dictionary<string, object>();
                    // Builds "{webUrl}/Lists/{list}/DispForm.aspx?ID={ID},Link To Item".
                    // ConvertToType removes the text from the last comma onward, so for example ID
                    // 7 gives the Uri ".../DispForm.aspx?ID=7". Every item needs an ID attribute.
                    dict.Add("LinkToList", ConvertToType("LinkButton", String.Format("{0}/Lists/{1}/DispForm.aspx?ID={2},Link To Item", _webUrl, CleanStringForURL(_list), item.Attribute("ID").Value)));
                    foreach (XElement f in fields)
                    {
                        i++;
                        string fieldName = f.Attribute("Name").Value;
                        string bindingName = CleanStringForBinding(fieldName);
                        string type = f.Attribute("Type").Value;
                        // In this loop the variable holds the decoded field Type, not the Name; it
                        // chooses the URL and multi-link handling.
                        string sanitizedFieldName = CleanSharePointString(type);
                        string displayName = CleanSharePointString(f.Attribute("DisplayName").Value);

                        #region multiple hyperlinks in one column
                        // Matching is on the decoded DisplayName, which overrides the type so the
                        // URL branch below is skipped.
                        if (_multiUrlColumns.Contains(displayName))
                        {
                            sanitizedFieldName = "MultiHyperLink";
                        }
                        #endregion
                        object tempObject;

                        // A URL value is stored as its raw attribute text and added without the
                        // duplicate-key check used for other fields.
                        if (sanitizedFieldName == "URL")
                        {
                            tempObject = item.Attribute(fieldName).Value as object;
                            dict.Add(bindingName, tempObject);
                            continue;
                        }

                        // LinkTitle has no attribute of its own on an item, so the Title attribute
                        // is read instead. Every other field must exist as an attribute on each
                        // item, or .Value throws NullReferenceException.
                        if (fieldName == "LinkTitle")
                            tempObject = item.Attribute("Title").Value as object;
                        else
                            tempObject = item.Attribute(fieldName).Value as object;

                        // When two fields clean to the same key, the second is stored under its
                        // display name with spaces removed. For example "Start_Date" after
                        // "StartDate" is stored as the display name "Start Date" written as
                        // "StartDate"'s display form.
                        if (!dict.ContainsKey(bindingName))
                            dict.Add(bindingName, tempObject);
                        else
                        {
                            dict.Add(displayName.Replace(" ", ""), tempObject);
                        }
                    }
                    dictionaries.Add(dict);
                }
            }

            // An empty item set hides the grid and shows the message instead; the columns built
            // above remain.
            if (elements.Count() == 0)
            {
                DataGrid.Visibility = System.Windows.Visibility.Collapsed;
                TxtInfo.Text = "No Matching Records Found";
                TxtInfo.Visibility = System.Windows.Visibility.Visible;
                DataGrid.IsBusy = false;
            }
            else
            {
                DataGrid.Visibility = System.Windows.Visibility.Visible;
                TxtInfo.Visibility = System.Windows.Visibility.Collapsed;
                DataGrid.IsBusy = false;
            }

            // The dictionaries go through DataSourceCreator.ToDataSource before binding, so the
            // grid sees items whose member names are the dictionary keys.
            var b1 = DataSourceCreator.ToDataSource(dictionaries);
            DataGrid.ItemsSource = b1;
        }

        /// <summary>
        /// Rebuilds from the filter collections, so FindItemByValue must have filled
        /// _filteredFields and _filteredCollection first.
        /// </summary>
        public void SetUpDataGridForFilter()
        {
            if (_filteredCollection != null)
            {
                _filteredElements.Clear();
                _filteredElements.AddRange(_filteredCollection);
            }
            SetUpDataGrid(_filteredFields, _filteredElements);

        }

        /// <summary>
        /// Resource templates are chosen by type name, and unknown types fall back to
        /// DefaultTemplate. Only "LinkButton" builds a template at run time, because its XAML
        /// embeds the binding name.
        /// </summary>
        private DataTemplate GetDataTemplate(string type, string bindingName)
        {
            DataTemplate template;
            if (type == "Text")
            {
                template = (DataTemplate)Resources["DefaultTemplate"];
                return template;
            }

            if (type == "URL")
            {
                template = (DataTemplate)Resources["HyperLinkTemplate"];
                return template;
            }

            if (type == "Boolean")
            {
                template = (DataTemplate)Resources["BooleanTemplate"];
                return template;
            }

            if (type == "MultiChoice")
            {
                template = (DataTemplate)Resources["MultiChoiceTemplate"];
                return template;
            }

            // The XAML declares the namespaces the template's elements may use, and the body comes
            // from ConvertToTypeString.
            if (type == "LinkButton")
            {
                var temp = System.Windows.Markup.XamlReader.Load(
               "<DataTemplate " +
               "xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' " +
               "xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' " +
                      "xmlns:HtmlRichTextBox='clr-namespace:VALLEMEX.WebParts.UIControls;assembly=VALLEMEX.WebParts.UIControls' " +
                       "xmlns:MyConverter='clr-namespace:VALLEMEX.WebParts.UIControls.EmbeddedDataGrid;assembly=VALLEMEX.WebParts.UIControls.EmbeddedDataGrid' " +
               ">" + ConvertToTypeString(type, bindingName) + "</DataTemplate>") as DataTemplate;

                return temp;
            }

            template = (DataTemplate)Resources["DefaultTemplate"];
            return template;
        }

        /// <summary>
        /// Returns XAML for a 16×16 HyperlinkButton with an image background. Its NavigateUri and
        /// Content both bind to bindingName, and it opens the link in a new window through
        /// TargetName '_blank'. Any other type returns an empty string.
        /// </summary>
        private string ConvertToTypeString(string type, string bindingName)
        {
            switch (type)
            {
                case "LinkButton":
                    return "<HyperlinkButton " +
                        "HorizontalContentAlignment='Left' " + "VerticalContentAlignment='Center' " +
                    "VerticalAlignment='Center' " +
                    "HorizontalAlignment='Left' " +

                    "Height='16' Width='16' " +
                    "BorderThickness='0' " +
                    "x:Name='btn" + bindingName + "' " +
                    "TargetName='_blank' " +
                    "NavigateUri='{Binding " + bindingName + "}' " +
                    "Content='{Binding " + bindingName + "}'>" +
                    "<HyperlinkButton.Background>" +
                    "<ImageBrush ImageSource='Images/EDITpad.png' />" +
                    "</HyperlinkButton.Background>" +
                    "</HyperlinkButton>";
            }
            return String.Empty;
        }

        private object ConvertToType(string type, string val)
        {
            TextBlock btn = new TextBlock();
            switch (type)
            {
                case "LinkButton":

                    // val must hold a comma; everything from the last comma on is cut off before
                    // the Uri is built. With no comma LastIndexOf returns -1 and Remove throws
                    // ArgumentOutOfRangeException.
                    return new Uri(val.Remove(val.LastIndexOf(',')));
            }

            return btn;
        }

        /// <summary>
        /// Shows only the items whose idField attribute equals one of filterIds. Ids that match
        /// nothing are skipped, and more than one item with the same id makes Single throw
        /// InvalidOperationException, which is passed on to the caller.
        /// </summary>
        public void FindItemByValue(string idField, string[] filterIds)
        {
            XElement filteredItem;
            _filteredCollection.Clear();
            _filteredFields.Clear();

            // With no items loaded, the method clears the filter collections and leaves the grid
            // as it is.
            if(_elements.Count() > 0)
            {
            _filteredFields.AddRange(_fields);

            foreach (var id in filterIds)
            {
                // Any item without an idField attribute makes .Value throw NullReferenceException.
                if (_elements.Any(item => item.Attribute(idField).Value == id))
                {
                    try
                    {
                        // The exception is caught only to be thrown again, so a failure leaves
                        // _filteredCollection holding the items matched so far.
                        filteredItem = _elements.Single(item => item.Attribute(idField).Value == id);
                        _filteredCollection.Add(filteredItem);
                    }
                    catch { throw; }
                }
                
            }
            // True only when the matches are every item in the original order, for example
            // filterIds ["1","2","3"] for items 1, 2, 3.
            bool equal = _elements.SequenceEqual(_filteredCollection);

            // Walks _elements in order and takes the matched copy of each, so the rows follow item
            // order, not id order. For example items 1, 2, 3 with filterIds ["3","1"] give rows 1,
            // 3.
            ObservableCollection<XElement> missingCollection = new ObservableCollection<XElement>();
            if (!equal)
            {
                foreach (var item in _elements)
                {
                    bool itemFound = false;
                    foreach (var id in _filteredCollection)
                    {
                        if (id.Attribute(idField).Value == item.Attribute(idField).Value)
                        {
                            itemFound = true;
                            break;
                        }
                    }
                    if (itemFound)
                        missingCollection.Add(_filteredCollection.Single(i => i.Attribute(idField).Value == item.Attribute(idField).Value));
                }
            }
            // No match clears the rows but keeps the columns and does not show the "No Matching
            // Records Found" message.
            if (_filteredCollection.Count == 0) DataGrid.ItemsSource = null;
            else
            {
                // The grid binds the keyed row dictionaries that SetUpDataGrid builds from the
                // filtered items.
                if (!equal) { _filteredElements.Clear(); _filteredElements.AddRange(missingCollection); SetUpDataGrid(_filteredFields, _filteredElements); }
                else SetUpDataGridForFilter();
                DataGrid.Visibility = Visibility.Visible;
                // Index 0 is the link column, so the first field column becomes current.
                if (DataGrid.Columns.Count > 1)
                {
                    DataGrid.CurrentColumn = DataGrid.Columns[1];
                }
            }}
        }

        /// <summary>
        /// Has no effect when the grid is resized.
        /// </summary>
        private void DataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        private void ContentControl_Loaded(object sender, RoutedEventArgs e)
        {
            TextBlock block;
            HyperlinkButton btn;
            ContentControl cont = (sender as ContentControl);
            GridViewCell cell = (cont.Parent as GridViewCell);

            if (cell == null)
                return;

            // Cell.Value is the raw bound string, so this assumes the column's value is text in
            // one of the two link formats.
            string v = cell.Value.ToString();

            StackPanel stack = new StackPanel();

            // Empty entries, for example from a trailing '|', are skipped below.
            string[] values = ((string)v).Split('|');
            foreach (string gh in values)
            {
                if (!string.IsNullOrEmpty(gh))
                {

                    // Only the first comma matters: vals[0] is the URL and vals[1] the text.
                    if (gh.Contains(','))
                    {
                        string[] vals = (gh.Split(','));
                        if (vals.Length > 0)
                        {
                            // The extension check ignores case, so ".PNG" also counts as an image.
                            if (vals[0].ToLower().EndsWith(".jpg") || vals[0].ToLower().EndsWith(".png") || vals[0].ToLower().EndsWith(".gif") || vals[0].ToLower().EndsWith(".bmp"))
                            {
                                btn = new HyperlinkButton();
                                btn.MinHeight = 60;
                                btn.MinWidth = 60;
                                btn.TargetName = "_blank";
                                if (!String.IsNullOrEmpty(vals[0]))
                                {
                                    btn.NavigateUri = new Uri(vals[0]);
                                    btn.Background = new ImageBrush() { ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(vals[0])) };
                                }
                                stack.Children.Add(btn);
                            }
                            else
                            {
                                block = new TextBlock();
                                block.Text = vals[1].Trim();
                                block.Margin = new Thickness(5, 0, 5, 0);
                                btn = new HyperlinkButton();
                                btn.TargetName = "_blank";
                                btn.Content = block;
                                if (!String.IsNullOrEmpty(vals[0]))
                                {
                                    btn.NavigateUri = new Uri(vals[0]);
                                }

                                stack.Children.Add(btn);
                            }
                        }
                    }
                    else
                    {
                        // With no comma, the text comes first and the URL second.
                        string[] vals = (gh.Split(';'));
                        // An entry with no ';' produces no button at all.
                        if (vals.Length > 1)
                        {
                            if (vals[1].ToLower().EndsWith(".jpg") || vals[1].ToLower().EndsWith(".png") || vals[1].ToLower().EndsWith(".gif") || vals[1].ToLower().EndsWith(".bmp"))
                            {
                                btn = new HyperlinkButton();
                                btn.MinHeight = 60;
                                btn.MinWidth = 60;
                                btn.TargetName = "_blank";
                                if (!String.IsNullOrEmpty(vals[1]))
                                {
                                    btn.NavigateUri = new Uri(vals[1]);
                                    btn.Background = new ImageBrush() { ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(vals[1])) };
                                }
                                stack.Children.Add(btn);
                            }
                            else
                            {
                                block = new TextBlock();
                                block.Text = vals[0].Trim();
                                block.Margin = new Thickness(5, 0, 5, 0);
                                btn = new HyperlinkButton();
                                btn.TargetName = "_blank";
                                btn.Content = block;
                                if (!String.IsNullOrEmpty(vals[1]))
                                {
                                    btn.NavigateUri = new Uri(vals[1]);
                                }

                                stack.Children.Add(btn);
                            }
                        }
                    }
                }
            }
            cont.Content = stack;
        }

        /// <summary>
        /// Shows a Note cell's HTML read-only in an HtmlRichTextBox that replaces the template's
        /// content.
        /// </summary>
        private void ContentControl_Loaded_2(object sender, RoutedEventArgs e)
        {
            // This is a direct cast, so a parent that is not a GridViewCell throws
            // InvalidCastException instead of reaching the null check.
            ContentControl temp = (ContentControl)sender;
            GridViewCell cell = (GridViewCell)temp.Parent;
            if (cell == null)
                return;

            string v = cell.Value.ToString();
            HtmlRichTextBox rtb = new HtmlRichTextBox();
            rtb.IsReadOnly = true;
            // The value is loaded as-is, so markup in the field is rendered rather than shown as
            // text.
            rtb.Load(v);

            temp.Content = rtb;
        }
    }
}
