/*
 * Builds a labeled drop-down filter whose entries are the distinct values of one column of a
 * SharePoint list view, and reports the IDs of matching items to the hosting control when the
 * choice changes. The constructor reads settings from the init parameters and a one-time
 * click-through file, builds the combo box, shows a loading dialog and starts the asynchronous
 * list request. Client_GetItemsCompleted stores the returned XML in items, fills the combo box and
 * picks the first selection from the click-through value, a persisted value or the configured
 * default. Each later selection runs PersistState and then sends a selectedItemChanged element
 * with the matching IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;
using System.IO.IsolatedStorage;
using System.IO;

namespace VALLEMEX.WebParts.SelectorWebPart
{
    /// <summary>
    /// Silverlight webpart to provide search-driven filtering capabilities to other WebPart/UserControls on a page.
    /// </summary>
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        //variables
        string columnName = string.Empty;
        string labelName = string.Empty;
        ComboBox comboBox;
        string listName = string.Empty;
        string listView = string.Empty;
        /// <summary>
        /// Holds the persisted selection last built by GetPersistanceStorageDetails; it is also
        /// passed to the page's popitSelector function when the page has a query string.
        /// </summary>
        string contents = string.Empty;
        SharepointClient _client;
        XElement items = null;
        /// <summary>
        /// Height stays 0 unless a height parameter is given, and width starts at 200; an empty
        /// height or width parameter sets that dimension to 200.
        /// </summary>
        double WebPartHeight;
        double WebPartWidth = 200;
        string clickThroughColumn;
        string clickThroughValue;
        string clickThroughId;
        /// <summary>
        /// Fixed name of the click-through file in the site-scoped store, kept apart from the
        /// application-scoped file named by PersistStateId.
        /// </summary>
        readonly string clickThroughFile = "clickThroughFile";
        string clickThroughContents;
        /// <summary>
        /// Static, so the values read by the most recently constructed instance are shared by all
        /// instances; a key absent from the parameters leaves the earlier value in place.
        /// </summary>
        internal static string PersistStateId { get; private set; }
        /// <summary>
        /// Default selection, compared with each distinct column value to decide whether it can be
        /// chosen when the list loads.
        /// </summary>
        internal static string SelectorValue { get; private set; }
        /// <summary>
        /// Last selection written by PersistState; reported to the page script when a persistence
        /// id is set and nothing ends up selected.
        /// </summary>
        string comboboxSelectedValue = string.Empty; 
        /// <summary>
        /// Constructor.  This Silverlight webpart constructor accepts and parses 
        /// the parameters passed in to it and then creates and displays the filter segment.
        /// </summary>
        /// <param name="properties">A dictionary of parameters sent in by the webpart XML and passed on by the DataWebPartControl</param>
        public LayoutRoot(IDictionary<string, string> properties) : base("Selector", properties)
        {
            // Exposes this instance to page JavaScript under the name LayoutRoot.
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);
            if (properties != null)
            {
                if (properties.Count > 0)
                {
                    if (properties.ContainsKey("persistStateId"))
                    {
                        PersistStateId = properties["persistStateId"];
                    }
                    if (properties.ContainsKey("defaultSelectorValue"))
                    {
                        SelectorValue = properties["defaultSelectorValue"];
                    }
                    if (properties.ContainsKey("list"))
                    {
                        listName = properties["list"];
                    }
                    if (properties.ContainsKey("selectorColumnName"))
                    {
                        columnName = properties["selectorColumnName"];
                    }
                    if (properties.ContainsKey("webUrl"))
                    {
                        _client = new SharepointClient(properties["webUrl"]);
                    }
                    if (properties.ContainsKey("listView"))
                    {
                        listView = properties["listView"];
                    }
                    if (properties.ContainsKey("selectorLabelName"))
                    {
                        labelName = properties["selectorLabelName"];
                    }
                    if (properties.ContainsKey("height"))
                    {
                        if (!string.IsNullOrEmpty(properties["height"]))
                        {
                            string WebPartHeightString = properties["height"];
                            // Only values containing px are parsed: for "150px" the last two
                            // characters are cut, leaving "150", which becomes 150; a value such
                            // as "150" without px keeps the current dimension.
                            if (WebPartHeightString.Contains("px"))
                            {
                                WebPartHeightString = WebPartHeightString.Substring(0, WebPartHeightString.Length - 2); //Removes the px values
                                if (!string.IsNullOrEmpty(WebPartHeightString))
                                {
                                    WebPartHeight = Convert.ToDouble(WebPartHeightString);
                                }
                            }
                        }
                        else
                        {
                            WebPartHeight = 200;
                        }
                    }
                    if (properties.ContainsKey("width"))
                    {
                        if (!string.IsNullOrEmpty(properties["width"]))
                        {
                            string WebPartWidthString = properties["width"];
                            if (WebPartWidthString.Contains("px"))
                            {
                                WebPartWidthString = WebPartWidthString.Substring(0, WebPartWidthString.Length - 2); //Removes the px values
                                if (!string.IsNullOrEmpty(WebPartWidthString))
                                {
                                    WebPartWidth = Convert.ToDouble(WebPartWidthString);
                                }
                            }
                        }
                        else
                        {
                            WebPartWidth = 200;
                        }
                    }
                }
            }
            // A click-through file in the site store is read once and deleted below, so only the
            // next load of the control sees it.
            using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForSite())
            {
                if (userStore.FileExists(clickThroughFile))
                {
                    using (IsolatedStorageFileStream isoStream = userStore.OpenFile(clickThroughFile, FileMode.Open))
                    {
                        using (StreamReader reader = new StreamReader(isoStream))
                        {
                            clickThroughContents = reader.ReadToEnd();
                            // Expects at least three "||"-separated segments, each with a colon;
                            // the text after the first colon is kept, so
                            // "col:Region||value:West||id:7" gives Region, West and 7.
                            string[] clickThroughStrings = clickThroughContents.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                            clickThroughColumn = clickThroughStrings[0].Split(':')[1];
                            clickThroughValue = clickThroughStrings[1].Split(':')[1];
                            clickThroughId = clickThroughStrings[2].Split(':')[1];
                        }
                    }
                    userStore.DeleteFile(clickThroughFile);
                }
            }
            StackPanel stackPanel = new StackPanel();
            // The combo box must exist before the list request completes, because the completion
            // handler leaves the UI untouched when comboBox is null.
            AddComboBox(stackPanel);

            // Closed again at the end of Client_GetItemsCompleted, on every path through it.
            WebPartControl.ShowLoadingDialog();

            // The handler is attached before the request starts so the completion is received.
            _client.GetListItemsCompleted += new Action<XElement>(Client_GetItemsCompleted);
            _client.BeginGetListViewItems(listName, listView);
        }

        /// <summary>
        /// Adds a <see cref="ComboBox"/> to the filter control
        /// </summary>
        /// <param name="stackPanel">The stackpanel to add the <see cref="ComboBox"/> to</param>
        private void AddComboBox(StackPanel stackPanel)
        {
            //wrap the combobox and its label in a horizontal stack panel to keep them together
            StackPanel comboBoxStackPanel = new StackPanel() { Orientation = Orientation.Horizontal };
            if (!string.IsNullOrEmpty(labelName))
            {
                TextBlock tb = new TextBlock { Text = labelName + ":", Margin = new Thickness(5, 10, 5, 0), FontWeight = FontWeights.Bold, VerticalAlignment = VerticalAlignment.Center };
                comboBoxStackPanel.Children.Add(tb);
            }
            // 65 is subtracted for the combo box: a width of 200 gives a max width of 135, and any
            // width under 65, such as 50, also ends at 135; a width of 0 is left unchanged.
            if (WebPartWidth > 0)
            {
                WebPartWidth -= 65;
                if (WebPartWidth < 0)
                {
                    WebPartWidth = 135;
                }
            }
            comboBox = new ComboBox
            {
                MaxWidth = WebPartWidth,
                MaxDropDownHeight = WebPartHeight,
                Margin = new Thickness(5, 10, 5, 0)
            };
            // Selections set in Client_GetItemsCompleted raise this handler too, so the initial
            // choice is filtered, persisted and reported the same way as a user's choice.
            comboBox.SelectionChanged += new SelectionChangedEventHandler(ComboBox_SelectionChanged);
            comboBoxStackPanel.Children.Add(comboBox);
            stackPanel.Children.Add(comboBoxStackPanel);

            Content = stackPanel;
        }

        /// <summary>
        /// Client_GetItemsCompleted is fired when the XML containing the list of items
        /// has returned from sharepoint, it populates the combobox with the distinct
        /// values of the selector column.
        /// </summary>
        /// <param name="x"></param>
        private void Client_GetItemsCompleted(XElement x)
        {
            //we are saving the items into a instance variable so we have them access in the event
            //the combobox selection is changed (since it lives outside the scope of this function)
            this.items = x;
            // Set when SelectorValue equals one of the non-empty distinct values; together with
            // PersistStateId it decides which branch below picks the initial selection.
            bool defaultValueFound = false;
            if (comboBox != null)
            {
                //take our XML list of *all* the items in the list view and filters it down to
                //a combobox accessible list of distinct column values.
                List<string> results = new List<string>();
                // Without a column name or returned data the combo box stays empty and only the
                // loading dialog is closed.
                if (!string.IsNullOrEmpty(columnName) && x != null)
                {
                    

                    // Items are grouped by the selector column's value, with an empty value mapped
                    // to "(Empty)": values West, "", East, West give the keys West, (Empty), East.
                    IEnumerable<IGrouping<string, XElement>> enumerableList = x.Descendants("Item").GroupBy(i => i.Attribute(columnName).Value == string.Empty ? "(Empty)" : i.Attribute(columnName).Value).Select(i => i).Distinct();
                    if (enumerableList != null)
                    {
                        if (enumerableList.Count() > 0)
                        {
                            List<string> tempList = new List<string>();
                            bool findForEmptyString = false;
                            for (int i = 0; i < enumerableList.Count(); i++)
                            {
                                // The empty marker is kept out of the sort and inserted at a fixed
                                // position afterwards.
                                if (enumerableList.ElementAt(i).Key.Equals("(Empty)"))
                                {
                                    findForEmptyString = true;
                                }
                                else
                                {
                                    if (String.Equals(SelectorValue, (enumerableList.ElementAt(i).Key).ToString()))
                                    {
                                        defaultValueFound = true;
                                    }
                                    tempList.Add((enumerableList.ElementAt(i).Key).ToString());
                                }
                            }
                            // The sorted values get "(Select All)" at index 0 and, when any item
                            // was empty, "(Empty)" at index 1: the example above gives (Select
                            // All), (Empty), East, West.
                            tempList.Sort();
                            tempList.Insert(0, "(Select All)");
                            if (findForEmptyString)
                            {
                                tempList.Insert(1, "(Empty)");
                            }
                            comboBox.ItemsSource = (IEnumerable)tempList;
                            // A click-through value takes precedence over the default and
                            // persisted values; the last entry equal to it is selected, otherwise
                            // index 0, "(Select All)".
                            if (!string.IsNullOrEmpty(clickThroughContents))
                            {
                                int i = 0;
                                foreach (string tempString in tempList)
                                {
                                    if (tempString == clickThroughValue)
                                    {
                                        comboBox.SelectedIndex = i;
                                    }
                                    i++;
                                }
                                if (comboBox.SelectedIndex == -1)
                                    comboBox.SelectedIndex = 0;
                            }
                            else if (!string.IsNullOrEmpty(SelectorValue))
                            {
                                // The branches below combine whether the default is in the list
                                // with whether a persistence id is set; here neither holds, so
                                // "(Select All)" is chosen.
                                if (!defaultValueFound && string.IsNullOrEmpty(PersistStateId))
                                {
                                    if (comboBox.Items.Count>0 && comboBox.Items.Contains("(Select All)"))
                                    {
                                        comboBox.SelectedIndex = 0;
                                    }
                                }

                                else if (!defaultValueFound && !string.IsNullOrEmpty(PersistStateId))
                                {
                                    // A query-string or stored value is applied even though the
                                    // default itself is not in the list.
                                    string getIsolatedStorageValue = GetPersistanceStorageDetails();
                                    if (!string.IsNullOrEmpty(getIsolatedStorageValue))
                                    {
                                        if (getIsolatedStorageValue.Length > 0)
                                        {
                                            comboBox.SelectedItem = getIsolatedStorageValue;
                                        }
                                        else
                                        {
                                            if (comboBox.Items.Contains(SelectorValue))
                                            {
                                                comboBox.SelectedItem = SelectorValue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The default is not in the list and nothing is stored
                                        // under the persistence id, so "(Select All)" is chosen.
                                        if (comboBox.Items.Count() > 0)
                                        {
                                            comboBox.SelectedIndex = 0;
                                        }
                                    }
                                }
                                else if (defaultValueFound && !string.IsNullOrEmpty(PersistStateId))
                                {
                                    // With a listed default and a persistence id, a stored value
                                    // wins over the default, which is used only when nothing is
                                    // stored.
                                    string getIsolatedStorageValue = GetPersistanceStorageDetails();
                                    if (!string.IsNullOrEmpty(getIsolatedStorageValue))
                                    {
                                        if (getIsolatedStorageValue.Length > 0)
                                        {
                                            comboBox.SelectedItem = getIsolatedStorageValue;
                                        }
                                        else
                                        {
                                            if (comboBox.Items.Contains(SelectorValue))
                                            {
                                                comboBox.SelectedItem = SelectorValue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A default exists in the list, but nothing is stored
                                        // under the persistence id, so the default is chosen.
                                        if (comboBox.Items.Contains(SelectorValue))
                                        {
                                            comboBox.SelectedItem = SelectorValue;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(PersistStateId))
                                    {
                                        string getIsolatedStorageValue = GetPersistanceStorageDetails();
                                        if (!string.IsNullOrEmpty(getIsolatedStorageValue))
                                        {
                                            if (getIsolatedStorageValue.Length > 0)
                                            {
                                                comboBox.SelectedItem = getIsolatedStorageValue;
                                            }
                                            else
                                            {
                                                if (comboBox.Items.Contains(SelectorValue))
                                                {
                                                    comboBox.SelectedItem = SelectorValue;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (comboBox.Items.Contains(SelectorValue))
                                            {
                                                comboBox.SelectedItem = SelectorValue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reached when the default is in the list and no
                                        // persistence id is set, so the default itself is
                                        // selected.
                                        if (comboBox.Items.Count > 0)
                                        {
                                            if (comboBox.Items.Contains(SelectorValue))
                                            {
                                                comboBox.SelectedItem = SelectorValue;
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // With no click-through and no default, a persisted value is
                                // selected if one is found, otherwise the first entry.
                                if (!string.IsNullOrEmpty(PersistStateId))
                                {
                                    string getIsolatedStorageValue = GetPersistanceStorageDetails();
                                    if (!string.IsNullOrEmpty(getIsolatedStorageValue))
                                    {
                                        comboBox.SelectedItem = getIsolatedStorageValue;
                                    }
                                    else
                                    {
                                        if (comboBox.Items.Count > 0)
                                        {
                                            comboBox.SelectedIndex = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    if (comboBox.Items.Count > 0)
                                    {
                                        comboBox.SelectedIndex = 0;
                                    }
                                }
                            }
                        }
                    }

                    // When the page has a query string and no entry got selected, the first entry
                    // is chosen and, if the query string holds a non-empty value under
                    // PersistStateId, contents goes to the page's popitSelector function; a
                    // missing key throws and the empty catch ignores it.
                    if (HtmlPage.Document.QueryString.Count > 0)
                    {
                        if (comboBox.SelectedIndex == -1)
                        {
                            comboBox.SelectedIndex = 0;
                            try
                            {
                                if (!string.IsNullOrEmpty(HtmlPage.Document.QueryString[PersistStateId].ToString()))
                                {
                                    HtmlPage.Window.Invoke("popitSelector", contents);
                                }
                            }
                            catch { }
                        }
                    }
                    else if ((!string.IsNullOrEmpty(clickThroughContents) || !string.IsNullOrEmpty(PersistStateId) || !string.IsNullOrEmpty(SelectorValue)) && comboBox.SelectedIndex == -1)
                    {
                        comboBox.SelectedIndex = 0;
                        if (!string.IsNullOrEmpty(clickThroughContents))
                        {
                            HtmlPage.Window.Invoke("popitSelector", clickThroughValue);
                        }
                        else if (!string.IsNullOrEmpty(PersistStateId))
                        {
                            HtmlPage.Window.Invoke("popitSelector", comboboxSelectedValue);
                        }
                        else if (!string.IsNullOrEmpty(SelectorValue))
                        {
                            HtmlPage.Window.Invoke("popitSelector", SelectorValue);
                        }
                    }
                }
            }
            // The dialog opened in the constructor is closed even when the column name or data is
            // missing; errors from closing are ignored.
            try
            {
                WebPartControl.CloseLoadingDialog();
            }
            catch { }
        }

        /// <summary>
        /// Saves the current selection under PersistStateId so GetPersistanceStorageDetails can
        /// restore it on a later load; nothing is saved without an id, without the combo box, or
        /// when the selection is empty.
        /// </summary>
        private void PersistState()
        {
            if(!string.IsNullOrEmpty(PersistStateId)){
                if (comboBox != null)
                {
                    //gets filter item out into lower-level accessible variable
                    comboboxSelectedValue = Convert.ToString(comboBox.SelectedItem);
                    //Check if both ID and value exist
                    string persistanceIdString = PersistStateId;
                    if (!string.IsNullOrEmpty(comboboxSelectedValue))
                    {
                        // Uses the application-scoped store, which GetPersistanceStorageDetails
                        // also reads, not the site store holding the click-through file.
                        using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication())
                        {
                            using (var fileStream = userStore.CreateFile(persistanceIdString))
                            {
                                using (var sw = new StreamWriter(fileStream))
                                {
                                    sw.Write(comboboxSelectedValue);
                                }
                            }
                        }
                        // The value also goes to the page's localStoreSetValue function;
                        // GetPersistanceStorageDetails asks localStoreGetValue before falling back
                        // to the isolated storage file.
                        HtmlPage.Window.Invoke("localStoreSetValue", new object[] { comboboxSelectedValue });
                    }
                }
            }
            
        }

        /// <summary>
        /// Looks for the persisted selection in order: the query string if it holds PersistStateId,
        /// then the page's localStoreGetValue function, then the isolated storage file. It returns
        /// the contents field, which keeps its earlier value when no source yields one, when
        /// PersistStateId is empty, when comboBox is null, or when any step throws.
        /// </summary>
        private string GetPersistanceStorageDetails()
        {
            if (!string.IsNullOrEmpty(PersistStateId))
            {
                if (comboBox != null)
                {
                    try
                    {
                        if (HtmlPage.Document.QueryString.Count > 0)
                        {
                            if (HtmlPage.Document.QueryString.ContainsKey(PersistStateId))
                            {
                                // With several parameters, the first entry's value and each later
                                // entry's key are appended with "&" to contents as it stands:
                                // starting empty, entries a=1 and b=2 give "1&b&", trimmed to
                                // "1&b".
                                if (HtmlPage.Document.QueryString.Count > 1)
                                {
                                    int QueryStringCount = HtmlPage.Document.QueryString.Count;
                                    for (int i = 0; i < QueryStringCount; i++)
                                    {
                                        if (i == 0)
                                            contents = contents + HtmlPage.Document.QueryString.ToList().ElementAt(i).Value + "&";
                                        else
                                            contents = contents + HtmlPage.Document.QueryString.ToList().ElementAt(i).Key + "&";
                                    }
                                    contents = contents.Substring(0, contents.Length - 1);
                                }
                                else
                                {
                                    // With PersistStateId as the only parameter, its value is used
                                    // directly.
                                    contents = HtmlPage.Document.QueryString[PersistStateId].ToString();
                                }
                            }
                            else
                            {
                                // A non-null result from the page script is preferred over the
                                // file; a non-string result becomes null through the as cast.
                                if(HtmlPage.Window.Invoke("localStoreGetValue") != null)
                                {
                                    contents = HtmlPage.Window.Invoke("localStoreGetValue") as string;
                                }
                                else
                                {
                                    using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication())
                                    {
                                        if (userStore.FileExists(PersistStateId))
                                        {
                                            using (IsolatedStorageFileStream isoStream = userStore.OpenFile(PersistStateId, FileMode.Open))
                                            {
                                                using (StreamReader reader = new StreamReader(isoStream))
                                                {
                                                    contents = reader.ReadToEnd();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if(HtmlPage.Window.Invoke("localStoreGetValue") != null)
                            {
                                contents = HtmlPage.Window.Invoke("localStoreGetValue") as string;
                            }
                            else
                            {
                                using (IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication())
                                {
                                    if (userStore.FileExists(PersistStateId))
                                    {
                                        using (IsolatedStorageFileStream isoStream = userStore.OpenFile(PersistStateId, FileMode.Open))
                                        {
                                            using (StreamReader reader = new StreamReader(isoStream))
                                            {
                                                contents = reader.ReadToEnd();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                    
                }
            }
            return contents;
        }

        /// <summary>
        /// ComboBox_SelectionChanged is fired when the selected item in the combobox changes.
        /// When the combobox changes we want to see if we have an existing items list (<see cref="XElement"/>).
        /// If we have, we construct an XML fragment with the IDs of the matching items to send back to the
        /// calling control via SendEvent.
        /// </summary>
        /// <param name="s">The sender</param>
        /// <param name="e">The event args</param>
        private void ComboBox_SelectionChanged(object s, EventArgs e)
        {
            // Convert.ToString turns a null selection into an empty string, so a cleared selection
            // skips filtering and persistence but still runs the width check.
            string comV = Convert.ToString((s as ComboBox).SelectedItem);
            string[] returnResults = null;
            if (comV != string.Empty)
            {
                // items is null until the list request completes; Client_GetItemsCompleted assigns
                // it before setting any selection, so selections made there are filtered.
                if (items != null)
                {
                    
                    // The choice is saved before the event is sent, including the "(Select All)"
                    // and "(Empty)" entries.
                    PersistState();
                    IEnumerable<string> results = null;
                    // The two marker entries select items with an empty column value and all
                    // items; any other entry matches the column value exactly, so "West" returns
                    // the _idField values of both West items.
                    if (comV.Equals("(Empty)"))
                    {
                        results = items.Descendants("Item").Where(i => i.Attribute(columnName).Value == string.Empty).Select(i => i.Attribute(_idField).Value);
                    }
                    else if (comV.Equals("(Select All)"))
                    {
                        results = items.Descendants("Item").Select(i => i.Attribute(_idField).Value);
                    }
                    else
                    {
                        results = items.Descendants("Item").Where(i => i.Attribute(columnName).Value == comV).Select(i => i.Attribute(_idField).Value);
                    }
                    //this cannot be null
                    if (results != null)
                    {
                        // No event is sent when the choice matches no item.
                        if (results.Count() > 0)
                        {
                            //we convert our list of results to an array to pass back to the parent
                            returnResults = results.ToArray();
                            // The IDs are joined by WebPartControl.GetDelimitedString into the
                            // Items attribute of the element sent to the hosting control.
                            XElement selectedItemChanged = new XElement("selectedItemChanged", new XAttribute("Items", WebPartControl.GetDelimitedString(returnResults)));
                            //send the response element back to the parent and have them handle it
                            SendEvent(selectedItemChanged);
                        }
                    }
                }
            }
            TextBlock tb = new TextBlock();
            TextBlock tbText = new TextBlock()
            {
                Text = comV
            };
            //checks wether comboBox text overlaps the provided width in context of label 
            if (!string.IsNullOrEmpty(labelName))
            {
                tb.Text = labelName;
                // The estimate is two 5-pixel margins plus the label and selected-text widths,
                // compared with the width already reduced in AddComboBox; each selection whose
                // estimate exceeds it shrinks MaxWidth by another 5, for example 135 to 130.
                double textWidth = 5 + tb.ActualWidth + 5 + tbText.ActualWidth;
                if (textWidth > WebPartWidth)
                {
                    comboBox.MaxWidth = comboBox.MaxWidth - 5;
                }
            }
        }
    }
}
