/*
 * Lets a ScrollViewer scroll with the mouse wheel at a chosen speed. Each viewer keeps its speed
 * in Tag, and a static field holds the speed from the most recent attach call as a fallback. One
 * shared handler moves whichever scroll bars are visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public static class ScrollViewerExtension
    {
        private static double ScrollingSpeed;
        public static void AttachMouseScrolling(this ScrollViewer viewer, double speed)
        {
            ScrollingSpeed = speed;
            if (viewer.Tag == null)
            {
                // An existing Tag is kept, so a viewer that already has a Tag falls back to the
                // static speed unless that Tag is a double.
                viewer.Tag = speed;
            }
            viewer.MouseWheel += new MouseWheelEventHandler(viewer_MouseWheel);

            if (viewer.Background == null)
            {
                // Giving a null background a brush makes the viewer's empty areas hit-testable, so
                // wheel events arrive there too.
                viewer.Background = new SolidColorBrush();
            }

        }

        static void viewer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var viewer = sender as ScrollViewer;
            var speed = viewer.Tag != null && viewer.Tag is double ? (double)viewer.Tag : ScrollingSpeed;

            if (viewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                // A positive Delta moves the content up. A Delta of 120 at speed 0.5 shifts the
                // offset by 60.
                var targetVerticalOffset = viewer.VerticalOffset - e.Delta * speed;
                viewer.ScrollToVerticalOffset(targetVerticalOffset);
            }


            if (viewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                var targetHorizontalOffset = viewer.HorizontalOffset - e.Delta * speed;
                viewer.ScrollToHorizontalOffset(targetHorizontalOffset);
            }
        }
    }
}
