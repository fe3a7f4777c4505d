/*
 * Raises an element above earlier ones in its Canvas by giving it the next value of a shared
 * z-index counter, starting at 1000.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    public static class FrameworkExtensions
    {
        static internal int LastZIndex = 1000;
        public static void BringToFront(this FrameworkElement element)
        {
            element.SetValue(Canvas.ZIndexProperty, LastZIndex++);
        }

    }
}
