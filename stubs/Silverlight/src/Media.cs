// Stand-in for Silverlight's System.Windows.Media, .Imaging, .Animation and System.Windows.Shapes.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Markup;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }

        public override bool Equals(object obj) { return obj is Color && ((Color)obj).ToString() == ToString(); }
        public static bool operator ==(Color color1, Color color2) { return color1.Equals(color2); }
        public static bool operator !=(Color color1, Color color2) { return !color1.Equals(color2); }
        public override int GetHashCode() { return (A << 24) | (R << 16) | (G << 8) | B; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    /// <summary>Silverlight's fifteen named colours.</summary>
    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
        public static Color Brown { get { return Color.FromArgb(255, 165, 42, 42); } }
        public static Color Cyan { get { return Color.FromArgb(255, 0, 255, 255); } }
        public static Color DarkGray { get { return Color.FromArgb(255, 169, 169, 169); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
        public static Color LightGray { get { return Color.FromArgb(255, 211, 211, 211); } }
        public static Color Magenta { get { return Color.FromArgb(255, 255, 0, 255); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
        public static Color Purple { get { return Color.FromArgb(255, 128, 0, 128); } }
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
    }

    public abstract class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1.0;
    }

    public sealed class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }

    public sealed class PointCollection : Collection<Point> { }

    public sealed class GradientStop : DependencyObject
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    public sealed class GradientStopCollection : Collections.ObjectModel.Collection<GradientStop> { }

    public sealed class LinearGradientBrush : Brush
    {
        public LinearGradientBrush() { GradientStops = new GradientStopCollection(); }
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public GradientStopCollection GradientStops { get; private set; }
    }

    public sealed class RadialGradientBrush : Brush
    {
        public RadialGradientBrush() { GradientStops = new GradientStopCollection(); }
        public Point Center { get; set; }
        public Point GradientOrigin { get; set; }
        public GradientStopCollection GradientStops { get; private set; }
    }

    public abstract class Projection : DependencyObject { }

    /// <summary>Keeps its angles and centre; nothing is projected.</summary>
    public sealed class PlaneProjection : Projection
    {
        public double RotationX { get; set; }
        public double RotationY { get; set; }
        public double RotationZ { get; set; }
        public double CenterOfRotationX { get; set; } = 0.5;
        public double CenterOfRotationY { get; set; } = 0.5;
        public double CenterOfRotationZ { get; set; }
    }

    /// <summary>The identity (nothing is laid out).</summary>
    public class GeneralTransform : DependencyObject
    {
        public Point Transform(Point point) { return point; }
    }

    /// <summary>The per-frame event; the stand-in renders no frames, so it is never raised.</summary>
    public static class CompositionTarget
    {
        public static event EventHandler Rendering;
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() { return Color.ToString(); }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; private set; }
        public override string ToString() { return Source; }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public abstract class ImageSource : DependencyObject { }
}

namespace System.Windows.Media.Effects
{
    public abstract class Effect : DependencyObject { }

    public sealed class DropShadowEffect : Effect
    {
        public double Opacity { get; set; } = 1.0;
        public double BlurRadius { get; set; }
        public Color Color { get; set; }
        public double Direction { get; set; }
        public double ShadowDepth { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }

        /// <summary>Reads the picture's size from its header (PNG, GIF); nothing else is decoded.</summary>
        public void SetSource(IO.Stream streamSource)
        {
            // Reads the first 24 bytes with one Read call and leaves the stream past them. A JPEG,
            // a short read or any other format leaves PixelWidth and PixelHeight as they were,
            // while Silverlight decodes the whole image and sets both from it.
            var header = new byte[24];
            int read = streamSource.Read(header, 0, header.Length);
            if (read >= 24 && header[1] == 'P' && header[2] == 'N' && header[3] == 'G')
            {
                // PNG width and height are the big-endian IHDR fields at bytes 16 to 23, so width
                // bytes 00 00 01 F4 give 500; byte 0 of the signature is not checked.
                PixelWidth = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
                PixelHeight = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            }
            else if (read >= 10 && header[0] == 'G' && header[1] == 'I' && header[2] == 'F')
            {
                // GIF sizes are little-endian from byte 6, so width bytes 40 01 give 320.
                PixelWidth = header[6] | header[7] << 8;
                PixelHeight = header[8] | header[9] << 8;
            }
        }
    }

    /// <summary>Holds its address; nothing is downloaded or decoded.</summary>
    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
        public BitmapCreateOptions CreateOptions { get; set; } = BitmapCreateOptions.DelayCreation;
    }

    public enum BitmapCreateOptions { None = 0, DelayCreation = 2, IgnoreImageCache = 8 }
}

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        public TimeSpan? BeginTime { get; set; }
        public Duration Duration { get; set; }

        public event EventHandler Completed;

        internal void RaiseCompleted()
        {
            var handler = Completed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public sealed class ColorAnimation : Timeline
    {
        public Color? From { get; set; }
        public Color? To { get; set; }
    }

    public sealed class TimelineCollection : Collection<Timeline> { }

    /// <summary>
    /// Holds its timelines; nothing is animated: Begin ends the storyboard at once, raising
    /// Completed through the dispatcher, as the plug-in does when the time line is over.
    /// </summary>
    [ContentProperty("Children")]
    public sealed class Storyboard : Timeline
    {
        public Storyboard() { Children = new TimelineCollection(); }
        public TimelineCollection Children { get; private set; }

        public void Begin()
        {
            // Nothing is written to any animated property, so targets keep their values, while
            // Silverlight by default leaves them at the final value. Each child's Completed is
            // raised before the storyboard's own, whatever its BeginTime or Duration.
            Dispatcher.BeginInvoke(() =>
            {
                foreach (var child in Children)
                    child.RaiseCompleted();
                RaiseCompleted();
            });
        }

        public static void SetTargetProperty(Timeline element, PropertyPath path) { element.AttachedValues["Storyboard.TargetProperty"] = path; }

        /// <summary>
        /// Does nothing, so a Begin already queued still raises Completed. Silverlight's Stop halts
        /// the storyboard without raising Completed.
        /// </summary>
        public void Stop() { }
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }
        public static implicit operator KeyTime(TimeSpan timeSpan) { return new KeyTime { TimeSpan = timeSpan }; }
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }
        public double Value { get; set; }
    }

    public sealed class LinearDoubleKeyFrame : DoubleKeyFrame { }

    public sealed class DoubleKeyFrameCollection : Collection<DoubleKeyFrame> { }

    [ContentProperty("KeyFrames")]
    public sealed class DoubleAnimationUsingKeyFrames : Timeline
    {
        public DoubleAnimationUsingKeyFrames() { KeyFrames = new DoubleKeyFrameCollection(); }
        public DoubleKeyFrameCollection KeyFrames { get; private set; }
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1.0;
    }

    public sealed class Ellipse : Shape { }

    public sealed class Polygon : Shape
    {
        public PointCollection Points { get; set; } = new PointCollection();
    }

    public sealed class Line : Shape
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
    }
    public sealed class Rectangle : Shape { }

    public sealed class Polyline : Shape
    {
        public PointCollection Points { get; set; } = new PointCollection();
    }
}
