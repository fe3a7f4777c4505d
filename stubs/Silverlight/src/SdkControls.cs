// Stand-in for the Silverlight SDK's data controls (System.Windows.Controls.Data): HeaderedItemsControl,
// DataPager and DataGrid with template and text columns. The grid makes a row per item of
// ItemsSource, each with a cell per column: the CellTemplate's content, or a TextBlock whose text
// is the column's Binding read on the item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace System.Windows.Controls
{
    /// <summary>An items control with a header, shown through HeaderTemplate when it has one.</summary>
    public class HeaderedItemsControl : ItemsControl
    {
        object _header;
        DataTemplate _headerTemplate;
        object _headerElement;

        public object Header { get { return _header; } set { _header = value; _headerElement = null; } }
        public DataTemplate HeaderTemplate { get { return _headerTemplate; } set { _headerTemplate = value; _headerElement = null; } }

        internal object HeaderElement()
        {
            if (_headerElement == null && _header != null)
            {
                var content = _headerTemplate == null || _header is UIElement ? null : _headerTemplate.LoadContent() as FrameworkElement;
                _headerElement = content ?? _header;
                if (content != null)
                {
                    FrameworkElement.Adopt(this, content);
                    content.DataContext = _header;
                }
            }
            return _headerElement;
        }
    }

    /// <summary>Pages its Source (a PagedCollectionView) by PageSize.</summary>
    public class DataPager : Control
    {
        IEnumerable _source;
        int _pageSize;

        public IEnumerable Source { get { return _source; } set { _source = value; Page(); } }
        public int PageSize { get { return _pageSize; } set { _pageSize = value; Page(); } }

        PagedCollectionView View { get { return _source as PagedCollectionView; } }

        /// <summary>
        /// This stub only passes PageSize on to a PagedCollectionView source and shows no pager,
        /// unlike the SDK's DataPager, whose buttons and PageIndex move the view between pages.
        /// </summary>
        void Page()
        {
            if (View != null && _pageSize > 0 && View.PageSize != _pageSize)
                View.PageSize = _pageSize;
        }
    }

    public enum DataGridLengthUnitType { Auto, Pixel, SizeToCells, SizeToHeader, Star }

    public struct DataGridLength
    {
        public DataGridLength(double value) : this(value, DataGridLengthUnitType.Pixel) { }
        public DataGridLength(double value, DataGridLengthUnitType type) : this() { Value = value; UnitType = type; }
        public double Value { get; private set; }
        public DataGridLengthUnitType UnitType { get; private set; }
        public static DataGridLength SizeToHeader { get { return new DataGridLength(1, DataGridLengthUnitType.SizeToHeader); } }
    }

    public abstract class DataGridColumn : DependencyObject
    {
        public object Header { get; set; }
        public string SortMemberPath { get; set; }
        public bool CanUserSort { get; set; }
        public bool IsReadOnly { get; set; }
        public Style CellStyle { get; set; }
        public DataGridLength Width { get; set; }

        internal abstract object CellContent(object item);
    }

    public class DataGridTemplateColumn : DataGridColumn
    {
        public DataTemplate CellTemplate { get; set; }

        internal override object CellContent(object item)
        {
            var content = CellTemplate == null ? null : CellTemplate.LoadContent() as FrameworkElement;
            if (content != null)
                content.DataContext = item;
            return content;
        }
    }

    public abstract class DataGridBoundColumn : DataGridColumn
    {
        public Binding Binding { get; set; }
        public Style ElementStyle { get; set; }
    }

    public class DataGridTextColumn : DataGridBoundColumn
    {
        internal override object CellContent(object item)
        {
            var value = item;
            if (Binding != null && Binding.Path != null)
                foreach (var step in Binding.Path.Path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var property = value == null ? null : value.GetType().GetProperty(step);
                    value = property == null ? null : property.GetValue(value, null);
                }
            if (Binding != null && Binding.Converter != null)
                value = Binding.Converter.Convert(value, typeof(string), Binding.ConverterParameter, System.Globalization.CultureInfo.CurrentCulture);
            return value as UIElement ?? new TextBlock { Text = value == null ? null : value.ToString() };
        }
    }

    /// <summary>One row of a DataGrid: the item and the content of each cell.</summary>
    public class DataGridRow : Control
    {
        internal readonly List<object> Cells = new List<object>();
        public object Item { get; internal set; }
        protected internal override IEnumerable<object> TemplateChildren() { return Cells; }
    }

    /// <summary>Selection by SelectedIndex; a change raises SelectionChanged.</summary>
    public class DataGrid : Control
    {
        IEnumerable _itemsSource;
        int _selectedIndex = -1;
        readonly List<DataGridRow> _rows = new List<DataGridRow>();

        public DataGrid()
        {
            Columns = new ObservableCollection<DataGridColumn>();
            SelectedItems = new List<object>();
        }

        public ObservableCollection<DataGridColumn> Columns { get; private set; }
        /// <summary>
        /// Nothing here reads this, and it is false by default, so only the columns added to
        /// Columns are shown; the SDK's DataGrid defaults it to true and makes a column for each
        /// public property of the items.
        /// </summary>
        public bool AutoGenerateColumns { get; set; }
        public bool CanUserSortColumns { get; set; }
        public DataGridColumn CurrentColumn { get; set; }
        public IList SelectedItems { get; private set; }
        public event SelectionChangedEventHandler SelectionChanged;

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                _rows.Clear();
                SelectedIndex = -1;
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                var items = _itemsSource == null ? new List<object>() : _itemsSource.Cast<object>().ToList();
                var index = value >= 0 && value < items.Count ? value : -1;
                if (index == _selectedIndex)
                    return;
                var removed = SelectedItems.Cast<object>().ToList();
                _selectedIndex = index;
                SelectedItems.Clear();
                if (index >= 0)
                    SelectedItems.Add(items[index]);
                var handler = SelectionChanged;
                if (handler != null)
                    handler(this, new SelectionChangedEventArgs(removed, SelectedItems.Cast<object>().ToList()));
            }
        }

        protected internal override IEnumerable<object> TemplateChildren()
        {
            // Rows are built on first use and kept until ItemsSource is set again, so items or
            // columns added later do not appear; the SDK's grid follows a source that raises
            // CollectionChanged.
            if (_rows.Count == 0 && _itemsSource != null)
                foreach (var item in _itemsSource)
                {
                    var row = new DataGridRow { Item = item };
                    FrameworkElement.Adopt(this, row);
                    foreach (var column in Columns)
                    {
                        var content = column.CellContent(item);
                        FrameworkElement.Adopt(row, content);
                        row.Cells.Add(content);
                    }
                    _rows.Add(row);
                }
            return _rows;
        }
    }
}

