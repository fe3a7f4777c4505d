// Stand-in for the Silverlight Toolkit's WrapPanel: a panel that keeps its children (nothing is laid out).
namespace System.Windows.Controls
{
    public class WrapPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }
}
