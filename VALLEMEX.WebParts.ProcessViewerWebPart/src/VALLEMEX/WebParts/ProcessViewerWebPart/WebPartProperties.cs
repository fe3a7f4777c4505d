using System.Collections.Generic;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    /// <summary>
    /// Display settings for a custom activity type
    /// </summary>
    public class ActivityCustomType
    {
        /// <summary>
        /// Leaves every string null and both sizes zero.
        /// </summary>
        public ActivityCustomType() { }

        /// <summary>
        /// Values are stored as given. Nothing checks the color text or that height and width are
        /// positive.
        /// </summary>
        public ActivityCustomType(string activityType, string url, string fontColor, int height, int width)
        {
            ActivityType = activityType;
            Url = url;
            FontColor = fontColor;
            Height = height;
            Width = width;
        }

        /// <summary>
        /// Gets or sets the Activity Type.
        /// </summary>
        /// <value>The Activity Type.</value>
        public string ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the font color.
        /// </summary>
        /// <value>The font color.</value>
        public string FontColor { get; set; }
        
        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width { get; set; }
    }

    /// <summary>
    /// Class of Web Part Properties
    /// </summary>
    public class WebPartProperties
    {
        /// <summary>
        /// Backing field holding the custom activity types
        /// </summary>
        private static List<ActivityCustomType> _customActivityTypes;

        /// <summary>
        /// Gets or sets the Custom Activity types.
        /// </summary>
        /// <value>The Custom Activity types.</value>
        public static List<ActivityCustomType> CustomActivityTypes
        {
            // Returns the shared list itself, so adding or removing items changes it for every
            // reader. It is null until assigned.
            get { return _customActivityTypes;}
            set { _customActivityTypes = value;}
        }

        /// <summary>
        /// Gets or sets the Activity Importance Column.
        /// </summary>
        /// <value>The Activity Importance Column.</value>
        public static string ActivityImportanceColumn { get; set; }

        /// <summary>
        /// Gets or sets the webURL for the grid web part to work with
        /// </summary>
        public static string WebURL { get; set; }

        /// <summary>
        /// Gets or sets the WebPartWebURL  for the grid web part to work with (for access to activity types list)
        /// </summary>
        public static string WebPartWebURL { get; set; }

        /// <summary>
        /// Width of each cell as it is displayed in the grid
        /// </summary>
        public static double CellWidth { get; set; }

        /// <summary>
        /// Height of each cell as it is displayed in the grid
        /// </summary>
        public static double CellHeight { get; set; }

        /// <summary>
        /// Column containing the URL of the image to be used as the background of the grid 
        /// </summary>
        public static string BackgroundImageUrlColumn { get; set; }

        /// <summary>
        /// Shows the grid borders for the grid web part 
        /// </summary>
        public static bool ShowGridBorders { get; set; }

        /// <summary>
        /// Should the objects in the grid be clickable
        /// </summary>
        public static bool ShowHotspots { get; set; }

        /// <summary>
        /// Every setting here is static, so all grids in the application share one value. Unset
        /// flags read false and unset sizes read zero.
        /// </summary>
        public static bool HotSpotAreaColumnExists { get; set; }

        public static bool ShowCoordinates { get; set; }

        public static bool EnableZooming { get; set; }

        /// <summary>
        /// Stays 0 until assigned, and no range is enforced here.
        /// </summary>
        public static double ZoomLevel { get; set; }

        /// <summary>
        /// Like the cell sizes, this reads 0 until assigned and has no bound applied.
        /// </summary>
        public static double Width { get; set; }

        public static double Height { get; set; }
    }
}
