/*
 * Builds the display data for one activity of a process flow chart from a list item and a type
 * string. Id, description, position, connecting lines and hotspot area are handed to the
 * FlowChartListItem base. The type decides how the activity is drawn. "hotspot" gives a fixed
 * green square polygon. A type matching an entry of WebPartProperties.CustomActivityTypes takes
 * its image, size and font colour from that entry. Any other type uses one of the built-in images
 * under Images/. GetColorFromString is a separate static helper that turns a Colors name or a hex
 * string into a Color.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    public class ActivityListItem : FlowChartListItem
    {
        /// <summary>
        /// type must be non-null, because it is lowercased before any null or whitespace check.
        /// </summary>
        public ActivityListItem(ListItem item, string process, Point position, IEnumerable<KeyValuePair<Point, Point>> connectingLines, string type, string url, string importanceType, string backgroundImage, string hotspotArea)
            : base(item.ID, string.Empty, item.Description, position, connectingLines, hotspotArea)
        {
            this.ParentID = item.ParentID;
            this.Process = process;

            this.URL = url;
            this.ImportanceType = importanceType;
            this.BackgroundImage = backgroundImage;
            // Set only when a custom type matched; only then are the built-in cases in the switch
            // below skipped.
            bool bFound = false;
            if (type.ToLower() == "hotspot")
            {
                // A closed square from (50,50) to (250,250), with the first point repeated at the
                // end, inside a 300 by 300 area. No Image is set for a hotspot.
                this.Hotspot = new Polygon();
                Hotspot.Fill = new SolidColorBrush(Colors.Green);
                PointCollection pc = new PointCollection();
                pc.Add(new Point(50, 50));
                pc.Add(new Point(250, 50));
                pc.Add(new Point(250, 250));
                pc.Add(new Point(50, 250));
                pc.Add(new Point(50, 50));
                this.Hotspot.Points = pc;
                this.ImageHeight = 300;
                this.ImageWidth = 300;
            }
            else if (WebPartProperties.CustomActivityTypes != null && !string.IsNullOrWhiteSpace(type))
            {
                string webURLNoHttp;
                string customShapeURLNoHttp;
                // Every matching entry is applied in turn, so when two entries share a type
                // (compared case-insensitively), the last one decides the image, size and colour.
                foreach (ActivityCustomType activityCustomType in WebPartProperties.CustomActivityTypes)
                {
                    if (type.ToLower() == activityCustomType.ActivityType.ToLower())
                    {
                        webURLNoHttp = WebPartProperties.WebPartWebURL;
                        customShapeURLNoHttp = activityCustomType.Url;

                        if (!String.IsNullOrEmpty(customShapeURLNoHttp))
                        {
                            if (webURLNoHttp.ToLower().StartsWith("https"))
                            {
                                webURLNoHttp = webURLNoHttp.Remove(0, 8);
                            }
                            else if (webURLNoHttp.ToLower().StartsWith("http"))
                            {
                                webURLNoHttp = webURLNoHttp.Remove(0, 7);
                            }
                            // The scheme test reads the entry's original Url, while the cut is
                            // made on the working copy.
                            if (activityCustomType.Url.ToLower().StartsWith("https"))
                            {
                                customShapeURLNoHttp = customShapeURLNoHttp.Remove(0, 8);
                            }
                            else if (activityCustomType.Url.ToLower().StartsWith("http"))
                            {
                                customShapeURLNoHttp = customShapeURLNoHttp.Remove(0, 7);
                            }
                            if (!String.IsNullOrEmpty(webURLNoHttp) && !String.IsNullOrEmpty(customShapeURLNoHttp))
                            {
                                // Only the host part is kept. For example, "host/sites/a" becomes
                                // "host", so the two values can be compared by host alone.
                                if (webURLNoHttp.Contains("/"))
                                    webURLNoHttp = webURLNoHttp.Substring(0, webURLNoHttp.IndexOf("/"));
                                if (customShapeURLNoHttp.Contains("/"))
                                    customShapeURLNoHttp = customShapeURLNoHttp.Substring(0, customShapeURLNoHttp.IndexOf("/"));
                            }

                            // Only absolute URLs (starting with "htt") are checked. The custom
                            // host must begin with the web part's host, or the Url is blanked on
                            // the shared entry itself. Later activities of the same type then see
                            // the empty Url.
                            if (activityCustomType.Url.ToLower().StartsWith("htt") && !customShapeURLNoHttp.StartsWith(webURLNoHttp))
                            {
                                activityCustomType.Url = ""; // discard url if its coming from a different domain
                            }

                        }

                        // An absolute Url is used as it is; anything else is appended to
                        // WebPartWebURL after a slash.
                        if (!String.IsNullOrEmpty(activityCustomType.Url) && activityCustomType.Url.ToLower().StartsWith("htt"))
                        {
                            this.Image = new BitmapImage(new Uri(activityCustomType.Url, UriKind.Absolute));
                        }
                        else
                        {
                            this.Image = new BitmapImage(new Uri(WebPartProperties.WebPartWebURL + "/" + activityCustomType.Url, UriKind.Absolute));
                        }
                        // None replaces the default delayed creation, so the bitmap starts loading
                        // right away.
                        this.Image.CreateOptions = BitmapCreateOptions.None;
                        // The width and height come from the custom-shape settings, which App
                        // startup already raises to at least 40.
                        this.ImageWidth = Convert.ToDouble(activityCustomType.Width);
                        this.ImageHeight = Convert.ToDouble(activityCustomType.Height);
                        if (!String.IsNullOrEmpty(activityCustomType.FontColor))
                        {
                            this.TextColor = activityCustomType.FontColor.ToColor().Value;
                        }
                        else this.TextColor = "Black".ToColor().Value;
                        bFound = true;
                    }
                }
            }
            // Reached when there is no custom list, the type is blank, or no entry matched.
            if (!bFound)
            {
                // The type is lowercased, so "Gate" and "gate" pick the same image. The gate image
                // is 90 by 90, the others 120 by 60, and an unknown or empty type falls to
                // activity.png.
                switch (type.ToLower())
                {
                    case "gate":
                        this.Image = new BitmapImage(new Uri(@"Images/gate.png", UriKind.Relative));
                        this.ImageWidth = 90;
                        this.ImageHeight = 90;
                        this.TextColor = Colors.White;
                        break;
                    case "recurring":
                        this.Image = new BitmapImage(new Uri(@"Images/recurring.png", UriKind.Relative));
                        this.ImageWidth = 120;
                        this.ImageHeight = 60;
                        this.TextColor = Colors.White;
                        break;
                    case "consecutive":
                        this.Image = new BitmapImage(new Uri(@"Images/consecutive.png", UriKind.Relative));
                        this.ImageWidth = 120;
                        this.ImageHeight = 60;
                        this.TextColor = Colors.White;
                        break;
                    case "required":
                        this.Image = new BitmapImage(new Uri(@"Images/required.png", UriKind.Relative));
                        this.ImageWidth = 120;
                        this.ImageHeight = 60;
                        this.TextColor = Colors.Black;
                        break;
                    // The polygon was already built above; the break leaves the hotspot with no
                    // image and its 300 by 300 size.
                    case "hotspot":
                        break;
                    default:
                        this.Image = new BitmapImage(new Uri(@"Images/activity.png", UriKind.Relative));
                        this.ImageWidth = 120;
                        this.ImageHeight = 60;
                        this.TextColor = Colors.White;
                        break;
                }
            }
        }

        /// <summary>
        /// First tries a public static property of Colors named by the string, such as "Red",
        /// through reflection, and ignores any failure. Then it removes "#" and reads six hex
        /// digits as an opaque RGB colour or eight as ARGB. For example, "#FF8000" gives A 255, R
        /// 255, G 128, B 0. Any other length or invalid hex returns black. colorString must be
        /// non-null, because the Replace call is not guarded.
        /// </summary>
        public static Color GetColorFromString(string colorString)
        {
            Type type = typeof(Colors);
            object colorAsObject;
            try
            {
                colorAsObject = type.InvokeMember(colorString, System.Reflection.BindingFlags.GetProperty, null, null, null);
                if (colorAsObject != null)
                    return (Color)colorAsObject;
            }
            catch { }
            colorString = colorString.Replace("#", "");
            if (!string.IsNullOrEmpty(colorString))
            {
                if (colorString.Length == 6)
                {
                    try
                    {
                        // Six-digit input carries no alpha, so it is fixed at 255 (fully opaque).
                        byte tA = (byte)Convert.ToInt32(255);
                        byte tR = System.Convert.ToByte(colorString.Substring(0, 2), 16);
                        byte tG = System.Convert.ToByte(colorString.Substring(2, 2), 16);
                        byte tB = System.Convert.ToByte(colorString.Substring(4, 2), 16);
                        return Color.FromArgb(tA, tR, tG, tB);
                    }
                    catch { }
                }
                else if (colorString.Length == 8)
                {
                    try
                    {
                        byte tA = System.Convert.ToByte(colorString.Substring(0, 2), 16);
                        byte tR = System.Convert.ToByte(colorString.Substring(2, 2), 16);
                        byte tG = System.Convert.ToByte(colorString.Substring(4, 2), 16);
                        byte tB = System.Convert.ToByte(colorString.Substring(6, 2), 16);
                        return Color.FromArgb(tA, tR, tG, tB);
                    }
                    catch { }
                }
            }
            return Colors.Black;
        }

        public string Process { get; private set; }

        /// <summary>
        /// The constructor does not set Order, so it stays 0 until code in this assembly assigns
        /// it.
        /// </summary>
        public int Order { get; internal set; }

        public string URL { get; private set; }

        public BitmapImage Image { get; private set; }

        public Polygon Hotspot { get; private set; }

        public double ImageWidth { get; private set; }

        public double ImageHeight { get; private set; }

        public Color TextColor { get; private set; }

        public String ImportanceType { get; private set; }

        /// <summary>
        /// Unlike the other properties, this one can be reassigned from outside after construction.
        /// </summary>
        public String BackgroundImage { get; set; }
    }
}
