/*
 * Option sets for the tree chart: series kind, sort direction, legend position and value
 * aggregation. Each starts at 0, and a member without an explicit value takes the next integer.
 */
namespace VALLEMEX.WebParts.TreeChart
{
    internal enum SeriesType
    {
        Pie = 0,
        Column,
        Line,
        Area,
        StackedColumn,
        StackedArea,
        StackedBar,
        StepLine,
        Point,
        Spline,
        Bar
    }

    public enum SortOrder
    {
        None = 0,
        LowToHigh = 1,
        HighToLow = 2
    }

    public enum LegendPos
    {
        Bottom = 0,
        Top,
        Left,
        Right
    }

    public enum Aggregation
    {
        Sum = 0,
        Count,
        Average,
    }
}
