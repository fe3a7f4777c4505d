/*
 * Builds a closed rectangle outline from two corner points and keeps its corners both in a point
 * collection and as space-separated "X,Y" text. It then turns those points into a WPF Polygon or a
 * path-data string. MakeRectanglePolygon must run first, as GetRectangle does, because both
 * builders read the collection it fills.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using VALLEMEX.WebParts.ProcessViewerWebPart;


namespace HotspotProcessNavigator
{
    public class ShapeObject
    {
        public string objectName { get; set; }
        public string objectPointString { get; set; }


        public PointCollection objectPointCollection = new PointCollection();

        public Polygon GetRectangle(RectPointData rectPointData)
        {
            MakeRectanglePolygon(rectPointData);
            return MakePolygonShape();
        }

        

        public void MakeRectanglePolygon(RectPointData rectPointData)
        {
            // Clearing drops any earlier rectangle's points. The corners go start, (endX,startY),
            // end, (startX,endY), then start again to close the loop, so five points.
            objectPointCollection.Clear();
            add(rectPointData.StartPoint);
            add(new Point(rectPointData.EndPoint.X,rectPointData.StartPoint.Y));
            add(rectPointData.EndPoint);
            add(new Point(rectPointData.StartPoint.X,rectPointData.EndPoint.Y));
            add(rectPointData.StartPoint);

        }
        public Polygon MakePolygonShape()
        {
            Polygon p = new Polygon();
            foreach (Point objectPoint in objectPointCollection)
            {
                p.Points.Add(objectPoint);
            }
            return p;
        }

        public string MakePathDataString()
        {
            
            string pathString = "";
            
            bool first = true;
            foreach (Point objectPoint in objectPointCollection)
            {
                // Example: corners (0,0) and (2,1) give "M0,0 L2,0 L2,1 L0,1 L0,0 z". An empty
                // collection yields just "z".
                if (first)
                    pathString += "M"+objectPoint.X +","+ objectPoint.Y +" ";
                else
                    pathString +="L"+objectPoint.X +","+ objectPoint.Y+" ";
                first = false;
            }
            pathString += "z";
            return pathString;
        }

        public void add(Point point)
        {
            objectPointCollection.Add(point);
            // Each point is also appended to the text form as "X,Y " with a trailing space.
            objectPointString += point.X + "," + point.Y + " ";
        }

        
    }
}
