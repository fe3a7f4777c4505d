// Stand-in for Visifire's Silverlight charts (Visifire.Charts): a chart keeps its titles, series,
// data points and legends as the code sets them; nothing is drawn. The plug-in host prints them.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Visifire.Commons;

namespace Visifire.Charts
{
    public enum RenderAs { Pie, Column, Line, Area, Bar, Doughnut, StackedColumn, StackedColumn100, StackedBar, StackedBar100, StackedArea, StackedArea100, Bubble, Point, StepLine, Spline }
    public enum AxisTypes { Primary, Secondary }
    public enum IntervalTypes { Months, Days }
    public enum ChartValueTypes { Auto, Numeric, Date }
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
        public double DataPointWidth { get; set; }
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
        public object AxisMinimum { get; set; }
        public object AxisMaximum { get; set; }
        public bool? Enabled { get; set; }
        public AxisLabels AxisLabels { get; set; }
        public ObservableCollection<ChartGrid> Grids { get; } = new ObservableCollection<ChartGrid>();
    }

    public class AxisLabels : Control
    {
        public double? Angle { get; set; }
    }

    public class ChartGrid : Control { }

    /// <summary>A line across the plot area at Value.</summary>
    public class TrendLine : Control
    {
        public Brush LineColor { get; set; }
        public AxisTypes AxisType { get; set; }
        public bool? Enabled { get; set; }
        public LineStyles LineStyle { get; set; }
        public double Value { get; set; }
    }

    public class DataSeries : VisifireElement
    {
        public DataSeries() { DataPoints = new DataPointCollection(); }

        public RenderAs RenderAs { get; set; }
        public bool SelectionEnabled { get; set; }
        public DataPointCollection DataPoints { get; private set; }
        public AxisTypes AxisYType { get; set; }
        public ChartValueTypes XValueType { get; set; }
        public string Legend { get; set; }
        public int ZIndex { get; set; }
        /// <summary>A series is shown until the code disables it.</summary>
        public bool? Enabled { get; set; } = true;
        public bool? ShowInLegend { get; set; }
        public bool? Bevel { get; set; }
    }

    public class DataPointCollection : ObservableCollection<DataPoint> { }

    public class DataPoint : VisifireElement
    {
        public object XValue { get; set; }
        public string AxisXLabel { get; set; }
        public bool? LabelEnabled { get; set; }
        public double YValue { get; set; }
        public Brush Color { get; set; }
        public string LabelText { get; set; }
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
    /// <summary>Base of the chart's series and points: the tool tip text.</summary>
    public class VisifireElement : Control
    {
        public string ToolTipText { get; set; }
    }
}
