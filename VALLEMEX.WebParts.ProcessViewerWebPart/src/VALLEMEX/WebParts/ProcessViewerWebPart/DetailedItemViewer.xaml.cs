/*
 * Code-behind for a child window that shows item details. It exposes values read from LayoutRoot
 * on each access, such as attachment image size, title bar colours, viewer size and pager
 * visibility, and it closes through its close button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using VALLEMEX.UserControls.TabRecordViewerControl;
using System.Windows.Media;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    public partial class DetailedItemViewer : ChildWindow
    {
        public int AttachmentImageSize { get { return LayoutRoot.AttachmentImageSize; } }
        public Color TitleBarGradientStop0 { get { return LayoutRoot.TitleBarGradientStop0; } }
        public Color TitleBarGradientStop1 { get { return LayoutRoot.TitleBarGradientStop1; } }
        public Color TitleBarFontColor{ get { return LayoutRoot.TitleBarFontColor; } }
        public double viewerHeight { get { return LayoutRoot.ViewerHeight; } }
        public double viewerWidth { get { return LayoutRoot.ViewerWidth; } }
        /// <summary>
        /// The flag is mapped to a Visibility, so a false value collapses the pager and frees its
        /// layout space.
        /// </summary>
        public Visibility IsDataPagerVisible { get { if (LayoutRoot.IsDataPagerVisible) return Visibility.Visible; else return Visibility.Collapsed; } }

        private string _detailID = string.Empty;
        public string detailID { get { return _detailID; } set { _detailID = value; } }

        /// <summary>
        /// Created before InitializeComponent, so the collection already exists while the XAML
        /// loads.
        /// </summary>
        public ObservableCollection<ListItemDetail> _listItems;

        public DetailedItemViewer()
        {
            _listItems = new ObservableCollection<ListItemDetail>();
            InitializeComponent();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
