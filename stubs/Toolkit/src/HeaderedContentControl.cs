// Stand-in for the Silverlight Toolkit's HeaderedContentControl: a content control with a header.
namespace System.Windows.Controls
{
    public class HeaderedContentControl : ContentControl
    {
        public object Header { get; set; }
    }
}
