/*
 * Builds the item view of this control from an XML list: AddItems turns each record into a
 * ListItemDetail in _listItems and starts asynchronous requests for its attachments and for
 * related document-library items. The request callbacks find their item again in _listItems by
 * ListItemId, then fill its Images, Attachments or Documents and set its completion flags.
 * Embedded list columns are built from configuration strings and added to each item's fields next
 * to the configured columns. The setter-only properties must be set before AddItems runs. The
 * items are bound through a PagedCollectionView, either at the end of AddItems or later by
 * FindItemByValue.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.UserControls.ListRecordViewerControl
{
  public partial class ListRecordViewer : UserControl
  {
    public ListRecordViewer()
    {
      this.InitializeComponent();
      // The setter is private, so the collection is created once here and SetupEmbeddedListColumns
      // only ever appends to it.
      EmbeddedListColumns = new ObservableCollection<EmbeddedListColumn>();
    }

    #region Properties
    /// <summary>
    /// These and the other simple properties raise no change notification, so a binding does not
    /// see a value set after it has been read.
    /// </summary>
    public System.Windows.Media.Color TitleBarGradientStop0 
    { 
      get {return _titleBarGradientStop0 ;}
      set {_titleBarGradientStop0 = value; }
    }

    public System.Windows.Media.Color TitleBarGradientStop1
    {
      get { return _titleBarGradientStop1; }
      set { _titleBarGradientStop1 = value; }
    }

    public System.Windows.Media.Color TitleBarFontColor
    {
      get { return _titleBarFontColor; }
      set { _titleBarFontColor = value; }
    }

    public int AttachmentImageSize 
    { 
       get {return _attachmentImageSize ;}
       set { _attachmentImageSize = value;}
    }
    
    public double viewerHeight 
    { 
     get {return _viewerHeight; }
     set { this._viewerHeight = value;}
    }

    /// <summary>
    /// AddItems reads this width for title truncation: a width of 500 gives a limit of 500/2 +
    /// 500/100*8 = 290.
    /// </summary>
    public double viewerWidth 
    { 
     get {return _viewerWidth; }
     set { this._viewerWidth = value;}
    }

    /// <summary>
    /// Stored as a bool: only Visible maps to true, and every other value is read back as
    /// Collapsed.
    /// </summary>
    public Visibility IsDataPagerVisible
    {
      get { if (_isDataPagerVisible) return Visibility.Visible; else return Visibility.Collapsed; }
      set { if(value == Visibility.Visible)_isDataPagerVisible = true; else _isDataPagerVisible = false; }
    }

    public Visibility IsTitleVisible
    {
      get { if (_isTitleVisible) return Visibility.Visible; else return Visibility.Collapsed; }
      set { if(value == Visibility.Visible)_isTitleVisible = true;else _isTitleVisible = false; }
    }

    /// <summary>
    /// When non-empty, AddItems keeps only the record whose id-column attribute equals this value.
    /// </summary>
    public string detailID
    {
      get
      {
        return _detailID;
      }
      set{_detailID = value;}
    }

    public string ItemTitle { set { _itemTitle = value; } }
    public List<string> Columns { set { _columns = value; } }
    public string EmbeddedUrlColumn { set { _embeddedUrlColumn = value; } }
    public string IDColumnName { set { _idColumnName = value; } }
    public bool ShowListDataOnInit { set { _showListDataOnInit = value; } }
    public string ListName { set { _listName = value; } }
    public List<string> MultiUrlColumns { set { _multiUrlColumns = value; } }

    /* Embedded List */
    public ObservableCollection<EmbeddedListColumn> EmbeddedListColumns { get; private set; }
    /// <summary>
    /// A pipe-separated string with one entry per embedded column; EmbeddedListHeight and
    /// EmbeddedListColumnWidth are copied onto each column built from it.
    /// </summary>
    public string EmbeddedListString { get; set; }
    public double EmbeddedListHeight { get; set; }
    public string EmbeddedListColumnWidth { get; set; }
    public string WebUrl { get; set; }
    public string WebPartWebUrl { get; set; }
    /* End Embedded List */

    public bool IsItemizedView
    {
      get
      {
        return _isItemizedView;
      }
      set
      {
        _isItemizedView = value;
      }
    }

    /// <summary>
    /// AddItems splits this on '.' and '|' and reads the parts in threes: document library, view,
    /// then an association list.
    /// </summary>
    public string DocLibNameViewTag { get; set; }
