namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Presents a popup for the user to view, manipulate, or add more information about the selected annotation.
    /// </summary>
    public partial class DetailedItemViewer : ChildWindow
    {
        #region Public Properties

        /// <summary>
        /// Starts as an empty string until a caller assigns it.
        /// </summary>
        public string detailID { get { return _detailID; } set { _detailID = value; } }

        #region Layout/CSS

        /// <summary>
        /// These pass-throughs read LayoutRoot, so they only work after InitializeComponent has
        /// run.
        /// </summary>
        public Int32 AttachmentImageSize { get { return LayoutRoot.AttachmentImageSize; } }
        public System.Windows.Media.Color TitleBarGradientStop0 { get { return LayoutRoot.TitleBarGradientStop0; } }
        public System.Windows.Media.Color TitleBarGradientStop1 { get { return LayoutRoot.TitleBarGradientStop1; } }
        public System.Windows.Media.Color TitleBarFontColor { get { return LayoutRoot.TitleBarFontColor; } }
        public double viewerHeight { get { return LayoutRoot.ViewerHeight; } }
        public double viewerWidth { get { return LayoutRoot.ViewerWidth; } }
        /// <summary>
        /// Exposed as Visibility rather than bool so it can bind directly to a Visibility property.
        /// </summary>
        public Visibility IsDataPagerVisible { get { if (LayoutRoot.IsDataPagerVisible) return Visibility.Visible; else return Visibility.Collapsed; } }

        #endregion

        #endregion

        #region Private Properties

        /// <summary>
        /// Application reference, assigned in the constructor.
        /// </summary>
        private App CurrentApplication;
        private string _detailID = string.Empty;

        #endregion

        #region Public Member Variables

        /// <summary>
        /// Starts empty, so it is not null unless a caller replaces it.
        /// </summary>
        public ObservableCollection<ListItemDetail> _listItems = new ObservableCollection<ListItemDetail>();
        #endregion


        /// <summary>
        /// The action button stays visible only when the user has edit permission and region
        /// editing is enabled; otherwise it is collapsed and never wired.
        /// </summary>
        public DetailedItemViewer()
        {
            // Set up the application level value.
            App currApp = Application.Current as App;
            if (currApp != null)
                this.CurrentApplication = currApp;

            this.InitializeComponent();

            // Enable/disable the Action button based on whether it's supposed to do anything.
            if (this.CurrentApplication.UserHasListItemsEditPermission && CurrentApplication.IsHotSpotRegionEditEnabled)
            {
                // Set the button text appropriately
                switch (this.CurrentApplication.RenderMode)
                {
                    case HotSpotRenderMode.CircleOrImage:
                        this.ButtonAction.Content = "Move Hot Spot";
                        break;

                    case HotSpotRenderMode.DrawableRegion:
                        this.ButtonAction.Content = "Resize Region";
                        break;

                    case HotSpotRenderMode.DrawableLine:
                        this.ButtonAction.Content = "Resize Line";
                        break;

                    // Any render mode not listed above gets the generic label.
                    default:
                        this.ButtonAction.Content = "Move Shape";
                        break;
                }

                this.ButtonAction.Click += new RoutedEventHandler(ButtonAction_Click);
            }
            else
            {
                this.ButtonAction.Visibility = System.Windows.Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Setting DialogResult to true closes the window and tells the caller to start the edit
        /// action.
        /// </summary>
        void ButtonAction_Click(object sender, RoutedEventArgs e)
        {
            // Just close the form, but change the result for Action type, if in a mode that allows it.
            this.DialogResult = true;
        }

        /// <summary>
        /// Closes without setting DialogResult to true, so the caller does not treat this as the
        /// action.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // Close the form without any action.
            this.Close();
        }

    }
}
