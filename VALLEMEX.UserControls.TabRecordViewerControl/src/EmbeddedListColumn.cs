/*
 * Holds one embedded list column. A setting string names a master field, a second list, one of its
 * views and a matching field. The list's items are fetched through SharepointClient into RawData,
 * and FilteredData keeps only the items whose matching-field attribute equals ValueToMatch.
 * FieldTypes keeps the FieldRef elements of the fetched response. Setting ValueToMatch, or a
 * completed fetch, refills the filtered items in place.
 */
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.UserControls.TabRecordViewerControl
{
    public class EmbeddedListColumn
    {
        /// <summary>
        /// Whole response of the last fetch; while it is null, FilterData does nothing.
        /// </summary>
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
            get
            {
                return _used;
            }
            set
            {
                _used = value;
            }
        }

        public SharepointClient Client { get; private set; }

        /// <summary>
        /// The same instance is kept for the object's life, and each completed fetch clears and
        /// refills it.
        /// </summary>
        SmartCollection<XElement> _fieldTypes = new SmartCollection<XElement>();
        public SmartCollection<XElement> FieldTypes
        {
            get
            {
                return _fieldTypes;
            }
        }

        string _valueToMatch = string.Empty;
        public string ValueToMatch
        {
            get
            {
                return _valueToMatch;
            }
            set
            {
                // Refilters only when the value actually changes; if no data has arrived yet, the
                // completed handler applies the current value later.
                if (_valueToMatch != value)
                {
                    _valueToMatch = value;
                    FilterData();
		        }
	        }
        }

        SmartCollection<XElement> _filteredData = new SmartCollection<XElement>();

        /// <summary>
        /// Copies the settings of another column but builds its own client; shared RawData is
        /// reused, otherwise a fetch is started here.
        /// </summary>
        public EmbeddedListColumn(EmbeddedListColumn col)
        {
            RawData = col.RawData;
            MasterListField = col.MasterListField;
            FieldPlace = col.FieldPlace;
            MultiListField = col.MultiListField;
            MultiListName = col.MultiListName;
            MultiListViewName = col.MultiListViewName;
            MultiListViewID = col.MultiListViewID;
            WebUrl = col.WebUrl;
            MultiURLCol = col.MultiURLCol;
            Client = new SharepointClient(col.WebUrl);
            EmbeddedListColumnWidth = col.EmbeddedListColumnWidth;
            _fieldTypes.AddRange(col.FieldTypes);

            if (RawData == null)
            {
                // Only a failure while starting the request is caught, and it is just written to
                // debug output; the result comes through the GetListItemsCompleted event.
                try
                {
                    ReadListData();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
            }
            // Filters the copied RawData at once; if RawData is still null this does nothing.
            FilterData();
        }

        /// <summary>
        /// Parses a semicolon-separated setting, turning spaces into _x0020_ so the names match
        /// XML-encoded attribute names. Example: "Place;Due Date;Tasks;All Items;Owner" gives
        /// FieldPlace "Place", MasterListField "Due_x0020_Date", MultiListName "Tasks",
        /// MultiListViewName "All_x0020_Items" and MultiListField "Owner".
        /// </summary>
        public EmbeddedListColumn(string val, string webUrl, string multiUrl)
        {
            WebUrl = webUrl;
            MultiURLCol = multiUrl;
            Client = new SharepointClient(WebUrl);

            string [] vals = val.Split(';');
            //This value's two sizes because of earlier versions of this control
            if (vals.Length == 5)
            {
                FieldPlace =vals[0].Replace(" ", "_x0020_");
                MasterListField = vals[1].Replace(" ", "_x0020_");
                MultiListName = vals[2].Replace(" ", "_x0020_");
                MultiListViewName = vals[3].Replace(" ", "_x0020_");
                MultiListField = vals[4].Replace(" ", "_x0020_");
            }
            else if (vals.Length == 4)
            {
                FieldPlace = string.Empty;
                MasterListField = vals[0].Replace(" ", "_x0020_");
                MultiListName = vals[1].Replace(" ", "_x0020_");
                MultiListViewName = vals[2].Replace(" ", "_x0020_");
                MultiListField = vals[3].Replace(" ", "_x0020_");
            }
        }

        public SmartCollection<XElement> FilteredData
        {
            get
            {
                return _filteredData;
            }
        }

        private void FilterData()
        {
            if (RawData != null)
            {
                _filteredData.Clear();
                // Items lacking the attribute are skipped rather than compared.
                _filteredData.AddRange(RawData.Descendants("Item").Where(x =>x.Attribute(MultiListField) != null && x.Attribute(MultiListField).Value == ValueToMatch));
            }
        }

        /// <summary>
        /// The stored names are decoded back to spaces for the request.
        /// </summary>
        public void ReadListData()
        {
            Client.GetListItemsCompleted += new Action<XElement>(Client_GetListItemsCompleted);
            Client.BeginGetListViewItems(MultiListName.Replace("_x0020_", " "), MultiListViewName.Replace("_x0020_", " "));
        }

        /// <summary>
        /// Replaces RawData with the response, then rebuilds FieldTypes from its FieldRef elements
        /// and FilteredData from its Item elements, using whatever ValueToMatch holds at that
        /// moment.
        /// </summary>
        void Client_GetListItemsCompleted(XElement obj)
        {

            RawData = obj;
            _fieldTypes.Clear();
            _filteredData.Clear();
            _fieldTypes.AddRange(obj.Descendants("FieldRef").Select(x=>x));
            _filteredData.AddRange(RawData.Descendants("Item").Where(x=>x.Attribute(MultiListField)!= null && x.Attribute(MultiListField).Value==ValueToMatch));
        }
    }
}
