/*
 * Wraps the SharePoint Lists.asmx SOAP service in an asynchronous client that reads list items,
 * document library contents, item attachments and batch updates. Each Begin method starts a call
 * on the generated ListsSoapClient, and the handler the constructor attached to that call reshapes
 * the SOAP reply into an "Items" element and raises a public event. The ViewFields element travels
 * with each item request as its userState, so the completion handler knows which columns to read
 * and how to format them. Document library reads chain three requests through the shared
 * GetListItemsCompleted event, hooking and unhooking a handler at each step and carrying the list
 * and view names in fields between steps. Updates turn "Item" elements into a "Batch" of "Method"
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALLEMEX.WebParts.Common.SharepointLists;
using System.Xml.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;
using System.Threading;
using System.Collections;

namespace VALLEMEX.WebParts.Common
{
    /// <summary>
    /// Sharepoint SOAP SharepointClient that interacts with a Sharepoint instance
    /// to manipulate documents and data stored in Lists
    /// </summary>
    public class SharepointClient
    {
        #region Member Veriables
        
        /// <summary>
        /// Sent as text in every GetListItems request as the row limit, so one request asks for up
        /// to a million rows and no paging is done.
        /// </summary>
        private const int rowLimit = 1000000;
        /// <summary>
        /// Namespace of the "List", "View", "ViewFields", "Fields" and "CHOICES" elements in
        /// GetListAndView replies.
        /// </summary>
        private readonly XNamespace _spSoapSchemaNs = "http://schemas.microsoft.com/sharepoint/soap/";
        /// <summary>
        /// Rows in GetListItems and UpdateListItems replies are found under this namespace. Their
        /// columns are attributes named "ows_" plus the field name.
        /// </summary>
        private readonly XNamespace _rowsetSchemaNs = "#RowsetSchema";
        private readonly SharepointLists.ListsSoapClient _spListsSoapClient;
        /// <summary>
        /// Matches a ";#", an id and another ";#" between lookup values. For the stripped value
        /// "Alpha;#2;#Beta", the match ";#2;#" is replaced with ", " to give "Alpha, Beta".
        /// </summary>
        private readonly Regex _lookUpMultiRegEx = new Regex("(?:[;#]+[\\d{0-9}]+[;]+[#])");
        /// <summary>
        /// Gets the FileRef of each folder found by the first document library step.
        /// </summary>
        List<string> folderList = new List<string>();
        /// <summary>
        /// The list and view names are kept here because the later steps of the document library
        /// chain run in event handlers that receive no arguments for them.
        /// </summary>
        private string _list;
        private string _listView;
        /// <summary>
        /// The second document library step sets "FileRef" to "Folders" here.
        /// </summary>
        Dictionary<string, string> dctFilterTypes = new Dictionary<string, string>();
        Dictionary<string, string> dctColumnTypes = new Dictionary<string, string>();
        List<FilterLookupItem> filterLookupList = new List<FilterLookupItem>();
        List<FilterMultiChoiceItem> filterMultiChoiceList = new List<FilterMultiChoiceItem>();

        /// <summary>
        /// Holds the Items result of the second document library step.
        /// </summary>
        XElement xData;
        #endregion

        #region Constructor

        /// <summary>
        /// Requires a URL that forms a well-formed absolute URI. Every request goes to that site's
        /// Lists.asmx endpoint.
        /// </summary>
        public SharepointClient(string webUrl)
        {
            var uriBuilder = new UriBuilder(webUrl);
            // Throws ArgumentException for the "webUrl" parameter before any binding is built.
            if (!Uri.IsWellFormedUriString(uriBuilder.ToString(), UriKind.Absolute)) throw new ArgumentException("The Sharepoint Client did not receive a well-formed URL.", "webUrl");

            var listBinding = new BasicHttpBinding();
            // The five-minute timeout and the Int32.MaxValue message size let the large replies
            // that rowLimit allows arrive without a quota fault.
            listBinding.SendTimeout = TimeSpan.FromMinutes(5.0);
            listBinding.MaxReceivedMessageSize = 2147483647;

            // Matches https in any letter case and switches the binding to transport security.
            // Other URLs keep BasicHttpBinding's default of no security.
            if (webUrl.ToLower().StartsWith("https"))
            {
                listBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            var listEndpoint = new EndpointAddress(webUrl + "/_vti_bin/Lists.asmx");
            // Handlers are attached once per instance, so every async call made through this
            // client completes in one of the private handlers below.
            _spListsSoapClient = new SharepointLists.ListsSoapClient(listBinding, listEndpoint);

            //Setup the event handlers for Getting, and Updating List Items
            _spListsSoapClient.GetListItemsCompleted += Client_GetItemsCompleted;

            // Set up the get list viewFields request handlers
            _spListsSoapClient.GetListAndViewCompleted += Client_GetViewCompleted;

            // Attachments and updates
            _spListsSoapClient.GetAttachmentCollectionCompleted += Client_GetAttachmentCollectionCompleted;
            _spListsSoapClient.UpdateListItemsCompleted += Client_UpdateItemsCompleted;
            
        }

        #endregion

        #region GetListItems Events

        /// <summary>
        /// Raised by Client_GetItemsCompleted for every GetListItems reply, including the
        /// intermediate replies of the document library chain. Outside subscribers also receive
        /// those replies.
        /// </summary>
        public event Action<XElement> GetListItemsCompleted = a => { };

        /// <summary>
        /// Raised only by the last step of the document library chain.
        /// </summary>
        public event Action<XElement> GetDocLibListItemsCompleted = a => { };

        public event Action<XElement> GetListContentTypesCompleted = a => { };

        #endregion

        #region GetListItems Public Methods

        /// <summary>
        /// Uses the list's default view with an empty Query and QueryOptions. Duplicate names are
        /// removed by Distinct, and GetViewFields drops empty names.
        /// </summary>
        public void BeginGetListItems(string listName, params string[] fields)
        {
            // Get the fields that will be viewFields
            XElement viewFields = GetViewFields(fields.Distinct());

            // The last argument is the async userState. Passing viewFields lets
            // Client_GetItemsCompleted read the FieldRef list back. These FieldRefs carry no Type,
            // so values are only stripped of their "type;#" prefix.
            _spListsSoapClient.GetListItemsAsync(listName,
                                                 string.Empty,
                                                 new XElement("Query"),
                                                 viewFields,
                                                 rowLimit.ToString(),
                                                 new XElement("QueryOptions"),
                                                 null,
                                                 viewFields);
        }

        /// <summary>
        /// Lets the caller supply the CAML Query and QueryOptions elements. The document library
        /// chain uses this overload to fetch folders only.
        /// </summary>
        public void BeginGetListItems(string listName, string listView, XElement query, XElement queryOptions, params string[] fields)
        {
            // Get the fields that will be viewFields
            XElement viewFields = GetViewFields(fields.Distinct());

            _spListsSoapClient.GetListItemsAsync(listName,
                                                 listView,
                                                 query,
                                                 viewFields,
                                                 rowLimit.ToString(),
                                                 queryOptions,
                                                 null,
                                                 viewFields);
        }

        public void BeginGetListItems(string listName, string listView, params string[] fields)
        {
            // Get the fields that will be viewFields
            XElement viewFields = GetViewFields(fields.Distinct());

            _spListsSoapClient.GetListItemsAsync(listName,
                                                 listView,
                                                 new XElement("Query"),
                                                 viewFields,
                                                 rowLimit.ToString(),
                                                 new XElement("QueryOptions"),
                                                 null,
                                                 viewFields);
        }

        /// <summary>
        /// The userState must be a ViewFields-shaped XElement. Client_GetItemsCompleted casts it to
        /// XElement and reads its FieldRef children, so any other object fails there.
        /// </summary>
        public void BeginGetListItems(string listName, string listView, object userState, params string[] fields)
        {
            // Get the fields that will be viewFields
            XElement viewFields = GetViewFields(fields.Distinct());

            _spListsSoapClient.GetListItemsAsync(listName,
                                                 listView,
                                                 new XElement("Query"),
                                                 viewFields,
                                                 rowLimit.ToString(),
                                                 new XElement("QueryOptions"),
                                                 null,
                                                 userState);
        }

        /// <summary>
        /// Turns a GetListItems reply into an "Items" element. Its first child is the userState
        /// ViewFields element, with a DefaultViewUrl attribute added, followed by one "Item" per
        /// row. Each Item has an attribute per FieldRef, holding the formatted value.
        /// </summary>
        private void Client_GetItemsCompleted(object sender, GetListItemsCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // Rethrown on the thread that completes the call, so no event is raised for a
                // failed request.
                throw e.Error;
            }
            XElement results = (XElement)e.UserState;
            string defaultUrl;

            //Default view url is the first file in the result list
            if (e.Result.Descendants(_rowsetSchemaNs + "row").ToArray().Count() > 0)
            {
                try
                {
                    defaultUrl = e.Result.Descendants(_rowsetSchemaNs + "row").ToArray().ElementAt(0).Attribute("ows_FileRef").Value;
                    results.Add(new XAttribute("DefaultViewUrl", defaultUrl));
                }
                catch
                {
                    results.Add(new XAttribute("DefaultViewUrl", ""));
                }
            }
            else
                results.Add(new XAttribute("DefaultViewUrl", ""));

                
            // Foreach row returned..
            XElement viewItems = new XElement("Items");
            viewItems.Add(results);
            foreach (XElement row in e.Result.Descendants(_rowsetSchemaNs + "row"))
            {
                // Build each Item
                XElement item = new XElement("Item");

                try
                {
                    // Rows without ows_ID fall back to ows_BdcIdentity. If both are missing, the
                    // exception escapes the handler.
                    item.Add(new XAttribute("ID", row.Attribute("ows_ID").Value));
                }
                catch
                {
                    item.Add(new XAttribute("ID", row.Attribute("ows_BdcIdentity").Value));
                }

                // Foreach viewFields column "defined"...
                foreach (XElement column in results.Descendants("FieldRef"))
                {
                    string fieldName = column.Attribute("Name").Value;
                    if (string.IsNullOrEmpty(fieldName)) continue;
                    string fieldType = column.Attribute("Type") != null ? column.Attribute("Type").Value : string.Empty;

                    // Scip the Item ID, we got that above
                    if (item.Attribute(fieldName) != null) continue;

                    // A column missing from the row becomes an empty string, which
                    // GetFormattedValue returns unchanged.
                    string attributeValue = row.Attribute("ows_" + fieldName) != null ? row.Attribute("ows_" + fieldName).Value : string.Empty;

                    // Look for an LCID.  If we don't find one, default to 0
                    int LCID = column.Attribute("LCID") != null ? int.Parse(column.Attribute("LCID").Value) : 0;

                    // Look for the number of decimals, default to 0
                    string decimalPos = column.Attribute("Decimals") != null ? column.Attribute("Decimals").Value : "0";

                    item.Add(new XAttribute(fieldName, GetFormattedValue(attributeValue, fieldType, LCID, decimalPos)));
                }
                viewItems.Add(item);
            }

            // Every handler subscribed at this moment runs, including whichever document library
            // step is hooked.
            GetListItemsCompleted(viewItems);
        }

        /// <summary>
        /// Used by Client_UpdateItemsCompleted. It turns a raw "type;#value" column value into
        /// display text for the column's Type, using the thread's current culture for numbers and
        /// dates.
        /// </summary>
        private string GetFormattedValue(string value, string type, int LCID)
        {
            // If nothing was returned, or the type is text...
            if (string.IsNullOrEmpty(value) || type == "Text") return value.Replace("string;#", string.Empty);

            // Grab the user's culture
            CultureInfo clientCulture = Thread.CurrentThread.CurrentCulture;

            if (type == "Note") return value;

            // Example: ";#Red;#Blue;#" splits, without its empty entries, into Red and Blue, and
            // is returned as "Red,Blue".
            if (type == "MultiChoice")
            {
                string[] items = value.Split(new[] { ";#" }, StringSplitOptions.RemoveEmptyEntries);
                var multichoice = new StringBuilder();

                for (int i = 0; i < items.Length; i++)
                {
                    multichoice.Append(items[i]);
                    if (i < (items.Length - 1)) multichoice.Append(',');
                }

                return multichoice.ToString();
            }
            else if (type == "TaxonomyFieldTypeMulti")
            {
                // Entries alternate between an id and a label, so only the odd indexes are kept.
                // For "a;#b;#c;#d", indexes 1 and 3 give "b,d".
                string[] items = value.Split(new[] { ";#" }, StringSplitOptions.RemoveEmptyEntries);
                var taxonomy = new StringBuilder();

                for (int i = 1; i < items.Length; i += 2)
                {
                    taxonomy.Append(items[i]);
                    if (i < (items.Length - 1)) taxonomy.Append(',');
                }

                return taxonomy.ToString();
            }
            else if (type == "Choice")
                return value;

            // Drops everything up to the first '#'. So "float;#12.5" becomes "12.5", while a value
            // with no '#' stays whole because IndexOf returns -1.
            value = value.Substring(value.IndexOf('#') + 1);
            switch (type)
            {
                case "Number":
                    decimal d = new decimal();
                    // A failed parse leaves d at 0, so an unparseable number displays as 0.
                    decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out d);
                    // The value is parsed invariantly, then printed through the current culture
                    // with grouping and up to sixteen decimals. In en-US, 1234.5 shows as
                    // "1,234.5".
                    return string.Format("{0:#,0.################}", double.Parse(d.ToString(), NumberStyles.Any));

                case "Currency":
                    d = new decimal();
                    decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out d);
                    return string.Format(clientCulture.NumberFormat, "{0:C}", d);

                case "Percentage":
                    d = new decimal();
                    decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out d);
                    // The P format multiplies by 100 with two decimals, so 0.25 shows as 25
                    // percent with two decimals.
                    return string.Format("{0:P}", double.Parse(d.ToString(), NumberStyles.Any));

                case "DateTime":
                    // DateTime.Parse uses the current culture and throws on text it cannot read.
                    // Only the short date part is returned.
                    return DateTime.Parse(value).ToShortDateString();

                case "LookupMulti":
                    return _lookUpMultiRegEx.Replace(value, ", ");
            }

            return value;
        }

        /// <summary>
        /// Used by Client_GetItemsCompleted. It works like the three-argument overload but also
        /// strips "float;#" from Text values and honours the column's decimal setting.
        /// </summary>
        private string GetFormattedValue(string value, string type, int LCID, string decimalPos)
        {
            // If nothing was returned, or the type is text...
            if (string.IsNullOrEmpty(value) || type == "Text") return value.Replace("string;#", string.Empty).Replace("float;#", string.Empty);

            // Grab the user's culture
            CultureInfo clientCulture = Thread.CurrentThread.CurrentCulture;
            string decimalFormat = string.Empty;
            
            if (type == "Note") return value;

            if (type == "MultiChoice")
            {
                string[] items = value.Split(new[] { ";#" }, StringSplitOptions.RemoveEmptyEntries);
                var multichoice = new StringBuilder();

                for (int i = 0; i < items.Length; i++)
                {
                    multichoice.Append(items[i]);
                    if (i < (items.Length - 1)) multichoice.Append(',');
                }

                return multichoice.ToString();
            }
            else if (type == "TaxonomyFieldTypeMulti")
            {
                string[] items = value.Split(new[] { ";#" }, StringSplitOptions.RemoveEmptyEntries);
                var taxonomy = new StringBuilder();

                for (int i = 1; i < items.Length; i += 2)
                {
                    taxonomy.Append(items[i]);
                    if (i < (items.Length - 1)) taxonomy.Append(',');
                }

                return taxonomy.ToString();
            }
            else if (type == "Choice")
                return value;

            value = value.Substring(value.IndexOf('#') + 1);
            switch (type)
            {
                case "Number":
                    decimal d = new decimal();
                    decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out d);

                    // "Automatic" keeps up to sixteen decimals. A digit count such as "2" selects
                    // N2, so 1234.5 shows as "1,234.50" in en-US.
                    if (decimalPos == "Automatic")
                        decimalFormat = "{0:#,0.################}";
                    else
                        decimalFormat = "{0:N" + decimalPos + "}";

                    return string.Format(decimalFormat, double.Parse(d.ToString(), NumberStyles.Any));

                case "Currency":
                    d = new decimal();
                    decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out d);

                    // With a digit count, C2 prints the current culture's currency with two
                    // decimals. "Automatic" uses that culture's default currency decimals.
                    if (decimalPos == "Automatic")
                        decimalFormat = "{0:C}";
                    else
                        decimalFormat = "{0:C" + decimalPos + "}";

                    return string.Format(clientCulture.NumberFormat, decimalFormat, d);

                case "Percentage":
                    d = new decimal();
                    decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out d);

                    if (decimalPos == "Automatic")
                    {
                        // The number is formatted and then parsed again.
                        string valueStr = string.Format("{0:#,0.################}", double.Parse(d.ToString(), NumberStyles.Any));
                        decimalFormat = "{0:P}";
                        return string.Format(decimalFormat, double.Parse(valueStr, NumberStyles.Any));
                    }
                    else
                        decimalFormat = "{0:P" + decimalPos + "}";

                    return string.Format(decimalFormat, double.Parse(d.ToString(), NumberStyles.Any));

                case "DateTime":
                    // A value with three colon-separated parts loses the text after its last
                    // colon, so a time of 10:30:00 becomes 10:30 before parsing.
                    if (value.Split(':').Count() > 2)
                    {
                        value = value.Substring(0, value.LastIndexOf(':'));
                    }
                    return DateTime.Parse(value).ToShortDateString();

                case "LookupMulti":
                    return _lookUpMultiRegEx.Replace(value, ", ");
            }

            return value;
        }
        #endregion

        #region DocLibViewItems

        /// <summary>
        /// Starts a three-step chain: read all folders, read the view's field definitions and
        /// items, then reread the items with the gathered fields. The chain ends with
        /// GetDocLibListItemsCompleted. Start only one chain per instance at a time, because every
        /// step waits on the shared GetListItemsCompleted event and would take any other reply as
        /// its own.
        /// </summary>
        public void BeginGetDocLibViewItems(string DocLibName, string DocLibView)
        {
            this._list = DocLibName;
            this._listView = DocLibView;

            // Instead of retrieving all list Items then finding the folders in them,
            // we're going to make a smaller request to just retrieve folders
            XElement queryOptions = new XElement("QueryOptions",
                new XElement("ViewAttributes", new XAttribute("Scope", "RecursiveAll")));

            // FSObjType equal to 1 selects folders. The RecursiveAll scope makes the query reach
            // folders at every depth, not just the top level.
            XElement query = new XElement("Query",
                new XElement("Where",
                    new XElement("Eq",
                        new XElement("FieldRef", new XAttribute("Name", "FSObjType")),
                        new XElement("Value", new XAttribute("Type", "Integer"), 1))));

            // Hook the folder handler, it unhooks itself when done.
            GetListItemsCompleted += Client_GetDocumentFoldersListItemsCompleted;

            // Get all folders of the library
            BeginGetListItems(_list, _listView, query, queryOptions, new string[] { "FileRef" });
        }

        // First step - collects the folders, then requests the view
        private void Client_GetDocumentFoldersListItemsCompleted(XElement x)
        {
            // Unhooked first, so the later steps' replies on the same event do not run this
            // handler again.
            GetListItemsCompleted -= Client_GetDocumentFoldersListItemsCompleted;

            // Each Item carries FileRef, because that was the only field requested.
            foreach (XElement row in x.Descendants("Item"))
            {
                // Build the folder
                folderList.Add(row.Attribute("FileRef").Value);
            }

            // Hook the handler for the view's list items, it unhooks itself when done.
            GetListItemsCompleted += Client_GetAllListItemsCompleted;

            // Get the view fields and the view's list items
            BeginGetListViewItems(_list, _listView);
        }

        // Second step - gets all list items(will include the files within the folder)
        private void Client_GetAllListItemsCompleted(XElement x)
        {
            if (!x.HasElements)
                return;

            if (x != null)
            {
                List<string> attributes = new List<string>();
                IEnumerable<XElement> items = x.Elements("Item");
                IEnumerable<XAttribute> attribs;

                // The first Item's attribute names, including ID, become the field list. Example:
                // an Item with ID and Title gives ID, Title, FileRef, Created, Modified, Editor,
                // _UIVersionString and FileSizeDisplay after the additions below.
                if (items.Count() > 0)
                {
                    attribs = items.ToArray()[0].Attributes();
                    foreach (XAttribute attrib in attribs)
                        attributes.Add(attrib.Name.ToString());
                }

                if (!attributes.Contains("FileRef")) attributes.Add("FileRef");
                if (!attributes.Contains("Created")) attributes.Add("Created");
                if (!attributes.Contains("Modified")) attributes.Add("Modified");
                if (!attributes.Contains("Editor")) attributes.Add("Editor");
                if (!attributes.Contains("_UIVersionString")) attributes.Add("_UIVersionString");
                if (!attributes.Contains("FileSizeDisplay")) attributes.Add("FileSizeDisplay");

                dctFilterTypes["FileRef"] = "Folders";

                xData = x;

                string[] listFields = new string[attributes.Count];
                int i = 0;
                foreach (var item in attributes)
                {
                    listFields[i] = item;
                    i++;
                }

                // Handlers are swapped before the request goes out, so the reply reaches only the
                // final step.
                GetListItemsCompleted -= Client_GetAllListItemsCompleted;

                // Hook the final handler for the document items
                GetListItemsCompleted += Client_GetDocumentListItemsCompleted;

                // Get the items with the collected fields
                BeginGetListItems(_list, _listView, listFields);
            }
        }

        // 3rd and final step, we get the real list items for the folders and files
        public void Client_GetDocumentListItemsCompleted(XElement x)
        {
            // Unhooks itself before raising the public event, so later GetListItems replies do not
            // reach it.
            GetListItemsCompleted -= Client_GetDocumentListItemsCompleted;

            if (!x.HasElements)
                return;

            GetDocLibListItemsCompleted(x);
        }

        #endregion
        
        #region Getting the ViewFields
        
        /// <summary>
        /// Has no completion event of its own. The field definitions lead to a GetListItems request
        /// whose result is raised through GetListItemsCompleted.
        /// </summary>
        public void BeginGetListViewItems(string listName, string view)
        {
            _spListsSoapClient.GetListAndViewAsync(listName, view);
        }

        // This gets us the "ViewFields" - those fields that were setup when the list was created
        // and then requests the list items for these fields.
        private void Client_GetViewCompleted(object sender, GetListAndViewCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                throw e.Error;
            }
            XElement list = e.Result.Element(_spSoapSchemaNs + "List");
            string listTitle = list.Attribute("Title").Value;
            XElement view = e.Result.Element(_spSoapSchemaNs + "View");
            string viewName = view.Attribute("Name").Value;

            XElement tmpViewFields = view.Element(_spSoapSchemaNs + "ViewFields");
            IEnumerable<XElement> viewFields = tmpViewFields.Elements();
            viewFields = viewFields.Select(x => new XElement("FieldRef", new XAttribute("Name", x.Attribute("Name").Value)));
            XElement vf = new XElement("ViewFields", viewFields.ToArray());
            // A deep copy, so the attributes added below reach only the userState copy and not the
            // ViewFields sent to the server.
            XElement resultsViewFields = new XElement(vf);

            // Grab the names of all viewFields in the new XElement
            IEnumerable<string> viewFieldNames = vf.Elements().Select(x => x.Attribute("Name").Value);
            foreach (string viewFieldName in viewFieldNames)
            {
                // Single throws if a view field is missing from the list's Fields or appears there
                // twice.
                var columnInformation = list.Element(_spSoapSchemaNs + "Fields").Elements().Single(f => f.Attribute("Name").Value == viewFieldName);

                string displayName = columnInformation.Attribute("DisplayName").Value;
                string type = columnInformation.Attribute("Type").Value;
                string lcid = string.Empty;
                string decimalPos = string.Empty;

                // Detect and set currency
                if (type == "Currency")
                {
                    if (columnInformation.Attribute("LCID") != null)
                    {
                       lcid = columnInformation.Attribute("LCID").Value;
                    }
                    if (columnInformation.Attribute("Decimals") != null)
                    {
                        decimalPos = columnInformation.Attribute("Decimals").Value;
                    }
                    else
                        decimalPos = "Automatic";
                }

                // Detect and set calculated
                if (type == "Calculated")
                {
                    // We need to get the actual result of the calculated
                    type = columnInformation.Attribute("ResultType").Value;
                    if (columnInformation.Attribute("LCID") != null)
                    {
                       lcid = columnInformation.Attribute("LCID").Value;
                    }

                    if (columnInformation.Attribute("Decimals") != null)
                    {
                        decimalPos = columnInformation.Attribute("Decimals").Value;
                    }
                    else
                        decimalPos = "Automatic";

                }

                // Runs after the calculated branch, so a calculated column with a Number result
                // also passes through here.
                if (type == "Number")
                {
                    if (columnInformation.Attribute("Decimals") != null)
                    {
                        decimalPos = columnInformation.Attribute("Decimals").Value;
                    }
                    else
                        decimalPos = "Automatic";
                }

                // Set to Percentage if true.
                if (columnInformation.Attribute("Percentage") != null && bool.Parse(columnInformation.Attribute("Percentage").Value)) type = "Percentage";

                // Grabbing the ViewField Attribute to apply new Attributes
                var column = resultsViewFields.Elements().Single(f => f.Attribute("Name").Value == viewFieldName);

                // Adding the collected Attributes
                column.Add(new XAttribute("DisplayName", displayName));
                column.Add(new XAttribute("Type", type));
                column.Add(new XAttribute("ListName", listTitle));
                if (!string.IsNullOrEmpty(lcid))
                {
                    column.Add(new XAttribute("LCID", lcid));
                }
                if (!string.IsNullOrEmpty(decimalPos))
                {
                    column.Add(new XAttribute("Decimals", decimalPos));
                }

                // Now we can save these as attributes, and process with FillRow
                if (type == "Lookup" || type == "LookupMulti")
                {
                    column.Add(new XAttribute("List", columnInformation.Attribute("List").Value));
                    column.Add(new XAttribute("ShowField", columnInformation.Attribute("ShowField").Value));
                }

                // For multi-choice columns, attach the available choices
                if (type == "MultiChoice")
                {
                    var newMultiChoice = new XElement("CHOICES");
                    var name = columnInformation.Attribute("Name").Value;

                    // foreach with a string loop variable converts each choice element to its text
                    // value through XElement's explicit string conversion.
                    var choices = list.Element(_spSoapSchemaNs + "Fields").Elements()
                        .Distinct()
                        .Single(f => f.Attribute("Name").Value == name)
                        .Element(_spSoapSchemaNs + "CHOICES")
                        .Elements()
                        .Distinct()
                        .Select(c => c);

                    foreach (string choice in choices)
                    {
                        newMultiChoice.Add(new XElement("choice", choice));
                    }

                    column.Add  (newMultiChoice);
                }
            }

            // If the view has no Title, add one based on LinkTitle
            var title = vf.Elements().SingleOrDefault(x => x.Attribute("Name").Value == "Title");
            // When the view lacks Title but has LinkTitle, a Title FieldRef is cloned from it and
            // added to both the request and the userState copy. Its Text type means "string;#" is
            // stripped from its values.
            if (title == null)
            {
                var linkTitle = vf.Elements().SingleOrDefault(x => x.Attribute("Name").Value == "LinkTitle");

                if (linkTitle != null)
                {
                    // Clone LinkTitle
                    var newLinkTitle = new XElement(linkTitle);
                    newLinkTitle.Attribute("Name").Value = "Title";
                    vf.Add(newLinkTitle);

                    // Title takes LinkTitle's DisplayName
                    newLinkTitle.Add(new XAttribute("DisplayName", resultsViewFields.Descendants("FieldRef").Single(item => item.Attribute("Name").Value == "LinkTitle").Attribute("DisplayName").Value));
                    newLinkTitle.Add(new XAttribute("Type", "Text"));
                    newLinkTitle.Add(new XAttribute("ListName", listTitle));

                    resultsViewFields.Add(newLinkTitle);
                }
            }

            // Queries by list title and view name. resultsViewFields is the userState that
            // Client_GetItemsCompleted reads.
            _spListsSoapClient.GetListItemsAsync(listTitle, viewName, new XElement("Query"), vf, Convert.ToString(rowLimit), new XElement("QueryOptions"), null, resultsViewFields);
        }
         
        // Convert a list of field names into a ViewFields XElement
        // This is used when we're attempting to maintain a list of only certain view fields
        private XElement GetViewFields(IEnumerable<string> fields)
        {
            // Null or empty names are dropped, so a caller's blank field produces no empty
            // FieldRef.
            return new XElement("ViewFields", fields.Where(f => !string.IsNullOrEmpty(f))
                .Select(f => new XElement("FieldRef", new XAttribute("Name", f))).ToArray());
        }
        #endregion

        #region GetListItemsAttachmentCollection
        public void BeginGetListItemAttachmentCollection(string listName, string listItemId)
        {
            _spListsSoapClient.GetAttachmentCollectionAsync(listName, listItemId);
        }

        public void BeginGetListItemAttachmentCollection(string listName, string listItemId, object userState)
        {
            _spListsSoapClient.GetAttachmentCollectionAsync(listName, listItemId, userState);
        }

        public event Action<XElement> GetListItemAttachmentCollectionCompleted = a => { };

        /// <summary>
        /// Raised right after GetListItemAttachmentCollectionCompleted for the same reply. It also
        /// passes the call's userState, or null when none was given.
        /// </summary>
        public event Action<XElement, object> GetListItemAttachmentCollectionCompletedObjectState = (a, c) => { };

        /// <summary>
        /// Wraps the text of every descendant of the reply in its own "Attachment" element. A
        /// failed call is rethrown and raises neither event.
        /// </summary>
        private void Client_GetAttachmentCollectionCompleted(object sender, GetAttachmentCollectionCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                throw e.Error;
            }

            XElement fileRefs = new XElement("Attachments");
            foreach (XElement attachment in e.Result.Descendants())
            {
                XElement fileRef = new XElement("Attachment");
                fileRef.Value = attachment.Value;
                fileRefs.Add(fileRef);
            }

            GetListItemAttachmentCollectionCompleted(fileRefs);
            if (e.UserState == null)
                GetListItemAttachmentCollectionCompletedObjectState(fileRefs, null);
            else
                GetListItemAttachmentCollectionCompletedObjectState(fileRefs, e.UserState);
        }

        #endregion

        #region Update List Items

        /// <summary>
        /// Sends each Item as one method of the batch: an Update, or the given command ("New",
        /// "Delete").
        /// </summary>
        public void BeginUpdateListItems(string listName, XElement items, XElement viewFields, string cmd = "Update")
        {
            // Get the user's culture
            CultureInfo clientCulture = Thread.CurrentThread.CurrentCulture;

            XElement updates = new XElement("Batch");
            int rowCounter = 0;
            foreach (XElement item in items.Descendants("Item"))
            {
                rowCounter++;
                XElement method = new XElement("Method");
                XAttribute attID = new XAttribute("ID", rowCounter);
                method.Add(attID);
                
                XAttribute attCmd = new XAttribute("Cmd", cmd);
                method.Add(attCmd);

                foreach (XAttribute fieldItem in item.Attributes())
                {
                    XElement field = new XElement("Field");

                    XAttribute att = new XAttribute("Name", fieldItem.Name);
                    field.Add(att);

                    string fieldColumnType = string.Empty;
                    // ID gets an empty type, which keeps it out of the exclusion test below. That
                    // way ID always reaches the Method, so the server can identify the row.
                    if (fieldItem.Name.ToString() != "ID")
                    {
                        // Get the column information from the view fields
                        fieldColumnType = viewFields.Elements().First(s1 => s1.Attribute("Name").Value == fieldItem.Name.ToString()).Attribute("Type").Value;
                    }

                    if (!string.IsNullOrEmpty(fieldItem.Value))
                    {
                        // If it's supposed to be currency, change from the user's culture to en-us
                        if (fieldColumnType == "Currency")
                        {
                            // Converts from the user's culture into en-US text and writes the
                            // result back into the caller's item attribute. For example, "1.234,50
                            // €" under de-DE becomes "1234.50".
                            fieldItem.Value = Convert.ToString(decimal.Parse(fieldItem.Value, NumberStyles.Currency, clientCulture.NumberFormat), new CultureInfo("en-us"));
                        }
                        else if (fieldColumnType == "Number")
                        {
                            fieldItem.Value = Convert.ToString(double.Parse(fieldItem.Value, NumberStyles.Any, clientCulture.NumberFormat), new CultureInfo("en-us"));
                        }
                    }

                    field.SetValue(fieldItem.Value);

                    // Now that we've gotten the value and associted the column values
                    // If the column value is lookup, don't include it in the update set - you can't update it.
                    if (fieldColumnType != "LookupMulti" && fieldColumnType != "Computed" && fieldColumnType != "Lookup" && fieldColumnType != "User" && fieldColumnType != "DateTime" )
                    {
                        method.Add(field);
                    }
                }
                updates.Add(method);
            }

            // viewFields doubles as userState, so Client_UpdateItemsCompleted can format the
            // returned rows by column type.
            _spListsSoapClient.UpdateListItemsAsync(listName, updates, viewFields);
        }

        public event Action<XElement> UpdateListItemsCompleted = a => { };

        /// <summary>
        /// Builds the same Items shape as Client_GetItemsCompleted but without DefaultViewUrl. It
        /// uses the three-argument formatter, and the ID comes only from ows_ID.
        /// </summary>
        private void Client_UpdateItemsCompleted(object sender, UpdateListItemsCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                throw e.Error;
            }
            // The cast relies on BeginUpdateListItems passing the ViewFields element as userState.
            XElement viewFields = (XElement)e.UserState;

            XElement viewItems = new XElement("Items");
            viewItems.Add(viewFields);
            // Foreach row returned..
            foreach (XElement row in e.Result.Descendants(_rowsetSchemaNs + "row"))
            {
                // Build each Item
                XElement item = new XElement("Item");
                item.Add(new XAttribute("ID", row.Attribute("ows_ID").Value));
                // Foreach viewFields column

                // We need the type off the column, not off the result
                foreach (XElement column in viewFields.Descendants("FieldRef"))
                {
                    string fieldName = column.Attribute("Name").Value;
                    if (string.IsNullOrEmpty(fieldName)) continue;

                    string fieldType = column.Attribute("Type") != null ? column.Attribute("Type").Value : string.Empty;

                    // Scip the Item ID, we got that above
                    if (item.Attribute(fieldName) != null) continue;

                    string attributeValue = row.Attribute("ows_" + fieldName) != null ? row.Attribute("ows_" + fieldName).Value : string.Empty;

                    // look for an LCID.  If we don't find one, default to 0
                    int LCID = column.Attribute("LCID") != null ? int.Parse(column.Attribute("LCID").Value) : 0;

                    item.Add(new XAttribute(fieldName, GetFormattedValue(attributeValue, fieldType, LCID)));
                }

                viewItems.Add(item);
            }

            UpdateListItemsCompleted(viewItems);
        }
        #endregion
    }
}
