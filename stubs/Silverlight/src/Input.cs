// Stand-in for Silverlight's System.Windows.Input (cursors and mouse button events).
using System;

namespace System.Windows.Input
{
    public sealed class Cursor
    {
        internal string Name;
        public override string ToString() { return Name; }
    }

    public static class Cursors
    {
        static readonly Cursor _hand = new Cursor { Name = "Hand" };
        static readonly Cursor _arrow = new Cursor { Name = "Arrow" };
        public static Cursor Arrow { get { return _arrow; } }
        public static Cursor Hand { get { return _hand; } }
    }

    /// <summary>A mouse event at a point; with no layout, the point is the same relative to every element.</summary>
    public class MouseEventArgs : RoutedEventArgs
    {
        internal Point Position;
        public Point GetPosition(UIElement relativeTo) { return Position; }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseButtonEventArgs : MouseEventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
