/*
 * Downloads a background image and draws one element per row of an XML result set over it on
 * TransformCanvas. A row becomes a pin or image panel, a rectangle or polygon region, or a
 * polyline. Each element is named by the row's ID column value, and each label panel by "Label"
 * plus that ID, so later build, show and hide calls find and reuse them. Zoom works through
 * ScaleTransform and TranslateTransform, driven by the wheel, the plus and minus buttons with a
 * two-second hold timer, and the zoom text box, while pan shifts the canvas's Canvas.Left and Top.
 * Editing is a chain of mouse handlers: the Begin... overrides detach the pan handlers and attach
 * drawing handlers, with the panel in _selectedHotSpot and _isMouseCapture marking an edit in
 * progress. The finishing click or a key press detaches them again and calls AddEventHandlers; a
 * finished edit writes the new values into a parsed copy of the row from the panel's Tag and sends
 * it in an Items element through BeginUpdateListItems.
 */
namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using System.Xml.Linq;
    using System.Net;
    using System.Linq;
    using System.Threading;
    using System.Windows.Resources;
    using ImageTools.Controls;
    using VALLEMEX.WebParts.ExtensionMethods;


    /// <summary>
    /// Renders image map hotspots based on SharePoint data list content.
    /// </summary>
    public partial class ImageMap : MapControlBase
    {
        /// <summary>
        /// Last left-click point in TransformCanvas coordinates. The pan handler uses it as the
        /// grab point, BeginHotSpotMove moves the panel there, EndHotSpotMove saves it as the new X
        /// and Y, and the region and line editors use it as the first vertex or the rectangle
        /// origin.
        /// </summary>
        private Point _clickPosition;

        /// <summary>
        /// Panel being moved or redrawn. The move, resize and key handlers read it, and every
        /// finishing or cancelling path sets it back to null.
        /// </summary>
        private StackPanel _selectedHotSpot;

        /// <summary>
        /// Topmost ancestor reached from the edited panel by walking Parent. It receives the key
        /// handler that cancels a region or line redraw, and is kept so the finishing click can
        /// detach that same handler.
        /// </summary>
        private FrameworkElement _keyRoot;

        /// <summary>
        /// Panels built since the last ClearDataPoints, which creates the list when it is still
        /// null; the pin, region and line builders append to it.
        /// </summary>
        private List<StackPanel> _hotSpots;

        /// <summary>
        /// Toggled by each left press on TransformCanvas; while true the coordinate readout keeps
        /// the clicked position instead of following the pointer.
        /// </summary>
        private bool _isMouseLeftButonClicked;

        /// <summary>
        /// Display name of the entry chosen in cmbInternalWorlds, used as the key into
        /// _imageMapUrls and _imageMapAssets. It stays empty when only one image map is configured,
        /// so no asset filter applies then.
        /// </summary>
        private string selectedWorld = string.Empty;

        /// <summary>
        /// Display name to image URL, filled by FillComboInternalWorlds from the two- and
        /// three-part entries and from bare URLs.
        /// </summary>
        private Dictionary<string, string> _imageMapUrls;

        /// <summary>
        /// Display name to asset string, filled only from three-part entries; LoadMapReadCompleted
        /// filters rows by it.
        /// </summary>
        private Dictionary<string, string> _imageMapAssets;

        /// <summary>
        /// Lowest zoom scale accepted, 0.05, which the zoom text box reads as 5%.
        /// </summary>
        private double _minimum = 0.05;

        /// <summary>
        /// Highest zoom scale, 4.0, or 400% in the zoom text box.
        /// </summary>
        private double _maximum = 4.0;

        /// <summary>
        /// Step for the plus and minus buttons; the wheel uses its own step of sign/10, which is
        /// also 0.1.
        /// </summary>
        private double _smallChange = 0.1;

        /// <summary>
        /// Current scale. 0.0 means no zoom has been applied yet, and SetMapCenterPointAndZoom
        /// treats both 0.0 and 2.0 as a reason to start again from the configured MapZoomLevel.
        /// </summary>
        private double currentZoomLevel;

        /// <summary>
        /// Hold timer for the zoom buttons. The constructor gives it a two-second interval, so
        /// keeping a button pressed that long runs Tick_Plus or Tick_Minus.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer myDispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// One-shot 300 ms timer started by a vertex click while a polygon or line is being drawn.
        /// </summary>
        private System.Threading.Timer dblClickTimer;

        /// <summary>
        /// Built once in the constructor and passed to each new dblClickTimer.
        /// </summary>
        private TimerCallback dblClickDelegate;

        /// <summary>
        /// True from a vertex click until the 300 ms timer fires; a second click while it is true
        /// ends the drawing.
        /// </summary>
        private bool dblClickFlag;



        /// <summary>
        /// Initializes a new instance of the <see cref="ImageMap"/> class.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public ImageMap(IDictionary<string, string> properties)
            : base(properties)
        {
            // Must run first, because every named element used below is created by it.
            InitializeComponent();

            this.dblClickFlag = false;
            this.dblClickDelegate = new TimerCallback(this.ResetDblClickFlag);

            // The TimeSpan arguments are days, hours, minutes and seconds, so the interval is two
            // seconds.
            this.myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 2);

            // With no ImageMap entries, the world selector and both dictionaries are never set up
            // and no image is loaded from here.
            if (this.CurrentApplication.ImageMap.Count > 0)
            {
                FillComboInternalWorlds();
            }

            // Attaches the pan, coordinate readout and wheel handlers to TransformCanvas and
            // LayoutRoot.
            this.AddEventHandlers();

            // ShowColorPicker adds the picker to LayoutRoot even when the setting hides it, so its
            // Visibility alone decides whether it shows.
            ShowColorPicker();

            if (this.CurrentApplication.ShowCoordinates)
            {
                coOrdBorder.Visibility = Visibility.Visible;
                // A left margin of Width minus 170 pushes the coordinate box toward the right
                // edge; a control 800 wide gives a margin of 630.
                coOrdBorder.Margin = new Thickness(this.Width - 170, 0, 0, 0);
            }

            //Set the border values
            var borderColor = this.CurrentApplication.WebPartBorderColor.ToLower().ToColor().GetValueOrDefault();
            // ToColor yields a nullable Color, and GetValueOrDefault turns an unparsable border
            // color into the default Color value.
            this.LayoutRootBorder.BorderThickness = new Thickness(Convert.ToDouble(this.CurrentApplication.WebPartBorderThickness));
            this.LayoutRootBorder.BorderBrush = new SolidColorBrush(borderColor);
            this.LayoutRootBorder.Padding = new Thickness(0, 0, 0, 0);

            // Scroller height removes both border edges and the banner with its bottom margin: for
            // Height 600, thickness 2 and a banner 30 high with margin 5, it is 600 − 4 − 35 =
            // 561.
            this.CanvasScroller.Height = this.Height - (Convert.ToDouble(this.CurrentApplication.WebPartBorderThickness) * 2) - (this.Banner.Height + this.Banner.Margin.Bottom);
            // Width removes only the two border edges, and the banner is then given the same
            // width.
            this.CanvasScroller.Width = this.Width - (Convert.ToDouble(this.CurrentApplication.WebPartBorderThickness) * 2);
            this.Banner.Width = this.CanvasScroller.Width;
        }


        /// <summary>
        /// Called again after each region or line edit to restore the pan handlers that the redraw
        /// sequences detach. Each handler is detached first, so none is attached twice.
        /// </summary>
        private void AddEventHandlers()
        {
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownPan;
            this.TransformCanvas.MouseLeftButtonDown -= LayoutRoot_MouseLeftButtonDown;
            this.TransformCanvas.MouseLeftButtonUp -= TransformCanvas_MouseLeftButtonUpPan;
            this.TransformCanvas.MouseWheel -= TransformCanvas_MouseWheel;
            this.LayoutRoot.MouseMove -= LayoutRoot_MouseMove;
            // Pan is attached ahead of the coordinate toggle, so on one press the pan grab point
            // is recorded first.
            this.TransformCanvas.MouseLeftButtonDown += TransformCanvas_MouseLeftButtonDownPan;
            this.TransformCanvas.MouseLeftButtonDown += LayoutRoot_MouseLeftButtonDown;
            this.TransformCanvas.MouseLeftButtonUp += TransformCanvas_MouseLeftButtonUpPan;
            this.TransformCanvas.MouseWheel += TransformCanvas_MouseWheel;
            this.LayoutRoot.MouseMove += LayoutRoot_MouseMove;
        }


        #region Image behaviour

        /// <summary>
        /// Each notch moves the scale by 0.1 in the wheel's direction, whatever the Delta size, and
        /// only while the result stays within _minimum and _maximum. Rounding to two decimals keeps
        /// repeated tenths from drifting. From 1.0 a wheel-up gives 1.1; from 0.1 a wheel-down
        /// would give 0.0 and is ignored.
        /// </summary>
        private void TransformCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marks the event handled so it does not bubble on to parent elements.
            e.Handled = true;
            double sign = Math.Sign(e.Delta);
            if (Math.Round(this.currentZoomLevel, 2) + (sign / 10) >= this._minimum && Math.Round(this.currentZoomLevel, 2) + (sign / 10) <= this._maximum)
            {
                this.currentZoomLevel = Math.Round(this.currentZoomLevel, 2) + (sign / 10);
                Zoom(new Point(ActualWidth / 2, ActualHeight / 2), Math.Round(this.currentZoomLevel, 2));
            }

        }

        /// <summary>
        /// Attached to TransformCanvas by AddEventHandlers. It shows the click position rounded to
        /// whole units, such as "X : 120 Y : 45", then toggles. The first press captures the mouse
        /// on LayoutRoot and detaches the move readout, so the clicked value stays; the next press
        /// releases capture and resumes following the pointer.
        /// </summary>
        void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.CoOrdText.Text = "X : " + Math.Round(e.GetPosition(this.TransformCanvas).X) + " Y : " + Math.Round(e.GetPosition(this.TransformCanvas).Y);
            if (!this._isMouseLeftButonClicked)
            {
                this.LayoutRoot.CaptureMouse();
                this._isMouseLeftButonClicked = true;
                this.LayoutRoot.MouseMove -= LayoutRoot_MouseMove;
            }
            else
            {
                this.LayoutRoot.ReleaseMouseCapture();
                this._isMouseLeftButonClicked = false;
                this.LayoutRoot.MouseMove += LayoutRoot_MouseMove;
            }
        }

        /// <summary>
        /// Live coordinate readout in TransformCanvas units; it is detached while a clicked
        /// position is being held.
        /// </summary>
        void LayoutRoot_MouseMove(object sender, MouseEventArgs e)
        {
            this.CoOrdText.Text = "X : " + Math.Round(e.GetPosition(this.TransformCanvas).X) + " Y : " + Math.Round(e.GetPosition(this.TransformCanvas).Y);
        }
        #endregion


        #region Override methods
        /// <summary>
        /// Fills the magnitude ComboBox.
        /// </summary>
        protected override void FillMagnitudeComboBox()
        {

            // The size selector is offered in every render mode except DrawableRegion; in that
            // mode nothing here runs and no size column is selected.
            if (this.CurrentApplication.RenderMode != HotSpotRenderMode.DrawableRegion)
            {
                this.cmbSize.Visibility = Visibility.Visible;
                this.txtSize.Visibility = Visibility.Visible;

                this.cmbSize.ItemsSource = _MapHotSpotMagnitudeColumns;
                if (this.cmbSize.Items.Count > 0)
                {
                    this.cmbSize.SelectedIndex = 0;

                    string longestString = string.Empty;

                    // Finds the longest item text; the first of several equal lengths wins.
                    foreach (object item in this.cmbSize.Items)
                    {
                        if (item.ToString().Length > longestString.Length)
                            longestString = item.ToString();
                    }

                    // Width is the ActualWidth of a new TextBlock holding that text, plus 35.
                    this.cmbSize.Width = new TextBlock { Text = longestString }.ActualWidth + 35;

                    // Maps the first display name to the field's internal Name through ViewFields;
                    // First throws if no field has that DisplayName.
                    this._selectedMapHotSpotMagnitudeColumnName = this._resultSet.Element("ViewFields").Elements().First(s1 => s1.Attribute("DisplayName").Value == this._MapHotSpotMagnitudeColumns[0]).Attribute("Name").Value;

                    // Attached after SelectedIndex is set, so the initial selection does not
                    // trigger a redraw.
                    this.cmbSize.SelectionChanged += new SelectionChangedEventHandler(this.cmbSize_SelectionChanged);
                }
            }
        }

        /// <summary>
        /// Resolves the internal column for the chosen display name. It then passes the rows to
        /// UpdateVisibleDataPoints, narrowed to _filterIds when a query-string filter is set.
        /// </summary>
        private void cmbSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IEnumerable<XElement> dataPointElements;
            if (this._resultSet.Descendants("Item") == null) return;
            string value = (string)this.cmbSize.SelectedItem;
            this._selectedMapHotSpotMagnitudeColumnName = this._resultSet.Element("ViewFields").Elements().First(s1 => s1.Attribute("DisplayName").Value == value).Attribute("Name").Value;
            // Filter resultSet if this WebPart uses query string filter.
            if (this._filterIds != null)
                dataPointElements = this._resultSet.Descendants("Item").Where(row => this._filterIds.Contains(row.Attribute(this.CurrentApplication.IDColumnName).Value));
            else dataPointElements = this._resultSet.Descendants("Item");
            UpdateVisibleDataPoints(dataPointElements);
        }



        /// <summary>
        /// Fills the status ComboBox.
        /// </summary>
        protected override void FillStatusComboBox()
        {
            // Unlike the size selector, the status selector is shown in every render mode.
            cmbColor.Visibility = Visibility.Visible;
            txtColor.Visibility = Visibility.Visible;

            cmbColor.ItemsSource = this._MapHotSpotStatusColumnName;
            if (cmbColor.Items.Count > 0)
            {
                cmbColor.SelectedIndex = 0;

                string longestString = string.Empty;

                foreach (object item in cmbColor.Items)
                {
                    if (item.ToString().Length > longestString.Length)
                        longestString = item.ToString();
                }

                cmbColor.Width = new TextBlock { Text = longestString }.ActualWidth + 35;

                // Same DisplayName to Name lookup as for size. The chosen Name is the attribute
                // the region and line builders read from each row to pick its status color.
                this._selectedMapHotSpotStatusColumnName = this._resultSet.Element("ViewFields").Elements().First(s1 => s1.Attribute("DisplayName").Value == _MapHotSpotStatusColumnName[0]).Attribute("Name").Value;

                // Attached after the initial selection, as for the size selector.
                cmbColor.SelectionChanged += new SelectionChangedEventHandler(cmbColor_SelectionChanged);
            }
        }

        /// <summary>
        /// Same flow as cmbSize_SelectionChanged, applied to the status column.
        /// </summary>
        private void cmbColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IEnumerable<XElement> dataPointElements;
            if (this._resultSet.Descendants("Item") == null) return;
            string value = (string)cmbColor.SelectedItem;
            this._selectedMapHotSpotStatusColumnName = this._resultSet.Element("ViewFields").Elements().First(s1 => s1.Attribute("DisplayName").Value == value).Attribute("Name").Value;
            // Filter resultSet if this WebPart uses query string filter.
            if (this._filterIds != null)
                dataPointElements = this._resultSet.Descendants("Item").Where(row => this._filterIds.Contains(row.Attribute(this.CurrentApplication.IDColumnName).Value));
            else dataPointElements = this._resultSet.Descendants("Item");
            UpdateVisibleDataPoints(dataPointElements);
        }



        /// <summary>
        /// Fills the overlays com box.
        /// </summary>
        protected override void FillOverlaysComBox()
        {
        }

        /// <summary>
        /// Shows the color picker.
        /// </summary>
        protected override void ShowColorPicker()
        {
            // The picker is added to LayoutRoot whether it is shown or collapsed.
            this.ColorPickerTool.Visibility = this.CurrentApplication.ShowColorPicker ? Visibility.Visible : Visibility.Collapsed;
            this.LayoutRoot.Children.Add(this.ColorPickerTool);
            // Centers the picker: a control 800 × 600 and a picker 200 × 150 give left 300 and top
            // 225.
            Canvas.SetLeft(this.ColorPickerTool, (this.Width / 2) - (this.ColorPickerTool.Width / 2));
            Canvas.SetTop(this.ColorPickerTool, (this.Height / 2) - (this.ColorPickerTool.Height / 2));
            // Z-index 99 places the picker above LayoutRoot children with a lower z-index; the
            // hover flyout uses the same level.
            Canvas.SetZIndex(this.ColorPickerTool, 99);
        }

        /// <summary>
        /// Starts an asynchronous download with a new WebClient. The image is applied later in
        /// LoadMapReadCompleted, so nothing here waits for it; a malformed URL makes the Uri
        /// constructor throw at once.
        /// </summary>
        private void BeginLoadMap(string imageMapUrl)
        {
            WebClient client = new WebClient();
            client.OpenReadCompleted += new OpenReadCompletedEventHandler(LoadMapReadCompleted);
            client.OpenReadAsync(new Uri(imageMapUrl));
        }

        /// <summary>
        /// Each ImageMap entry is read as "url", "url;name" or "url;name;asset". The display name
        /// keys both dictionaries, so two entries with the same name make Dictionary.Add throw.
        /// Entries with any other part count, or with an empty part, are skipped.
        /// </summary>
        private void FillComboInternalWorlds()
        {
            List<string> worldsList = new List<string>();
            List<string> seperatedValues;
            this._imageMapAssets = new Dictionary<string, string>();
            this._imageMapUrls = new Dictionary<string, string>();

            foreach (string s in this.CurrentApplication.ImageMap)
            {
                seperatedValues = ParseTokenString(s, ';');
                // With exactly one entry, its first part is loaded at once and no selector is
                // shown; the dictionaries stay empty.
                if (this.CurrentApplication.ImageMap.Count == 1)
                {
                    BeginLoadMap(seperatedValues.ElementAt(0));
                    return;
                }
                else if (seperatedValues.Count() == 1 && !string.IsNullOrEmpty(seperatedValues.ElementAt(0)))
                {
                    // A bare URL is named after its text past the last '/', so "/maps/floor1.png"
                    // becomes "floor1.png".
                    worldsList.Add(seperatedValues.ElementAt(0).Substring(seperatedValues.ElementAt(0).LastIndexOf('/') + 1));
                    this._imageMapUrls.Add(seperatedValues.ElementAt(0).Substring(seperatedValues.ElementAt(0).LastIndexOf('/') + 1), seperatedValues.ElementAt(0));
                }
                else if (seperatedValues.Count() == 2 && !string.IsNullOrEmpty(seperatedValues.ElementAt(0)) && !string.IsNullOrEmpty(seperatedValues.ElementAt(1)))
                {
                    // For "url;name", the name is shown in the selector and maps to the URL.
                    worldsList.Add(seperatedValues.ElementAt(1));
                    this._imageMapUrls.Add(seperatedValues.ElementAt(1), seperatedValues.ElementAt(0));
                }
                else if (seperatedValues.Count() == 3 && !string.IsNullOrEmpty(seperatedValues.ElementAt(0)) && !string.IsNullOrEmpty(seperatedValues.ElementAt(1)) && !string.IsNullOrEmpty(seperatedValues.ElementAt(2)))
                {
                    // A three-part entry also records its asset, which LoadMapReadCompleted uses
                    // to decide which rows belong to this world.
                    worldsList.Add(seperatedValues.ElementAt(1));
                    this._imageMapUrls.Add(seperatedValues.ElementAt(1), seperatedValues.ElementAt(0));
                    this._imageMapAssets.Add(seperatedValues.ElementAt(1), seperatedValues.ElementAt(2));
                }
            }

            if (worldsList.Count > 0)
            {
                cmbInternalWorlds.Visibility = Visibility.Visible;
                // Adding Event Handler After Setting Visibility = To make sure Visibility get updated only 1st time
                cmbInternalWorlds.SelectionChanged += new SelectionChangedEventHandler(cmbInternalWorlds_SelectionChanged);
                // The handler is already attached, so setting the source and index 0 fires
                // SelectionChanged, and that loads the first image.
                cmbInternalWorlds.ItemsSource = worldsList;
                cmbInternalWorlds.SelectedIndex = 0;

                string longestString = string.Empty;

                foreach (object item in cmbInternalWorlds.Items)
                {
                    if (item.ToString().Length > longestString.Length)
                        longestString = item.ToString();
                }

                cmbInternalWorlds.Width = new TextBlock { Text = longestString }.ActualWidth + 35;
            }
        }

        /// <summary>
        /// Splits on the token and drops empty pieces: "a;;b;" gives "a" and "b", and null or empty
        /// input gives an empty list. So "url;;asset" counts as two parts and is read as url and
        /// name.
        /// </summary>
        private List<string> ParseTokenString(string value, char token)
        {
            List<string> retval = new List<string>();
            if (!string.IsNullOrEmpty(value))
            {
                string[] splits = value.Split(token);
                foreach (string s in splits)
                {
                    if (!string.IsNullOrEmpty(s)) retval.Add(s);
                }
            }
            return retval;
        }

        /// <summary>
        /// Loads the image for the chosen world and resets the view to its origin.
        /// </summary>
        private void cmbInternalWorlds_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.selectedWorld = (string)cmbInternalWorlds.SelectedItem;
            // The index decides how assets match in LoadMapReadCompleted: index 0 matches by
            // substring, any other index by equality.
            this._selectedInternalWorldIndex = cmbInternalWorlds.SelectedIndex;
            if (this._imageMapUrls.ContainsKey(this.selectedWorld))
            {
                BeginLoadMap(this._imageMapUrls[this.selectedWorld]);
                // Resets the readout to 100% and the level to 0.0, the value
                // SetMapCenterPointAndZoom treats as a fresh start; the scale transform itself is
                // not touched here.
                txtZoom.Text = "100%";
                this.currentZoomLevel = 0.0;
                this.CanvasScroller.ScrollToTop();
                this.CanvasScroller.ScrollToLeft();
            }
        }

        private void LoadMapReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // On failure the error text is rethrown as a plain Exception from the completion
            // callback.
            if (e.Error == null)
            {
                // Wraps the downloaded stream with no content type so BitmapImage can read it.
                var streamResource = new StreamResourceInfo(e.Result, null);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.SetSource(streamResource.Stream);
                this.Image.Source = bitmapImage;
                // The host canvases are sized to the pixel size times MapZoomLevel: a 1000 × 800
                // image at 0.5 gives 500 × 400.
                this.LayoutRoot.Width = ((BitmapSource)this.Image.Source).PixelWidth * this.CurrentApplication.MapZoomLevel;
                this.LayoutRoot.Height = ((BitmapSource)this.Image.Source).PixelHeight * this.CurrentApplication.MapZoomLevel;
                this.LayoutControls.Width = ((BitmapSource)this.Image.Source).PixelWidth * this.CurrentApplication.MapZoomLevel;
                this.LayoutControls.Height = ((BitmapSource)this.Image.Source).PixelHeight * this.CurrentApplication.MapZoomLevel;
                // Asset filtering only happens for a world configured with an asset, after the
                // first load, when a result set exists and ImageAssetColumn is set.
                if (this._imageMapAssets.ContainsKey(this.selectedWorld))
                {
                    this._selectedInternalWorldAsset = this._imageMapAssets[this.selectedWorld];
                    // Adds Appropriate Items to the CustomMap

                    if (this._resultSet != null && !this._firstLoad && !string.IsNullOrEmpty(this.CurrentApplication.ImageAssetColumn))
                    {
                        IEnumerable<XElement> innerElements;
                        // Rows are first narrowed to the query-string filter, when one is set.
                        if (this._filterIds != null)
                            innerElements = this._resultSet.Descendants("Item").Where(row => this._filterIds.Contains(row.Attribute(this.CurrentApplication.IDColumnName).Value));
                        else innerElements = this._resultSet.Descendants("Item");
                        // For the first world, a row matches when its asset value occurs inside
                        // the world's asset string. With asset "A-B", rows valued "A", "B" or
                        // "A-B" all match, and an empty value matches any asset. Every other world
                        // needs an exact match.
                        if (this._selectedInternalWorldIndex == 0)
                        {
                            innerElements = innerElements.Where(row => this._selectedInternalWorldAsset.Contains(row.Attribute(this.CurrentApplication.ImageAssetColumn).Value)).Where(row => this._selectedInternalWorldAsset.Contains(row.Attribute(this.CurrentApplication.ImageAssetColumn).Value));
                            // IDsToShow is a deferred query over innerElements, so it is evaluated
                            // again by each of the three calls that follow.
                            var IDsToShow = innerElements.Select(r => r.Attribute(this.CurrentApplication.IDColumnName).Value);
                            UpdateVisibleDataPoints(innerElements);
                            ShowDataPoints(IDsToShow);
                            // Every ID in _allIds that did not match is hidden, leaving only the
                            // selected world's hotspots visible.
                            HideDataPoints(this._allIds.Except(IDsToShow));
                        }
                        else
                        {
                            innerElements = innerElements.Where(row => row.Attribute(this.CurrentApplication.ImageAssetColumn).Value == this._selectedInternalWorldAsset).Where(row => row.Attribute(this.CurrentApplication.ImageAssetColumn).Value == this._selectedInternalWorldAsset);
                            var IDsToShow = innerElements.Select(r => r.Attribute(this.CurrentApplication.IDColumnName).Value);

                            UpdateVisibleDataPoints(innerElements);
                            ShowDataPoints(IDsToShow);
                            HideDataPoints(this._allIds.Except(IDsToShow));
                        }
                    }

                }
            }
            else
                throw new Exception(e.Error.ToString());
        }

        /// <summary>
        /// Builds the pin image hot spot.
        /// </summary>
        /// <param name="row">The row.</param>
        protected override void BuildPinImageHotSpot(XElement row)
        {
            // MakeBasicHotSpot reuses the panel named by the row ID or creates one, with its
            // top-left at the row's X and Y.
            StackPanel hotSpot = this.MakeBasicHotSpot<StackPanel>(row, true);
            // In click-through mode a click navigates; otherwise it goes to
            // HotSpotPinOrImage_MouseLeftButtonDown for details or a move.
            if (this.CurrentApplication.IsHotSpotsClickThrough)
                hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(HotSpot_NavigateToUrl);
            else
                hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(this.HotSpotPinOrImage_MouseLeftButtonDown);
            FrameworkElement hotSpotImage = this.CreateStatusPinImage(row) as FrameworkElement;
            hotSpot.Children.Add(hotSpotImage);
            // Vertical stacking puts the label under the pin. SetHotSpot relies on this order,
            // with the image at index 0 and the label at index 1.
            hotSpot.Orientation = Orientation.Vertical;
            // Only when a label column is configured is the panel added to _hotSpots and centered;
            // without one, its top-left stays at X and Y.
            if (!string.IsNullOrEmpty(this.CurrentApplication.MapHotSpotLabelColumnName))
            {
                FrameworkElement hotSpotLabel = this.CreateHotSpotLabel(row) as FrameworkElement;
                if (hotSpotLabel != null) hotSpot.Children.Add(hotSpotLabel);
                this._hotSpots.Add(hotSpot);
                //center the visible hotspot at the location.
                double hotSpotWidth = hotSpotImage.Width;
                double hotSpotHeight = hotSpotImage.Height;
                // Width is the wider of pin and label, and height is the pin's alone. A pin at
                // (200, 100) drawn as a 20 × 20 ellipse with a label 60 wide ends with left 170
                // and top 90.
                if (hotSpotImage is Ellipse)
                {
                    if (hotSpotLabel != null)
                        hotSpotWidth = hotSpotImage.Width > hotSpotLabel.ActualWidth ? hotSpotImage.Width : hotSpotLabel.ActualWidth;
                }
                else if (hotSpotImage is AnimatedImage)
                {
                    AnimatedImage img = (AnimatedImage)hotSpotImage;
                    // Animated images use the size stored for their source path in
                    // StatusDefImageSize; without an entry, the element's own Width and Height are
                    // kept.
                    if (this.CurrentApplication.StatusDefImageSize.ContainsKey(img.Source.UriSource.AbsolutePath))
                    {
                        Size imgSizes = this.CurrentApplication.StatusDefImageSize[img.Source.UriSource.AbsolutePath];
                        if (hotSpotLabel != null)
                        {
                            hotSpotWidth = imgSizes.Width > hotSpotLabel.ActualWidth
                                                   ? imgSizes.Width
                                                   : hotSpotLabel.ActualWidth;
                            hotSpotHeight = imgSizes.Height;
                        }
                        else
                        {
                            hotSpotWidth = imgSizes.Width;
                            hotSpotHeight = imgSizes.Height;
                        }
                    }
                }
                double left = Canvas.GetLeft(hotSpot) - (hotSpotWidth / 2);
                double top = Canvas.GetTop(hotSpot) - (hotSpotHeight / 2);
                Canvas.SetLeft(hotSpot, left);
                Canvas.SetTop(hotSpot, top);
            }
        }


        /// <summary>
        /// Builds the cluster of pin or image hot spot.
        /// </summary>
        /// <param name="resultSet">The result set.</param>
        protected override void BuildClusterHotSpot(IEnumerable<XElement> resultSet)
        {
            // The first row is the cluster's main image and supplies the position. Its X and Y are
            // parsed with the current UI culture and fall back to 0 when they cannot be read.
            string mainId = resultSet.First().Attribute(this.CurrentApplication.IDColumnName).Value;
            double x;
            if (!double.TryParse(resultSet.First().Attribute(this.CurrentApplication.MapHotSpotXColumnName).Value, NumberStyles.Any, Thread.CurrentThread.CurrentUICulture, out x)) x = 0.0;
            double y;
            if (!double.TryParse(resultSet.First().Attribute(this.CurrentApplication.MapHotSpotYColumnName).Value, NumberStyles.Any, Thread.CurrentThread.CurrentUICulture, out y)) y = 0.0;
            //set cluster image element
            FrameworkElement hotSpotImage = this.FindHotSpot("Cluster_" + mainId);
            // Images are named "Cluster_" plus the row ID, so a rebuild finds and reuses them
            // instead of adding more.
            if (hotSpotImage == null)
            {
                hotSpotImage = this.CreateStatusPinImage(resultSet.First()) as FrameworkElement;
                hotSpotImage.Name = "Cluster_" + mainId;
                this.TransformCanvas.Children.Add(hotSpotImage);
            }
            // Tag holds the XElement itself here. The flyout parses Convert.ToString of the Tag,
            // which yields the row XML just as for panels whose Tag is already a string.
            hotSpotImage.Tag = resultSet.First();
            // Each handler is removed before it is added, so repeated builds leave exactly one of
            // each on the main image.
            hotSpotImage.MouseLeftButtonDown -= new MouseButtonEventHandler(this.clusterImg_MouseLeftButtonDown);
            hotSpotImage.MouseLeftButtonDown += new MouseButtonEventHandler(this.clusterImg_MouseLeftButtonDown);
            hotSpotImage.Cursor = Cursors.Hand;
            hotSpotImage.MouseEnter -= new MouseEventHandler(this.HotSpot_MouseEnterShowFlyOut);
            hotSpotImage.MouseMove -= new MouseEventHandler(this.HotSpot_MouseMoveShowFlyOut);
            hotSpotImage.MouseLeave -= new MouseEventHandler(this.HotSpot_MouseLeaveHideFlyOut);
            hotSpotImage.MouseEnter += new MouseEventHandler(this.HotSpot_MouseEnterShowFlyOut);
            hotSpotImage.MouseMove += new MouseEventHandler(this.HotSpot_MouseMoveShowFlyOut);
            hotSpotImage.MouseLeave += new MouseEventHandler(this.HotSpot_MouseLeaveHideFlyOut);
            //set its position.
            double d = GetDiameterofPin(hotSpotImage);
            // Centers the main image on the point: a diameter of 20 at (100, 100) gives a top-left
            // of (90, 90).
            double mainx = x - (d / 2);
            double mainy = y - (d / 2);
            Canvas.SetLeft(hotSpotImage, mainx);
            Canvas.SetTop(hotSpotImage, mainy);
            Canvas.SetZIndex(hotSpotImage, 99);
            //set other child images
            double angle = 90;
            // Step angle in degrees: 90 for one or two other rows; otherwise 360 divided by their
            // count with integer division, so seven others give 51.
            if (resultSet.Count() - 1 > 2)
            {
                angle = 360 / (resultSet.Count() - 1);
            }
            double j = angle;
            foreach (XElement row in resultSet)
            {
                if (row.Attribute(this.CurrentApplication.IDColumnName).Value == mainId) continue;
                // Each other row is placed on a circle of radius three quarters of the diameter
                // around the main image's top-left corner, at the running angle j.
                Point p = GetCircumferencePoints((d * 3) / 4, new Point(mainx, mainy), j); //calculate x,y
                //set cluster image element
                hotSpotImage = this.FindHotSpot("Cluster_" + row.Attribute(this.CurrentApplication.IDColumnName).Value);
                if (hotSpotImage == null)
                {
                    hotSpotImage = this.CreateStatusPinImage(row) as FrameworkElement;
                    hotSpotImage.Name = "Cluster_" + row.Attribute(this.CurrentApplication.IDColumnName).Value;
                    this.TransformCanvas.Children.Add(hotSpotImage);
                }
                hotSpotImage.Tag = row;
                hotSpotImage.MouseLeftButtonDown -= new MouseButtonEventHandler(this.clusterImg_MouseLeftButtonDown);
                hotSpotImage.MouseLeftButtonDown += new MouseButtonEventHandler(this.clusterImg_MouseLeftButtonDown);
                this.HandleHotSpotMouseFlyout(row, hotSpotImage, false);
                this.HandleHotSpotMouseFlyout(row, hotSpotImage, true);
                //set position of image.
                Canvas.SetLeft(hotSpotImage, p.X);
                Canvas.SetTop(hotSpotImage, p.Y);
                // With exactly two others, the angle advances by 180 after the first, so they sit
                // at 90 and 270 degrees, on opposite sides.
                if (resultSet.Count() - 1 == 2)
                    j = j + angle + angle;
                else
                    j += angle;
            }
        }

        /// <summary>
        /// Marking the press handled stops it from bubbling to TransformCanvas, so no pan starts.
        /// The clicked image's Tag row goes to ShowClusterInfoWindow, and any open flyout is
        /// removed.
        /// </summary>
        private void clusterImg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //if a user clicks on the hot spot display the available records
            e.Handled = true;
            FrameworkElement imgCluster = sender as FrameworkElement;
            if (imgCluster != null) ShowClusterInfoWindow(imgCluster.Tag as XElement);
            if (this.LayoutRoot.Children.Contains(this._hotSpotFlyOutLabelRoot))
                this.LayoutRoot.Children.Remove(this._hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }


        /// <summary>
        /// Builds the drawable region hot spot.
        /// </summary>
        /// <param name="row">The row.</param>
        protected override void BuildDrawableRegionHotSpot(XElement row)
        {
            // Rectangle mode puts a Border in a panel at the row's X and Y; any other draw mode
            // draws a polygon from the point list in the region column.
            if (this.CurrentApplication.ImageMapDrawMode == App.ImageMapHotSpotDrawMode.Rectangle)
            {
                StackPanel hotSpot = this.MakeBasicHotSpot<StackPanel>(row, true);
                Border hotSpotDrawableRegion = new Border();
                Point hotSpotSize = new Point();
                string[] drawableRegionWidthHeight = string.IsNullOrEmpty(row.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value.Trim()) ? "25;25".Split(';') : row.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value.Split(';');
                if (drawableRegionWidthHeight.Length > 1)
                {
                    hotSpotSize.X = Convert.ToDouble(drawableRegionWidthHeight[0]);
                    hotSpotSize.Y = Convert.ToDouble(drawableRegionWidthHeight[1]);
                }
                else
                {
                    hotSpotSize.X = this._maxPinSize;
                    hotSpotSize.Y = this._maxPinSize;
                }
                hotSpotDrawableRegion.Width = hotSpotSize.X;
                hotSpotDrawableRegion.Height = hotSpotSize.Y;

                //if edit is enabled make it semi-transparent, else give it a color
                if (this.CurrentApplication.IsHotSpotRegionEditEnabled)
                {
                    // In edit mode the box is cyan, 80 percent opaque with a black edge, and a
                    // click always enters the edit flow, whatever the click-through setting.
                    hotSpotDrawableRegion.Background = new SolidColorBrush(Colors.Cyan);
                    hotSpotDrawableRegion.Opacity = .8;
                    hotSpotDrawableRegion.BorderThickness = new Thickness(1);
                    hotSpotDrawableRegion.BorderBrush = new SolidColorBrush(Colors.Black);
                    hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(this.HotSpotDrawableRegion_MouseLeftButtonDown);
                }
                else
                {
                    // The status color is used only when a status column is selected, status
                    // definitions exist, the row has a non-empty value, that value is defined and
                    // IsIndicatorContentColor accepts it. In every other case
                    // HotSpotDrawableRegionColor fills the region.
                    bool matched = false;
                    if (!string.IsNullOrEmpty(this._selectedMapHotSpotStatusColumnName) && this.CurrentApplication.StatusDefinitions.Count > 0)
                    {
                        var oldStatusType = row.Attribute(this._selectedMapHotSpotStatusColumnName);
                        if (oldStatusType != null && !string.IsNullOrEmpty(oldStatusType.Value))
                        {
                            var oldStatus = oldStatusType.Value;
                            if (this.CurrentApplication.StatusDefinitions.ContainsKey(oldStatus) && this.CurrentApplication.StatusDefinitions.IsIndicatorContentColor(oldStatus))
                            {
                                hotSpotDrawableRegion.Background = new SolidColorBrush(this.CurrentApplication.StatusDefinitions[oldStatus].ToColor().Value);
                                matched = true;
                            }
                        }
                    }
                    if (!matched)
                    {
                        hotSpotDrawableRegion.Background = new SolidColorBrush(this.CurrentApplication.HotSpotDrawableRegionColor.ToColor().Value);
                    }
                    if (this.CurrentApplication.IsHotSpotsClickThrough)
                        hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(HotSpot_NavigateToUrl);
                    else
                        hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(this.HotSpotDrawableRegion_MouseLeftButtonDown);
                }

                //display the pin or images
                hotSpot.Children.Add(hotSpotDrawableRegion);

                //and now add the label - if any - centered at its middle point
                if (!string.IsNullOrEmpty(this.CurrentApplication.MapHotSpotLabelColumnName))
                {
                    // The label wraps and is centered inside the Border, so it moves and resizes
                    // with the box.
                    var hotSpotLabel = this.CreateHotSpotLabel(row) as TextBlock;
                    if (hotSpotLabel != null)
                    {
                        hotSpotLabel.TextWrapping = TextWrapping.Wrap;
                        hotSpotLabel.HorizontalAlignment = HorizontalAlignment.Center;
                        hotSpotLabel.VerticalAlignment = VerticalAlignment.Center;
                        hotSpotDrawableRegion.Child = hotSpotLabel;
                    }
                }
                this._hotSpots.Add(hotSpot); // Add HotSpot to Hotspot Collection (For Use when Animated Pins)
            }
            else
            {
                string hotSpotKey = string.Empty;
                // The ID used as the element name comes from the id column. Labels
                // are named "Label" plus that ID, and HideDataPoints and ShowDataPoints rely on
                // this pairing.
                var r = XElement.Parse(Convert.ToString(row.ToString()));
                if (r.Attribute(this.CurrentApplication.IDColumnName) != null) hotSpotKey = r.Attribute(this.CurrentApplication.IDColumnName).Value;
                // An existing panel with this name is cleared and reused, and the flyout handler
                // is attached only when a panel is first created.
                StackPanel hotSpot = (StackPanel)this.TransformCanvas.FindName(hotSpotKey);
                if (hotSpot == null)
                {
                    hotSpot = new StackPanel
                    {
                        Name = hotSpotKey
                    };
                    this.TransformCanvas.Children.Add(hotSpot);
                    this.HandleHotSpotMouseFlyout(row, hotSpot, true);
                }
                else
                {
                    hotSpot.Children.Clear();
                }
                // The label has its own panel, so it can sit at the polygon's middle without
                // changing the layout of the shape panel.
                StackPanel hotSpotLabelPanel = (StackPanel)this.TransformCanvas.FindName("Label" + hotSpotKey);
                if (hotSpotLabelPanel == null)
                {
                    hotSpotLabelPanel = new StackPanel
                    {
                        Name = "Label" + hotSpotKey
                    };
                    this.TransformCanvas.Children.Add(hotSpotLabelPanel);
                    this.HandleHotSpotMouseFlyout(row, hotSpotLabelPanel, true);
                }
                else
                {
                    hotSpotLabelPanel.Children.Clear();
                }

                // Both panels keep the row as XML text. The cancel handlers, the label click
                // handlers and the flyout all parse it back.
                hotSpot.Tag = row.ToString();
                hotSpotLabelPanel.Tag = row.ToString();

                hotSpot.Orientation = Orientation.Vertical;
                //Show Hot Spots
                PointCollection hotSpotPoints = new PointCollection();
                Polygon drawPolygon = new Polygon();
                double xTotal = 0;
                double yTotal = 0;
                //Get points and bounding box
                string[] points = String.IsNullOrEmpty(row.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value.Trim()) ? "0,0;25,0;25,25;0,25;0,25;".Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries) : row.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (points.Length > 1)
                {
                    // Reads the values in pairs, ignoring an odd last value; a number that does
                    // not parse with the invariant culture becomes 0. "0,0;10,0;10,10" gives three
                    // points with totals x 20 and y 10.
                    for (int p = 0; p < points.Length - 1; p += 2)
                    {
                        double x;
                        if (!double.TryParse(points[p], NumberStyles.Any, CultureInfo.InvariantCulture, out x)) x = 0.0;
                        double y;
                        if (!double.TryParse(points[p + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out y)) y = 0.0;
                        xTotal += x;
                        yTotal += y;
                        hotSpotPoints.Add(new Point(x, y));
                    }
                    drawPolygon.Points = hotSpotPoints;

                    //if edit is enabled make it semi-transparent, else give it a color
                    if (this.CurrentApplication.IsHotSpotRegionEditEnabled)
                    {
                        // Same edit style as the rectangle branch; label clicks go through
                        // labelHolder_MouseLeftButtonDown to the same edit handler.
                        drawPolygon.Fill = new SolidColorBrush(Colors.Cyan);
                        drawPolygon.Opacity = .8;
                        drawPolygon.StrokeThickness = 1;
                        drawPolygon.Stroke = new SolidColorBrush(Colors.Black);
                        hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(this.HotSpotDrawableRegion_MouseLeftButtonDown);
                        hotSpotLabelPanel.MouseLeftButtonDown += labelHolder_MouseLeftButtonDown;
                    }
                    else
                    {
                        // Status color rule as in the rectangle branch, falling back to
                        // HotSpotDrawableRegionColor.
                        bool matched = false;
                        if (!string.IsNullOrEmpty(this._selectedMapHotSpotStatusColumnName) && this.CurrentApplication.StatusDefinitions.Count > 0)
                        {
                            var oldStatusType = row.Attribute(this._selectedMapHotSpotStatusColumnName);
                            if (oldStatusType != null && !string.IsNullOrEmpty(oldStatusType.Value))
                            {
                                var oldStatus = oldStatusType.Value;
                                if (this.CurrentApplication.StatusDefinitions.ContainsKey(oldStatus) && this.CurrentApplication.StatusDefinitions.IsIndicatorContentColor(oldStatus))
                                {
                                    drawPolygon.Fill = new SolidColorBrush(this.CurrentApplication.StatusDefinitions[oldStatus].ToColor().Value);
                                    matched = true;
                                }
                            }
                        }
                        if (!matched)
                        {
                            drawPolygon.Fill = new SolidColorBrush(this.CurrentApplication.HotSpotDrawableRegionColor.ToColor().Value);
                        }
                        // In click-through mode, clicks on the polygon and on its label both lead
                        // to navigation.
                        if (this.CurrentApplication.IsHotSpotsClickThrough)
                        {
                            hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(HotSpot_NavigateToUrl);
                            hotSpotLabelPanel.MouseLeftButtonDown += labelHolder_NavigateToUrl;
                        }
                        else
                        {
                            hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(this.HotSpotDrawableRegion_MouseLeftButtonDown);
                            hotSpotLabelPanel.MouseLeftButtonDown += labelHolder_MouseLeftButtonDown;
                        }
                    }

                    //display the pin or images
                    hotSpot.Children.Add(drawPolygon);

                    //and now add the label - if any - centered at its middle point
                    TextBlock hotSpotLabel = (TextBlock)this.CreateHotSpotLabel(row);
                    if (hotSpotLabel != null)
                    {
                        hotSpotLabelPanel.Children.Add(hotSpotLabel);
                        // The label is centered on the average of the vertices, not on the area
                        // centroid. For the three points above, that is (6.67, 3.33) minus half
                        // the label's size.
                        Canvas.SetLeft(hotSpotLabelPanel, (xTotal / hotSpotPoints.Count) - (hotSpotLabel.ActualWidth / 2));
                        Canvas.SetTop(hotSpotLabelPanel, (yTotal / hotSpotPoints.Count) - (hotSpotLabel.ActualHeight / 2));
                    }
                    this._hotSpots.Add(hotSpot); // Add HotSpot to Hotspot Collection (For Use when Animated Pins)
                }
            }
        }

        /// <summary>
        /// Label panels carry the row XML in Tag. The ID found there names the sibling shape panel
        /// in the same canvas, and the click is passed on as if it were made on that panel. In
        /// Mixed or CircleOrImage mode nothing is passed on.
        /// </summary>
        private void labelHolder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel sp = (StackPanel)sender; //the label holder
            Canvas c = (Canvas)sp.Parent; //the main holder containing this label
            string hotSpotKey = string.Empty;
            var r = XElement.Parse(Convert.ToString(sp.Tag));
            if (r.Attribute(this.CurrentApplication.IDColumnName) != null) hotSpotKey = r.Attribute(this.CurrentApplication.IDColumnName).Value;
            StackPanel hotSpot = (StackPanel)c.FindName(hotSpotKey);
            //call the appropriate event
            if (this.CurrentApplication.RenderMode == HotSpotRenderMode.DrawableRegion)
                HotSpotDrawableRegion_MouseLeftButtonDown(hotSpot, e);
            else if (this.CurrentApplication.RenderMode == HotSpotRenderMode.DrawableLine)
                HotSpotDrawableLine_MouseLeftButtonDown(hotSpot, e);
        }

        /// <summary>
        /// Same lookup as labelHolder_MouseLeftButtonDown, passing the shape panel on to
        /// navigation.
        /// </summary>
        private void labelHolder_NavigateToUrl(object sender, MouseButtonEventArgs e)
        {
            StackPanel sp = (StackPanel)sender; //the label holder
            Canvas c = (Canvas)sp.Parent; //the main holder containing this label
            string hotSpotKey = string.Empty;
            var r = XElement.Parse(Convert.ToString(sp.Tag));
            if (r.Attribute(this.CurrentApplication.IDColumnName) != null) hotSpotKey = r.Attribute(this.CurrentApplication.IDColumnName).Value;
            StackPanel hotSpot = (StackPanel)c.FindName(hotSpotKey);
            HotSpot_NavigateToUrl(hotSpot, e);
        }


        /// <summary>
        /// Builds the drawable line hot spot.
        /// </summary>
        /// <param name="row">The row.</param>
        protected override void BuildDrawableLineHotSpot(XElement row)
        {
            // Uses the same naming, reuse and Tag scheme as the polygon branch of
            // BuildDrawableRegionHotSpot, with a Polyline whose thickness comes from GetLineSize.
            string hotSpotKey = string.Empty;
            var r = XElement.Parse(Convert.ToString(row.ToString()));
            if (r.Attribute(this.CurrentApplication.IDColumnName) != null) hotSpotKey = r.Attribute(this.CurrentApplication.IDColumnName).Value;
            StackPanel hotSpot = (StackPanel)this.TransformCanvas.FindName(hotSpotKey);
            if (hotSpot == null)
            {
                hotSpot = new StackPanel();
                hotSpot.Name = hotSpotKey;
                hotSpot.Orientation = Orientation.Vertical;
                this.TransformCanvas.Children.Add(hotSpot);
                this.HandleHotSpotMouseFlyout(row, hotSpot, true);
            }
            else
                hotSpot.Children.Clear();
            //add label holder
            StackPanel hotSpotLabelPanel = (StackPanel)this.TransformCanvas.FindName("Label" + hotSpotKey);
            if (hotSpotLabelPanel == null)
            {
                hotSpotLabelPanel = new StackPanel();
                hotSpotLabelPanel.Name = "Label" + hotSpotKey;
                this.TransformCanvas.Children.Add(hotSpotLabelPanel);
                this.HandleHotSpotMouseFlyout(row, hotSpotLabelPanel, true);
            }
            else
                hotSpotLabelPanel.Children.Clear();

            hotSpot.Tag = row.ToString();
            hotSpotLabelPanel.Tag = row.ToString();
            PointCollection hotSpotPoints = new PointCollection();
            double lineSize = GetLineSize(row);
            //Show Hot Spots
            Polyline drawLine = new Polyline() { StrokeThickness = lineSize };
            double xTotal = 0;
            double yTotal = 0;

            string[] points = String.IsNullOrEmpty(row.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value.Trim()) ? "10,10;50,10".Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries) : row.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (points.Length > 1)
            {
                for (int p = 0; p < points.Length - 1; p += 2)
                {
                    double x;
                    if (!double.TryParse(points[p], NumberStyles.Any, CultureInfo.InvariantCulture, out x)) x = 0.0;
                    double y;
                    if (!double.TryParse(points[p + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out y)) y = 0.0;
                    xTotal += x;
                    yTotal += y;
                    hotSpotPoints.Add(new Point(x, y));
                }

                drawLine.Points = hotSpotPoints;

                // Same stroke color rule as for regions, falling back to HotSpotDrawableLineColor;
                // lines have no separate edit-mode style.
                bool matched = false;
                if (!string.IsNullOrEmpty(this._selectedMapHotSpotStatusColumnName) && this.CurrentApplication.StatusDefinitions.Count > 0)
                {
                    var oldStatusType = row.Attribute(this._selectedMapHotSpotStatusColumnName);
                    if (oldStatusType != null && !string.IsNullOrEmpty(oldStatusType.Value))
                    {
                        var oldStatus = oldStatusType.Value;
                        if (this.CurrentApplication.StatusDefinitions.ContainsKey(oldStatus) && this.CurrentApplication.StatusDefinitions.IsIndicatorContentColor(oldStatus))
                        {
                            drawLine.Stroke = new SolidColorBrush(this.CurrentApplication.StatusDefinitions[oldStatus].ToColor().Value);
                            matched = true;
                        }
                    }
                }
                if (!matched)
                {
                    drawLine.Stroke = new SolidColorBrush(this.CurrentApplication.HotSpotDrawableLineColor.ToColor().Value);
                }
                // Without click-through, clicks on the line or its label enter
                // HotSpotDrawableLine_MouseLeftButtonDown.
                if (this.CurrentApplication.IsHotSpotsClickThrough)
                {
                    hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(HotSpot_NavigateToUrl);
                    hotSpotLabelPanel.MouseLeftButtonDown += labelHolder_NavigateToUrl;
                }
                else
                {
                    hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(this.HotSpotDrawableLine_MouseLeftButtonDown);
                    hotSpotLabelPanel.MouseLeftButtonDown += labelHolder_MouseLeftButtonDown;
                }

                //display the pin or images
                hotSpot.Children.Add(drawLine);

                //and now add the label - if any - centered at its middle point
                TextBlock hotSpotLabel = (TextBlock)this.CreateHotSpotLabel(row);
                if (hotSpotLabel != null)
                {
                    hotSpotLabelPanel.Children.Add(hotSpotLabel);
                    // The default line's label is centered on (30, 10).
                    Canvas.SetLeft(hotSpotLabelPanel, (xTotal / hotSpotPoints.Count) - (hotSpotLabel.ActualWidth / 2));
                    Canvas.SetTop(hotSpotLabelPanel, (yTotal / hotSpotPoints.Count) - (hotSpotLabel.ActualHeight / 2));
                }
                this._hotSpots.Add(hotSpot); // Add HotSpot to Hotspot Collection (For Use when Animated Pins)
            }
        }

        /// <summary>
        /// Finds the hot spot.
        /// </summary>
        /// <param name="name">The hot spot name.</param>
        /// <returns>
        /// Returns the coresponding UI element or null.
        /// </returns>
        protected override FrameworkElement FindHotSpot(string name)
        {
            // FindName searches the namescope of TransformCanvas. It gives null when the name is
            // unknown or the element is not a FrameworkElement.
            return this.TransformCanvas.FindName(name) as FrameworkElement;
        }

        /// <summary>
        /// Makes the basic hot spot.
        /// </summary>
        /// <typeparam name="T">Control Class</typeparam>
        /// <param name="row">The row.</param>
        /// <param name="unique">Unique Name Identifier.</param>
        /// <returns>
        /// UI objects
        /// </returns>
        protected override T MakeBasicHotSpot<T>(XElement row, bool unique)
        {
            // Parses with NumberStyles.Any and the current UI culture. "12,5" reads as 12.5 where
            // ',' is the decimal separator, but as 125 where ',' groups thousands; text that does
            // not parse gives 0.
            double x;
            if (!double.TryParse(row.Attribute(this.CurrentApplication.MapHotSpotXColumnName).Value, NumberStyles.Any, Thread.CurrentThread.CurrentUICulture, out x)) x = 0.0;
            double y;
            if (!double.TryParse(row.Attribute(this.CurrentApplication.MapHotSpotYColumnName).Value, NumberStyles.Any, Thread.CurrentThread.CurrentUICulture, out y)) y = 0.0;

            // Found by the row's id column, so an existing element is cleared and reused
            // rather than added again.
            StackPanel hotSpot = this.FindHotSpot(row.Attribute(this.CurrentApplication.IDColumnName).Value) as StackPanel;
            if (hotSpot == null)
            {
                // A new panel is added to the canvas, and the flyout handler is attached, only on
                // creation and before the type check.
                hotSpot = Activator.CreateInstance<T>() as StackPanel;
                this.TransformCanvas.Children.Add(hotSpot);
                this.HandleHotSpotMouseFlyout(row, hotSpot, true);
                if (!(hotSpot is T))
                    return default(T);
            }
            else
            {
                hotSpot.Children.Clear();
            }

            hotSpot.Orientation = Orientation.Horizontal;
            // Naming the panel by ID lets FindHotSpot, ShowDataPoints and HideDataPoints find it
            // later.
            hotSpot.Name = row.Attribute(this.CurrentApplication.IDColumnName).Value;
            // The row XML is kept in Tag for the click, flyout and edit handlers.
            hotSpot.Tag = row.ToString();

            // Sets the top-left corner; BuildPinImageHotSpot may then shift it so the pin is
            // centered.
            Canvas.SetLeft(hotSpot, x);
            Canvas.SetTop(hotSpot, y);

            return hotSpot as T;
        }

        /// <summary>
        /// Clears the data points.
        /// </summary>
        protected override void ClearDataPoints()
        {
            // Without the performance option, every canvas child except the background image is
            // removed; the Image reference is kept and added back, so the map survives. With the
            // option, existing elements stay and later builds reuse them by name. Either way
            // _hotSpots is emptied.
            if (!this.CurrentApplication.MapHotSpotImprovePerformance)
            {
                Image imgBackupRef = this.Image;
                this.TransformCanvas.Children.Clear();
                this.TransformCanvas.Children.Add(imgBackupRef);
            }


            if (this._hotSpots == null)
                this._hotSpots = new List<StackPanel>();

            this._hotSpots.Clear();
        }

        /// <summary>
        /// Hides the data points.
        /// </summary>
        /// <param name="Ids">List of id to hide.</param>
        protected override void HideDataPoints(IEnumerable<string> Ids)
        {
            // IDs with no panel are skipped. The label panel is looked up only once its shape
            // panel has been found.
            foreach (string id in Ids)
            {
                var hotSpot = this.FindHotSpot(id) as StackPanel;
                if (hotSpot != null)
                {
                    hotSpot.Visibility = Visibility.Collapsed;
                    var hotSpotLabel = this.FindHotSpot("Label" + id) as StackPanel;
                    if (hotSpotLabel != null)
                        hotSpotLabel.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Shows the data points.
        /// </summary>
        /// <param name="Ids">List of ids to show on map.</param>
        protected override void ShowDataPoints(IEnumerable<string> Ids)
        {
            // Existing panels are made visible; a missing one is built from the matching
            // result-set row.
            foreach (string item in Ids)
            {
                // A blank ID ends the whole loop, so IDs after it are not processed.
                if (String.IsNullOrEmpty(item.Trim())) return;

                StackPanel hotSpot = this.FindHotSpot(item) as StackPanel;
                if (hotSpot != null)
                {
                    hotSpot.Visibility = Visibility.Visible;
                    StackPanel hotSpotLabel = this.FindHotSpot("Label" + item) as StackPanel;
                    if (hotSpotLabel != null) hotSpotLabel.Visibility = Visibility.Visible;
                }
                else
                {
                    // Single throws unless exactly one row has this ID.
                    XElement row= this._resultSet.Descendants("Item").Single(i => i.Attribute(this.CurrentApplication.IDColumnName).Value == item);
                    switch (this.CurrentApplication.RenderMode)
                    {
                        case HotSpotRenderMode.CircleOrImage:
                            BuildPinImageHotSpot(row);
                            break;
                        case HotSpotRenderMode.DrawableRegion:
                            BuildDrawableRegionHotSpot(row);
                            break;
                        case HotSpotRenderMode.DrawableLine:
                            BuildDrawableLineHotSpot(row);
                            break;
                        // Mixed mode picks the builder from the trimmed type column: "Line",
                        // "Region" or "Point". Any other value, or a missing column, builds
                        // nothing.
                        case HotSpotRenderMode.Mixed:
                            if (row.Attribute(this.CurrentApplication.HotSpotTypeColumnName) != null)
                            {
                                var type = row.Attribute(this.CurrentApplication.HotSpotTypeColumnName).Value.Trim();
                                switch (type)
                                {
                                    case "Line":
                                        BuildDrawableLineHotSpot(row);
                                        break;
                                    case "Region":
                                        BuildDrawableRegionHotSpot(row);
                                        break;
                                    case "Point":
                                        BuildPinImageHotSpot(row);
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the map center point and zoom.
        /// </summary>
        protected override void SetMapCenterPointAndZoom()
        {
            // A level other than 0.0 or 2.0 is applied again unchanged; 0.0, at start or after a
            // world change, and 2.0 reset to MapZoomLevel. The zoom is always centered on the
            // middle of the control.
            if (this.currentZoomLevel != 2.0 && this.currentZoomLevel != 0.0)
            {
                Zoom(new Point(ActualWidth / 2, ActualHeight / 2), Math.Round(this.currentZoomLevel, 2));
            }
            else
            {
                double zoomSize = this.CurrentApplication.MapZoomLevel;
                double x = 0.0, y = 0.0;
                string[] centerPoints = this.CurrentApplication.MapStartingCenterPoint.Split(';');
                if (centerPoints.Length == 2)
                {
                    double.TryParse(centerPoints[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x);
                    double.TryParse(centerPoints[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y);
                }
                Point center = new Point(x, y);
                if ((x == 0.0) && (y == 0.0))
                {
                    center = new Point(1, 1);
                }
                // Stores the configured level so the wheel and buttons step from it: with
                // MapZoomLevel 0.5, the next plus click gives 0.6.
                this.currentZoomLevel = zoomSize;
                Zoom(new Point(ActualWidth / 2, ActualHeight / 2), Math.Round(this.currentZoomLevel, 2));
            }
        }

        #endregion Override methods

        #region Hotspot events

        /// <summary>
        /// HotSpots the mouse enter.
        /// </summary>
        /// <param name="sender">The hotSpot.</param>
        /// <param name="e">The event.</param>
        protected override void HotSpot_MouseEnterShowFlyOut(object sender, MouseEventArgs e)
        {
            // Builds a new flyout on every enter: a white, 80 percent opaque rounded Border
            // holding bold black 12-point text, placed on LayoutRoot 15 pixels right of the
            // pointer. The reference is kept in _hotSpotFlyOutLabelRoot, so the move and leave
            // handlers can reposition and remove it.
            FrameworkElement hotSpot = sender as FrameworkElement;
            if (hotSpot == null) return;
            // Tag may be XML text or an XElement, as on cluster images; Convert.ToString gives XML
            // text in both cases.
            XElement rowData = XElement.Parse(Convert.ToString(hotSpot.Tag));
            this._hotSpotFlyOutLabelRoot = new Border();
            this._hotSpotFlyOutLabelRoot.Background = new SolidColorBrush(Colors.White);
            this._hotSpotFlyOutLabelRoot.Opacity = .8;
            this._hotSpotFlyOutLabelRoot.CornerRadius = new CornerRadius(7);
            this._hotSpotFlyOutLabelRoot.BorderThickness = new Thickness(1);
            this._hotSpotFlyOutLabelRoot.Padding = new Thickness(1);
            Canvas.SetZIndex(this._hotSpotFlyOutLabelRoot, 99);
            TextBlock hotSpotLabel = new TextBlock();
            //support for hotspots having the same coordinates
            //count how many items have the same coordinates
            if (this.CurrentApplication.RenderMode == HotSpotRenderMode.CircleOrImage && !this.CurrentApplication.MapHotSpotImprovePerformance)
            {
                // Only pins without the performance option count the rows that share the hovered
                // position.
                IEnumerable<XElement> dataPointElements;
                int clusterCount;
                if (this._filterIds != null)
                    dataPointElements = this._resultSet.Descendants("Item").Where(row => this._filterIds.Contains(row.Attribute(this.CurrentApplication.IDColumnName).Value));
                else dataPointElements = this._resultSet.Descendants("Item");
                // Rows match when their "X,Y" text equals this row's exactly, so "10" and "10.0"
                // differ. Three rows at "120,45" show "3 hot spots at this location"; a row alone
                // at its position shows its flyout column.
                clusterCount = dataPointElements.Where(r => (string.Concat(r.Attribute(this.CurrentApplication.MapHotSpotXColumnName).Value, ",", r.Attribute(this.CurrentApplication.MapHotSpotYColumnName).Value) == string.Concat(rowData.Attribute(this.CurrentApplication.MapHotSpotXColumnName).Value, ",", rowData.Attribute(this.CurrentApplication.MapHotSpotYColumnName).Value))).Count();
                if (clusterCount == 1)
                    hotSpotLabel.Text = rowData.Attribute(this.CurrentApplication.MapHotSpotFlyoutColumnName).Value;
                else
                    hotSpotLabel.Text = clusterCount.ToString() + " hot spots at this location";
            }
            else
            {
                hotSpotLabel.Text = rowData.Attribute(this.CurrentApplication.MapHotSpotFlyoutColumnName).Value;
            }
            hotSpotLabel.FontWeight = FontWeights.Bold;
            hotSpotLabel.Foreground = new SolidColorBrush(Colors.Black);
            hotSpotLabel.FontSize = 12;
            this._hotSpotFlyOutLabelRoot.Child = hotSpotLabel;
            this.LayoutRoot.Children.Add(this._hotSpotFlyOutLabelRoot);
            Canvas.SetLeft(this._hotSpotFlyOutLabelRoot, e.GetPosition(this.LayoutRoot).X + 15);
            Canvas.SetTop(this._hotSpotFlyOutLabelRoot, e.GetPosition(this.LayoutRoot).Y);
        }

        /// <summary>
        /// HotSpots the mouse move show fly out.
        /// </summary>
        /// <param name="sender">The hotSpot.</param>
        /// <param name="e">The event.</param>
        protected override void HotSpot_MouseMoveShowFlyOut(object sender, MouseEventArgs e)
        {
            // Keeps the flyout 15 pixels right of the pointer; a position with X or Y exactly 0
            // relative to TransformCanvas is skipped.
            if (this._hotSpotFlyOutLabelRoot != null)
            {
                if (e.GetPosition(this.TransformCanvas).X != 0 && e.GetPosition(this.TransformCanvas).Y != 0)
                {
                    Canvas.SetLeft(this._hotSpotFlyOutLabelRoot, e.GetPosition(this.LayoutRoot).X + 15);
                    Canvas.SetTop(this._hotSpotFlyOutLabelRoot, e.GetPosition(this.LayoutRoot).Y);
                }
            }
        }

        /// <summary>
        /// HotSpots the mouse leave hide fly out.
        /// </summary>
        /// <param name="sender">The hotSpot.</param>
        /// <param name="e">The event.</param>
        protected override void HotSpot_MouseLeaveHideFlyOut(object sender, MouseEventArgs e)
        {
            // Removes and forgets the flyout; the click handlers do the same before acting.
            if (this.LayoutRoot.Children.Contains(this._hotSpotFlyOutLabelRoot))
                this.LayoutRoot.Children.Remove(this._hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }

        /// <summary>
        /// HotSpots the mouse left button down to navigate to URL.
        /// </summary>
        /// <param name="sender">The hotSpot.</param>
        /// <param name="e">The event.</param>
        protected override void HotSpot_NavigateToUrl(object sender, MouseButtonEventArgs e)
        {
            // Marked handled so TransformCanvas does not start a pan. The flyout is removed before
            // NavigateToUrl receives the panel.
            e.Handled = true;
            StackPanel hotSpot = sender as StackPanel;
            if (hotSpot == null) return;
            if (this.LayoutRoot.Children.Contains(_hotSpotFlyOutLabelRoot))
                this.LayoutRoot.Children.Remove(this._hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
            NavigateToUrl(hotSpot);
        }
        #endregion


        #region App specific code starts here

        #region handle the HotSpots and Circle and Image events

        private void HotSpotPinOrImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //if a user clicks on the hot spot display the available records
            //see if the hot spot is a panel.
            e.Handled = true;
            StackPanel hotSpot = sender as StackPanel;
            if (hotSpot == null) return;
            // The click point is stored before branching, because EndHotSpotMove saves it as the
            // dropped position.
            this._clickPosition = new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y);
            // With region editing off and details shown in a web part, only the ID is sent: for ID
            // 7, an element named HotSpotMouseLeftButtonDown with an Items attribute of "7".
            // Otherwise _isMouseCapture separates a first click, which opens the details window,
            // from the drop click that ends a move.
            if (!this.CurrentApplication.IsHotSpotRegionEditEnabled && this.CurrentApplication.HotSpotDetailsViewSource == HotSpotDetailsViewType.WebPart)
            {
                //rowData is stored on the hotspot tag
                XElement rowData = XElement.Parse(Convert.ToString(hotSpot.Tag));
                XElement dataToSend = new XElement("HotSpotMouseLeftButtonDown",
                                                   new XAttribute("Items",
                                                                  rowData.Attribute(this.CurrentApplication.IDColumnName).Value));
                base.SendEvent(dataToSend);
            }
            else
            {
                //if this is the first click
                if (!this._isMouseCapture) ShowHotSpotDetailsWindow(hotSpot);
                //else this is the second click (drop)
                else EndHotSpotMove(hotSpot);
            }
            if (this.LayoutRoot.Children.Contains(this._hotSpotFlyOutLabelRoot))
                this.LayoutRoot.Children.Remove(this._hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }

        /// <summary>
        /// Begin the hot spot relocation
        /// </summary>
        ///<param name="hotSpot">The selected hotSpot</param>
        protected override void BeginHotSpotMove(Panel hotSpot)
        {
            // Starts a pin move: the panel jumps to the last click and follows the pointer through
            // HotSpot_MouseMove, and Escape restores it. _isMouseCapture is now true, so the next
            // click on the panel reaches EndHotSpotMove.
            this._isMouseCapture = true;
            Canvas.SetLeft(hotSpot, this._clickPosition.X);
            Canvas.SetTop(hotSpot, this._clickPosition.Y);
            this._selectedHotSpot = hotSpot as StackPanel;
            XElement rowData = XElement.Parse(Convert.ToString(hotSpot.Tag));
            this.HandleHotSpotMouseFlyout(rowData, hotSpot, false);
            // Removing a new delegate for the same method and target later detaches this one, as
            // HotSopt_KeyPress and EndHotSpotMove do.
            this.TransformCanvas.MouseMove += new MouseEventHandler(this.HotSpot_MouseMove);
            //get root for keyboard
            FrameworkElement rootForKeyBoardEvent = hotSpot as FrameworkElement;
            // Walks up Parent until an element has no parent or its parent is not a
            // FrameworkElement; the Escape handler is attached there.
            while (rootForKeyBoardEvent != null) { if (rootForKeyBoardEvent.Parent == null) break; rootForKeyBoardEvent = rootForKeyBoardEvent.Parent as FrameworkElement; }
            rootForKeyBoardEvent.KeyDown += new KeyEventHandler(HotSopt_KeyPress);
        }

        /// <summary>
        /// While moving
        /// </summary>
        private void HotSpot_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._selectedHotSpot == null) return;
            this.SetHotSpot(e.GetPosition(TransformCanvas).X, e.GetPosition(TransformCanvas).Y);
        }

        /// <summary>
        /// Index 0 is the pin image and index 1 the label when a label column is set, the order
        /// BuildPinImageHotSpot adds them. With a label column, the panel is centered on (X, Y) by
        /// the same rule as that builder; without one, its top-left goes to (X, Y), matching the
        /// unshifted build position.
        /// </summary>
        private void SetHotSpot(double X, double Y)
        {
            FrameworkElement circle = this._selectedHotSpot.Children[0] as FrameworkElement;
            FrameworkElement label = null;
            if (!string.IsNullOrEmpty(this.CurrentApplication.MapHotSpotLabelColumnName))
            {
                label = this._selectedHotSpot.Children[1] as FrameworkElement;
                //position the hot spot correctly
                double hotSpotWidth = circle.Width;
                double hotSpotHeight = circle.Height;
                if (circle is Ellipse)
                {
                    if (label != null)
                        hotSpotWidth = circle.Width > label.ActualWidth ? circle.Width : label.ActualWidth;
                }
                else if (circle is AnimatedImage)
                {
                    AnimatedImage img = (AnimatedImage)circle;
                    if (this.CurrentApplication.StatusDefImageSize.ContainsKey(img.Source.UriSource.AbsolutePath))
                    {
                        Size imgSizes = this.CurrentApplication.StatusDefImageSize[img.Source.UriSource.AbsolutePath];
                        if (label != null)
                        {
                            hotSpotWidth = imgSizes.Width > label.ActualWidth
                                                   ? imgSizes.Width
                                                   : label.ActualWidth;
                            hotSpotHeight = imgSizes.Height;
                        }
                        else
                        {
                            hotSpotWidth = imgSizes.Width;
                            hotSpotHeight = imgSizes.Height;
                        }
                    }
                }
                double left = X - (hotSpotWidth / 2);
                double top = Y - (hotSpotHeight / 2);
                Canvas.SetLeft(this._selectedHotSpot, left);
                Canvas.SetTop(this._selectedHotSpot, top);
            }
            else
            {
                Canvas.SetLeft(this._selectedHotSpot, X);
                Canvas.SetTop(this._selectedHotSpot, Y);
            }
        }

        /// <summary>
        /// Keypress: when Escape is pressed, put the hot spot back at its stored position.
        /// </summary>
        private void HotSopt_KeyPress(object sender, KeyEventArgs e)
        {
            //put it back where it whas. if any position let's customer adjust later.
            if (e.Key == Key.Escape && this._selectedHotSpot != null)
            {
                // Reads the X and Y still held in the Tag row, using NumberStyles.Number; values
                // that cannot be read put the pin at 0.
                XElement rowData = XElement.Parse(Convert.ToString(this._selectedHotSpot.Tag));
                double x;
                if (!double.TryParse(rowData.Attribute(this.CurrentApplication.MapHotSpotXColumnName).Value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out x)) x = 0.0;
                double y;
                if (!double.TryParse(rowData.Attribute(this.CurrentApplication.MapHotSpotYColumnName).Value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out y)) y = 0.0;
                this.SetHotSpot(x, y);
                this._isMouseCapture = false;
                this._selectedHotSpot = null;
                // Stops following the pointer; the panel stays where SetHotSpot put it.
                this.TransformCanvas.MouseMove -= new MouseEventHandler(this.HotSpot_MouseMove);
            }
        }

        private void EndHotSpotMove(FrameworkElement hotSpot)
        {
            if (hotSpot == null) return;
            // The flyout is re-enabled for _selectedHotSpot before that field is cleared, because
            // the call needs the panel. A parsed copy of the row then receives the new position
            // and is sent as a one-item Items list together with the result set's ViewFields.
            XElement rowData = XElement.Parse(Convert.ToString(hotSpot.Tag));
            //set data and mouse hot over hot spot details
            this.HandleHotSpotMouseFlyout(rowData, this._selectedHotSpot, true);

            this._isMouseCapture = false;
            this._selectedHotSpot = null;

            this.TransformCanvas.MouseMove -= new MouseEventHandler(this.HotSpot_MouseMove);

            // The saved value is the drop click point, for example 340 and 215, written in current
            // UI culture text. The panel's Tag keeps the earlier text.
            rowData.Attribute(this.CurrentApplication.MapHotSpotXColumnName).Value = Convert.ToString(this._clickPosition.X, Thread.CurrentThread.CurrentUICulture);
            rowData.Attribute(this.CurrentApplication.MapHotSpotYColumnName).Value = Convert.ToString(this._clickPosition.Y, Thread.CurrentThread.CurrentUICulture);

            XElement itemsList = new XElement("Items");
            itemsList.Add(rowData);
            _spMapHotSpotListClient.BeginUpdateListItems(this.CurrentApplication.MapHotSpotListName, itemsList, this._resultSet.Element("ViewFields"));
        }

        #endregion


        #region Handle Polygon/bounding boxes events

        /// <summary>
        /// The panel becomes _selectedHotSpot on every click, even with editing off. In the
        /// web-part details case only the ID is sent. Otherwise, when no edit is running, the
        /// details window opens and _isMouseCapture is set, so later clicks open no second window
        /// until the edit ends.
        /// </summary>
        private void HotSpotDrawableRegion_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel hotSpot = sender as StackPanel;
            if (hotSpot == null) return;
            this._selectedHotSpot = hotSpot;

            if (!this.CurrentApplication.IsHotSpotRegionEditEnabled && this.CurrentApplication.HotSpotDetailsViewSource == HotSpotDetailsViewType.WebPart)
            {
                //rowData is stored on the hotspot tag
                XElement rowData = XElement.Parse(Convert.ToString(hotSpot.Tag));
                XElement dataToSend = new XElement("HotSpotMouseLeftButtonDown",
                                                       new XAttribute("Items",
                                                                      rowData.Attribute(this.CurrentApplication.IDColumnName).Value));
                base.SendEvent(dataToSend);
            }
            else if (this._isMouseCapture == false)
            {
                ShowHotSpotDetailsWindow(hotSpot);
                this._isMouseCapture = true;
                e.Handled = true;
            }

            if (this.LayoutRoot.Children.Contains(this._hotSpotFlyOutLabelRoot))
                this.LayoutRoot.Children.Remove(this._hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }


        /// <summary>
        /// Starts redrawing a region. The region's own click handler and the pan handlers are
        /// removed, so the next canvas click reaches the origin handler, and a key press on the
        /// topmost ancestor cancels. The coordinate toggle stays attached. _keyRoot remembers that
        /// ancestor so the handler can be detached later.
        /// </summary>
        protected override void BeginHotSpotRegionResize(Panel hotSpot)
        {
            this._isMouseCapture = true;
            XElement rowData = XElement.Parse(Convert.ToString(hotSpot.Tag));
            this.HandleHotSpotMouseFlyout(rowData, hotSpot, false);
            hotSpot.MouseLeftButtonDown -= new MouseButtonEventHandler(HotSpotDrawableRegion_MouseLeftButtonDown);
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownPan;
            this.TransformCanvas.MouseLeftButtonUp -= TransformCanvas_MouseLeftButtonUpPan;
            this.TransformCanvas.MouseLeftButtonDown += TransformCanvas_MouseLeftButtonDownDrawbleRegionSetOrigin;
            //get root for keyboard
            FrameworkElement rootForKeyBoardEvent = hotSpot as FrameworkElement;
            while (rootForKeyBoardEvent != null) { if (rootForKeyBoardEvent.Parent == null) break; rootForKeyBoardEvent = rootForKeyBoardEvent.Parent as FrameworkElement; }
            rootForKeyBoardEvent.KeyDown += new KeyEventHandler(TransformCanvas_KeyPressStopRegionResize);
            this._keyRoot = rootForKeyBoardEvent;
        }

        /// <summary>
        /// First click of a redraw. In rectangle mode the panel moves to the click, its Border
        /// shrinks to 0 × 0, and the move and next-click handlers take over sizing. In polygon mode
        /// the vertex list restarts at the click, and further clicks add vertices. The handler then
        /// removes itself so it runs only once.
        /// </summary>
        private void TransformCanvas_MouseLeftButtonDownDrawbleRegionSetOrigin(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this._clickPosition = new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y);
            if (this._selectedHotSpot == null) return;
            if (this.CurrentApplication.ImageMapDrawMode == App.ImageMapHotSpotDrawMode.Rectangle)
            {
                Canvas.SetLeft(this._selectedHotSpot, this._clickPosition.X);
                Canvas.SetTop(this._selectedHotSpot, this._clickPosition.Y);
                Border hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Border;
                hotSpotDrawableRegion.Width = 0;
                hotSpotDrawableRegion.Height = 0;
                this.TransformCanvas.MouseLeftButtonDown += new MouseButtonEventHandler(this.TransformCanvas_MouseResizeRegionSetWidthHeight);
                this.TransformCanvas.MouseMove += new MouseEventHandler(this.TransformCanvas_MouseMoveResizeDrawableRegion);
            }
            else
            {
                Polygon hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Polygon;
                hotSpotDrawableRegion.Points.Clear();
                hotSpotDrawableRegion.Points.Add(this._clickPosition);
                this.TransformCanvas.MouseLeftButtonDown += TransformCanvas_MouseLeftButtonDownAddPoint;
                this.TransformCanvas.MouseMove += TransformCanvas_MouseMoveResizeDrawablePolygonRegion;
            }
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownDrawbleRegionSetOrigin;
        }
        /// <summary>
        /// Second click of a rectangle redraw; the size comes from the last mouse move, not from
        /// this click. After the normal handlers are restored, the panel's left and top are saved
        /// as X and Y and its size as "width;height", all with the current culture. An origin of
        /// (100, 50) with the pointer last at (160, 90) saves 100, 50 and "60;40".
        /// </summary>
        private void TransformCanvas_MouseResizeRegionSetWidthHeight(object sender, MouseButtonEventArgs e)
        {
            Border hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Border;
            this.TransformCanvas.MouseMove -= new MouseEventHandler(this.TransformCanvas_MouseMoveResizeDrawableRegion);
            this.TransformCanvas.MouseLeftButtonDown -= new MouseButtonEventHandler(this.TransformCanvas_MouseResizeRegionSetWidthHeight);
            // The key handler is detached from _keyRoot, the element it was attached to.
            this._keyRoot.KeyDown -= new KeyEventHandler(TransformCanvas_KeyPressStopRegionResize);
            this.AddEventHandlers();
            ((FrameworkElement)this._selectedHotSpot).MouseLeftButtonDown += new MouseButtonEventHandler(HotSpotDrawableRegion_MouseLeftButtonDown);
            XElement rowData = XElement.Parse(Convert.ToString(((FrameworkElement)this._selectedHotSpot).Tag));
            this.HandleHotSpotMouseFlyout(rowData, this._selectedHotSpot, true);
            rowData.Attribute(this.CurrentApplication.MapHotSpotXColumnName).Value = Convert.ToString(Canvas.GetLeft(this._selectedHotSpot));
            rowData.Attribute(this.CurrentApplication.MapHotSpotYColumnName).Value = Convert.ToString(Canvas.GetTop(this._selectedHotSpot));
            if (!string.IsNullOrEmpty(this.CurrentApplication.HotSpotDrawableRegionColumnName)) rowData.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value = string.Format("{0};{1}", hotSpotDrawableRegion.Width, hotSpotDrawableRegion.Height);
            XElement itemsList = new XElement("Items");
            itemsList.Add(rowData);
            this._selectedHotSpot = null;
            this._isMouseCapture = false;
            _spMapHotSpotListClient.BeginUpdateListItems(this.CurrentApplication.MapHotSpotListName, itemsList, this._resultSet.Element("ViewFields"));
        }


        /// <summary>
        /// Adds polygon vertices. A click while dblClickFlag is false adds a point and opens the
        /// 300 ms window; a click inside that window adds a last point and finishes. Between clicks
        /// the move handler keeps replacing the last vertex, so each click fixes the preview
        /// vertex, and the vertex it adds then follows the pointer.
        /// </summary>
        private void TransformCanvas_MouseLeftButtonDownAddPoint(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (this._selectedHotSpot == null) return;
            Polygon hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Polygon;

            if (!this.dblClickFlag)
            {
                this.dblClickTimer = new Timer(this.dblClickDelegate, null, 300, 0);
                this.dblClickFlag = true;
                this._isMouseCapture = true;
                this._clickPosition = new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y);
                hotSpotDrawableRegion.Points.Add(this._clickPosition);
            }
            else
            {
                hotSpotDrawableRegion.Points.Add(new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y));
                this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownAddPoint;
                this._keyRoot.KeyDown -= new KeyEventHandler(TransformCanvas_KeyPressStopRegionResize);
                this.AddEventHandlers();
                ((FrameworkElement)this._selectedHotSpot).MouseLeftButtonDown += new MouseButtonEventHandler(HotSpotDrawableRegion_MouseLeftButtonDown);
                this.TransformCanvas.MouseMove -= TransformCanvas_MouseMoveResizeDrawableRegion;
                XElement rowData = XElement.Parse(Convert.ToString(((FrameworkElement)this._selectedHotSpot).Tag));
                this.HandleHotSpotMouseFlyout(rowData, this._selectedHotSpot, true);

                if (!string.IsNullOrEmpty(this.CurrentApplication.HotSpotDrawableRegionColumnName))
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < hotSpotDrawableRegion.Points.Count; i++)
                    {
                        // Stored as invariant "x,y;" pairs with a trailing semicolon, so a decimal
                        // comma cannot split a number. For example, (10.5,20) and (30,40) become
                        // "10.5,20;30,40;". The parser splits on both ',' and ';' and drops empty
                        // entries, so the trailing ';' is harmless.
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1};", hotSpotDrawableRegion.Points[i].X, hotSpotDrawableRegion.Points[i].Y));
                    }
                    rowData.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value = sb.ToString();
                }

                // Rebuilding from the updated copy reuses the named panel, draws the saved points
                // and writes the new XML into Tag, so a later cancel or edit starts from this
                // shape.
                this.BuildDrawableRegionHotSpot(rowData);

                XElement itemsList = new XElement("Items");
                itemsList.Add(rowData);
                this._selectedHotSpot = null;
                this._isMouseCapture = false;
                this.TransformCanvas.MouseMove -= this.TransformCanvas_MouseMoveResizeDrawablePolygonRegion;
                // Sends only this row, together with the result set's ViewFields.
                _spMapHotSpotListClient.BeginUpdateListItems(this.CurrentApplication.MapHotSpotListName, itemsList, this._resultSet.Element("ViewFields"));
            }
        }


        /// <summary>
        /// Callback of the one-shot System.Threading.Timer, so it runs on a thread-pool thread
        /// about 300 ms after the click. It returns vertex clicks to single-click behavior and
        /// disposes that timer.
        /// </summary>
        private void ResetDblClickFlag(Object stateInfo)
        {
            this.dblClickFlag = false;
            this.dblClickTimer.Dispose();
        }

        /// <summary>
        /// Any key, not only Escape, cancels a region redraw. Child 0, the shape being drawn, is
        /// removed, every drawing handler is detached, and the region is rebuilt from the Tag XML,
        /// which still holds the saved shape; nothing is sent to the list.
        /// </summary>
        private void TransformCanvas_KeyPressStopRegionResize(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            if (this._selectedHotSpot == null) return;
            this._selectedHotSpot.Children.RemoveAt(0);
            ((FrameworkElement)sender).KeyDown -= new KeyEventHandler(TransformCanvas_KeyPressStopRegionResize);
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownDrawbleRegionSetOrigin;
            this.TransformCanvas.MouseMove -= TransformCanvas_MouseMoveResizeDrawableRegion;
            this.TransformCanvas.MouseMove -= TransformCanvas_MouseMoveResizeDrawablePolygonRegion;
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownAddPoint;
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseResizeRegionSetWidthHeight;
            this.AddEventHandlers();
            ((FrameworkElement)this._selectedHotSpot).MouseLeftButtonDown += new MouseButtonEventHandler(HotSpotDrawableRegion_MouseLeftButtonDown);
            XElement rowData = XElement.Parse(Convert.ToString(((FrameworkElement)this._selectedHotSpot).Tag));
            this.BuildDrawableRegionHotSpot(rowData);
            this._isMouseCapture = false;
            this._selectedHotSpot = null;
        }
        /// <summary>
        /// The size is the pointer position minus the origin, applied only when both parts are
        /// positive. Origin (100, 50) with the pointer at (160, 90) gives 60 × 40; moving left of
        /// or above the origin keeps the last size.
        /// </summary>
        private void TransformCanvas_MouseMoveResizeDrawableRegion(object sender, MouseEventArgs e)
        {
            double newWidth = e.GetPosition(TransformCanvas).X - _clickPosition.X;
            double newHeight = e.GetPosition(TransformCanvas).Y - _clickPosition.Y;
            if ((this.CurrentApplication.ImageMapDrawMode == App.ImageMapHotSpotDrawMode.Rectangle) && newWidth > 0 && newHeight > 0)
            {
                Border hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Border;
                hotSpotDrawableRegion.Width = newWidth;
                hotSpotDrawableRegion.Height = newHeight;
            }
        }
        /// <summary>
        /// Rubber-band vertex: while only the first vertex exists, a second one is added at the
        /// pointer; after that, the last vertex is replaced on each move.
        /// </summary>
        private void TransformCanvas_MouseMoveResizeDrawablePolygonRegion(object sender, MouseEventArgs e)
        {
            if (this._selectedHotSpot == null) return;
            Polygon hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Polygon;
            if (hotSpotDrawableRegion.Points.Count == 1)
                hotSpotDrawableRegion.Points.Add(new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y));
            else if (hotSpotDrawableRegion.Points.Count >= 2)
            {
                hotSpotDrawableRegion.Points.RemoveAt(hotSpotDrawableRegion.Points.Count - 1);
                hotSpotDrawableRegion.Points.Add(new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y));
            }
        }
        #endregion

        #region Handle Polyline
        /// <summary>
        /// Same flow as HotSpotDrawableRegion_MouseLeftButtonDown, for lines.
        /// </summary>
        private void HotSpotDrawableLine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel hotSpot = sender as StackPanel;
            if (hotSpot == null) return;
            this._selectedHotSpot = hotSpot;

            if (!this.CurrentApplication.IsHotSpotRegionEditEnabled && this.CurrentApplication.HotSpotDetailsViewSource == HotSpotDetailsViewType.WebPart)
            {
                //rowData is stored on the hotspot tag
                XElement rowData = XElement.Parse(Convert.ToString(hotSpot.Tag));
                XElement dataToSend = new XElement("HotSpotMouseLeftButtonDown",
                                                       new XAttribute("Items",
                                                                      rowData.Attribute(this.CurrentApplication.IDColumnName).Value));
                base.SendEvent(dataToSend);
            }
            else if (this._isMouseCapture == false)
            {
                ShowHotSpotDetailsWindow(hotSpot);
                this._isMouseCapture = true;
                e.Handled = true;
            }


            if (this.LayoutRoot.Children.Contains(this._hotSpotFlyOutLabelRoot))
                this.LayoutRoot.Children.Remove(this._hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }

        /// <summary>
        /// Same setup as BeginHotSpotRegionResize. The next canvas click goes to the line origin
        /// handler, and key presses go to TransformCanvas_KeyPressStopLineResize.
        /// </summary>
        protected override void BeginHotSpotLineResize(Panel hotSpot)
        {
            this._isMouseCapture = true;
            XElement rowData = XElement.Parse(Convert.ToString(hotSpot.Tag));
            this.HandleHotSpotMouseFlyout(rowData, hotSpot, false);
            hotSpot.MouseLeftButtonDown -= new MouseButtonEventHandler(HotSpotDrawableLine_MouseLeftButtonDown);
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownPan;
            this.TransformCanvas.MouseLeftButtonUp -= TransformCanvas_MouseLeftButtonUpPan;
            this.TransformCanvas.MouseLeftButtonDown += TransformCanvas_MouseLeftButtonDownDrawbleLineSetOrigin;
            //get root for keyboard
            FrameworkElement rootForKeyBoardEvent = hotSpot as FrameworkElement;
            while (rootForKeyBoardEvent != null) { if (rootForKeyBoardEvent.Parent == null) break; rootForKeyBoardEvent = rootForKeyBoardEvent.Parent as FrameworkElement; }
            rootForKeyBoardEvent.KeyDown += new KeyEventHandler(TransformCanvas_KeyPressStopLineResize);
            this._keyRoot = rootForKeyBoardEvent;
        }
        /// <summary>
        /// Restarts the polyline at the click; later moves and clicks extend it. The handler
        /// removes itself after one run.
        /// </summary>
        private void TransformCanvas_MouseLeftButtonDownDrawbleLineSetOrigin(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this._clickPosition = new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y);
            if (this._selectedHotSpot == null) return;
            Polyline hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Polyline;
            hotSpotDrawableRegion.Points.Clear();
            hotSpotDrawableRegion.Points.Add(this._clickPosition);
            this.TransformCanvas.MouseLeftButtonDown += TransformCanvas_MouseLeftButtonDownAddLinePoint;
            this.TransformCanvas.MouseMove += TransformCanvas_MouseMoveResizeDrawableLine;
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownDrawbleLineSetOrigin;
        }
        /// <summary>
        /// Same two-click pattern as TransformCanvas_MouseLeftButtonDownAddPoint: a click opens the
        /// 300 ms window and adds a vertex, and a second click within it finishes the line.
        /// </summary>
        private void TransformCanvas_MouseLeftButtonDownAddLinePoint(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            Polyline hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Polyline;

            if (!this.dblClickFlag)
            {
                this.dblClickTimer = new Timer(this.dblClickDelegate, null, 300, 0);
                this.dblClickFlag = true;
                this._isMouseCapture = true;
                this._clickPosition = new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y);
                hotSpotDrawableRegion.Points.Add(this._clickPosition);
            }
            else
            {
                hotSpotDrawableRegion.Points.Add(new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y));
                this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownAddLinePoint;
                this._keyRoot.KeyDown -= new KeyEventHandler(TransformCanvas_KeyPressStopLineResize);
                this.AddEventHandlers();
                ((FrameworkElement)this._selectedHotSpot).MouseLeftButtonDown += new MouseButtonEventHandler(HotSpotDrawableLine_MouseLeftButtonDown);
                this.TransformCanvas.MouseMove -= TransformCanvas_MouseMoveResizeDrawableLine;
                XElement rowData = XElement.Parse(Convert.ToString(((FrameworkElement)this._selectedHotSpot).Tag));
                this.HandleHotSpotMouseFlyout(rowData, this._selectedHotSpot, true);
                
                if (!string.IsNullOrEmpty(this.CurrentApplication.HotSpotDrawableRegionColumnName))
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < hotSpotDrawableRegion.Points.Count; i++)
                    {
                        // Points are saved with the invariant culture as "x,y;" pairs, the format
                        // BuildDrawableLineHotSpot reads: (10, 10) and (50, 10) become
                        // "10,10;50,10;".
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1};", hotSpotDrawableRegion.Points[i].X, hotSpotDrawableRegion.Points[i].Y));
                    }
                    rowData.Attribute(this.CurrentApplication.HotSpotDrawableRegionColumnName).Value = sb.ToString();
                }

                // The rebuild writes the new points into the panel's Tag before the row is sent.
                this.BuildDrawableLineHotSpot(rowData);
                
                XElement itemsList = new XElement("Items");
                itemsList.Add(rowData);
                this._selectedHotSpot = null;
                this._isMouseCapture = false;
                _spMapHotSpotListClient.BeginUpdateListItems(this.CurrentApplication.MapHotSpotListName, itemsList, this._resultSet.Element("ViewFields"));
            }
        }

        /// <summary>
        /// Any key cancels the line redraw; the line is rebuilt from the Tag XML, and nothing is
        /// sent to the list.
        /// </summary>
        private void TransformCanvas_KeyPressStopLineResize(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            if (this._selectedHotSpot == null) return;
            this._selectedHotSpot.Children.RemoveAt(0);
            ((FrameworkElement)sender).KeyDown -= new KeyEventHandler(TransformCanvas_KeyPressStopLineResize);
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownDrawbleLineSetOrigin;
            this.TransformCanvas.MouseLeftButtonDown -= TransformCanvas_MouseLeftButtonDownAddLinePoint;
            this.TransformCanvas.MouseMove -= TransformCanvas_MouseMoveResizeDrawableLine;
            this.AddEventHandlers();
            ((FrameworkElement)this._selectedHotSpot).MouseLeftButtonDown += new MouseButtonEventHandler(HotSpotDrawableLine_MouseLeftButtonDown);
            XElement rowData = XElement.Parse(Convert.ToString(((FrameworkElement)this._selectedHotSpot).Tag));
            this.BuildDrawableLineHotSpot(rowData);
            this._selectedHotSpot = null;
            this._isMouseCapture = false;
        }
        /// <summary>
        /// Same rubber-band behavior as the polygon move handler.
        /// </summary>
        private void TransformCanvas_MouseMoveResizeDrawableLine(object sender, MouseEventArgs e)
        {
            if (this._selectedHotSpot == null) return;
            Polyline hotSpotDrawableRegion = this._selectedHotSpot.Children[0] as Polyline;
            if (hotSpotDrawableRegion.Points.Count == 1)
                hotSpotDrawableRegion.Points.Add(new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y));
            else if (hotSpotDrawableRegion.Points.Count >= 2)
            {
                hotSpotDrawableRegion.Points.RemoveAt(hotSpotDrawableRegion.Points.Count - 1);
                hotSpotDrawableRegion.Points.Add(new Point(e.GetPosition(this.TransformCanvas).X, e.GetPosition(this.TransformCanvas).Y));
            }
        }
        #endregion

        #endregion App specific code ends here

        #region Image Event handlers

        /// <summary>
        /// Records the grab point in TransformCanvas coordinates, captures the mouse, and follows
        /// moves until the button is released.
        /// </summary>
        private void TransformCanvas_MouseLeftButtonDownPan(object sender, MouseButtonEventArgs e)
        {
            this._clickPosition = e.GetPosition(this.TransformCanvas);
            this.TransformCanvas.CaptureMouse();
            this._isMouseCapture = true;
            this.TransformCanvas.MouseMove += TransformCanvas_MouseMovePan;
        }

        /// <summary>
        /// Ends the pan and detaches the move handler.
        /// </summary>
        private void TransformCanvas_MouseLeftButtonUpPan(object sender, MouseButtonEventArgs e)
        {
            this.ReleaseMouseCapture();
            this._isMouseCapture = false;
            this.TransformCanvas.MouseMove -= TransformCanvas_MouseMovePan;
        }

        private void TransformCanvas_MouseMovePan(object sender, MouseEventArgs e)
        {
            if (this._isMouseCapture == true)
            {
                Pan(e.GetPosition(this.LayoutRoot));
            }
        }

        private void ZoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Pans the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        private void Pan(Point point)
        {
            // Keeps the grabbed point under the pointer. A grab at (100, 50) with scale 2 and the
            // pointer at (300, 200) in LayoutRoot gives left 100 and top 100.
            Canvas.SetLeft(this.TransformCanvas, point.X - this._clickPosition.X * this.ScaleTransform.ScaleX);
            Canvas.SetTop(this.TransformCanvas, point.Y - this._clickPosition.Y * this.ScaleTransform.ScaleY);
        }

        /// <summary>
        /// Zooms the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="scale">The scale.</param>
        private void Zoom(Point point, double scale)
        {
            // Shows the scale as a rounded percentage, so 0.35 appears as "35%".
            txtZoom.Text = Math.Round(scale * 100).ToString() + "%";
            this.ScaleTransform.ScaleX = scale;
            this.ScaleTransform.ScaleY = scale;
            this.ScaleTransform.CenterX = point.X;
            this.ScaleTransform.CenterY = point.Y;
            // LayoutRoot is resized to the image's pixels times the scale, so the scroll extent
            // follows the zoom; before an image loads, its size is left alone.
            if (this.Image.Source != null)
            {
                this.LayoutRoot.Width = ((BitmapSource)this.Image.Source).PixelWidth * scale;
                this.LayoutRoot.Height = ((BitmapSource)this.Image.Source).PixelHeight * scale;
            }
            Canvas.SetLeft(this.Image, 0);
            Canvas.SetTop(this.Image, 0);
            // The translation is point times scale minus point: (400, 300) at 1.5 gives (200,
            // 150).
            this.TranslateTransform.X = (point.X * this.ScaleTransform.ScaleX) - point.X;
            this.TranslateTransform.Y = (point.Y * this.ScaleTransform.ScaleY) - point.Y;
        }

        /// <summary>
        /// Takes one 0.1 step on press, then arms the hold timer. The tick handler is added on each
        /// press and removed on release.
        /// </summary>
        private void ImgPlus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Math.Round(this.currentZoomLevel, 2) + this._smallChange <= this._maximum)
            {
                this.currentZoomLevel = Math.Round(this.currentZoomLevel, 2) + this._smallChange;
                Zoom(new Point(ActualWidth / 2, ActualHeight / 2), Math.Round(this.currentZoomLevel, 2));
            }
            this.myDispatcherTimer.Tick += new EventHandler(Tick_Plus);
            this.myDispatcherTimer.Start();
        }

        /// <summary>
        /// Mirror of the plus button; at 0.1 no further step is taken.
        /// </summary>
        private void ImgMinus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Math.Round(this.currentZoomLevel, 2) - this._smallChange >= this._minimum)
            {
                this.currentZoomLevel = Math.Round(this.currentZoomLevel, 2) - this._smallChange;
                Zoom(new Point(ActualWidth / 2, ActualHeight / 2), Math.Round(this.currentZoomLevel, 2));
            }
            this.myDispatcherTimer.Tick += new EventHandler(Tick_Minus);
            this.myDispatcherTimer.Start();
        }

        /// <summary>
        /// A text holding '%' loses its last character, so "150%" becomes "150", giving a scale of
        /// 1.5. The text is parsed with the current culture, and values that cannot be parsed or
        /// fall outside 5 to 400 are ignored.
        /// </summary>
        private void TxtZoom_TextInput(object sender, TextCompositionEventArgs e)
        {
            string zoomValue = string.Empty;
            if (this.txtZoom.Text.Contains('%'))
                zoomValue = this.txtZoom.Text.Substring(0, this.txtZoom.Text.Length - 1);
            else
                zoomValue = this.txtZoom.Text;
            double parsedZoom;
            if (double.TryParse(zoomValue, out parsedZoom) && (Convert.ToDouble(zoomValue) / 100) >= this._minimum && (Convert.ToDouble(zoomValue) / 100) <= this._maximum)
            {
                this.currentZoomLevel = Convert.ToDouble(zoomValue) / 100;
                Zoom(new Point(ActualWidth / 2, ActualHeight / 2), Convert.ToDouble(zoomValue) / 100);
            }
        }

        /// <summary>
        /// After a two-second hold, one tick steps all the way to the limit, applying each step
        /// through Zoom: from 1.0 that is 30 steps to 4.0. The timer then stops.
        /// </summary>
        public void Tick_Plus(object o, EventArgs sender)
        {
            while (Math.Round(this.currentZoomLevel, 2) + this._smallChange <= this._maximum)
            {
                this.currentZoomLevel = Math.Round(this.currentZoomLevel, 2) + this._smallChange;
                Zoom(new Point(ActualWidth / 2, ActualHeight / 2), Math.Round(this.currentZoomLevel, 2));
            }
            this.myDispatcherTimer.Stop();
        }

        /// <summary>
        /// From 1.0 it steps down to 0.1. One more step would give 0.0, below 0.05, so the buttons
        /// and the wheel stop at 0.1 while the text box accepts values down to 5%.
        /// </summary>
        public void Tick_Minus(object o, EventArgs sender)
        {
            while (Math.Round(this.currentZoomLevel, 2) - this._smallChange >= this._minimum)
            {
                this.currentZoomLevel = Math.Round(this.currentZoomLevel, 2) - this._smallChange;
                Zoom(new Point(ActualWidth / 2, ActualHeight / 2), Math.Round(this.currentZoomLevel, 2));
            }
            this.myDispatcherTimer.Stop();
        }

        /// <summary>
        /// A release within two seconds stops the timer first, so a short click is a single step.
        /// </summary>
        private void ImgPlus_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.myDispatcherTimer.Stop();
            this.myDispatcherTimer.Tick -= new EventHandler(Tick_Plus);
        }

        private void ImgMinus_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.myDispatcherTimer.Stop();
            this.myDispatcherTimer.Tick -= new EventHandler(Tick_Minus);
        }

        #endregion Image Event handlers
    }
}
