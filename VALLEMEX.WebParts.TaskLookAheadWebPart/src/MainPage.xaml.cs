/*
 * Builds a user control whose content is a scroll viewer holding a grid with a border, and reads a
 * per-period task limit.
 */
using VALLEMEX.WebParts.Common;
using System.Windows.Controls;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public partial class MainPage : UserControl
    {
		private const string OverdueCol = "Overdue";
		private const string CompletedCol = "Completed";
		private const string Button = "Button";
		internal ScrollViewer scrollV;
		internal Grid _grid;
		internal Border _border;
		private string maxLookAhead = "4";
		private int maxTasksDisplayedPerPeriod = 0;
		
        public MainPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates scrollV.
            this.scrollV.AttachMouseScrolling(1);
            // int.Parse throws if the value is not a whole number.
            maxTasksDisplayedPerPeriod = int.Parse(LayoutRoot.maxTasksDisplayedPerPeriod);
        }

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/VALLEMEX.WebParts.TaskLookAheadWebPart;component/MainPage.xaml", System.UriKind.Relative));
            scrollV = new ScrollViewer();
            _grid = new Grid();
            _border = new Border();
            _grid.Children.Add(_border);
            scrollV.Content = _grid;
            this.Content = scrollV;
        }
	}
}
