/*
 * Turns an XML list description into detail records shown in a tab control. AddItems reads the
 * FieldRef schema and the Item rows, builds one ListItemDetail per row with a title, ids and typed
 * field values, and binds the first record to the tab control. For each row it also starts an
 * asynchronous attachment request tagged with the row's ListItemId; the completion handler uses
 * that tag to find the record, fills its Images or Attachments, and raises a change notification.
 * The configuration properties are read directly by AddItems, so they must be set before it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.UIControls;
using System.Windows.Browser;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace VALLEMEX.UserControls.TabRecordViewerControl
{
    public class TabRecordViewer : UserControl
    {
        private string _detailID = string.Empty;
        /// <summary>
        /// Accumulates every record built by AddItems; the attachment handler finds its target here
        /// by ListItemId.
        /// </summary>
        public ObservableCollection<ListItemDetail> _listItems = new ObservableCollection<ListItemDetail>();

        private int _attachmentImageSize;
        private double _viewerHeight;
        private double _viewerWidth;
        private bool _isDataPagerVisible;
        private bool _isTitleVisible;
        private string _itemTitle;
        private List<string> _columns;
        private List<string> _headers;
        private string _idColumnName;
        private bool _showListDataOnInit;
        private string _listName;
        private List<string> _multiUrlColumns;
        private Color _titleBarGradientStop0;
        private Color _titleBarGradientStop1;
        private Color _titleBarFontColor;
        private bool _isItemizedView;
        private string _embeddedUrlColumn;
        public ObservableCollection<EmbeddedListColumn> EmbeddedListColumns { get; private set; }
        /// <summary>
        /// Static, so a value set through any instance is seen by all instances of the control.
        /// </summary>
        private static string _webPartwebURL;
        public string EmbeddedListString { get; set; }
        public double EmbeddedListHeight { get; set; }
        public string WebUrl { get; set; }
        // The converter prefixes relative document paths with the static WebPartWebURL.
        public string WebPartWebUrl { get { return WebPartWebURL; } set { WebPartWebURL = value; } }
        internal Grid LayoutRoot;
        internal TabControl tabC;

        public Color TitleBarGradientStop0
        {
            get { return _titleBarGradientStop0; }
            set { _titleBarGradientStop0 = value; }
        }

        public Color TitleBarGradientStop1
        {
            get { return _titleBarGradientStop1; }
            set { _titleBarGradientStop1 = value; }
        }

        public Color TitleBarFontColor
        {
            get { return _titleBarFontColor; }
            set { _titleBarFontColor = value; }
        }

        public int AttachmentImageSize
        {
            get { return _attachmentImageSize; }
            set { _attachmentImageSize = value; }
        }

        public double viewerHeight
        {
            get { return _viewerHeight; }
            set { _viewerHeight = value; }
        }

        public double viewerWidth
        {
            get { return _viewerWidth; }
            set { _viewerWidth = value; }
        }

        public Visibility IsDataPagerVisible
        {
            // Backed by a bool, so any value other than Visible is stored as false and read back
            // as Collapsed; Hidden-like values are not preserved.
            get { if (_isDataPagerVisible)return Visibility.Visible; else return Visibility.Collapsed; }
            set { if (value == Visibility.Visible)_isDataPagerVisible = true; else _isDataPagerVisible = false; }
        }

        public Visibility IsTitleVisible
        {
            get { if (_isTitleVisible)return Visibility.Visible; else return Visibility.Collapsed; }
            set { if (value == Visibility.Visible)_isTitleVisible = true; else _isTitleVisible = false; }
        }

        public string detailID
        {
            get { return _detailID; }
            set { _detailID = value; }
        }

        public string ItemTitle
        {
            get { return _itemTitle; }
            set { _itemTitle = value; }
        }

        /// <summary>
        /// Write-only; AddItems iterates this list, so it must be set before that call.
        /// </summary>
        public List<string> Columns
        {
            set { _columns = value; }
        }

        /// <summary>
        /// Matched to Columns by position; AddItems reads Count, so this must not be null.
        /// </summary>
        public List<string> Headers
        {
            get { return _headers; }
            set { _headers = value; }
        }

        public string EmbeddedUrlColumn
        {
            set { _embeddedUrlColumn = value; }
        }

        /// <summary>
        /// Names the item attribute used both as the record Id and for the detailID filter; it must
        /// be set before AddItems.
        /// </summary>
        public string IDColumnName
        {
            set { _idColumnName = value; }
        }

        public bool ShowListDataOnInit
        {
            set { _showListDataOnInit = value; }
        }

        public string ListName
        {
            set { _listName = value; }
        }

        /// <summary>
        /// Columns named here become MultiHyperLink regardless of their schema type; AddItems calls
        /// Contains on this list whenever a column is found in the schema, so it must be set.
        /// </summary>
        public List<string> MultiUrlColumns
        {
            set { _multiUrlColumns = value; }
        }

        public bool IsItemizedView
        {
            get { return _isItemizedView; }
            set { _isItemizedView = value; }
        }

        public string DocLibNameViewTag { get; set; }

        public static string WebPartWebURL
        {
            get { return _webPartwebURL; }
            set { _webPartwebURL = value; }
        }

        public TabRecordViewer()
        {
            InitializeComponent();
            // The style is registered only when the application has no listStyle entry yet, so
            // later instances reuse the entry from the first one.
            if (Application.Current.Resources["listStyle"] == null)
                Application.Current.Resources.Add("listStyle", Resources["HorizontalWrapListBox"]);
            EmbeddedListColumns = new ObservableCollection<EmbeddedListColumn>();
        }

        /// <summary>
        /// Subscribes to the client's attachment event and then issues one attachment request per
        /// kept row, so replies arriving later land on records already in _listItems.
        /// </summary>
        public void AddItems(XElement items, SharepointClient sharepointClient)
        {
            sharepointClient.GetListItemAttachmentCollectionCompletedObjectState += sharepointClient_GetListItemAttachmentCollectionCompletedObjectState;
            // With no ItemTitle the schema must contain exactly one FieldRef named Title, or
            // Single throws; otherwise the first FieldRef whose Name or DisplayName equals
            // ItemTitle is used.
            var firstItem = string.IsNullOrEmpty(_itemTitle) ? items.Descendants("FieldRef").Single(item => item.Attribute("Name").Value == "Title") : items.Descendants("FieldRef").First(item => item.Attribute("Name").Value == _itemTitle || item.Attribute("DisplayName").Value == _itemTitle);


            foreach (XElement item in items.Descendants("Item"))
            {
                // When detailID is set, only the row whose IDColumnName attribute equals it is
                // kept; an empty detailID keeps every row.
                if (!string.IsNullOrEmpty(_detailID) && item.Attribute(_idColumnName).Value != _detailID)
                    continue;

                var listItemtemp = new ListItemDetail();

                TextBlock txttemp = new TextBlock();

                // Rows may carry the title under the field's internal Name or under its
                // DisplayName; a missing Name attribute throws on Value, and the catch falls back
                // to DisplayName.
                try { txttemp.Text = item.Attribute(firstItem.Attribute("Name").Value).Value; }
                catch { txttemp.Text = item.Attribute(firstItem.Attribute("DisplayName").Value).Value; }

                // The limit is 58 percent of the viewer width (half plus 10 percent minus 2
                // percent); for a width of 500 this gives 250 + 50 - 10 = 290.
                if (txttemp.ActualWidth > _viewerWidth / 2 + _viewerWidth / 100 * 10 - _viewerWidth / 100 * 2)
                {
                    // Keeps about one character per 8 units of the limit; with the 290 limit,
                    // (int)290 / 8 gives 36 characters, and the full text goes to the tooltip.
                    txttemp.Text = txttemp.Text.Substring(0, (int)(_viewerWidth / 2 + _viewerWidth / 100 * 10 - _viewerWidth / 100 * 2) / 8);
                    listItemtemp.ToolTipText = (item.Attribute(firstItem.Attribute("Name").Value) ?? item.Attribute(firstItem.Attribute("DisplayName").Value)).Value;
                    listItemtemp.ToolTipVisibility = "Visible";
                }
                else
                {
                    listItemtemp.ToolTipVisibility = "Collapsed";
                }

                listItemtemp.Title = txttemp.Text;
                listItemtemp.Id = item.Attribute(_idColumnName).Value;
                listItemtemp.ListItemId = int.Parse(item.Attribute("ID").Value);
                // The ListItemId is passed as the user state, and the completion handler uses it
                // to find this record again.
                sharepointClient.BeginGetListItemAttachmentCollection(_listName, item.Attribute("ID").Value, listItemtemp.ListItemId);
                // header is declared once per row, so when Headers is shorter than Columns, later
                // columns repeat the last header; with Headers A, B and three columns, the third
                // also gets B.
                int count = 0; string header = String.Empty;

                // Clears the Used flags before each row's columns are processed, so SetUpColumn
                // copies columns afresh for every row.
                foreach (EmbeddedListColumn e in EmbeddedListColumns)
                    e.Used = false;

                foreach (string column in _columns)
                {
                    XElement fieldRef = null;
                    // Single throws when no FieldRef or more than one has this name; the catch
                    // leaves fieldRef null, and the column is then added as empty Text under its
                    // own name.
                    try { fieldRef = items.Descendants("FieldRef").Single(value => value.Attribute("Name").Value == column); }
                    catch { }
                    ListItemDetailFieldType type = ListItemDetailFieldType.Text;
                    if (Headers.Count() > count)
                        header = Headers[count];
                    if (fieldRef != null)
                    {
                        // Schema types other than these four, such as Number or Choice, are shown
                        // as plain Text; Note fields are rendered as Html.
                        switch (fieldRef.Attribute("Type").Value)
                        {
                            case "Text": type = ListItemDetailFieldType.Text;
                                break;
                            case "URL": type = ListItemDetailFieldType.HyperLink;
                                break;
                            case "MultiChoice": type = ListItemDetailFieldType.MultiChoice;
                                break;
                            case "TaxonomyFieldTypeMulti": type = ListItemDetailFieldType.TaxonomyFieldTypeMulti;
                                break;
                            case "Note": type = ListItemDetailFieldType.Html;
                                break;
                            default: type = ListItemDetailFieldType.Text;
                                break;
                        }
                        if (_multiUrlColumns.Contains(column))
                            type = ListItemDetailFieldType.MultiHyperLink;

                        // The field key is the schema DisplayName, and a row without the attribute
                        // gets an empty value instead of being skipped.
                        listItemtemp.Fields.Add(new KeyValuePair<string, ListItemDetailField>(fieldRef.Attribute("DisplayName").Value, new ListItemDetailField { EmbeddedColumn = null, Value = item.Attribute(column) != null ? item.Attribute(column).Value : string.Empty, Type = type, Header = header }));
                    }
                    else
                    {
                        listItemtemp.Fields.Add(new KeyValuePair<string, ListItemDetailField>(column, new ListItemDetailField { EmbeddedColumn = null, Value = string.Empty, Type = type, Header = header }));
                    }
                    count++;
                }
                _listItems.Add(listItemtemp);
            }
            // The tab control is kept 20 units narrower and 60 units shorter than the configured
            // viewer size.
            tabC.Width = viewerWidth - 20;
            tabC.Height = viewerHeight - 60;
            // Only the first collected record is bound; at least one record must exist, since
            // ElementAt(0) throws on an empty collection.
            tabC.DataContext = _listItems.ElementAt(0);
            tabC.UpdateLayout();
        }



        /// <summary>
        /// Sorts Documents by key in place: OrderBy buffers the whole source when enumeration
        /// begins, the sorted copies are inserted at the front, and the trailing originals are
        /// removed; for keys c, a, b the list becomes a, b, c, c, a, b and then a, b, c.
        /// </summary>
        private static void SortDocuments(ListItemDetail listItemtemp)
        {
            var docs = listItemtemp.Documents;
            var ordered = docs.OrderBy(v => v.Key.ToString());
            int count = 0;
            foreach (var ordereddoc in ordered)
            {
                listItemtemp.Documents.Insert(count, new KeyValuePair<string, Uri>(ordereddoc.Key, ordereddoc.Value));
                count++;
            }
            while (count < listItemtemp.Documents.Count())
            {
                listItemtemp.Documents.RemoveAt(count);
            }
        }

        /// <summary>
        /// The key is the title followed by " Embedded List". The embedded column matches on the
        /// row's MasterListField value when a column is given, otherwise on the row's own column
        /// value.
        /// </summary>
        private KeyValuePair<string, ListItemDetailField> CreateListField(XElement item, string column, ListItemDetailFieldType type, EmbeddedListColumn c, string title)
        {
            return new KeyValuePair<string, ListItemDetailField>(String.Format("{0} Embedded List", title),
           new ListItemDetailField
           {
               EmbeddedColumn = SetUpColumn(c, item.Attribute(c != null ? c.MasterListField : column).Value),
               Value = item.Attribute(column).Value,
               Type = type
           });
        }

        /// <summary>
        /// Uses the embedded column's MasterListField as the title, so c must not be null here.
        /// </summary>
        private KeyValuePair<string, ListItemDetailField> CreateListField(XElement item, string column, ListItemDetailFieldType type, EmbeddedListColumn c)
        {
            return CreateListField(item, column, type, c, c.MasterListField);
        }

        void sharepointClient_GetListItemAttachmentCollectionCompletedObjectState(XElement attachments, object userState)
        {
            // A reply without a user state cannot be tied to a record and is ignored.
            if (userState == null)
            {
                return;
            }

            ListItemDetail listItem = null;
            try
            {
                // The catch covers both no match and several records with the same ListItemId; in
                // either case the reply is dropped.
                listItem = _listItems.Single(selector => selector.ListItemId == Convert.ToInt32(userState));
            }
            catch { }
            if (listItem != null)
            {
                if (attachments.Descendants("Attachment").Count() > 0)
                {
                    foreach (var Attachment in attachments.Elements("Attachment"))
                    {
                        // Only the lower-cased copy is used for the extension test; a value ending
                        // in photo.PNG counts as an image but is listed as photo.PNG with its
                        // original casing.
                        var url = Attachment.Value.ToLower();
                        var isImage = false;

                        // The check looks at the trailing letters only, without a dot; anything
                        // not ending in jpg or png goes to Attachments.
                        if (url.EndsWith("jpg"))
                            isImage = true;
                        if (url.EndsWith("png"))
                            isImage = true;

                        if (isImage)
                        {
                            // The display name is the text after the last slash, and new
                            // Uri(string) requires an absolute address.
                            listItem.Images.Add(new KeyValuePair<string, Uri>( Attachment.Value.Substring(Attachment.Value.LastIndexOf('/') + 1), new Uri(Attachment.Value)));
                        }
                        else
                            listItem.Attachments.Add(new KeyValuePair<string, Uri>(Attachment.Value.Substring(Attachment.Value.LastIndexOf('/')+1), new Uri(Attachment.Value)));
                    }
                }
                else
                {
                    // A single "None" entry with a null Uri marks a record that has no
                    // attachments, so the bound list is not left empty.
                    listItem.Attachments.Add(new KeyValuePair<string, Uri>("None", null));
                }
                // Set last, so bindings notified through PropertyChanged see Images and
                // Attachments already filled.
                listItem.AttachmentsClientCompleted = true;
            }
        }

        /// <summary>
        /// Pairs each non-empty name in p with the multiURL segment at the same index. For p
        /// "Tasks|Issues" and multiURL "TaskUrl|", this gives Tasks with TaskUrl and Issues with an
        /// empty string. multiURL needs at least as many segments as p has names.
        /// </summary>
        void SetupEmbeddedListColumns(string p, string webUrl, string multiURL)
        {
            if (!string.IsNullOrEmpty(p))
            {
                string[] colNames = p.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                string[] urlColNames = multiURL.Split("|".ToCharArray(), StringSplitOptions.None);
                for (int i = 0; i < colNames.Count(); i++)
                {
                    var colName = colNames[i];
                    var urlColName = urlColNames[i];
                    // Each column takes the control's EmbeddedListHeight at the time of this call;
                    // later changes to the height do not reach it.
                    EmbeddedListColumns.Add(new EmbeddedListColumn(colName, webUrl, urlColName) { EmbeddedListHeight = EmbeddedListHeight });
                }
            }
        }

        /// <summary>
        /// Returns null for a null column. A column already marked Used is returned as the same
        /// shared instance; otherwise a copy is made with the current EmbeddedListHeight and the
        /// given value to match.
        /// </summary>
        private EmbeddedListColumn SetUpColumn(EmbeddedListColumn ecol, string val)
        {
            EmbeddedListColumn e = null;
            if (ecol != null && ecol.Used)
                return ecol;

            if (ecol != null)
            {
                e = new EmbeddedListColumn(ecol) { EmbeddedListHeight = EmbeddedListHeight };
                e.ValueToMatch = val;
            }
            return e;
        }

        #region Sax Generated Code

        /// <summary>
        /// Guards InitializeComponent so the XAML is loaded and the named elements are looked up
        /// only once per instance.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/VALLEMEX.UserControls.TabRecordViewerControl;component/TabRecordViewer.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.tabC = ((System.Windows.Controls.TabControl)(this.FindName("tabC")));
        }

        #endregion
    }

    /// <summary>
    /// Holds one displayed column value: the raw string, how to render it, its header, and an
    /// embedded column, which is null for ordinary columns.
    /// </summary>
    public class ListItemDetailField 
    {
        public string Value { get; set; }
        public ListItemDetailFieldType Type { get; set; }
        public EmbeddedListColumn EmbeddedColumn { get; set; }
        public string Header { get; set; }
    }

    /// <summary>
    /// The per-row record bound to the tab control. Only the two completion flags raise
    /// PropertyChanged; the collections raise their own change events instead.
    /// </summary>
    public class ListItemDetail : INotifyPropertyChanged
    {

        public string Title { get; set; }
        public string ToolTipText { get; set; }
        public string ToolTipVisibility { get; set; }
        /// <summary>
        /// The value of the configured ID column, which can differ from the numeric ListItemId used
        /// to route attachment replies.
        /// </summary>
        public string Id { get; internal set; }
        public int ListItemId { get; internal set; }

        bool _attachmentsClientCompleted = false;
        public bool AttachmentsClientCompleted
        {
            get
            {
                return _attachmentsClientCompleted;
            }
            set
            {
                _attachmentsClientCompleted = value;
                NotifyPropertyChanged("AttachmentsClientCompleted");
            }
        }

        private ObservableCollection<KeyValuePair<string, ListItemDetailField>> _fields;
        /// <summary>
        /// Created on first read, so callers can Add without a null check unless the setter stored
        /// null; replacing the collection raises no notification.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, ListItemDetailField>> Fields
        {
            get
            {
                if (_fields == null)
                {
                    _fields = new ObservableCollection<KeyValuePair<string, ListItemDetailField>>();
                }

                return _fields;
            }
            set
            {
                _fields = value;
            }
        }

        private ObservableCollection<KeyValuePair<string, Uri>> _images;
        /// <summary>
        /// Holds jpg and png attachments, keyed by file name, which the attachment handler
        /// separates from other files.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, Uri>> Images
        {
            get
            {
                if (_images == null)
                {
                    _images = new ObservableCollection<KeyValuePair<string, Uri>>();
                }
                return _images;
            }
            set
            {
                _images = value;
            }
        }

        private ObservableCollection<KeyValuePair<string, Uri>> _attachments;
        public ObservableCollection<KeyValuePair<string, Uri>> Attachments
        {
            get
            {
                if (_attachments == null)
                {
                    _attachments = new ObservableCollection<KeyValuePair<string, Uri>>();
                }

                return _attachments;
            }
            set
            {
                _attachments = value;
            }
        }

        bool _documentsClientCompleted = false;
        /// <summary>
        /// Raises PropertyChanged like AttachmentsClientCompleted, for bindings that wait for
        /// documents to be loaded.
        /// </summary>
        public bool DocumentsClientCompleted
        {
            get
            {
                return _documentsClientCompleted;
            }
            set
            {
                _documentsClientCompleted = value;
                NotifyPropertyChanged("DocumentsClientCompleted");
            }
        }
        private ObservableCollection<KeyValuePair<string, Uri>> _documents;
        /// <summary>
        /// Reordered in place by TabRecordViewer.SortDocuments, so bound views see inserts and
        /// removals, not a single replacement.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, Uri>> Documents
        {
            get
            {
                if (_documents == null)
                {
                    _documents = new ObservableCollection<KeyValuePair<string, Uri>>();
                }
                return _documents;
            }
            set
            {
                _documents = value;
            }
        }


        private ObservableCollection<KeyValuePair<string, EmbeddedListColumn>> _embeddedList;
        public ObservableCollection<KeyValuePair<string, EmbeddedListColumn>> EmbeddedList
        {
            get
            {
                if (_embeddedList == null)
                {
                    _embeddedList = new ObservableCollection<KeyValuePair<string, EmbeddedListColumn>>();
                }
                return _embeddedList;
            }
            set
            {
                _embeddedList = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads PropertyChanged once for the null check and again to invoke it; with no
        /// subscribers, nothing is raised.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
