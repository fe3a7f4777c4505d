// Stand-in for the Silverlight Toolkit's XAML namespace and its ScrollViewerExtensions.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/toolkit", "System.Windows.Controls")]

namespace System.Windows.Controls
{
    public static class ScrollViewerExtensions
    {
        /// <summary>Nothing scrolls and no mouse wheel turns here: it does nothing.</summary>
        public static void SetIsMouseWheelScrollingEnabled(ScrollViewer viewer, bool value) { }
    }
}
