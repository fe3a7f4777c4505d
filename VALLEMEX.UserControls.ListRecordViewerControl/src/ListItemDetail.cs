/*
 * Holds the data behind a list item's detail view and turns it into XAML controls. ListItemDetail
 * keeps the item's fields, images, attachments, documents and embedded-list entries, plus two
 * flags that say when the attachment and document loads have finished; only those flags raise
 * PropertyChanged. ListItemDetailBindingVisibilityConverter shows a section only once both flags
 * are true and that section's collection is non-empty. ColumnTypeControlConverter builds one
 * control per ListItemDetailField, chosen by its Type. EmbeddedListColumn parses a
 * semicolon-separated setting, loads a list view through SharepointClient asynchronously, and
 * refills FilteredData with the items whose key attribute equals ValueToMatch once the data has
 * arrived.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using VALLEMEX.WebParts.Common;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using VALLEMEX.WebParts.UIControls;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.UserControls.ListRecordViewerControl
{
    /// <summary>
    /// Selects how ColumnTypeControlConverter renders a field; DocumentLibrary has no case there,
    /// so it renders as an empty TextBlock.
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
        TaxonomyFieldTypeMulti,
    }

    /// <summary>
    /// Each collection is created empty on first read, so a getter never returns null; assigning
    /// null just makes the next read create a fresh one. The collection setters raise no
    /// notification, so a binding sees a replaced collection only when it reads the property again.
    /// </summary>
    public class ListItemDetail : INotifyPropertyChanged
    {
        private bool _attachmentsClientCompleted = false;
        public string Title { get; set; }
        public string ToolTipText { get; set; }
        public string ToolTipVisibility { get; set; }
        public string Id { get; internal set; }
        public string ListItemId { get; internal set; }
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value does not change.
        /// </summary>
        public bool AttachmentsClientCompleted
        {
            get { return _attachmentsClientCompleted; }
            set { _attachmentsClientCompleted = value;
            NotifyPropertyChanged("AttachmentsClientCompleted");
            }
        }


        private ObservableCollection<KeyValuePair<string, ListItemDetailField>> _fields;

        public ObservableCollection<KeyValuePair<string, ListItemDetailField>> Fields
        {
            get
            {
                if (_fields == null)
                    _fields = new ObservableCollection<KeyValuePair<string, ListItemDetailField>>();
                return _fields;
            }

            set { _fields = value; }
        }
        private ObservableCollection<KeyValuePair<string, Uri>> _images;

        public ObservableCollection<KeyValuePair<string, Uri>> Images
        {
            get
            {
                if (_images == null)
                    _images = new ObservableCollection<KeyValuePair<string, Uri>>();
                return _images;
            }

            set { _images = value; }
        }

        private ObservableCollection<KeyValuePair<string, Uri>> _attachments;

        public ObservableCollection<KeyValuePair<string, Uri>> Attachments
        {
            get
            {
                if (_attachments == null)
                    _attachments = new ObservableCollection<KeyValuePair<string, Uri>>();
                return _attachments;
            }

            set { _attachments = value; }
        }

        private bool _documentsClientCompleted = false;

        /// <summary>
        /// Second gate for the visibility converter; sections stay collapsed until this and
        /// AttachmentsClientCompleted are both true.
        /// </summary>
        public bool DocumentsClientCompleted
        {
            get { return _documentsClientCompleted; }
            set { _documentsClientCompleted = value; NotifyPropertyChanged("DocumentsClientCompleted"); }
        }
        private ObservableCollection<KeyValuePair<string, Uri>> _documents;
        public ObservableCollection<KeyValuePair<string, Uri>> Documents
        {
            get
            {
                if (_documents == null)
                    _documents = new ObservableCollection<KeyValuePair<string, Uri>>();
                return _documents;
            }

            set { _documents = value; }
        }


        private ObservableCollection<KeyValuePair<string, EmbeddedListColumn>> _embeddedList;
        public ObservableCollection<KeyValuePair<string, EmbeddedListColumn>> EmbeddedList
        {
            get
            {
                if (_embeddedList == null)
                    _embeddedList = new ObservableCollection<KeyValuePair<string, EmbeddedListColumn>>();
                return _embeddedList;
            }

            set { _embeddedList = value; }
        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }


    /// <summary>
    /// One field to display; EmbeddedColumn is read only when Type is EmbeddedList, and then must
    /// not be null.
    /// </summary>
    public class ListItemDetailField
    {
        /// <summary>
        /// Must not be null for the Text, HyperLink, MultiHyperLink, MultiChoice,
        /// TaxonomyFieldTypeMulti and Html kinds, because the converter calls Trim, IndexOf or
        /// Split on it.
        /// </summary>
        public string Value { get; set; }
        public ListItemDetailFieldType Type { get; set; }
        public EmbeddedListColumn EmbeddedColumn { get; set; }
    }

    /// <summary>
    /// Throws unless bound to a ListItemDetail itself, since it needs both completion flags and all
    /// four collections. For example, with both flags true, parameter "Images" and two images, it
    /// returns Visible; with AttachmentsClientCompleted still false, it returns Collapsed for every
    /// parameter.
    /// </summary>
    public class ListItemDetailBindingVisibilityConverter : IValueConverter
    {


        public object Convert(object sharepointClientCompleted, Type targetType, object parameter, CultureInfo culture)
        {
            ListItemDetail listItemDetail = sharepointClientCompleted as ListItemDetail;
            if (listItemDetail == null)
                throw new Exception("ListItemDetailBindingVisibilityConverter should be used with a ListItemDetail databinding.");

            if (listItemDetail.AttachmentsClientCompleted == false)
                return Visibility.Collapsed;

            if (listItemDetail.DocumentsClientCompleted == false)
                return Visibility.Collapsed;

            // Convert.ToString turns a null parameter into an empty string, so a missing, unknown
            // or differently cased name falls through to Collapsed.
            string _param = System.Convert.ToString(parameter);
            if (_param !=null)
            {
                switch (_param)
                {
                    case "Images":
                        return listItemDetail.Images.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    case "Attachments":
                        return listItemDetail.Attachments.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    case "EmbeddedList":
                        return listItemDetail.EmbeddedList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                    case "Documents":
                        return listItemDetail.Documents.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                }

            }

            return Visibility.Collapsed;
        }



        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Builds a new control on every call; a null value or anything other than a
    /// ListItemDetailField gives an empty TextBlock.
    /// </summary>
    public class ColumnTypeControlConverter : IValueConverter
    {


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ListItemDetailField _itemDetailField = value as ListItemDetailField;
            TextBlock textBlock = new TextBlock();
            if (_itemDetailField == null) return textBlock;

            switch (_itemDetailField.Type)
            {
                case ListItemDetailFieldType.Text:
                    textBlock.TextWrapping = TextWrapping.Wrap;
                    textBlock.Text = _itemDetailField.Value.Trim();
                    return textBlock;

                case ListItemDetailFieldType.HyperLink:
                    int _hyperlink_index = _itemDetailField.Value.IndexOf(',');
                    textBlock.TextWrapping = TextWrapping.Wrap;
                    textBlock.Text = (_hyperlink_index != -1) ? (_itemDetailField.Value.Substring(_hyperlink_index + 1)).Trim() : string.Empty;
                    HyperlinkButton _hyperlink = new HyperlinkButton();
                    _hyperlink.TargetName = "_blank";
                    _hyperlink.Content = textBlock;
                    if (_hyperlink_index != -1) _hyperlink.NavigateUri = new Uri(_itemDetailField.Value.Remove(_hyperlink_index), UriKind.RelativeOrAbsolute);
                    return _hyperlink;

                case ListItemDetailFieldType.MultiHyperLink:
                    {
                        StackPanel _multiHyperlink = new StackPanel();
                        string[] _multiHyperlink_list = _itemDetailField.Value.Split('|');
                        foreach (string _value in _multiHyperlink_list)
                            if (!string.IsNullOrEmpty(_value))
                            {
                                string[] _hyperlink_pair = _value.Split(';');
                                if (_hyperlink_pair.Length > 0)
                                {
                                    textBlock = new TextBlock();
                                    textBlock.TextWrapping = TextWrapping.Wrap;
                                    textBlock.Text = _hyperlink_pair[0].Trim();

                                    if (_hyperlink_pair.Length > 1)
                                    {
                                        _hyperlink = new HyperlinkButton();
                                        _hyperlink.TargetName = "_blank";
                                        _hyperlink.Content = textBlock;
                                        // The single-argument Uri constructor accepts only
                                        // absolute URIs; an empty url part leaves the button with
                                        // no target.
                                        if (!string.IsNullOrEmpty(_hyperlink_pair[1])) _hyperlink.NavigateUri = new Uri(_hyperlink_pair[1]);
                                        _multiHyperlink.Children.Add(_hyperlink);
                                    }
                                    else
                                    {
                                        _multiHyperlink.Children.Add(textBlock);

                                    }
                                }
                            }
                        return _multiHyperlink;
                    }
                case ListItemDetailFieldType.MultiChoice:
                case ListItemDetailFieldType.TaxonomyFieldTypeMulti:
                    // Adds a space after each comma, so "A,B" becomes "A, B".
                    string _val = _itemDetailField.Value.Trim();
                    if (_itemDetailField.Value.Contains(","))
                      _val = _val.Replace(",", ", ");
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Text = _val;
                    return textBlock;

                case ListItemDetailFieldType.Html:
                    string _content = _itemDetailField.Value;
                    // Removes one space directly after each opening or closing div tag before the
                    // markup is loaded.
                    _content = _content.Replace("<div> ", "<div>").Replace("</div> ", "</div>").Trim();
                    HtmlRichTextBox _htmlDisplay = new HtmlRichTextBox();

                    _htmlDisplay.Background = new SolidColorBrush(Colors.Transparent);
                    _htmlDisplay.Load(_content);
                    _htmlDisplay.IsReadOnly = true;
                    _htmlDisplay.BorderThickness = new Thickness(0);
                    _htmlDisplay.Padding = new Thickness(0);
                    _htmlDisplay.Margin = new Thickness(0);

                    return _htmlDisplay;

                case ListItemDetailFieldType.EmbeddedList:

                    // The grid gets its rows from the column's FilteredData, not from Value.
                    return AddEmbeddedDataGrid(_itemDetailField.EmbeddedColumn, _itemDetailField.Value);

            }

            return textBlock;
        }

        private object AddEmbeddedDataGrid(EmbeddedListColumn column, string val)
        {
            // Hands the grid the same FilteredData instance that FilterData and the load callback
            // clear and refill in place, so a later load changes that collection rather than
            // replacing it.
            EmbeddedDataGridControl _datagrid = new EmbeddedDataGridControl(column.FilteredData, column.FieldTypes, column.WebUrl, column.MultiListName, column.MultiURLCol, column.EmbeddedListColumnWidth);
            _datagrid.ScrollHeight = column.EmbeddedListHeight;
            return _datagrid;
        }

        /// <summary>
        /// Builds a viewer on the embedded list and asks it to find the items whose MultiListField
        /// equals val.
        /// </summary>
        public object AddGridItemViewer(EmbeddedListColumn column, string val)
        {
            GridItemViewer Viewer = new GridItemViewer()
            {
                WebUrl = column.WebUrl,
                WebPartBorderThickness = "1",
                EnableTextWrapping = true,
                IdColumnName = column.MultiListField,
                List = column.MultiListName
            };
            Viewer.FindItemByValue(column.MultiListField, new string[] { val });
            return Viewer;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Describes one embedded-list column. It is created from a setting string, and each copy gets
    /// its own client and its own filtered view of the loaded data.
    /// </summary>
    public class EmbeddedListColumn
    {
        public XElement RawData { get; private set; }

        public string MasterListField { get; private set; }
        public string FieldPlace { get; private set; }
        public string MultiListField { get; private set; }
        public string MultiListName { get; private set; }
        public string MultiListViewName { get; private set; }
        public string MultiListViewID { get; set; }
        public string WebUrl { get; private set; }
        public string MultiURLCol { get; private set; }
        public double EmbeddedListHeight { get; set; }
        public string EmbeddedListColumnWidth { get; set; }

        bool _used = false;
        public bool Used
        {
            get { return _used; }
            set { _used= value; }
        }

        public SharepointClient Client { get; private set; }

        /// <summary>
        /// Filled with the FieldRef elements of the loaded view and passed to the embedded grid as
        /// its column definitions.
        /// </summary>
        SmartCollection<XElement> _fieldTypes = new SmartCollection<XElement>();
        public SmartCollection<XElement> FieldTypes
        {
            get { return _fieldTypes; }
        }

        private string _valueToMatch = string.Empty;
        /// <summary>
        /// Refilters only when the value actually changes; before RawData arrives, FilterData does
        /// nothing and the load callback filters with the value current at that time.
        /// </summary>
        public string ValueToMatch
        {
            get { return _valueToMatch; }
            set
            {
                if (_valueToMatch != value)
                {
                    _valueToMatch = value;
                    FilterData();
                }
            }
        }

        #region Duplicate Constructor
        /// <summary>
        /// Shares the source's RawData and FieldTypes elements but opens a new SharepointClient. If
        /// the source has no data yet, the copy starts its own load; an exception thrown while
        /// starting it is only written to the debug output. MultiListField is copied as it stands,
        /// which may already be the internal name resolved by the source's load.
        /// </summary>
        public EmbeddedListColumn(EmbeddedListColumn col)
        {
            this.RawData = col.RawData;
            this.MasterListField = col.MasterListField;
            this.FieldPlace = col.FieldPlace;
            this.MultiListField = col.MultiListField;
            this.MultiListName = col.MultiListName;
            this.MultiListViewName = col.MultiListViewName;
            this.MultiListViewID = col.MultiListViewID;
            this.WebUrl = col.WebUrl;
            this.MultiURLCol = col.MultiURLCol;
            this.Client = new SharepointClient(col.WebUrl);
            this.EmbeddedListHeight = col.EmbeddedListHeight;
            this.EmbeddedListColumnWidth = col.EmbeddedListColumnWidth;
            // Set through the field so the setter does not filter before everything is copied;
            // FilterData runs once at the end.
            this._valueToMatch = col.ValueToMatch;
            this._fieldTypes.AddRange(col.FieldTypes);

            if (this.RawData == null)
            {
                try
                {
                    ReadListData();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
            }

            // Does nothing while RawData is null; in that case the load callback produces
            // FilteredData.
            FilterData();
        }
        #endregion

        /// <summary>
        /// Setting is "FieldPlace;MasterListField;MultiListName;MultiListViewName;MultiListField",
        /// with FieldPlace optional. "Details;Project;Tasks;All Items;Project Code" gives a
        /// MultiListViewName of "All_x0020_Items" and a MultiListField of "Project_x0020_Code". Any
        /// other part count leaves all five names null.
        /// </summary>
        public EmbeddedListColumn(string val, string webUrl, string multiUrl)
        {
            this.WebUrl = webUrl;
            this.MultiURLCol = multiUrl;
            this.Client = new SharepointClient(WebUrl);
            string[] _list = val.Split(';');
            if (_list.Length == 5)
            {
                this.FieldPlace = _list[0].Replace(" ", "_x0020_");
                this.MasterListField = _list[1].Replace(" ", "_x0020_");
                this.MultiListName = _list[2].Replace(" ", "_x0020_");
                this.MultiListViewName = _list[3].Replace(" ", "_x0020_");
                this.MultiListField = _list[4].Replace(" ", "_x0020_");
            }
            else if (_list.Length == 4)
            {
                this.FieldPlace = string.Empty;
                this.MasterListField = _list[0].Replace(" ", "_x0020_");
                this.MultiListName = _list[1].Replace(" ", "_x0020_");
                this.MultiListViewName = _list[2].Replace(" ", "_x0020_");
                this.MultiListField = _list[3].Replace(" ", "_x0020_");
            }
        }

        private SmartCollection<XElement> _filteredData = new SmartCollection<XElement>();
        public SmartCollection<XElement> FilteredData
        {
            get { return _filteredData; }
        }

        /// <summary>
        /// Like the load callback, LinkTitle is read from "Title" and items without the attribute
        /// are skipped.
        /// </summary>
        private void FilterData()
        {
            if (RawData != null)
            {
                _filteredData.Clear();
                // LinkTitle is matched against the Title attribute, because that is where the
                // items carry it.
                string _attr = MultiListField == "LinkTitle" ? "Title" : MultiListField;
                _filteredData.AddRange((from x in RawData.Descendants("Item")
                                        where x.Attribute(_attr) != null && x.Attribute(_attr).Value == ValueToMatch
                                        select x));
            }
        }
        /// <summary>
        /// Turns the encoded names back into spaces before asking for the view; the result arrives
        /// later through Client_GetListItemsCompleted.
        /// </summary>
        public void ReadListData()
        {
            Client.GetListItemsCompleted += new Action<XElement>(Client_GetListItemsCompleted);
            Client.BeginGetListViewItems(MultiListName.Replace("_x0020_", " "), MultiListViewName.Replace("_x0020_", " "));
        }

        /// <summary>
        /// Stores the loaded XML and replaces FieldTypes. It then changes MultiListField from the
        /// configured display name to the internal Name of the first FieldRef whose DisplayName
        /// matches, and filters the items with it. It expects every FieldRef to carry DisplayName,
        /// and a matching one to carry Name.
        /// </summary>
        void Client_GetListItemsCompleted(XElement obj)
        {
            RawData = obj;

            _fieldTypes.Clear();
            _filteredData.Clear();

            _fieldTypes.AddRange((from x in obj.Descendants("FieldRef")
                                  select x));

            foreach (XElement _item in obj.Descendants("FieldRef"))
            {
                if (_item.Attribute("DisplayName").Value == MultiListField.Replace("_x0020_", " "))
                {
                    // For a FieldRef with ShowField, the configured name is kept when the
                    // formatted display name already equals the internal name; otherwise the
                    // internal name replaces it.
                    if (_item.Attribute("ShowField") != null && !string.IsNullOrEmpty(_item.Attribute("ShowField").Value))
                    {
                        if (_item.Attribute("DisplayName").Value.FormatStringToSharePointString() != _item.Attribute("Name").Value)
                            MultiListField = _item.Attribute("Name").Value;
                        break;
                    }
                    else
                    {
                        MultiListField = _item.Attribute("Name").Value;
                        break;
                    }
                }
            }
            // Repeats the FilterData rule, including the LinkTitle-to-Title mapping, against the
            // newly resolved MultiListField.
            if (MultiListField == "LinkTitle")
                _filteredData.AddRange((from x in RawData.Descendants("Item") where x.Attribute("Title") != null && x.Attribute("Title").Value == ValueToMatch select x));
            else
                _filteredData.AddRange((from x in RawData.Descendants("Item") where x.Attribute(MultiListField) != null && x.Attribute(MultiListField).Value == ValueToMatch select x));
        }
    }
}
