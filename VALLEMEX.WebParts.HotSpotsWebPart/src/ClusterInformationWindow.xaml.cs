/*
 * A child dialog that takes its width and height from the viewer size exposed by its layout root
 * and closes itself when its close button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public partial class ClusterInformationWindow : ChildWindow
    {
        private App CurrentApplication;
        private double _popupHeight;


        public double PopupHeight
        {
            get
            {
                return _popupHeight;
            }
            set
            {
                _popupHeight = value;
            }
        }

        public ClusterInformationWindow(double height, double width)
        {
            // The current application is stored only when it is an App; otherwise
            // CurrentApplication stays null.
            var currentApp = Application.Current as App;
            if (currentApp != null)
                CurrentApplication = currentApp;

            InitializeComponent();

            // The size is read after InitializeComponent, because LayoutRoot is created only when
            // the XAML loads.
            this.Width = LayoutRoot.ViewerWidth;
            this.Height = LayoutRoot.ViewerHeight;
        }

        private void ButtonClose_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
