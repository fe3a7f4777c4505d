/*
 * Places hotspot controls at absolute positions on one Canvas held inside a Grid. AddItem reads
 * the item's HotspotArea through RectPointData as two corner points "x1;y1|x2;y2". It then sizes
 * and positions the control to that rectangle and grows the canvas to cover the lower-right
 * corner. The orange overlay has opacity 0.3 when WebPartProperties.ShowHotspots is set and 0
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    public class PolygonControl : Grid
    {
        private Canvas cv = new Canvas();        
        /// <summary>
        /// The canvas starts at 0 by 0 and grows only through AddItem.
        /// </summary>
        public PolygonControl(IEnumerable<VALLEMEX.WebParts.Common.FlowChartListItem> items, double cellWidth, double cellHeight, bool borderShow)
        {
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Top;
            cv.HorizontalAlignment = HorizontalAlignment.Left;
            cv.VerticalAlignment = VerticalAlignment.Top;
            cv.Width = 0;
            cv.Height = 0;
            this.Children.Add(cv);
        }

        public void AddItem(VALLEMEX.WebParts.Common.FlowChartListItem item, FrameworkElement control)
        {
            
            // Any failure, such as a malformed area string or a control that is not an
            // ActivityControl, is swallowed and that item is skipped.
            try
            {
                HotspotProcessNavigator.ShapeObject shapeData = new HotspotProcessNavigator.ShapeObject();
                RectPointData rectPointData = new RectPointData(item.HotspotArea);
                ActivityControl childItem = (ActivityControl)control;
                // The size is the difference of the corners, so "10;20|110;70" gives a 100 by 50
                // control placed at (10,20).
                childItem.Width = rectPointData.EndPoint.X - rectPointData.StartPoint.X;
                childItem.Height = rectPointData.EndPoint.Y - rectPointData.StartPoint.Y;
                childItem.SetValue(Canvas.LeftProperty, rectPointData.StartPoint.X);
                childItem.SetValue(Canvas.TopProperty, rectPointData.StartPoint.Y);
                if (WebPartProperties.ShowHotspots)
                {
                    childItem.innerGrid.Background = new SolidColorBrush(Colors.Orange);
                    childItem.innerGrid.Opacity = 0.3;
                }
                else
                {
                    childItem.innerGrid.Background = new SolidColorBrush(Colors.Orange);
                    childItem.innerGrid.Opacity = 0;
                }

                // The canvas keeps the largest end X and Y seen so far and never shrinks.
                if (cv.Width < rectPointData.EndPoint.X)
                {
                    cv.Width = rectPointData.EndPoint.X;
                }
                if (cv.Height < rectPointData.EndPoint.Y)
                {
                    cv.Height = rectPointData.EndPoint.Y;
                }


                cv.Children.Add(childItem);
            }
            catch { }
        }
    }


    public class RectPointData
    {
        public Point StartPoint { get; private set; }

        public Point EndPoint { get; private set; }

        /// <summary>
        /// Without a '|' both points stay at (0,0), which gives a zero-size control at the origin.
        /// Each half needs two ';'-separated numbers, parsed with the current culture.
        /// </summary>
        public RectPointData(string pointsData)
        {
            String[] splitData1 = pointsData.Split('|');
            if (splitData1.Length > 1)
            {
                String[] splitPoint1 = splitData1[0].Split(';');
                this.StartPoint = new Point(Convert.ToDouble(splitPoint1[0]), Convert.ToDouble(splitPoint1[1]));
                String[] splitPoint2 = splitData1[1].Split(';');
                this.EndPoint = new Point(Convert.ToDouble(splitPoint2[0]), Convert.ToDouble(splitPoint2[1]));
            }
        }
    }
}
