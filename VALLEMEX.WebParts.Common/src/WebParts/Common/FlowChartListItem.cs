using System.Collections.Generic;
using System.Windows;

namespace VALLEMEX.WebParts.Common
{
    /// <summary>
    /// A list item shown on a flow chart: its cell, the lines drawn to it from preceding cells and,
    /// for a hotspot, the area it covers ("x1;y1|x2;y2").
    /// </summary>
    public class FlowChartListItem : ListItem
    {
        public FlowChartListItem(string id, string title, string description, Point position, IEnumerable<KeyValuePair<Point, Point>> connectingLines, string hotspotArea)
        {
            ID = id;
            Title = title;
            Description = description;
            Position = position;
            ConnectingLines = connectingLines;
            HotspotArea = hotspotArea;
        }

        public string Title { get; private set; }

        /// <summary>The cell: column and row, counted from 0.</summary>
        public Point Position { get; private set; }

        /// <summary>Lines from one cell to another.</summary>
        public IEnumerable<KeyValuePair<Point, Point>> ConnectingLines { get; private set; }

        public string HotspotArea { get; private set; }
    }
}