#endregion
    private string _detailID = string.Empty;
    /// <summary>
    /// The asynchronous callbacks look items up here by ListItemId. An item is added at the end of
    /// its loop pass, after its requests have been started; a callback that finds no match changes
    /// nothing.
    /// </summary>
    public ObservableCollection<ListItemDetail> _listItems = new ObservableCollection<ListItemDetail>();

    public void AddItems(XElement items,SharepointClient sharepointClient)
    {
      // Each call appends embedded columns and adds another handler to the given client's
      // attachment event.
      SetupEmbeddedListColumns(EmbeddedListString, WebPartWebUrl, _embeddedUrlColumn);
      sharepointClient.GetListItemAttachmentCollectionCompletedObjectState +=new Action<XElement,object>(sharepointClient_GetListItemAttachmentCollectionCompletedObjectState);
      //Find the field used for the item title
      XElement val;
      // With _itemTitle set, the first FieldRef whose Name or DisplayName matches is used, and
      // First throws if none does. Otherwise Single wants exactly one FieldRef named Title; with
      // none or several it throws, and the first FieldRef is used instead.
      if (!String.IsNullOrEmpty(_itemTitle)){ val = items.Descendants("FieldRef").First(item => item.Attribute("Name").Value == _itemTitle || item.Attribute("DisplayName").Value == _itemTitle); }
      else { try { val = val = items.Descendants("FieldRef").Single(item => item.Attribute("Name").Value == "Title"); } catch { val = val = items.Descendants("FieldRef").ElementAt(0); } }
      foreach (var item in items.Descendants("Item"))
      {
        if(!String.IsNullOrEmpty(_detailID) && item.Attribute(_idColumnName).Value != _detailID)
          continue;

        ListItemDetail listItem = new ListItemDetail();

        //Get the construct the title.
        TextBlock testText = new TextBlock();
        // A record without an attribute under the field's Name makes Attribute return null, so
        // .Value throws and the DisplayName attribute is tried instead.
        try
        {
          testText.Text = item.Attribute(val.Attribute("Name").Value).Value;
        }
        catch
        {
          testText.Text = item.Attribute(val.Attribute("DisplayName").Value).Value;
        }
        // The limit is 58% of the viewer width, which leaves room for the embedded list columns in
        // the header.
        if (testText.ActualWidth > _viewerWidth / 2 + _viewerWidth / 100 * 8) //This allows for the embedded list columns to be added for the item header listing.
        {
          testText.Text += "...";
          // Each pass removes the last four characters (the "..." and one letter) and adds "..."
          // back, so the text shrinks by one character per pass until it fits.
          while (testText.ActualWidth > _viewerWidth / 2 + _viewerWidth / 100 * 8)
          {
            testText.Text = testText.Text.Remove(testText.Text.Length - 4);
            testText.Text += "...";
          }

          // The tooltip reads the Name attribute, or the DisplayName attribute when the record has
          // no attribute under the field's Name.
          listItem.ToolTipText = (item.Attribute(val.Attribute("Name").Value) ?? item.Attribute(val.Attribute("DisplayName").Value)).Value;
          listItem.ToolTipVisibility = "Visible";
        }
        else
        {
          listItem.ToolTipVisibility = "Collapsed";
        }
        listItem.Title = testText.Text;
        // Id comes from the configured id column and ListItemId from ID. FindItemByValue matches
        // on Id, and the callbacks match on ListItemId.
        listItem.Id = item.Attribute(_idColumnName).Value;
        listItem.ListItemId = item.Attribute("ID").Value;

        // ListItemId is passed as the user state, and the attachment handler uses it to find this
        // item. Records whose ID contains an underscore get no attachment request.
        if (!item.Attribute("ID").Value.Contains("_")) sharepointClient.BeginGetListItemAttachmentCollection(_listName, item.Attribute("ID").Value,listItem.ListItemId);

        //Get list item Documents and launch SharepointClient Call.
        var Associations = DocLibNameViewTag.Split(".|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        // With no library configured, the "None" placeholder marks the item's documents as
        // finished at once.
        if(Associations.Length == 0)
        {
          listItem.Documents.Add(new KeyValuePair<string,Uri>("None",null));
          listItem.DocumentsClientCompleted = true;
        }
        string docLibName, viewName, assoc;
        for (int i = 0; i < Associations.Length; i+=3)
        {
          docLibName = Associations[i];
          viewName = Associations[i+1];
          assoc = Associations[i+2];
          if (!String.IsNullOrEmpty(docLibName) && !String.IsNullOrEmpty(viewName))
          {
            // Each library/view pair gets its own client and its own completion handler, which
            // captures this listItem.
            var sc = new SharepointClient(WebPartWebUrl);
            // The parts are read in pairs: an attribute of the library document, then an attribute
            // of the list record. "Project,ProjectCode" matches a document whose Project equals
            // the record's ProjectCode.
            var associations = assoc.Split(",;".ToCharArray());
            sc.GetDocLibListItemsCompleted += (obj) => 
              {
                ListItemDetail listItemtemp = null;
                // Single throws when no item or several items share the id; the catch leaves the
                // variable null, so the result is ignored.
                try {listItemtemp = _listItems.Single((selector) => { return selector.ListItemId == listItem.ListItemId; }); } catch { }

                if (listItemtemp != null)
                {
                  if (obj.Descendants("Item").Count() > 0)
                  {
                    // The placeholder is removed before real documents are added.
                    if(listItemtemp.Documents.Contains(new KeyValuePair<string,Uri>("None",null)))
                      listItemtemp.Documents.Clear();
                    foreach (var docListItem in obj.Elements("Item").OrderBy(el => Convert.ToString(el.Attribute("FileRef").Value)))
                    {
                      bool added = false;
                      // The loop stops at the first matching pair, so one callback adds a document
                      // at most once.
                      for (int j = 0; j < associations.Count() && !added ; j += 2)
                      {
                        var item2 = items.Descendants("Item").Single((selector) => { return selector.Attribute("ID").Value == listItem.ListItemId.ToString(); });
                        // Spaces become _x0020_, the encoded form SharePoint uses for spaces in
                        // internal field names.
                        var item1 = docListItem.Attribute(associations[j].Replace(" ", "_x0020_"));
                        var item2Value = item2.Attribute(associations[j + 1].Replace(" ", "_x0020_"));
                        if (item1 != null && item2Value != null && item2Value.Value == item1.Value)
                        {
                          var fileRef = docListItem.Attribute("FileRef");
                          var linkFilename = docListItem.Attribute("LinkFilename");
                          if (!(WebPartWebUrl.Length < 10))
                          {
                            var urlIndex = WebPartWebUrl.Substring(9).IndexOf("/");
                            string URL = urlIndex > -1 ? WebPartWebUrl.Substring(0, urlIndex + 9) : WebPartWebUrl;
                            // The key is the file name without its extension; a name with no dot
                            // makes Substring(0, -1) throw.
                            listItemtemp.Documents.Add(new KeyValuePair<string, Uri>(linkFilename.Value.Substring(0, linkFilename.Value.LastIndexOf(".")), new Uri(string.Format("{0}/{1}", URL, fileRef.Value))));
                            added = true;
                          }
                        }
                      }
                    }
                  }
                  // The documents are sorted by name after each library result, because several
                  // library requests can add to the same item in any order.
                  SortDocuments(listItemtemp);
                  if (listItemtemp.Documents.Count == 0) listItemtemp.Documents.Add(new KeyValuePair<string, Uri>("None", null));
                  listItemtemp.DocumentsClientCompleted = true;
                }
              };
            sc.BeginGetDocLibViewItems(docLibName, viewName);
          }
        }
        
        //Update the info on the Embedded List Columns
        int numOfCols = 0;
        foreach(EmbeddedListColumn emCol in EmbeddedListColumns)
        {
          emCol.Used = false;
        }

        foreach (var column in _columns)
        {
          numOfCols++;
          // Single throws if no FieldRef, or more than one, has this Name, so each configured
          // column must exist in the schema.
          var temp = items.Descendants("FieldRef").Single(value => value.Attribute("Name").Value == column );
          ListItemDetailFieldType type = ListItemDetailFieldType.Text;
          // Types not listed here fall back to Text; Note is shown as Html.
          switch (temp.Attribute("Type").Value)
          { 
            case "Text":
              type = ListItemDetailFieldType.Text;
              break;
            case "URL":
              type = ListItemDetailFieldType.HyperLink;
              break;
            case "MultiChoice":
              type = ListItemDetailFieldType.MultiChoice;
              break;
            case "TaxonomyFieldTypeMulti":
              type = ListItemDetailFieldType.TaxonomyFieldTypeMulti;
              break;
            case "Note":
              type = ListItemDetailFieldType.Html;
              break;
            default:
              type = ListItemDetailFieldType.Text;
              break;
          }
          if (_multiUrlColumns.Contains(column))
            type = ListItemDetailFieldType.MultiHyperLink;
          listItem.Fields.Add(new KeyValuePair<string,ListItemDetailField>(temp.Attribute("DisplayName").Value, 
                                                                           new ListItemDetailField()
                                                                           { 
                                                                             EmbeddedColumn = null, 
                                                                             Value = (string)item.Attribute(column) ?? string.Empty, 
                                                                             Type = type
                                                                           }));
          // An embedded column whose FieldPlace is this column goes directly after it in the field
          // order.
          EmbeddedListColumn c = EmbeddedListColumns.FirstOrDefault(x => x.FieldPlace == column);
          if (c != null)
          {
            type = ListItemDetailFieldType.EmbeddedList;
            listItem.Fields.Add(CreateListField(item, column, type, c, temp.Attribute("DisplayName").Value));
            c.Used = true;
          }
          // After the last configured column, any embedded column not yet placed is added at the
          // end, titled by its MasterListField.
          if (numOfCols == _columns.Count)
          {
            foreach (var emCol in EmbeddedListColumns)
            {
              if (!emCol.Used)
              {
                type = ListItemDetailFieldType.EmbeddedList;
                listItem.Fields.Add(CreateListField(item, column, type, emCol));
                emCol.Used = true;
              }
            }
          }
        }
        _listItems.Add(listItem);
      }
      // When this is false, nothing is bound until FindItemByValue is called.
      if (_showListDataOnInit)
      {
        var view = new PagedCollectionView(_listItems);
        DataContext = view;
        if (_isItemizedView)
          DetailItemsItemizedView.Visibility = Visibility.Visible;
        else
          DetailItemsTabularView.Visibility = Visibility.Visible;
      }
    }

    /// <summary>
    /// Sorts the attachments and/ otr linked files alphabetically by DispalyName
    /// </summary>
    /// <param name="listItemtemp"></param>
    private static void SortDocuments(ListItemDetail listItemtemp)
    {
      // The orderby query reads the whole collection when enumeration starts. Sorted copies are
      // then inserted at the front and the old tail is removed: [b, a] becomes [a, b, b, a] and is
      // cut back to [a, b].
      var sortedDocs = from ele in listItemtemp.Documents
                       orderby ele.Key.ToString()
                       select ele;
      var i = 0;
      foreach (var item in sortedDocs)
      {
        listItemtemp.Documents.Insert(i, new KeyValuePair<string, Uri>(item.Key, item.Value));
        i++;
      }
      while (i < listItemtemp.Documents.Count())
      {
        listItemtemp.Documents.RemoveAt(i);
      }
    }

    /// <summary>
    /// The title gets spaces back for _x0020_ and the suffix " Embedded List". The embedded column
    /// is matched on the record's value for the column's MasterListField. A missing attribute for
    /// the column makes .Value throw.
    /// </summary>
    private KeyValuePair<string, ListItemDetailField> CreateListField(XElement item, string column, ListItemDetailFieldType type, EmbeddedListColumn c, string title)
    {
      return new KeyValuePair<string, ListItemDetailField>(string.Format("{0} Embedded List", title.Replace("_x0020_", " ")),
                                                           new ListItemDetailField()
                                                           {
                                                             EmbeddedColumn = SetUpColumn(c, item.Attribute(c != null ? c.MasterListField : column).Value),
                                                             Value = item.Attribute(column).Value,
                                                             Type = type
                                                           });
    }

    /// <summary>
    /// Used for embedded columns with no place of their own; their MasterListField serves as the
    /// field title.
    /// </summary>
    private KeyValuePair<string, ListItemDetailField> CreateListField(XElement item, string column, ListItemDetailFieldType type, EmbeddedListColumn c)
    {
      return CreateListField(item, column, type, c, c.MasterListField);
    }

    #region Event Handlers
    /// <summary>
    /// The user state is the ListItemId sent with the request. Names ending in jpg or png, in any
    /// case, go to Images and all others to Attachments, each keyed by the text after the last '/'.
    /// An empty result adds the "None" placeholder.
    /// </summary>
    private void sharepointClient_GetListItemAttachmentCollectionCompletedObjectState(XElement attachments,object userState)
    {
      if (userState == null) return;
      ListItemDetail listItemtemp = null;
      try { listItemtemp = _listItems.Single((selector) => { return selector.ListItemId == userState.ToString(); }); } catch { }
      if (listItemtemp != null)
      {
        if (attachments.Descendants("Attachment").Count() > 0)
        {
          foreach (var attachment in attachments.Elements("Attachment"))
          {
            var attInLower = attachment.Value.ToLower();
            var isPicture = false;
            if (attInLower.EndsWith("jpg")) isPicture = true;
            if (attInLower.EndsWith("png")) isPicture = true;

            if (isPicture) // Add to Images List
            {
              listItemtemp.Images.Add(new KeyValuePair<string, Uri>(attachment.Value.Substring(attachment.Value.LastIndexOf('/') + 1),
                                                                  new Uri(attachment.Value)));
            }
            else // Add to Attachments List
              listItemtemp.Attachments.Add(new KeyValuePair<string, Uri>(attachment.Value.Substring(attachment.Value.LastIndexOf('/') + 1),
                                                                      new Uri(attachment.Value)));

          }
        }
        else
        {
          listItemtemp.Attachments.Add(new KeyValuePair<string, Uri>("None", null));
        }
        listItemtemp.AttachmentsClientCompleted = true;
      }
    }
    #endregion

    /// <summary>
    /// Shows only the list items whose ids are given.
    /// </summary>
    /// <param name="filterIds">The ids of the items to show. Ids starting with an underscore are matched against the list item id, all others against the id column.</param>
    public void FindItemByValue(string[] filterIds)
    {
      // The result follows the order of filterIds. Ids that match no item are skipped, and an id
      // given twice adds its item twice. Single throws if two items share a matching id. With no
      // items loaded, the current view is left as it is, but it is still made visible.
      if (_listItems.Count > 0)
      {
        PagedCollectionView view = this.DataContext as PagedCollectionView;
        ObservableCollection<ListItemDetail> newListItems = new ObservableCollection<ListItemDetail>();
        foreach (var id in filterIds)
        {
          //Find the item associated with a specified value.
          if (id.StartsWith("_"))
          {
            if (_listItems.Any(item => item.ListItemId == id))
            {
              var needListItem = _listItems.Single(item => item.ListItemId == id);
              newListItems.Add(needListItem);
            }
          }
          else
          {
            if (_listItems.Any(item => item.Id == id))
            {
              var needListItem = _listItems.Single(item => item.Id == id);
              newListItems.Add(needListItem);
            }
          }
        }
        view = new PagedCollectionView(newListItems);
        DataContext = view;
      }
      if(_isItemizedView)
        DetailItemsItemizedView.Visibility = Visibility.Visible; 
      else 
        DetailItemsTabularView.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Entries in p are split with empty parts removed, but multiURL is split without removing
    /// them, so the two are paired by index. multiURL must have at least as many parts as p has
    /// non-empty entries, or the index runs out of range.
    /// </summary>
    private void SetupEmbeddedListColumns(string p, string webUrl, string multiURL)
    {
      if (!string.IsNullOrEmpty(p))
      {
        String[] emCol = p.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        String[] multiURLs = multiURL.Split("|".ToCharArray());
        for (int x = 0; x < emCol.Count(); x++)
        {
          var value = emCol[x];
          var url = multiURLs[x];
          EmbeddedListColumns.Add(new EmbeddedListColumn(value, webUrl, url)
          {
            EmbeddedListHeight = EmbeddedListHeight,
            EmbeddedListColumnWidth = EmbeddedListColumnWidth
          });
        }
      }
    }

    /// <summary>
    /// Within AddItems, the column is still unused when this is called, so each record gets a fresh
    /// copy that carries its own ValueToMatch. A column already marked Used is returned itself.
    /// </summary>
    private EmbeddedListColumn SetUpColumn(EmbeddedListColumn ecol, string val)
    {
      EmbeddedListColumn toCreate = null;
      if (ecol.Used) return ecol;
      if (ecol != null)
      {
        toCreate = new EmbeddedListColumn(ecol)
                                          {
                                            EmbeddedListHeight = EmbeddedListHeight,
                                            EmbeddedListColumnWidth = EmbeddedListColumnWidth
                                          };
        toCreate.ValueToMatch = val;
      }
      return toCreate;
    }
    
    #region Private Variables
    int _attachmentImageSize = 0;
    double _viewerHeight = 0;
    /// <summary>
    /// With the default 0, the title limit in AddItems is 0, so the width must be set before items
    /// are added.
    /// </summary>
    double _viewerWidth = 0;
    bool _isDataPagerVisible;
    bool _isTitleVisible;
    string _itemTitle;
    List<string> _columns;
    string _idColumnName;
    bool _showListDataOnInit;
    string _listName ;
    List<string> _multiUrlColumns;
    Color _titleBarGradientStop0;
    Color _titleBarGradientStop1;
    Color _titleBarFontColor;
    bool _isItemizedView;
    string _embeddedUrlColumn;
    #endregion
  }
}
