// Stand-in for Silverlight's text and key input, mouse wheel, transforms, Viewbox, TextBox, Slider,
// ContentPresenter, DispatcherTimer and StreamResourceInfo (what the HotSpots app calls).
using System;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows
{
    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType) { Stream = stream; ContentType = contentType; }
        public Stream Stream { get; private set; }
        public string ContentType { get; private set; }
    }
}

namespace System.Windows.Input
{
    public enum Key { None = 0, Back = 1, Tab = 2, Enter = 3, Shift = 4, Ctrl = 5, Alt = 6, Escape = 8, Space = 9, Delete = 32 }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class TextCompositionEventArgs : RoutedEventArgs
    {
        public string Text { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void TextCompositionEventHandler(object sender, TextCompositionEventArgs e);

    public class MouseWheelEventArgs : MouseEventArgs
    {
        public int Delta { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void MouseWheelEventHandler(object sender, MouseWheelEventArgs e);
}

namespace System.Windows.Media
{
    public abstract class Transform : DependencyObject { }

    public sealed class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public sealed class TransformCollection : Collections.ObjectModel.Collection<Transform> { }

    [ContentProperty("Children")]
    public sealed class TransformGroup : Transform
    {
        public TransformGroup() { Children = new TransformCollection(); }
        public TransformCollection Children { get; set; }
    }
}

namespace System.Windows.Controls
{
    public enum StretchDirection { UpOnly, DownOnly, Both }

    /// <summary>Holds one child; nothing is scaled.</summary>
    [ContentProperty("Child")]
    public sealed class Viewbox : FrameworkElement
    {
        UIElement _child;
        public UIElement Child
        {
            get { return _child; }
            set { _child = value; FrameworkElement.Adopt(this, value); }
        }
        public Stretch Stretch { get; set; } = Stretch.Uniform;
        public StretchDirection StretchDirection { get; set; } = StretchDirection.Both;
    }

    public class TextBox : Control
    {
        string _text = string.Empty;

        public string Text
        {
            get { return _text; }
            // Raises TextChanged synchronously on every assignment, even when the text is the
            // same. Silverlight raises it only when the text changes.
            set { _text = value ?? string.Empty; var handler = TextChanged; if (handler != null) handler(this, new TextChangedEventArgs()); }
        }

        public TextAlignment TextAlignment { get; set; }
        public event TextChangedEventHandler TextChanged;
        public event Input.TextCompositionEventHandler TextInput;

        internal void RaiseTextInput(string text)
        {
            var handler = TextInput;
            if (handler != null)
                handler(this, new Input.TextCompositionEventArgs { Text = text, OriginalSource = this });
        }
    }

    public class TextChangedEventArgs : RoutedEventArgs { }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    /// <summary>Shows its content (an items control's container for a templated item).</summary>
    public class ContentPresenter : FrameworkElement
    {
        object _content;
        public object Content
        {
            get { return _content; }
            set { _content = value; FrameworkElement.Adopt(this, value); }
        }
        /// <summary>
        /// Stored only and never applied, whereas Silverlight's presenter builds the content's
        /// visuals from this template.
        /// </summary>
        public DataTemplate ContentTemplate { get; set; }
    }

    public class Slider : RangeBase
    {
        public Orientation Orientation { get; set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>Ticks through the dispatcher queue while started, once per Interval.</summary>
    public class DispatcherTimer
    {
        System.Threading.Timer _timer;

        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get { return _timer != null; } }
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            var dispatcher = Deployment.Current.Dispatcher;
            // With a zero Interval the thread-pool timer fires once only, whereas Silverlight's
            // timer keeps ticking. A tick already queued when Stop runs is dropped by the _timer
            // check.
            _timer = new System.Threading.Timer(_ => dispatcher.BeginInvoke(() => { var handler = Tick; if (handler != null && _timer != null) handler(this, EventArgs.Empty); }), null, Interval, Interval);
        }

        public void Stop()
        {
            if (_timer != null)
                _timer.Dispose();
            _timer = null;
        }
    }
}
