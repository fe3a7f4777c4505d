// Stand-in for the Silverlight Toolkit's Expander: a headered content control that raises Expanded
// when IsExpanded turns true.
namespace System.Windows.Controls
{
    public class Expander : HeaderedContentControl
    {
        private bool _isExpanded;

        public event RoutedEventHandler Expanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                RoutedEventHandler handler = Expanded;
                if (value && handler != null)
                    handler(this, new RoutedEventArgs { OriginalSource = this });
            }
        }
    }
}