namespace System.Windows
{
    public sealed class SetterBaseCollection : Collection<Setter> { }

    public sealed class Setter : DependencyObject
    {
        public Setter() { }
        public Setter(DependencyProperty property, object value) { Property = property; Value = value; }
        public DependencyProperty Property { get; set; }
        public object Value { get; set; }
    }
}

namespace System.Windows.Data
{
    /// <summary>
    /// A view of a collection in pages: it lists the items of the current page (all of them while
    /// PageSize is 0) and raises a Reset when the page or its size changes.
    /// </summary>
    public sealed class PagedCollectionView : IEnumerable, System.Collections.Specialized.INotifyCollectionChanged
    {
        readonly List<object> _source;
        int _pageSize;

        /// <summary>
        /// The source is copied into a list once, so later changes to it are not seen; the SDK's
        /// PagedCollectionView follows a source that raises CollectionChanged.
        /// </summary>
        public PagedCollectionView(IEnumerable source) { _source = source.Cast<object>().ToList(); }

        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// This index is private and only ever reset to 0, so the view always lists the first page;
        /// the SDK's class exposes PageIndex and changes it with MoveToPage.
        /// </summary>
        int PageIndex { get; set; }
        public object CurrentItem { get { return this.Cast<object>().FirstOrDefault(); } }

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; PageIndex = 0; Changed(); }
        }

        public IEnumerator GetEnumerator()
        {
            return (_pageSize > 0 ? _source.Skip(PageIndex * _pageSize).Take(_pageSize) : _source).GetEnumerator();
        }

        void Changed()
        {
            var handler = CollectionChanged;
            if (handler != null)
                handler(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
    }
}

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        /// <summary>The object the XAML text describes (a DataTemplate stays a template).</summary>
        public static object Load(string xaml) { return XamlLoader.Load(xaml); }
    }
}

namespace System.Windows.Controls
{
    public delegate void ContentChangedEventHandler(object sender, ContentChangedEventArgs e);

    public class ContentChangedEventArgs : RoutedEventArgs { }
}
