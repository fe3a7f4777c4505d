// Stand-in for Silverlight's System.Windows.Controls (core and SDK controls the code uses).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Button : ButtonBase { }

    /// <summary>A collection that makes its owner the parent of what is added.</summary>
    public class PresentationFrameworkCollection<T> : Collection<T>
    {
        internal DependencyObject Owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            FrameworkElement.Adopt(Owner, item);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            FrameworkElement.Adopt(Owner, item);
        }
    }

    public sealed class UIElementCollection : PresentationFrameworkCollection<UIElement> { }
    public sealed class RowDefinitionCollection : PresentationFrameworkCollection<RowDefinition> { }
    public sealed class ColumnDefinitionCollection : PresentationFrameworkCollection<ColumnDefinition> { }

    public class Control : FrameworkElement
    {
        public bool IsTabStop { get; set; } = true;
        protected object DefaultStyleKey { get; set; }

        /// <summary>No template is applied, so it has no parts.</summary>
        protected DependencyObject GetTemplateChild(string childName) { return null; }

        /// <summary>What the control's template shows (a grid's rows and cells); null for none.</summary>
        protected internal virtual IEnumerable<object> TemplateChildren() { return null; }

        public Thickness BorderThickness { get; set; }
        public Brush BorderBrush { get; set; }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public bool IsEnabled { get; set; } = true;
        public Thickness Padding { get; set; }
        public VerticalAlignment VerticalContentAlignment { get; set; }
        public double FontSize { get; set; } = 11;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public FontFamily FontFamily { get; set; } = new FontFamily("Portable User Interface");
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        object _content;
        public object Content
        {
            get { return _content; }
            set { _content = value; FrameworkElement.Adopt(this, value); }
        }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        UIElement _content;
        public UIElement Content
        {
            get { return _content; }
            set { _content = value; FrameworkElement.Adopt(this, value); }
        }
    }

    [ContentProperty("Children")]
    public abstract class Panel : FrameworkElement
    {
        protected Panel() { Children = new UIElementCollection { Owner = this }; }
        public Brush Background { get; set; }
        public UIElementCollection Children { get; private set; }
    }

    public class Grid : Panel
    {
        public Grid()
        {
            RowDefinitions = new RowDefinitionCollection { Owner = this };
            ColumnDefinitions = new ColumnDefinitionCollection { Owner = this };
        }

        public static readonly DependencyProperty RowProperty = new DependencyProperty("Grid.Row");
        public static readonly DependencyProperty ColumnProperty = new DependencyProperty("Grid.Column");

        public RowDefinitionCollection RowDefinitions { get; private set; }
        public ColumnDefinitionCollection ColumnDefinitions { get; private set; }

        public static void SetRow(FrameworkElement element, int value) { element.AttachedValues["Grid.Row"] = value; }
        public static int GetRow(FrameworkElement element) { return element.GetAttached<int>("Grid.Row"); }
        public static void SetColumn(FrameworkElement element, int value) { element.AttachedValues["Grid.Column"] = value; }
        public static int GetColumn(FrameworkElement element) { return element.GetAttached<int>("Grid.Column"); }
        public static void SetColumnSpan(FrameworkElement element, int value) { element.AttachedValues["Grid.ColumnSpan"] = value; }
    }

    public sealed class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; } = new GridLength(1.0, GridUnitType.Star);
    }

    public sealed class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; } = new GridLength(1.0, GridUnitType.Star);
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public sealed class ItemCollection : PresentationFrameworkCollection<object> { }

    /// <summary>
    /// Keeps the items added, or those of ItemsSource (followed while it notifies changes); no
    /// container is generated.
    /// </summary>
    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        IEnumerable _itemsSource;

        public ItemsControl() { Items = new ItemCollection { Owner = this }; }
        public ItemCollection Items { get; private set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (_itemsSource is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)_itemsSource).CollectionChanged -= ItemsSourceChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)_itemsSource).CollectionChanged += ItemsSourceChanged;
                // Setting ItemsSource here silently discards anything added to Items and copies in
                // the source's items. Silverlight instead throws when Items is not empty, and it
                // keeps Items read-only while ItemsSource is set.
                ItemsSourceChanged(null, null);
            }
        }

        void ItemsSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Items.Clear();
            if (_itemsSource != null)
                foreach (object item in _itemsSource)
                    Items.Add(item);
            _containers.RemoveAll(c => !Items.Contains(c.Key));
            // The containers are made by the next layout pass: after the work that changed the items.
            Dispatcher.BeginInvoke(() => Presented().ToList());
            OnItemsChanged();
        }

        /// <summary>Each item shown by the template: a container built once per item when ItemTemplate is set.</summary>
        public DataTemplate ItemTemplate { get; set; }
        public string DisplayMemberPath { get; set; }

        readonly List<KeyValuePair<object, DependencyObject>> _containers = new List<KeyValuePair<object, DependencyObject>>();

        /// <summary>What the control shows for its items: each item's container, or the item itself.</summary>
        internal IEnumerable<object> Presented()
        {
            foreach (object item in Items)
            {
                if (item is UIElement)
                {
                    yield return item;
                    continue;
                }
                var found = _containers.FirstOrDefault(c => ReferenceEquals(c.Key, item));
                DependencyObject container = found.Value;
                if (found.Key == null)
                {
                    container = GetContainerForItemOverride();
                    if (container != null)
                    {
                        FrameworkElement.Adopt(this, container);
                        PrepareContainerForItemOverride(container, item);
                    }
                    _containers.Add(new KeyValuePair<object, DependencyObject>(item, container));
                }
                yield return container ?? item;
            }
        }

        /// <summary>A ContentPresenter when ItemTemplate is set; else none (the item is shown as it is).</summary>
        protected virtual DependencyObject GetContainerForItemOverride()
        {
            return ItemTemplate == null ? null : new ContentPresenter();
        }

        /// <summary>The container gets the item as its data context and the template's content.</summary>
        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var presenter = element as ContentPresenter;
            if (presenter != null)
            {
                presenter.DataContext = item;
                presenter.Content = ItemTemplate.LoadContent();
            }
        }

        internal virtual void OnItemsChanged() { }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems) { RemovedItems = removedItems; AddedItems = addedItems; }
        public IList AddedItems { get; private set; }
        public IList RemovedItems { get; private set; }
    }

    public class ComboBox : Selector
    {
        public double MaxDropDownHeight { get; set; } = double.PositiveInfinity;
    }

    /// <summary>Scrolls nothing: it holds its content.</summary>
    public class ScrollViewer : ContentControl
    {
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }
        /// <summary>
        /// ScrollToTop and ScrollToLeft leave the offsets unchanged in this stub; Silverlight
        /// scrolls to offset 0. The ScrollTo…Offset methods below store the value as given, without
        /// Silverlight's clamping to the scrollable extent.
        /// </summary>
        public void ScrollToTop() { }
        public void ScrollToLeft() { }

        /// <summary>Nothing is laid out, so no scroll bar is ever computed visible.</summary>
        public Visibility ComputedVerticalScrollBarVisibility { get { return Visibility.Collapsed; } }
        public Visibility ComputedHorizontalScrollBarVisibility { get { return Visibility.Collapsed; } }
        public double VerticalOffset { get; private set; }
        public double HorizontalOffset { get; private set; }
        public void ScrollToVerticalOffset(double offset) { VerticalOffset = offset; }
        public void ScrollToHorizontalOffset(double offset) { HorizontalOffset = offset; }
    }

    public enum ScrollBarVisibility { Disabled, Auto, Hidden, Visible }

    public class HyperlinkButton : ButtonBase
    {
        public Uri NavigateUri { get; set; }
        public string TargetName { get; set; }
    }

    public class ToolTip : ContentControl
    {
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }
    }

    /// <summary>SDK TabControl: its items are the TabItems.</summary>
    public class TabControl : ItemsControl { }

    /// <summary>SDK TabItem: a header and the content shown when it is selected.</summary>
    public class TabItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty("Canvas.Left");
        public static readonly DependencyProperty TopProperty = new DependencyProperty("Canvas.Top");
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty("Canvas.ZIndex");

        public static void SetLeft(UIElement element, double length) { element.SetValue(LeftProperty, length); }
        public static double GetLeft(UIElement element) { return element.GetAttached<double>("Canvas.Left"); }
        public static void SetTop(UIElement element, double length) { element.SetValue(TopProperty, length); }
        public static double GetTop(UIElement element) { return element.GetAttached<double>("Canvas.Top"); }
        public static void SetZIndex(UIElement element, int value) { element.SetValue(ZIndexProperty, value); }
    }

    public class ListBox : Selector { }

    public enum Orientation { Vertical, Horizontal }

    public class CheckBox : ToggleButton { }

    [ContentProperty("Inlines")]
    public sealed class TextBlock : FrameworkElement
    {
        public TextBlock() { Inlines = new InlineCollection { Owner = this }; }

        public static readonly DependencyProperty TextAlignmentProperty = new DependencyProperty("TextBlock.TextAlignment");
        public static readonly DependencyProperty TextWrappingProperty = new DependencyProperty("TextBlock.TextWrapping");

        public double FontSize { get; set; } = 11;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        /// <summary>
        /// FontFamily starts null in this stub, whereas Silverlight's TextBlock defaults to
        /// Portable User Interface, as Control above does.
        /// </summary>
        public FontFamily FontFamily { get; set; }
        public FontStyle FontStyle { get; set; } = FontStyles.Normal;
        public Brush Foreground { get; set; }
        public TextWrapping TextWrapping { get; set; } = TextWrapping.NoWrap;
        public TextAlignment TextAlignment { get; set; }
        public Thickness Padding { get; set; }
        public TextDecorationCollection TextDecorations { get; set; }
        public InlineCollection Inlines { get; private set; }

        /// <summary>
        /// Silverlight measures a TextBlock's text as soon as it is set, even outside the tree. The
        /// stand-in has no fonts: the width set, else an estimate of 0.55 x FontSize per character.
        /// </summary>
        internal override double MeasuredWidth { get { return double.IsNaN(Width) ? Math.Round(Text.Length * FontSize * 0.55, 2) : Width; } }

        /// <summary>The text of the inlines; setting it replaces them with one Run.</summary>
        public string Text
        {
            get
            {
                var text = new Text.StringBuilder();
                foreach (var inline in Inlines)
                    text.Append(inline is Run ? ((Run)inline).Text : inline is LineBreak ? "\n" : string.Empty);
                return text.ToString();
            }
            set
            {
                Inlines.Clear();
                if (!string.IsNullOrEmpty(value))
                    Inlines.Add(value);
            }
        }
    }

    [ContentProperty("Child")]
    public sealed class Border : FrameworkElement
    {
        UIElement _child;
        public UIElement Child
        {
            get { return _child; }
            set { _child = value; FrameworkElement.Adopt(this, value); }
        }
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public Thickness Padding { get; set; }
    }

    public class ProgressBar : RangeBase
    {
        public bool IsIndeterminate { get; set; }
    }

    public sealed class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; } = Stretch.Uniform;
    }

    public static class ToolTipService
    {
        public static readonly DependencyProperty ToolTipProperty = new DependencyProperty("ToolTipService.ToolTip");

        public static void SetToolTip(DependencyObject element, object value) { element.AttachedValues["ToolTipService.ToolTip"] = value; }
        public static object GetToolTip(DependencyObject element) { return element.GetAttached<object>("ToolTipService.ToolTip"); }
    }

    /// <summary>SDK ChildWindow: Show puts it among the plug-in host's open pop-ups, Close or a DialogResult removes it.</summary>
    public class ChildWindow : ContentControl
    {
        bool? _dialogResult;

        public bool HasCloseButton { get; set; } = true;
        public Brush OverlayBrush { get; set; }
        public object Title { get; set; }

        public event EventHandler Closed;

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; Close(); }
        }

        public void Show()
        {
            if (!Silverlight.Stub.PluginHost.OpenWindows.Contains(this))
                Silverlight.Stub.PluginHost.OpenWindows.Add(this);
        }

        /// <summary>
        /// No Closing event is raised, so the close cannot be cancelled as in Silverlight's
        /// ChildWindow. Here Closed follows each call, and each DialogResult set, including null.
        /// </summary>
        public void Close()
        {
            Silverlight.Stub.PluginHost.OpenWindows.Remove(this);
            var handler = Closed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>Rich text: the blocks hold what the code adds; nothing is laid out or edited.</summary>
    [ContentProperty("Blocks")]
    public class RichTextBox : Control
    {
        public RichTextBox()
        {
            Blocks = new BlockCollection { Owner = this };
            Selection = new TextSelection();
        }

        public BlockCollection Blocks { get; private set; }
        public string Xaml { get; set; }
        public bool IsReadOnly { get; set; }
        public TextSelection Selection { get; private set; }
        public TextPointer ContentStart { get { return new TextPointer(this, 0); } }
        /// <summary>
        /// Nothing in this stub raises ContentChanged, unlike Silverlight, which raises it when the
        /// box's content changes.
        /// </summary>
        public event ContentChangedEventHandler ContentChanged;
    }
}

namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>A click (the plug-in host's, for user input): a toggle button toggles first.</summary>
        internal virtual void OnClick()
        {
            var handler = Click;
            if (handler != null)
                handler(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    /// <summary>The selection of an items control: SelectedIndex and SelectedItem follow each other; a change raises SelectionChanged.</summary>
    public abstract class Selector : ItemsControl
    {
        int _selectedIndex = -1;

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { Select(value >= 0 && value < Items.Count ? value : -1); }
        }

        public object SelectedItem
        {
            get { return _selectedIndex < 0 ? null : Items[_selectedIndex]; }
            set { Select(value == null ? -1 : Items.IndexOf(value)); }
        }

        /// <summary>New items clear the selection (the control's own items reset it).</summary>
        internal override void OnItemsChanged()
        {
            // Any change of the items clears the selection here, and raises SelectionChanged if an
            // item was selected. Silverlight keeps the selected item when it is still among the
            // items.
            Select(-1);
        }

        void Select(int index)
        {
            if (index == _selectedIndex)
                return;
            var removed = _selectedIndex < 0 || _selectedIndex >= Items.Count ? new object[0] : new[] { Items[_selectedIndex] };
            _selectedIndex = index;
            var handler = SelectionChanged;
            if (handler != null)
                handler(this, new SelectionChangedEventArgs(removed, index < 0 ? new object[0] : new[] { Items[index] }));
        }
    }

    public class RepeatButton : ButtonBase { }

    public abstract class RangeBase : Control
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 1;
        public double Value { get; set; }
    }

    /// <summary>Shows its child (PluginHost.Children gives it) while IsOpen.</summary>
    [ContentProperty("Child")]
    public sealed class Popup : FrameworkElement
    {
        UIElement _child;
        public UIElement Child
        {
            get { return _child; }
            set { _child = value; FrameworkElement.Adopt(this, value); }
        }
        bool _isOpen;
        /// <summary>Opening raises Opened.</summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // Only opening raises an event in this stub. Silverlight's Popup also has a Closed
                // event, raised when IsOpen goes false.
                bool opened = value && !_isOpen;
                _isOpen = value;
                var handler = Opened;
                if (opened && handler != null)
                    handler(this, EventArgs.Empty);
            }
        }
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }
        public event EventHandler Opened;
    }

    /// <summary>Setting IsChecked raises Checked or Unchecked when the value changes, as a click does.</summary>
    public class ToggleButton : ButtonBase
    {
        bool? _isChecked = false;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                NotifyTargetChanged("IsChecked");
                // A null IsChecked raises nothing here. Silverlight raises Indeterminate for it.
                var handler = value == true ? Checked : value == false ? Unchecked : null;
                if (handler != null)
                    handler(this, new RoutedEventArgs { OriginalSource = this });
            }
        }

        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;

        internal override void OnClick()
        {
            // There is no IsThreeState, so a click takes true to false and false or null to true;
            // Silverlight takes null to false when not three-state. The toggle runs before Click
            // is raised, so Checked or Unchecked fire first.
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }

}
