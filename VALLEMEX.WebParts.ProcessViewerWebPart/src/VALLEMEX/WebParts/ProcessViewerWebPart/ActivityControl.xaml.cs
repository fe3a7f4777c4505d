/*
 * Renders one activity tile of a process diagram in one of two ways: as a hotspot sized from a
 * rectangle string, or as an image tile whose description is wrapped and cut to fit. It then adds
 * an importance icon and raises Selected when the tile is clicked. When the activity has children,
 * it also builds a 40% scaled preview of the first child process group (background image, hotspots
 * and flow chart) in a popup. The popup opens on hover over Border2, and clicking it raises
 * ProcessSelected. Wrapping depends on the constructor setting textColor and maxWidth before
 * GetTextBlock and MoveDown read them.
 */
using VALLEMEX.UserControls;
using VALLEMEX.WebParts.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    public partial class ActivityControl : UserControl
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscriber does not
        /// throw.
        /// </summary>
        public event Action<ActivityListItem> Selected = a => { };
        public event Action<ActivityListItem> ProcessSelected = a => { };
        private readonly String id;
        /// <summary>
        /// Widest a description line may be; set only in the image branch and stays 0 for hotspot
        /// tiles. MoveDown reads it.
        /// </summary>
        private readonly double maxWidth;
        /// <summary>
        /// Read by GetTextBlock, so it must be assigned before the first text block is made;
        /// hotspot tiles keep white text.
        /// </summary>
        private Color textColor = Colors.White;

        public ActivityControl(ActivityListItem activity)
        {
            InitializeComponent();
            this.id = activity.ID;

            // A non-blank hotspot string picks hotspot mode; otherwise the tile is drawn from the
            // activity image.
            if (!String.IsNullOrWhiteSpace(activity.HotspotArea))
            {
                try
                {
                    // Size is the span between the two parsed points: a start of (10,20) and an
                    // end of (110,60) give a tile 100 wide and 40 high. Any parse or layout error
                    // is swallowed, and the tile keeps its default size and text.
                    var rpd = new RectPointData(activity.HotspotArea);

                    Width = rpd.EndPoint.X - rpd.StartPoint.X;
                    Height = rpd.EndPoint.Y - rpd.StartPoint.Y;

                    var tb = GetTextBlock();
                    tb.Text = activity.Description;
                    // A 0.1 font keeps the description practically invisible on the hotspot; the
                    // tooltip below carries the readable text.
                    tb.FontSize = 0.1;
                    tb.Width = this.Width;
                    tb.Height = this.Height;
                    if (!string.IsNullOrWhiteSpace(tb.Text))
                    {
                        ToolTip tooltip = new ToolTip();
                        tooltip.VerticalOffset = -30;
                        tooltip.Content = tb.Text;
                        ToolTipService.SetToolTip(Grid, tooltip);
                    }
                    StackPanel.Children.Add(tb);
                }
                catch {     }
            }
            else
            {
                Image.Source = activity.Image;
                Width = activity.ImageWidth;
                Height = activity.ImageHeight;


                // Leaves a 20 pixel allowance; an image 120 wide gives lines up to 100 wide.
                maxWidth = Width - 20;

                textColor = activity.TextColor;

                var tb = GetTextBlock();

                tb.Text = activity.Description;
                ToolTipService.SetToolTip(StackPanel, tb.Text);

                StackPanel.Children.Add(tb);

                // Allows at most three lines. Each MoveDown call moves trailing words to a new
                // line below, and a second pass runs only if the new line is still too wide and
                // has a space.
                if (tb.ActualWidth > maxWidth && tb.Text.Contains(' '))
                {
                    var result = MoveDown(tb);
                    if (result != null)
                    {
                        tb = result;
                        if (tb.ActualWidth > maxWidth && tb.Text.Contains(' '))
                        {
                            result = MoveDown(tb);
                            if (result != null)
                                tb = result;
                        }
                    }
                }

                // tb is now the last line; if it still overflows it is cut with an ellipsis.
                if (tb.ActualWidth > maxWidth)
                {
                    tb.Text += "...";
                    while (tb.ActualWidth > maxWidth)
                    {
                        try
                        {
                            // Each pass drops the three dots plus one character and adds the dots
                            // back, so the text shrinks by one character per pass. It stops once
                            // the text fits or only three characters remain.
                            if (tb.Text.Length >= 4)
                            {
                                tb.Text = tb.Text.Remove(tb.Text.Length - 4);
                                tb.Text += "...";
                            }
                            else
                            {
                                break;
                            }
                        }
                        catch {   }
                    }
                    ToolTipService.SetToolTip(StackPanel, activity.Description);
                }

            }

            // Only the three exact strings below get an icon; any other value leaves iconImage
            // empty.
            if (!String.IsNullOrEmpty(activity.ImportanceType))
            {
                try
                {
                    if (activity.ImportanceType == "Mandatory")
                    {
                        var bi3 = new BitmapImage(new Uri("Images/mandatory.png", UriKind.Relative));
                        iconImage.Source = bi3;
                        // The icon goes 30 from the right edge and is lifted by the height minus
                        // 20. A 120 by 60 tile gives a margin of (90, -40, 0, 0).
                        iconImage.Margin = new Thickness(this.Width - 30, Convert.ToDouble("-" + Convert.ToString(this.Height - 20)), 0, 0);
                        ToolTip tooltip = new ToolTip();
                        tooltip.Content = "Mandatory";
                        tooltip.HorizontalOffset = -40;
                        tooltip.VerticalOffset = -40;
                        ToolTipService.SetToolTip(iconImage, tooltip);
                    }
                    else if (activity.ImportanceType == "Mandatory If Applicable")
                    {
                        var bi3 = new BitmapImage(new Uri("Images/mandatory_if_applicable.png", UriKind.Relative));
                        iconImage.Source = bi3;
                        iconImage.Margin = new Thickness(this.Width - 30, Convert.ToDouble("-" + Convert.ToString(this.Height - 20)), 0, 0);
                        ToolTip tooltip = new ToolTip();
                        tooltip.Content = "Mandatory If Applicable";
                        tooltip.HorizontalOffset = -40;
                        tooltip.VerticalOffset = -40;
                        ToolTipService.SetToolTip(iconImage, tooltip);
                    }
                    else if (activity.ImportanceType == "Optional")
                    {
                        var bi3 = new BitmapImage(new Uri("Images/optional.png", UriKind.Relative));
                        iconImage.Source = bi3;
                        iconImage.Margin = new Thickness(this.Width - 30, Convert.ToDouble("-" + Convert.ToString(this.Height - 20)), 0, 0);
                        ToolTip tooltip = new ToolTip();
                        tooltip.Content = "Optional";
                        tooltip.HorizontalOffset = -40;
                        tooltip.VerticalOffset = -40;
                        ToolTipService.SetToolTip(iconImage, tooltip);
                    }

                }
                catch (Exception)
                {
                }
            }

            // Marks this tile orange and reports it; ClearSelection sets the border back to
            // transparent.
            Grid.MouseLeftButtonDown += (s, e) =>
            {
                Border1.BorderBrush = new SolidColorBrush(Colors.Orange);
                Selected(activity);
            };

            // Only activities with children get the Border2 hover target and the process preview
            // popup.
            if (activity.ChildItems.Count() > 0)
            {
                Border2.Visibility = System.Windows.Visibility.Visible;

                // Sorts children by Order and groups them by Process, then keeps the first group:
                // the process holding the lowest-ordered child. The guard above means First has at
                // least one item.
                var bgActivity = activity.ChildItems.OrderBy(a => ((ActivityListItem)a).Order).GroupBy(a => ((ActivityListItem)a).Process).First();

                // A null BackgroundImage also passes this test, which is why the empty check
                // follows.
                var firstChidActivityWithImage = (ActivityListItem)activity.ChildItems.FirstOrDefault(i => ((ActivityListItem)i).BackgroundImage != "");

                var backgroundImage = new Image();

                if (firstChidActivityWithImage != null)
                {
                    String imgURL = firstChidActivityWithImage.BackgroundImage;

                    if (!String.IsNullOrEmpty(firstChidActivityWithImage.BackgroundImage))
                    {
                        if (imgURL != "")
                        {
                            try
                            {
                                Uri pageUri = new UriBuilder(WebPartProperties.WebPartWebURL).Uri;
                                Uri imageUri = new UriBuilder(imgURL).Uri;

                                if (pageUri.IsAbsoluteUri)
                                {
                                    if (pageUri.Host == imageUri.Host)
                                    {
                                        if (pageUri.Scheme == "https")
                                        {
                                            if (imageUri.IsAbsoluteUri)
                                            {
                                                if (imageUri.Scheme == "http")
                                                {
                                                    imgURL = new UriBuilder("https", imageUri.Host, pageUri.Port, imageUri.AbsolutePath).ToString();
                                                }
                                            }
                                        }
                                        else if (pageUri.Scheme == "http")
                                        {
                                            if (imageUri.IsAbsoluteUri)
                                            {
                                                if (imageUri.Scheme == "https")
                                                {
                                                    imgURL = new UriBuilder("http", imageUri.Host, pageUri.Port, imageUri.AbsolutePath).ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            catch (Exception)
                            {

                            }


                            BitmapImage bi3;

                            // Strings that start with "htt" are taken as absolute. Anything else
                            // is joined to the web URL, so "Images/bg.png" becomes the web URL
                            // plus "/Images/bg.png".
                            if (!String.IsNullOrEmpty(imgURL) && imgURL.ToLower().StartsWith("htt"))
                            {
                                bi3 = new BitmapImage(new Uri(imgURL, UriKind.Absolute));
                            }
                            else
                            {
                                bi3 = new BitmapImage(new Uri(WebPartProperties.WebPartWebURL + "/" + imgURL, UriKind.Absolute));
                            }

                            bi3.CreateOptions = BitmapCreateOptions.None;

                            backgroundImage.Source = bi3;
                        }
                        else
                        {
                            backgroundImage.Source = null;
                        }

                    }
                }

                // Shows the background at its natural size, anchored top-left, behind the chart.
                var backgroundViewBox = new Viewbox();

                backgroundViewBox.HorizontalAlignment = HorizontalAlignment.Left;
                backgroundViewBox.VerticalAlignment = VerticalAlignment.Top;
                backgroundViewBox.Child = backgroundImage;
                backgroundViewBox.Stretch = Stretch.None;


                // Both controls get the same key (activity ID plus process name) and the same
                // child items. Hit testing is off, so clicks reach popupBorder instead.
                var processControl = new ProcessControl(activity.ID + bgActivity.Key, bgActivity.Select(i => (FlowChartListItem)i)) { Margin = new Thickness(15) };
                var hotspotControl = new HotspotControl(activity.ID + bgActivity.Key, bgActivity.Select(i => (FlowChartListItem)i)) { Margin = new Thickness(15) };

                processControl.IsHitTestVisible = false;
                hotspotControl.IsHitTestVisible = false;

                var popupContentGrid = new Grid();

                Image image = new Image();
                image.Source = new BitmapImage(new Uri("Images/process.png", UriKind.Relative));

                var imageBorder = new Border()
                {
                    Background = new SolidColorBrush(Colors.White),
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                    Child = image
                };

                // The background is added only when a source was set above, so it cannot cover the
                // chart with an empty image.
                if (backgroundImage.Source != null)
                {
                    popupContentGrid.Children.Add(backgroundViewBox);
                }

                // Children added later draw on top: background, then hotspots, then the flow
                // chart, then the process icon.
                popupContentGrid.Children.Add(hotspotControl);
                popupContentGrid.Children.Add(processControl);
                popupContentGrid.Children.Add(imageBorder);

                // The 0.4 scale here must match the 0.4 factor used when placing the popup on
                // hover.
                var popupBorder = new Border()
                {
                    BorderBrush = new SolidColorBrush(Colors.Black),
                    BorderThickness = new Thickness(1),
                    Background = new SolidColorBrush(Colors.LightGray) { Opacity = 0.9 },
                    Cursor = Cursors.Hand,
                    Child = popupContentGrid,
                    RenderTransform = new ScaleTransform() { ScaleX = 0.4, ScaleY = 0.4 }
                };

                // Clicking the preview selects the child process; leaving it closes the popup.
                popupBorder.MouseLeftButtonDown += (s, e) => SelectProcess(activity, e);
                popupBorder.MouseLeave += (s, e) => Popup.IsOpen = false;

                Popup.Child = popupBorder;

                // Three children means the description wrapped to three lines, so the panel aligns
                // to the top to fit them.
                if (StackPanel.Children.Count == 3)
                    StackPanel.VerticalAlignment = VerticalAlignment.Top;

                Border2.MouseEnter += (s, e) =>
                {
                    Popup.Opened += new EventHandler(Popup_Opened);

                    Popup.IsOpen = true;

                    var border = (Border)Popup.Child;
                    // Measuring with unlimited space gives the preview's natural size; times 0.4
                    // that is the size actually drawn.
                    border.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                    var desiredSize = border.DesiredSize;


                    double width = border.DesiredSize.Width * .4;
                    double height = border.DesiredSize.Height * .4;

                    double margin = 15;

                    Point mousePosition = e.GetPosition(null);

                    // Moves the popup back inside the web part when it would overflow. With width
                    // 800, mouse X 700 and popup width 200, the offset is 800-700-200-15 = -115.
                    if (mousePosition.X + width > WebPartProperties.Width)
                    {
                        Popup.HorizontalOffset = WebPartProperties.Width - mousePosition.X - width - margin;
                    }

                    if (mousePosition.Y + height > WebPartProperties.Height)
                    {
                        Popup.VerticalOffset = WebPartProperties.Height - mousePosition.Y - height - margin;
                    }
                };
            }
        }

        /// <summary>
        /// Turns the stored background URL into a relative URI from its absolute path, without
        /// scheme or host. It returns null for an empty value or for any parse error, for example a
        /// string that is not an absolute URI.
        /// </summary>
        private BitmapImage SetBackgroundImage(ActivityListItem firstChildActivityWithImage)
        {
            try
            {
                if (!String.IsNullOrEmpty(firstChildActivityWithImage.BackgroundImage))
                {
                    Uri uri = new Uri(firstChildActivityWithImage.BackgroundImage);
                    return new BitmapImage(new Uri(uri.AbsolutePath, UriKind.Relative)) { CreateOptions = BitmapCreateOptions.None };
                }
                return null;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Undoes the orange selection border and hides the element named Brush by setting its
        /// opacity to 0.
        /// </summary>
        public void ClearSelection()
        {
            Border1.BorderBrush = new SolidColorBrush(Colors.Transparent);
            Brush.Opacity = 0;
        }

        private void SelectProcess(ActivityListItem process, MouseButtonEventArgs e)
        {
            // Marking the click handled stops it from bubbling to ancestor handlers before
            // ProcessSelected is raised.
            e.Handled = true;
            ClearSelection();
            ProcessSelected(process);
        }

        /// <summary>
        /// Moves trailing words from t1 into a new block one at a time, each in front of the words
        /// already moved, until t1 fits or has no space. "Approve purchase order" with room for
        /// "Approve purchase" leaves t2 as "order". A space at the very end is trimmed without
        /// moving anything.
        /// </summary>
        private TextBlock MoveDown(TextBlock t1)
        {
            TextBlock t2 = GetTextBlock();

            while (t1.ActualWidth > maxWidth && t1.Text.Contains(' '))
            {
                var pos = t1.Text.LastIndexOf(' ');

                if (pos == (t1.Text.Length - 1))
                {
                    t1.Text = t1.Text.Remove(pos);
                }
                else
                {
                    t2.Text = t1.Text.Substring(pos + 1) + (!string.IsNullOrEmpty(t2.Text) ? " " + t2.Text : string.Empty);
                    t1.Text = t1.Text.Remove(pos);
                }
            }
            // If one word alone is still too wide, t2 is not added and null is returned; the words
            // already moved stay removed from t1.
            if (t1.ActualWidth > maxWidth)
                return null;
            else
                StackPanel.Children.Add(t2);
            return t2;
        }

        /// <summary>
        /// Every description line uses the same 10-point font, a 13 pixel height and the current
        /// textColor.
        /// </summary>
        private TextBlock GetTextBlock()
        {
            var tb = new TextBlock();

            tb.Foreground = new SolidColorBrush(textColor);
            tb.FontSize = 10;
            tb.Height = 13;
            tb.TextAlignment = TextAlignment.Left;
            return tb;
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            Popup popup = (Popup)sender;
        }
    }
}
