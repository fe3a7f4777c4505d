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
        public static Cursor Hand { get { return _hand; } }
    }

    public class MouseEventArgs : RoutedEventArgs { }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseButtonEventArgs : MouseEventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
