using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    /// <summary>
    /// Class that exposes an enhanched interface for specific use with the Polygon Editor
    /// </summary>
    public class PolygonListItem : ListItem
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public PolygonListItem() : base() {}


    }
}
