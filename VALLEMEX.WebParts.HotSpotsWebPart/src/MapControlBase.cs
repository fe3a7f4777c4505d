/*
 * Loads the items of a SharePoint list view and turns each row into a map hot spot. A concrete
 * subclass supplies the actual pins, clusters, regions and lines through the abstract members at
 * the end. The constructor starts an asynchronous list query. Its completion handler indexes every
 * item ID and resolves the configured magnitude and status columns to display names, then fills
 * the subclass's selectors. In address mode it first geocodes rows one at a time, using
 * _resultSetCounter, before anything is drawn. UpdateVisibleDataPoints is the single render path:
 * it filters rows, computes the size ranges, dispatches rows to the builders, and then recenters
 * the map. _resultSet is the shared XML that every step reads, and saved list updates are merged
 * back into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;
using Microsoft.Maps.MapControl;
using ImageTools;
using ImageTools.Controls;
using VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef;
using VALLEMEX.WebParts.Common;
using System.Globalization;
using System.Threading;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Windows.Browser;
using System.Runtime.Serialization.Json;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    /// <summary>
    /// Keeps one XML copy of the list data plus the selection state: chosen magnitude and status
    /// columns, asset filter and publisher filter IDs. Every redraw is computed from that state.
    /// Subclasses only build and show or hide map elements when asked, and they start moves or
    /// resizes after a details window is confirmed.
    /// </summary>
    public abstract class MapControlBase: DataWebPartControl
    {

        #region Protected properities
        /// <summary>
        /// Replaced by a new viewer each time a details window opens. The Closed handlers read
        /// DialogResult and Tag from this field, so only the most recently opened window is
        /// tracked.
        /// </summary>
        DetailedItemViewer _detailsWindow = new DetailedItemViewer();

        /// <summary>
        /// Index into _resultSet's Item elements of the row now being checked or geocoded. The
        /// geocode chain advances it one row at a time and resets it to 0 after the last row.
        /// </summary>
        private int _resultSetCounter = 0;
        
        /// <summary>
        /// Largest pin diameter in pixels used by GetPinSize's linear scale. It keeps 18 until
        /// DetermineHotSpotMaximas finds a configured maximum of at least 5.
        /// </summary>
        protected double _maxPinSize = 18;

        /// <summary>
        /// Pin diameter floor applied in GetPinSize. A value of 0 means no floor, so the smallest
        /// magnitude maps to a zero-sized pin.
        /// </summary>
        protected double _minpinSize = 0;

        /// <summary>
        /// Highest magnitude found among the rows last rendered. It is the top of the input range
        /// that GetPinSize maps onto 0.._maxPinSize.
        /// </summary>
        protected double _maxPinValue = 0;

        /// <summary>
        /// Lowest magnitude found among the rows last rendered. Empty magnitude cells count as 0
        /// here, so a single blank row pulls this down to 0.
        /// </summary>
        protected double _minPinValue = 0;

        /// <summary>
        /// Largest line thickness used by GetLineSize. It keeps 18 unless DetermineLineMaximas
        /// reads a configured maximum of at least 5.
        /// </summary>
        protected double _maxLineSize = 18;

        /// <summary>
        /// Line thickness floor used by GetLineSize. Zero disables the floor.
        /// </summary>
        protected double _minLineSize = 0;

        /// <summary>
        /// Highest magnitude among the rendered rows, computed for line scaling.
        /// </summary>
        protected double _maxLineValue = 0;

        /// <summary>
        /// Lowest magnitude among the rendered rows, computed for line scaling.
        /// </summary>
        protected double _minLineValue = 0;

        protected Border _hotSpotFlyOutLabelRoot = new Border();

        //Determine if the filterAction came from this webpart or the publisher
        protected bool _fromOnPublisher = false;

        /// <summary>
        /// Display names of the configured magnitude columns, in configuration order and without
        /// duplicates, as read from the ViewFields element of the query result.
        /// </summary>
        protected List<string> _MapHotSpotMagnitudeColumns = new List<string>();

        /// <summary>
        /// Internal (Name) forms of the magnitude columns, in step with the display-name list
        /// above. The ViewFields property appends these to the field list.
        /// </summary>
        protected List<string> _MapHotSpotMagnitudeOriginalColumns = new List<string>();

        /// <summary>
        /// Display names of the configured status columns, collected without duplicates when the
        /// list data arrives.
        /// </summary>
        protected List<string> _MapHotSpotStatusColumnName = new List<string>();

        /// <summary>
        /// Internal names of the status columns. They are also appended to ViewFields.
        /// </summary>
        protected List<string> _MapHotSpotStatusOriginalColumnName = new List<string>();

        /// <summary>
        /// Stays true until the first UpdateVisibleDataPoints finishes. LoadFilter ignores
        /// publisher filters until then.
        /// </summary>
        protected bool _firstLoad = true;

        /// <summary>
        /// Cached result of casting Application.Current; filled on first access through
        /// CurrentApplication.
        /// </summary>
        private App _currentApplication;
       

        /// <summary>
        /// Field list built lazily by the ViewFields property and then reused.
        /// </summary>
        private List<string> _viewFields;

        /// <summary>
        /// Set to true when a details window closes with DialogResult true and a move or resize
        /// begins. Set to false when the window is dismissed any other way.
        /// </summary>
        protected bool _isMouseCapture;

        /// <summary>
        /// Root of the list query result. It holds a ViewFields element whose children carry Name
        /// and DisplayName, and Item elements whose attributes are the column values. Geocoding
        /// writes coordinates into these items, and saved updates replace their attributes.
        /// </summary>
        protected XElement _resultSet;

        /// <summary>
        /// Rows grouped by their raw "X,Y" text, so only rows whose coordinate strings match
        /// exactly share a cluster.
        /// </summary>
        protected IEnumerable<IGrouping<string, XElement>> _resultSetGrpbyLatLong;

        /// <summary>
        /// Static, so it is shared by every instance. Each constructor replaces it with a new
        /// client and subscribes that instance's completion handlers.
        /// </summary>
        protected static SharepointClient _spMapHotSpotListClient;

        private ColorPicker _colorPickerTool;

        private InformationWindow _infoWindow;

        /// <summary>
        /// Row whose coordinates FindAddressForLatLong has just set. The reverse geocode completion
        /// saves it and then sets it back to null.
        /// </summary>
        protected XElement _missingHotSpotData;

        protected Location _hotspotOriginalLocation;

        /// <summary>
        /// Attribute name of the magnitude column used for sizing. Empty or null disables magnitude
        /// sizing, and every pin gets the configured default diameter.
        /// </summary>
        protected string _selectedMapHotSpotMagnitudeColumnName;

        /// <summary>
        /// Attribute name of the status column that chooses each pin's color or image in
        /// CreateStatusPinImage.
        /// </summary>
        protected string _selectedMapHotSpotStatusColumnName;

        /// <summary>
        /// Asset value used to narrow the rows that are drawn. It applies only when
        /// ImageAssetColumn is also configured.
        /// </summary>
        protected string _selectedInternalWorldAsset;

        /// <summary>
        /// Chooses how the asset filter matches. At 0, a row matches when its asset value is a
        /// substring of _selectedInternalWorldAsset. Any other value requires exact equality.
        /// </summary>
        protected int _selectedInternalWorldIndex;

        /// <summary>
        /// Item IDs from the most recent publisher filter. Null means no filter has been received,
        /// and every row is used.
        /// </summary>
        protected IEnumerable<string> _filterIds;

        /// <summary>
        /// ID of every Item in _resultSet, in document order. It is rebuilt on each list load and
        /// is the set that performance-mode filtering hides from.
        /// </summary>
        protected List<string> _allIds;

        /// <summary>
        /// Display name of the first details column, shown in NavigateToUrl's error text.
        /// </summary>
        protected string _mapHotSpotDetailsWindowColumnName;

        /// <summary>
        /// Set to true before a forward geocode result is written back to the list, and to false
        /// before a reverse geocode result is saved.
        /// </summary>
        protected bool _UpdateLatLongFromAddressOnLoad;

        #endregion

        #region Constructors

        
        /// <summary>
        /// Order matters here: the client must exist before LoadMapData, because the request is
        /// issued through it. Nothing is drawn yet. Rendering starts when
        /// MapHotSpotListClient_GetListItemsCompleted receives the items.
        /// </summary>
        public MapControlBase(IDictionary<string, string> properties)
            : base("HotSpots", properties)
        {
            CreateSharepointClient();
            LoadMapData();
        }

        /// <summary>
        /// Builds the shared client against the application URL and routes both query and update
        /// completions to this instance.
        /// </summary>
        private void CreateSharepointClient()
        {
            _spMapHotSpotListClient = new SharepointClient(CurrentApplication.ApplicationUrl.ToString());

            _spMapHotSpotListClient.GetListItemsCompleted += MapHotSpotListClient_GetListItemsCompleted;

            _spMapHotSpotListClient.UpdateListItemsCompleted += MapHotSpotListClient_UpdateListItemsCompleted;
        }

        /// <summary>
        /// Merges a saved item back into _resultSet. The response must hold exactly one Item, and
        /// its ID must match exactly one local row, or Single throws. ReplaceAttributes drops every
        /// old attribute on the local row, so any column missing from the response disappears
        /// locally. Outside performance mode the current filter set is then redrawn. In performance
        /// mode nothing is redrawn.
        /// </summary>
        void MapHotSpotListClient_UpdateListItemsCompleted(XElement obj)
        {
            XElement updatedItem = obj.Descendants("Item").Single();

            string id = updatedItem.Attribute(CurrentApplication.IDColumnName).Value;

            _resultSet.Descendants("Item").Single(x => x.Attribute(CurrentApplication.IDColumnName).Value.Equals(id)).ReplaceAttributes(updatedItem.Attributes());

            if (!CurrentApplication.MapHotSpotImprovePerformance)
            {
                IEnumerable<XElement> itemstoUpdate = null;

                // Redraws only the publisher-filtered rows when a filter is active, so the saved
                // change does not bring back hidden hot spots.
                if(_filterIds  != null)
                    itemstoUpdate = _resultSet.Descendants("Item").Where(row => _filterIds.Contains(row.Attribute(CurrentApplication.IDColumnName).Value));
                else
                    itemstoUpdate = _resultSet.Descendants("Item");

                UpdateVisibleDataPoints(itemstoUpdate);
            }
        }

        #endregion

        /// <summary>
        /// Asks for the configured view of the hot-spot list; the answer arrives in
        /// MapHotSpotListClient_GetListItemsCompleted.
        /// </summary>
        private void LoadMapData()
        {
            _spMapHotSpotListClient.BeginGetListViewItems(CurrentApplication.MapHotSpotListName, CurrentApplication.MapListViewId.ToString());
        }

        /// <summary>
        /// Scans the rows passed in for the lowest and highest magnitude and loads the pixel limits
        /// from configuration. It does nothing when no magnitude column is selected or the
        /// configured maximum is under 5, and the previous limits stay in force. Empty cells and
        /// cells that fail to parse both count as 0. For example, values "5", "" and "$20" under an
        /// en-US culture give a range of 0 to 20. Max and Min throw on an empty sequence, so
        /// callers pass only non-empty sets.
        /// </summary>
        private void DetermineHotSpotMaximas(IEnumerable<XElement> resultSet)
        {
            if (!string.IsNullOrEmpty(_selectedMapHotSpotMagnitudeColumnName))
            {
                if (CurrentApplication.MapHotSpotMagnitudeMaximumPixelDiameter >= 5)
                {
                    _maxPinSize = CurrentApplication.MapHotSpotMagnitudeMaximumPixelDiameter;

                    _minpinSize = CurrentApplication.MapHotSpotMagnitudeMinimumPixelDiameter;

                    _maxPinValue = resultSet.Max((row) =>
                    {
                        if (string.IsNullOrEmpty(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value))
                            return 0;

                        double val = 0;
                        // When TryParse fails, val is left at 0, so text such as "n/a" counts as a
                        // zero magnitude.
                        double.TryParse(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out val);
                        return val;
                    });

                    _minPinValue = resultSet.Min((row) =>
                    {
                        if (string.IsNullOrEmpty(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value))
                            return 0;

                        double val = 0;
                        double.TryParse(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out val);
                        return val;
                    });
                }
            }
        }

        /// <summary>
        /// Same range scan as DetermineHotSpotMaximas, but it fills the line fields and reads the
        /// thickness limits. It runs only when lines can be drawn and the configured maximum
        /// thickness is at least 5.
        /// </summary>
        private void DetermineLineMaximas(IEnumerable<XElement> resultSet)
        {
            if (!string.IsNullOrEmpty(_selectedMapHotSpotMagnitudeColumnName))
            {
                if (CurrentApplication.MapDrawableLineMagnitudeMaximumThickness >= 5)
                {
                    _maxLineSize = CurrentApplication.MapDrawableLineMagnitudeMaximumThickness;

                    _minLineSize = CurrentApplication.MapDrawableLineMagnitudeMinimumThickness;

                    _maxLineValue = resultSet.Max((row) =>
                    {
                        if (string.IsNullOrEmpty(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value))
                            return 0;

                        double val = 0;
                        double.TryParse(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out val);
                        return val;
                    });

                    _minLineValue = resultSet.Min((row) =>
                    {
                        if (string.IsNullOrEmpty(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value))
                            return 0;

                        double val = 0;
                        double.TryParse(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out val);
                        return val;
                    });
                }
            }
        }

        /// <summary>
        /// Runs once the list view arrives and fixes the order of setup. It stores the XML, indexes
        /// IDs, maps configured column names to display names, fills the magnitude, status and
        /// overlay selectors, and only then geocodes or draws. Each configured column must appear
        /// exactly once in ViewFields, or Single throws. The Contains checks keep repeated loads
        /// from adding duplicate names.
        /// </summary>
        void MapHotSpotListClient_GetListItemsCompleted(XElement result)
        {
            string columnName;

            string originalColumnName;

            _resultSet = result;

            // Rebuilt from scratch so that hide lists in LoadFilter cover exactly the items just
            // loaded.
            _allIds = new List<string>();
            foreach (var item in _resultSet.Descendants("Item"))
            {
                _allIds.Add(item.Attribute(CurrentApplication.IDColumnName).Value);
            }

            if (CurrentApplication.MapHotSpotDetailsColumns.Count > 0)
                _mapHotSpotDetailsWindowColumnName = _resultSet.Element("ViewFields").Elements().Single(s => s.Attribute("Name").Value == CurrentApplication.MapHotSpotDetailsColumns[0]).Attribute("DisplayName").Value;

            if (CurrentApplication.MapHotSpotMagnitudeColumnName.Count > 0)
            {
                foreach (var item in CurrentApplication.MapHotSpotMagnitudeColumnName)
                {
                    // Reads the display name for the internal column name configured in the
                    // application.
                    columnName = _resultSet.Element("ViewFields").Elements().Single(s => s.Attribute("Name").Value == item).Attribute("DisplayName").Value;

                    if (!string.IsNullOrEmpty(columnName) && !_MapHotSpotMagnitudeColumns.Contains(columnName))
                    {
                        _MapHotSpotMagnitudeColumns.Add(columnName);
                    }

                    // The Name attribute looked up here is the same text as item, since the match
                    // was on Name. The repeated lookup still requires the column to be in the
                    // view.
                    originalColumnName = _resultSet.Element("ViewFields").Elements().Single(s => s.Attribute("Name").Value == item).Attribute("Name").Value;

                    if (!string.IsNullOrEmpty(originalColumnName) && !_MapHotSpotMagnitudeOriginalColumns.Contains(originalColumnName))
                    {
                        _MapHotSpotMagnitudeOriginalColumns.Add(originalColumnName);
                    }
                }

                FillMagnitudeComboBox();
            }

            if (CurrentApplication.StatusColumnName.Count > 0)
            {
                foreach (var item in CurrentApplication.StatusColumnName)
                {
                    columnName = _resultSet.Element("ViewFields").Elements().Single(s => s.Attribute("Name").Value == item).Attribute("DisplayName").Value;

                    if (!string.IsNullOrEmpty(columnName) && !_MapHotSpotStatusColumnName.Contains(columnName))
                    {
                        _MapHotSpotStatusColumnName.Add(columnName);
                    }

                    originalColumnName = _resultSet.Element("ViewFields").Elements().Single(s => s.Attribute("Name").Value == item).Attribute("Name").Value;

                    if (!string.IsNullOrEmpty(originalColumnName) && !_MapHotSpotStatusOriginalColumnName.Contains(originalColumnName))
                    {
                        _MapHotSpotStatusOriginalColumnName.Add(originalColumnName);
                    }
                }

                FillStatusComboBox();
            }
           
            FillOverlaysComBox();

            // In address mode drawing waits: the geocode chain starts at the first row, walks
            // every row, and calls UpdateVisibleDataPoints itself when it reaches the end.
            if ((CurrentApplication.MapLocationType == LocationType.Address) && (_resultSet.Descendants("Item").Count() > 0))
            {
                CheckAddressForHotSpot(_resultSet.Descendants("Item").First());
            }
            else
                UpdateVisibleDataPoints(_resultSet.Descendants("Item"));
        }

        /// <summary>
        /// Applies a filter published by another web part. Calls before the data arrives or before
        /// the first render are ignored, and those IDs are not stored. Outside performance mode the
        /// map is rebuilt from the matching rows. In performance mode existing elements are only
        /// shown or hidden by ID.
        /// </summary>
        public void LoadFilter(IEnumerable<string> filterIds)
        {
            if (_resultSet == null) 
                return;

            if (!_firstLoad)
            {
                _filterIds = filterIds;

                _fromOnPublisher = true;

                IEnumerable<string> intersection;
                if (!CurrentApplication.MapHotSpotImprovePerformance)
                {
                    UpdateVisibleDataPoints(_resultSet.Descendants("Item").Where(row => filterIds.Contains(row.Attribute(CurrentApplication.IDColumnName).Value)));
                }
                else
                {
                    ShowDataPoints(_filterIds);
                    
                    //Get hotspots/overlays to Hide
                    var hideToshow = _allIds.Except(_filterIds);
                    HideDataPoints(hideToshow);
                    
                    //WorldIamge filter
                    if (!string.IsNullOrEmpty(_selectedInternalWorldAsset) && !string.IsNullOrEmpty(CurrentApplication.ImageAssetColumn))
                    {
                        // The asset filter narrows the result further. Worked example: all
                        // {1,2,3,4}, filter {2,3}, asset matches {3,4}. Everything is hidden, then
                        // only 3 is shown.
                        if (_selectedInternalWorldIndex == 0)
                        {
                            // Substring rule for index 0. A selected value "North;South" matches
                            // rows whose asset is "North" or "South". A row with an empty asset
                            // also matches, because every string contains the empty string.
                            intersection = _resultSet.Descendants("Item").Where(row => _selectedInternalWorldAsset.Contains(row.Attribute(CurrentApplication.ImageAssetColumn).Value)).Select(r => r.Attribute(CurrentApplication.IDColumnName).Value);
                        }
                        else
                        {
                            intersection = _resultSet.Descendants("Item").Where(row => row.Attribute(CurrentApplication.ImageAssetColumn).Value == _selectedInternalWorldAsset).Select(r => r.Attribute(CurrentApplication.IDColumnName).Value);
                        }

                        HideDataPoints(_allIds);

                        ShowDataPoints(intersection.Intersect(_filterIds));
                    }
                    
                }
            }
        }

        /// <summary>
        /// The single render path. It applies the asset filter, clears the old elements, recomputes
        /// the size ranges, and builds an element per row (or per shared location) for the active
        /// render mode. It then recenters the map, closes the loading dialog and notifies the page.
        /// The sequence passed in is lazy, so Count and each builder loop enumerate it again
        /// against the current XML.
        /// </summary>
        protected void UpdateVisibleDataPoints(IEnumerable<XElement> resultSet)
        {
            if (!string.IsNullOrEmpty(_selectedInternalWorldAsset) && !string.IsNullOrEmpty(CurrentApplication.ImageAssetColumn))
            {
                if (_selectedInternalWorldIndex == 0)
                {
                    resultSet = resultSet.Where(row => _selectedInternalWorldAsset.Contains(row.Attribute(CurrentApplication.ImageAssetColumn).Value));
                }
                else
                    resultSet = resultSet.Where(row => row.Attribute(CurrentApplication.ImageAssetColumn).Value == _selectedInternalWorldAsset);
            }

            // The old elements are cleared before the new ones are built, so repeated calls do not
            // stack duplicate hot spots.
            ClearDataPoints();

            // Max and Min throw on an empty sequence. With no rows, the previous size ranges are
            // left as they were.
            if (resultSet.Count() > 0)
            {
                DetermineHotSpotMaximas(resultSet);

                if (CurrentApplication.RenderMode == HotSpotRenderMode.Mixed || CurrentApplication.RenderMode == HotSpotRenderMode.DrawableLine)
                    DetermineLineMaximas(resultSet);
            }

            switch (CurrentApplication.RenderMode)
            {
                case HotSpotRenderMode.CircleOrImage:
                    // Outside performance mode, rows at identical coordinate text are merged. A
                    // lone row becomes a pin, and two or more become one cluster element. In
                    // performance mode every row gets its own pin, even when rows overlap.
                    if (!CurrentApplication.MapHotSpotImprovePerformance)
                    {
                        // Grouping key example: X "10.5" and Y "20.1" give "10.5,20.1". "10.5" and
                        // "10.50" are different keys, so those rows are not clustered.
                        _resultSetGrpbyLatLong = resultSet.GroupBy(r => r.Attribute(CurrentApplication.MapHotSpotXColumnName).Value + "," + r.Attribute(CurrentApplication.MapHotSpotYColumnName).Value);

                        using (var enumerator = _resultSetGrpbyLatLong.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                var row = enumerator.Current;

                                // Collects every row in the current set whose key equals this
                                // group's key, which is the same rows the group holds.
                                IEnumerable<XElement> temp = resultSet.Where(r =>(r.Attribute(CurrentApplication.MapHotSpotXColumnName).Value + "," + r.Attribute(CurrentApplication.MapHotSpotYColumnName).Value) == row.Key);

                                if (temp.Count() == 1)
                                    BuildPinImageHotSpot(temp.First());
                                else if (temp.Count() > 1)
                                    BuildClusterHotSpot(temp);
                            }
                        }
                    }
                    else
                    {
                        foreach (var row in resultSet)
                        {
                            BuildPinImageHotSpot(row);
                        }

                    }
                    break;

                case HotSpotRenderMode.DrawableRegion:
                    foreach (var row in resultSet)
                    {
                        BuildDrawableRegionHotSpot(row);
                    }
                    break;

                case HotSpotRenderMode.DrawableLine:
                    foreach (var row in resultSet)
                    {
                        BuildDrawableLineHotSpot(row);
                    }
                    break;

                // Mixed mode reads each row's type column after trimming. It must be exactly
                // "Line", "Region" or "Point" (case-sensitive). Rows with another value, or with
                // no type attribute, are not drawn.
                case HotSpotRenderMode.Mixed:
                    foreach (var row in resultSet)
                    {
                        if (row.Attribute(CurrentApplication.HotSpotTypeColumnName) != null)
                        {
                            string type = row.Attribute(CurrentApplication.HotSpotTypeColumnName).Value.Trim();

                            switch (type)
                            {
                                case "Line":
                                    BuildDrawableLineHotSpot(row);
                                    break;
                                case "Region":
                                    BuildDrawableRegionHotSpot(row);
                                    break;
                                case "Point":
                                    BuildPinImageHotSpot(row);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
            }

            // Recentering runs after all builders, so the view fits the elements just created.
            SetMapCenterPointAndZoom();

            // Hide the loading overlay
            WebPartControl.CloseLoadingDialog();

            // Any exception from the page notification is swallowed, so _firstLoad is still
            // cleared and later filters are still accepted.
            try
            {
                SendHTMLEvent();
            }
            catch { }

            _firstLoad = false;

        }

        /// <summary>
        /// One step of the sequential geocode chain, driven by _resultSetCounter. A row is sent to
        /// the geocoder only when X or Y is empty and it has an address. A row with neither
        /// coordinates nor address gets "0","0". Rows that need no lookup advance the counter and
        /// go straight to the next row, so a run of such rows is handled by recursion in one call.
        /// After the last row the counter resets, everything is drawn, and any stored filter is
        /// applied again.
        /// </summary>
        protected void CheckAddressForHotSpot(XElement row)
        {
            bool callGeoCodeService = false;

            if ((string.IsNullOrEmpty(row.Attribute(CurrentApplication.MapHotSpotXColumnName).Value)) || (string.IsNullOrEmpty(row.Attribute(CurrentApplication.MapHotSpotYColumnName).Value)))
            {
                if (string.IsNullOrEmpty(row.Attribute(CurrentApplication.AddressColumnName).Value))
                {
                    callGeoCodeService = false;

                    // Coordinates of "0" are given to rows that cannot be located, so later
                    // coordinate parsing and grouping still see a value.
                    row.Attribute(CurrentApplication.MapHotSpotXColumnName).Value = "0";

                    row.Attribute(CurrentApplication.MapHotSpotYColumnName).Value = "0";
                }
                else
                {
                    callGeoCodeService = true;
                }
            }

            if (callGeoCodeService)
            {
                // The request carries the configured map key as its credentials; the reply is
                // handled in GeocodeService_GeocodeCompleted.
                GeocodeRequest request = new GeocodeRequest();

                request.Credentials = new Credentials();

                request.Credentials.ApplicationId = CurrentApplication.BingMapKey;

                request.Query = string.IsNullOrEmpty(row.Attribute(CurrentApplication.AddressColumnName).Value) ? "No Address" : row.Attribute(CurrentApplication.AddressColumnName).Value;

                GeocodeServiceClient geocodeService = new GeocodeServiceClient();

                geocodeService.GeocodeAsync(request);

                geocodeService.GeocodeCompleted += GeocodeService_GeocodeCompleted;
            }
            else //Continue loop on each location found
            {
                _resultSetCounter++;

                // More rows remain, so the chain checks the next one. ElementAt re-enumerates the
                // Item list by index each time.
                if (_resultSet.Descendants("Item").Count() != _resultSetCounter)
                {
                    CheckAddressForHotSpot(_resultSet.Descendants("Item").ElementAt(_resultSetCounter));
                }
                else if (_resultSet.Descendants("Item").Count() == _resultSetCounter)
                {
                    _resultSetCounter = 0;//Reset counter back to Zero

                    UpdateVisibleDataPoints(_resultSet.Descendants("Item"));

                    if (_filterIds != null)
                        LoadFilter(_filterIds);
                }
            }
        }

        /// <summary>
        /// Completes one lookup and continues the chain at the next row. Coordinates are written as
        /// longitude into X and latitude into Y, formatted with the UI culture. A single match can
        /// also be saved to the list. With several matches the first location is used and
        /// LocationCount is set to "2". With none, LocationCount is set to "0".
        /// </summary>
        void GeocodeService_GeocodeCompleted(object sender, GeocodeCompletedEventArgs e)
        {
            // A failed lookup is taken as no match, and the next row is looked up. With no result
            // the counter is not advanced, so the same row is requested again.
            if (e.Error != null)
            {
                _resultSet.Descendants("Item").ElementAt(_resultSetCounter).SetAttributeValue("LocationCount", "0");
                _resultSetCounter++;
            }
            else if (e.Result != null)
            {
                GeocodeResponse geocodeResponse = e.Result;

                if (geocodeResponse.Results.Count == 1)
                {
                    _resultSet.Descendants("Item").ElementAt(_resultSetCounter).Attribute(CurrentApplication.MapHotSpotXColumnName).Value = geocodeResponse.Results[0].Locations[0].Longitude.ToString(Thread.CurrentThread.CurrentUICulture);

                    _resultSet.Descendants("Item").ElementAt(_resultSetCounter).Attribute(CurrentApplication.MapHotSpotYColumnName).Value = geocodeResponse.Results[0].Locations[0].Latitude.ToString(Thread.CurrentThread.CurrentUICulture);

                    if(CurrentApplication.UpdateLatLongColumnsOnFirstAddressLookup)
                    {
                        // Adding a row that already has a parent puts a copy into the new Items
                        // element, so the row stays in _resultSet.
                        // MapHotSpotListClient_UpdateListItemsCompleted later merges the saved
                        // attributes back by ID.
                        XElement newItems = new XElement("Items");

                        newItems.Add(_resultSet.Descendants("Item").ElementAt(_resultSetCounter));

                        _UpdateLatLongFromAddressOnLoad = true;

                        // Passes _resultSet's ViewFields element along as the field list for the
                        // update.
                        _spMapHotSpotListClient.BeginUpdateListItems(CurrentApplication.MapHotSpotListName, newItems, _resultSet.Element("ViewFields"));
                    }
                }
                else
                {
                    if (geocodeResponse.Results.Count == 0)
                    {
                        _resultSet.Descendants("Item").ElementAt(_resultSetCounter).SetAttributeValue("LocationCount", "0");
                    }
                    else
                    {
                        _resultSet.Descendants("Item").ElementAt(_resultSetCounter).Attribute(CurrentApplication.MapHotSpotXColumnName).Value = geocodeResponse.Results[0].Locations[0].Longitude.ToString(Thread.CurrentThread.CurrentUICulture);

                        _resultSet.Descendants("Item").ElementAt(_resultSetCounter).Attribute(CurrentApplication.MapHotSpotYColumnName).Value = geocodeResponse.Results[0].Locations[0].Latitude.ToString(Thread.CurrentThread.CurrentUICulture);

                        _resultSet.Descendants("Item").ElementAt(_resultSetCounter).SetAttributeValue("LocationCount", "2");
                    }
                }

                // Advances past the row just handled. A null result with no error leaves the
                // counter where it was.
                _resultSetCounter++;
            }

            // Continues exactly as CheckAddressForHotSpot does. Either the next row is checked, or
            // after the last row the counter resets, everything is drawn, and the stored filter is
            // applied again.
            if (_resultSet.Descendants("Item").Count() != _resultSetCounter)
            {
                CheckAddressForHotSpot(_resultSet.Descendants("Item").ElementAt(_resultSetCounter));
            }
            else if (_resultSet.Descendants("Item").Count() == _resultSetCounter)
            {
                _resultSetCounter = 0;//Reset counter back to Zero

                UpdateVisibleDataPoints(_resultSet.Descendants("Item"));

                if (_filterIds != null)
                    LoadFilter(_filterIds);
            }
        }

        /// <summary>
        /// _missingHotSpotData must be set before this is called. The row's X and Y are overwritten
        /// with the new longitude and latitude in UI-culture text before the reverse lookup starts.
        /// GeocodeService_ReverseGeocodeCompleted then fills the address and saves the row.
        /// </summary>
        protected void FindAddressForLatLong(Location loc)
        {
            _missingHotSpotData.Attribute(CurrentApplication.MapHotSpotXColumnName).Value = Convert.ToString(loc.Longitude, Thread.CurrentThread.CurrentUICulture);

            _missingHotSpotData.Attribute(CurrentApplication.MapHotSpotYColumnName).Value = Convert.ToString(loc.Latitude, Thread.CurrentThread.CurrentUICulture);

            ReverseGeocodeRequest request = new ReverseGeocodeRequest();

            request.Credentials = new Credentials();

            request.Credentials.ApplicationId = CurrentApplication.BingMapKey;

            request.Location = loc;

            GeocodeServiceClient geocodeService = new GeocodeServiceClient();

            geocodeService.ReverseGeocodeAsync(request);

            geocodeService.ReverseGeocodeCompleted += GeocodeService_ReverseGeocodeCompleted;
        }

        /// <summary>
        /// Only a single match fills the address, as
        /// "Locality,AdminDistrict,PostalCode,CountryRegion". With any other count, or a failed
        /// lookup, the row is saved with its new coordinates and its old address. The row
        /// reference is cleared afterwards, so a later completion with one match returns early.
        /// </summary>
        void GeocodeService_ReverseGeocodeCompleted(object sender, ReverseGeocodeCompletedEventArgs e)
        {
            // A completion with neither an error nor a result does nothing, and
            // _missingHotSpotData stays set.
            if (e.Error != null || e.Result != null)
            {
                // After a failure geocodeResponse is null, so the address step is skipped but the
                // coordinate change is still saved below.
                GeocodeResponse geocodeResponse = e.Error == null ? e.Result : null;

                if (geocodeResponse != null && geocodeResponse.Results.Count == 1)
                {
                    if (_missingHotSpotData == null) return;

                    _missingHotSpotData.Attribute(CurrentApplication.AddressColumnName).Value = geocodeResponse.Results[0].Address.Locality+","+ geocodeResponse.Results[0].Address.AdminDistrict +"," + geocodeResponse.Results[0].Address.PostalCode +"," + geocodeResponse.Results[0].Address.CountryRegion;

                    try
                    {
                        // LocationCount marks geocode outcomes, and it is removed here before
                        // saving. When the row has no such attribute, Attribute returns null and
                        // the exception from Remove is caught.
                        _missingHotSpotData.Attribute("LocationCount").Remove();
                    }
                    catch{}
                }

                // Adding _missingHotSpotData to this new parent adds a copy if the row already
                // belongs to _resultSet, so the original stays where it is.
                XElement newItems = new XElement("Items");

                newItems.Add(_missingHotSpotData);

                _UpdateLatLongFromAddressOnLoad = false;

                _spMapHotSpotListClient.BeginUpdateListItems(CurrentApplication.MapHotSpotListName, newItems, _resultSet.Element("ViewFields"));

                _missingHotSpotData = null;
            }
        }
 
        /// <summary>
        /// Chooses the visual for a row's pin in order. First is a status definition for the row's
        /// status value, as a colored ellipse or an image. If no status column is selected, the
        /// configured image or color is used. A status column that is selected but has no matching
        /// definition falls to the red default, not to the configured image or color. Ellipses are
        /// GetPinSize wide with a 1-pixel black outline. Images use Stretch.None, so they keep
        /// their own size and ignore magnitude.
        /// </summary>
        protected UIElement CreateStatusPinImage(XElement row)
        {
            double pinSize = GetPinSize(row);

            if (!string.IsNullOrEmpty(_selectedMapHotSpotStatusColumnName))
            {
                if (CurrentApplication.StatusDefinitions.Count > 0)
                {
                    XAttribute statusAttribute = row.Attribute(_selectedMapHotSpotStatusColumnName);

                    if (statusAttribute != null)
                    {
                        if (!string.IsNullOrEmpty(statusAttribute.Value))
                        {
                            string category = statusAttribute.Value;

                            if (CurrentApplication.StatusDefinitions.ContainsKey(category))
                            {
                                // A definition that reads as a color becomes a filled circle.
                                // Otherwise it is tried as a URL, relative to the web part's web.
                                if(CurrentApplication.StatusDefinitions.IsIndicatorContentColor(category))
                                {
                                    Ellipse pushpin = new Ellipse();

                                    pushpin.Width = pinSize;

                                    pushpin.Height = pinSize;

                                    pushpin.Fill = new SolidColorBrush(CurrentApplication.StatusDefinitions[category].ToColor().Value);

                                    pushpin.StrokeThickness = 1;

                                    pushpin.Stroke = new SolidColorBrush(Colors.Black);

                                    return pushpin;
                                }
                                else if(CurrentApplication.StatusDefinitions.IsIndicatorContentWellFormedUri(CurrentApplication.WebPartWebUrl, category))
                                {
                                    ExtendedImage image = new ExtendedImage();

                                    AnimatedImage animatedImg = new AnimatedImage();

                                    animatedImg.Source = image;

                                    animatedImg.Stretch = Stretch.None;

                                    image.DownloadCompleted += (object sender, OpenReadCompletedEventArgs e) =>
                                    {
                                    };                                    

                                    image.LoadingFailed += (object sender, UnhandledExceptionEventArgs e) =>
                                    {
                                    };

                                    // A relative image is under the web, as the check above reads it.
                                    string statusImage = CurrentApplication.StatusDefinitions[category];
                                    // A value starting with "http" in any case is used as is.
                                    // Anything else is appended straight to WebPartWebUrl with no
                                    // separator added.
                                    image.UriSource = new Uri(statusImage.ToUpper().StartsWith("HTT") ? statusImage : CurrentApplication.WebPartWebUrl + statusImage);

                                    return animatedImg;
                                }
                            }
                        }
                    }
                }
            }
            //Use supplied image or color
            else if (!string.IsNullOrEmpty(CurrentApplication.HotSpotImageOrColor))
            {
                //Use Image
                if (IsValidUrl(CurrentApplication.HotSpotImageOrColor))
                {
                    ExtendedImage image = new ExtendedImage();

                    AnimatedImage animatedImg = new AnimatedImage();

                    animatedImg.Source = image;

                    animatedImg.Stretch = Stretch.None;

                    image.DownloadCompleted += (object sender, OpenReadCompletedEventArgs e) =>
                    {
                    };

                    image.LoadingFailed += (object sender, UnhandledExceptionEventArgs e) =>
                    {
                    };

                    image.UriSource = new Uri(CurrentApplication.HotSpotImageOrColor);

                    return animatedImg;
                }
                else //Use Color
                {
                    Ellipse pushpin = new Ellipse();

                    pushpin.Width = pinSize;

                    pushpin.Height = pinSize;

                    pushpin.Fill = new SolidColorBrush(CurrentApplication.HotSpotImageOrColor.ToColor().Value);

                    pushpin.StrokeThickness = 1;

                    pushpin.Stroke = new SolidColorBrush(Colors.Black);

                    return pushpin;
                }
            }

            // Red circle used when no other rule produced a visual.
            Ellipse defaultPushpin = new Ellipse();

            defaultPushpin.Width = pinSize;

            defaultPushpin.Height = pinSize;

            defaultPushpin.Fill = new SolidColorBrush(Colors.Red);

            defaultPushpin.StrokeThickness = 1;

            defaultPushpin.Stroke = new SolidColorBrush(Colors.Black);

            return defaultPushpin;
        }

        /// <summary>
        /// Returns null when no label column is configured, so callers must allow for a missing
        /// label. The row must carry the label column attribute.
        /// </summary>
        protected UIElement CreateHotSpotLabel(XElement row)
        {
            TextBlock label = null;

            if (!string.IsNullOrEmpty(CurrentApplication.MapHotSpotLabelColumnName))
            {
                label = new TextBlock();

                label.Text = row.Attribute(CurrentApplication.MapHotSpotLabelColumnName).Value;

                label.FontWeight = FontWeights.Bold;

                label.Foreground = new SolidColorBrush(Colors.Black);

                label.FontSize = 12;

                label.TextAlignment = TextAlignment.Center;

                label.HorizontalAlignment = HorizontalAlignment.Center;

                label.VerticalAlignment = VerticalAlignment.Center;
            }

            return label;
        }

        /// <summary>
        /// Same label as the overload above, with a top margin to push the text below the pin.
        /// </summary>
        protected UIElement CreateHotSpotLabel(XElement row, double margin)
        {
            TextBlock label = null;

            if (!string.IsNullOrEmpty(CurrentApplication.MapHotSpotLabelColumnName))
            {
                label = new TextBlock();

                label.Text = row.Attribute(CurrentApplication.MapHotSpotLabelColumnName).Value;

                label.FontWeight = FontWeights.Bold;

                label.Foreground = new SolidColorBrush(Colors.Black);

                label.FontSize = 12;

                label.TextAlignment = TextAlignment.Center;

                label.HorizontalAlignment = HorizontalAlignment.Center;

                label.VerticalAlignment = VerticalAlignment.Center;

                label.Margin = new Thickness(0, margin, 0, 0);
            }

            return label;
        }

        /// <summary>
        /// Maps a row's magnitude linearly onto 0.._maxPinSize as
        /// _maxPinSize*(value-min)/(max-min), raised to _minpinSize when that floor is non-zero.
        /// Example: range 10..50, max size 30, floor 5. A value of 30 gives 0.75*20=15. A value of
        /// 10 gives 0, raised to 5. The configured diameter is returned when no column is selected,
        /// the cell is empty, or parsing fails.
        /// </summary>
        internal double GetPinSize(XElement row)
        {
            if (!string.IsNullOrEmpty(_selectedMapHotSpotMagnitudeColumnName))
            {
                if (!string.IsNullOrEmpty(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value))
                {
                    double rowVal = 0;

                    CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture;

                    if (double.TryParse(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, cultureInfo, out rowVal))
                    {
                        double xValue = _maxPinValue - _minPinValue;

                        double yValue = rowVal - _minPinValue;

                        // Divides before the zero check. When the range is 0, m becomes infinity
                        // or NaN here and is then replaced inside the branch.
                        double m = _maxPinSize / xValue;

                        // All rendered values are equal, so the size is _maxPinSize times
                        // value/max, which is normally exactly _maxPinSize. When every value is 0,
                        // 0/0 is NaN and the configured default diameter is used instead.
                        if (xValue == 0)
                        {
                            m = rowVal / _maxPinValue;

                            if ((double.IsInfinity(m) || double.IsNaN(m)))
                            {
                                return CurrentApplication.MapHotSpotDiameter;
                            }
                            else
                            {
                                if (_minpinSize != 0)
                                {
                                    if ((m * _maxPinSize) < _minpinSize)
                                        return _minpinSize;
                                    else
                                        return m * _maxPinSize;
                                }
                                else
                                    return m * _maxPinSize;
                            }
                        }
                        else
                        {
                            if (_minpinSize != 0)
                            {
                                if ((m * yValue) < _minpinSize)
                                    return _minpinSize;
                                else
                                    return m * yValue;
                            }
                            else
                                return m * yValue;
                        }
                    }
                }
            }

            return CurrentApplication.MapHotSpotDiameter;
        }

        /// <summary>
        /// Same linear scale as GetPinSize, using the line fields. It falls back to the configured
        /// line thickness when no magnitude applies or all values are 0.
        /// </summary>
        internal double GetLineSize(XElement row)
        {
            if (!string.IsNullOrEmpty(_selectedMapHotSpotMagnitudeColumnName))
            {
                if (!string.IsNullOrEmpty(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value))
                {
                    double rowVal = 0;

                    CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture;

                    if (double.TryParse(row.Attribute(_selectedMapHotSpotMagnitudeColumnName).Value, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, cultureInfo, out rowVal))
                    {
                        double xValue = _maxLineValue - _minLineValue;

                        double yValue = rowVal - _minLineValue;

                        double m = _maxLineSize / xValue;

                        if (xValue == 0)
                        {
                            m = rowVal / _maxLineValue;

                            if ((double.IsInfinity(m) || double.IsNaN(m)))
                            {
                                return CurrentApplication.MapHotSpotDrawableLineThickness;
                            }
                            else
                            {
                                if (_minLineSize != 0)
                                {
                                    if ((m * _maxLineSize) < _minLineSize)
                                        return _minLineSize;
                                    else
                                        return m * _maxLineSize;
                                }
                                else
                                    return m * _maxLineSize;
                            }
                        }
                        else
                        {
                            if (_minLineSize != 0)
                            {
                                if ((m * yValue) < _minLineSize)
                                    return _minLineSize;
                                else
                                    return m * yValue;
                            }
                            else
                                return m * yValue;
                        }
                    }
                }
            }

            return CurrentApplication.MapHotSpotDrawableLineThickness;
        }

        /// <summary>
        /// Adds or removes the three flyout mouse handlers and switches between the hand and arrow
        /// cursor. Nothing happens unless a flyout column is configured and this row's flyout text
        /// is not blank. A detach call therefore removes handlers only when the row still has
        /// flyout text. Attaching twice subscribes the handlers twice.
        /// </summary>
        protected void HandleHotSpotMouseFlyout(XElement row, FrameworkElement hotSpot, bool isAttaching)
        {
            if (!string.IsNullOrEmpty(CurrentApplication.MapHotSpotFlyoutColumnName) && !string.IsNullOrEmpty(row.Attribute(CurrentApplication.MapHotSpotFlyoutColumnName).Value.Trim()))
            {
                if (isAttaching)
                {
                    hotSpot.Cursor = System.Windows.Input.Cursors.Hand;
                    hotSpot.MouseEnter += new MouseEventHandler(HotSpot_MouseEnterShowFlyOut);
                    hotSpot.MouseMove += new MouseEventHandler(HotSpot_MouseMoveShowFlyOut);
                    hotSpot.MouseLeave += new MouseEventHandler(HotSpot_MouseLeaveHideFlyOut);
                }
                else
                {
                    hotSpot.Cursor = System.Windows.Input.Cursors.Arrow;
                    hotSpot.MouseEnter -= HotSpot_MouseEnterShowFlyOut;
                    hotSpot.MouseMove -= HotSpot_MouseMoveShowFlyOut;
                    hotSpot.MouseLeave -= HotSpot_MouseLeaveHideFlyOut;
                }
            }
        }

        /// <summary>
        /// Opens the browser at the first details column's value when it parses as an absolute URI.
        /// Otherwise it shows an error window naming that column's display name. The panel's Tag
        /// holds the row as XML text, which is parsed here, so at least one details column must be
        /// configured.
        /// </summary>
        protected void NavigateToUrl(Panel hotSpot)
        {
            if (hotSpot == null) return;
            XElement row = XElement.Parse(Convert.ToString(hotSpot.Tag));

            if (row == null) return;

            Uri uri;

            if (Uri.TryCreate(row.Attribute(CurrentApplication.MapHotSpotDetailsColumns[0]).Value, UriKind.Absolute, out uri))
            {
                HtmlPage.Window.Navigate(uri);
            }
            else
            {
                ChildWindow errorWindow = new DetailsWindow();

                errorWindow.Title = "Error";

                errorWindow.Content = string.Format("The provided value in the SharePoint Column {0} is not a valid Url.", _mapHotSpotDetailsWindowColumnName);

                errorWindow.Show();
            }
        }

        /// <summary>
        /// Opens the item viewer for a drawn hot spot. The window's Tag keeps the panel, so
        /// HotSpotDetailsWindow_Closed can start a move or resize on it. The title is a 10×10 copy
        /// of the pin plus the title text, cut to fit at about 10.5 pixels per character. The
        /// viewer reads its columns, sizes and web URLs from LayoutRoot, and gets the whole result
        /// set and the shared client through AddItems.
        /// </summary>
        protected void ShowHotSpotDetailsWindow(Panel hotSpot)
        {
            XElement row = XElement.Parse(Convert.ToString(hotSpot.Tag));

            _detailsWindow = new DetailedItemViewer();

            _detailsWindow.Tag = hotSpot;

            StackPanel titlePanel = new StackPanel() { Orientation = Orientation.Horizontal };
           
            UIElement pin = CreateStatusPinImage(row);

            Viewbox statusViewBox = new Viewbox()
            {
                Width = 10,
                Height = 10,
                Margin = new Thickness(5, 0, 5, 0),
                StretchDirection = StretchDirection.Both,
                Stretch = Stretch.Uniform,
                Child = pin
            };

            titlePanel.Children.Add(statusViewBox);

            if (!string.IsNullOrEmpty(CurrentApplication.MapHotSpotDetailsTitleColumnName))
            {
                StackPanel titleTextPanel = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Left };

                titleTextPanel.Width = LayoutRoot.ViewerWidth - 70;

                string displayString = string.Empty; 

                // Truncation example: ViewerWidth 400 gives a 330-pixel panel. A 32-character
                // title needs 336 pixels, so it is cut to floor(330/10.5)-3 = 28 characters plus
                // "...". The length never drops below 1.
                if ((row.Attribute(CurrentApplication.MapHotSpotDetailsTitleColumnName).Value.Length * 10.5) > titleTextPanel.Width)
                {
                    int length = Convert.ToInt32(Math.Floor(titleTextPanel.Width / 10.5), CultureInfo.InvariantCulture) - 3 > 0 ? Convert.ToInt32(Math.Floor(titleTextPanel.Width / 10.5), CultureInfo.InvariantCulture) - 3 : 1;
                    
                    displayString = row.Attribute(CurrentApplication.MapHotSpotDetailsTitleColumnName).Value.Substring(0, length) + "...";
                } 
                else   
                    displayString = row.Attribute(CurrentApplication.MapHotSpotDetailsTitleColumnName).Value; 

                TextBlock titleText = new TextBlock() { Text = displayString};
                titleText.FontSize = 16;
                titleText.FontWeight = FontWeights.Bold;
                titleText.HorizontalAlignment = HorizontalAlignment.Left;
                titleText.Foreground = new SolidColorBrush(_detailsWindow.TitleBarFontColor);
                titleTextPanel.Children.Add(titleText);

                titlePanel.Children.Add(titleTextPanel);
            }

            titlePanel.HorizontalAlignment = HorizontalAlignment.Center;
            titlePanel.VerticalAlignment = VerticalAlignment.Center;
            _detailsWindow.Title = titlePanel;

            _detailsWindow._listRecViewer.detailID = row.Attribute(CurrentApplication.IDColumnName).Value;
            _detailsWindow._listRecViewer.IDColumnName = CurrentApplication.IDColumnName;
            _detailsWindow._listRecViewer.Columns = LayoutRoot.Columns;
            _detailsWindow._listRecViewer.MultiUrlColumns = LayoutRoot.MultiUrlColumns;
            _detailsWindow._listRecViewer.ListName = LayoutRoot.ListName;
            _detailsWindow._listRecViewer.IsDataPagerVisible = System.Windows.Visibility.Collapsed;
            _detailsWindow._listRecViewer.IsTitleVisible = System.Windows.Visibility.Collapsed;
            _detailsWindow._listRecViewer.ShowListDataOnInit = LayoutRoot.ShowListDataOnInit;
            _detailsWindow._listRecViewer.AttachmentImageSize = LayoutRoot.AttachmentImageSize; 

            _detailsWindow._listRecViewer.viewerWidth = LayoutRoot.ViewerWidth;
            _detailsWindow._listRecViewer.Height = LayoutRoot.ViewerHeight - 75;

            // Any details view source other than Tabular gives the itemized layout.
            _detailsWindow._listRecViewer.IsItemizedView = CurrentApplication.HotSpotDetailsDataViewSource == HotSpotDetailsDataViewType.Tabular ? false : true;

            _detailsWindow._listRecViewer.WebUrl = LayoutRoot.WebUrl;
            _detailsWindow._listRecViewer.WebPartWebUrl = LayoutRoot.WebPartWebUrl;
            _detailsWindow._listRecViewer.EmbeddedListString = LayoutRoot.EmbeddedListString;
            _detailsWindow._listRecViewer.DocLibNameViewTag = LayoutRoot.DocLibNameViewTag;
            _detailsWindow._listRecViewer.EmbeddedUrlColumn = LayoutRoot.EmbeddedListURLString;
            _detailsWindow._listRecViewer.EmbeddedListHeight = LayoutRoot.EmbeddedListHeight;
            _detailsWindow._listRecViewer.EmbeddedListColumnWidth = LayoutRoot.EmbeddedListColumnWidth;

            _detailsWindow.Height = LayoutRoot.ViewerHeight;
            _detailsWindow.Width = LayoutRoot.ViewerWidth; 

            _detailsWindow.Closed += HotSpotDetailsWindow_Closed;

            // The viewer is filled and shown only while it holds no items; AddItems passes it the
            // full result set and the shared client.
            if (_detailsWindow._listRecViewer._listItems.Count == 0)
            {
                _detailsWindow._listRecViewer.AddItems(_resultSet, _spMapHotSpotListClient);
                _detailsWindow.Show();
            }
        }

        /// <summary>
        /// Same window as the Panel overload, but built straight from a row, as used from the
        /// cluster list. Its Tag holds the row, and closing it runs the cluster handler, which
        /// builds a separate element before moving it.
        /// </summary>
        protected void ShowHotSpotDetailsWindow(XElement hotSpotData)
        {
            _detailsWindow = new DetailedItemViewer();

            _detailsWindow.Tag = hotSpotData;

            StackPanel titlePanel = new StackPanel() { Orientation = Orientation.Horizontal };

            UIElement pin = CreateStatusPinImage(hotSpotData);

            Viewbox statusViewBox = new Viewbox() 
            { 
                Width = 10, 
                Height = 10,
                Margin = new Thickness(5, 0, 5, 0),
                StretchDirection = StretchDirection.Both,
                Stretch= Stretch.Uniform,
                Child = pin
            };

            titlePanel.Children.Add(statusViewBox);

            if (!string.IsNullOrEmpty(CurrentApplication.MapHotSpotDetailsTitleColumnName))
            {
                StackPanel titleTextPanel = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Left };

                titleTextPanel.Width = LayoutRoot.ViewerWidth - 70;

                string displayString = string.Empty; 

                if ((hotSpotData.Attribute(CurrentApplication.MapHotSpotDetailsTitleColumnName).Value.Length * 10.5) > titleTextPanel.Width)
                {
                    int length = Convert.ToInt32(Math.Floor(titleTextPanel.Width / 10.5)) - 3;

                    if (length <= 0)
                        length = 1;
                    
                    displayString = hotSpotData.Attribute(CurrentApplication.MapHotSpotDetailsTitleColumnName).Value.Substring(0, length) + "...";
                } 
                else   
                    displayString = hotSpotData.Attribute(CurrentApplication.MapHotSpotDetailsTitleColumnName).Value; 

                TextBlock titleText = new TextBlock() { Text = displayString };
                titleText.FontSize = 16;
                titleText.FontWeight = FontWeights.Bold;
                titleText.HorizontalAlignment = HorizontalAlignment.Left;
                titleText.Foreground = new SolidColorBrush(_detailsWindow.TitleBarFontColor);
                titleTextPanel.Children.Add(titleText);

                titlePanel.Children.Add(titleTextPanel);
            }

            titlePanel.HorizontalAlignment = HorizontalAlignment.Center;
            titlePanel.VerticalAlignment = VerticalAlignment.Center;
            _detailsWindow.Title = titlePanel;

            _detailsWindow._listRecViewer.detailID = hotSpotData.Attribute(CurrentApplication.IDColumnName).Value;
            _detailsWindow._listRecViewer.IDColumnName = CurrentApplication.IDColumnName;
            _detailsWindow._listRecViewer.Columns = LayoutRoot.Columns;
            _detailsWindow._listRecViewer.MultiUrlColumns = LayoutRoot.MultiUrlColumns;
            _detailsWindow._listRecViewer.ListName = LayoutRoot.ListName;
            _detailsWindow._listRecViewer.IsDataPagerVisible = System.Windows.Visibility.Collapsed;
            _detailsWindow._listRecViewer.IsTitleVisible = System.Windows.Visibility.Collapsed;
            _detailsWindow._listRecViewer.ShowListDataOnInit = LayoutRoot.ShowListDataOnInit;
            _detailsWindow._listRecViewer.AttachmentImageSize = LayoutRoot.AttachmentImageSize;

            _detailsWindow._listRecViewer.viewerWidth = LayoutRoot.ViewerWidth;
            _detailsWindow._listRecViewer.Height = LayoutRoot.ViewerHeight - 75;

            _detailsWindow._listRecViewer.IsItemizedView = CurrentApplication.HotSpotDetailsDataViewSource == HotSpotDetailsDataViewType.Tabular ? false : true;

            _detailsWindow._listRecViewer.WebUrl = LayoutRoot.WebUrl;
            _detailsWindow._listRecViewer.WebPartWebUrl = LayoutRoot.WebPartWebUrl;
            _detailsWindow._listRecViewer.EmbeddedListString = LayoutRoot.EmbeddedListString;
            _detailsWindow._listRecViewer.DocLibNameViewTag = LayoutRoot.DocLibNameViewTag;
            _detailsWindow._listRecViewer.EmbeddedUrlColumn = LayoutRoot.EmbeddedListURLString;
            _detailsWindow._listRecViewer.EmbeddedListHeight = LayoutRoot.EmbeddedListHeight;
            _detailsWindow._listRecViewer.EmbeddedListColumnWidth = LayoutRoot.EmbeddedListColumnWidth;

            _detailsWindow.Height = LayoutRoot.ViewerHeight;
            _detailsWindow.Width = LayoutRoot.ViewerWidth; 

            _detailsWindow.Closed += HotSpotDetailsWindow_MoveClusteredHotSpot_Closed;

            if (_detailsWindow._listRecViewer._listItems.Count == 0)
            {
                _detailsWindow._listRecViewer.AddItems(_resultSet, _spMapHotSpotListClient);
                _detailsWindow.Show();
            }
        }

        /// <summary>
        /// On a confirmed close this begins editing the panel stored in the window's Tag. Points
        /// move, regions and lines resize, and in mixed mode the row's trimmed type chooses. A
        /// DialogResult of false or null only clears _isMouseCapture.
        /// </summary>
        void HotSpotDetailsWindow_Closed(object sender, EventArgs e)
        {
            if (_detailsWindow.DialogResult == true)
            {
                Panel hotSpot = _detailsWindow.Tag as Panel;

                _isMouseCapture = true;

                switch (CurrentApplication.RenderMode)
                {
                    case HotSpotRenderMode.CircleOrImage:

                        BeginHotSpotMove(hotSpot);

                        break;

                    case HotSpotRenderMode.DrawableRegion:

                        BeginHotSpotRegionResize(hotSpot);

                        break;

                    case HotSpotRenderMode.DrawableLine:

                        BeginHotSpotLineResize(hotSpot);

                        break;

                    case HotSpotRenderMode.Mixed:

                         // In mixed mode the type is read from a parse of the panel's Tag XML,
                         // using the same "Line", "Region" and "Point" values as rendering.
                         XElement rowTool = XElement.Parse(Convert.ToString(hotSpot.Tag));

                         if (rowTool.Attribute(CurrentApplication.HotSpotTypeColumnName) != null)
                         {
                             string type = rowTool.Attribute(CurrentApplication.HotSpotTypeColumnName).Value.Trim();

                             switch (type)
                             {
                                 case "Line":

                                     BeginHotSpotLineResize(hotSpot);

                                     break;
                                 case "Region":

                                     BeginHotSpotRegionResize(hotSpot);

                                     break;
                                 case "Point":

                                     BeginHotSpotMove(hotSpot);

                                     break;
                                 default:

                                     break;
                             }
                         }

                        break;

                    default:

                        break;
                }
            }
            else
            {
                _isMouseCapture = false;
            }
        }

        /// <summary>
        /// On a confirmed close for a row chosen from a cluster list, this closes that list, builds
        /// a separate element for the row, finds it by ID, and starts moving it. Only circle or
        /// image mode and region mode are handled, and region mode also uses BeginHotSpotMove. If
        /// FindHotSpot returns nothing, no move starts.
        /// </summary>
        void HotSpotDetailsWindow_MoveClusteredHotSpot_Closed(object sender, EventArgs e)
        {
            if (_detailsWindow.DialogResult == true)
            {
                if (_infoWindow != null)
                    _infoWindow.Close();


                XElement row = _detailsWindow.Tag as XElement;

                switch (CurrentApplication.RenderMode)
                {
                    case HotSpotRenderMode.CircleOrImage:

                        BuildPinImageHotSpot(row);

                        Panel hotSpot = FindHotSpot(row.Attribute(CurrentApplication.IDColumnName).Value) as Panel;

                        if (hotSpot != null)
                        {
                            BeginHotSpotMove(hotSpot);
                        }

                        break;

                    case HotSpotRenderMode.DrawableRegion:

                        BuildDrawableRegionHotSpot(row);

                        Panel hotRegionSpot = FindHotSpot(row.Attribute(CurrentApplication.IDColumnName).Value) as Panel;

                        if (hotRegionSpot != null)
                        {
                            BeginHotSpotMove(hotRegionSpot);
                        }

                        break;

                    default:

                        break;
                }
            }
        }

        /// <summary>
        /// Lists every row whose coordinate text matches the clicked row's, limited to the
        /// publisher filter when one is set. Each row gets a 35-pixel grid row, with its pin in a
        /// 45-pixel first column and its title in the second. Both are clickable and carry the row
        /// in Tag, so item_MouseLeftButtonDown can act on it.
        /// </summary>
        protected void ShowClusterInfoWindow(XElement rowData)
        {
            IEnumerable<XElement> rows;
            if (_filterIds != null)
                rows = _resultSet.Descendants("Item").Where(row => _filterIds.Contains(row.Attribute(CurrentApplication.IDColumnName).Value)).Where(r => r.Attribute(CurrentApplication.MapHotSpotXColumnName).Value + "," + r.Attribute(CurrentApplication.MapHotSpotYColumnName).Value == rowData.Attribute(CurrentApplication.MapHotSpotXColumnName).Value + "," + rowData.Attribute(CurrentApplication.MapHotSpotYColumnName).Value);
            else
                rows = _resultSet.Descendants("Item").Where(r => r.Attribute(CurrentApplication.MapHotSpotXColumnName).Value + "," + r.Attribute(CurrentApplication.MapHotSpotYColumnName).Value == rowData.Attribute(CurrentApplication.MapHotSpotXColumnName).Value + "," + rowData.Attribute(CurrentApplication.MapHotSpotYColumnName).Value);
            
            _infoWindow = new InformationWindow();
            
            StackPanel tileInformation = new StackPanel();
            tileInformation.Orientation = Orientation.Horizontal;
            
            Viewbox pinViewbox = new Viewbox()
            {
                Width = 10,
                Height = 10,
                Margin = new Thickness(0, 0, 2, 0),
                StretchDirection = StretchDirection.Both,
                Stretch = Stretch.Uniform
            };
            
            tileInformation.Children.Add(pinViewbox);
            
            TextBlock windowTitle = new TextBlock() { Text = "Hot spots at this location"};
            
            tileInformation.Children.Add(windowTitle);
            
            _infoWindow.Title = tileInformation;

            Grid spotList=new Grid();

            ColumnDefinition cOne=new ColumnDefinition();
            cOne.Width=new GridLength(45);
            
            spotList.ColumnDefinitions.Add(cOne);

            ColumnDefinition cTwo=new ColumnDefinition();
            cTwo.Width=GridLength.Auto;

            spotList.ColumnDefinitions.Add(cTwo);

            ColumnDefinition cThree=new ColumnDefinition();
            cThree.Width=GridLength.Auto;

            spotList.ColumnDefinitions.Add(cThree);

            foreach (var row in rows)
            {
                // With no title column configured, each entry shows only its pin.
                string TitleColumnName = !string.IsNullOrEmpty(CurrentApplication.MapHotSpotDetailsTitleColumnName) ? row.Attribute(CurrentApplication.MapHotSpotDetailsTitleColumnName).Value : "";

                RowDefinition rowDefOne=new RowDefinition();
                rowDefOne.Height=new GridLength(35);
                spotList.RowDefinitions.Add(rowDefOne);

                FrameworkElement hotSpot = CreateStatusPinImage(row) as FrameworkElement;

                hotSpot.Cursor = Cursors.Hand;
                hotSpot.Tag = row;
                hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseLeftButtonDown);

                Grid.SetColumn(hotSpot, 0);
                Grid.SetRow(hotSpot, (spotList.RowDefinitions.Count-1));
                spotList.Children.Add(hotSpot);

                TextBlock hotspotTitle = new TextBlock {Text=TitleColumnName, Tag=row,Cursor=Cursors.Hand,VerticalAlignment=VerticalAlignment.Center};
                hotspotTitle.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseLeftButtonDown);

                Grid.SetColumn(hotspotTitle, 1);
                Grid.SetRow(hotspotTitle, (spotList.RowDefinitions.Count-1));
                spotList.Children.Add(hotspotTitle);
            }

            _infoWindow.myScrollBar.Content = spotList;

            _infoWindow.Show();
        }

        /// <summary>
        /// Handles a click in the cluster list. When region editing is off and details go to
        /// another web part, the row's ID is published as a HotSpotMouseLeftButtonDown event.
        /// Otherwise the details window opens for that row.
        /// </summary>
        void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement)
            {
                // if hotspots are to be linked to a webpart then publish the selection instead of rendering the viewer pane
                if (!CurrentApplication.IsHotSpotRegionEditEnabled && CurrentApplication.HotSpotDetailsViewSource == HotSpotDetailsViewType.WebPart)
                {
                    // Converting the XElement Tag to a string gives its XML text, which is parsed
                    // into a separate copy to read the ID.
                    XElement filterSelection = XElement.Parse(Convert.ToString((sender as FrameworkElement).Tag));

                    XElement results = new XElement("HotSpotMouseLeftButtonDown", new XAttribute("Items", filterSelection.Attribute(CurrentApplication.IDColumnName).Value));

                    SendEvent(results);
                }
                else // launch the viewer pane
                {
                    ShowHotSpotDetailsWindow((sender as FrameworkElement).Tag as XElement);
                }
            }
        }

        /// <summary>
        /// Finds a point on a circle from an angle in degrees, with sine for X and cosine for Y, so
        /// 0° lies straight along +Y from the origin. Example: radius 10 at (0,0) and 90° gives
        /// about (10, 0).
        /// </summary>
        protected Point GetCircumferencePoints(double radious, Point origin, double angle)
        {
            double X = origin.X + radious * Math.Sin(angle * Math.PI / 180);
            double Y = origin.Y + radious * Math.Cos(angle * Math.PI / 180);
            return new Point(X, Y);
        }

        /// <summary>
        /// An ellipse's diameter is its Height. An image's diameter is the height recorded in
        /// StatusDefImageSize under its URI's absolute path. Any other element, or an image not in
        /// that table, gives 0.
        /// </summary>
        protected double GetDiameterofPin(FrameworkElement statusItem)
        {
            double result = 0.0;

            if (statusItem is Ellipse)
            {
                result = statusItem.Height;
            }
            else if(statusItem is AnimatedImage)
            {
                AnimatedImage img = (AnimatedImage)statusItem;

                if (CurrentApplication.StatusDefImageSize.ContainsKey(img.Source.UriSource.AbsolutePath))
                {
                    result = CurrentApplication.StatusDefImageSize[img.Source.UriSource.AbsolutePath].Height;
                }
            }

            return result;
        }

        /// <summary>
        /// True only for strings that Uri's constructor accepts as absolute; a null url throws
        /// ArgumentNullException, which is not caught here.
        /// </summary>
        internal static bool IsValidUrl(string url)
        {
            try
            {
                Uri testURL = new Uri(url);

                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the Placemark elements of a KML document into an Items element, one Item per
        /// Placemark, with attributes such as Name, Description, ShapeType, Coordinates and style
        /// colors and widths. It runs only when the root carries an xmlns attribute, and that value
        /// replaces the shared gpx namespace for later calls. Without one, an empty Items element
        /// is returned. For most attributes the first occurrence wins. ShapeType starts as
        /// LineStyle when a style is found and is overwritten by Point or Polygon.
        /// </summary>
        protected XElement ProcessKML(XDocument doc, string source)
        {
            XElement newItems = new XElement("Items");

            XElement element = doc.FirstNode as XElement;

            //Get the namespace attribute
            if (element.Attribute("xmlns") != null)
            {
                gpx = element.Attribute("xmlns").Value;

                foreach (var item in doc.Descendants(gpx + "Placemark"))
                {
                    XElement newItem = new XElement("Item");

                    // Every child node of a Placemark is cast to XElement here, so the children
                    // are expected to be elements.
                    foreach (var subItem in item.Nodes())
                    {
                        switch ((subItem as XElement).Name.LocalName)
                        {
                            case ("name"):

                                if (newItem.Attribute("Name") == null)
                                    newItem.Add(new XAttribute("Name", (subItem as XElement).Value));

                                break;

                            case ("description"):
                                if (newItem.Attribute("Description") == null)
                                    newItem.Add(new XAttribute("Description", (subItem as XElement).Value));

                                break;

                            case ("visibility"):

                                if (newItem.Attribute("Visibility") == null)
                                    newItem.Add(new XAttribute("Visibility", (subItem as XElement).Value));

                                break;

                            case ("open"):

                                if (newItem.Attribute("Open") == null)
                                    newItem.Add(new XAttribute("Open", (subItem as XElement).Value));

                                break;

                            case ("styleUrl"):

                                // Style references are looked up among Style elements, or among
                                // StyleMap elements when the source is "GoogleEarth", matching the
                                // id against the styleUrl with '#' removed.
                                string searchStype = "Style";
                                if (source == "GoogleEarth")
                                    searchStype = "StyleMap";

                                if (doc.Descendants(gpx + searchStype).Count() == 0)
                                {
                                    // Inside the switch, continue moves on to the Placemark's next
                                    // child, skipping the style lookup when the document has no
                                    // elements of that kind.
                                    continue;
                                }

                                XElement styleElement = doc.Descendants(gpx + searchStype).First(i => i.Attribute("id").Value == (subItem as XElement).Value.Replace("#", ""));

                                if (newItem.Attribute("ShapeType") == null)
                                    newItem.Add(new XAttribute("ShapeType", "LineStyle"));

                                // Each color or width inside a style child becomes an attribute
                                // named after that child, such as LineStyleColor or
                                // PolyStyleWidth.
                                foreach (var style in styleElement.Nodes())
                                {
                                    foreach (var te in (style as XElement).Descendants())
                                    {
                                        switch (te.Name.LocalName)
                                        {
                                            case "color":

                                                newItem.Add(new XAttribute((style as XElement).Name.LocalName + "Color", te.Value));

                                                break;

                                            case "width":

                                                newItem.Add(new XAttribute((style as XElement).Name.LocalName + "Width", te.Value));

                                                break;
                                        }
                                    }
                                }

                                break;

                            // Point sets or replaces ShapeType, and copies its coordinates text
                            // unchanged into Coordinates.
                            case ("Point"):

                                if (newItem.Attribute("ShapeType") != null)
                                {
                                    newItem.Attribute("ShapeType").Value = "Point";
                                }
                                else
                                    newItem.Add(new XAttribute("ShapeType", "Point"));

                                foreach (var point in (subItem as XElement).Descendants())
                                {
                                    switch (point.Name.LocalName)
                                    {
                                        case "coordinates":

                                            newItem.Add(new XAttribute("Coordinates", point.Value));

                                            break;
                                    }
                                }

                                break;

                            case ("Polygon"):

                                // A polygon's first coordinates element in the document namespace
                                // supplies its outline; First throws if it has none.
                                XElement cords = (subItem as XElement).Descendants(gpx + "coordinates").First();

                                if (newItem.Attribute("ShapeType") != null)
                                {
                                    newItem.Attribute("ShapeType").Value = "Polygon";
                                }
                                else
                                    newItem.Add(new XAttribute("ShapeType", "Polygon"));

                                newItem.Add(new XAttribute("Coordinates", cords.Value));


                                break;

                            case "Style":

                                // An inline Style marks the item as LineStyle only when its first
                                // node is an element and no shape type is set yet.
                                if (((XElement)subItem).FirstNode is XElement)
                                {
                                    if (newItem.Attribute("ShapeType") == null)
                                        newItem.Add(new XAttribute("ShapeType", "LineStyle"));
                                }

                                foreach (var lineStyles in (subItem as XElement).Descendants())
                                {
                                    if (lineStyles.Name.LocalName == "LineStyle")
                                    {
                                        foreach (var ls in (lineStyles as XElement).Descendants())
                                        {
                                            switch (ls.Name.LocalName)
                                            {
                                                case "color":
                                                    if (newItem.Attribute("LineStyleColor") == null)
                                                        newItem.Add(new XAttribute("LineStyleColor", ls.Value));

                                                    break;

                                                case "width":
                                                    if (newItem.Attribute("LineStyleWidth") == null)
                                                        newItem.Add(new XAttribute("LineStyleWidth", ls.Value));

                                                    break;

                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    else if (lineStyles.Name.LocalName == "PolyStyle")
                                    {
                                        foreach (var ls in (lineStyles as XElement).Descendants())
                                        {
                                            switch (ls.Name.LocalName)
                                            {
                                                case "color":
                                                    if (newItem.Attribute("PolygonColor") == null)
                                                        newItem.Add(new XAttribute("PolygonColor", ls.Value));

                                                    break;

                                                case "width":
                                                    if (newItem.Attribute("PolygonWidth") == null)
                                                        newItem.Add(new XAttribute("PolygonWidth", ls.Value));

                                                    break;

                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }

                                break;

                            // LineString copies extrude, altitudeMode, tessellate and non-empty
                            // coordinates, keeping the first of each; it does not set ShapeType.
                            case "LineString":

                                foreach (var ls in (subItem as XElement).Descendants())
                                {
                                    switch (ls.Name.LocalName)
                                    {
                                        case "extrude":
                                            if (newItem.Attribute("Extrude") == null)
                                                newItem.Add(new XAttribute("Extrude", ls.Value));
                                            break;

                                        case "altitudeMode":
                                            if (newItem.Attribute("AltitudeMode") == null)
                                                newItem.Add(new XAttribute("AltitudeMode", ls.Value));
                                            break;

                                        case "tessellate":
                                            if (newItem.Attribute("Tessellate") == null)
                                                newItem.Add(new XAttribute("Tessellate", ls.Value));
                                            break;

                                        case "coordinates":

                                            if (!string.IsNullOrEmpty(ls.Value))
                                            {
                                                if (newItem.Attribute("Coordinates") == null)
                                                    newItem.Add(new XAttribute("Coordinates", ls.Value));
                                            }

                                            break;

                                        default:
                                            break;
                                    }
                                }

                                break;

                            default:
                                break;
                        }
                    }

                    newItems.Add(newItem);
                }
            }

            return newItems;
        }

        /// <summary>
        /// Parses coordinate text into locations. Separators are comma, newline and space, and
        /// empty entries are dropped. Values are read in threes when altitudeMode is true,
        /// otherwise in twos, and a value that fails to parse becomes 0. The first value of each
        /// tuple goes into lat and the second into lon, and they are passed to Location as (lon,
        /// lat). Example: "1,2 3,4" without altitude gives two locations, built as (2,1) and (4,3).
        /// </summary>
        protected static LocationCollection BuildLocationColl(string cords, bool altitudeMode)
        {
            LocationCollection lc = new LocationCollection();

            double lat;
            double lon;
            double alt;

            string[] coordinates = cords.Split(new char[] { ',', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (altitudeMode)
            {
                for (int i = 0; i < coordinates.Length - 1; i += 3)
                {
                    if (!double.TryParse(coordinates[i], NumberStyles.Any, CultureInfo.InvariantCulture, out lat))
                        lat = 0;

                    if (!double.TryParse(coordinates[i + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out lon))
                        lon = 0;

                    if (!double.TryParse(coordinates[i + 2], NumberStyles.Any, CultureInfo.InvariantCulture, out alt))
                        alt = 0;

                    lc.Add(new Location(lon, lat, alt));
                }
            }
            else
            {
                for (int i = 0; i < coordinates.Length - 1; i += 2)
                {
                    if (!double.TryParse(coordinates[i], NumberStyles.Any, CultureInfo.InvariantCulture, out lat))
                        lat = 0;

                    if (!double.TryParse(coordinates[i + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out lon))
                        lon = 0;

                    lc.Add(new Location(lon, lat));
                }
            }

            return lc;
        }
 
        /// <summary>
        /// Casts Application.Current to App once and caches it. When the cast fails the property
        /// returns null and tries again on the next access.
        /// </summary>
        protected App CurrentApplication
        {
            get
            {
                if (_currentApplication == null)
                {
                    App currAppAsApp = Application.Current as App;

                    if (currAppAsApp != null)
                        _currentApplication = currAppAsApp;
                }

                return _currentApplication;
            }
        }

        /// <summary>
        /// One ColorPicker is created on first use and reused after that.
        /// </summary>
        protected ColorPicker ColorPickerTool
        {
            get
            {
                if (_colorPickerTool == null)
                {
                    _colorPickerTool = new ColorPicker();
                }

                return _colorPickerTool;
            }
        } 

        /// <summary>
        /// Column names to request: title, X, Y, region, flyout, label, asset, ID and address, then
        /// the details, magnitude and status columns. The list is built on first read and not
        /// rebuilt, so magnitude or status names collected later are not included. Each read
        /// returns a new array.
        /// </summary>
        protected string[] ViewFields
        {

            get
            {
                if (_viewFields == null)
                {

                    _viewFields = new List<string>() { 
                        CurrentApplication.MapHotSpotDetailsTitleColumnName, 
                        CurrentApplication.MapHotSpotXColumnName, 
                        CurrentApplication.MapHotSpotYColumnName, 
                        CurrentApplication.HotSpotDrawableRegionColumnName, 
                        CurrentApplication.MapHotSpotFlyoutColumnName, 
                        CurrentApplication.MapHotSpotLabelColumnName, 
                        CurrentApplication.ImageAssetColumn,
                        CurrentApplication.IDColumnName,
                        CurrentApplication.AddressColumnName
                    };

                    _viewFields.AddRange(CurrentApplication.MapHotSpotDetailsColumns);
                    _viewFields.AddRange(_MapHotSpotMagnitudeOriginalColumns);
                    _viewFields.AddRange(_MapHotSpotStatusOriginalColumnName);
                }

                return _viewFields.ToArray();
            }

        }
        /// <summary>
        /// Namespace for KML element lookups; ProcessKML replaces it with the document's own xmlns
        /// when it is present.
        /// </summary>
        private XNamespace gpx = XNamespace.Get("http://earth.google.com/kml/2.1");


        #region Abstract Methods
        protected abstract void ShowColorPicker();

        /// <summary>
        /// Called before each redraw in UpdateVisibleDataPoints, so it must remove every element
        /// built earlier.
        /// </summary>
        protected abstract void ClearDataPoints();

        /// <summary>
        /// Takes item ID strings, as held in _allIds, and hides the matching elements without
        /// rebuilding them.
        /// </summary>
        protected abstract void HideDataPoints(IEnumerable<string> Ids);

        /// <summary>
        /// Shows existing elements by item ID; LoadFilter uses it in performance mode.
        /// </summary>
        protected abstract void ShowDataPoints(IEnumerable<string> Ids);

        protected abstract void BuildPinImageHotSpot(XElement row);

        /// <summary>
        /// Receives the two or more rows that share identical coordinate text.
        /// </summary>
        protected abstract void BuildClusterHotSpot(IEnumerable<XElement> resultSet);

        /// <summary>
        /// Looks up a drawn element by its item ID string; the cluster close handler casts the
        /// result to Panel and skips the move if it is null.
        /// </summary>
        protected abstract FrameworkElement FindHotSpot(string name);

        /// <summary>
        /// Called after the magnitude display names are collected from a list load.
        /// </summary>
        protected abstract void FillMagnitudeComboBox();

        protected abstract void FillStatusComboBox();

        protected abstract void FillOverlaysComBox();

        protected abstract void BuildDrawableRegionHotSpot(XElement row);

        protected abstract void BuildDrawableLineHotSpot(XElement row);

        /// <summary>
        /// Called after each render, once all builders have run.
        /// </summary>
        protected abstract void SetMapCenterPointAndZoom();

        protected abstract T MakeBasicHotSpot<T>(XElement row, bool unique) where T : Panel, new();

        /// <summary>
        /// Attached and removed by HandleHotSpotMouseFlyout, together with the move and leave
        /// handlers below.
        /// </summary>
        protected abstract void HotSpot_MouseEnterShowFlyOut(object sender, MouseEventArgs e);

        protected abstract void HotSpot_MouseMoveShowFlyOut(object sender, MouseEventArgs e);

        protected abstract void HotSpot_MouseLeaveHideFlyOut(object sender, MouseEventArgs e);

        protected abstract void HotSpot_NavigateToUrl(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// Called when a confirmed details window starts moving a point, or from the cluster
        /// handler after the element is built.
        /// </summary>
        protected abstract void BeginHotSpotMove(Panel hotSpot);

        protected abstract void BeginHotSpotRegionResize(Panel hotSpot);

        protected abstract void BeginHotSpotLineResize(Panel hotSpot);
        #endregion
    }
}
