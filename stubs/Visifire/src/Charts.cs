// Stand-in for Visifire's Silverlight charts (Visifire.Charts): a chart keeps its titles, series,
// data points and legends as the code sets them; nothing is drawn. The plug-in host prints them.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Visifire.Charts
{
    public enum RenderAs { Pie, Column }
    public enum AxisTypes { Primary }
    public enum IntervalTypes { Months }
    public enum LineStyles { Dashed }

    public class Chart : Control
    {
        public Chart()
        {
            Series = new ObservableCollection<DataSeries>();
            Titles = new ObservableCollection<Title>();
            Legends = new ObservableCollection<Legend>();
            AxesX = new ObservableCollection<Axis>();
            AxesY = new ObservableCollection<Axis>();
            TrendLines = new ObservableCollection<TrendLine>();
        }

        public bool View3D { get; set; }
        public bool SmartLabelEnabled { get; set; }
        public ObservableCollection<DataSeries> Series { get; private set; }
        public ObservableCollection<Title> Titles { get; private set; }
        public ObservableCollection<Legend> Legends { get; private set; }
        public ObservableCollection<Axis> AxesX { get; private set; }
        public ObservableCollection<Axis> AxesY { get; private set; }
        public ObservableCollection<TrendLine> TrendLines { get; private set; }
    }

    public class Axis : Control
    {
        public AxisTypes AxisType { get; set; }
        public string Title { get; set; }
        public IntervalTypes IntervalType { get; set; }
        public double? Interval { get; set; }
        public string ValueFormatString { get; set; }
    }

    /// <summary>A line across the plot area at Value.</summary>
    public class TrendLine : Control
    {
        public Brush LineColor { get; set; }
        public AxisTypes AxisType { get; set; }
        public bool? Enabled { get; set; }
        public LineStyles LineStyle { get; set; }
        public double Value { get; set; }
    }

    public class DataSeries : Control
    {
        public DataSeries() { DataPoints = new ObservableCollection<DataPoint>(); }

        public RenderAs RenderAs { get; set; }
        public bool SelectionEnabled { get; set; }
        public ObservableCollection<DataPoint> DataPoints { get; private set; }
    }

    public class DataPoint : Control
    {
        public object XValue { get; set; }
        public double YValue { get; set; }
        public Brush Color { get; set; }
        public string LabelText { get; set; }
        public string ToolTipText { get; set; }
        public string LegendText { get; set; }
        public bool? ShowInLegend { get; set; }
        public bool Selected { get; set; }
        public bool? Exploded { get; set; }
    }

    public class Title : Control
    {
        public string Text { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    public class LegendMouseButtonEventArgs : EventArgs
    {
        public DataPoint DataPoint { get; set; }
    }

    public class Legend : Control
    {
        public bool? Enabled { get; set; }
        public bool DockInsidePlotArea { get; set; }

        /// <summary>A click on one of the legend's entries (no legend is drawn, so nothing raises it here).</summary>
        public new event EventHandler<LegendMouseButtonEventArgs> MouseLeftButtonDown;
    }
}

namespace Visifire.Commons
{
    // The apps import this namespace; they call nothing of it.
    internal static class Namespace { }
}
