using System;
using System.Windows;
using System.Windows.Browser;
using ImageTools;
using ImageTools.IO;
using ImageTools.IO.Png;
using ImageTools.IO.Bmp;
using ImageTools.IO.Jpeg;
using ImageTools.IO.Gif;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Resources;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public partial class App : Application
    {
        private static string _clientId;
        private string _bingMapKey = "YOUR_BING_MAPS_KEY";
        private string _mapPictureUrl;
        private StatusDefinitionDictionary _statusDefinitions;

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        internal System.Collections.Generic.Dictionary<string, System.Windows.Size> StatusDefImageSize = new System.Collections.Generic.Dictionary<string, System.Windows.Size>();

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            WebPartWidth = System.Convert.ToDouble(e.InitParams["width"].Replace("px", ""));
            WebPartHeight = System.Convert.ToDouble(e.InitParams["height"].Replace("px", ""));
            ClientId = e.InitParams["webPartId"];
            ApplicationUrl = e.InitParams["webUrl"];
            WebPartWebUrl = e.InitParams["webPartWebUrl"];
            // Enum parsing ignores case but throws on a name that is not a member.
            DataSource = (MapDataSource)System.Enum.Parse(typeof(MapDataSource), e.InitParams["mapDataSource"], true);
            HotSpotDetailsViewSource = (HotSpotDetailsViewType)System.Enum.Parse(typeof(HotSpotDetailsViewType), e.InitParams["hotSpotDetailsViewSource"], true);
            HotSpotDetailsDataViewSource = (HotSpotDetailsDataViewType)System.Enum.Parse(typeof(HotSpotDetailsDataViewType), e.InitParams["hotSpotDetailsDataViewSource"], true);

            ImageMap = BuildImageMapDefinition(e.InitParams["mapPictureUrl"]);
            ImageMapDrawMode = (ImageMapHotSpotDrawMode)System.Enum.Parse(typeof(ImageMapHotSpotDrawMode), e.InitParams["imageMapHotSpotDrawMode"], true);
            ImageAssetColumn = !string.IsNullOrEmpty(e.InitParams["ImageAssetColumnName"]) ? e.InitParams["ImageAssetColumnName"] : null;
            MapHotSpotListName = e.InitParams["list"];
            IDColumnName = e.InitParams["idField"];
            // Throws if listView is not a valid Guid string.
            MapListViewId = new Guid(e.InitParams["listView"]);
            // RenderMode must be set before BuildStatusDefinition runs, because that method's
            // colour checks depend on it.
            RenderMode = (HotSpotRenderMode)System.Enum.Parse(typeof(HotSpotRenderMode), e.InitParams["mapHotSpotRenderMode"], true);
            DefaultBingMapMode = (BingMapDisplayMode)System.Enum.Parse(typeof(BingMapDisplayMode), e.InitParams["bingMapDisplayMode"], true);
            HotSpotTypeColumnName = e.InitParams["hotSpotTypeColumn"];
            HotSpotDrawableRegionColumnName = e.InitParams["hotSpotDrawableRegionColumn"];
            IsHotSpotRegionEditEnabled = System.Convert.ToBoolean(e.InitParams["mapHotSpotAndRegionEditing"]);
            IsHotSpotsClickThrough = System.Convert.ToBoolean(e.InitParams["mapHotSpotIsClickThrough"]);
            MapHotSpotImprovePerformance = System.Convert.ToBoolean(e.InitParams["mapHotSpotImprovePerformance"]);
            MapHotSpotFlyoutColumnName = e.InitParams["mapHotSpotFlyOutColumn"];
            MapHotSpotLabelColumnName = e.InitParams["mapHotSpotLabelColumn"];

            var hotSpotDiameter = 0;
            // TryParse leaves 0 on failure, so a missing, non-numeric or small value falls back to
            // 15. For example, "3" and "abc" both give 15, while "20" stays 20.
            Int32.TryParse(e.InitParams["hotSpotDiameter"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out hotSpotDiameter);
            MapHotSpotDiameter = hotSpotDiameter < 5 ? 15 : hotSpotDiameter;

            var drawableThickness = 0;
            Int32.TryParse(e.InitParams["hotSpotDrawableLineThickness"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out drawableThickness);
            // A zero, negative or unparsable thickness becomes 1.
            MapHotSpotDrawableLineThickness = (drawableThickness < 1) ? 1 : drawableThickness;

            MapHotSpotDetailsColumns = ParseTokenString(e.InitParams["mapHotSpotDetailsColumns"]);
            MapHotSpotDetailsUrlColumns = ParseTokenString(e.InitParams["mapHotSpotDetailsUrlColumns"]);
            // Convert.ToInt16 throws for values outside -32768..32767 or for non-numbers. An empty
            // value means 0.
            MapHotSpotDetailsHeight = string.IsNullOrEmpty(e.InitParams["mapHotSpotDetailsHeight"]) ? 0 : System.Convert.ToInt16(e.InitParams["mapHotSpotDetailsHeight"]);
            MapHotSpotDetailsWidth = string.IsNullOrEmpty(e.InitParams["mapHotSpotDetailsWidth"]) ? 0 : System.Convert.ToInt16(e.InitParams["mapHotSpotDetailsWidth"]);
            MapHotSpotDetailsTitleColumnName = !string.IsNullOrEmpty(e.InitParams["mapHotSpotDetailsTitleColumn"]) ? e.InitParams["mapHotSpotDetailsTitleColumn"] : "";
            MapHotSpotXColumnName = e.InitParams["mapHotSpotXColumn"];
            MapHotSpotYColumnName = e.InitParams["mapHotSpotYColumn"];
            HotSpotImageOrColor = !string.IsNullOrEmpty(e.InitParams["hotspotColorOrImage"]) ? e.InitParams["hotspotColorOrImage"] : "Red";
            if (!string.IsNullOrEmpty(HotSpotImageOrColor))
            {
                // Only a valid URL starts a load. A colour name records no size.
                GetHotSpotImageSize(HotSpotImageOrColor);
            }

            HotSpotDrawableLineColor = !string.IsNullOrEmpty(e.InitParams["hotspotdrawableLineColor"]) ? e.InitParams["hotspotdrawableLineColor"] : "Red";
            HotSpotDrawableRegionColor = !string.IsNullOrEmpty(e.InitParams["hotspotdrawableRegionColor"]) ? e.InitParams["hotspotdrawableRegionColor"] : "Red";
            // StatusColumnName must exist before BuildStatusDefinition, which removes columns
            // whose status definitions are rejected.
            StatusColumnName = BuildListFromSet(e.InitParams["statusColumn"]);
            BuildStatusDefinition(e.InitParams["statusDefinitions"], e.InitParams["statusImagesUrlOrColors"]);
            UserHasListItemsEditPermission = Convert.ToBoolean(e.InitParams["userHasEditListItemsPermissions"]);
            AutoCenterMapLocation = Convert.ToBoolean(e.InitParams["autoCenterMapLocation"]);
            MapStartingCenterPoint = e.InitParams["mapStartingCenterPoint"];
            double zoomLevel = 1;
            // A failed TryParse overwrites the initial 1 with 0, which the next line maps back to
            // 1. For example, "abc" gives 1 and "2.5" gives 2.5.
            double.TryParse(e.InitParams["mapZoomLevel"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out zoomLevel);
            MapZoomLevel = zoomLevel <= 0 ? 1 : zoomLevel;
            ShowColorPicker = Convert.ToBoolean(e.InitParams["showColorPicker"]);
            ShowCoordinates = Convert.ToBoolean(e.InitParams["showCoordinates"]);
            MapHotSpotMagnitudeColumnName = BuildListFromSet(e.InitParams["mapHotSpotMagnitudeColumn"]);
            MapDrawableLineMagnitudeMaximumThickness = !string.IsNullOrEmpty(e.InitParams["mapHotSpotDrawableLineMaximumThickness"]) ? Convert.ToDouble(e.InitParams["mapHotSpotDrawableLineMaximumThickness"]) : 5;
            MapDrawableLineMagnitudeMinimumThickness = !string.IsNullOrEmpty(e.InitParams["mapHotSpotDrawableLineMinimumThickness"]) ? Convert.ToDouble(e.InitParams["mapHotSpotDrawableLineMinimumThickness"]) : 1;
            MapHotSpotMagnitudeMaximumPixelDiameter = !string.IsNullOrEmpty(e.InitParams["mapHotSpotMagnitudeMaximumPixelDiameter"]) ? Convert.ToDouble(e.InitParams["mapHotSpotMagnitudeMaximumPixelDiameter"]) : 15;
            MapHotSpotMagnitudeMinimumPixelDiameter = !string.IsNullOrEmpty(e.InitParams["mapHotSpotMagnitudeMinimumPixelDiameter"]) ? Convert.ToDouble(e.InitParams["mapHotSpotMagnitudeMinimumPixelDiameter"]) : 5;
            WebPartBorderColor = !String.IsNullOrEmpty(e.InitParams["WebPartBorderColor"]) ? e.InitParams["WebPartBorderColor"] : "Black";
            
            // When no thickness is given, both thickness and colour are replaced, so any
            // WebPartBorderColor passed in is ignored in that case.
            if (!String.IsNullOrEmpty(e.InitParams["WebPartBorderThickness"])) 
            {
                WebPartBorderThickness = !String.IsNullOrEmpty(e.InitParams["WebPartBorderThickness"]) 
                    ? e.InitParams["WebPartBorderThickness"] 
                    : "0";
            }
            else
            {
                WebPartBorderThickness = "1";
                WebPartBorderColor = "LightGray";
            }

            // BingMapKey keeps its field initializer unless a non-blank key is supplied.
            if (!String.IsNullOrWhiteSpace(e.InitParams["bingMapKey"]))
            {
                BingMapKey = e.InitParams["bingMapKey"];
            }

            if (!String.IsNullOrWhiteSpace(e.InitParams["bingMapOverlays"]))
            {
                MapOverlayDef = e.InitParams["bingMapOverlays"];
            }

            MapLocationType = (LocationType)System.Enum.Parse(typeof(LocationType), e.InitParams["MapLocationType"], true);
            AddressColumnName = e.InitParams["AddressColumnName"];
            UpdateLatLongColumnsOnFirstAddressLookup = Convert.ToBoolean(e.InitParams["UpdateLatLongColumnsOnFirstAddressLookup"]);

            // Registers the formats ExtendedImage can decode. This is done before the map controls
            // are constructed.
            Decoders.AddDecoder<BmpDecoder>();
            Decoders.AddDecoder<PngDecoder>();
            Decoders.AddDecoder<JpegDecoder>();
            Decoders.AddDecoder<GifDecoder>();

            // Silverlight allows RootVisual to be set only once, so the map is placed inside
            // LayoutRoot rather than assigned directly.
            this.RootVisual = new LayoutRoot(e.InitParams);

            // Any other DataSource leaves LayoutRoot with no map content.
            switch (DataSource)
            {
                case MapDataSource.Image:
                    (this.RootVisual as LayoutRoot).Content = new ImageMap(e.InitParams);
                    break;
                case MapDataSource.Bing:
                    (this.RootVisual as LayoutRoot).Content = new BingMap(e.InitParams);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Splits on ';' and drops empty tokens, so "a;;b" gives ["a", "b"] and an empty or null
        /// input gives an empty list.
        /// </summary>
        private List<string> BuildListFromSet(string input)
        {
            return ParseTokenString(input, ';');
        }

        /// <summary>
        /// Image map entries are separated by '|', with empty entries dropped.
        /// </summary>
        private List<string> BuildImageMapDefinition(string imageMapDef)
        {
            return ParseTokenString(imageMapDef, '|');
        }


        /// <summary>
        /// Builds the status lookup from two '|'-separated lists of groups; each group pairs
        /// ';'-separated status values with images or colours by position. For example,
        /// "Open;Closed|High" with "Red;Green|Blue" gives Open=Red, Closed=Green, High=Blue. If the
        /// group counts differ, nothing is built and StatusDefinitions later returns an empty
        /// dictionary.
        /// </summary>
        private void BuildStatusDefinition(string kpiDefinitions, string kpiImagesUrlOrColors)
        {
            var isColors = false;
            var data = ParseTokenString(kpiDefinitions, '|');
            var img = ParseTokenString(kpiImagesUrlOrColors, '|');

            if (data.Count == img.Count)
            {
                _statusDefinitions = new StatusDefinitionDictionary();

                if (data.Count == 1)
                {
                    var s = ParseTokenString(data[0], ';');
                    var v = ParseTokenString(img[0], ';');

                    // With a single group, only DrawableRegion mode requires colours. One value
                    // that is not a colour drops the first status column and returns, leaving the
                    // dictionary empty and skipping the image pre-cache.
                    if (RenderMode == HotSpotRenderMode.DrawableRegion)
                    {
                        for (int i = 0; i < v.Count; i++)
                        {
                            if (!VALLEMEX.WebParts.ExtensionMethods.ColorFromString.ToColor(v[i]).HasValue)
                            {
                                if (StatusColumnName.Count > 0)
                                    StatusColumnName.RemoveAt(0);
                                return;
                            }
                        }
                    }

                    for (int j = 0; j < s.Count && j < v.Count; j++)
                    {
                        _statusDefinitions.Add(s[j], v[j]);
                    }
                }
                else
                {
                    // With several groups, group i belongs to status column i.
                    for (int i = 0; i < data.Count; i++)
                    {
                        var s = ParseTokenString(data[i], ';');
                        var v = ParseTokenString(img[i], ';');

                        // A group whose value and image counts differ stops processing. Later
                        // groups are never added and no images are pre-cached.
                        if (s.Count != v.Count) return;

                        // Line and region modes need colours, not image URLs. A group with any
                        // value that is not a colour is skipped, and its status column is removed.
                        if ((RenderMode == HotSpotRenderMode.DrawableRegion) || (RenderMode == HotSpotRenderMode.DrawableLine))
                        {
                            for (int j = 0; j < v.Count; j++)
                            {
                                var converted = VALLEMEX.WebParts.ExtensionMethods.ColorFromString.ToColor(v[j]);
                                if (!converted.HasValue)
                                {
                                    if (StatusColumnName.Count > i)
                                        StatusColumnName.RemoveAt(i); //if the status definition is wrong remove the status column
                                    isColors = true;
                                    break;
                                }
                            }
                        }

                        if (!isColors)
                        {
                            for (int j = 0; j < s.Count; j++)
                            {
                                _statusDefinitions.Add(s[j], v[j]);
                            }
                        }

                        // Reset so a rejected group does not also skip the groups after it.
                        isColors = false;
                    }
                }

                //pre cache the Status images
                foreach (var item in _statusDefinitions)
                {
                    // Only values that form a well-formed URI are loaded. Colour names are left
                    // alone, and their pixel sizes get recorded once loading completes.
                    if (_statusDefinitions.IsIndicatorContentWellFormedUri(item.Value, item.Key))
                    {
                        ExtendedImage img_ = new ExtendedImage();
                        img_.UriSource = new Uri(item.Value);
                        img_.LoadingCompleted += new EventHandler(imageStream_LoadingCompleted);
                    }
                }
            }
        }

        private void GetHotSpotImageSize(string imageurl)
        {
            if (MapControlBase.IsValidUrl(imageurl))
            {
                ExtendedImage img = new ExtendedImage();
                img.UriSource = new Uri(imageurl);
                img.LoadingCompleted += new System.EventHandler(imageStream_LoadingCompleted);
            }
        }

        /// <summary>
        /// Loads finish asynchronously, so StatusDefImageSize fills in after startup, and readers
        /// may not find an entry yet.
        /// </summary>
        void imageStream_LoadingCompleted(object sender, System.EventArgs e)
        {
            if (sender is ExtendedImage)
            {
                ExtendedImage img = (ExtendedImage)sender;
                // The key is the URI's AbsolutePath, so URLs that differ only by host or query
                // share one entry. The first load to complete wins.
                if (!StatusDefImageSize.ContainsKey(img.UriSource.AbsolutePath))
                {
                    StatusDefImageSize.Add(img.UriSource.AbsolutePath, new System.Windows.Size(img.PixelWidth, img.PixelHeight));
                }

            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <value>The width of the web part.</value>
        internal double WebPartWidth { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The height of the web part.</value>
        internal double WebPartHeight { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The client id of the parent web part.</value>
        internal static string ClientId
        {
            // Static, so it is shared by every use of App in this plug-in. A null or empty id
            // reads as string.Empty, never null.
            get
            {
                if (string.IsNullOrEmpty(_clientId)) return string.Empty;
                else return _clientId;
            }
            private set { _clientId = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The URL of the current site collection.</value>
        internal string ApplicationUrl { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The URL of the current web.</value>
        internal string WebPartWebUrl { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Map type (image or Bing).</value>
        internal MapDataSource DataSource { get; private set; }


        /// <summary>
        /// 
        /// </summary>
        /// <value>Image map definition.</value>
        internal List<string> ImageMap { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Map data source image asset column. Used to support dynamic map.</value>
        internal string ImageAssetColumn { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>How map hotspots are rendered.</value>
        internal HotSpotRenderMode RenderMode { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The column containing polygon region definition.</value>
        internal string HotSpotDrawableRegionColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The column containing hotspot type (image or color).</value>
        internal string HotSpotTypeColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value><c>true</c> if is hot spot region edit enabled; otherwise, <c>false</c>.</value>
        internal bool IsHotSpotRegionEditEnabled { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value><c>true</c> if is hotSpots click through; otherwise, <c>false</c>.</value>
        internal bool IsHotSpotsClickThrough { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value><c>true</c> if is improve performance; otherwise, <c>false</c>.</value>
        internal bool MapHotSpotImprovePerformance { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The title of the hotspot list.</value>
        internal string MapHotSpotListName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The column containing each hotspot unique identifier.</value>
        internal string IDColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The Guid of the list view to retrieve data from.</value>
        internal Guid MapListViewId { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The column containing the flyout text for each hotspot.</value>
        internal string MapHotSpotFlyoutColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The column containing the label text for each hotspot.</value>
        internal string MapHotSpotLabelColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Hotspot diameter size in pixels.</value>
        internal int MapHotSpotDiameter { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Hot spot drawable line thickness.</value>
        internal int MapHotSpotDrawableLineThickness { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The column containing the title of the hotspot details.</value>
        internal string MapHotSpotDetailsTitleColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Hotspot details columns.</value>
        internal List<string> MapHotSpotDetailsColumns { get; private set; }

        /// <summary>
        /// Hotspot details columns that contain Url references.
        /// </summary>
        internal List<string> MapHotSpotDetailsUrlColumns { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The height of the flyout.</value>
        internal int MapHotSpotDetailsHeight { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The width of the flyout.</value>
        internal int MapHotSpotDetailsWidth { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The column containing hotspot X position.</value>
        internal string MapHotSpotXColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The column containing hotspot Y position.</value>
        internal string MapHotSpotYColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The type of view of the map hotspot details.</value>
        internal HotSpotDetailsViewType HotSpotDetailsViewSource { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The type of data source of the map hotspot details.</value>
        internal HotSpotDetailsDataViewType HotSpotDetailsDataViewSource { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value><c>true</c> if map should try to center on provided start point.</value>
        internal bool AutoCenterMapLocation { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Lat/Long or x/y values to center map on.</value>
        internal string MapStartingCenterPoint { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Initial set zoom level.</value>
        internal double MapZoomLevel { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Column containing information about the size of the hotspot marker or the outline thickness.</value>
        internal List<string> MapHotSpotMagnitudeColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Bing map overlay definition.</value>
        internal string MapOverlayDef { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The map hot spot diameter max.</value>
        internal double MapHotSpotMagnitudeMaximumPixelDiameter { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The map hot spot diameter min.</value>
        internal double MapHotSpotMagnitudeMinimumPixelDiameter { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The drawable line thickness max.</value>
        internal double MapDrawableLineMagnitudeMaximumThickness { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The drawable line thickness min.</value>
        internal double MapDrawableLineMagnitudeMinimumThickness { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Column containing the value of the Status for each hotspot.</value>
        internal List<string> StatusColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Image URL or color to use for the HotSpot.</value>
        internal string HotSpotImageOrColor { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Color of the drawable line hotspot.</value>
        internal string HotSpotDrawableLineColor { get; private set; }


        /// <summary>
        /// 
        /// </summary>
        /// <value>Color of the drawable region hotspot.</value>
        internal string HotSpotDrawableRegionColor { get; private set; }


        /// <summary>
        /// 
        /// </summary>
        /// <value>Id definitions for the status value to render image or color.</value>
        internal StatusDefinitionDictionary StatusDefinitions
        {
            // Created on demand so callers never get null, even when BuildStatusDefinition built
            // nothing.
            get
            {
                if (_statusDefinitions == null) _statusDefinitions = new StatusDefinitionDictionary();
                return _statusDefinitions;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <value>
        /// <c>true</c> if user has permissions to edit hotspot list items,otherwise <c>false</c>.
        /// </value>
        internal bool UserHasListItemsEditPermission { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value><c>true</c> if show color picker; otherwise, <c>false</c>.</value>
        internal bool ShowColorPicker { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value><c>true</c> if show coordinates; otherwise, <c>false</c>. Applies to ImageMap only.</value>
        internal bool ShowCoordinates { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The default bing map mode.</value>
        internal BingMapDisplayMode DefaultBingMapMode { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>The bing map key.</value>
        internal string BingMapKey
        {
            get
            {
                return _bingMapKey;
            }
            private set { _bingMapKey = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <value><c>Webpart Border Color</c>.</value>
        internal string WebPartBorderColor { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value><c>Webpart Border Thickness</c>.</value>
        internal string WebPartBorderThickness { get; private set; }


        /// <summary>
        /// 
        /// </summary>
        /// <value>Location Type for address location resolution. Address of lat/long.</value>
        internal LocationType MapLocationType { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Address column name to resolve.</value>
        internal string AddressColumnName { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Should update lat/long columns on first pass.</value>
        internal bool UpdateLatLongColumnsOnFirstAddressLookup { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        /// <value>Polygon or Rectangle.</value>
        internal ImageMapHotSpotDrawMode ImageMapDrawMode { get; private set; }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // Marking the exception handled keeps the application running. The report is
                // queued on the dispatcher instead of being raised inside the handler.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                var errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Makes the message safe inside a double-quoted script literal. Backslashes are
                // doubled first so the \n sequences added afterwards are not doubled. "\r\n" is
                // replaced before "\n" and "\r" so that a CRLF becomes one \n rather than two.
                // Double quotes become single quotes so they cannot end the literal.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                // Throwing from evaluated script makes the browser report the error as a script
                // error. Any failure here is swallowed, so reporting can never raise a second
                // unhandled exception.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the overload below with ';' as the separator.
        /// </summary>
        private List<string> ParseTokenString(string value)
        {
            List<string> parsedStrings = new List<string>();
            if (string.IsNullOrEmpty(value)) return parsedStrings;

            foreach (var s in value.Split(';'))
            {
                if (!string.IsNullOrEmpty(s)) parsedStrings.Add(s);
            }

            return parsedStrings;
        }

        private List<string> ParseTokenString(string value, char token)
        {
            List<string> parsedStrings = new List<string>();
            if (string.IsNullOrEmpty(value)) return parsedStrings;

            foreach (var s in value.Split(token))
            {
                if (!string.IsNullOrEmpty(s)) parsedStrings.Add(s);
            }

            return parsedStrings;
        }

        /// <summary>
        /// How image map hotspots are drawn.
        /// </summary>
        public enum ImageMapHotSpotDrawMode
        {
            Rectangle,
            Polygon
        }
    }
}
