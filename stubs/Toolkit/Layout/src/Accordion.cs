// Stand-in for the Silverlight Toolkit's Accordion: an items control whose item containers are
// AccordionItems, each with the ItemTemplate's content as its header and the ContentTemplate's as
// its content, the item being their data context. Nothing expands or collapses.
namespace System.Windows.Controls
{
    public enum AccordionSelectionMode { One, OneOrMore, ZeroOrOne, ZeroOrMore }

    public class Accordion : ItemsControl
    {
        public AccordionSelectionMode SelectionMode { get; set; }
        public DataTemplate ContentTemplate { get; set; }
        public int SelectedIndex { get; set; } = -1;
        public object SelectedItem { get; set; }

        /// <summary>Raised when the user opens an item (no item is opened here).</summary>
        public event SelectionChangedEventHandler SelectionChanged;

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AccordionItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var container = (AccordionItem)element;
            container.DataContext = item;
            var header = ItemTemplate == null ? item : ItemTemplate.LoadContent();
            if (header is FrameworkElement)
                ((FrameworkElement)header).DataContext = item;
            container.Header = header;
            container.Content = ContentTemplate == null ? null : ContentTemplate.LoadContent();
        }
    }

    public class AccordionItem : HeaderedContentControl { }
}
