/*
 * Defines a SharePoint web part whose settings are mostly delimited strings that describe columns,
 * embedded lists, document libraries and styling, all stored with shared personalization scope.
 * Two computed properties read those strings and replace list and view names with view IDs looked
 * up in the current SharePoint web, emitting strings in a similar delimited shape.
 * PropertiesInitialized runs four validators that append HTML-formatted messages to one shared
 * builder and throws a single exception if any message was added. When validation passes, it sets
 * a 400-pixel default width and height. A legacy personalization value named "Fields" is migrated
 * into Columns on load and then marked dirty during OnInit.
 */
namespace VALLEMEX.WebParts
{
   using System;
   using System.Collections;
   using System.ComponentModel;
   using System.Text;
   using System.Web.UI;
   using System.Web.UI.WebControls;
   using System.Web.UI.WebControls.WebParts;
   using Microsoft.SharePoint;

   public class ListItemViewerWebPart : DataWebPart, IVersioningPersonalizable
   {
      /// <summary>
      /// Set when Load migrates a legacy value, and cleared in OnInit once the personalization has
      /// been marked dirty.
      /// </summary>
      private bool m_dirty = false;

      #region IVersioningPersonalizable Members

      /// <summary>
      /// Receives personalization entries that match no current property; only a key of exactly
      /// "Fields" is used, and its value replaces Columns. With several such keys the last "Fields"
      /// entry enumerated wins.
      /// </summary>
      void IVersioningPersonalizable.Load(IDictionary unknownProperties)
      {
         if (unknownProperties == null)
            return;
         foreach (DictionaryEntry property in unknownProperties)
            if (property.Key.ToString() == "Fields")
            {
               this.Columns = property.Value.ToString();
               this.m_dirty = true;
            }
      }

      #endregion

      #region Overides
      protected override void OnInit(EventArgs e)
      {
         base.OnInit(e);
         // The flag is consumed only when PageWebParts is non-null, so on a request where that is
         // null the flag stays set and the work is retried on a later OnInit.
         if (this.m_dirty && null != this.PageWebParts)
         {
            // Marks the migrated Columns value for saving so that the legacy "Fields" entry does
            // not need to be migrated again on later loads.
            this.SetPersonalizationDirty();
            this.m_dirty = false;
         }
      }
      #endregion

      #region WebPart Properties
      /// <summary>
      /// Backing field for Columns. Its value is treated as one string: the embedded list validator
      /// does substring tests against it rather than splitting it into names.
      /// </summary>
      private string cols;
      [Category("List Item Viewer - Required"),
      WebBrowsable(true),
      WebDisplayName("Columns"),
      WebDescription("Semicolon-delimited column names"),
      Personalizable(PersonalizationScope.Shared),
      InitializationParameterName("fields", InitializationParameterData.SharepointListField, "WebUrl", "List")]
      public string Columns
      {
         get { return this.cols; }
         set { this.cols = value; }
      }

      /// <summary>
      /// Logical Option: Automatically Load List Data
      /// </summary>
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      WebDisplayName("Automatically load list data"),
      WebDescription("Automatically Load the data from the list"),
      Personalizable(PersonalizationScope.Shared),
      InitializationParameterName("autoLoadListData")]
      public bool AutoLoadListData
      {
         get
         {
            return this._autoLoadListData;
         }
         set
         {
            this._autoLoadListData = value;
         }
      }

      /// <summary>
      /// Backing field for TitleColumn.
      /// </summary>
      private string cs;
      /// <summary>
      /// Optional Custom Title Column Name
      /// </summary>
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      WebDisplayName("Title Column Name"),
      WebDescription("SharePoint Column Name to show in the TitleBar"),
      Personalizable(PersonalizationScope.Shared),
      InitializationParameterName("titleColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
      public string TitleColumn
      {
         get { return this.cs; }
         set { this.cs = value; }
      }

      /// <summary>
      /// Backing field for EmbeddedListColumns, whose groups are separated by "|" and whose items
      /// within a group are separated by ";". The last item of each group is expected as
      /// List.View.Field.
      /// </summary>
      private string em;
      /// <summary>
      /// Optional Custom Embedded List(s) Column Names.
      /// </summary>
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      WebDisplayName("Embedded List Columns"),
      WebDescription("Embedded List Columns"),
      Personalizable(PersonalizationScope.Shared),
      InitializationParameterName("embeddedListColumns")]
      public string EmbeddedListColumns
      {
         get { return this.em; }
         set { this.em = value; }
      }


