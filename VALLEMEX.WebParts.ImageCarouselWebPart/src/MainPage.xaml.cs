/*
 * Main view of the carousel. It styles and sizes its border from WebPartProperties, places an
 * ImageCarousel between the left and right buttons, starts it, and forwards loading-dialog and
 * data calls to it. The carousel and the view's DataContext share one MainImageChange, bound once
 * the carousel has loaded. The static initialData keeps the last initial response, which later
 * filtering and any MainPage built afterwards work from; a carousel built before any response is
 * stored receives null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Windows.Threading;
using System.Windows.Browser;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    public partial class MainPage : UserControl
    {
        ImageCarousel _imageCarousel;
        public static XElement initialData;
        MainImageChange mic;
        private DispatcherTimer _doubleClickTimer;
        public MainPage()
        {            
            InitializeComponent();            
            this.border1.BorderThickness = new Thickness(Convert.ToDouble(WebPartProperties.WebPartBorderThickness));            
            // If ToColor yields no color, GetValueOrDefault falls back to the default Color, whose
            // channels are all zero.
            this.border1.BorderBrush = new SolidColorBrush((ExtensionMethods.ColorFromString.ToColor(WebPartProperties.WebPartBorderColor)).GetValueOrDefault());            
            this.border1.MinHeight = WebPartProperties.Height;
            this.border1.MinWidth = WebPartProperties.Width;            
            mic = new MainImageChange();            
            _imageCarousel = new ImageCarousel(initialData, mic);
            // The carousel gets the width left between the two arrow buttons; for example, 1000
            // minus two 50-wide buttons leaves 900.
            _imageCarousel.Width = WebPartProperties.Width - this.btnLeft.Width - this.btnRight.Width;
            this.Cover.Children.Insert(0, _imageCarousel);
            this.Cover.Width = WebPartProperties.Width - this.btnLeft.Width - this.btnRight.Width;
            _imageCarousel.Start();
            _doubleClickTimer = new DispatcherTimer();
            _doubleClickTimer.Interval = new TimeSpan(0,0,0,0,200);
            _doubleClickTimer.Tick += new EventHandler(_doubleClickTimer_Tick);            
            _imageCarousel.Loaded += new RoutedEventHandler(_imageCarousel_Loaded);
        }

        void _imageCarousel_Loaded(object sender, RoutedEventArgs e)
        {
            this.LayoutRoot.DataContext = mic;
            PopulateMainImageViewBox();

        }        

        public void CloseLoadingDialogue()
        {
            try
            {
                _imageCarousel.CloseLoadingDialogue();
            }
            catch { }
        }

        public void DisplayLoadingDialogue()
        {
            try
            {
                _imageCarousel.DisplayLoadingDialog();
            }
            catch { }
        }

        public void GetData(string sQuery)
        {
            _imageCarousel.GetData(sQuery);
        }

        public void GetFilteredData(string[] sFilters)
        {
            _imageCarousel.GetFilteredData(initialData,sFilters);
        }

        public void GetInitialData(XElement x)
        {
            // Stored before the carousel sees it, so GetFilteredData and any MainPage built later
            // use this response.
            initialData = x;
            _imageCarousel.GetInitialData(x);
            
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            _imageCarousel.moveIndex(-1);
        }

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            _imageCarousel.moveIndex(1);
        }

        /// <summary>
        /// Resolves a name such as "Red" through the matching static property of Colors. Failing
        /// that, it reads characters 1 to 6 as hex red, green and blue with full alpha; for
        /// example, "#FF8000" gives A 255, R 255, G 128, B 0. Any failure, including a string
        /// shorter than seven characters, gives Black.
        /// </summary>
        protected Color GetColorFromString(string colorString)
        {
            Type type = typeof(System.Windows.Media.Colors);
            
            object propValue = null;
            
            try
            {
                propValue = type.InvokeMember(colorString, System.Reflection.BindingFlags.GetProperty, null, null, null);
            }
            catch { }

            Color currentColor = new Color();

            if (propValue == null)
            {
                try
                {
                    currentColor = Color.FromArgb(Convert.ToByte(255), Convert.ToByte(colorString.Substring(1, 2), 16), Convert.ToByte(colorString.Substring(3, 2), 16), Convert.ToByte(colorString.Substring(5, 2), 16));
                }
                catch
                {
                    currentColor = Colors.Black;
                }
            }
            else
            {
                currentColor = (System.Windows.Media.Color)propValue;
            }

            return currentColor;
        }

        private void PopulateMainImageViewBox()
        {
            // The view box takes the web part height less 110 (for example, 600 gives 490) and the
            // full width.
            this.MainViewBox.Height = WebPartProperties.Height - 100 - 10;
            this.MainViewBox.Width = WebPartProperties.Width;
        }

        private void MainImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press while the 200 ms timer runs counts as a double click: the timer stops and
            // the image's source address opens in a new window. The cast assumes the press landed
            // on an Image whose source is a BitmapImage.
            if (_doubleClickTimer.IsEnabled)
            {
                _doubleClickTimer.Stop();
                string api = ((BitmapImage)((Image)e.OriginalSource).Source).UriSource.OriginalString;
                HtmlPage.Window.Navigate(new Uri(api), "_blank");
            }
            else
            {
                _doubleClickTimer.Start();            
            }
        }
        void _doubleClickTimer_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick ends the double-click window, so the next press counts as
            // a first press again.
            _doubleClickTimer.Stop();
        }
    }
}
