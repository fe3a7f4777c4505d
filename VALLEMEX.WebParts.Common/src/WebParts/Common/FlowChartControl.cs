using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VALLEMEX.WebParts.Common
{
    /// <summary>
    /// A flow chart on a grid of equal cells: each item's control is placed in its cell, the
    /// items' connecting lines join the centres of their cells, and the cell borders are drawn when
    /// asked. A cell is written as in a spreadsheet, "A1" (column letters, row number), and a list
    /// of lines as "A1-B1, B1-B2".
    /// </summary>
    public class FlowChartControl : Canvas
    {
        private readonly double cellWidth, cellHeight;

        public FlowChartControl(IEnumerable<FlowChartListItem> items, double cellWidth, double cellHeight, bool showGridBorders)
        {
            this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;
            var lines = items.SelectMany(i => i.ConnectingLines).ToList();
            var cells = items.Select(i => i.Position).Concat(lines.Select(l => l.Key)).Concat(lines.Select(l => l.Value)).ToList();
            int columns = cells.Count == 0 ? 0 : (int)cells.Max(p => p.X) + 1;
            int rows = cells.Count == 0 ? 0 : (int)cells.Max(p => p.Y) + 1;
            Width = columns * cellWidth;
            Height = rows * cellHeight;

            if (showGridBorders)
                for (int column = 0; column < columns; column++)
                    for (int row = 0; row < rows; row++)
                        Place(new Rectangle { Stroke = new SolidColorBrush(Colors.Gray), Width = cellWidth, Height = cellHeight }, new Point(column, row));

            foreach (var line in lines)
                Children.Add(new Line
                {
                    X1 = (line.Key.X + 0.5) * cellWidth,
                    Y1 = (line.Key.Y + 0.5) * cellHeight,
                    X2 = (line.Value.X + 0.5) * cellWidth,
                    Y2 = (line.Value.Y + 0.5) * cellHeight,
                    Stroke = new SolidColorBrush(Colors.Black),
                    StrokeThickness = 2
                });
        }

        /// <summary>Places the item's control in the item's cell, over the lines.</summary>
        public void AddItem(FlowChartListItem item, FrameworkElement control)
        {
            if (double.IsNaN(control.Width))
                control.Width = cellWidth;
            if (double.IsNaN(control.Height))
                control.Height = cellHeight;
            Place(control, item.Position);
        }

        private void Place(FrameworkElement element, Point cell)
        {
            element.SetValue(LeftProperty, cell.X * cellWidth);
            element.SetValue(TopProperty, cell.Y * cellHeight);
            Children.Add(element);
        }

        /// <summary>"A1" is column 0, row 0; "C2" is column 2, row 1.</summary>
        public static Point GetPoint(string cell)
        {
            cell = cell.Trim().ToUpperInvariant();
            int letters = cell.TakeWhile(char.IsLetter).Count();
            int column = cell.Take(letters).Aggregate(0, (n, c) => n * 26 + c - 'A' + 1);
            return new Point(column - 1, int.Parse(cell.Substring(letters), CultureInfo.InvariantCulture) - 1);
        }

        /// <summary>"A1-B1, B1-B2": lines separated by commas, each from one cell to another.</summary>
        public static IEnumerable<KeyValuePair<Point, Point>> GetConnectingLines(string lines)
        {
            return lines.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(l => l.Trim().Length > 0)
                .Select(l => l.Split('-'))
                .Select(c => new KeyValuePair<Point, Point>(GetPoint(c[0]), GetPoint(c[1])))
                .ToList();
        }
    }
}