      /// <summary>
      /// Builds the same grouped string as EmbeddedListColumns, but replaces each List.View.Field
      /// item with "List;viewId;Field". Example: "A;B;Docs.AllItems.Title|C;Tasks.Open.Name"
      /// becomes "A;B;Docs;{id};Title|C;Tasks;{id};Name|", and every group, including the last,
      /// ends with "|".
      /// </summary>
      [InitializationParameterName("embeddedListColumnsViewIDs")]
      protected string EmbeddedListViewIDs
      {
         get
         {
            // WebPartWebUrl is only tested for emptiness here; the lookups below always use
            // SPContext.Current.Web.
            if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(this.EmbeddedListColumns))
               return string.Empty;
            else
            {
               StringBuilder sb = new StringBuilder();

               string[] parts = this.EmbeddedListColumns.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

               foreach (string part in parts)
               {
                  // Because empty entries are removed, a doubled ";" does not produce an empty
                  // item, and items never shift position.
                  string[] data = part.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                  for (int i = 0; i < data.Length; i++)
                  {
                     // Any item containing a dot is read as three dot-separated parts. An item
                     // with fewer parts fails on the index access, and a missing list or view
                     // fails in the SharePoint collection lookup.
                     if (data[i].Contains("."))
                     {
                        string[] nameViewField = data[i].Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                        sb.Append(string.Format("{0};{1};{2}", nameViewField[0], SPContext.Current.Web.Lists[nameViewField[0]].Views[nameViewField[1]].ID.ToString(), nameViewField[2]));
                     }
                     else
                        sb.Append(data[i]);
                     // The last item of a group closes it with "|" and the other items are
                     // followed by ";", so the output keeps the input's grouping.
                     if (i == (data.Length - 1))
                        sb.Append("|");
                     else
                        sb.Append(";");
                  }
               }
               return sb.ToString();
            }
         }
      }

      /// <summary>
      /// Backing field for EmbeddedUrlColumns. The validator expects it to hold one "|"-separated
      /// group for each group in EmbeddedListColumns.
      /// </summary>
      private string ursc;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      WebDisplayName("Embedded List URL Columns"),
      WebDescription("A semi-colon list of SharePoint Column names in the Embedded List whom are formatted as 'Display Value;URL|'."),
      Personalizable(PersonalizationScope.Shared),
      InitializationParameterName("embeddedUrlColumns")]
      public string EmbeddedUrlColumns
      {
         get { return this.ursc; }
         set { this.ursc = value; }
      }

      /// <summary>
      /// Optional Custom Embedded List(s) Height
      /// </summary>
      private string eh;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      WebDisplayName("Embedded List Height"),
      WebDescription("Height of Embedded List"),
      Personalizable(PersonalizationScope.Shared),
      InitializationParameterName("embeddedListHeight")]
      public string EmbeddedListHeight
      {
         get { return this.eh; }
         set { this.eh = value; }
      }

      /// <summary>
      /// Optional Custom Embedded List(s) Maximum Column Width
      /// </summary>
      private string ew;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      WebDisplayName("Embedded List Maximum Column Width"),
      WebDescription("Width of Embedded List Columns"),
      Personalizable(PersonalizationScope.Shared),
      InitializationParameterName("embeddedListColumnWidth")]
      public string EmbeddedListColumnWidth
      {
         get { return this.ew; }
         set { this.ew = value; }
      }

      /// <summary>
      /// Document Library(s) with List View(s) Names and Optional Custom Document Association Columns
      /// </summary>
      private string dlnv;
      /// <summary>
      /// Backing field for DocumentLibraryNameViewAssociation, expected as
      /// "Library.View.Associations" groups joined by "|". The associations part is ";"-separated
      /// and must contain no dots.
      /// </summary>
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      WebDisplayName("Document Library"),
      WebDescription("Document Library"),
      Personalizable(PersonalizationScope.Shared),
      InitializationParameterName("documentLibraryNameViewAssociation")]
      public string DocumentLibraryNameViewAssociation
      {
         get { return this.dlnv; }
         set { this.dlnv = value; }
      }


      /// <summary>
      /// Splits on both "." and "|" and reads tokens in threes. Example:
      /// "Docs.AllItems.Tag;Col|Pics.Grid.X;Y" gives
      /// ["Docs","AllItems","Tag;Col","Pics","Grid","X;Y"], which becomes
      /// "Docs.{id}.Tag;Col|Pics.{id}.X;Y" after the trailing "|" is trimmed.
      /// </summary>
      [InitializationParameterName("documentLibraryNameViewIdAssociation")]
      protected string DocumentLibraryNameViewIdAssociation
      {
         get
         {
            if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(this.DocumentLibraryNameViewAssociation))
               return string.Empty;
            else
            {
               StringBuilder sb = new StringBuilder();

               // Empty tokens are dropped, so a stray "." or "|" shifts the grouping by three. A
               // token count that is not a multiple of three fails on i + 1 or i + 2, a case
               // IsDocumentsLibraryValid reports separately.
               string[] docLibNameViewName = this.DocumentLibraryNameViewAssociation.Split(".|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

               for (int i = 0; i < docLibNameViewName.Length; i += 3)
               {
                  string docLibName = docLibNameViewName[i];
                  string viewName = docLibNameViewName[i + 1];
                  string associationCols = docLibNameViewName[i + 2];

                  if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(docLibName) || string.IsNullOrEmpty(viewName)) { }
                  else
                     sb.Append(string.Format("{0}.{1}.{2}|", docLibName, SPContext.Current.Web.Lists[docLibName].Views[viewName].ID.ToString(), associationCols));
               }
               // Each group is written with a trailing "|", so trimming removes the final
               // separator. It also removes any "|" at the start of the result.
               return sb.ToString().Trim("|".ToCharArray());
            }
         }
      }

      /// <summary>
      /// Optional Custom Image Thumbnail Width and Height in Document Library
      /// </summary>
      private string imageSize;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      Personalizable(PersonalizationScope.Shared),
      WebDisplayName("Image Thumbnail Size"),
      InitializationParameterName("imageSize")]
      public string ImageSize
      {
         get { return this.imageSize; }
         set { this.imageSize = value; }
      }

      /// <summary>
      /// Optional Custom URL Columns Names.
      /// </summary>
      private string urlColumns;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      Personalizable(PersonalizationScope.Shared),
      WebDisplayName("URL Columns"),
      WebDescription("A semi-colon list of SharePoint Column names whom are formatted as 'Display Value;URL|'."),
      InitializationParameterName("urlColumns", InitializationParameterData.SharepointListField, "WebUrl", "List")]
      public string UrlColumns
      {
         get { return this.urlColumns; }
         set { this.urlColumns = value; }
      }

      /// <summary>
      /// Optional Logical Option: Details Window Tabular or Itemized View.
      /// </summary>
      private HotSpotDetailsDataViewType detailsDataView;

      /// <summary>
      /// Itemized has the value 0, so an unset detailsDataView field means Itemized.
      /// </summary>
      public enum HotSpotDetailsDataViewType
      {
         Itemized = 0,
         Tabular = 1
      }
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      Personalizable(PersonalizationScope.Shared),
      WebDisplayName("Data View"),
      WebDescription("Details Window data view"),
      InitializationParameterName("detailsDataView")]
      public HotSpotDetailsDataViewType DetailsDataView
      {
         get { return this.detailsDataView; }
         set { this.detailsDataView = value; }
      }

      /// <summary>
      /// Web Part Border Color as Name, Hexidecimal, or Descriptive name
      /// </summary>
      private string webPartBorderColor;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      Personalizable(PersonalizationScope.Shared),
      WebDisplayName("Border Color"),
      InitializationParameterName("webPartBorderColor")]
      public string WebPartBorderColor
      {
         get { return this.webPartBorderColor; }
         set { this.webPartBorderColor = value; }
      }

      /// <summary>
      /// Web Part Border Thickness
      /// </summary>
      private string webPartBorderThickness;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      Personalizable(PersonalizationScope.Shared),
      WebDisplayName("Border Thickness"),
      InitializationParameterName("webPartBorderThickness")]
      public string WebPartBorderThickness
      {
         get { return this.webPartBorderThickness; }
         set { this.webPartBorderThickness = value; }
      }

      /// <summary>
      /// Title Bar Background Color and Optional Linear Gradients
      /// </summary>
      private string titleBarBackgroundColors;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      Personalizable(PersonalizationScope.Shared),
      WebDisplayName("Title Bar Background Color(s)"),
      WebDescription("A single color or semi-colon list of colors to set the Title Bar background."),
      InitializationParameterName("titleBarBackgroundColors")]
      public string TitleBarBackgroundColors
      {
         get { return this.titleBarBackgroundColors; }
         set { this.titleBarBackgroundColors = value; }
      }

      /// <summary>
      /// Title Bar Font Color As string, Name, Hexidecimal, or Descriptive
      /// </summary>
      private string titleBarFontColor;
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
      Personalizable(PersonalizationScope.Shared),
      WebDisplayName("Title Bar Font Color"),
      WebDescription("The color of the Title Bar."),
      InitializationParameterName("titleBarFontColor")]
      public string TitleBarFontColors
      {
         get { return this.titleBarFontColor; }
         set { this.titleBarFontColor = value; }
      }
      #endregion

      #region Extended Validation Implementation
      /// <summary>
      /// Reads base.PropertiesInitialized first, then checks border thickness, image size, embedded
      /// lists and document libraries in that order. The validators share
      /// PropertiesInitializedExceptionBuilder, so one thrown exception reports every problem
      /// together as HTML fragments.
      /// </summary>
      protected override bool PropertiesInitialized
      {
         get
         {
            bool propsInited = base.PropertiesInitialized;

            this.IsWebPartBorderThicknessValid(this.PropertiesInitializedExceptionBuilder);
            this.IsOptionalImageSizeValid(this.PropertiesInitializedExceptionBuilder);
            this.IsEmbeddedListValid(this.PropertiesInitializedExceptionBuilder);
            this.IsDocumentsLibraryValid(this.PropertiesInitializedExceptionBuilder);

            // Any validation message stops this getter, so the width and height defaults below are
            // applied only when every check passes.
            if (this.PropertiesInitializedExceptionBuilder.Length > 0)
            {
               throw new Exception(this.PropertiesInitializedExceptionBuilder.ToString());
            }

            // new Unit(400) is 400 pixels. It is applied only to a dimension that is still empty,
            // so a configured size is kept.
            if (this.Width.IsEmpty)
               this.Width = new Unit(400);

            if (this.Height.IsEmpty)
               this.Height = new Unit(400);

            return propsInited;
         }
      }


      /// <summary>
      /// if the embeddedListColumns is populated then verify that the embeddedUrlColumns cardinality equals, the embeddedListColumns fields exist in the columns property, proper syntax and the embedded views exist in the lists. 
      /// </summary>
      private void IsEmbeddedListValid(StringBuilder exceptionBuilder)
      {
         try
         {
            // A null or empty setting yields zero groups, so the loop below does nothing. Trailing
            // "|" characters are ignored because empty entries are removed.
            string[] multiListParts = string.IsNullOrEmpty(this.EmbeddedListColumns) ? new string[0] : this.EmbeddedListColumns.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // This split keeps empty entries, so a trailing "|" counts as a group. For example,
            // "U1|" gives two groups, and with one embedded list group the cardinality message is
            // added.
            string[] urlColumnNameParts = string.IsNullOrEmpty(this.EmbeddedUrlColumns) ? new string[0] : this.EmbeddedUrlColumns.Split("|".ToCharArray(), StringSplitOptions.None);

            // The group counts are compared only when URL columns are configured, so leaving
            // EmbeddedUrlColumns empty is always accepted.
            if ((multiListParts.Length != urlColumnNameParts.Length) && (urlColumnNameParts.Length > 0))
               exceptionBuilder.Append(string.Format("<br><strong>The cardinality of Embedded List property and EmbeddedURL property must be equal."));

            foreach (string multiListPart in multiListParts)
            {
               // A group with three items is read as display field, master field and
               // List.View.Field. A group with two items omits the master field. Groups with any
               // other item count are not checked at all.
               string[] values = multiListPart.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

               // +Hyperlink;+Title;+Content_x0020_Type.Content_x0020_Type.Title
               if (values.Length == 3)
               {
                  // Contains is a substring test on the whole Columns string, so a name that
                  // appears inside another column name also passes. If Columns is null, this
                  // throws, and the catch below reports the generic syntax message instead.
                  if (!this.Columns.Contains(values[0]))
                  {
                     exceptionBuilder.Append(string.Format("<br><strong>The Embedded List property requires {0} exist in Columns.", values[0]));
                  }
                  if (!this.Columns.Contains(values[1]))
                  {
                     exceptionBuilder.Append(string.Format("<br><strong>The Embedded List property requires {0} exist in Columns.", values[1]));
                  }
                  string[] listParts = values[2].Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                  // An empty branch is used so that only the missing-view case adds a message. A
                  // list or view name that SharePoint cannot resolve usually throws inside the
                  // lookup and lands in the catch instead.
                  if (null != SPContext.Current.Web.Lists[listParts[0]].Views[listParts[1]]) { }
                  else
                  {
                     exceptionBuilder.Append(string.Format("<br><strong>The Embedded List property requires View {0} exist in List {1}.", listParts[1], listParts[0]));
                  }
               }
               // +Hyperlink;Content_x0020_Type.Content_x0020_Type.Title
               else if (values.Length == 2)
               {
                  if (!this.Columns.Contains(values[0]))
                  {
                     exceptionBuilder.Append(string.Format("<br><strong>The Embedded List property requires {0} exist in Columns.", values[0]));
                  }
                  string[] listParts = values[1].Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                  if (null != SPContext.Current.Web.Lists[listParts[0]].Views[listParts[1]]) { }
                  else
                  {
                     exceptionBuilder.Append(string.Format("<br><strong>The Embedded List property requires View {0} exist in List {1}.", listParts[1], listParts[0]));
                  }
               }
            }
         }
         catch
         {
            // Any exception in the method, including a List.View part with fewer than two
            // dot-separated parts, produces this one syntax message. Messages appended before the
            // exception are kept.
            exceptionBuilder.Append("<br><strong>The Embedded List property requires FieldPlace;MasterListField;MultiListName.MultiListViewName.MultiListField.</strong>");
         }
      }

      /// <summary>
      /// if the documentLibraryNameViewAssociations is populated then verify the syntax, that the view exists in the library and that the association fields exist in the view.
      /// </summary>
      private void IsDocumentsLibraryValid(StringBuilder exceptionBuilder)
      {
         try
         {
            if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(this.DocumentLibraryNameViewAssociation))
               return;

            // Uses the same "." and "|" tokenizing as DocumentLibraryNameViewIdAssociation, so
            // both read the same groups of three.
            string[] values = this.DocumentLibraryNameViewAssociation.Split(".|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < values.Length; i += 3)
            {
               // A final incomplete group is reported here, before the index access that would
               // throw in the ID-building property.
               if (values.Length < i + 3)
               {
                  exceptionBuilder.Append(string.Format("<br><strong>The Documents Library property requires DocLibName.DocLibView.DocLibTagAssociations."));
                  continue;
               }

               string docLibName = values[i];
               string docLibView = values[i + 1];
               // Associations are read as pairs, and only the first item of each pair is checked.
               // For example, "Tag;Col;Other;X" checks "Tag" and "Other".
               string[] docLibTagAssociations = values[i + 2].Split(";".ToCharArray());

               if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(docLibName) || string.IsNullOrEmpty(docLibView)) { continue; }

               SPView view = SPContext.Current.Web.Lists[docLibName].Views[docLibView];

               if (null != view)
               {
                  for (int j = 0; j < docLibTagAssociations.Length; j += 2)
                  {
                     // Spaces are replaced with "_x0020_", the encoding SharePoint uses for a
                     // space in internal field names, before testing the view's fields.
                     if (!view.ViewFields.Exists(docLibTagAssociations[j].Replace(" ", "_x0020_")))
                     {
                        exceptionBuilder.Append(string.Format("<br><strong>The Documents Library \"{0}\" does not contain field \"{1}\"", docLibName, docLibTagAssociations[j]));
                     }
                  }
               }
               else
               {
                  // This runs only if the Views lookup returns null rather than throwing. A lookup
                  // that throws is reported by the catch below.
                  exceptionBuilder.Append(string.Format("<br><strong>The Documents Library property requires View {0} exist in List {1}.", docLibView, docLibName));
               }
            }
         }
         catch
         {
            exceptionBuilder.Append("<br><strong>The Documents Library property requires DocLibName.DocLibView.DocLibTagAssociations.</strong>");
         }
      }

      /// <summary>
      /// If the web part border thickness is populated, the value must be a non-negative number.
      /// </summary>
      private void IsWebPartBorderThicknessValid(StringBuilder exceptionBuilder)
      {
         try
         {
            if (this.WebPartBorderThickness != null && this.WebPartBorderThickness.Length > 0)
            {
               if (Convert.ToDouble(this.WebPartBorderThickness) < 0)
               {
                  exceptionBuilder.Append("<br><strong>The Border Thickness property must be greater then 0.</strong>");
               }
            }
         }
         catch
         {
            exceptionBuilder.Append("<br><strong>The Border Thickness property requires a numeric value.</strong>");
         }
      }

      /// <summary>
      /// If the image size is populated, the value must be a non-negative number.
      /// </summary>
      private void IsOptionalImageSizeValid(StringBuilder exceptionBuilder)
      {
         try
         {
            if (this.ImageSize != null && this.ImageSize.Length > 0)
            {
               // Parses the value with the same rule as border thickness, so "0" and "12.5" are
               // accepted and "-1" adds the range message.
               if (Convert.ToDouble(this.ImageSize) < 0)
               {
                  exceptionBuilder.Append("<br><strong>The Image Thumbnail Size property must be greater then 0.</strong>");
               }
            }
         }
         catch
         {
            exceptionBuilder.Append("<br><strong>The Image Thumbnail Size property requires a numeric value.</strong>");
         }
      }
      #endregion

      /// <summary>
      /// Name of the Silverlight package returned to the DataWebPart base.
      /// </summary>
      protected override string XapFilename
      {
         get
         {
            return "vallemex.webparts.listitemviewerwebpart.xap";
         }
      }

      /// <summary>
      /// Fixed identifier for this web part, returned to the base class.
      /// </summary>
      protected override string WebPartName
      {
         get
         {
            return "ListItemViewer";
         }
      }

      /// <summary>
      /// Always true, which asks the base class for the selected-item-changed event.
      /// </summary>
      protected override bool RequiresSelectedItemChangedEvent
      {
         get { return true; }
      }

      /// <summary>
      /// Defaults to true, so AutoLoadListData is on until a personalization value sets it to
      /// false.
      /// </summary>
      private bool _autoLoadListData = true;
      /// <summary>
      /// Defaults to true, so the data pager bar is shown unless personalization turns it off.
      /// </summary>
      private bool _isDataPagerBarVisible = true;

      /// <summary>
      /// Logical Option: Show Data Pager Bar in Web Part
      /// </summary>
      [Category("List Item Viewer - Optional"),
      WebBrowsable(true),
        WebDisplayName("Show data navigation bar"),
        WebDescription("Show the data navigation bar"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("isDataPagerBarVisible")]
      public bool IsDataPagerBarVisible
      {
         get
         {
            return this._isDataPagerBarVisible;
         }
         set
         {
            this._isDataPagerBarVisible = value;
         }
      }
   }
}
