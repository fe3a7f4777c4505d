/*
 * Holds application-wide static settings that App.Application_Startup fills from the host's init
 * parameters before LayoutRoot is created: width with "px" removed, web URL, web part web URL,
 * relative path and list name. ActivityControl reads them to size descriptions and build link
 * URLs.
 */
namespace VALLEMEX.WebParts.ActivityViewerWebPart
{
    public class WebPartProperties
    {
        /// <summary>
        /// Width defaults to 0 and the two URL fields to null until startup assigns them;
        /// RelativePath and ListName start as empty strings.
        /// </summary>
        private static double _width;
        private static string _webURL;
        private static string _relativePath ="";
        private static string _list="";
        private static string _webPartwebURL;

        public static double Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        public static string WebURL
        {
            get
            {
                return _webURL;
            }
            set
            {
                _webURL = value;
            }
        }

        public static string WebPartWebURL
        {
            get
            {
                return _webPartwebURL;
            }
            set
            {
                _webPartwebURL = value;
            }
        }

        public static string RelativePath
        {
            get
            {
                return _relativePath;
            }
            set
            {
                _relativePath = value;
            }
        }

        public static string ListName
        {
            get
            {
                return _list;
            }
            set
            {
                _list = value;
            }
        }
    }
}
