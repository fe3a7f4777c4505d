using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Management;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Deals with the Hot Spots web part. It allows map into which hot spots can be rendered, and also allows for real-time location tracking if you have GPS functionality on the device you are currently using.
    /// </summary>
    public class HotSpotsWebPart : DataWebPart, IVersioningPersonalizable
    {
        /// <summary>
        /// Defines the location of the background image source.
        /// </summary>
        public enum MapDataSource
        {
            /// <summary>
            /// Defines whether the image is from an image.
            /// </summary>
            Image,

            /// <summary>
            /// Defines whether the image is from Bing maps.
            /// </summary>
            Bing
        }

        /// <summary>
        /// Defines whether a hot spot is rendered either by a circle or an image.
        /// </summary>
        public enum HotSpotRenderMode
        {
            /// <summary>
            /// Defines whether a hot spot is rendered either by a circle or an image.
            /// </summary>
            CircleOrImage,

            /// <summary>
            /// Defines the hot spot as a region.
            /// </summary>
            DrawableRegion,

            /// <summary>
            /// Defines the hot spot as a drawable line.
            /// </summary>
            DrawableLine,

            /// <summary>
            /// Defines the hot spot display as a mix of various types of hot spots.
            /// </summary>
            Mixed
        }

        /// <summary>
        /// Defines how the HotSpot details are displayed. If the HotSpot details are set to be displayed as a PopUp, a popup window follow the cursor. Alternatively, if the HotSpot details are displayed in a WebPart, another pre-defined data web part is loaded and displays the HotSpot details.
        /// </summary>
        public enum HotSpotDetailsViewType
        {
            /// <summary>
            /// Defines how the HotSpot details are displayed. If the HotSpot details are set to be displayed as a PopUp, a popup window follow the cursor. Alternatively, if the HotSpot details are displayed in a WebPart, another pre-defined data web part is loaded and displays the HotSpot details.
            /// </summary>
            PopUp,

            /// <summary>
            /// Defines how the HotSpot details are displayed in a separate web part.
            /// </summary>
            WebPart
        }

        /// <summary>
        /// Defines the view of the hot spot details window.
        /// </summary>
        public enum HotSpotDetailsDataViewType
        {
            /// <summary>
            /// Defines the hot spot details window as an itemized view.
            /// </summary>
            Itemized,

            /// <summary>
            /// Defines the hot spot details window as a tabular view.
            /// </summary>
            Tabular
        }

        /// <summary>
        /// Defines how you would like the hot spot drawn on an image map. The hot spot can be drawn either by 
        /// a rectangle, or a polygon. In both instances, the corners of the hot spot represent the co-ordinates 
        /// of the hot spot.  In contrast, if you are using a Bing map, the center of the Bing map is the hot 
        /// spot X and Y co-ordinates.
        /// </summary>
        public enum ImageMapHotSpotDrawMode
        {
            /// <summary>
            /// Defines how you would like the hot spot drawn on an image map. The hot spot can be drawn either by 
            /// a rectangle, or a polygon. In both instances, the corners of the hot spot represent the co-ordinates 
            /// of the hot spot.  In contrast, if you are using a Bing map, the center of the Bing map is the hot 
            /// spot X and Y co-ordinates.
            /// </summary>
            Rectangle,

            /// <summary>
            /// Defines the drawing of the hot spot by an polygon.
            /// </summary>
            Polygon
        }

        /// <summary>
        /// Defines the displays mode of the Bing map.
        /// </summary>
        public enum BingMapDisplayMode
        {
            /// <summary>
            /// Defines the display mode of the Bing map as Road.
            /// </summary>
            Road,

            /// <summary>
            /// Defines the display mode of the Bing map as Aerial.
            /// </summary>
            Aerial
        }

        /// <summary>
        /// Defines the location reference of a hot spot.
        /// </summary>
        public enum LocationType
        {
            /// <summary>
            /// Defines the location reference of a hot spot which uses the coordinates X, Y or Latitude, Longitude.
            /// </summary>
            XYLatLong,

            /// <summary>
            /// Defines the location reference of a hot spot which uses the address.
            /// </summary>
            Address
        }
        /// <summary>
        /// Defines the location reference of the background image.
        /// </summary>
        MapDataSource _mapPictureUrlLocation;
        /// <summary>
        /// Defines whether the hot spot is rendered either by a circle or an image.
        /// </summary>
        HotSpotRenderMode _mapHotSpotReferenceStyle;
        /// <summary>
        /// Defines the X coordinate column name of the imagery map or longitude in a Bing map.
        /// </summary>
        string _columnNameForHotSpotXCoordinate;
        /// <summary>
        /// Defines the Y coordinate column name of the imagery map or latitude in a Bing map.
        /// </summary>
        string _columnNameForHotSpotYCoordinate;
        /// <summary>
        /// Defines how the HotSpot details are displayed. If the HotSpot details are set to be displayed as a PopUp, a popup window follow the cursor. Alternatively, if the HotSpot details are displayed in a WebPart, another pre-defined data web part is loaded and displays the HotSpot details.
        /// </summary>
        HotSpotDetailsViewType _mapHotSpotDetailsViewLocation;
        /// <summary>
        /// Defines the web site location of the background image.
        /// </summary>
        string _mapImageUrl;
        /// <summary>
        /// Defines how you would like the hot spot drawn on an image map. The hot spot can be drawn either by 
        /// a rectangle, or a polygon. In both instances, the corners of the hot spot represent the co-ordinates 
        /// of the hot spot.  In contrast, if you are using a Bing map, the center of the Bing map is the hot 
        /// spot X and Y co-ordinates.
        /// </summary>
        ImageMapHotSpotDrawMode _mapHotSpotDrawMode;
        /// <summary>
        /// Defines the displays mode of the Bing map.
        /// </summary>
        BingMapDisplayMode _bingMapDisplayMode;
        /// <summary>
        /// Defines the column name of the hot spot type. The hot spot type may be either a Line, Point, or Region or also may contain image URL for the icon.
        /// </summary>
        string _columnNameForHotSpotType;
        /// <summary>
        /// Defines the column name for storing the data when drawable region is the render mode for the hot spot
        /// </summary>
        string _columnNameForHotSpotDrawableRegion;
        /// <summary>
        /// Allows the hot spot to be editable in the map.
        /// </summary>
        bool _isHotSpotAndRegionEditingEnabled;
        /// <summary>
        /// Defines the hot spot as a URL click-through.
        /// </summary>
        bool _isHotSpotClickThrough;
        /// <summary>
        /// Defines whether clustering and auto-zooming are disabled, particularly when filtering is applied.
        /// </summary>
        bool _isImprovePerformance;
        /// <summary>
        /// Defines the name of the hot spot information which is displayed when hovering over a hot spot.
        /// </summary>
        string _columnNameForHotSpotFlyOut;
        /// <summary>
        /// Defines the name of the hot spot information which is displayed beside the hot spot.
        /// </summary>
        string _columnNameForHotSpotLabel;
        /// <summary>
        /// Defines the pixel diameter or options of the hot spot when the background image is an image map.
        /// </summary>
        string _hotSpotDiameter;
        /// <summary>
        /// Defines the pixel thickness of the hot spot if a line is drawn.
        /// </summary>
        string _mapHotSpotDrawableLineThickness;
        /// <summary>
        /// Defines the colors or image URLs for the hot spots.
        /// </summary>
        string _hotSpotColorOrImage;
        /// <summary>
        /// Defines the color of a line for a hot spot.
        /// </summary>
        string _mapHotSpotDrawableLineColor;
        /// <summary>
        /// Defines the color of a region for a hot spot.
        /// </summary>
        string _mapHotSpotDrawableRegionColor;
        /// <summary>
        /// Defines the column name of the hot spot details if the background image is an image map.
        /// </summary>
        string _columnNameForHotSpotDetailsTitle;
        /// <summary>
        /// Defines the hot spot details column names if the background image is an image map.
        /// </summary>
        string _columnNamesForHotSpotDetails;
        /// <summary>
        /// Defines the hot spot details column URLs if these columns are hyperlinked when the background image is an image map.
        /// </summary>
        string _columnNamesForHotSpotDetailsURLs;
        /// <summary>
        /// Defines the view of the hot spot details window. Either tabular or Itemized is supported.
        /// </summary>
        HotSpotDetailsDataViewType _mapHotSpotDetailsDataViewType;
        /// <summary>
        /// Defines the window height of the hot spot.
        /// </summary>
        string _mapHotSpotDetailsHeight;
        /// <summary>
        /// Defines the window width of the hot spot.
        /// </summary>
        string _mapHotSpotDetailsWidth;
        /// <summary>
        /// Automatically centers and zooms the background map.
        /// </summary>
        bool _autoCenterMapLocation;
        /// <summary>
        /// Defines the starting center point of the map. In addition, if the background image is a Bing map the default center point is the Georeference of South-Central Australia.
        /// </summary>
        string _mapStartingCenterPoint;
        /// <summary>
        /// Defines the zoom level if the background image is a Bing map or an image map.
        /// </summary>
        string mapZoomLevel;
        /// <summary>
        /// Defines the column name used to magnify or scale the hotspot sizes, as well as using this referenced column to display a fly-out with mouse-over.
        /// </summary>
        string _columnNameForHotSpotMagnitude;
        /// <summary>
        /// Defines the maximum size of the hot spot if the background image is a Bing map or an image map.
        /// </summary>
        string _maximumHotSpotPixelDiameter;
        /// <summary>
        /// Defines the minimum size of the hot spot if the background image is a Bing map or an image map.
        /// </summary>
        string _minimumHotSpotPixelDiameter;
        /// <summary>
        /// Defines the drawing of a line width.
        /// </summary>
        string _mapHotSpotDrawableLineMaximumThickness;
        /// <summary>
        /// Defines the drawing of a line width.
        /// </summary>
        string _mapHotSpotDrawableLineMinimumThickness;
        /// <summary>
        /// Defines the column name of the Status color scheme or graphics that can be impplemented.
        /// </summary>
        string _statusColumn;
        /// <summary>
        /// Defines the status color scheme for the column(s)
        /// </summary>
        string _statusDefinitions;
        /// <summary>
        /// Defines the status color scheme images or colors. In the event that an image is defined previously, or a column scheme icon is defined in the status color scheme definition, the status element will display an image rather then the default color circle. 
        /// </summary>
        string _statusIconImagesOrColors;
        /// <summary>
        /// Displays the Color Picker tool if the back-ground image is an image map.
        /// </summary>
        bool _showColorPicker;
        /// <summary>
        /// Displays the X and Y cooridnate when the mouse moves across the back-ground image, if the back-ground image is an image map.
        /// </summary>
        bool _showCoordinates;
        /// <summary>
        /// Defines the color of the web part's border.
        /// </summary>
        string borderColor;
        /// <summary>
        /// Defines the thickness of the web part's border.
        /// </summary>
        string _borderThickness;
        /// <summary>
        /// Defines the location type.
        /// </summary>
        LocationType _locationType;
        /// <summary>
        /// Defines the column name of the address reference.
        /// </summary>
        string _columnNameForHotSpotAddress;
        /// <summary>
        /// Defines whether the Lat/Long column value will be used for showing the hotspot. Once user moves any hotspot, the address column will be updated.
        /// </summary>
        bool _updateLatLongColumnsOnFirstAddressLookup;
        /// <summary>
        /// Defines the column name of the image asset(s) column name.
        /// </summary>
        string _columnNameForImageAsset;
        /// <summary>
        /// Defines the embedded list column names.
        /// </summary>
        string _columnNamesForEmbeddedList;
        /// <summary>
        /// Defines the embedded list column names of the SharePoint Column names that are formatted as 'Display Value;URL|'.
        /// </summary>
        string _columnNamesForEmbeddedListURLs;
        /// <summary>
        /// Defines the height of the embedded list.
        /// </summary>
        string _embeddedListHeight;
        /// <summary>
        /// Defines the column widths of the embedded list.
        /// </summary>
        string _embeddedListColumnWidth;
        /// <summary>
        /// Defines the library names and views and association of document library tags. 
        /// </summary>
        string _documentLibraryNameViewAssociation;
        /// <summary>
        /// Defines the bing map key for authentication when the hot spot map is set to Bing.
        /// </summary>
        string _bingMapKey;
        /// <summary>
        /// Defines the bing map overlay when the hot spot map is set to Bing.
        /// </summary>
        string _bingMapOverlays;

        /// <summary>
        /// Implements the MapDataSourceLocation property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Background Mode")]
        [WebDescription("Where is the background image sourced from?")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Required")]
        [InitializationParameterName("mapDataSource")]
        public MapDataSource MapDataSourceLocation
        {
            get { return _mapPictureUrlLocation; }
            set { _mapPictureUrlLocation = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotRenderMode property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Hot Spot Drawing Mode")]
        [WebDescription("How do you want the hot spot displayed?")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Required")]
        [InitializationParameterName("mapHotSpotRenderMode")]
        public HotSpotRenderMode MapHotSpotRenderMode
        {
            get { return _mapHotSpotReferenceStyle; }
            set { _mapHotSpotReferenceStyle = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotXColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Hot Spot X Coordinate or Longitude Column Name")]
        [WebDescription("Enter a column name to fetch data")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Required")]
        [InitializationParameterName("mapHotSpotXColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string MapHotSpotXColumn
        {
            get { return _columnNameForHotSpotXCoordinate; }
            set { _columnNameForHotSpotXCoordinate = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotYColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Hot Spot Y Coordinate or Latitude Column Name")]
        [WebDescription("Enter a column name to fetch data")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Required")]
        [InitializationParameterName("mapHotSpotYColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string MapHotSpotYColumn
        {
            get { return _columnNameForHotSpotYCoordinate; }
            set { _columnNameForHotSpotYCoordinate = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDetailsViewLocation property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("HotSpot Details View")]
        [WebDescription("Details in pop-up window or Detailed Item Viewer web part.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Required")]
        [InitializationParameterName("hotSpotDetailsViewSource")]
        public HotSpotDetailsViewType HotSpotDetailsViewSource
        {
            get { return _mapHotSpotDetailsViewLocation; }
            set { _mapHotSpotDetailsViewLocation = value; }
        }

        /// <summary>
        /// Implements the MapPictureUrl property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Absolute Url of the Map Image (.png, .jpg, and .bmp only)")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Image Map - Required")]
        [InitializationParameterName("mapPictureUrl")]
        public string MapPictureUrl
        {
            get { return _mapImageUrl; }
            set { _mapImageUrl = value; }
        }

        /// <summary>
        /// Implements the ImageMapDrawMode property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Image Map Hot Spot Draw Mode")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Image Map - Required")]
        [InitializationParameterName("imageMapHotSpotDrawMode")]
        public ImageMapHotSpotDrawMode ImageMapDrawMode
        {
            get { return _mapHotSpotDrawMode; }
            set { _mapHotSpotDrawMode = value; }
        }

        /// <summary>
        /// Implements the BingMapDefaultDisplayMode property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Default Bing Map Mode")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Bing Map - Required")]
        [InitializationParameterName("bingMapDisplayMode")]
        public BingMapDisplayMode BingMapDefaultDisplayMode
        {
            get { return _bingMapDisplayMode; }
            set { _bingMapDisplayMode = value; }
        }

        /// <summary>
        /// Implements the HotSpotTypeColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Hotspot Type Column Name")]
        [WebDescription("Enter a column name which contain Hotspot type like Line, Point, Region")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("hotSpotTypeColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string HotSpotTypeColumn
        {
            get { return _columnNameForHotSpotType; }
            set { _columnNameForHotSpotType = value; }
        }

        /// <summary>
        /// Implements the HotSpotDrawableRegionColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Drawable Region Column Name")]
        [WebDescription("Enter a column name to store the data when Drawable Region is the Render Mode")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("hotSpotDrawableRegionColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string HotSpotDrawableRegionColumn
        {
            get { return _columnNameForHotSpotDrawableRegion; }
            set { _columnNameForHotSpotDrawableRegion = value; }
        }

        /// <summary>
        /// Implements the HotSpotAndRegionEditingEnabled property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Enable Hot Spot/Region Editing")]
        [WebDescription("Enable the Hot Spot and Regions movable.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotAndRegionEditing")]
        public bool EnableHotSpotAndRegionEditing
        {
            get { return _isHotSpotAndRegionEditingEnabled; }
            set { _isHotSpotAndRegionEditingEnabled = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotIsClickThrough property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Enable hot spots as click-throughs")]
        [WebDescription("Does clicking a map hot spot goto to a URL?")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotIsClickThrough")]
        public bool MapHotSpotIsClickThrough
        {
            get { return _isHotSpotClickThrough; }
            set { _isHotSpotClickThrough = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotImprovePerformance property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Disable clustering and auto-zoom when filtering (improves performance)")]
        [WebDescription("Disable clustering and auto-zoom when filtering (improves performance)")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotImprovePerformance")]
        public bool MapHotSpotImprovePerformance
        {
            get { return _isImprovePerformance; }
            set { _isImprovePerformance = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotFlyOutColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Hot Spot Fly-Out Column Name")]
        [WebDescription("Enter a column name for the fly-out when the mouse is over a hot-spot")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotFlyOutColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string MapHotSpotFlyOutColumn
        {
            get { return _columnNameForHotSpotFlyOut; }
            set { _columnNameForHotSpotFlyOut = value; }
        }

        /// <summary>
        /// Implements the HotSpotLabelColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Hot Spot Label Column Name")]
        [WebDescription("Enter a column name for the Label")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotLabelColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string MapHotSpotLabelColumn
        {
            get { return _columnNameForHotSpotLabel; }
            set { _columnNameForHotSpotLabel = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDiameter property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDescription("Enter a Hot Spot Diameter")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [WebDisplayName("Hot Spot Diameter")]
        [InitializationParameterName("hotSpotDiameter")]
        public string MapHotSpotDiameter
        {
            get { return _hotSpotDiameter; }
            set { _hotSpotDiameter = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDrawableLineThickness property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDescription("Enter a Drawable Line Thickness")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [WebDisplayName("Drawable Line Thickness")]
        [InitializationParameterName("hotSpotDrawableLineThickness")]
        public string MapHotSpotDrawableLineThickness
        {
            get { return _mapHotSpotDrawableLineThickness; }
            set { _mapHotSpotDrawableLineThickness = value; }
        }

        /// <summary>
        /// Implements the HotSpotColorOrImage property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Hot Spot Color/Image")]
        [WebDescription("Enter the image url or colors")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("hotspotColorOrImage")]
        public string HotSpotColorOrImage
        {
            get { return _hotSpotColorOrImage; }
            set { _hotSpotColorOrImage = value; }
        }

        /// <summary>
        /// Implements the HotSpotDrawableLineColor property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Drawable Line Color")]
        [WebDescription("Enter the drawable line color")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("hotspotdrawableLineColor")]
        public string HotSpotDrawableLineColor
        {
            get { return _mapHotSpotDrawableLineColor; }
            set { _mapHotSpotDrawableLineColor = value; }
        }

        /// <summary>
        /// Implements the HotSpotDrawableRegionColor property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDescription("Enter the drawable region color")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [WebDisplayName("Drawable Region Color")]
        [InitializationParameterName("hotspotdrawableRegionColor")]
        public string HotSpotDrawableRegionColor
        {
            get { return _mapHotSpotDrawableRegionColor; }
            set { _mapHotSpotDrawableRegionColor = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDetailsTitleColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Details Window Title Bar Column Name")]
        [WebDescription("Enter a column name for the title of the details window")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotDetailsTitleColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string MapHotSpotDetailsTitleColumn
        {
            get { return _columnNameForHotSpotDetailsTitle; }
            set { _columnNameForHotSpotDetailsTitle = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDetailsColumns property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Details Window Column Names")]
        [WebDescription("Semi-colon delimited list of column names to display in the hot spot details window")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotDetailsColumns", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string MapHotSpotDetailsColumns
        {
            get { return _columnNamesForHotSpotDetails; }
            set { _columnNamesForHotSpotDetails = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDetailsUrlColumns property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Details Window URL Column Names")]
        [WebDescription("A semi-colon list of SharePoint Column names whom are formatted as 'Display Value;URL|'.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotDetailsUrlColumns", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string MapHotSpotDetailsUrlColumns
        {
            get { return _columnNamesForHotSpotDetailsURLs; }
            set { _columnNamesForHotSpotDetailsURLs = value; }
        }

        /// <summary>
        /// Implements the HotSpotDetailsDataViewSource property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Data View")]
        [WebDescription("Details Window data view")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("hotSpotDetailsDataViewSource")]
        public HotSpotDetailsDataViewType HotSpotDetailsDataViewSource
        {
            get { return _mapHotSpotDetailsDataViewType; }
            set { _mapHotSpotDetailsDataViewType = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDetailsHeight property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Details Window Height")]
        [WebDescription("Height for details windows.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotDetailsHeight")]
        public string MapHotSpotDetailsHeight
        {
            get { return _mapHotSpotDetailsHeight; }
            set { _mapHotSpotDetailsHeight = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDetailsWidth property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Details Window Width")]
        [WebDescription("Width for details windows.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotDetailsWidth")]
        public string MapHotSpotDetailsWidth
        {
            get { return _mapHotSpotDetailsWidth; }
            set { _mapHotSpotDetailsWidth = value; }
        }

        /// <summary>
        /// Implements the AutoCenterMapLocation property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Auto Center Map and Zoom Map to Location(s)")]
        [WebDescription("The map will auto center and zoom to the locations displayed.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("autoCenterMapLocation")]
        public bool AutoCenterMapLocation
        {
            get { return _autoCenterMapLocation; }
            set { _autoCenterMapLocation = value; }
        }

        /// <summary>
        /// Implements the MapStartingCenterPoint property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Map Starting Point")]
        [WebDescription("Enter a semi-colon delimited X;Y point or Latitude;Longitude pair.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapStartingCenterPoint")]
        public string MapStartingCenterPoint
        {
            get { return _mapStartingCenterPoint; }
            set { _mapStartingCenterPoint = value; }
        }

        /// <summary>
        /// Implements the MapZoomLevel1 property, used for zoom level.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Starting Zoom Level or Auto-Centering Zoom Level")]
        [WebDescription("The level to automatically zoom the map to.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapZoomLevel")]
        public string MapZoomLevel1
        {
            // Load carries values saved under the older MapZoomLevel name into this property.
            get { return mapZoomLevel; }
            set { mapZoomLevel = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotMagnitudeColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Hot Spot Magnitude Column Name")]
        [WebDescription("Enter a column name to determine the size of the hot spots")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotMagnitudeColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string MapHotSpotMagnitudeColumn
        {
            get { return _columnNameForHotSpotMagnitude; }
            set { _columnNameForHotSpotMagnitude = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotMagnitudeMaximumPixelDiameter1 property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Map Hot Spot Magnitude Maximum Pixel Diameter")]
        [WebDescription("Enter a numeric value to determine the maximum pixel size of the hot spots")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotMagnitudeMaximumPixelDiameter")]
        public string MapHotSpotMagnitudeMaximumPixelDiameter1
        {
            // Load carries values saved under the older MapHotSpotMagnitudeMaximumPixelDiameter
            // name into this property.
            get { return _maximumHotSpotPixelDiameter; }
            set { _maximumHotSpotPixelDiameter = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotMagnitudeMinimumPixelDiameter1 property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Map Hot Spot Magnitude Minimum Pixel Diameter")]
        [WebDescription("Enter a numeric value to determine the minimum pixel size of the hot spots")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotMagnitudeMinimumPixelDiameter")]
        public string MapHotSpotMagnitudeMinimumPixelDiameter1
        {
            get { return _minimumHotSpotPixelDiameter; }
            set { _minimumHotSpotPixelDiameter = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDrawableLineMaximumThickness property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Drawable Line Maximum Thickness")]
        [WebDescription("Enter a numeric value to determine the maximum pixel size of the drawable line")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotDrawableLineMaximumThickness")]
        public string MapHotSpotDrawableLineMaximumThickness
        {
            get { return _mapHotSpotDrawableLineMaximumThickness; }
            set { _mapHotSpotDrawableLineMaximumThickness = value; }
        }

        /// <summary>
        /// Implements the MapHotSpotDrawableLineMinimumThickness property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Drawable Line Minimum Thickness")]
        [WebDescription("Enter a numeric value to determine the minimum pixel size of the drawable line")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("mapHotSpotDrawableLineMinimumThickness")]
        public string MapHotSpotDrawableLineMinimumThickness
        {
            get { return _mapHotSpotDrawableLineMinimumThickness; }
            set { _mapHotSpotDrawableLineMinimumThickness = value; }
        }

        /// <summary>
        /// Implements the StatusColumn property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Status Column Name")]
        [WebDescription("Enter a column name to fetch data")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("statusColumn", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string StatusColumn
        {
            get { return _statusColumn; }
            set { _statusColumn = value; }
        }

        /// <summary>
        /// Implements the StatusDefinitions property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Status Definitions (e.g. Bad;Medium;Good;)")]
        [WebDescription("Semi-colon seperated list of valid status values in the Status Column.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("statusDefinitions")]
        public string StatusDefinitions
        {
            get { return _statusDefinitions; }
            set { _statusDefinitions = value; }
        }

        /// <summary>
        /// Implements the StatusIconImagesOrColors property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Images or Colors for Status Definitions (e.g. Red;Amber;Green;)")]
        [WebDescription("Semi-colon seperated list of image urls or colors for status values.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("statusImagesUrlOrColors")]
        public string StatusIconImagesOrColors
        {
            get { return _statusIconImagesOrColors; }
            set { _statusIconImagesOrColors = value; }
        }

        /// <summary>
        /// Implements the ShowColorPickerTool property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Show Color Picker Tool")]
        [WebDescription("A color picker tool to determine color values.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("showColorPicker")]
        public bool ShowColorPickerTool
        {
            get { return _showColorPicker; }
            set { _showColorPicker = value; }
        }

        /// <summary>
        /// Implements the ShowCoordinates property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Show Coordinates")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("showCoordinates")]
        public bool ShowCoordinates
        {
            get { return _showCoordinates; }
            set { _showCoordinates = value; }
        }

        /// <summary>
        /// Implements the WebPartBorderColor property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Border Color")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("WebPartBorderColor")]
        public string WebPartBorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// Implements the BorderThickness property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Border Thickness")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("WebPartBorderThickness")]
        public string BorderThickness
        {
            // Load carries values saved under the older WebPartBorderThickness name into this
            // property.
            get { return _borderThickness; }
            set { _borderThickness = value; }
        }

        /// <summary>
        /// Implements the MapLocationType property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Location Type")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("MapLocationType")]
        public LocationType MapLocationType
        {
            get { return _locationType; }
            set { _locationType = value; }
        }

        /// <summary>
        /// Implements the AddressColumnName property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Address Column Name")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("AddressColumnName", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string AddressColumnName
        {
            get { return _columnNameForHotSpotAddress; }
            set { _columnNameForHotSpotAddress = value; }
        }

        /// <summary>
        /// Implements the UpdateLatLongColumnsOnFirstAddressLookup property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Update Lat/Long Columns On First Address Lookup")]
        [WebDescription("If this property is checked, Lat/Long column value will be used for showing the hotspot on map. Once user move any hotspot in this mode, address column will be get updated with correct address.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("UpdateLatLongColumnsOnFirstAddressLookup")]
        public bool UpdateLatLongColumnsOnFirstAddressLookup
        {
            get { return _updateLatLongColumnsOnFirstAddressLookup; }
            set { _updateLatLongColumnsOnFirstAddressLookup = value; }
        }

        /// <summary>
        /// Implements the ImageAssetColumnName property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Image Asset Column Name")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("ImageAssetColumnName", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        public string ImageAssetColumnName
        {
            get { return _columnNameForImageAsset; }
            set { _columnNameForImageAsset = value; }
        }

        /// <summary>
        /// Implements the EmbeddedListColumns property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Embedded List Columns")]
        [WebDescription("Embedded List Columns")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("embeddedListColumns")]
        public string EmbeddedListColumns
        {
            get { return _columnNamesForEmbeddedList; }
            set { _columnNamesForEmbeddedList = value; }
        }

        /// <summary>
        /// Implements the EmbeddedUrlColumns property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Embedded List URL Columns")]
        [WebDescription("A semi-colon list of SharePoint Column names in the Embedded List whom are formatted as 'Display Value;URL|'.")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("embeddedUrlColumns")]
        public string EmbeddedUrlColumns
        {
            get { return _columnNamesForEmbeddedListURLs; }
            set { _columnNamesForEmbeddedListURLs = value; }
        }

        /// <summary>
        /// Implements the EmbeddedListHeight property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Embedded List Height")]
        [WebDescription("Height of Embedded List")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("embeddedListHeight")]
        public string EmbeddedListHeight
        {
            get { return _embeddedListHeight; }
            set { _embeddedListHeight = value; }
        }

        /// <summary>
        /// Implements the EmbeddedListColumnWidth property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Embedded List Maximum Column Width")]
        [WebDescription("Width of Embedded List Columns")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("embeddedListColumnWidth")]
        public string EmbeddedListColumnWidth
        {
            get { return _embeddedListColumnWidth; }
            set { _embeddedListColumnWidth = value; }
        }

        /// <summary>
        /// Implements the EmbeddedListViewIDs property.
        /// </summary>
        [InitializationParameterName("embeddedListColumnsViewIDs")]
        protected string EmbeddedListViewIDs
        {
            // Rewrites EmbeddedListColumns so that view names become view IDs. Groups are split on
            // '|' and items on ';'. An item containing '.' is read as List.View.Field and becomes
            // List;ViewID;Field, e.g. "Place;Master;Tasks.Open.Owner|" becomes
            // "Place;Master;Tasks;<ID of view Open>;Owner|". Lists are looked up in
            // SPContext.Current.Web.
            get
            {
                // A null or empty setting gives an empty string, not null.
                if (string.IsNullOrEmpty(this.EmbeddedListColumns))
                    return string.Empty;
                StringBuilder sb = new StringBuilder();
                string[] multilistLookups = this.EmbeddedListColumns.Split('|').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                foreach (string multilistLookup in multilistLookups)
                {
                    string[] parts = multilistLookup.Split(';').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (parts[i].Contains("."))
                        {
                            string[] listComponents = parts[i].Split('.').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                            // The dotted item needs three non-empty parts. A list, view or field
                            // name that itself contains '.' shifts them.
                            sb.Append(string.Format("{0};{1};{2}", listComponents[0], SPContext.Current.Web.Lists[listComponents[0]].Views[listComponents[1]].ID.ToString(), listComponents[2]));
                        }
                        else
                            sb.Append(parts[i]);
                        // Items within a group are joined by ';', and every group, including the
                        // last, ends with '|'.
                        if (i == parts.Length - 1)
                            sb.Append("|");
                        else
                            sb.Append(";");
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Implements the DocumentLibraryNameViewAssociation property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Document Library")]
        [WebDescription("Document Library")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("documentLibraryNameViewAssociation")]
        public string DocumentLibraryNameViewAssociation
        {
            get { return _documentLibraryNameViewAssociation; }
            set { _documentLibraryNameViewAssociation = value; }
        }

        /// <summary>
        /// Implements the DocumentLibraryNameViewIdAssociation property.
        /// </summary>
        [InitializationParameterName("documentLibraryNameViewIdAssociation")]
        protected string DocumentLibraryNameViewIdAssociation
        {
            // Replaces view names with view IDs in DocumentLibraryNameViewAssociation. Splitting
            // on both '.' and '|' flattens the value, so items are read three at a time as library
            // name, view name and tag associations. For example, "Docs.All
            // Items.Region;T1|Files.Mine.Owner;T2" gives
            // "Docs.<ID>.Region;T1|Files.<ID>.Owner;T2". The ';' inside the tag part is not a
            // separator here and is copied as is.
            get
            {
                if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(this.DocumentLibraryNameViewAssociation))
                    return string.Empty;
                StringBuilder sb = new StringBuilder();
                // A '.' inside a library, view or tag name changes the item count and shifts every
                // later triple.
                string[] DocLibNameView = this.DocumentLibraryNameViewAssociation.Split(new char[] { '.', '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < DocLibNameView.Length; i += 3)
                {
                    string DocLibName = DocLibNameView[i];
                    string DocLibView = DocLibNameView[i + 1];
                    string DocLibTagAssociations = DocLibNameView[i + 2];
                    if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(DocLibName) || string.IsNullOrEmpty(DocLibView))
                        continue;
                    sb.Append(string.Format("{0}.{1}.{2}|", DocLibName, SPContext.Current.Web.Lists[DocLibName].Views[DocLibView].ID.ToString(), DocLibTagAssociations));
                }
                // Groups are joined with '|' and the outer '|' is trimmed, so unlike
                // EmbeddedListViewIDs there is no trailing '|'.
                return sb.ToString().Trim("|".ToCharArray());
            }
        }

        /// <summary>
        /// Implements the BingMapKey property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Bing Map Key")]
        [WebDescription("Bing Map Key provisioned from http://www.bingmapsportal.com/")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("bingMapKey")]
        public string BingMapKey
        {
            get { return _bingMapKey; }
            set { _bingMapKey = value; }
        }

        /// <summary>
        /// Implements the BingMapOverlays property.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Bing Map Overlay(s) (e.g. /TestDoc/ArchGIS.kml;Arc GIS;ArcGIS)")]
        [WebDescription("Specify the KML file path with name and source. please ensure the spelling for source, we are currently supporting ArcGIS, BingMap, GoogleMap, GoogleEarth and MapInfo. ")]
        [Personalizable(PersonalizationScope.Shared)]
        [Category("Map - Optional")]
        [InitializationParameterName("bingMapOverlays")]
        public string BingMapOverlays
        {
            get { return _bingMapOverlays; }
            set { _bingMapOverlays = value; }
        }

        /// <summary>
        /// Implements the DoesUserHaveEditListItemsPermission property.
        /// </summary>
        [InitializationParameterName("userHasEditListItemsPermissions")]
        private bool DoesUserHaveEditListItemsPermission
        {
            // Any failure, such as a missing list or a web that cannot be opened, returns false. A
            // lookup problem therefore reads as no permission instead of raising an error.
            get
            {
                try
                {
                    // The SPWeb returned by OpenWeb belongs to this code and is disposed by the
                    // using block, unlike the objects held by SPContext.
                    using (SPWeb web = SPContext.Current.Site.OpenWeb(this.WebUrl))
                    {
                        SPList spList = web.Lists[this.List];
                        bool c2 = spList.DoesUserHavePermissions(SPBasePermissions.EditListItems);
                        return c2;
                    }
                }
                catch (Exception)
                { return false; }
            }
        }
        private bool _dirty = false;
        /// <summary>
        /// Receives saved properties that no longer match a property of this class and carries the
        /// older names over to the current ones. The names handled are WebPartBorderThickness,
        /// MapHotSpotMagnitudeMaximumPixelDiameter, MapZoomLevel, WebUrl, HotSpotListName and
        /// ListView. Keys matching none of these are ignored, and a null dictionary means there is
        /// nothing to migrate.
        /// </summary>
        void IVersioningPersonalizable.Load(System.Collections.IDictionary unknownProperties)
        {
            // Do custom load
            if (unknownProperties == null)
                return;
            foreach (System.Collections.DictionaryEntry entry in unknownProperties)
            {
                if (entry.Key.ToString() == "WebPartBorderThickness")
                {
                    this.BorderThickness = entry.Value.ToString();
                    // _dirty records that migrated values must be saved. OnInit saves them once a
                    // WebPartManager is present.
                    _dirty = true;
                }
                else if (entry.Key.ToString() == "MapHotSpotMagnitudeMaximumPixelDiameter")
                {
                    this.MapHotSpotMagnitudeMaximumPixelDiameter1 = entry.Value.ToString();
                    _dirty = true;
                }
                else if (entry.Key.ToString() == "MapZoomLevel")
                {
                    this.MapZoomLevel1 = entry.Value.ToString();
                    _dirty = true;
                }
                else if (entry.Key.ToString() == "WebUrl")
                {
                    this.WebUrl = entry.Value.ToString();
                    _dirty = true;
                }
                else if (entry.Key.ToString() == "HotSpotListName")
                {
                    // The older HotSpotListName key holds what is now the List property.
                    this.List = entry.Value.ToString();
                    _dirty = true;
                }
                else if (entry.Key.ToString() == "ListView")
                {
                    this.ListView = entry.Value.ToString();
                    _dirty = true;
                }
            }
        }

        /// <summary>
        /// Runs every validator before throwing, so the editor sees all configuration errors in one
        /// message instead of one per save. Several validators also rewrite properties into a
        /// normalised form: absolute image URLs, invariant-culture numbers, and rebuilt status and
        /// overlay lists. Each read of this getter may therefore change stored values.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                // The base result is read first and returned unchanged at the end. The checks
                // below only add messages or throw.
                bool initialized = base.PropertiesInitialized;

                IsMapDataSourceValid(this.PropertiesInitializedExceptionBuilder);
                IsImageMapDrawModeChanged(this.PropertiesInitializedExceptionBuilder);
                IsMapHotSpotXColumnValid(this.PropertiesInitializedExceptionBuilder);
                IsMapHotSpotYColumnValid(this.PropertiesInitializedExceptionBuilder);
                IsMapStartingCenterPointValid(this.PropertiesInitializedExceptionBuilder);
                IsMapStartingZoomLevelValid(this.PropertiesInitializedExceptionBuilder);
                IsHotSpotTypeColumnValid(this.PropertiesInitializedExceptionBuilder);
                IsHotSpotDrawableRegionColumnValid(this.PropertiesInitializedExceptionBuilder);
                IsHotSpotClickThroughValid(this.PropertiesInitializedExceptionBuilder);
                IsMapHotSpotMagnitudeColumnValid(this.PropertiesInitializedExceptionBuilder);
                IsMapHotSpotDiameterValid(this.PropertiesInitializedExceptionBuilder);
                IsWebPartBorderThicknessValid(this.PropertiesInitializedExceptionBuilder);
                IsWebPartDetailsWidthValid(this.PropertiesInitializedExceptionBuilder);
                IsWebPartDetailsHeightValid(this.PropertiesInitializedExceptionBuilder);
                IsEmbeddedListValid(this.PropertiesInitializedExceptionBuilder);
                IsDocumentsLibraryValid(this.PropertiesInitializedExceptionBuilder);
                IsStatusIconImagesOrColorsValid(this.PropertiesInitializedExceptionBuilder);
                IsHotSpotColorOrImageValid(this.PropertiesInitializedExceptionBuilder);
                IsAddressColumnValidation(this.PropertiesInitializedExceptionBuilder);
                IsAutoCenterMapandZoomMap(this.PropertiesInitializedExceptionBuilder);
                IsBingMapOverlaysUrlValid(this.PropertiesInitializedExceptionBuilder);

                // Each message is an HTML fragment starting with <br>. The header is inserted
                // ahead of them only after all checks have run.
                if (this.PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    this.PropertiesInitializedExceptionBuilder.Insert(0, "Some items have not been configured correctly. Please check the following message(s):");
                    throw new Exception(this.PropertiesInitializedExceptionBuilder.ToString());
                }

                // The 600 by 400 pixel defaults apply only when validation passed, and only to a
                // size left empty. A size set by the editor is kept.
                if (Width.IsEmpty)
                    Width = new Unit(600);
                if (Height.IsEmpty)
                    Height = new Unit(400);

                return initialized;
            }
        }

        /// <summary>
        ///  IsEmbeddedListValid method
        /// </summary>
        private void IsEmbeddedListValid(StringBuilder exceptionBuilder)
        {
            // Only groups of two or three ';' items are checked, and their last item is read as
            // List.View.Field. Groups with other counts pass without a message. Any exception,
            // such as a missing list or a last item without '.', adds the format message, and the
            // remaining groups are then skipped.
            try
            {
                if (string.IsNullOrEmpty(this.EmbeddedListColumns))
                    return;
                string[] multilistLookups = this.EmbeddedListColumns.Split('|').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                foreach (string multilistLookup in multilistLookups)
                {
                    string[] parts = multilistLookup.Split(';').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                    if (parts.Length == 3)
                    {
                        string[] listComponents = parts[2].Split('.').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                        if (SPContext.Current.Web.Lists[listComponents[0]].Views[listComponents[1]] != null)
                            continue;
                        exceptionBuilder.Append(string.Format("<br><strong>The Embedded List property requires View {0} exist in List {1}.", listComponents[1], listComponents[0]));
                    }
                    else if (parts.Length == 2)
                    {
                        string[] listComponents = parts[1].Split('.').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                        if (SPContext.Current.Web.Lists[listComponents[0]].Views[listComponents[1]] != null)
                            continue;
                        exceptionBuilder.Append(string.Format("<br><strong>The Embedded List property requires View {0} exist in List {1}.", listComponents[1], listComponents[0]));
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Embedded List property requires FieldPlace;MasterListField;MultiListName.MultiListViewName.MultiListField.</strong>");
            }
        }

        /// <summary>
        /// IsDocumentsLibraryValid method
        /// </summary>
        private void IsDocumentsLibraryValid(StringBuilder exceptionBuilder)
        {
            // Checks each name.view.tags triple of DocumentLibraryNameViewAssociation. The view
            // must exist, and every even-positioned item of the ';' tag list must be a field of
            // that view. Any exception, including a missing library, ends the whole check with a
            // single format message.
            try
            {
                if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(this.DocumentLibraryNameViewAssociation))
                    return;
                string[] DocLibNameView = this.DocumentLibraryNameViewAssociation.Split(new char[] { '.', '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < DocLibNameView.Length; i += 3)
                {
                    // A final group with fewer than three items is reported. The loop then ends
                    // because i has passed the length.
                    if (DocLibNameView.Length < i + 3)
                    {
                        exceptionBuilder.Append(string.Format("<br><strong>The Documents Library property requires DocLibName.DocLibView.DocLibTagAssociations.", string.Empty));
                        continue;
                    }

                    string DocLibName = DocLibNameView[i];
                    string DocLibView = DocLibNameView[i + 1];
                    string DocLibTagAssociations = DocLibNameView[i + 2];
                    string[] DocLibColumns = DocLibTagAssociations.Split(';');
                    if (string.IsNullOrEmpty(this.WebPartWebUrl) || string.IsNullOrEmpty(DocLibName) || string.IsNullOrEmpty(DocLibView))
                        continue;
                    SPView docLibView = SPContext.Current.Web.Lists[DocLibName].Views[DocLibView];
                    if (docLibView != null)
                    {
                        // Only items 0, 2, 4 and so on are treated as field names. The items
                        // between them are not checked here.
                        for (int j = 0; j < DocLibColumns.Length; j += 2)
                        {
                            // Spaces are encoded as _x0020_ to match SharePoint internal field
                            // names, e.g. "Site Area" is looked up as "Site_x0020_Area".
                            if (docLibView.ViewFields.Exists(DocLibColumns[j].Replace(" ", "_x0020_")))
                                continue;
                            exceptionBuilder.Append(string.Format("<br><strong>The Documents Library \"{0}\" does not contain field \"{1}\"", DocLibName, DocLibColumns[j]));
                        }
                    }
                    else
                    {
                        exceptionBuilder.Append(string.Format("<br><strong>The Documents Library property requires View {0} exist in List {1}.", DocLibView, DocLibName));
                    }
                }
            }
            catch
            {
                exceptionBuilder.Append("<br><strong>The Documents Library property requires DocLibName.DocLibView.DocLibTagAssociations.</strong>");
            }
        }
        /// <summary>
        /// Resolves one map image URL for the Image background. It returns the value to store, or
        /// null after appending a message to the builder. The scheme is aligned with WebPartWebUrl:
        /// relative paths get the site prefix and HTTP and HTTPS are swapped to match the site.
        /// </summary>
        private string CheckURL(StringBuilder PropertiesInitializedExceptionBuilder, string mappicUrl)
        {
            switch (MapDataSourceLocation)
            {
                case MapDataSource.Image:
                    if (string.IsNullOrEmpty(mappicUrl))
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Absolute Url of the Map Image</strong>");
                        return null;
                    }
                    if (!mappicUrl.ToUpper().StartsWith("HTT"))
                    {
                        if (IsValidUrl(WebPartWebUrl + "/" + mappicUrl))
                        {
                            mappicUrl = WebPartWebUrl + "/" + mappicUrl;
                            return mappicUrl;
                        }
                        else
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Map Image {0} is incorrect.</strong>", mappicUrl));
                            return null;
                        }
                    }
                    else if (WebPartWebUrl.ToUpper().StartsWith("HTTP:") && mappicUrl.ToUpper().StartsWith("HTTPS:"))
                    {
                        // A URL that splits into three or more parts on ':', such as one with a
                        // port, is rejected in this branch instead of being rewritten.
                        if (mappicUrl.Split(':').Length >= 3)
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Map Image {0} is incorrect.</strong>", mappicUrl));
                            return null;
                        }
                        if (IsValidUrl(mappicUrl.ToLower().Replace("https://", "http://")))
                        {
                            return mappicUrl.ToLower().Replace("https://", "http://");
                        }
                        else
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Map Image {0} is incorrect.</strong>", mappicUrl));
                            return null;
                        }
                    }
                    else if (WebPartWebUrl.ToUpper().StartsWith("HTTPS:") && mappicUrl.ToUpper().StartsWith("HTTP:"))
                    {
                        // The site is served over HTTPS but the image URL uses HTTP, so the image
                        // URL is rebuilt on HTTPS and keeps its host and path.
                        string[] mappics = mappicUrl.Split(':');
                        if (mappics.Length == 3)
                        {
                            mappicUrl = "https:" + mappics[1] + mappics[2].Substring(mappics[2].IndexOf("/"));
                            if (IsValidUrl(mappicUrl))
                            {
                                return mappicUrl;
                            }
                            else
                            {
                                PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Map Image {0} is incorrect.</strong>", mappicUrl));
                                return null;
                            }
                        }
                        else if (mappics.Length > 3)
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Map Image {0} is incorrect.</strong>", mappicUrl));
                            return null;
                        }
                        else
                        {
                            mappicUrl = "https:" + mappics[1];
                            if (IsValidUrl(mappicUrl))
                            {
                                return mappicUrl;
                            }
                            else
                            {
                                PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Map Image {0} is incorrect.</strong>", mappicUrl));
                                return null;
                            }
                        }
                    }
                    else if (IsValidUrl(mappicUrl))
                    {
                        return mappicUrl;
                    }
                    else
                    {
                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Map Image {0} is incorrect.</strong>", mappicUrl));
                        return null;
                    }
                // The Bing background uses no picture, so the value passes through unchanged.
                case MapDataSource.Bing:
                    break;
            }
            return mappicUrl;
        }
        /// <summary>
        /// IsMapDataSourceValid method
        /// </summary>
        private void IsMapDataSourceValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // MapPictureUrl is a '|' separated list of entries, and each entry is a ';' separated
            // list whose first item is the image URL. The property is cleared and rebuilt from
            // this parsed copy, so every read of PropertiesInitialized rewrites it.
            List<string> strChkMapPictureUrl = ParseTokenString(MapPictureUrl, '|');
            MapPictureUrl = string.Empty;
            for (int i = 0; i < strChkMapPictureUrl.Count; i++)
            {
                List<string> picParams = ParseTokenString(strChkMapPictureUrl[i], ';');
                if (picParams.Count > 0)
                {
                    string mappic = CheckURL(PropertiesInitializedExceptionBuilder, picParams[0]);
                    if (mappic != null)
                    {
                        picParams[0] = mappic;
                        string chkvalue = string.Empty;
                        foreach (string value in picParams)
                        {
                            chkvalue = chkvalue + value + ";";
                        }
                        if (!string.IsNullOrEmpty(chkvalue))
                            strChkMapPictureUrl[i] = chkvalue;
                    }
                    else
                    {
                        // Stops at the first rejected URL, so later entries are neither checked
                        // nor appended. The message already added makes PropertiesInitialized
                        // throw.
                        return;
                    }
                }
                MapPictureUrl = MapPictureUrl + strChkMapPictureUrl[i] + "|";
            }
            // Only the Image background requires a picture. For Bing an empty value is accepted.
            if (this.MapDataSourceLocation == MapDataSource.Image && string.IsNullOrEmpty(this.MapPictureUrl))
            {
                PropertiesInitializedExceptionBuilder.Append("<br><strong>Absolute Url of the Map Image is empty.</strong>");
            }
        }

        /// <summary>
        ///  IsImageMapDrawModeChanged method
        /// </summary>
        private void IsImageMapDrawModeChanged(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // Rectangle drawing on an image needs region values with at most two ';' parts. An
            // item holding more, such as "a;b;c", is reported. The check runs only for the Image
            // background with DrawableRegion or Mixed rendering and a region column set.
            if ((this.MapDataSourceLocation == MapDataSource.Image) &&
                ((this.MapHotSpotRenderMode == HotSpotRenderMode.DrawableRegion) || (this.MapHotSpotRenderMode == HotSpotRenderMode.Mixed)) &&
                (this.ImageMapDrawMode == ImageMapHotSpotDrawMode.Rectangle) && !string.IsNullOrEmpty(this.HotSpotDrawableRegionColumn))
            {
                // Opens the web at WebUrl, not the current one, and disposes it when done.
                using (SPWeb web = SPContext.Current.Site.OpenWeb(WebUrl))
                {
                    string strHotSpotDrawableRegionColumn = this.HotSpotDrawableRegionColumn.Trim();
                    if (!string.IsNullOrEmpty(strHotSpotDrawableRegionColumn))
                    {
                        try
                        {
                            SPList spList = web.Lists[List];
                            // Reads list items until the first offending value, so the cost of
                            // this check grows with the size of the list.
                            foreach (SPListItem oListItem in spList.Items)
                            {
                                if ((oListItem[strHotSpotDrawableRegionColumn] != null) && (oListItem[strHotSpotDrawableRegionColumn].ToString().Split(';').Length > 2))
                                {
                                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Draw region column does not contain valid data to draw Rectangle. Please use different column or delete data from '" + this.HotSpotDrawableRegionColumn + "' column</strong>");
                                    break;
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        ///  ParseTokenString method
        /// </summary>
        private List<string> ParseTokenString(string value, char token)
        {
            // Null or empty input gives an empty list. Empty segments are dropped, so "a||b|"
            // gives a and b.
            List<string> returnValue = new List<string>();
            if (!string.IsNullOrEmpty(value))
            {
                string[] splitValues = value.Split(token);
                foreach (string s in splitValues)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        returnValue.Add(s);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        ///  IsValidUrl method
        /// </summary>
        private bool IsValidUrl(string url)
        {
            // new Uri accepts only absolute URLs, so a relative path returns false. Only
            // UriFormatException is caught, so other exceptions from the constructor still
            // propagate.
            try
            {
                Uri chkURL = new Uri(url);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        /// <summary>
        ///  IsMapHotSpotListAndViewValid method
        /// </summary>
        private void IsMapHotSpotListAndViewValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (string.IsNullOrEmpty(List))
            {
                PropertiesInitializedExceptionBuilder.Append("<br><strong>Hot Spot List Name is empty.</strong>");
                return;
            }
            else
            {
                try
                {
                    SPList spList = SPContext.Current.Web.Lists[List];
                }
                catch (Exception)
                {
                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Map Hot Spot List {0} was Not Found.</strong>", List));
                    return;
                }

                if (string.IsNullOrEmpty(ListView))
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>List View is empty.</strong>");
                    return;
                }
                else
                {
                    try
                    {
                        SPView spView = SPContext.Current.Web.Lists[List].Views[ListView];
                    }
                    catch (Exception)
                    {
                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Map Hot Spot List View was Not Found.</strong>", ListView));
                        return;
                    }
                }
            }
        }

        /// <summary>
        ///  DefaultID method
        /// </summary>
        private void DefaultID()
        {
            // Title is the fallback identifier column when none is configured.
            if (string.IsNullOrEmpty(IdField))
            {
                IdField = "Title";
            }
        }

        /// <summary>
        /// IsMapHotSpotXColumnValid method
        /// </summary>
        private void IsMapHotSpotXColumnValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (string.IsNullOrEmpty(MapHotSpotXColumn))
            {
                PropertiesInitializedExceptionBuilder.Append("<br><strong>Hot Spot X Coordinate Column Name</strong>");
            }
        }

        /// <summary>
        /// IsMapHotSpotYColumnValid method
        /// </summary>
        private void IsMapHotSpotYColumnValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (string.IsNullOrEmpty(MapHotSpotYColumn))
            {
                PropertiesInitializedExceptionBuilder.Append("<br><strong>Hot Spot Y Coordinate Column Name</strong>");
            }
        }

        /// <summary>
        /// IsMapStartingZoomLevelValid method
        /// </summary>
        private void IsMapStartingZoomLevelValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // Allowed ranges are 0.05 to 4 for the Image background and 0 to 21 for Bing, both
            // ends included. An empty value is not checked.
            if (!string.IsNullOrEmpty(MapZoomLevel1))
            {
                try
                {
                    double mapZoomLvl = 0;
                    if (!TryParseNumber(MapZoomLevel1, out mapZoomLvl))
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Starting Zoom Level requires a numeric value.</strong>");
                        return;
                    }
                    switch (MapDataSourceLocation)
                    {
                        case MapDataSource.Image:
                            if (mapZoomLvl < 0.05)
                            {
                                PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Starting Zoom Level must be greater than or equal to .05</strong>");
                            }
                            else if (mapZoomLvl > 4)
                            {
                                PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Starting Zoom Level must be less than or equal to 4</strong>");
                            }
                            break;
                        case MapDataSource.Bing:
                            if (mapZoomLvl < 0)
                            {
                                PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Starting Zoom Level must be greater than or equal to 0</strong>");
                            }
                            else if (mapZoomLvl > 21)
                            {
                                PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Starting Zoom Level must be less than or equal to 21</strong>");
                            }
                            break;
                    }
                    // Parsed with the current culture and stored with the invariant one, so "1,5"
                    // entered under a comma-decimal culture is saved as "1.5".
                    MapZoomLevel1 = string.Format(CultureInfo.InvariantCulture, "{0}", mapZoomLvl);
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Starting Zoom Level requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        /// IsMapStartingCenterPointValid method
        /// </summary>
        private void IsMapStartingCenterPointValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // An empty value means no starting point and is not an error.
            if (string.IsNullOrEmpty(MapStartingCenterPoint))
                return;
            // Empty items are dropped, so "1;2;" still counts as a pair. A single value or three
            // values are reported.
            string[] startingCenterPointSplit = MapStartingCenterPoint.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (startingCenterPointSplit.Length == 2)
            {
                double mapCenterPointX;
                bool isMapCenterPointXNumeric = TryParseNumber(startingCenterPointSplit[0], out mapCenterPointX);
                if (!isMapCenterPointXNumeric)
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Map starting center point x value must be a number</strong>");
                double mapCenterPointY;
                bool isMapCenterPointYNumeric = TryParseNumber(startingCenterPointSplit[1], out mapCenterPointY);
                if (!isMapCenterPointYNumeric)
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Map starting center point y value must be a number</strong>");
                // The value is rewritten only when both numbers parse, and it is written in the
                // invariant culture. For example, "-34,9;138,6" entered under a comma-decimal
                // culture becomes "-34.9;138.6".
                if (isMapCenterPointXNumeric && isMapCenterPointYNumeric)
                    this.MapStartingCenterPoint = string.Format(CultureInfo.InvariantCulture, "{0};{1}", mapCenterPointX, mapCenterPointY);
            }
            else if (startingCenterPointSplit.Length > 0)
            {
                PropertiesInitializedExceptionBuilder.Append("<br><strong>Map starting center point value must be a semi-colon delimited number pair. (e.g. 0;0) </strong>");
            }
        }

        /// <summary>
        /// Parses a number already stored in the invariant culture, or one entered in the current
        /// culture.
        /// </summary>
        private static bool TryParseNumber(string value, out double result)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result)
                || double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// IsHotSpotDrawableRegionColumnValid method
        /// </summary>
        private void IsHotSpotDrawableRegionColumnValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // Lines, regions and mixed mode all read the drawable region column. Only
            // CircleOrImage can do without it.
            switch (MapHotSpotRenderMode)
            {
                case HotSpotRenderMode.DrawableRegion:
                    if (string.IsNullOrEmpty(HotSpotDrawableRegionColumn))
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Drawable Region Column Name</strong>");
                    }
                    break;
                case HotSpotRenderMode.DrawableLine:
                    if (string.IsNullOrEmpty(HotSpotDrawableRegionColumn))
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Drawable Region Column Name</strong>");
                    }
                    break;
                case HotSpotRenderMode.Mixed:
                    if (string.IsNullOrEmpty(HotSpotDrawableRegionColumn))
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Drawable Region Column Name</strong>");
                    }
                    break;
            }
        }

        /// <summary>
        /// IsHotSpotTypeColumnValid method
        /// </summary>
        private void IsHotSpotTypeColumnValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            HotSpotRenderMode renderMode = MapHotSpotRenderMode;
            // Mixed mode needs the type column to tell whether each item is a line, point or
            // region.
            if (renderMode == HotSpotRenderMode.Mixed)
            {
                if (string.IsNullOrEmpty(HotSpotTypeColumn))
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Hotspot Type Column Name</strong>");
                }
                if (string.IsNullOrEmpty(HotSpotDrawableRegionColumn))
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Drawable Region Column Name</strong>");
                }
            }
        }

        /// <summary>
        /// IsHotSpotClickThroughValid method
        /// </summary>
        private void IsHotSpotClickThroughValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // Click-through needs at least one details column.
            if (this.MapHotSpotIsClickThrough)
            {
                if (string.IsNullOrEmpty(MapHotSpotDetailsColumns))
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Hot Spot Details Column Name</strong>");
                }
            }
        }

        /// <summary>
        /// IsMapHotSpotMagnitudeColumnValid method
        /// </summary>
        private void IsMapHotSpotMagnitudeColumnValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // Size limits are checked only when a magnitude column is set. Circles and images
            // check pixel diameters, and drawable lines check line thicknesses. Region and Mixed
            // modes have no size check here.
            if (this.MapHotSpotRenderMode == HotSpotRenderMode.CircleOrImage)
            {
                if (!string.IsNullOrEmpty(this.MapHotSpotMagnitudeColumn))
                {
                    IsMapHotSpotMagnitudeMaximumPixelDiameterValid(PropertiesInitializedExceptionBuilder);
                    IsMapHotSpotMagnitudeMinimumPixelDiameterValid(PropertiesInitializedExceptionBuilder);
                }
            }
            else if (this.MapHotSpotRenderMode == HotSpotRenderMode.DrawableLine)
            {
                if (!string.IsNullOrEmpty(this.MapHotSpotMagnitudeColumn))
                {
                    IsMapHotSpotDrawableLineMaximumThicknessValid(PropertiesInitializedExceptionBuilder);
                    IsMapHotSpotDrawableLineMinimumThicknessValid(PropertiesInitializedExceptionBuilder);
                }
            }
        }

        /// <summary>
        /// IsMapHotSpotMagnitudeMinimumPixelDiameterValid method
        /// </summary>
        private void IsMapHotSpotMagnitudeMinimumPixelDiameterValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(this.MapHotSpotMagnitudeMinimumPixelDiameter1))
            {
                try
                {
                    // Convert.ToInt32 rejects decimals such as "5.5", which end up in the catch as
                    // a non-numeric message.
                    int diameter = Convert.ToInt32(MapHotSpotMagnitudeMinimumPixelDiameter1);
                    if (diameter >= 0 && diameter < 5)
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Magnitude Minimum Pixel Diameter must be larger than 5</strong>");
                    }
                    if (!(diameter < 5))
                    {
                        if (diameter > Convert.ToInt32(MapHotSpotMagnitudeMaximumPixelDiameter1))
                            PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Magnitude Minimum Pixel Diameter must be less than Map Hot Spot Magnitude Maximum Pixel Diameter property</strong>");
                        if (string.IsNullOrEmpty(MapHotSpotMagnitudeColumn))
                        {
                            PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Magnitude Column</strong>");
                        }
                    }
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Magnitude Minimum Pixel Diameter requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        /// IsMapHotSpotMagnitudeMaximumPixelDiameterValid method
        /// </summary>
        private void IsMapHotSpotMagnitudeMaximumPixelDiameterValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(this.MapHotSpotMagnitudeMaximumPixelDiameter1))
            {
                try
                {
                    int pixelDiameter = Convert.ToInt32(MapHotSpotMagnitudeMaximumPixelDiameter1);
                    if (pixelDiameter > 0 && pixelDiameter < 15)
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Magnitude Maximum Pixel Diameter must be larger than 15</strong>");
                    }
                    if (!(pixelDiameter < 15))
                    {
                        if (string.IsNullOrEmpty(MapHotSpotMagnitudeColumn))
                        {
                            PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Magnitude Column</strong>");
                        }
                    }
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Magnitude Maximum Pixel Diameter requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        /// IsMapHotSpotDrawableLineMinimumThicknessValid method
        /// </summary>
        private void IsMapHotSpotDrawableLineMinimumThicknessValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(this.MapHotSpotDrawableLineMinimumThickness))
            {
                try
                {
                    // Checks only that the value is a whole number. No range is enforced.
                    int lineWidth = Convert.ToInt32(MapHotSpotDrawableLineMinimumThickness);
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Drawable Line Minimum Thickness requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        /// IsMapHotSpotDrawableLineMaximumThicknessValid method
        /// </summary>
        private void IsMapHotSpotDrawableLineMaximumThicknessValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(this.MapHotSpotDrawableLineMaximumThickness))
            {
                try
                {
                    int lineWidth = Convert.ToInt32(MapHotSpotDrawableLineMaximumThickness);
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Drawable Line Maximum Thickness requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        /// IsWebPartBorderThicknessValid method
        /// </summary>
        private void IsWebPartBorderThicknessValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            {
                try
                {
                    // Null or empty means no thickness is set. Decimals are allowed and zero is
                    // accepted, and only negative numbers are reported.
                    if (this.BorderThickness != null && this.BorderThickness.Length > 0)
                    {
                        if (Convert.ToDouble(this.BorderThickness) < 0)
                        {
                            PropertiesInitializedExceptionBuilder.Append("<br><strong>The Border Thickness property must be greater then 0.</strong>");
                        }
                    }
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>The Border Thickness property requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        /// IsAddressColumnValidation method
        /// </summary>
        private void IsAddressColumnValidation(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // An address-based location needs the column the address is read from.
            if (this.MapLocationType == LocationType.Address && string.IsNullOrEmpty(this.AddressColumnName))
            {
                PropertiesInitializedExceptionBuilder.Append("<br><strong>Address Column Name requires a value.</strong>");
            }
        }
        /// <summary>
        /// IsAutoCenterMapandZoomMap method
        /// </summary>
        private void IsAutoCenterMapandZoomMap(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // Auto-centering and auto-zoom are accepted only with the Bing background.
            if (this.MapDataSourceLocation == MapDataSource.Image && this.AutoCenterMapLocation)
            {
                PropertiesInitializedExceptionBuilder.Append("<br><strong>Auto Center Map and Zoom Map to Location(s) property not available in Image Background Mode.</strong>");
            }
        }

        /// <summary>
        /// IsWebPartDetailsWidthValid method
        /// </summary>
        private void IsWebPartDetailsWidthValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            {
                try
                {
                    // Whole numbers only. Zero passes, while negative numbers and non-numbers are
                    // reported.
                    if (this.MapHotSpotDetailsWidth != null && this.MapHotSpotDetailsWidth.Length > 0)
                    {
                        if (Convert.ToInt32(this.MapHotSpotDetailsWidth) < 0)
                        {
                            PropertiesInitializedExceptionBuilder.Append("<br><strong>The Map HotSpot Details Width property must be greater then 0.</strong>");
                        }
                    }
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>The Map HotSpot Details Width property requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        ///  IsWebPartDetailsHeightValid method
        /// </summary>
        private void IsWebPartDetailsHeightValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            {
                try
                {
                    // Whole numbers only. Zero passes, while negative numbers and non-numbers are
                    // reported.
                    if (this.MapHotSpotDetailsHeight != null && this.MapHotSpotDetailsHeight.Length > 0)
                    {
                        if (Convert.ToInt32(this.MapHotSpotDetailsHeight) < 0)
                        {
                            PropertiesInitializedExceptionBuilder.Append("<br><strong>The Map HotSpot Details Height property must be greater then 0.</strong>");
                        }
                    }
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>The Map HotSpot Details Height property requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        /// IsStatusIconImagesOrColorsValid method
        /// </summary>
        private void IsStatusIconImagesOrColorsValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(StatusIconImagesOrColors))
            {
                StringBuilder regionColorChars = new StringBuilder();
                string[] regionChar = StatusIconImagesOrColors.Split('|').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                foreach (string stride in regionChar)
                {
                    string[] regionCharStr = stride.Split(';').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                    foreach (string regionCharStri in regionCharStr)
                    {
                        if (regionCharStri.Contains("/") || regionCharStri.ToLower().Contains("htt"))
                        {
                            if (!regionCharStri.ToUpper().StartsWith("HTT"))
                            {
                                if (IsValidUrl(WebPartWebUrl + "/" + regionCharStri))
                                {
                                    regionColorChars.Append(WebPartWebUrl + "/" + regionCharStri);
                                    regionColorChars.Append(";");
                                }
                                else
                                {
                                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for Status definition {0} is incorrect.</strong>", regionCharStri));
                                }
                            }
                            else if (WebPartWebUrl.ToUpper().StartsWith("HTTP:") && regionCharStri.ToUpper().StartsWith("HTTPS:"))
                            {
                                if (regionCharStri.Split(':').Length >= 3)
                                {
                                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for Status definition {0} is incorrect.</strong>", regionCharStri));
                                }
                                if (IsValidUrl(regionCharStri.ToLower().Replace("https://", "http://")))
                                {
                                    regionColorChars.Append(regionCharStri.ToLower().Replace("https://", "http://"));
                                    regionColorChars.Append(";");
                                }
                                else
                                {
                                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for Status definition {0} is incorrect.</strong>", regionCharStri));
                                }
                            }
                            else if (WebPartWebUrl.ToUpper().StartsWith("HTTPS:") && regionCharStri.ToUpper().StartsWith("HTTP:"))
                            {
                                string[] regionChars = regionCharStri.Split(':');
                                if (regionChars.Length == 3)
                                {
                                    if (IsValidUrl("https:" + regionChars[1] + regionChars[2].Substring((regionChars[2] + "/").IndexOf("/"))))
                                    {
                                        regionColorChars.Append("https:" + regionChars[1] + regionChars[2].Substring((regionChars[2] + "/").IndexOf("/")));
                                        regionColorChars.Append(";");
                                    }
                                    else
                                    {
                                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for Status definition {0} is incorrect.</strong>", regionCharStri));
                                    }
                                }
                                else if (regionChars.Length > 3)
                                {
                                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for Status definition {0} is incorrect.</strong>", regionCharStri));
                                }
                                else
                                {
                                    if (IsValidUrl("https:" + regionChars[1]))
                                    {
                                        regionColorChars.Append("https:" + regionChars[1]);
                                        regionColorChars.Append(";");
                                    }
                                    else
                                    {
                                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for Status definition {0} is incorrect.</strong>", regionCharStri));
                                    }
                                }
                            }
                            else if (IsValidUrl(regionCharStri))
                            {
                                regionColorChars.Append(regionCharStri);
                                regionColorChars.Append(";");
                            }
                            else
                            {
                                PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for Status definition {0} is incorrect.</strong>", regionCharStri));
                            }
                        }
                        else
                        {
                            regionColorChars.Append(regionCharStri);
                            regionColorChars.Append(";");
                        }
                    }
                    regionColorChars.Append("|");
                }
                // The original value is kept when nothing was rebuilt.
                if (regionColorChars.Length > 0)
                    StatusIconImagesOrColors = regionColorChars.ToString();
            }
        }

        /// <summary>
        ///  IsHotSpotColorOrImageValid method
        /// </summary>
        private void IsHotSpotColorOrImageValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(HotSpotColorOrImage))
            {
                // A single value that contains '/' or "htt" gets the same URL handling as the map
                // image. Any other value must convert to a colour.
                if (HotSpotColorOrImage.Contains("/") || HotSpotColorOrImage.ToLower().Contains("htt"))
                {
                    if (!HotSpotColorOrImage.ToUpper().StartsWith("HTT"))
                    {
                        if (IsValidUrl(WebPartWebUrl + "/" + HotSpotColorOrImage))
                        {
                            HotSpotColorOrImage = WebPartWebUrl + "/" + HotSpotColorOrImage;
                        }
                        else
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for HotSpot {0} is incorrect.</strong>", HotSpotColorOrImage));
                        }
                    }
                    else if (WebPartWebUrl.ToUpper().StartsWith("HTTP:") && HotSpotColorOrImage.ToUpper().StartsWith("HTTPS:"))
                    {
                        if (HotSpotColorOrImage.Split(':').Length >= 3)
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for HotSpot {0} is incorrect.</strong>", HotSpotColorOrImage));
                        }
                        if (IsValidUrl(HotSpotColorOrImage.ToLower().Replace("https://", "http://")))
                        {
                            HotSpotColorOrImage = HotSpotColorOrImage.ToLower().Replace("https://", "http://");
                        }
                        else
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for HotSpot {0} is incorrect.</strong>", HotSpotColorOrImage));
                        }
                    }
                    else if (WebPartWebUrl.ToUpper().StartsWith("HTTPS:") && HotSpotColorOrImage.ToUpper().StartsWith("HTTP:"))
                    {
                        string[] regionChars = HotSpotColorOrImage.Split(':');
                        if (regionChars.Length == 3)
                        {
                            if (IsValidUrl("https:" + regionChars[1] + regionChars[2].Substring(regionChars[2].IndexOf("/"))))
                            {
                                HotSpotColorOrImage = "https:" + regionChars[1] + regionChars[2].Substring(regionChars[2].IndexOf("/"));
                            }
                            else
                            {
                                PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for HotSpot {0} is incorrect.</strong>", HotSpotColorOrImage));
                            }
                        }
                        else if (regionChars.Length > 3)
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for HotSpot {0} is incorrect.</strong>", HotSpotColorOrImage));
                        }
                        else
                        {
                            if (IsValidUrl("https:" + regionChars[1]))
                            {
                                HotSpotColorOrImage = "https:" + regionChars[1];
                            }
                            else
                            {
                                PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for HotSpot {0} is incorrect.</strong>", HotSpotColorOrImage));
                            }
                        }
                    }
                    else if (!IsValidUrl(HotSpotColorOrImage))
                    {
                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Icon Image for HotSpot {0} is incorrect.</strong>", HotSpotColorOrImage));
                    }
                }
                else
                {
                    try
                    {
                        // Any exception while converting the text or reading Value is reported as
                        // a bad colour.
                        Color regionColor = VALLEMEX.WebParts.ExtensionMethods.ColorFromString.ToColor(HotSpotColorOrImage).Value;
                    }
                    catch
                    {
                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Color of the Icon Image for Hot Spot {0} is incorrect.</strong>", HotSpotColorOrImage));
                    }
                }
            }
        }

        /// <summary>
        ///  IsMapHotSpotDiameterValid method
        /// </summary>
        private void IsMapHotSpotDiameterValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            // The fixed diameter is checked only when there is no magnitude column. With a
            // magnitude column the magnitude limits set the size instead. Values below 5 are
            // rejected.
            if (!string.IsNullOrEmpty(this.MapHotSpotDiameter) && string.IsNullOrEmpty(this.MapHotSpotMagnitudeColumn))
            {
                try
                {
                    int diameter = Convert.ToInt32(MapHotSpotDiameter);
                    if (diameter < 5)
                    {
                        PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Diameter must be larger than 5</strong>");
                    }
                }
                catch
                {
                    PropertiesInitializedExceptionBuilder.Append("<br><strong>Map Hot Spot Diameter requires a numeric value.</strong>");
                }
            }
        }

        /// <summary>
        /// IsBingMapOverlaysUrlValid method
        /// </summary>
        private void IsBingMapOverlaysUrlValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(BingMapOverlays))
            {
                StringBuilder regionColorChars = new StringBuilder();
                string[] regionChar = BingMapOverlays.Split('|').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                foreach (string stride in regionChar)
                {
                    string[] regionCharStr = stride.Split(';').Where(x => !string.IsNullOrEmpty(x)).ToArray();
                    if (regionCharStr.Length == 3)
                    {
                        if (regionCharStr[0].Contains("/") || regionCharStr[0].ToLower().Contains("htt"))
                        {

                            if (!regionCharStr[0].ToUpper().StartsWith("HTT"))
                            {
                                if (IsValidUrl(WebPartWebUrl + "/" + regionCharStr[0]))
                                {
                                    regionColorChars.Append(WebPartWebUrl + "/" + regionCharStr[0] + ";" + regionCharStr[1] + ";" + regionCharStr[2] + "|");
                                }
                                else
                                {
                                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Bing map overlay {0} is incorrect.</strong>", regionCharStr[0]));
                                }
                            }
                            else if (WebPartWebUrl.ToUpper().StartsWith("HTTP:") && regionCharStr[0].ToUpper().StartsWith("HTTPS:"))
                            {
                                if (regionCharStr[0].Split(':').Length >= 3)
                                {
                                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Bing map overlay {0} is incorrect.</strong>", regionCharStr[0]));
                                }
                                if (IsValidUrl(regionCharStr[0].ToLower().Replace("https://", "http://")))
                                {
                                    regionColorChars.Append(regionCharStr[0].ToLower().Replace("https://", "http://") + ";" + regionCharStr[1] + ";" + regionCharStr[2] + "|");
                                }
                                else
                                {
                                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Bing map overlay {0} is incorrect.</strong>", regionCharStr[0]));
                                }
                            }
                            else if (WebPartWebUrl.ToUpper().StartsWith("HTTPS:") && regionCharStr[0].ToUpper().StartsWith("HTTP:"))
                            {
                                string[] regionChars = regionCharStr[0].Split(':');
                                if (regionChars.Length == 3)
                                {
                                    if (IsValidUrl("https:" + regionChars[1] + regionChars[2].Substring(regionChars[2].IndexOf("/"))))
                                    {
                                        regionColorChars.Append("https:" + regionChars[1] + regionChars[2].Substring(regionChars[2].IndexOf("/")) + ";" + regionCharStr[1] + ";" + regionCharStr[2] + "|");
                                    }
                                    else
                                    {
                                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Bing map overlay {0} is incorrect.</strong>", regionCharStr[0]));
                                    }
                                }
                                else if (regionChars.Length > 3)
                                {
                                    PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Bing map overlay {0} is incorrect.</strong>", regionCharStr[0]));
                                }
                                else
                                {
                                    if (IsValidUrl("https:" + regionChars[1]))
                                    {
                                        regionColorChars.Append("https:" + regionChars[1] + ";" + regionCharStr[1] + ";" + regionCharStr[2] + "|");
                                    }
                                    else
                                    {
                                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Bing map overlay {0} is incorrect.</strong>", regionCharStr[0]));
                                    }
                                }
                            }
                            else if (IsValidUrl(regionCharStr[0]))
                            {
                                regionColorChars.Append(regionCharStr[0] + ";" + regionCharStr[1] + ";" + regionCharStr[2] + "|");
                            }
                            else
                            {
                                PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Bing map overlay {0} is incorrect.</strong>", regionCharStr[0]));
                            }
                        }
                        else
                        {
                            PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Url of the Bing map overlay {0} is incorrect.</strong>", regionCharStr[0]));
                        }
                    }
                    else
                    {
                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>Bing Map overlay property set is invalid.</strong>", regionCharStr[0]));
                    }
                }
                if (regionColorChars.Length > 0)
                    BingMapOverlays = regionColorChars.ToString();
            }
        }

        /// <summary>
        /// Implements the XapFilename property.
        /// </summary>
        protected override string XapFilename
        {
            get
            {
                return "VALLEMEX.WebParts.HotSpotsWebPart.xap";
            }
        }

        /// <summary>
        /// Implements the WebPartName property.
        /// </summary>
        protected override string WebPartName
        {
            get
            {
                return "HotSpots";
            }
        }

        /// <summary>
        /// Implements the RequiresSelectedItemChangedEvent property.
        /// </summary>
        protected override bool RequiresSelectedItemChangedEvent
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Implements the OnInit method.
        /// </summary>
        /// <param name="e">Hot spot event e.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Persists the values migrated by Load. Without a WebPartManager nothing is saved and
            // the flag stays set.
            if (_dirty && null != PageWebParts)
            {
                this.SetPersonalizationDirty();
                _dirty = false;
            }
            // Guarantees IdField has a value once the part initialises.
            DefaultID();
        }
    }
}
