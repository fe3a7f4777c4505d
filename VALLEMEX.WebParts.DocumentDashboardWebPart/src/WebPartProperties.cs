/*
 * Holds the web part's settings as shared static state that any code in the namespace can read and
 * change. The settings cover the site URL, list and path names, filter list, size, icon mapping,
 * default filter names and a popup flag. Each property passes straight through to a private static
 * field with no validation or change notification, so a value set anywhere is seen everywhere
 * until it is set again. Nothing here resets the values, so readers depend on them having been
 * assigned first or on the field defaults.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// Because the class is static, there is a single copy of every setting, and all code using it
    /// shares and overwrites the same values.
    /// </summary>
    public static class WebPartProperties
    {
        private static string _webUrl = "";
        private static string _list = "";
        private static string _relativePath = "";
        private static string _filterList = "";
        /// <summary>
        /// Default size used until Width and Height are assigned: 1000 wide by 600 high.
        /// </summary>
        private static double _width = 1000;
        private static double _height = 600;
        /// <summary>
        /// A compile-time constant, unlike the other members, so it cannot change at run time and
        /// its text is copied into any code that uses it.
        /// </summary>
        public const string NotSpecified = "(blank)";
        private static bool _PopupJustOpened = false;
        private static string _explorerViewPath = "";
        private static string _defaultColumnFilterName = "";
        private static string _defaultRowFilterName = "";
        /// <summary>
        /// Starts null rather than empty, so reading entries through DocumentIconMapping before it
        /// is assigned throws a NullReferenceException; check for null first.
        /// </summary>
        private static Dictionary<string, string> _documentIconMapping = null;

        public static string SiteUrl
        {
            get
            {
                return _webUrl;
            }
            set
            {
                _webUrl = value;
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
        public static string FilterList
        {
            get
            {
                return _filterList;
            }
            set
            {
                _filterList = value;
            }
        }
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
        public static double Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }
        public static Dictionary<string, string> DocumentIconMapping
        {
            get
            {
                return _documentIconMapping;
            }
            set
            {
                _documentIconMapping = value;
            }
        }
        /// <summary>
        /// Starts false; this class only stores the flag and never sets or clears it on its own.
        /// </summary>
        public static bool PopupJustOpened
        {
            get
            {
                return _PopupJustOpened;
            }
            set
            {
                _PopupJustOpened = value;
            }
        }

        public static string ExplorerViewPath
        {
            get
            {
                return _explorerViewPath;
            }
            set
            {
                _explorerViewPath = value;
            }
        }
        public static string DefaultColumnFilterName
        {
            get
            {
                return _defaultColumnFilterName;
            }
            set
            {
                _defaultColumnFilterName = value;
            }
        }
        public static string DefaultRowFilterName
        {
            get
            {
                return _defaultRowFilterName;
            }
            set
            {
                _defaultRowFilterName = value;
            }
        }
    }
}
