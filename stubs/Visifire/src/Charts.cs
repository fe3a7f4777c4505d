// Stand-in for Visifire's Silverlight charts (Visifire.Charts): a chart keeps its titles, series,
// data points and legends as the code sets them; nothing is drawn. The plug-in host prints them.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Visifire.Charts
{
    public enum RenderAs { Pie }

    public class Chart : Control
    {
        public Chart()
        {
            Series = new ObservableCollection<DataSeries>();
            Titles = new ObservableCollection<Title>();
            Legends = new ObservableCollection<Legend>();
        }

        public bool View3D { get; set; }
        public bool SmartLabelEnabled { get; set; }
        public ObservableCollection<DataSeries> Series { get; private set; }
        public ObservableCollection<Title> Titles { get; private set; }
        public ObservableCollection<Legend> Legends { get; private set; }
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
