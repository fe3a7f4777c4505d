/*
 * Hosts the document dashboard. The constructor copies the host's settings into the static
 * WebPartProperties, wraps a new MainPage in a border and starts a chain of three list requests on
 * the shared _client. Each completion handler detaches itself from GetListItemsCompleted and
 * attaches the next one before it issues its own request, so one event carries the folder query,
 * the view schema query and the document query in turn. The folder paths, the filter column maps
 * and the lookup and multi-choice descriptions gathered along the way all go to
 * MainPage.PopulateGrid at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Browser;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// ScriptableType exposes this control's public members to browser script, which the
    /// registration in the constructor relies on.
    /// </summary>
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {

        /// <summary>
        /// Every key read below is expected in the dictionary, and size values such as "400px" lose
        /// their "px" suffix and become 400.
        /// </summary>
        public LayoutRoot(IDictionary<string, string> properties):base("DocumentDashboard",properties)
        {
            WebPartProperties.SiteUrl = properties["webUrl"];
            WebPartProperties.RelativePath = properties["relativePath"];
            WebPartProperties.ListName = properties["list"];
            WebPartProperties.FilterList = properties["filterList"];
            WebPartProperties.Width = Convert.ToDouble(properties["width"].Replace("px", ""));
            WebPartProperties.Height = Convert.ToDouble(properties["height"].Replace("px", ""));
            WebPartProperties.ExplorerViewPath = properties["explorerViewPath"];
            WebPartProperties.DefaultColumnFilterName = properties["defaultColumnFilterName"];
            WebPartProperties.DefaultRowFilterName = properties["defaultRowFilterName"];
            string borderThickness = "0";
            string borderColor = "Black";
            // With no borderThickness the border uses thickness 1 and LightGray; with one it uses
            // that thickness and Black. In either case a non-empty webPartBorderColor then
            // replaces the colour, so an empty thickness with a colour given yields thickness 1 in
            // that colour.
            if (!string.IsNullOrEmpty(properties["borderThickness"]))
            {
                borderThickness = !string.IsNullOrEmpty(properties["borderThickness"]) ? properties["borderThickness"] : "0";
            }
            else
            {
                borderThickness = "1";
                borderColor = "LightGray";
            }
            if (!string.IsNullOrEmpty(properties["webPartBorderColor"]))
            {
                borderColor = !string.IsNullOrEmpty(properties["webPartBorderColor"]) ? properties["webPartBorderColor"] : "Black";
            }
            Border border = new Border()
            {
                BorderThickness = new Thickness(Convert.ToDouble(borderThickness)),
                BorderBrush = new SolidColorBrush(borderColor.ToColor().GetValueOrDefault()),
                MinHeight = this.Height
            };
            // Other classes reach this instance through Application.Current.RootVisual cast to
            // LayoutRoot, which is why it is a public field.
            _mainPage = new MainPage();
            border.Child = _mainPage;
            this.Content = border;
            // Registered as the other parts are, so a master's message reaches OnSelectedItemChanged.
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);
            // The RecursiveAll scope includes items in subfolders, the Where clause keeps entries
            // with FSObjType 1 (folders), and only FileRef is requested.
            var vq = new XElement("QueryOptions", new XElement("ViewAttributes", new XAttribute("Scope", "RecursiveAll")));
            var q = new XElement("Query",
                                           new XElement("Where",
                                                                    new XElement("Eq",
                                                                        new XElement("FieldRef", new XAttribute("Name", "FSObjType")),
                                                                        new XElement("Value", new XAttribute("Type", "Integer"), 1))));

            // The handler is attached before the request begins, so the completion cannot be
            // missed.
            _client.GetListItemsCompleted += new Action<XElement>(Client_GetDocumentFoldersListItemsCompleted);
            _client.BeginGetListItems(_list, _listView, q, vq, new string[] { "FileRef" });
            
            this.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);
            
        }
        void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            WebPartControl.ShowLoadingDialog();
        }
        /// <summary>
        /// Maps each filter column's internal name to its display name, plus FileRef to "Folders".
        /// </summary>
        private Dictionary<string, string> dctFilterTypes = new Dictionary<string, string>();
        /// <summary>
        /// Maps each configured filter column's internal name to its field type, such as Lookup or
        /// MultiChoice.
        /// </summary>
        private Dictionary<string, string> dctColumnTypes = new Dictionary<string, string>();
        private List<FilterLookupItem> filterLookupList = new List<FilterLookupItem>();
        private List<FilterMultiChoiceItem> filterMultiChoiceList = new List<FilterMultiChoiceItem>();
        public MainPage _mainPage;
        /// <summary>
        /// Folder paths from the first query, in the order they were returned.
        /// </summary>
        private List<string> folderList = new List<string>();

        /// <summary>
        /// Collects the folder paths of the library, then requests the list view items.
        /// </summary>
        void Client_GetDocumentFoldersListItemsCompleted(XElement x)
        {
            // Detached first so that later requests on the same event do not run this handler
            // again.
            _client.GetListItemsCompleted -= Client_GetDocumentFoldersListItemsCompleted;
            foreach (XElement item in x.Descendants("Item"))
            {
                // Every returned Item must carry a FileRef attribute.
                folderList.Add(item.Attribute("FileRef").Value);
            }
            _client.GetListItemsCompleted += new Action<XElement>(Client_GetAllListItemsCompleted);
            // Its result is read below as a schema: the ViewFields FieldRef entries supply each
            // column's Name, Type and, for lookups and choices, further details.
            _client.BeginGetListViewItems(_list, _listView);
        }
        /// <summary>
        /// Holds the view schema until the document items replace it.
        /// </summary>
        private XElement xData;

        /// <summary>
        /// Builds the view fields from the configured filter columns and requests the document items.
        /// </summary>
        void Client_GetAllListItemsCompleted(XElement x)
        {
            // An empty response ends the chain here, and nothing is populated.
            if (!x.HasElements)
                return;
            if (x != null)
            {
                // Six fixed fields are always requested, and the configured filter columns are
                // appended after them.
                XElement xElement = new XElement("ViewFields",
                    new XElement("FieldRef", new XAttribute("Name", "FileRef"), new XAttribute("Type", "Folders")),
                    new XElement("FieldRef", new XAttribute("Name", "Created"), new XAttribute("Type", "DateTime")),
                    new XElement("FieldRef", new XAttribute("Name", "Modified"), new XAttribute("Type", "DateTime")),
                    new XElement("FieldRef", new XAttribute("Name", "Editor"), new XAttribute("Type", "User")),
                    new XElement("FieldRef", new XAttribute("Name", "_UIVersionString"), new XAttribute("Type", "Text")),
                    new XElement("FieldRef", new XAttribute("Name", "FileSizeDisplay"), new XAttribute("Type", "Number"))
                    );
                dctFilterTypes.Add("FileRef", "Folders");
                xData = x;
                // FilterList is a ';'-separated list of display names with empty entries skipped,
                // so "Status;;Region;" yields Status and Region.
                string[] sArray = WebPartProperties.FilterList.Split(';');
                for (int i = 0; i < sArray.Length; i++)
                {
                    if (!string.IsNullOrEmpty(sArray[i]))
                    {
                        // Single throws unless exactly one view field has that display name, and
                        // every FieldRef needs a DisplayName attribute for the comparison.
                        string columnName = xData.Descendants("ViewFields").Descendants("FieldRef").Where(j => j.Attribute("DisplayName").Value == sArray[i]).Single().Attribute("Name").Value;
                        string columnValue = xData.Descendants("ViewFields").Descendants("FieldRef").Where(j => j.Attribute("DisplayName").Value == sArray[i]).Single().Attribute("Type").Value;
                        xElement.Add(new XElement("FieldRef", new XAttribute("Name", columnName), new XAttribute("Type", columnValue)));
                        // Dictionary.Add throws on a repeated key, so a display name listed twice
                        // in FilterList fails here.
                        dctFilterTypes.Add(columnName, sArray[i]);
                        dctColumnTypes.Add(columnName, columnValue);
                        if (columnValue == "Lookup" || columnValue == "LookupMulti")
                        {
                            string list = xData.Descendants("ViewFields").Descendants("FieldRef").Where(j => j.Attribute("DisplayName").Value == sArray[i]).Single().Attribute("List").Value;
                            string showField = xData.Descendants("ViewFields").Descendants("FieldRef").Where(j => j.Attribute("DisplayName").Value == sArray[i]).Single().Attribute("ShowField").Value;
                            // The lookup list id loses its braces and the surrounding spaces, so
                            // "{ABC}" becomes "ABC".
                            string clean_string_temp = list.Replace('{', ' ');
                            clean_string_temp = clean_string_temp.Replace('}', ' ');
                            clean_string_temp = clean_string_temp.Trim();

                            filterLookupList.Add(new FilterLookupItem(columnName, columnValue, clean_string_temp, showField));
                        }
                        if (columnValue == "MultiChoice")
                        {
                            string choices = "";
                            var z = xData.Descendants("ViewFields").Descendants("FieldRef").Where(j => j.Attribute("DisplayName").Value == sArray[i]).Single().Element("CHOICES").Elements();
                            // Casting each CHOICES child to string takes its text. Choices A and B
                            // build "A;#B;#", which the two trims cut to "A;#B".
                            foreach(string choice in xData.Descendants("ViewFields").Descendants("FieldRef").Where(j => j.Attribute("DisplayName").Value == sArray[i]).Single().Element("CHOICES").Elements())
                            {
                                choices += choice + ";#";
                            }
                            choices = choices.TrimEnd('#');
                            choices = choices.TrimEnd(';');
                            filterMultiChoiceList.Add(new FilterMultiChoiceItem(columnName, choices));
                            choices = "";
                        }
                    }
                }
                // The view fields have no nested elements, so Descendants yields exactly the
                // FieldRef entries and the array holds their names in order, with the six fixed
                // ones first.
                string[] fieldsToGet = new string[xElement.Descendants().Count()];
                int count = 0;
                foreach (XElement i in xElement.Descendants())
                {
                    fieldsToGet[count] = i.Attribute("Name").Value;
                    count++;
                }
                // Swapping the handlers before the request sends its completion to
                // Client_GetDocumentListItemsCompleted.
                _client.GetListItemsCompleted -= Client_GetAllListItemsCompleted;
                _client.GetListItemsCompleted += new Action<XElement>(Client_GetDocumentListItemsCompleted);
                _client.BeginGetListItems(_list, _listView, xElement, fieldsToGet);
            }
        }
        
        /// <summary>
        /// Binds the document items to the dashboard grid.
        /// </summary>
        void Client_GetDocumentListItemsCompleted(XElement x)
        {
            // The handler is detached before the empty check, so this last step runs once even
            // when nothing comes back.
            _client.GetListItemsCompleted -= Client_GetDocumentListItemsCompleted;
            if (!x.HasElements)
                return;
            
            if (x != null)
            {
                xData = x;
                // Only items for which IncludeItem returns true are shown, and xData now holds the
                // document response rather than the schema.
                _mainPage.PopulateGrid(xData, xData.Descendants("Item").Where(y => IncludeItem(y)), dctFilterTypes, dctColumnTypes, _client, filterLookupList, folderList, filterMultiChoiceList);   
            }
        }
    }
}
