/*
 * A modal child window sized to the viewer dimensions from LayoutRoot, with its scroll area 20
 * pixels narrower and 60 shorter; the close button dismisses it with a false DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public partial class InformationWindow : ChildWindow
    {
        private App CurrentApplication;

        public InformationWindow()
        {
            // CurrentApplication stays null when the running application is not an App.
            if (Application.Current is App) this.CurrentApplication = (App)Application.Current;

            InitializeComponent();

            this.Width = LayoutRoot.ViewerWidth;
            this.Height = LayoutRoot.ViewerHeight;
            this.myScrollBar.Width = LayoutRoot.ViewerWidth - 20;
            this.myScrollBar.Height = LayoutRoot.ViewerHeight - 60;

            ButtonClose.Click += new RoutedEventHandler(ButtonClose_Click);
        }

        private void ButtonClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
