// Stand-in for Silverlight's System.Windows core types (DependencyObject, UIElement, FrameworkElement, Application, value types).
using System;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public abstract class DependencyObject
    {
        // Attached property values (Grid.Row, ToolTipService.ToolTip, ...), keyed by owner and name.
        internal readonly Dictionary<string, object> AttachedValues = new Dictionary<string, object>();

        public Dispatcher Dispatcher { get { return Deployment.Current.Dispatcher; } }

        /// <summary>Sets a property (Grid.RowProperty, a registered one, ...); a change calls the property's callback.</summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            // Values are kept under the property's name rather than the property object, so two
            // properties registered with the same owner type name and name share one value, and
            // the value's type is not checked; Silverlight keys values by the property itself and
            // rejects a value of the wrong type.
            object old = GetValue(dp);
            AttachedValues[dp.Name] = value;
            if (dp.Metadata != null && dp.Metadata.PropertyChangedCallback != null && !Equals(old, value))
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(dp, old, value));
        }

        /// <summary>The value set, else the property's default (its metadata's, else its type's).</summary>
        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (AttachedValues.TryGetValue(dp.Name, out value))
                return value;
            if (dp.Metadata != null && dp.Metadata.DefaultValue != null)
                return dp.Metadata.DefaultValue;
            return dp.PropertyType != null && dp.PropertyType.IsValueType ? Activator.CreateInstance(dp.PropertyType) : null;
        }

        internal T GetAttached<T>(string key)
        {
            object value;
            return AttachedValues.TryGetValue(key, out value) ? (T)value : default(T);
        }
    }

    /// <summary>An attached property, known by its owner and name ("Grid.Row").</summary>
    public sealed class DependencyProperty
    {
        internal DependencyProperty(string name) { Name = name; }
        internal readonly string Name;
        internal Type PropertyType;
        internal PropertyMetadata Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(ownerType.Name + "." + name) { PropertyType = propertyType, Metadata = typeMetadata };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }
    }

    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) { DefaultValue = defaultValue; }
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback) { PropertyChangedCallback = propertyChangedCallback; }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback) { DefaultValue = defaultValue; PropertyChangedCallback = propertyChangedCallback; }
        public object DefaultValue { get; private set; }
        public PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue) { Property = property; OldValue = oldValue; NewValue = newValue; }
        public DependencyProperty Property { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    /// <summary>The application's deployment; holds the UI dispatcher the plug-in host runs.</summary>
    public sealed class Deployment : DependencyObject
    {
        internal static Deployment CurrentDeployment = new Deployment(new Dispatcher(System.Threading.Thread.CurrentThread));

        internal Deployment(Dispatcher dispatcher) { UIDispatcher = dispatcher; }

        internal readonly Dispatcher UIDispatcher;

        public static Deployment Current { get { return CurrentDeployment; } }

        public new Dispatcher Dispatcher { get { return UIDispatcher; } }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; set; }
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { Wrap = 1, NoWrap = 2, WrapWithOverflow = 3 }
    public enum TextAlignment { Center, Left, Right, Justify }

    public enum Visibility { Visible, Collapsed }

    public abstract class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1.0;
        public Media.Effects.Effect Effect { get; set; }

        public Media.Transform RenderTransform { get; set; }
        public Media.Projection Projection { get; set; }

        public event Input.MouseButtonEventHandler MouseLeftButtonDown;
        public event Input.MouseButtonEventHandler MouseLeftButtonUp;
        public event Input.MouseEventHandler MouseMove;
        public event Input.MouseEventHandler MouseEnter;
        public event Input.MouseWheelEventHandler MouseWheel;
        public event Input.KeyEventHandler KeyDown;

        public bool IsHitTestVisible { get; set; } = true;

        /// <summary>Nothing is laid out: Measure does nothing, and the desired size is the size set, else 0.</summary>
        public void Measure(Size availableSize) { }
        public void UpdateLayout() { }
        public Size DesiredSize { get { var element = this as FrameworkElement; return element == null ? new Size() : new Size(element.ActualWidth, element.ActualHeight); } }

        /// <summary>
        /// This stub always reports success and captures nothing; in Silverlight it returns false
        /// when the element cannot take the capture.
        /// </summary>
        public bool CaptureMouse() { return true; }
        public void ReleaseMouseCapture() { }

        /// <summary>Raises a mouse event at a point (the plug-in host calls it for user input): "down", "up", "move", "enter", "leave".</summary>
        internal void RaiseMouse(string kind, Point position)
        {
            // The event goes only to this element's own handlers; Silverlight routes
            // MouseLeftButtonDown, MouseLeftButtonUp and MouseMove on up to the parents. An
            // unknown kind raises nothing, and nothing in this stub ever raises MouseWheel.
            var args = new Input.MouseButtonEventArgs { OriginalSource = this, Position = position };
            Delegate handler = kind == "down" ? MouseLeftButtonDown : kind == "up" ? MouseLeftButtonUp : kind == "move" ? MouseMove
                : kind == "enter" ? MouseEnter : kind == "leave" ? (Delegate)MouseLeave : null;
            if (handler != null)
                handler.DynamicInvoke(this, args);
        }

        /// <summary>Raises KeyDown (the plug-in host calls it for user input).</summary>
        internal void RaiseKeyDown(Input.KeyEventArgs args)
        {
            var handler = KeyDown;
            if (handler != null)
                handler(this, args);
        }
        public event Input.MouseEventHandler MouseLeave;

        /// <summary>Raises MouseLeftButtonDown, as a click on the element does (the plug-in host calls it).</summary>
        internal void RaiseMouseLeftButtonDown()
        {
            var handler = MouseLeftButtonDown;
            if (handler != null)
                handler(this, new Input.MouseButtonEventArgs { OriginalSource = this });
        }
    }

    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height) : this() { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>Layout's size change; nothing lays elements out, so no element raises it.</summary>
    public class SizeChangedEventArgs : RoutedEventArgs
    {
        public Size NewSize { get; internal set; }
    }

    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public abstract class FrameworkElement : UIElement
    {
        // The names of the XAML the element came from (shared by all elements of one LoadComponent).
        internal Dictionary<string, object> NameScope;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public double MinHeight { get; set; }
        public double MinWidth { get; set; }
        public double MaxHeight { get; set; } = double.PositiveInfinity;
        /// <summary>
        /// This is a separate object from the Width property, so setting it with SetValue changes
        /// nothing that Width or ActualWidth read, whereas in Silverlight Width is backed by this
        /// property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = new DependencyProperty("FrameworkElement.Width");
        public Style Style { get; set; }
        public double MaxWidth { get; set; } = double.PositiveInfinity;
        public object Tag { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        public Input.Cursor Cursor { get; set; }
        public DependencyObject Parent { get; internal set; }

        ResourceDictionary _resources;
        public ResourceDictionary Resources
        {
            get { return _resources ?? (_resources = new ResourceDictionary()); }
            set { _resources = value; }
        }

        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;

        /// <summary>Nothing is laid out: the size set, else 0.</summary>
        public double ActualWidth { get { return MeasuredWidth; } }
        internal virtual double MeasuredWidth { get { return double.IsNaN(Width) ? 0 : Width; } }

        /// <summary>Nothing is laid out: the identity transform.</summary>
        public Media.GeneralTransform TransformToVisual(UIElement visual) { return new Media.GeneralTransform(); }
        public double ActualHeight { get { return double.IsNaN(Height) ? 0 : Height; } }

        /// <summary>No template is applied: a control's override runs only when its code calls it.</summary>
        public virtual void OnApplyTemplate() { }

        /// <summary>Raises Loaded; the plug-in host calls it once the element is in the tree.</summary>
        internal void RaiseLoaded()
        {
            var handler = Loaded;
            if (handler != null)
                handler(this, new RoutedEventArgs { OriginalSource = this });
        }

        // Bindings of this element's properties ({Binding} in XAML), evaluated against DataContext.
        internal List<BindingExpression> Bindings;
        object _dataContext;
        bool _hasDataContext;

        /// <summary>The element's own data context, else its parent's.</summary>
        public object DataContext
        {
            get { return _hasDataContext ? _dataContext : Parent is FrameworkElement ? ((FrameworkElement)Parent).DataContext : null; }
            set
            {
                _dataContext = value;
                _hasDataContext = true;
                RefreshBindings(this);
            }
        }

        /// <summary>Sets the property from the binding's source once (the source is not followed afterwards).</summary>
        public void SetBinding(DependencyProperty dp, Data.Binding binding)
        {
            // This only works for a binding with an explicit Source and a Path that is a single
            // public property name. A null Source or a dotted path throws here, where Silverlight
            // falls back to DataContext and walks the path. Mode and Converter are ignored.
            SetValue(dp, binding.Source.GetType().GetProperty(binding.Path.Path).GetValue(binding.Source, null));
        }

        /// <summary>Evaluates the bindings of the element and of everything below it that inherits its data context.</summary>
        internal static void RefreshBindings(object element)
        {
            var framework = element as FrameworkElement;
            if (framework != null && framework.Bindings != null)
                foreach (var binding in framework.Bindings.ToArray())
                    binding.Update();
            foreach (var child in Silverlight.Stub.PluginHost.Children(element))
                if (child is FrameworkElement && !((FrameworkElement)child)._hasDataContext)
                    RefreshBindings(child);
        }

        /// <summary>A property a TwoWay binding may write back has changed (IsChecked).</summary>
        internal void NotifyTargetChanged(string property)
        {
            if (Bindings != null)
                foreach (var binding in Bindings.ToArray())
                    if (binding.PropertyName == property)
                        binding.UpdateSource();
        }

        /// <summary>A keyed resource of the element or of one above it, else of the application.</summary>
        internal object FindResource(string key)
        {
            for (var element = this; element != null; element = element.Parent as FrameworkElement)
                if (element._resources != null && element._resources.ContainsKey(key))
                    return element._resources[key];
            return Application.Current == null ? null : Application.Current.Resources[key];
        }

        public object FindName(string name)
        {
            object found;
            for (DependencyObject element = this; element != null; element = (element as FrameworkElement) == null ? null : ((FrameworkElement)element).Parent)
            {
                // Silverlight's FindName looks only in name scopes; this one also searches the
                // tree below this element and below each parent by Name.
                var scope = ((FrameworkElement)element).NameScope;
                if (scope != null && scope.TryGetValue(name, out found))
                    return found;
            }
            // An element added in code is found by its Name in the tree it joined (below this
            // element, else below each parent in turn).
            for (DependencyObject element = this; element != null; element = element is FrameworkElement ? ((FrameworkElement)element).Parent : null)
            {
                found = FindBelow(element, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        static object FindBelow(object element, string name)
        {
            foreach (var child in Silverlight.Stub.PluginHost.Children(element))
            {
                if (child is FrameworkElement && ((FrameworkElement)child).Name == name)
                    return child;
                object found = FindBelow(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal static void Adopt(DependencyObject parent, object child)
        {
            var element = child as FrameworkElement;
            if (element != null)
            {
                element.Parent = parent;
                if (!element._hasDataContext)
                    RefreshBindings(element);
            }
        }
    }

    /// <summary>Holds its target type; the stand-in applies no style (setters are skipped).</summary>
    public sealed class Style : DependencyObject
    {
        public Style() { Setters = new SetterBaseCollection(); }
        public Style(Type targetType) : this() { TargetType = targetType; }
        public Type TargetType { get; set; }
        public SetterBaseCollection Setters { get; private set; }
    }

    /// <summary>A XAML visual state group; the stand-in runs no states.</summary>
    public sealed class VisualStateGroup : DependencyObject { }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan) : this() { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; private set; }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
        public Thickness(double left, double top, double right, double bottom) : this() { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public override string ToString() { return string.Format(Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Left, Top, Right, Bottom); }
    }

    public struct CornerRadius
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomRight, double bottomLeft) : this() { TopLeft = topLeft; TopRight = topRight; BottomRight = bottomRight; BottomLeft = bottomLeft; }
        public double TopLeft { get; set; }
        public double TopRight { get; set; }
        public double BottomRight { get; set; }
        public double BottomLeft { get; set; }
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) { }
        public GridLength(double value, GridUnitType type) : this() { Value = value; GridUnitType = type; }
        public static GridLength Auto { get { return new GridLength(1.0, GridUnitType.Auto); } }
        public double Value { get; private set; }
        public GridUnitType GridUnitType { get; private set; }
        public override string ToString() { return GridUnitType == GridUnitType.Auto ? "Auto" : GridUnitType == GridUnitType.Star ? Value + "*" : Value.ToString(Globalization.CultureInfo.InvariantCulture); }
    }

    public struct FontWeight
    {
        internal int Weight;
        public override bool Equals(object obj) { return obj is FontWeight && ((FontWeight)obj).Weight == Weight; }
        public override int GetHashCode() { return Weight; }
        public override string ToString() { return Weight == 700 ? "Bold" : Weight == 400 ? "Normal" : Weight.ToString(); }
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return new FontWeight { Weight = 400 }; } }
        public static FontWeight Bold { get { return new FontWeight { Weight = 700 }; } }
    }

    public struct FontStyle
    {
        internal int Style;
        public override bool Equals(object obj) { return obj is FontStyle && ((FontStyle)obj).Style == Style; }
        public override int GetHashCode() { return Style; }
        public override string ToString() { return Style == 1 ? "Italic" : "Normal"; }
    }

    public static class FontStyles
    {
        public static FontStyle Normal { get { return new FontStyle { Style = 0 }; } }
        public static FontStyle Italic { get { return new FontStyle { Style = 1 }; } }
    }

    public sealed class TextDecorationCollection
    {
        internal string Kind;
        public override string ToString() { return Kind; }
    }

    public static class TextDecorations
    {
        static readonly TextDecorationCollection _underline = new TextDecorationCollection { Kind = "Underline" };
        public static TextDecorationCollection Underline { get { return _underline; } }
    }

    public sealed class StartupEventArgs : EventArgs
    {
        internal StartupEventArgs(IDictionary<string, string> initParams) { InitParams = initParams; }
        public IDictionary<string, string> InitParams { get; private set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled) { ExceptionObject = ex; Handled = handled; }
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class Application
    {
        static Application _current;

        public Application() { _current = this; }

        public static Application Current { get { return _current; } internal set { _current = value; } }

        public UIElement RootVisual { get; set; }

        public Interop.SilverlightHost Host { get; } = new Interop.SilverlightHost();

        ResourceDictionary _resources;
        public ResourceDictionary Resources
        {
            get { return _resources ?? (_resources = new ResourceDictionary()); }
            set { _resources = value; }
        }

        public event StartupEventHandler Startup;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        /// <summary>
        /// Nothing in this stub raises Exit; Silverlight raises it when the application shuts down.
        /// </summary>
        public event EventHandler Exit;

        internal void RaiseStartup(IDictionary<string, string> initParams)
        {
            var handler = Startup;
            if (handler != null)
                handler(this, new StartupEventArgs(initParams));
        }

        /// <summary>Raises UnhandledException; false when the application has no handler.</summary>
        internal bool RaiseUnhandledException(Exception e)
        {
            var handler = UnhandledException;
            if (handler == null)
                return false;
            // This returns true whether or not the handler sets Handled, so
            // PluginHost.RunUntilIdle swallows the exception either way. In Silverlight, an
            // exception left unhandled goes on to the plug-in's error reporting.
            var args = new ApplicationUnhandledExceptionEventArgs(e, false);
            handler(this, args);
            return true;
        }

        /// <summary>Builds the component's elements from the XAML embedded at "/Assembly;component/path.xaml".</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }
    }
}
