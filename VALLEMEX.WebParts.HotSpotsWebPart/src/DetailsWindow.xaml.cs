/*
 * Shows an annotation's details in a child window: a description, thumbnails downloaded from
 * attachment URLs, and Action and Close buttons. The Action button's label and visibility depend
 * on the application's edit permission, edit setting and render mode. Each thumbnail carries its
 * source URL in its Tag, so selecting it opens that URL. The caller reads DialogResult after
 * closing: true from Action, false from Close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
	/// <summary>
	/// Presents a popup for the user to view, manipulate, or add more information about the selected annotation.
	/// </summary>
	public partial class DetailsWindow : ChildWindow
	{
		#region Private Properties

		/// <summary>
		/// List of images to display.
		/// </summary>
		private ObservableCollection<Viewbox> _images;

        private App CurrentApplication;

		#endregion

		/// <summary>
		/// Write-only, and it goes straight into the TextDescription control.
		/// </summary>
		internal string Description { set { this.TextDescription.Text = value; } }

        internal XElement ImageUrls 
        { 
            set 
            {
                // An element with no children leaves the list untouched. Children not named
                // Attachment still make the list visible but add nothing to it.
                if (value.HasElements)
                {
                    _images = new ObservableCollection<Viewbox>();
                    this.ImageList.ItemsSource = _images;
                    this.ImageList.Visibility = Visibility.Visible;

                    foreach (var attachment in value.Elements("Attachment"))
                    {
                        // Each attachment gets its own WebClient, so downloads run in parallel and
                        // thumbnails appear in the order they finish, not in document order.
                        WebClient webClient = new WebClient();
                        webClient.OpenReadCompleted += (sender,eventArgs) => {
                                // A failed or cancelled download is dropped without any
                                // placeholder.
                                if (eventArgs.Error != null || eventArgs.Cancelled)
                                    return;
                                StreamResourceInfo sri = new StreamResourceInfo(eventArgs.Result, null);
                                BitmapImage bmp = new BitmapImage();
                                bmp.SetSource(sri.Stream);
                                Image img = new Image()
                                {
                                    Source = bmp
                                };
                                // Uniform stretch fits each image into a 100 by 100 box and keeps
                                // its aspect ratio, so a 400x200 picture shows as 100x50.
                                Viewbox viewbox = new Viewbox()
                                {
                                    Height = 100,
                                    Width = 100,
                                    StretchDirection = StretchDirection.Both,
                                    Stretch = System.Windows.Media.Stretch.Uniform,
                                    Tag = eventArgs.UserState,
                                    Child = img
                                };
                                this._images.Add(viewbox);
                            };
                        // The URL goes in as user state, comes back as UserState and becomes the
                        // Viewbox Tag read by ImageList_SelectionChanged. The Value must be an
                        // absolute URI string for new Uri.
                        webClient.OpenReadAsync(new Uri(attachment.Value), attachment.Value);
                    }
                }
            }
        }

		#region Constructor

		public DetailsWindow()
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
                    // Only CircleOrImage and DrawableRegion set a label. Any other render mode
                    // keeps the content from markup but still shows the button and wires its
                    // click.
                    case HotSpotRenderMode.CircleOrImage:
                        this.ButtonAction.Content = "Move Hot Spot";
                        break;

                    case HotSpotRenderMode.DrawableRegion:
                        if (this.CurrentApplication.IsHotSpotRegionEditEnabled)
                            this.ButtonAction.Content = "Resize Region";
                        else
                            this.ButtonAction.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                }

                this.ButtonAction.Click += new RoutedEventHandler(ButtonAction_Click);
            }
            else
            {
                this.ButtonAction.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Close and thumbnail selection are wired for every user, after InitializeComponent
            // has created the controls.
            this.ButtonClose.Click += new RoutedEventHandler(ButtonClose_Click);
            this.ImageList.SelectionChanged += new SelectionChangedEventHandler(ImageList_SelectionChanged);
		}

		#endregion

        private void ImageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Navigate to url of the Viewbox that fired the selected event
            Viewbox viewbox = this.ImageList.SelectedItem as Viewbox;
            if (viewbox == null)
                return;
            string url = Convert.ToString(viewbox.Tag);
            Uri uri;
            // Only an absolute URI in the Tag is followed. Anything else is ignored without
            // feedback.
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                // _blank opens the attachment in a new browser window and leaves the hosting page
                // in place.
                HtmlPage.Window.Navigate(uri, "_blank");
            }
        }

        /// <summary>
        /// Setting DialogResult closes the ChildWindow, and true lets the caller tell Action apart
        /// from Close.
        /// </summary>
        void ButtonAction_Click(object sender, RoutedEventArgs e)
        {
            // Just close the form, but change the result for Action type, if in a mode that allows it.
            this.DialogResult = true;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // Close the form without any action.
            this.DialogResult = false;
        }
	}
}
