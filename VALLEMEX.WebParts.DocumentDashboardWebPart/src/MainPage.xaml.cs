/*
 * Builds a Silverlight dashboard that cross-tabulates SharePoint documents, with one chosen
 * field's values as grid rows and another's as grid columns. PopulateGrid stores the client, the
 * document XML elements and the filter and column-type tables. It then queues InitializeComboBoxes
 * followed by CreateDocumentsList. CreateDocumentsList rebuilds the shared
 * DocumentItemsData.DocumentItems list, adding one entry per document per row/column value pair
 * plus placeholder entries for folders and lookup values. After any lookup source lists have been
 * fetched asynchronously, UpdateGrid groups those entries into rows and generates one
 * XAML-templated grid column per column-header value. Every filter combo change repeats the
 * CreateDocumentsList → UpdateGrid pass.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Browser;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows.Data;
using System.Text.RegularExpressions;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
	public partial class MainPage : UserControl
    {
        #region declarations

        /// <summary>
        /// Date filter labels; the same strings fill CmbDateFilter and are matched in UpdateGrid's
        /// switch, so a label change must stay in step with both.
        /// </summary>
        private const string c_dateAll = "All";
        private const string c_dateLastWeek = "Last Week";
        private const string c_dateLastMonth = "Last Month";
        private const string c_dateLastYear = "Last Year";

        /// <summary>
        /// Display filter labels; UpdateGrid compares CmbDisplayFilter's selection against
        /// c_modifiedDate to choose the date or user converter for cell text.
        /// </summary>
        private const string c_modifiedDate = "Date Modified";
        private const string c_modifiedUser = "User Modified";

        /// <summary>
        /// Tags passed to CreateDocuments and GetFilterFolderValue that say whether the array or
        /// folder value goes into the row header or the column header.
        /// </summary>
        private const string c_row = "row";
        private const string c_column = "column";

        /// <summary>
        /// Column type names, looked up in _dctColumnTypes, that make CreateDocumentsList split a
        /// field value into several header values instead of using it whole.
        /// </summary>
        private const string c_lookupMulti = "LookupMulti";
        private const string c_multiChoice = "MultiChoice";
        private const string c_taxonomyFieldTypeMulti = "TaxonomyFieldTypeMulti";

		private readonly XmlConverter _converter = new XmlConverter();
		private SharepointClient _client;
		private XElement _clientResults;
		/// <summary>
		/// Document elements read by CreateDocumentsList; each one must carry the chosen field
		/// attributes plus ID, FileRef, Modified, Editor, _UIVersionString and FileSizeDisplay,
		/// because the code reads .Value with no null check.
		/// </summary>
		private IEnumerable<XElement> _clientDocData;

        /// <summary>
        /// Lookup fields whose full value set is fetched from a source list, and multichoice fields
        /// whose FieldLookupValues (";#"-separated) are added as headers even when no document uses
        /// them.
        /// </summary>
        private List<FilterLookupItem> _filterLookupList = new List<FilterLookupItem>();
        private List<FilterMultiChoiceItem> _filterMultiChoiceList = new List<FilterMultiChoiceItem>();
        /// <summary>
        /// Maps field key to type name; a missing key yields a null type, which is treated as
        /// single-valued.
        /// </summary>
        private Dictionary<string, string> _dctColumnTypes;
        /// <summary>
        /// Lookup descriptors for the current column and row fields; the completion handlers read
        /// them and null one out to stop the two requests from calling each other in a loop.
        /// </summary>
        private FilterLookupItem _lookupHeaderColumn = null;
        private FilterLookupItem _lookupHeaderRow = null;
        /// <summary>
        /// Folder paths seeded as header entries when FileRef is chosen as the row or column field.
        /// </summary>
        private List<string> _folderList = null;

        #endregion

        #region custom methods

        public MainPage()
		{
			InitializeComponent();
            // Nothing is built until the control is loaded; the grid itself waits for
            // PopulateGrid.
            Loaded += new RoutedEventHandler(MainPage_Loaded);
		}

		void MainPage_Loaded(object sender, RoutedEventArgs e)
		{
            SetupSharePointLinks();
		}

        /// <summary>
        /// Binds three navigation links, with Folder View added only when an explorer path is
        /// configured, to grdSharePointListLinks through its DataContext.
        /// </summary>
        private void SetupSharePointLinks()
        {
            List<SharePointLinks> oSharePointLinks = new List<SharePointLinks>();

            if (WebPartProperties.ExplorerViewPath != "")
            {
                string sLink = WebPartProperties.ExplorerViewPath;

                // Makes the explorer path relative to the site by dropping the RelativePath prefix
                // before it is appended to SiteUrl.
                if (sLink.StartsWith(WebPartProperties.RelativePath))
                {
                    sLink = sLink.Remove(0, WebPartProperties.RelativePath.Count());
                }

                oSharePointLinks.Add(new SharePointLinks
                {
                    Name = "Folder View",
                    Url = string.Format(WebPartProperties.SiteUrl + "/" + sLink)
                });
            }

            oSharePointLinks.Add(new SharePointLinks
            {
                Name = "Library View",
                Url = string.Format("{0}/{1}/Forms/AllItems.aspx", WebPartProperties.SiteUrl, WebPartProperties.ListName)
            });
            oSharePointLinks.Add(new SharePointLinks
            {
                Name = "View Other Lists",
                Url = string.Format("{0}/_layouts/viewlsts.aspx", WebPartProperties.SiteUrl)
            }
             );

            grdSharePointListLinks.DataContext = oSharePointLinks;
        }

        /// <summary>
        /// Entry point that receives all data. The dFilterTypes Key is used as the XML attribute
        /// name read from each document, and its Value is the text shown, matched against the
        /// configured defaults and the literal "Folders".
        /// </summary>
        public void PopulateGrid(XElement clientResults, IEnumerable<XElement> data, Dictionary<string, string> dFilterTypes, Dictionary<string, string> dColumnTypes,
            SharepointClient sharePointClient, List<FilterLookupItem> filterLookupList, List<string> FolderList, List<FilterMultiChoiceItem> filterMultiChoiceList)
        {
            _client = sharePointClient;
            _clientResults = clientResults;
            _clientDocData = data;

            CmbColumnFilter.ItemsSource = dFilterTypes.ToList();
            CmbColumnFilter.DisplayMemberPath = "Value";
            // Sizes the combo to its longest display name; 31 is added on top of the measured text
            // width.
            CmbColumnFilter.Width = CalculateWidthOfComboBoxForFilterTypes(CmbColumnFilter.FontSize, CmbColumnFilter.FontFamily.Source, dFilterTypes) + 31;

            _dctColumnTypes = dColumnTypes;


            CmbRowFilter.ItemsSource = dFilterTypes.ToList();
            CmbRowFilter.DisplayMemberPath = "Value";
            CmbRowFilter.Width = CalculateWidthOfComboBoxForFilterTypes(CmbRowFilter.FontSize, CmbRowFilter.FontFamily.Source, dFilterTypes) + 31;

            _filterLookupList = filterLookupList;
            _filterMultiChoiceList = filterMultiChoiceList;
            _folderList = FolderList;
            // Both calls are queued in this order, so InitializeComboBoxes sets the combo
            // selections before CreateDocumentsList unboxes SelectedItem; unboxing a null
            // selection to KeyValuePair would throw.
            Dispatcher.BeginInvoke(() =>
            {
                InitializeComboBoxes();
            });
            Dispatcher.BeginInvoke(() =>
            {
                CreateDocumentsList();
            });
        }

        /// <summary>
        /// Turns DocumentItemsData.DocumentItems into the grid. It takes rows from the
        /// date-filtered group query, builds the column header list from the entries' column
        /// values, then creates one templated column per header and binds the rows as ItemsSource.
        /// </summary>
        public void UpdateGrid()
        {
            List<FilterGroupItem> lstFilteredItems = new List<FilterGroupItem>();
            List<KeyValuePair<string, string>> dctGridDisplayInfo = new List<KeyValuePair<string, string>>();

            //sort documents based on user date selection
            switch (Convert.ToString(CmbDateFilter.SelectedItem))
            {
                case c_dateAll:
                    lstFilteredItems = LinqQueries.queryGroupByColumnFolderAllDates();
                    break;
                case c_dateLastWeek:
                    lstFilteredItems = LinqQueries.queryGroupByColumnFolderLastWeek();
                    break;
                case c_dateLastMonth:
                    lstFilteredItems = LinqQueries.queryGroupByColumnFolderLastMonth();
                    break;
                case c_dateLastYear:
                    lstFilteredItems = LinqQueries.queryGroupByColumnFolderLastYear();
                    break;
            }

            //update item list based on row header value
            foreach (FilterMultiChoiceItem multiChoiceItem in _filterMultiChoiceList)
            {
                if (((KeyValuePair<string, string>)CmbRowFilter.SelectedItem).Key == multiChoiceItem.FieldName)
                {
                    string[] allLookupValues = Regex.Split(multiChoiceItem.FieldLookupValues, ";#");

                    for (int x = 0; x < allLookupValues.Length; x++)
                    {
                        // A placeholder row is added only for a choice not already present;
                        // SingleOrDefault throws if two existing rows share the value.
                        if (lstFilteredItems.SingleOrDefault(f => f.Value == allLookupValues[x]) == null)
                        {
                            lstFilteredItems.Add(new FilterGroupItem(allLookupValues[x], "", System.DateTime.Now, "", "", ""));
                        }
                    }
                    lstFilteredItems = lstFilteredItems.OrderBy(x => x.Value).ToList();
                    FilterGroupItem lstBlank = null;
                    lstBlank = lstFilteredItems.SingleOrDefault(i => i.Value == "(blank)");
                    if (lstBlank != null)
                    {
                        lstFilteredItems.Remove(lstBlank);
                        lstFilteredItems.Add(lstBlank);
                    }
                }
            }

            //set up the headers
            var groupedItems = DocumentItemsData.DocumentItems.GroupBy(d => d.ColumnHeaderValue);
            bool boolBlank = false;
            bool boolList = false;
            var columnItems = groupedItems.Where(i => i.Key == "(blank)");
            if (columnItems.Count() > 0) boolBlank = true;
            columnItems = groupedItems.Where(i => i.Key == WebPartProperties.ListName);
            if (columnItems.Count() > 0) boolList = true;
            columnItems = groupedItems.Where(i => i.Key != "(blank)" && i.Key != WebPartProperties.ListName && !string.IsNullOrEmpty(i.Key));

            foreach (var item in columnItems)
            {
                // The pair's Value is the header with spaces removed, and it is the sort key. For
                // example, "Sales Plan" sorts as "SalesPlan".
                dctGridDisplayInfo.Add(new KeyValuePair<string, string>(item.Key, item.Key.Replace(" ", "")));
            }

            //modify headers based on user lookup selection
            foreach (FilterMultiChoiceItem i in _filterMultiChoiceList)
            {
                // When the column field is multichoice, every declared choice becomes a column,
                // mirroring the row handling above.
                if (((KeyValuePair<string, string>)CmbColumnFilter.SelectedItem).Key == i.FieldName)
                {
                    string[] allLookupValues = Regex.Split(i.FieldLookupValues, ";#");

                    for (int x = 0; x < allLookupValues.Length; x++)
                    {
                        // A missing key makes SingleOrDefault return default(KeyValuePair), whose
                        // Key is null; that is how absence is detected.
                        if (dctGridDisplayInfo.SingleOrDefault(v => v.Key == allLookupValues[x]).Key == null)
                        {
                            dctGridDisplayInfo.Add(new KeyValuePair<string, string>(allLookupValues[x], allLookupValues[x].Replace(" ", "")));
                        }
                    }
                }
            }
            //sort the lists
            var sortedList = dctGridDisplayInfo.OrderBy(x => x.Value);
            dctGridDisplayInfo = null;
            dctGridDisplayInfo = sortedList.ToList();
            if (boolBlank)
            {
                dctGridDisplayInfo.Add(new KeyValuePair<string, string>("(blank)", "(blank)"));
            }
            // The list-name column is only shown, and only first, when columns are folders.
            if (boolList && ((KeyValuePair<string, string>)CmbColumnFilter.SelectedItem).Value == "Folders")
            {
                dctGridDisplayInfo.Insert(0, new KeyValuePair<string, string>(WebPartProperties.ListName, WebPartProperties.ListName));
            }
            //remove null header
            FilterGroupItem removeBlankRow = null;
            // Removes a row whose value is null or empty.
            removeBlankRow = lstFilteredItems.SingleOrDefault(i => string.IsNullOrEmpty(i.Value));
            if (removeBlankRow != null)lstFilteredItems.Remove(removeBlankRow);
            //if the list exists then build up the grid
            if (lstFilteredItems != null)
            {
                // All columns are regenerated each time because the header set depends on the
                // current filters.
                _dataGrid1.Columns.Clear();

                DataTemplate dt = null;
                //set up header info
                if (((KeyValuePair<string, string>)CmbRowFilter.SelectedItem).Value == "Folders")
                {
                    dt = ((DataTemplate)Resources["FilterFolderColumnCellTemplate"]);
                }
                else
                {
                    dt = ((DataTemplate)Resources["FilterColumnCellTemplate"]);
                }

                GridViewDataColumn column = new GridViewDataColumn();
                column.CellTemplate = dt;
                column.HeaderCellStyle = Resources["GridViewHeaderCellStyle1"] as Style;
                _dataGrid1.Columns.Add(column);

                //add the rest of the columns                
                foreach (KeyValuePair<string, string> k in dctGridDisplayInfo)
                {
                    // The header text is embedded in a XAML string inside a single-quoted
                    // ConverterParameter. It is first XAML-encoded, then any apostrophe is
                    // replaced by "~~apos;" so it cannot close the quoted parameter.
                    string sGridHeader = EncodeCharsForXAML.EncodeStringtoXAML(k.Key);

                    sGridHeader = sGridHeader.Replace("'", "~~apos;");
                    
                    string sBaseWeb = string.Empty;
                    // Builds the site-relative prefix without its first character and with exactly
                    // one trailing slash. For example, RelativePath "/sites/docs" gives
                    // "sites/docs/".
                    if (!WebPartProperties.RelativePath.EndsWith("/")) sBaseWeb = WebPartProperties.RelativePath.Remove(0, 1) + "/"; else sBaseWeb = WebPartProperties.RelativePath.Remove(0, 1);

                    // With folder columns, a header that starts with that prefix
                    // (case-insensitive) has it stripped. For example, "sites/docs/Shared/Reports"
                    // shows as "Shared/Reports" before FormatSharepointInternalFieldName is
                    // applied.
                    if (((KeyValuePair<string, string>)CmbColumnFilter.SelectedItem).Value == "Folders" && k.Key.ToUpper().StartsWith(sBaseWeb.ToUpper()))
                    {
                        column = new GridViewDataColumn { Header = k.Key.Remove(0, sBaseWeb.Length).FormatSharepointInternalFieldName() };
                    }
                    else
                    {
                        column = new GridViewDataColumn { Header = k.Key.FormatSharepointInternalFieldName() };
                    }

                    column.MinWidth = 80;
                    
                    string sDisplayValue = "";

                    // The cell text converter is chosen by the display filter, and the header text
                    // is passed as ConverterParameter so the converter knows which column the cell
                    // belongs to.
                    if (CmbDisplayFilter.SelectedItem.ToString() == c_modifiedDate)
                    {
                        sDisplayValue = string.Format("Text=\"{{Binding Converter={{StaticResource DocTypeConverterDisplayDate}}, ConverterParameter='{0}'}}\" Foreground=\"Blue\" "
                            , sGridHeader);
                    }
                    else
                    {
                        sDisplayValue = string.Format("Text=\"{{Binding Converter={{StaticResource DocTypeConverterDisplayUser}}, ConverterParameter='{0}'}}\" Foreground=\"Blue\" "
                            , sGridHeader);
                    }
                    // Each column gets its own DataTemplate parsed from a string so the per-column
                    // header can be baked into the bindings. The converters are declared in the
                    // template's own Grid resources so its StaticResource references resolve
                    // inside the loaded markup. The TextBlock's Tag carries
                    // DocItemTagInfoConverter output for the same column, and
                    // TextBlockClickBehaviour is attached to it.
                    dt = ((DataTemplate)(System.Windows.Markup.XamlReader.Load(
                        "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" "
                                             + "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" "
                                             + "xmlns:local=\"clr-namespace:VALLEMEX.WebParts.DocumentDashboardWebPart;assembly=VALLEMEX.WebParts.DocumentDashboardWebPart\" "
                                             + "xmlns:interactivity=\"clr-namespace:System.Windows.Interactivity;assembly=System.Windows.Interactivity\">"
                                         + "<Grid>"
                                             + "<Grid.Resources>"
                                                 + "<ResourceDictionary>"
                                                     + "<local:DocTypeConverterDisplayDate x:Key=\"DocTypeConverterDisplayDate\" />"
                                                     + "<local:DocTypeConverterDisplayUser x:Key=\"DocTypeConverterDisplayUser\" />"
                                                     + "<local:FolderUrlConverter x:Key=\"FolderUrlConverter\" />"
                                                     + "<local:DocItemTagInfoConverter x:Key=\"DocItemTagInfoConverter\" />"
                                                 + "</ResourceDictionary>"
                                             + "</Grid.Resources>"
                                             + string.Format("<HyperlinkButton "
                                                            + "IsTabStop=\"False\" "
                                                            + "NavigateUri=\"\" "
                                                            + "TargetName=\"\" "
                                                            + "HorizontalAlignment=\"Center\" "
                                                            + "VerticalAlignment=\"Center\">"
                                                            , "")
                                                 + "<TextBlock " + sDisplayValue + string.Format("Tag=\"{{Binding Converter={{StaticResource DocItemTagInfoConverter}}, ConverterParameter='{0}'}}\">", sGridHeader)
                                                    + "<interactivity:Interaction.Behaviors>"
                                                        + "<local:TextBlockClickBehaviour/>"
                                                    + "</interactivity:Interaction.Behaviors>"
                                                 + "</TextBlock>"
                                             +" </HyperlinkButton>"
                                         + "</Grid>"
                                     + "</DataTemplate>")
                                     ));

                    column.CellTemplate = dt;

                    column.HeaderCellStyle = Resources["GridViewHeaderCellStyle1"] as Style;
                    _dataGrid1.Columns.Add(column);
                }

                // ItemsSource is set after all columns exist, and the first column is then sized
                // to its cells.
                _dataGrid1.ItemsSource = lstFilteredItems;
                ResetColumnWidth();
            }
            // Closes the loading dialog opened by a filter change or by the caller; when lookups
            // are pending, the dialog stays until their handlers reach this method.
            WebPartControl.CloseLoadingDialog();
        }
	
        private void ResetColumnWidth()
        {
            // Sizes the header column to its cell contents, and UpdateLayout applies that size
            // immediately.
            _dataGrid1.Columns[0].Width = GridViewLength.SizeToCells;
            _dataGrid1.UpdateLayout();
        }

		/// <summary>
		/// Rebuilds DocumentItemsData.DocumentItems from the document elements for the current row
		/// and column fields. A multi-valued field fans one document into one entry per value. The
		/// method then either starts lookup fetches or calls UpdateGrid directly.
		/// </summary>
		private void CreateDocumentsList()
		{
			string sRowHeaderColumnName = ((KeyValuePair<string, string>)CmbRowFilter.SelectedItem).Key;
			string sColumnHeaderColumnName = ((KeyValuePair<string, string>)CmbColumnFilter.SelectedItem).Key;

			// The previous build is discarded; every entry added below and in the lookup handlers
			// belongs to this pass.
			DocumentItemsData.DocumentItems = new List<DashBoardDoc>();

            //create folder row/column entries 
            if (sColumnHeaderColumnName == "FileRef")
            {
                foreach (string sFolderString in _folderList)
                {
                    string i = sFolderString;
                    GetFilterFolderValue(i, c_column);
                }
            }

            if (sRowHeaderColumnName == "FileRef")
            {
                foreach (string sFolderString in _folderList)
                {
                    string i = sFolderString;
                    GetFilterFolderValue(i, c_row);
                }
            }

			foreach (XElement item in _clientDocData)
			{
				string sRowHeaderColumnvalue = "";
				string sRowHeaderColumnDataType = "";
				// TryGetValue leaves the type null for an unknown field, so the field falls
				// through to the single-value branch.
				_dctColumnTypes.TryGetValue(sRowHeaderColumnName, out sRowHeaderColumnDataType);

				string sColHeaderColumnDataType = "";
				_dctColumnTypes.TryGetValue(sColumnHeaderColumnName, out sColHeaderColumnDataType);

				// For FileRef the header is the document's folder, found by cutting at the last
				// '/'. For example, "Shared/Reports/a.docx" becomes "Shared/Reports". The value
				// must contain '/', or Substring gets length -1 and throws.
				if (sRowHeaderColumnName == "FileRef")
				{
					sRowHeaderColumnvalue = item.Attribute("FileRef").Value;
					sRowHeaderColumnvalue = sRowHeaderColumnvalue.Substring(0, sRowHeaderColumnvalue.LastIndexOf('/'));
				}
				else
				{
					sRowHeaderColumnvalue = item.Attribute(((KeyValuePair<string, string>)CmbRowFilter.SelectedItem).Key).Value;
				}

				string sColHeaderColumnValue = "";

				if (sColumnHeaderColumnName == "FileRef")
				{
					sColHeaderColumnValue = item.Attribute("FileRef").Value;
					sColHeaderColumnValue = sColHeaderColumnValue.Substring(0, sColHeaderColumnValue.LastIndexOf('/'));
				}
				else
				{
					sColHeaderColumnValue = item.Attribute(((KeyValuePair<string, string>)CmbColumnFilter.SelectedItem).Key).Value;
				}


                bool bShowColMultiValues;
                if (sColHeaderColumnDataType == c_lookupMulti || sColHeaderColumnDataType == c_multiChoice || sColHeaderColumnDataType == c_taxonomyFieldTypeMulti)
                {
                    bShowColMultiValues = true;
                }
                else 
                    bShowColMultiValues = false;

                bool bShowRowMultiValues;
                if (sRowHeaderColumnDataType == c_lookupMulti || sRowHeaderColumnDataType == c_multiChoice || sRowHeaderColumnDataType == c_taxonomyFieldTypeMulti)
                {
                    bShowRowMultiValues = true;
                }
                else
                    bShowRowMultiValues = false;

                // regex splits on a run of ';' or '#', then digits or braces, then ';' followed by
                // '#'. regex2 splits on one or more ';' followed by '#'.
                Regex regex = new Regex(@"(?:[;#]+[\d{0-9}]+[;]+[#])");
                Regex regex2 = new Regex(@"(?:[;]+[#])");

                // Both fields are multi-valued, so the entries form a cross product. For example,
                // column "A,B" and row "X,Y" produce four entries: A/X, A/Y, B/X and B/Y. In this
                // branch rowValue holds the column field's values and colVale holds the row
                // field's values.
                if (bShowRowMultiValues && bShowColMultiValues)
                {
                    string[] rowValue = null;
                    string[] colVale = null;

                    string[] matches;

                    switch (sColHeaderColumnDataType)
                    {
                        case c_lookupMulti:
                            if (!string.IsNullOrWhiteSpace(sColHeaderColumnValue))
                            {
                                string[] lookupMultiValues;
                                // Lookup values are split on ", " and deduplicated; "Red, Blue,
                                // Red" gives ["Red","Blue"]. The regex split is used only when
                                // that split yields nothing, that is when the text is made up
                                // entirely of ", " separators.
                                lookupMultiValues = sColHeaderColumnValue.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                                if (lookupMultiValues.Length > 0)
                                {
                                    rowValue = lookupMultiValues;
                                }
                                else
                                {
                                    rowValue = regex.Split(sColHeaderColumnValue);
                                }
                                rowValue = rowValue.Distinct().ToArray();
                            }
                            else
                            {
                                rowValue = new string[] { string.Empty };
                            }
                            break;
                        case c_taxonomyFieldTypeMulti:
                        case c_multiChoice:
                            if (!string.IsNullOrEmpty(sColHeaderColumnValue))
                            {
                                // Split on ',' without trimming, so "A, B" yields "A" and " B"
                                // with a leading space.
                                string[] tempValues = sColHeaderColumnValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);//multichoice and managed meta data use , rather than ; for splitting values
                                rowValue = tempValues;
                                rowValue = rowValue.Distinct().ToArray();
                            }
                            else
                            {
                                rowValue = new string[] {string.Empty};
                            }
                            break;
                        default:
                            if (!string.IsNullOrEmpty(sColHeaderColumnValue))
                            {
                                //remove trailing ;#
                                if (sColHeaderColumnValue.EndsWith(";#"))
                                {
                                    // The trailing ";#" is removed before splitting so no empty
                                    // last piece is produced. For example, "A;#B;#" becomes
                                    // "A;#B", which splits to ["A","B"].
                                    sColHeaderColumnValue = sColHeaderColumnValue.Remove(sColHeaderColumnValue.Length - 2);
                                }
                            }
                            matches = regex2.Split(sColHeaderColumnValue);
                            rowValue = matches;
                            break;
                    }

                    switch (sRowHeaderColumnDataType)
                    {
                        case c_lookupMulti:
                            if (!string.IsNullOrWhiteSpace(sRowHeaderColumnvalue))
                            {
                                string[] lookupMultiValues;
                                lookupMultiValues = sRowHeaderColumnvalue.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                                if (lookupMultiValues.Length > 0)
                                {
                                    colVale = lookupMultiValues;
                                }
                                else
                                {
                                    colVale = regex.Split(sRowHeaderColumnvalue);
                                }
                                colVale = colVale.Distinct().ToArray();
                            }
                            else 
                            {
                                colVale = new string[] { string.Empty };
                            }
                            break;
                        case c_taxonomyFieldTypeMulti:
                        case c_multiChoice:
                            if (!string.IsNullOrEmpty(sRowHeaderColumnvalue))
                            {
                                string[] tempValues = sRowHeaderColumnvalue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);//taxonomy field and multichoice use , rather than ; to split values
                                colVale = tempValues;
                                colVale = colVale.Distinct().ToArray();
                            }
                            else
                            {
                                colVale = new string[] { string.Empty };
                            }
                            break;
                        default:
                            if (!string.IsNullOrEmpty(sRowHeaderColumnvalue))
                            {
                                //remove trailing ;#
                                if (sRowHeaderColumnvalue.EndsWith(";#"))
                                {
                                    sRowHeaderColumnvalue = sRowHeaderColumnvalue.Remove(sRowHeaderColumnvalue.Length - 2);
                                }
                            }
                            colVale = regex2.Split(sRowHeaderColumnvalue);
                            break;
                    }

                    // A single empty column value gives "(blank)" column entries. Otherwise each
                    // non-empty column value gets entries for every row value, so empty pieces
                    // from the split are skipped.
                    if (string.IsNullOrEmpty(rowValue[0]) && rowValue.Length == 1)
                    {
                        CreateDocuments(item, colVale, c_row, "(blank)");
                    }
                    else 
                    {
                        for (int x = 0; x < rowValue.Length; x++)
                        {
                            if (!string.IsNullOrEmpty(rowValue[x]))
                            {
                                CreateDocuments(item, colVale, c_row, rowValue[x]);
                            }
                        }
                    }
                }
                else if (!bShowRowMultiValues && bShowColMultiValues)
                {
                    string[] rowValue = null;
                    string[] matches;
                    switch (sColHeaderColumnDataType)
                    {
                        case c_lookupMulti:
                            if (!string.IsNullOrWhiteSpace(sColHeaderColumnValue))
                            {
                                string[] lookupMultiValues;
                                lookupMultiValues = sColHeaderColumnValue.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                                if (lookupMultiValues.Length > 0)
                                {
                                    rowValue = lookupMultiValues;
                                }
                                else
                                {
                                    rowValue = regex.Split(sColHeaderColumnValue);
                                }
                                rowValue = rowValue.Distinct().ToArray();
                            }
                            else
                            {
                                rowValue = new string[] { string.Empty };
                            }
                            break;
                        case c_taxonomyFieldTypeMulti:
                        case c_multiChoice:
                            if (!string.IsNullOrEmpty(sColHeaderColumnValue))
                            {
                                string[] tempValues = sColHeaderColumnValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);//multichoice and managed meta data use , rather than ; for splitting values
                                rowValue = tempValues;
                                rowValue = rowValue.Distinct().ToArray();
                            }
                            else
                            {
                                rowValue = new string[] { string.Empty };
                            }
                            break;
                        default:
                            if (!string.IsNullOrEmpty(sColHeaderColumnValue))
                            {
                                //remove trailing ;#
                                if (sColHeaderColumnValue.EndsWith(";#"))
                                {
                                    sColHeaderColumnValue = sColHeaderColumnValue.Remove(sColHeaderColumnValue.Length - 2);
                                }
                            }
                            matches = regex2.Split(sColHeaderColumnValue);
                            rowValue = matches;
                            break;
                    }

                    CreateDocuments(item, rowValue, c_column, sRowHeaderColumnvalue);
                }
                else if (bShowRowMultiValues && !bShowColMultiValues)
                {
                    string[] colValue = null;
                    string[] matches;
                    switch (sRowHeaderColumnDataType)
                    {
                        case c_lookupMulti:
                            if (!string.IsNullOrWhiteSpace(sRowHeaderColumnvalue))
                            {
                                string[] lookupMultiValues;
                                lookupMultiValues = sRowHeaderColumnvalue.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                                if (lookupMultiValues.Length > 0)
                                {
                                    colValue = lookupMultiValues;
                                }
                                else
                                {
                                    colValue = regex.Split(sRowHeaderColumnvalue);
                                }
                                colValue = colValue.Distinct().ToArray();
                            }
                            else
                            {
                                colValue = new string[] { string.Empty };
                            }
                            break;
                        case c_taxonomyFieldTypeMulti:
                        case c_multiChoice:
                            if (!string.IsNullOrEmpty(sRowHeaderColumnvalue))
                            {
                                string[] tempValues = sRowHeaderColumnvalue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);//multichoice and managed meta data use , rather than ; for splitting values
                                colValue = tempValues;
                                colValue = colValue.Distinct().ToArray();
                            }
                            else
                            {
                                colValue = new string[] { string.Empty };
                            }
                            break;
                        default:
                            if (!string.IsNullOrEmpty(sRowHeaderColumnvalue))
                            {
                                //remove trailing ;#
                                if (sRowHeaderColumnvalue.EndsWith(";#"))
                                {
                                    sRowHeaderColumnvalue = sRowHeaderColumnvalue.Remove(sRowHeaderColumnvalue.Length - 2);
                                }
                            }
                            matches = regex2.Split(sRowHeaderColumnvalue);
                            colValue = matches;
                            break;
                    }
                    CreateDocuments(item, colValue, c_row, sColHeaderColumnValue);
                }
                else
                {
                    // Neither field is multi-valued: exactly one entry per document, with empty
                    // values shown as "(blank)".
                    DashBoardDoc dbDoc = new DashBoardDoc();

                    dbDoc.ID = item.Attribute("ID").Value;
                    // Keeps FileRef from its first '/' onward, including the slash. A value with
                    // no '/' makes Substring(-1) throw.
                    dbDoc.FileRef = item.Attribute("FileRef").Value.Substring(item.Attribute("FileRef").Value.IndexOf('/'));

                    if (string.IsNullOrEmpty(sColHeaderColumnValue))
                    {
                        dbDoc.ColumnHeaderValue = "(blank)";
                    }
                    else
                        dbDoc.ColumnHeaderValue = sColHeaderColumnValue;

                    if (string.IsNullOrEmpty(sRowHeaderColumnvalue))
                    {
                        dbDoc.RowHeaderValue = "(blank)";
                    }
                    else
                        dbDoc.RowHeaderValue = sRowHeaderColumnvalue;

                    dbDoc.FileName = item.Attribute("FileRef").Value.Substring(item.Attribute("FileRef").Value.LastIndexOf('/') + 1);
                    // ParentFolder is the last path segment of the row header. For example,
                    // "Shared/Reports" gives "Reports"; a value with no '/' is kept whole.
                    dbDoc.ParentFolder = dbDoc.RowHeaderValue.Substring(dbDoc.RowHeaderValue.LastIndexOf('/') + 1);
                    // Convert.ToDateTime throws FormatException on an unparsable Modified value,
                    // which stops the whole build.
                    dbDoc.ModifiedDate = Convert.ToDateTime(item.Attribute("Modified").Value);
                    dbDoc.ModifiedUser = item.Attribute("Editor").Value;
                    double dResults = 0;
                    // Version and file size fall back to 0 when their attribute text is not a
                    // number.
                    bool success = Double.TryParse(item.Attribute("_UIVersionString").Value, out dResults);
                    dbDoc.Version = success ? dResults : 0;
                    success = Double.TryParse(item.Attribute("FileSizeDisplay").Value, out dResults);

                    dbDoc.FileSizeDisplay = success ? dResults : 0;

                    DocumentItemsData.DocumentItems.Add(dbDoc);
                }
			}
            _lookupHeaderColumn = null;
            _lookupHeaderRow = null;
            // SingleOrDefault throws if two lookup descriptors share a FieldName.
            _lookupHeaderColumn = _filterLookupList.SingleOrDefault(i => i.FieldName == sColumnHeaderColumnName);
            _lookupHeaderRow = _filterLookupList.SingleOrDefault(i => i.FieldName == sRowHeaderColumnName);
            // Lookup source lists are fetched one at a time, column first and then row. UpdateGrid
            // runs only after the last fetch completes, so the grid includes every lookup value as
            // a header.
            if (_lookupHeaderColumn != null)
            {
                _client.GetListItemsCompleted += new Action<XElement>(Client_GetHeaderColumnLookupListItemsCompleted);
                string[] items = new string[] { _lookupHeaderColumn.SourceListColumnName };
                // The column request replaces '{' in the list id with a space; the row request
                // sends the id unchanged.
                _client.BeginGetListItems(_lookupHeaderColumn.SourceListId.Replace('{',' '), items);
            }
            else if (_lookupHeaderRow != null)
            {
                _client.GetListItemsCompleted += new Action<XElement>(Client_GetHeaderRowLookupListItemsCompleted);
                string[] items = new string[] { _lookupHeaderRow.SourceListColumnName };
                _client.BeginGetListItems(_lookupHeaderRow.SourceListId, items);
            }
            else
            {
                UpdateGrid();
            }
		}

        /// <summary>
        /// Adds one column-header placeholder entry per item of the fetched source list, then
        /// fetches the row lookup or finishes with UpdateGrid.
        /// </summary>
        private void Client_GetHeaderColumnLookupListItemsCompleted(XElement obj)
        {
            // Detaches first so later GetListItems completions do not run this handler again; a
            // new delegate to the same method on the same instance removes the earlier
            // subscription.
            _client.GetListItemsCompleted -= new Action<XElement>(Client_GetHeaderColumnLookupListItemsCompleted);
            IEnumerable<XElement> lookupListItems = obj.Descendants("Item");

            foreach (XElement matchingItem in lookupListItems)
            {
                // The lookup value goes in the second constructor argument, the same position
                // GetFilterFolderValue uses for column folders, so each source value becomes a
                // column header.
                DashBoardDoc dbDoc = new DashBoardDoc("", matchingItem.Attribute(_lookupHeaderColumn.SourceListColumnName).Value, "", "", "", "", System.DateTime.Now, "", "", "", "");
                DocumentItemsData.DocumentItems.Add(dbDoc);
            }

            if (_lookupHeaderRow != null)
            {
                // Clearing the column descriptor makes the row handler end with UpdateGrid instead
                // of requesting the column list again.
                _lookupHeaderColumn = null;
                _client.GetListItemsCompleted += new Action<XElement>(Client_GetHeaderRowLookupListItemsCompleted);
                string[] items = new string[] { _lookupHeaderRow.SourceListColumnName };
                _client.BeginGetListItems(_lookupHeaderRow.SourceListId, items);
            }
            else
            {
                UpdateGrid();
            }
		}

        /// <summary>
        /// Row counterpart of the column handler: the value goes in the fifth constructor argument,
        /// the row position, and clearing _lookupHeaderRow stops the handlers from calling each
        /// other in a loop.
        /// </summary>
        private void Client_GetHeaderRowLookupListItemsCompleted(XElement obj)
        {
            _client.GetListItemsCompleted -= new Action<XElement>(Client_GetHeaderRowLookupListItemsCompleted);
            IEnumerable<XElement> lookupListItems = obj.Descendants("Item");

            foreach (XElement matchingItem in lookupListItems)
            {
                DashBoardDoc dbDoc = new DashBoardDoc("", "", "", "", matchingItem.Attribute(_lookupHeaderRow.SourceListColumnName).Value, "", System.DateTime.Now, "", "", "", "");
                DocumentItemsData.DocumentItems.Add(dbDoc);
            }

            if (_lookupHeaderColumn != null)
            {
                _lookupHeaderRow = null;
                _client.GetListItemsCompleted += new Action<XElement>(Client_GetHeaderColumnLookupListItemsCompleted);
                string[] items = new string[] { _lookupHeaderColumn.SourceListColumnName };
                _client.BeginGetListItems(_lookupHeaderColumn.SourceListId.Replace('{', ' '), items);
            }
            else
            {
                UpdateGrid();
            }
        }

        /// <summary>
        /// Adds one entry per array element. With c_row each element becomes the row header and
        /// RowOrColumnValue the column header; c_column swaps them. Empty values become "(blank)".
        /// An empty array adds nothing.
        /// </summary>
        private void CreateDocuments(XElement item, string[] sLookupValues, string sRowOrColumn, string RowOrColumnValue)
        {
            for (int i = 0; i < sLookupValues.Length; i++)
            {
                DashBoardDoc dbDoc = new DashBoardDoc();

                dbDoc.ID = item.Attribute("ID").Value;
                dbDoc.FileRef = item.Attribute("FileRef").Value.Substring(item.Attribute("FileRef").Value.IndexOf('/'));
                if (sRowOrColumn == c_row)
                {
                    if (string.IsNullOrEmpty(sLookupValues[i]))
                    {
                        dbDoc.RowHeaderValue = "(blank)";
                    }
                    else
                    {
                        dbDoc.RowHeaderValue = sLookupValues[i];
                    }
                    if (string.IsNullOrEmpty(RowOrColumnValue))
                    {
                        dbDoc.ColumnHeaderValue = "(blank)";
                    }
                    else
                    {
                        dbDoc.ColumnHeaderValue = RowOrColumnValue;
                    }
                }

                if (sRowOrColumn == c_column)
                {
                    if (string.IsNullOrEmpty(sLookupValues[i]))
                    {
                        dbDoc.ColumnHeaderValue = "(blank)";
                    }
                    else
                    {
                        dbDoc.ColumnHeaderValue = sLookupValues[i];
                    }

                    if (string.IsNullOrEmpty(RowOrColumnValue))
                    {
                        dbDoc.RowHeaderValue = "(blank)";
                    }
                    else
                    {
                        dbDoc.RowHeaderValue = RowOrColumnValue;
                    }
                }

                dbDoc.FileName = item.Attribute("FileRef").Value.Substring(item.Attribute("FileRef").Value.LastIndexOf('/') + 1);
                dbDoc.ParentFolder = dbDoc.RowHeaderValue.Substring(dbDoc.RowHeaderValue.LastIndexOf('/') + 1);
                dbDoc.ModifiedDate = Convert.ToDateTime(item.Attribute("Modified").Value);
                dbDoc.ModifiedUser = item.Attribute("Editor").Value;
                double dResults = 0;
                bool success = Double.TryParse(item.Attribute("_UIVersionString").Value, out dResults);
                dbDoc.Version = success ? dResults : 0;
                success = Double.TryParse(item.Attribute("FileSizeDisplay").Value, out dResults);

                dbDoc.FileSizeDisplay = success ? dResults : 0;

                DocumentItemsData.DocumentItems.Add(dbDoc);
            }
        }

		/// <summary>
		/// Fills the date and display combos, picks default selections for all four combos, and
		/// only then attaches the SelectionChanged handlers. Because of that order, these initial
		/// selections do not trigger CreateDocumentsList.
		/// </summary>
		private void InitializeComboBoxes()
		{
            

            CmbDateFilter.Items.Add(c_dateAll);
            CmbDateFilter.Items.Add(c_dateLastWeek);
            CmbDateFilter.Items.Add(c_dateLastMonth);            
            CmbDateFilter.Items.Add(c_dateLastYear);

            // Measures "Last Month" in a standalone TextBlock to size the date combo, adding 31 as
            // the filter combos do.
            var dt = new TextBlock();
            dt.Text = c_dateLastMonth;
            CmbDateFilter.Width = dt.ActualWidth + 31;
            

			CmbDisplayFilter.Items.Add(c_modifiedDate);
			CmbDisplayFilter.Items.Add(c_modifiedUser);

			//set index after items are added
			CmbDisplayFilter.SelectedIndex =0;
			CmbDateFilter.SelectedIndex = 0;
            // With no configured default, the second column filter is preferred when there is one.
            if (string.IsNullOrEmpty(WebPartProperties.DefaultColumnFilterName))
            {
                if (CmbColumnFilter.Items.Count > 1) CmbColumnFilter.SelectedIndex = 1; else CmbColumnFilter.SelectedIndex = 0;
            }
            else
            {
                // Every non-matching entry before a match sets index 1 (or 0 if setting 1 throws),
                // and a match then selects its own index. For example, a default matching entry 3
                // ends at 3, and an unmatched default ends at 1.
                for (int i = 0; i < CmbColumnFilter.Items.Count; i++)
                {
                    if (WebPartProperties.DefaultColumnFilterName.ToLower() == ((KeyValuePair<string, string>)CmbColumnFilter.Items[i]).Value.ToLower())
                    {
                        CmbColumnFilter.SelectedIndex = i;
                        break;
                    }
                    else
                        try
                        {
                            CmbColumnFilter.SelectedIndex = 1;
                        }
                        catch
                        {
                            CmbColumnFilter.SelectedIndex = 0;
                        }
                }


            }

            if (string.IsNullOrEmpty(WebPartProperties.DefaultRowFilterName))
            {
                CmbRowFilter.SelectedIndex = 0;
            }
            else
            {
                // Row default matching is case-insensitive on the display value; with no match the
                // first entry stays selected.
                for (int i = 0; i < CmbRowFilter.Items.Count; i++)
                {
                    if (WebPartProperties.DefaultRowFilterName.ToLower() == ((KeyValuePair<string, string>)CmbRowFilter.Items[i]).Value.ToLower())
                    {
                        CmbRowFilter.SelectedIndex = i;
                        break;
                    }
                    else
                        CmbRowFilter.SelectedIndex = 0;
                }
            }

            
            // Attached last so that only user changes made after this point rebuild the grid.
            CmbDisplayFilter.SelectionChanged += new SelectionChangedEventHandler(CmbDisplayFilter_SelectionChanged);
            CmbDateFilter.SelectionChanged += new SelectionChangedEventHandler(CmbDateFilter_SelectionChanged);
            CmbColumnFilter.SelectionChanged += new SelectionChangedEventHandler(CmbColumnFilter_SelectionChanged);
            CmbRowFilter.SelectionChanged += new SelectionChangedEventHandler(CmbRowFilter_SelectionChanged);
		}

        /// <summary>
        /// Returns the rendered width of the longest display name at the given font, or 0 for a
        /// null dictionary. MaxBy comes from the project's extension methods.
        /// </summary>
        private double CalculateWidthOfComboBoxForFilterTypes(double dFontSize, string sFontName, Dictionary<string, string> _dctFilterTypes)
        {
            double dReturnValue = 0;
            if (_dctFilterTypes != null)
            {
                KeyValuePair<string, string> maxLength = _dctFilterTypes.MaxBy(i => i.Value.Length);
                TextBlock t = new TextBlock { FontFamily = new FontFamily(sFontName), FontSize = dFontSize, Text = maxLength.Value }; 
                dReturnValue = t.ActualWidth;   
            }
            return dReturnValue;
            
        }

        /// <summary>
        /// Adds a folder placeholder entry in the fifth constructor position for rows or the second
        /// for columns, matching the positions the lookup handlers use, and returns the folder
        /// string unchanged.
        /// </summary>
        private string GetFilterFolderValue(string sFolderString, string sColumnRow)
        {
            string sFolderList = sFolderString;
            if (sColumnRow == c_row)
            {
                DocumentItemsData.DocumentItems.Add(new DashBoardDoc("", "", "", "", sFolderList, "", System.DateTime.Now, "", "", "", ""));
            }
            else
            {
                DocumentItemsData.DocumentItems.Add(new DashBoardDoc("", sFolderList, "", "", "", "", System.DateTime.Now, "", "", "", ""));
            }
            return sFolderList;
        }

        #endregion

        #region events

        #region data grid events

        /// <summary>
        /// Each filter change closes any open loading dialog before showing a fresh one, closes the
        /// popup, and rebuilds; UpdateGrid closes the dialog when the rebuild ends.
        /// </summary>
        private void CmbColumnFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            WebPartControl.CloseLoadingDialog();
            WebPartControl.ShowLoadingDialog();
            if (popup.IsOpen) popup.IsOpen = false;

            CreateDocumentsList();
        }  


        void CmbRowFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            WebPartControl.CloseLoadingDialog();
            WebPartControl.ShowLoadingDialog();
            if (popup.IsOpen) popup.IsOpen = false;

            CreateDocumentsList();
        }

        private void CmbDateFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            WebPartControl.CloseLoadingDialog();
            WebPartControl.ShowLoadingDialog();
            if (popup.IsOpen) popup.IsOpen = false;

            CreateDocumentsList();
        }

        void CmbDisplayFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            WebPartControl.CloseLoadingDialog();
            WebPartControl.ShowLoadingDialog();
            if (popup.IsOpen) popup.IsOpen = false;

            CreateDocumentsList();
        }
                
        /// <summary>
        /// PopupJustOpened lets the cell change that opens the popup pass once without closing it;
        /// the flag is cleared then, so the next cell change closes the popup.
        /// </summary>
        private void _dataGrid_CurrentCellChanged(object sender, GridViewCurrentCellChangedEventArgs e)
        {
            if (!WebPartProperties.PopupJustOpened)
            {
                popup.IsOpen = false;
            }
            else
            {
                WebPartProperties.PopupJustOpened = false;
            }
        }
    
        /// <summary>
        /// Hover feedback: underline is added on enter and removed on leave, and the sender must be
        /// a TextBlock or the cast throws.
        /// </summary>
        private void textBlockUnderline(object sender, MouseEventArgs e)
        {
            TextBlock tb = (TextBlock)sender;
            tb.TextDecorations = TextDecorations.Underline;
 
        }

        private void textBlockRemoveUnderline(object sender, MouseEventArgs e)
        {
            TextBlock tb = (TextBlock)sender;
            tb.TextDecorations = null;
        }

        #endregion

        #endregion

        /// <summary>
        /// Expanding, clicking the grid or changing its selection all dismiss the popup.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            if (popup.IsOpen) popup.IsOpen = false;
        }

        private void _dataGrid1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (popup.IsOpen) popup.IsOpen = false;
        }

        private void _dataGrid1_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (popup.IsOpen) popup.IsOpen = false;
        }
    }
}
