// Stand-in for the Silverlight Toolkit's DockPanel: a panel that keeps its children and each child's
// Dock (nothing is laid out).
namespace System.Windows.Controls
{
    public class DockPanel : Panel
    {
        public static readonly DependencyProperty DockProperty = DependencyProperty.RegisterAttached("Dock", typeof(Dock), typeof(DockPanel), null);
    }

    public enum Dock { Left, Top, Right, Bottom }
}
