// Stand-in for Telerik RadControls for Silverlight: RadGridView, its columns and cells (only what the code calls).
// Rows are made from ItemsSource when it is set: one cell per column, its Value read through the
// column's DataMemberBinding, its content the column's CellTemplate (DataContext = the row item,
// Loaded raised as the grid shows it) or the value as text.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.GridView")]

namespace Telerik.Windows.Controls
{
    public class RadGridView : Control
    {
        IEnumerable _itemsSource;

        public RadGridView()
        {
            Columns = new GridViewColumnCollection();
            Rows = new List<GridViewRow>();
            SelectedItems = new ObservableCollection<object>();
            // A selection (made by the user; here by a test or the host) raises SelectionChanged.
            SelectedItems.CollectionChanged += (sender, e) => { if (SelectionChanged != null) SelectionChanged(this, new SelectionChangeEventArgs()); };
        }

        public ObservableCollection<object> SelectedItems { get; private set; }

        public GridViewColumnCollection Columns { get; private set; }
        public bool IsBusy { get; set; }
        public bool AutoGenerateColumns { get; set; }
        public bool IsReadOnly { get; set; }
        public GridViewColumn CurrentColumn { get; set; }
        public event System.EventHandler<GridViewCurrentCellChangedEventArgs> CurrentCellChanged;
        public event System.EventHandler<SelectionChangeEventArgs> SelectionChanged;

        /// <summary>The rows made from ItemsSource (what the grid shows).</summary>
        public List<GridViewRow> Rows { get; private set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                Rows.Clear();
                if (value == null)
                    return;
                // The header row: a header cell per column, with the column's header and width cap.
                HeaderRow = new GridViewHeaderRow();
                foreach (var column in Columns)
                    HeaderRow.Cells.Add(new GridViewHeaderCell { Content = column.Header, MaxWidth = column.MaxWidth });
                foreach (var item in value)
                {
                    var row = new GridViewRow { Item = item, DataContext = item };
                    foreach (var column in Columns)
                    {
                        var cell = new GridViewCell { Column = column, DataContext = item, ParentRow = row };
                        row.Cells.Add(cell);
                        cell.Value = column is GridViewBoundColumnBase ? Read(item, ((GridViewBoundColumnBase)column).DataMemberBinding) : null;
                        cell.Content = column.CellTemplate != null ? column.CellTemplate.LoadContent() : new TextBlock { Text = cell.Value == null ? null : cell.Value.ToString() };
                        if (cell.Content is FrameworkElement)
                            Silverlight.Stub.PluginHost.RaiseLoaded((FrameworkElement)cell.Content);
                    }
                    Rows.Add(row);
                }
            }
        }

        /// <summary>The value of the binding's path (one property) on the item.</summary>
        static object Read(object item, Binding binding)
        {
            var property = binding == null || binding.Path == null || item == null ? null : item.GetType().GetProperty(binding.Path.Path);
            return property == null ? null : property.GetValue(item, null);
        }

        public GridViewHeaderRow HeaderRow { get; private set; }

        /// <summary>The header row, then the rows; an empty grid shows neither.</summary>
        protected override System.Collections.Generic.IEnumerable<object> TemplateChildren() { return Rows.Count == 0 ? Rows.Cast<object>() : new object[] { HeaderRow }.Concat(Rows); }
    }

    public class GridViewColumnCollection : ObservableCollection<GridViewColumn> { }

    public class GridViewColumn : DependencyObject
    {
        public object Header { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public Style HeaderCellStyle { get; set; }
        public double MinWidth { get; set; }
        public GridViewLength Width { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public double MaxWidth { get; set; } = double.PositiveInfinity;
    }

    public abstract class GridViewBoundColumnBase : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase { }

    public class GridViewCheckBoxColumn : GridViewBoundColumnBase { }

    /// <summary>A column's width: pixels, or sized to its cells.</summary>
    public struct GridViewLength
    {
        public double Value { get; private set; }
        public bool IsSizeToCells { get; private set; }
        public static GridViewLength SizeToCells { get { return new GridViewLength { IsSizeToCells = true }; } }
        public static implicit operator GridViewLength(double value) { return new GridViewLength { Value = value }; }
    }

    public class SelectionChangeEventArgs : System.EventArgs { }

    public static class ParentOfTypeExtensions
    {
        /// <summary>The element's parents, nearest first (a cell's content reaches its GridViewCell).</summary>
        public static IEnumerable<DependencyObject> GetParents(this DependencyObject element)
        {
            for (var parent = element is FrameworkElement ? ((FrameworkElement)element).Parent : null; parent != null; parent = parent is FrameworkElement ? ((FrameworkElement)parent).Parent : null)
                yield return parent;
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>One row of a RadGridView: the item and a cell per column.</summary>
    public class GridViewRow : Control
    {
        public GridViewRow() { Cells = new List<GridViewCell>(); }
        public object Item { get; internal set; }
        public List<GridViewCell> Cells { get; private set; }
        protected override IEnumerable<object> TemplateChildren() { return Cells; }
    }

    public class GridViewHeaderCell : ContentControl { }

    /// <summary>The grid's header row: a header cell per column.</summary>
    public class GridViewHeaderRow : Control
    {
        public GridViewHeaderRow() { Cells = new List<GridViewHeaderCell>(); }
        public List<GridViewHeaderCell> Cells { get; private set; }
        protected override IEnumerable<object> TemplateChildren() { return Cells; }
    }

    public class GridViewCurrentCellChangedEventArgs : System.EventArgs { }

    public class GridViewCell : ContentControl
    {
        public GridViewColumn Column { get; internal set; }
        public GridViewColumn DataColumn { get { return Column; } }
        public GridViewRow ParentRow { get; internal set; }
        public object Value { get; internal set; }
    }
}

namespace Telerik.Windows.Data
{
    /// <summary>Only here because the code imports the namespace.</summary>
    internal static class NamespaceMarker { }
}
