// Stand-in for the Bing Maps Silverlight control (Microsoft.Maps.MapControl): the map, its layers,
// polygons and lines keep what the code sets and adds; nothing is drawn and no tile is fetched.
// The viewport and locations convert through the Web Mercator projection of the center, zoom
// level and size set, so that points on the map and locations correspond.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Maps.MapControl
{
    public enum AltitudeReference { Ground, Ellipsoid, SeaFloor, SurfaceMaximum }

    /// <summary>A latitude/longitude (and altitude); equal when all parts are equal.</summary>
    public class Location
    {
        public Location() { }
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public Location(double latitude, double longitude, double altitude) : this(latitude, longitude) { Altitude = altitude; }
        public Location(double latitude, double longitude, double altitude, AltitudeReference altitudeReference)
            : this(latitude, longitude, altitude) { AltitudeReference = altitudeReference; }
        public Location(Location location)
            : this(location.Latitude, location.Longitude, location.Altitude, location.AltitudeReference) { }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public AltitudeReference AltitudeReference { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as Location;
            return other != null && other.Latitude == Latitude && other.Longitude == Longitude
                && other.Altitude == Altitude && other.AltitudeReference == AltitudeReference;
        }

        public override int GetHashCode() { return Latitude.GetHashCode() ^ Longitude.GetHashCode() ^ Altitude.GetHashCode(); }

        public static bool operator ==(Location a, Location b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(Location a, Location b) { return !(a == b); }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.######},{1:0.######}", Latitude, Longitude);
        }
    }

    public class LocationCollection : ObservableCollection<Location> { }

    /// <summary>Where a child's anchor sits relative to its location.</summary>
    public struct PositionOrigin
    {
        public PositionOrigin(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public static PositionOrigin Center { get { return new PositionOrigin(0.5, 0.5); } }
        public override string ToString() { return X == 0.5 && Y == 0.5 ? "Center" : X + "," + Y; }
    }

    public abstract class MapMode { }
    public class RoadMode : MapMode { }
    public class AerialMode : MapMode
    {
        public AerialMode(bool labels) { Labels = labels; }
        public bool Labels { get; private set; }
    }

    public abstract class CredentialsProvider { }

    /// <summary>Any key is taken: no service checks it.</summary>
    public class ApplicationIdCredentialsProvider : CredentialsProvider
    {
        public ApplicationIdCredentialsProvider(string applicationId) { ApplicationId = applicationId; }
        public string ApplicationId { get; set; }
    }

    public class MapMouseEventArgs : EventArgs
    {
        public MapMouseEventArgs(Point viewportPoint) { ViewportPoint = viewportPoint; }
        public Point ViewportPoint { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>The map: its children are the layers the code adds.</summary>
    public class Map : Core.MapBase
    {
        public Map() { Mode = new RoadMode(); }
    }

    /// <summary>A layer: each child is placed at the location it was added with.</summary>
    public class MapLayer : Panel
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached("Position", typeof(Location), typeof(MapLayer), null);

        public void AddChild(UIElement element, Location location, PositionOrigin origin)
        {
            SetPosition(element, location);
            element.SetValue(PositionOriginProperty, origin);
            Children.Add(element);
        }

        /// <summary>
        /// This is private here and has no Get or Set accessors, where the Bing MapLayer exposes
        /// PositionOriginProperty with GetPositionOrigin and SetPositionOrigin.
        /// </summary>
        static readonly DependencyProperty PositionOriginProperty = DependencyProperty.RegisterAttached("PositionOrigin", typeof(PositionOrigin), typeof(MapLayer), null);

        public static void SetPosition(DependencyObject element, Location location) { element.SetValue(PositionProperty, location); }
        public static Location GetPosition(DependencyObject element) { return element.GetValue(PositionProperty) as Location; }
    }

    public abstract class MapShapeBase : System.Windows.Shapes.Shape
    {
        public LocationCollection Locations { get; set; }
    }

    public class MapPolygon : MapShapeBase { }
    public class MapPolyline : MapShapeBase { }
}

namespace Microsoft.Maps.MapControl.Core
{
    /// <summary>The map's view (center, zoom level, size); its children are its layers.</summary>
    public abstract class MapBase : Panel
    {
        const double TileSize = 256;

        protected MapBase()
        {
            Center = new Location();
            ZoomLevel = 1;
        }

        public MapMode Mode { get; set; }
        public CredentialsProvider CredentialsProvider { get; set; }
        public Location Center { get; set; }
        public double ZoomLevel { get; set; }

        public event EventHandler<MapMouseEventArgs> MouseDoubleClick;

        public void SetView(Location center, double zoomLevel)
        {
            Center = new Location(center);
            ZoomLevel = zoomLevel;
        }

        double Scale { get { return TileSize * Math.Pow(2, ZoomLevel); } }
        /// <summary>
        /// The viewport size is the Width and Height set on the map, or 0 when unset. The Bing
        /// control uses its laid-out size instead.
        /// </summary>
        double ViewWidth { get { return double.IsNaN(Width) ? 0 : Width; } }
        double ViewHeight { get { return double.IsNaN(Height) ? 0 : Height; } }

        static Point ToWorld(Location location, double scale)
        {
            double sin = Math.Sin(location.Latitude * Math.PI / 180);
            return new Point((location.Longitude + 180) / 360 * scale,
                             (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * scale);
        }

        public Point LocationToViewportPoint(Location location)
        {
            Point world = ToWorld(location, Scale), center = ToWorld(Center, Scale);
            return new Point(world.X - center.X + ViewWidth / 2, world.Y - center.Y + ViewHeight / 2);
        }

        public Location ViewportPointToLocation(Point viewportPoint)
        {
            Point center = ToWorld(Center, Scale);
            double x = (center.X + viewportPoint.X - ViewWidth / 2) / Scale - 0.5;
            double y = 0.5 - (center.Y + viewportPoint.Y - ViewHeight / 2) / Scale;
            return new Location(90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI, 360 * x);
        }

        /// <summary>Raises MouseDoubleClick at a viewport point (the plug-in host calls it for user input).</summary>
        internal void RaiseMouseDoubleClick(Point viewportPoint)
        {
            var handler = MouseDoubleClick;
            if (handler != null)
                handler(this, new MapMouseEventArgs(viewportPoint));
        }
    }
}
