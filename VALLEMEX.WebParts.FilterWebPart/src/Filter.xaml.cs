/*
 * Builds a panel of per-column value filters from an XML list description and turns the checked
 * states into the list of row ids to show. AddFilters reads each configured category's FieldRef
 * and gathers the distinct cell values, splitting comma-separated multi-value cells. GetValues
 * decides each value's first checked state, and BuildFilterableIdSet records which row ids carry
 * each value. First states come from a one-shot click-through file in the site store, from
 * per-value marker files saved under LayoutRoot.PersistStateId in the application store, or from
 * defaults. The checkbox handlers keep those marker files in step, and SetFilterStatus recomputes
 * the ids after each set is added or a click, raising UpdateViewableIdList.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls.Primitives;
using VALLEMEX.WebParts.Common;
using System.Xml.Linq;

namespace VALLEMEX.WebParts.FilterWebPart
{
    public partial class Filter : UserControl
    {
        /// <summary>
        /// Raised by SetFilterStatus with a "TreeItemChanged" element whose Items attribute holds
        /// the comma-joined ids of rows left visible. It is only raised when a handler is attached.
        /// </summary>
        public event Action<XElement> UpdateViewableIdList;

        private ObservableCollection<FilterSet> _filterCollection;
        /// <summary>
        /// Created empty on first read, so callers never see null. Assigning a new collection
        /// replaces every FilterSet that AddFilters added and that SetFilterStatus reads.
        /// </summary>
        public ObservableCollection<FilterSet> FilterCollection
        {
            get 
            {
                if (_filterCollection == null)
                    _filterCollection = new ObservableCollection<FilterSet>();

                return _filterCollection;
            }
            set
            {
                _filterCollection = value;
            }
        }

        
        public IsolatedStorageSettings userSettings = IsolatedStorageSettings.ApplicationSettings;

        private string directoryName = "Current_Selected_Node_Directory";
        private string nodeToExpand=String.Empty;

        /// <summary>
        /// Name of the site-store file holding a click-through selection. The constructor reads it
        /// and then deletes it, so it affects only one load.
        /// </summary>
        readonly string clickThroughFile ="clickThroughFile";
        /// <summary>
        /// Stays empty when no click-through file exists. A non-empty value switches GetValues and
        /// FilterCheckBox_Checked into click-through mode.
        /// </summary>
        string clickThroughContents = string.Empty;
        string clickThroughColumn;
        string clickThroughValue;
        string clickThroughId;

        /// <summary>
        /// Replaces '/' in column and value names so each maps to a single directory or file name;
        /// for example "A/B" becomes "A__B". GetValues and the click-through checks use the literal
        /// "__", so the two must stay equal.
        /// </summary>
        private string newReplaceCharacter = "__";
        public Filter()
        {
            InitializeComponent();

            // Makes XAML bindings in this control resolve against its own members, such as
            // FilterCollection.
            DataContext = this;

            using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForSite())
            {
                if (isolatedStorageFile.FileExists(clickThroughFile))
                {
                    using (IsolatedStorageFileStream rootFolder = isolatedStorageFile.OpenFile(clickThroughFile, FileMode.Open))
                    {
                        using (var reader = new StreamReader(rootFolder))
                        {
                            clickThroughContents = reader.ReadToEnd();
                            // The contents are split on "||", and each of the first three segments
                            // keeps only the text after its first ':' and before any second one.
                            // So "Col:Status||Val:Open||Id:12" gives column "Status", value "Open"
                            // and id "12".
                            var clickThroughContentsArray = clickThroughContents.Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                            clickThroughColumn = clickThroughContentsArray[0].Split(':')[1];
                            clickThroughValue = clickThroughContentsArray[1].Split(':')[1];
                            clickThroughId= clickThroughContentsArray[2].Split(':')[1];
                        }
                    }
                    // Deleting the file after reading makes the click-through a one-time
                    // selection. The next construction falls back to saved or default states.
                    isolatedStorageFile.DeleteFile(clickThroughFile);
                }
            }

            // FilterCollection is still empty here, and All is true on an empty sequence, so the
            // button starts collapsed.
            ClearAllFiltersButton.Visibility = FilterCollection.All(item => item.HasAllFilterItemsChecked)
                ? Visibility.Collapsed : Visibility.Visible;

            // Turns on mouse-wheel scrolling for the filter panel's ScrollViewer.
            ScrollViewerExtensions.SetIsMouseWheelScrollingEnabled(FilterScrollViewer, true);
       }

        public void AddFilters(XElement obj)
        {
            foreach (string view in LayoutRoot.FilterCategories)
            {
                // Single requires exactly one FieldRef whose Name equals the category name. That
                // element supplies the internal name, display name and field type.
                XElement fieldElement = obj.Descendants("FieldRef").Single(item => item.Attribute("Name").Value == view);

                if (fieldElement != null)
                {
                    var filterSet = new FilterSet
                    {
                        InternalName = fieldElement.Attribute("Name").Value,
                        DisplayName = fieldElement.Attribute("DisplayName").Value,
                        FieldType = fieldElement.Attribute("Type").Value,
                    };

                    // Lets a FilterSet trigger a recompute of the visible ids by raising
                    // FilterStatusChanged.
                    filterSet.FilterStatusChanged += s => SetFilterStatus(s);

                    switch (filterSet.FieldType)
                    {
                        // These field types hold several values in one cell, separated by commas,
                        // so each value must become its own filter entry.
                        case "TaxonomyFieldTypeMulti":
                        case "MultiChoice":
                        case "LookupMulti":
                            var query2 = obj.Descendants("Item").Attributes(view).Where(attribute => !attribute.Value.Contains(",")).Select(attribute => attribute.Value).Distinct().ToList();
                            var query3 = obj.Descendants("Item").Attributes(view).Where(attribute => attribute.Value.Contains(",")).Select(attribute => attribute.Value).Distinct().ToList();

                            // Cells without a comma are kept as they are. Each comma cell is then
                            // split, leading spaces are trimmed, and parts not yet seen are
                            // appended. Example: cells "Red", "Red, Blue" and "Blue,Green" give
                            // Red, Blue, Green.
                            foreach (string db in query3)
                            {
                                string[] vals = db.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (vals.Length > 0)
                                {
                                    foreach (var t in vals)
                                    {
                                        var value = t.TrimStart(' ');
                                        if (!query2.Contains(value))
                                            query2.Add(value);
                                    }
                                }
                            }
                            filterSet.Values = GetValues(filterSet, query2);
                            break;

                        default:
                            // Single-value fields use each distinct cell value as one entry,
                            // including the empty string for empty cells.
                            filterSet.Values = GetValues(filterSet, obj.Descendants("Item").Attributes(view).Select(item => item.Value).Distinct().ToList());
                            break;
                    }

                    // Must run after Values is assigned, because it fills the id set of each
                    // FilterItem just created.
                    BuildFilterableIdSet(filterSet, view, obj.Descendants("Item"));

                    FilterCollection.Add(filterSet);

                    // Called after each set is added, so during loading the event fires once per
                    // category, each time covering only the sets added so far.
                    SetFilterStatus(filterSet.FieldType);
                }
            }
        }

        /// <summary>
        /// Turns one column's distinct cell values into FilterItems and decides each item's Checked
        /// state, showing the empty value as "(Empty)". The result is sorted by display name with
        /// "(Empty)" first.
        /// </summary>
        private ObservableCollection<FilterItem> GetValues(FilterSet parent, List<string> list)
        {
            List<string> listOfPersistedNames = new List<string>();
            int countOfColumns = 0;
            int countOfValues = 0;

            // In click-through mode, only the column whose display name equals the click-through
            // column gets a persisted name: the click-through value with '/' written as "__".
            // Other columns get none, and saved state is not read.
            if (!String.IsNullOrEmpty(clickThroughContents))
            {
                if (parent.DisplayName == clickThroughColumn)
                {
                    listOfPersistedNames.Add(clickThroughValue.Replace("/", "__"));
                }
            }
            else
            {
                // A storage failure is swallowed, leaving no persisted names and both counts at
                // zero, so the default branches below apply.
                try
                {
                    // Saved state lives in the application store as
                    // PersistStateId/<column>/<value>, where each empty file marks a checked value
                    // (see FilterCheckBox_Checked).
                    if (!String.IsNullOrEmpty(LayoutRoot.PersistStateId))
                    {

                        using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication())
                        {

                            if (isolatedStorageFile.DirectoryExists(LayoutRoot.PersistStateId))
                            {
                                // countOfColumns counts every column directory saved under
                                // PersistStateId, not only this column's.
                                var columns = isolatedStorageFile.GetDirectoryNames(Path.Combine(LayoutRoot.PersistStateId, "*.*"));
                                if (columns.Count() > 0)
                                {
                                    countOfColumns = columns.Count();
                                }

                            }


                            // The file names in this column's directory become the list of checked
                            // values.
                            string pathToCheckForFilters = Path.Combine(LayoutRoot.PersistStateId, parent.DisplayName.Replace("/", "__"));
                            if (isolatedStorageFile.DirectoryExists(pathToCheckForFilters))
                            {
                                string filePath = Path.Combine(pathToCheckForFilters, "*.*");
                                var rootFolder = isolatedStorageFile.GetFileNames(filePath);
                                foreach (string file in rootFolder)
                                {
                                    string fileName = file;
                                    listOfPersistedNames.Add(fileName);
                                }
                            }

                            if (isolatedStorageFile.DirectoryExists(Path.Combine(LayoutRoot.PersistStateId, parent.DisplayName.Replace("/", "__"))))
                            {
                                var values = isolatedStorageFile.GetFileNames(Path.Combine(LayoutRoot.PersistStateId, parent.DisplayName.Replace("/", "__"), "*.*"));
                                if (values.Count() > 0)
                                {
                                    countOfValues = values.Count();
                                }
                            }
                        }
                    }

                }
                catch (IsolatedStorageException) { }
            }

            var filterItems = new List<FilterItem>();

            // In click-through mode, the empty value is checked when there are no persisted names
            // or "(Empty)" is among them. Other values are checked when no names exist, or when
            // their '/'-to-"__" form is a persisted name. Example: click-through value "A/B"
            // checks only "A/B" in its column, while every other column stays fully checked.
            if (!String.IsNullOrEmpty(clickThroughContents))
            {
                foreach (String s in list)
                {

                    var item = s;
                    if (String.IsNullOrEmpty(item))
                    {
                        if (listOfPersistedNames.Count == 0 || listOfPersistedNames.Contains("(Empty)"))
                        {
                            filterItems.Insert(0, new FilterItem(parent) { Name = item, DisplayName = "(Empty)",Checked=true});
                        }
                        else
                        {
                            filterItems.Insert(0, new FilterItem(parent) { Name = item, DisplayName = "(Empty)",Checked=false });
                        }
                    }
                    else
                    {
                        if (listOfPersistedNames.Count > 0)
                        {
                            string convertLookupToValidFileName = string.Empty;
                            if (item.Contains("/"))
                            {
                                convertLookupToValidFileName = item.Replace("/", "__");
                            }
                            else
                            {
                                convertLookupToValidFileName = item;
                            }
                            if (listOfPersistedNames.Contains(convertLookupToValidFileName))
                            {
                                filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item,Checked=true });
                            }
                            else
                            {
                                filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item,Checked=false });
                            }
                        }
                        else
                        {
                            filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = true });
                        }
                    }
                }
            }
            else if (!String.IsNullOrEmpty(LayoutRoot.PersistStateId))
            {
                // This column has saved state, so a value is checked only if its marker file
                // exists. The empty value is checked only if a file named "(Empty)" exists, which
                // is the name FilterCheckBox_Checked writes for it.
                if (listOfPersistedNames.Count > 0)
                {
                    foreach (String s in list)
                    {

                        var item = s;
                        if (String.IsNullOrEmpty(item))
                        {
                            if (listOfPersistedNames.Contains("(Empty)"))
                            {
                                filterItems.Insert(0, new FilterItem(parent) { Name = item, DisplayName = "(Empty)", Checked = true });
                            }
                            else
                            {
                                filterItems.Insert(0, new FilterItem(parent) { Name = item, DisplayName = "(Empty)", Checked = false });
                            }
                        }
                        else
                        {
                            if (listOfPersistedNames.Count > 0)
                            {
                                string convertLookupToValidFileName = string.Empty;
                                if (item.Contains("/"))
                                {
                                    convertLookupToValidFileName = item.Replace("/", "__");
                                }
                                else
                                {
                                    convertLookupToValidFileName = item;
                                }
                                if (listOfPersistedNames.Contains(convertLookupToValidFileName))
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = true });
                                }
                                else
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = false });
                                }
                            }
                            else
                            {
                                filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = true});
                            }
                        }
                    }
                }
                else
                {

                    // Nothing is saved anywhere, so the column named by
                    // LayoutRoot.UnCheckAllOnLoad starts fully unchecked and every other column
                    // starts fully checked.
                    if ((countOfColumns == 0) && (countOfValues == 0))
                    {
                        if (parent.DisplayName.Equals(LayoutRoot.UnCheckAllOnLoad))
                        {
                            foreach (String s in list)
                            {
                                var item = s;
                                if (String.IsNullOrEmpty(item))
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = "(Empty)", Checked = false });
                                }
                                else
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = false });
                                }
                            }
                        }
                        else
                        {
                            foreach (String s in list)
                            {
                                var item = s;
                                if (String.IsNullOrEmpty(item))
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = "(Empty)", Checked = true });
                                }
                                else
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = true });
                                }
                            }
                        }


                    }
                    else
                    {

                        // Some column has saved state but this column has no saved files, for
                        // example after all of its values were unchecked, so every value starts
                        // unchecked.
                        if (countOfValues == 0)
                        {
                            foreach (String s in list)
                            {
                                var item = s;
                                if (String.IsNullOrEmpty(item))
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = "(Empty)", Checked = false });
                                }
                                else
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = false });
                                }
                            }
                        }
                        else if (countOfColumns == 0)
                        {
                            foreach (String s in list)
                            {
                                var item = s;
                                if (String.IsNullOrEmpty(item))
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = "(Empty)", Checked = true });
                                }
                                else
                                {
                                    filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = true });
                                }
                            }
                        }

                    }

                }
            }
            else
            {
                // Without PersistStateId or a click-through, the first-load defaults apply: only
                // the UnCheckAllOnLoad column starts unchecked.
                if (parent.DisplayName.Equals(LayoutRoot.UnCheckAllOnLoad))
                {
                    foreach (String s in list)
                    {
                        var item = s;
                        if (String.IsNullOrEmpty(item))
                        {
                            filterItems.Insert(0, new FilterItem(parent) { Name = item, DisplayName = "(Empty)" , Checked=false});
                        }
                        else
                        {
                            filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item,Checked=false });
                        }
                    }
                }
                else
                {
                    foreach (String s in list)
                    {
                        var item = s;
                        if (String.IsNullOrEmpty(item))
                        {
                            filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = "(Empty)", Checked = true });
                        }
                        else
                        {
                            filterItems.Add(new FilterItem(parent) { Name = item, DisplayName = item, Checked = true });
                        }
                    }
                }
            }

            // Sorts by display name; the loop below then moves any "(Empty)" entry to the front
            // while the rest keep their order. For example "b", "(Empty)", "a" becomes "(Empty)",
            // "a", "b".
            var unCheckedEmptyItemList = (from filterItem in filterItems
                                          orderby filterItem.DisplayName
                                          select filterItem).ToList();

            ObservableCollection<FilterItem> sortedList = new ObservableCollection<FilterItem>();

            unCheckedEmptyItemList.ForEach(filterItem =>
            {
               if (filterItem.DisplayName.Equals("(Empty)"))
                   sortedList.Insert(0, filterItem);
               else
                   sortedList.Add(filterItem);

            });
           

            return sortedList;
        }
       
        /// <summary>
        /// Fills each FilterItem's FilterableIdSet with the LayoutRoot.IdColumnName attribute of
        /// every item whose cell holds that value. SetFilterStatus uses these sets to turn checked
        /// states into row ids.
        /// </summary>
        private void BuildFilterableIdSet(FilterSet filterSet, string filterView, IEnumerable<XElement> items)
        {
            if (filterSet.FieldType == "MultiChoice" || filterSet.FieldType == "LookupMulti" || filterSet.FieldType == "TaxonomyFieldTypeMulti")
            {
                foreach (FilterItem filterItem in filterSet.Values)
                {
                    // Multi-value cells are split on commas and matched by part, so "Red" matches
                    // an item whose cell reads "Red, Blue" but not one reading "Dark Red". The
                    // empty value matches only an empty cell.
                    var filteredItems = from t in items
                                        where  (String.IsNullOrEmpty(filterItem.Name) ? t.Attribute(filterView).Value == filterItem.Name : t.Attribute(filterView).Value.Split(',').Select(v => v.TrimStart(' ')).Contains(filterItem.Name))
                                        select t;

                    foreach (var element in filteredItems)
                        filterItem.FilterableIdSet.Add(element.Attribute(LayoutRoot.IdColumnName).Value);
                }
            }
            else
            {
                // Single-value fields match the whole cell exactly, so "Red" does not match a cell
                // reading "Red, Blue".
                foreach (FilterItem filterItem in filterSet.Values)
                {
                    IEnumerable<XElement> filteredItems = from t in items
                                                          where String.IsNullOrEmpty(filterItem.Name) ? t.Attribute(filterView).Value == filterItem.Name : t.Attribute(filterView).Value.Equals(filterItem.Name)
                                                          select t;

                    foreach (var element in filteredItems)
                        filterItem.FilterableIdSet.Add(element.Attribute(LayoutRoot.IdColumnName).Value);
                }
            }
        }

        /// <summary>
        /// Handles a checkbox bound to a whole FilterSet by recomputing the visible ids. It does
        /// nothing if the sender or its DataContext is not the expected type, or if the field type
        /// is empty.
        /// </summary>
        private void SelectAllFilter_SetStatus(object sender, RoutedEventArgs e)
        {
            var select = sender as CheckBox;

            if (select != null)
            {
                var filterSet = select.DataContext as FilterSet;

                if (filterSet != null)
                {

                    var fieldType = filterSet.FieldType;

                    if (!String.IsNullOrEmpty(fieldType))
                    {
                        SetFilterStatus(fieldType);
                    }
                }
            }
        }

        /// <summary>
        /// "includes" gathers ids to hide: for single-value sets not fully checked, the ids of
        /// their unchecked values, plus whatever the multi-value helpers return. "excludes" is
        /// every known id minus those, with duplicates removed by Except, and it is what the event
        /// carries. Example: rows 1 Open, 2 Closed, 3 Open; unchecking Closed hides 2 and sends
        /// "1,3".
        /// </summary>
        private void SetFilterStatus(string fieldType)
        {
            var includeList = new List<string>();
            var excludeList = new List<string>();
            IEnumerable<string> includes = null;
            IEnumerable<string> excludes = null;

            // These queries are lazy and run at ToArray below, so they read Checked states as they
            // are at that moment.
            includes = FilterCollection
                .Where(filterSet => !filterSet.HasAllFilterItemsChecked && filterSet.FieldType != "MultiChoice" && filterSet.FieldType != "LookupMulti" && filterSet.FieldType != "TaxonomyFieldTypeMulti")
                .SelectMany(filterSet => filterSet.Values.Where(filterItem => !filterItem.Checked).SelectMany(item => item.FilterableIdSet))
                .Concat(CreateMultiChoice(fieldType))
                .Concat(CreateMultiTaxonomy(fieldType))
                .Concat(CreateMultiLookup(fieldType))
                .Concat(CreateMultiFilter(fieldType));

            excludes = FilterCollection
                .SelectMany(filterSet => filterSet.Values)
                .SelectMany(filterItem => filterItem.FilterableIdSet)
                .Except(includes);

            // The clear button is shown only while at least one set has an unchecked value.
            ClearAllFiltersButton.Visibility = FilterCollection.All(item => item.HasAllFilterItemsChecked)
              ? Visibility.Collapsed : Visibility.Visible;


            XElement obj = null;
            if (excludes != null)
                obj = new XElement("TreeItemChanged", new XAttribute("Items", String.Join(",", excludes == null ? excludes : excludes.ToArray())));

            if (UpdateViewableIdList != null)
                UpdateViewableIdList(obj);

        }

        /// <summary>
        /// For MultiChoice sets that are not fully checked, a row is hidden only if none of its
        /// values are checked: the ids of unchecked values minus the ids of checked values.
        /// Example: row 7 reads "Red, Blue"; with Red unchecked and Blue checked, 7 is in both
        /// lists and stays visible.
        /// </summary>
        private IEnumerable<string> CreateMultiChoice(string fieldType)
        {
            IEnumerable<string> includes = null;
            IEnumerable<string> excludes = null;

            includes = FilterCollection.Where(filterSet => !filterSet.HasAllFilterItemsChecked && filterSet.FieldType == "MultiChoice")
                .SelectMany(filterSet => filterSet.Values.Where(filterItem => !filterItem.Checked).SelectMany(item => item.FilterableIdSet));

             excludes = FilterCollection.Where(filterSet => !filterSet.HasAllFilterItemsChecked && filterSet.FieldType == "MultiChoice")
                 .SelectMany(filterSet => filterSet.Values.Where(filterItem => filterItem.Checked).SelectMany(item => item.FilterableIdSet));

            return includes.Except(excludes);
        }

        /// <summary>
        /// Applies the same rule as CreateMultiChoice to LookupMulti sets.
        /// </summary>
        private IEnumerable<string> CreateMultiLookup(string fieldType)
        {
            IEnumerable<string> includes = null;
            IEnumerable<string> excludes = null;

            includes = FilterCollection.Where(filterSet => !filterSet.HasAllFilterItemsChecked && filterSet.FieldType == "LookupMulti")
               .SelectMany(filterSet => filterSet.Values.Where(filterItem => !filterItem.Checked).SelectMany(item => item.FilterableIdSet));

            excludes = FilterCollection.Where(filterSet => !filterSet.HasAllFilterItemsChecked && filterSet.FieldType == "LookupMulti")
                .SelectMany(filterSet => filterSet.Values.Where(filterItem => filterItem.Checked).SelectMany(item => item.FilterableIdSet));

            return includes.Except(excludes);
        }

        /// <summary>
        /// Applies the same rule as CreateMultiChoice to TaxonomyFieldTypeMulti sets.
        /// </summary>
        private IEnumerable<string> CreateMultiTaxonomy(string fieldType)
        {
            IEnumerable<string> includes = null;
            IEnumerable<string> excludes = null;

            includes = FilterCollection.Where(filterSet => !filterSet.HasAllFilterItemsChecked && filterSet.FieldType == "TaxonomyFieldTypeMulti")
               .SelectMany(filterSet => filterSet.Values.Where(filterItem => !filterItem.Checked).SelectMany(item => item.FilterableIdSet));

            excludes = FilterCollection.Where(filterSet => !filterSet.HasAllFilterItemsChecked && filterSet.FieldType == "TaxonomyFieldTypeMulti")
                .SelectMany(filterSet => filterSet.Values.Where(filterItem => filterItem.Checked).SelectMany(item => item.FilterableIdSet));

            return includes.Except(excludes);
        }

        private IEnumerable<string> CreateMultiFilter(string fieldType)
        {
            IEnumerable<string> includes = null;
            IEnumerable<string> excludes = null;

            includes = FilterCollection.Where(filterSet => !filterSet.HasAllFilterItemsChecked && (filterSet.FieldType == "MultiChoice" && filterSet.FieldType == "LookupMulti" && filterSet.FieldType == "TaxonomyFieldTypeMulti"))
                .SelectMany(filterSet => filterSet.Values.Where(filterItem => !filterItem.Checked).SelectMany(item => item.FilterableIdSet));

            excludes = FilterCollection.Where(filterSet => !filterSet.HasAllFilterItemsChecked && (filterSet.FieldType == "MultiChoice" && filterSet.FieldType == "LookupMulti" && filterSet.FieldType == "TaxonomyFieldTypeMulti"))
                .SelectMany(filterSet => filterSet.Values.Where(filterItem => filterItem.Checked).SelectMany(item => item.FilterableIdSet));

            return includes.Except(excludes);
        }

        #region Event Handlers

        /// <summary>
        /// Marks the item checked. When PersistStateId is set, it also creates an empty marker file
        /// PersistStateId/&lt;column&gt;/&lt;value&gt;, creating directories as needed, and
        /// GetValues reads that name back on the next load. Storage errors are swallowed, so the
        /// in-memory state can change without being saved.
        /// </summary>
        private void FilterCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox == null) return;

            var filterItem = checkBox.DataContext as FilterItem;

            filterItem.Checked = true;
            


            if (!String.IsNullOrEmpty(LayoutRoot.PersistStateId))
            {
                if(userSettings==null)
                 userSettings = IsolatedStorageSettings.ApplicationSettings;

                bool isIsolatedStorageFileEnabled = IsolatedStorageFile.IsEnabled;

                string columnName = filterItem.Parent.DisplayName.Replace("/", newReplaceCharacter);
                string columnValue = filterItem.DisplayName;

                string key = columnName + "_" + columnValue;

                int index = FilterAccordion.SelectedIndex;

                try
                {
                    using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication())
                    {

                        if (!isolatedStorageFile.DirectoryExists(LayoutRoot.PersistStateId))
                        {
                            isolatedStorageFile.CreateDirectory(LayoutRoot.PersistStateId);
                        }

                        string path = Path.Combine(LayoutRoot.PersistStateId, columnName);
                        if (!isolatedStorageFile.DirectoryExists(path))
                        {
                            isolatedStorageFile.CreateDirectory(path);
                        }

                        if (!String.IsNullOrEmpty(clickThroughContents))
                        {
                            String searchFilePath = Path.Combine(path, "*.*");
                            var saveFolderList = isolatedStorageFile.GetFileNames(searchFilePath);
                            // In click-through mode, checking a value in the click-through column
                            // first deletes every saved file there except the click-through value.
                            // That column's saved state then becomes the click-through value plus
                            // the newly checked one.
                            if (columnName == clickThroughColumn.Replace("/", "__"))
                            {
                                for (int i = 0; i < saveFolderList.Count(); i++)
                                {
                                    if (saveFolderList[i] != clickThroughValue.Replace("/", "__"))
                                    {
                                        string fileNameToDelete = Path.Combine(path, saveFolderList[i]);
                                        isolatedStorageFile.DeleteFile(fileNameToDelete);

                                    }
                                }

                            }
                            if (!isolatedStorageFile.FileExists(Path.Combine(path, columnValue)))
                            {
                                columnValue = columnValue.Replace("/", newReplaceCharacter);
                                // The stream is closed at once and the file stays empty; only its
                                // name carries state.
                                IsolatedStorageFileStream store = isolatedStorageFile.CreateFile(Path.Combine(path, columnValue));
                                store.Close();
                            }
                        }
                        else
                        {
                            if (!isolatedStorageFile.FileExists(Path.Combine(path, columnValue)))
                            {
                                columnValue = columnValue.Replace("/", newReplaceCharacter);
                                IsolatedStorageFileStream store = isolatedStorageFile.CreateFile(Path.Combine(path, columnValue));
                                store.Close();
                            }
                        }
                    }
                }
                catch (IsolatedStorageException) { }

            }
        }

        /// <summary>
        /// Marks the item unchecked and deletes its marker file. The column directory is kept even
        /// when it becomes empty, and GetValues then loads that column fully unchecked.
        /// </summary>
        private void FilterCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox == null) return;

            var filterItem = checkBox.DataContext as FilterItem;

            filterItem.Checked = false;

            try
            {
                if (!String.IsNullOrEmpty(LayoutRoot.PersistStateId))
                {
                    string columnName = filterItem.Parent.DisplayName.Replace("/", newReplaceCharacter);
                    string columnValue = filterItem.DisplayName;
                    int index = FilterAccordion.SelectedIndex;

                    string key = columnName + "_" + columnValue;

                    using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication())
                    {

                        if (isolatedStorageFile.DirectoryExists(LayoutRoot.PersistStateId))
                        {
                            string path = Path.Combine(LayoutRoot.PersistStateId, columnName);
                            if (isolatedStorageFile.DirectoryExists(path))
                            {

                                // The '/' replacement must happen before the existence check so
                                // the name matches the file the Checked handler created.
                                columnValue = columnValue.Replace("/", newReplaceCharacter);
                                if (isolatedStorageFile.FileExists(Path.Combine(path, columnValue)))
                                {
                                    String fileName = Path.Combine(path, columnValue);
                                    isolatedStorageFile.DeleteFile(fileName);
                                }


                                var rootFolder = isolatedStorageFile.GetFileNames(Path.Combine(path, "*.*"));

                            }

                        }
                    }
                }
            }
            catch (IsolatedStorageException) { }


        }

        /// <summary>
        /// Sets the flag on each FilterSet. This method does not call SetFilterStatus itself, so a
        /// view update can only come through the FilterSet, such as the FilterStatusChanged
        /// subscription made in AddFilters.
        /// </summary>
        private void ClearAllFiltersButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (var filterset in FilterCollection)
            {
                filterset.HasAllFilterItemsChecked = true;
            }
        }
        #endregion

        /// <summary>
        /// Stores the index of the open accordion section as a string in nodeToExpand. A null
        /// selection leaves the previous value in place.
        /// </summary>
        private void FilterAccordion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FilterSet item = (FilterSet)FilterAccordion.SelectedItem;

            if (item != null)
            {
                nodeToExpand = Convert.ToString(FilterAccordion.SelectedIndex);
            }
        }

        /// <summary>
        /// Recomputes the visible ids from the items' Checked states, which the Checked and
        /// Unchecked handlers maintain.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {

            var checkBox = sender as CheckBox;
            if (checkBox == null) return;

            var filterItem = checkBox.DataContext as FilterItem;

            SetFilterStatus(filterItem.Parent.FieldType);
        }

    }
}
