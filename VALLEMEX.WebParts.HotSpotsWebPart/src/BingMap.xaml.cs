/*
 * Draws the rows of a list result set as hot spots on a Bing Maps control, draws KML overlays
 * beneath them, and lets users inspect, drag or redraw hot spots and save the changes back to the
 * list. The base class drives rendering through the overridden Fill*, Build*, Show/Hide and Clear
 * methods. Each hot spot built by MakeBasicHotSpot is a MapLayer named after its row ID, and its
 * Tag holds the row XML that later handlers parse back. Every drawn location is also collected in
 * _hotSpotLocations, which SetMapCenterPointAndZoom fits the view to. Overlays download one after
 * another and are drawn into layers named Overlay_n. Edit modes attach temporary handlers to Map
 * and to the root element, and remove them when the user finishes or cancels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using VALLEMEX.WebParts.ExtensionMethods;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using VALLEMEX.UserControls.ListRecordViewerControl;
using System.Net;
using ImageTools.Controls;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;


namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public partial class BingMap : MapControlBase
    {
        /// <summary>
        /// Zoom level saved by the combo box handlers just before a redraw, paired with
        /// currentCenterPos; it stays NaN until the first selection change.
        /// </summary>
        private double currentZoomLevel = double.NaN;
        /// <summary>
        /// Center saved alongside currentZoomLevel. SetMapCenterPointAndZoom restores it once and
        /// then sets it to (0,0,0,Ground), which it treats as "nothing saved", so only the next fit
        /// after a combo change keeps the user's view.
        /// </summary>
        private Location currentCenterPos;

        /// <summary>
        /// One processed KML element per configured overlay, appended by ReadKML_OpenReadCompleted
        /// in download order, so index n here matches _overlays[n]; a failed download still adds an
        /// empty "kml" element to keep the two lists aligned.
        /// </summary>
        private List<XElement> _overlayShapes = new List<XElement>();

        /// <summary>
        /// Map location under the pointer at the latest pin click; EndHotSpotMove stores or
        /// geocodes this value, not the pin's dragged position.
        /// </summary>
        private Location _clickPosition;
        /// <summary>
        /// Layer currently being dragged or redrawn; null outside an edit, and the edit handlers
        /// return early when it is null.
        /// </summary>
        private MapLayer _selectedHotSpot;
        /// <summary>
        /// Distinct locations the view should fit: pins, region and line vertices, cluster centers
        /// and, when auto-centering, overlay points. It is created and reset in ClearDataPoints,
        /// which must run before any Build* method adds to it.
        /// </summary>
        private List<Location> _hotSpotLocations;

        /// <summary>
        /// <Overlay name , its points>
        /// </summary>
        private Dictionary<string, LocationCollection> _overlaysShapesLocations;

        /// <summary>
        /// overlay parameters, <array "url;name;source">
        /// </summary>
        /// 
        private List<OverlayData> _overlays;
        /// <summary>
        /// Index of the overlay whose KML download is in flight; it also selects the Source passed
        /// to ProcessKML when that download completes.
        /// </summary>
        private int _overlayCounter = 0;
        /// <summary>
        /// Names of the overlay layers currently checked on, kept free of duplicates by the
        /// Contains checks in the checkbox handlers.
        /// </summary>
        private List<string> _selectedOverlays = new List<string>();

        /// <summary>
        /// default is false, becomes true when a click freezes the coordinate display
        /// </summary>
        private bool _isMouseLeftButonClicked = false;

        /// <summary>
        /// The "Mapping Issues" window from ShowHotSpotInfoWindow, kept so an edit button inside it
        /// can close it.
        /// </summary>
        private InformationWindow _infoWindow;

        /// <summary>
        /// Exposes the same key the constructor hands to the map's credentials provider.
        /// </summary>
        public string BingKey
        {
            get
            {
                return CurrentApplication.BingMapKey;
            }
        }

        /// <summary>
        /// KmlAttribute class, description of kml shape, as Key and Value 
        /// </summary>
        public class KmlAttribute
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        // regular expression used to parse each blob of KML attributes (the Description element)
        private static Regex[] parseKml = new[] 
        {
            new Regex(@"<tr><td>(?<name>[a-z0-9_]+)</td><td>(?<value>.*?)</td>", RegexOptions.IgnoreCase),
            new Regex(@"<tr(\s+.*?)?>\s*<th>(?<name>[a-z0-9_]+)</th>\s*<td>(?<value>.*?)</td>", RegexOptions.IgnoreCase)
        };


        /// <summary>
        /// Order matters: InitializeComponent must run first so Map, Banner, coOrdBorder and the
        /// other named elements exist. Sizes come from this.Width and this.Height. Example: a
        /// control 800 by 600 with border 2 and a banner 30 high with bottom margin 5 gives a map
        /// of 796 by 561 and puts bottomStack at top 531.
        /// </summary>
        public BingMap(IDictionary<string, string> properties) :
            base(properties)
        {
            InitializeComponent();

            // Only Road and Aerial are mapped; any other configured mode leaves the mode the
            // control already has.
            switch (CurrentApplication.DefaultBingMapMode)
            {
                case BingMapDisplayMode.Road:                   
                    Map.Mode = new RoadMode();
                    break;
                case BingMapDisplayMode.Aerial:
                    Map.Mode = new AerialMode(true);
                    break;
            }

            // Every tile and service request from the map is authorised with the application's
            // configured key.
            ApplicationIdCredentialsProvider myBingProvider = new ApplicationIdCredentialsProvider(CurrentApplication.BingMapKey);           
            Map.CredentialsProvider = myBingProvider;

            // Hooks the coordinate readout on LayoutRoot; these handlers run whether or not
            // coordinates are shown, but only update a hidden text block when they are off.
            AddEventHandlers();
            // Called here rather than later so the picker is added to LayoutRoot once, at
            // construction.
            ShowColorPicker();

            if (CurrentApplication.ShowCoordinates)
            {
                coOrdBorder.Visibility = Visibility.Visible;
                // A left margin of Width minus 253 pixels pins the coordinate box to the
                // right-hand side of the control, e.g. at 547 for an 800-pixel control.
                coOrdBorder.Margin = new Thickness(this.Width - 253, 0, 0, 0);
            }

            // set the white part inside the border 
            Color borderColor = CurrentApplication.WebPartBorderColor.ToLower().ToColor().GetValueOrDefault();
            LayoutRootBorder.BorderThickness = new Thickness(Convert.ToDouble(CurrentApplication.WebPartBorderThickness));
            LayoutRootBorder.BorderBrush = new SolidColorBrush(borderColor);
            LayoutRootBorder.Padding = new Thickness(0);

            // set the width and height of Map accord to webpart border setting
            Map.Width = this.Width - Convert.ToDouble(CurrentApplication.WebPartBorderThickness) * 2;
            // The border is subtracted on both sides, plus the banner's height and bottom margin,
            // so the map fills exactly the space left inside the web part frame.
            Map.Height = this.Height - Convert.ToDouble(CurrentApplication.WebPartBorderThickness) * 2 - (Banner.Height + Banner.Margin.Bottom);
            // Keeps bottomStack, which holds the exclamation indicator, 30 pixels above the bottom
            // edge of the map.
            Canvas.SetTop(bottomStack, Map.Height - 30);

            // set the width accord to webpart border setting
            Banner.Width = Map.Width;
        }

        /// <summary>
        /// Both handlers sit on LayoutRoot, so clicks on elements that set e.Handled, such as hot
        /// spots and the exclamation image, never reach the coordinate toggle.
        /// </summary>
        private void AddEventHandlers()
        {
            LayoutRoot.MouseMove += LayoutRoot_MouseMove;
            LayoutRoot.MouseLeftButtonDown += LayoutRoot_MouseLeftButtonDown;
        }

        /// <summary>
        /// Clicking toggles a freeze of the coordinate readout: the first click writes the clicked
        /// point, captures the mouse and unhooks MouseMove so the text stays put; the next click
        /// releases capture and rehooks MouseMove. Nothing happens unless coordinates are shown.
        /// </summary>
        private void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Location tempLocation = Map.ViewportPointToLocation(e.GetPosition(Map));
            if (CurrentApplication.ShowCoordinates)
            {
                // Rounds to six decimals, e.g. a latitude of 47.6062095 shows as 47.60621.
                CoOrdText.Text = "Lat : " + Math.Round(tempLocation.Latitude, 6) + " " + "Long : " + Math.Round(tempLocation.Longitude, 6);

                // The flag and the MouseMove subscription change together, so MouseMove is
                // attached exactly when the flag is false.
                if (!_isMouseLeftButonClicked)
                {
                    LayoutRoot.CaptureMouse();
                    _isMouseLeftButonClicked = true;
                    LayoutRoot.MouseMove -= LayoutRoot_MouseMove;
                }
                else
                {
                    // Rehooking here restores live tracking; the -= earlier guarantees it is not
                    // attached twice.
                    LayoutRoot.ReleaseMouseCapture();
                    _isMouseLeftButonClicked = false;
                    LayoutRoot.MouseMove += LayoutRoot_MouseMove;
                }
            }
        }

        /// <summary>
        /// Live readout of the pointer position converted from viewport pixels to latitude and
        /// longitude; detached while the display is frozen.
        /// </summary>
        private void LayoutRoot_MouseMove(object sender, MouseEventArgs e)
        {
            Location tempLocation = Map.ViewportPointToLocation(e.GetPosition(Map));
            CoOrdText.Text = "Lat : " + Math.Round(tempLocation.Latitude, 6) + " " + "Long : " + Math.Round(tempLocation.Longitude, 6);

        }

        /// <summary>
        /// Sets up the size combo, except in DrawableRegion mode, where it stays hidden. The items
        /// are display names, and the chosen one is mapped back to an internal column name through
        /// the ViewFields element of the result set.
        /// </summary>
        protected override void FillMagnitudeComboBox()
        {
            // Regions are sized by their own coordinates, so this mode has no magnitude column to
            // choose.
            if (CurrentApplication.RenderMode != HotSpotRenderMode.DrawableRegion)
            {
                
                cmbSize.Visibility = Visibility.Visible;
                txtSize.Visibility = Visibility.Visible;
                cmbSize.ItemsSource = _MapHotSpotMagnitudeColumns;
                
                if (cmbSize.Items.Count > 0)
                {
                    cmbSize.SelectedIndex = 0;
                    string index = string.Empty;

                    // Finds the longest display text, e.g. "Population" out of ["Size",
                    // "Population"], to size the combo box.
                    foreach (object item in cmbSize.Items)
                    {
                        if (item.ToString().Length > index.Length)
                            index = item.ToString();
                    }

                    // Width is the measured width of a detached TextBlock holding the longest text
                    // plus a 35-pixel allowance.
                    cmbSize.Width = new TextBlock() { Text = index }.ActualWidth + 35;
                    // First throws InvalidOperationException if no ViewField carries this display
                    // name, so every magnitude column name must appear in ViewFields.
                    _selectedMapHotSpotMagnitudeColumnName = _resultSet.Element("ViewFields").Elements().First(s1 => s1.Attribute("DisplayName").Value == _MapHotSpotMagnitudeColumns[0]).Attribute("Name").Value; 
                    
                    // Subscribed only after SelectedIndex is set to 0, so the initial selection
                    // does not trigger a redraw.
                    cmbSize.SelectionChanged += new SelectionChangedEventHandler(CmbSize_SelectionChanged);
                    
                }
                
            }
        }

        /// <summary>
        /// Redraws all visible rows with a different magnitude column. The zoom and center are
        /// saved first, so a refit run during the redraw restores the current view instead of
        /// jumping.
        /// </summary>
        private void CmbSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Must be captured before UpdateVisibleDataPoints runs, because
            // SetMapCenterPointAndZoom reads and then clears these values.
            currentZoomLevel = Map.ZoomLevel;
            currentCenterPos = new Location(Map.Center);

            if (_resultSet.Descendants("Item") == null) return;

            String value = (string)cmbSize.SelectedItem;
            // Same lookup as in FillMagnitudeComboBox; an unknown display name throws.
            _selectedMapHotSpotMagnitudeColumnName = _resultSet.Element("ViewFields").Elements().First(s1 => s1.Attribute("DisplayName").Value == value).Attribute("Name").Value;

            IEnumerable<XElement> resultSet;
            // When a filter is active, only rows whose ID attribute is in _filterIds are redrawn;
            // a null _filterIds means every Item row.
            if (_filterIds != null)
                resultSet = _resultSet.Descendants("Item").Where(row => _filterIds.Contains(row.Attribute(CurrentApplication.IDColumnName).Value));
            else
                resultSet = _resultSet.Descendants("Item");

            // The selected column name is stored in the shared base field before this call, so the
            // rebuild sees the new choice.
            UpdateVisibleDataPoints(resultSet);
        }

        /// <summary>
        /// Same pattern as the size combo, but shown in every render mode, because status colours
        /// also apply to regions and lines.
        /// </summary>
        protected override void FillStatusComboBox()
        {
                        
            cmbColor.Visibility = Visibility.Visible;
            txtColor.Visibility = Visibility.Visible;
            cmbColor.ItemsSource = _MapHotSpotStatusColumnName;
            if (cmbColor.Items.Count > 0)
            {
                cmbColor.SelectedIndex = 0;
                string index = string.Empty;

                foreach (object item in cmbColor.Items)
                {
                    if (item.ToString().Length > index.Length)
                        index = item.ToString();
                }

                cmbColor.Width = new TextBlock() { Text = index }.ActualWidth + 35;
                // The first status display name becomes the default column; as above, it must
                // exist in ViewFields.
                _selectedMapHotSpotStatusColumnName = _resultSet.Element("ViewFields").Elements().First(s1 => s1.Attribute("DisplayName").Value == _MapHotSpotStatusColumnName[0]).Attribute("Name").Value;
                
                
                // Attached after the initial selection so setting index 0 does not cause a redraw.
                cmbColor.SelectionChanged += new SelectionChangedEventHandler(CmbColor_SelectionChanged);

            }
        }

        /// <summary>
        /// Redraws with another status column, saving the view first so the refit keeps it.
        /// </summary>
        private void CmbColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            currentZoomLevel = Map.ZoomLevel;
            currentCenterPos = new Location(Map.Center);

            if (_resultSet.Descendants("Item") == null) return;

            String value = (string)cmbColor.SelectedItem;
            _selectedMapHotSpotStatusColumnName = _resultSet.Element("ViewFields").Elements().First(s1 => s1.Attribute("DisplayName").Value == value).Attribute("Name").Value;

            IEnumerable<XElement> resultSet;
            if (_filterIds != null)
                resultSet = _resultSet.Descendants("Item").Where(row => _filterIds.Contains(row.Attribute(CurrentApplication.IDColumnName).Value));
            else
                resultSet = _resultSet.Descendants("Item");

            UpdateVisibleDataPoints(resultSet);
            
        }

        /// <summary>
        /// Parses MapOverlayDef as entries separated by "|", each "url;name;source". Example:
        /// "a.kml;Roads;GoogleMap|b.kml;Parcels;ArcGIS" gives two OverlayData with IDs 0 and 1. An
        /// entry with fewer than three ';' parts throws IndexOutOfRangeException at param[2].
        /// </summary>
        protected override void FillOverlaysComBox()
        {
            
            //read overlay param string
            if (!String.IsNullOrEmpty(CurrentApplication.MapOverlayDef))
            {
                _overlays = new List<OverlayData>();
                int count = 0;

                // RemoveEmptyEntries drops blanks from "||" or a trailing "|", so an all-separator
                // string yields no overlays and the controls stay hidden.
                string[] aStrParam = CurrentApplication.MapOverlayDef.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string strParam in aStrParam)
                {
                    string[] param = strParam.Split(';');
                    // ID equals the list position, the same index DisplayOverlay puts into the
                    // layer name Overlay_n.
                    _overlays.Add(new OverlayData
                    {
                        ID = count,
                        KMLUrl = param[0],
                        Name = param[1],
                        Source = param[2]
                    });
                    count++;
                }

                // The controls appear only when at least one overlay parsed.
                if (_overlays.Count > 0)
                {                    
                    // Only the first KML is requested here; each completion in
                    // ReadKML_OpenReadCompleted requests the next, so downloads never overlap and
                    // _overlayCounter stays valid.
                    cmbOverlays.ItemsSource = _overlays;
                    
                    txtOverlays.Visibility = Visibility.Visible;
                    cmbOverlays.Visibility = Visibility.Visible;
                    cmbOverlaysImg.Visibility = Visibility.Visible;

                    //read kml to as xelement
                    LoadOverlay(_overlays.First().KMLUrl);

                }

            }
           
        }

        /// <summary>
        /// Uses a new WebClient per download, and its completion runs ReadKML_OpenReadCompleted. A
        /// malformed URL string throws UriFormatException here, before any request starts.
        /// </summary>
        private void LoadOverlay(string url)
        {
            WebClient client = new WebClient();
            client.OpenReadCompleted += new OpenReadCompletedEventHandler(ReadKML_OpenReadCompleted);           
            client.OpenReadAsync(new Uri(url));
        }

        /// <summary>
        /// Downloads are chained one at a time, so _overlayCounter always points at the overlay
        /// whose KML just arrived, and its Source matches. If a download fails, that overlay is
        /// kept empty and the chain goes on.
        /// </summary>
        private void ReadKML_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            //read result as xelement
            XElement processedKML = new XElement("kml");
            // An error or cancellation leaves the empty "kml" element, which DisplayOverlay turns
            // into an empty layer.
            if (e.Error == null && !e.Cancelled)
            {
                // DisplayOverlay later reads the ShapeType, Coordinates, style and Description
                // attributes from the descendants of the element that ProcessKML returns.
                XDocument orgKML = XDocument.Load(e.Result);
                processedKML = ProcessKML(orgKML, _overlays[_overlayCounter].Source);
            }

            //save xelement to a list
            _overlayShapes.Add(processedKML);

            // Advanced after the add, so it now counts the overlays handled so far.
            _overlayCounter++;

            //if loading more
            if (_overlayCounter != _overlays.Count)
            {
                // Starts the next download only now, keeping the chain strictly sequential.
                LoadOverlay(_overlays[_overlayCounter].KMLUrl);
            }
            else //if loaded all of them
            {
                // Runs once, after the last download, so every overlay layer is built in a single
                // pass.
                DisplayOverlay();

                if (CurrentApplication.AutoCenterMapLocation)
                {
                    if (_overlaysShapesLocations != null)
                    {
                        foreach (KeyValuePair<string, LocationCollection> item in _overlaysShapesLocations)
                        {
                            // Merges overlay points into the fit list without duplicates. This
                            // relies on ClearDataPoints having created _hotSpotLocations first.
                            _hotSpotLocations.AddRange(item.Value.Where(r => !_hotSpotLocations.Contains(r)).Select(r => r));
                        }
                    }
                    SetMapCenterPointAndZoom();
                }
                
            }

        }

        /// <summary>
        /// Builds one MapLayer per processed KML, named Overlay_ plus its index, and adds it to Map
        /// even when it is empty. The index both names the layer and picks _overlays[count].Source.
        /// When auto-centering, each overlay's distinct coordinates are also recorded under its
        /// layer name for the checkbox handlers.
        /// </summary>
        private void DisplayOverlay()
        {
            int count = 0;

            //get Overlay point
            _overlaysShapesLocations = new Dictionary<string, LocationCollection>();

            foreach (XElement shapesInfo in _overlayShapes)
            {
                // The Overlay_ prefix is what ClearDataPoints uses to keep overlays on the map,
                // and what the checkbox handlers pass to Map.FindName.
                MapLayer overlayLayer = new MapLayer { Name = "Overlay_" + count };
                Map.Children.Add(overlayLayer);
                LocationCollection overlayPoints = new LocationCollection();

                // Descendants walks every nested element, so shapes are found at any depth; only
                // elements carrying a ShapeType attribute are drawn.
                if (shapesInfo.Descendants().Count() > 0)
                {
                    foreach (XElement shape in shapesInfo.Descendants())
                    {
                        //if it is a kml shape
                        if (shape.Attribute("ShapeType") != null)
                        {
                            // Default stroke of 1 when no width attribute exists. If one exists
                            // but fails to parse, TryParse still writes 0 to its out argument,
                            // giving an invisible stroke.
                            double lineThickness = 1;
                            bool siwtchXY = false;
                            // Picks the second argument for BuildLocationColl from the overlay's
                            // Source: MapInfo, ArcGIS and GoogleEarth pass true, while BingMap,
                            // GoogleMap and any unlisted source pass false.
                            string source = _overlays[count].Source;
                            switch (source)
                            {
                                case "BingMap":
                                    siwtchXY = false;
                                    break;
                                case "GoogleMap":
                                    siwtchXY = false;
                                    break;
                                case "MapInfo":
                                    siwtchXY = true;
                                    break;
                                case "ArcGIS":
                                    siwtchXY = true;
                                    break;
                                case "GoogleEarth":
                                    siwtchXY = true;
                                    break;

                            }
                            // Stays empty when the shape has no Coordinates attribute, so lines
                            // and polygons get no points and a Point shape is skipped.
                            LocationCollection shapeLocations = new LocationCollection();
                            if (shape.Attribute("Coordinates") != null)
                            {
                                // With auto-centering on, each coordinate is added to this
                                // overlay's point set once, using the Contains check below.
                                shapeLocations = BuildLocationColl(shape.Attribute("Coordinates").Value, siwtchXY);
                                //add points not exist in overlayPoints
                                if (CurrentApplication.AutoCenterMapLocation)
                                {
                                    foreach (Location loc in shapeLocations)
                                    {
                                        if (!overlayPoints.Contains(loc))
                                            overlayPoints.Add(loc);
                                    }
                                }
                            }

                            // Red is the fallback for every shape type; Point shapes always use
                            // it.
                            SolidColorBrush shapeColorBrush = new SolidColorBrush(Colors.Red);
                            switch (shape.Attribute("ShapeType").Value)
                            {
                                // polyline
                                case "LineStyle":
                                    // Width is parsed with the invariant culture, so "2.5" means
                                    // 2.5 whatever the user's locale.
                                    if (shape.Attribute("LineStyleWidth") != null)
                                        double.TryParse(shape.Attribute("LineStyleWidth").Value, NumberStyles.Any, CultureInfo.InvariantCulture, out lineThickness);

                                    // The colour is applied only when ToColor parses it; an
                                    // unparsable colour keeps red.
                                    if (shape.Attribute("LineStyleColor") != null && shape.Attribute("LineStyleColor").Value.ToColor().HasValue)
                                        shapeColorBrush = new SolidColorBrush(shape.Attribute("LineStyleColor").Value.ToColor().Value);

                                    // Tag carries the raw Description text, or an empty string, so
                                    // shape_MouseEnter can build the flyout from it.
                                    MapPolyline shapeLine = new MapPolyline
                                    {
                                        Locations = shapeLocations,
                                        StrokeThickness = lineThickness,
                                        Stroke = shapeColorBrush,
                                        Tag = (shape.Attribute("Description") != null) ? shape.Attribute("Description").Value : ""
                                    };

                                    // A left click is wired to shape_MouseLeave so clicking a
                                    // shape removes its flyout.
                                    shapeLine.MouseEnter += shape_MouseEnter;
                                    shapeLine.MouseLeave += shape_MouseLeave;
                                    shapeLine.MouseLeftButtonDown += shape_MouseLeave;

                                    overlayLayer.Children.Add(shapeLine);
                                    break;

                                // polygon
                                case "Polygon":
                                    // Polygons read their own PolygonWidth and PolygonColor
                                    // attributes, and the same brush is used for both stroke and
                                    // fill.
                                    if (shape.Attribute("PolygonWidth") != null)
                                        double.TryParse(shape.Attribute("PolygonWidth").Value, NumberStyles.Any, CultureInfo.InvariantCulture, out lineThickness);

                                    if (shape.Attribute("PolygonColor") != null && shape.Attribute("PolygonColor").Value.ToColor().HasValue)
                                    {
                                        shapeColorBrush = new SolidColorBrush(shape.Attribute("PolygonColor").Value.ToColor().Value);

                                    }                                    

                                    // Same Tag convention as polylines.
                                    MapPolygon shapePolygon = new MapPolygon
                                    {
                                        Locations = shapeLocations,
                                        StrokeThickness = lineThickness,
                                        Stroke = shapeColorBrush,
                                        Fill = shapeColorBrush,
                                        Tag = (shape.Attribute("Description") != null) ? shape.Attribute("Description").Value : ""
                                    };

                                    shapePolygon.MouseEnter += shape_MouseEnter;
                                    shapePolygon.MouseLeave += shape_MouseLeave;
                                    shapePolygon.MouseLeftButtonDown += shape_MouseLeave;

                                    overlayLayer.Children.Add(shapePolygon);
                                    break;

                                // Point --> Pushpin
                                case "Point":
                                    // KML points become a fixed 10-pixel red circle with a black
                                    // outline; the KML style attributes are not read for them.
                                    Ellipse shapeBasicHotSpot = new Ellipse();
                                    shapeBasicHotSpot.Width = 10;
                                    shapeBasicHotSpot.Height = 10;
                                    shapeBasicHotSpot.Fill = new SolidColorBrush(System.Windows.Media.Colors.Red);
                                    shapeBasicHotSpot.StrokeThickness = 1;
                                    shapeBasicHotSpot.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black);

                                    Ellipse overlayPoint = shapeBasicHotSpot;
                                    overlayPoint.Tag = (shape.Attribute("Description") != null) ? shape.Attribute("Description").Value : "";
                                    overlayPoint.MouseEnter += shape_MouseEnter;
                                    overlayPoint.MouseLeave += shape_MouseLeave;
                                    overlayPoint.MouseLeftButtonDown += shape_MouseLeave;

                                    // Only the first coordinate places the circle, and a point
                                    // with no coordinates adds nothing to the layer.
                                    if (shapeLocations.Count > 0)
                                        overlayLayer.AddChild(overlayPoint, shapeLocations[0], PositionOrigin.Center);
                                    break;
                            }
                        }
                    }
                }

                // Overlays without points get no dictionary entry, which is why the checkbox
                // handlers test ContainsKey first.
                if (overlayPoints.Count > 0)
                {
                    _overlaysShapesLocations.Add("Overlay_" + count, overlayPoints);                   
                }

                count++;


            }

        }

        /// <summary>
        /// Also used as the click handler for overlay shapes. It resets the cursor, removes the
        /// shared flyout if present and nulls the field so later handlers see no flyout.
        /// </summary>
        private void shape_MouseLeave(object sender, MouseEventArgs e)
        {
            FrameworkElement thisshape = sender as FrameworkElement;
            if (thisshape == null) return;

            thisshape.Cursor = Cursors.Arrow;
            if (this.LayoutRoot.Children.Contains(_hotSpotFlyOutLabelRoot)) this.LayoutRoot.Children.Remove(_hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }

        /// <summary>
        /// Builds the hover flyout for an overlay shape from its Tag. Descriptions holding HTML
        /// table rows become a two-column name/value grid; any other text is shown plainly in bold,
        /// capped at 300 pixels wide.
        /// </summary>
        private void shape_MouseEnter(object sender, MouseEventArgs e)
        {

            FrameworkElement thisshape = sender as FrameworkElement;
            if (thisshape == null) return;

            thisshape.Cursor = Cursors.Hand;
            // Every new flyout replaces the shared _hotSpotFlyOutLabelRoot; the leave handler
            // removes whichever one is current.
            _hotSpotFlyOutLabelRoot = new Border();
            _hotSpotFlyOutLabelRoot.Background = new SolidColorBrush(Colors.White);
            _hotSpotFlyOutLabelRoot.Opacity = 0.8;
            _hotSpotFlyOutLabelRoot.CornerRadius = new CornerRadius(7d);
            _hotSpotFlyOutLabelRoot.BorderThickness = new Thickness(1);
            _hotSpotFlyOutLabelRoot.Padding = new Thickness(1);
            Canvas.SetZIndex(_hotSpotFlyOutLabelRoot, 99);

            // Parse the description 
            string kmlDescription = Convert.ToString(thisshape.Tag);
            // Convert.ToString turns a null Tag into an empty string, so the parser always gets a
            // string.
            IEnumerable<KmlAttribute> attributes = ParseKmlAttributes(kmlDescription);

            // Count() runs the lazy regex query once, and the foreach below runs it again.
            if (attributes.Count() > 0)
            {
                Grid LabelRootGrid = new Grid();
                LabelRootGrid.ColumnDefinitions.Add(new ColumnDefinition());
                LabelRootGrid.ColumnDefinitions.Add(new ColumnDefinition());

                // Go through the attributes and add them to the label
                int rows = 0;
                double maxHeight = 0;
                double maxWidth = 0;
                double maxValueWidth = 0;               

                foreach (var pair in attributes)
                {                  

                    // One grid row per attribute: the bold name in column 0 with 5 pixels of right
                    // padding, the value in column 1.
                    LabelRootGrid.RowDefinitions.Add(new RowDefinition());

                    TextBlock nameLabel = new TextBlock() { Text = pair.Name, FontWeight = FontWeights.Bold, Padding = new Thickness(0, 0, 5, 0) };
                    nameLabel.SetValue(Grid.RowProperty, rows);
                    nameLabel.SetValue(Grid.ColumnProperty, 0);

                    TextBlock valueLabel = new TextBlock() { Text = pair.Value };
                    valueLabel.SetValue(Grid.RowProperty, rows);
                    valueLabel.SetValue(Grid.ColumnProperty, 1);

                    LabelRootGrid.Children.Add(nameLabel);
                    LabelRootGrid.Children.Add(valueLabel);
   
                    rows++;

                    maxHeight = (maxHeight < nameLabel.ActualHeight) ? nameLabel.ActualHeight : maxHeight;                    
                    maxWidth = (maxWidth < nameLabel.ActualWidth) ? nameLabel.ActualWidth : maxWidth;
                    maxValueWidth = (maxValueWidth < valueLabel.ActualWidth) ? valueLabel.ActualWidth : maxValueWidth;
                   
                }              

                _hotSpotFlyOutLabelRoot.Child = LabelRootGrid;
            }
            else
            {
                TextBlock textinfo = new TextBlock();
                // Strips div tags, newlines and tabs, e.g. "<div>\n\tRoad A</div>" becomes "Road
                // A".
                textinfo.Text = kmlDescription.Trim().Replace("<div>", "").Replace("</div>", "").Replace("\n", "").Replace("\t", "");
                textinfo.FontWeight = FontWeights.Bold;
                textinfo.Foreground = new SolidColorBrush(Colors.Black);
                textinfo.FontSize = 12;
                _hotSpotFlyOutLabelRoot.Child = textinfo;

                // Text measuring wider than 300 pixels is given a fixed width of 300 and wrapped.
                if (textinfo.ActualWidth > 300)
                {
                    textinfo.Width = 300;
                    textinfo.TextWrapping = TextWrapping.Wrap;
                }
            }

            // The flyout is placed 15 pixels right of the pointer at the pointer's height, in
            // LayoutRoot coordinates.
            Canvas.SetLeft(_hotSpotFlyOutLabelRoot, e.GetPosition(LayoutRoot).X + 15);
            Canvas.SetTop(_hotSpotFlyOutLabelRoot, e.GetPosition(this.LayoutRoot).Y);
            LayoutRoot.Children.Add(_hotSpotFlyOutLabelRoot);

        }

        /// <summary>
        /// Runs both patterns over the description and concatenates their matches, all
        /// first-pattern matches before any second-pattern ones. The first pattern takes
        /// "&lt;tr&gt;&lt;td&gt;name&lt;/td&gt;&lt;td&gt;value&lt;/td&gt;", the second a row with a
        /// th header cell and optional tr attributes. Names are letters, digits or underscores in
        /// any case; values stop at the first "&lt;/td&gt;". Example:
        /// "&lt;tr&gt;&lt;td&gt;Lanes&lt;/td&gt;&lt;td&gt;4&lt;/td&gt;&lt;/tr&gt;" gives Name
        /// "Lanes", Value "4". The query is deferred, so it re-runs on each enumeration.
        /// </summary>
        public IEnumerable<KmlAttribute> ParseKmlAttributes(string kmlDescription)
        {
            return parseKml.Cast<Regex>().SelectMany(rx => rx.Matches(kmlDescription).Cast<Match>(), (rx, match) => new KmlAttribute { Name = match.Groups["name"].Value, Value = match.Groups["value"].Value });
        }

        /// <summary>
        /// The checkbox Tag holds the overlay index. The handler shows layer Overlay_ plus that
        /// index, records it as selected and, when auto-centering, merges its points into the fit
        /// list and refits.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if ((sender as CheckBox).Tag != null && Map.FindName("Overlay_" + (sender as CheckBox).Tag.ToString()) != null)
            {
                MapLayer Shape = Map.FindName("Overlay_" + (sender as CheckBox).Tag.ToString()) as MapLayer;
                Shape.Visibility = Visibility.Visible;
                if(!_selectedOverlays.Contains(Shape.Name))
                    _selectedOverlays.Add(Shape.Name);

                // With AutoCenterMapLocation off, showing an overlay never moves the map.
                if (_overlaysShapesLocations.ContainsKey(Shape.Name) && CurrentApplication.AutoCenterMapLocation)
                {
                    _hotSpotLocations.AddRange(_overlaysShapesLocations[Shape.Name].Where(r => !_hotSpotLocations.Contains(r)).Select(r => r));
                    SetMapCenterPointAndZoom();
                }
            }
        }

        /// <summary>
        /// Reverses CheckBox_Checked: it collapses the layer rather than removing it, drops it from
        /// the selection, and with auto-centering removes its points from the fit list and refits.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((sender as CheckBox).Tag != null && Map.FindName("Overlay_" + (sender as CheckBox).Tag.ToString()) != null)
            {
                MapLayer Shape = Map.FindName("Overlay_" + (sender as CheckBox).Tag.ToString()) as MapLayer;
                Shape.Visibility = Visibility.Collapsed;
                if (_selectedOverlays.Contains(Shape.Name))
                    _selectedOverlays.Remove(Shape.Name);

                if (_overlaysShapesLocations.ContainsKey(Shape.Name) && CurrentApplication.AutoCenterMapLocation)
                {
                    // List.Remove deletes one equal entry per call, and the checked handler added
                    // each point at most once.
                    foreach (Location loc in _overlaysShapesLocations[Shape.Name].AsEnumerable())
                    {
                        _hotSpotLocations.Remove(loc);
                    }
                    
                    SetMapCenterPointAndZoom();
                }
            }
        }

        /// <summary>
        /// clears the selection, overlays are switched only through their checkboxes
        /// </summary>
        private void cmbOverlays_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmbOverlays.SelectedIndex = -1;
       }

        /// <summary>
        /// Always adds the picker to LayoutRoot, with visibility set from configuration, centered:
        /// e.g. a width of 800 and a picker width of 200 gives left 300. ZIndex 99 keeps it above
        /// the map content.
        /// </summary>
        protected override void ShowColorPicker()
        {
            ColorPickerTool.Visibility = CurrentApplication.ShowColorPicker ? Visibility.Visible : Visibility.Collapsed;
            LayoutRoot.Children.Add(ColorPickerTool);
            Canvas.SetLeft(ColorPickerTool, Width / 2 - ColorPickerTool.Width / 2);
            Canvas.SetTop(ColorPickerTool, Height / 2 - ColorPickerTool.Height / 2);
            Canvas.SetZIndex(ColorPickerTool, 99);
        }

        /// <summary>
        /// Chooses by the row's LocationCount attribute: 0 shows only the exclamation indicator and
        /// draws no pin; greater than 1 shows the indicator and also draws a pin; a missing
        /// attribute or 1 draws just the pin. The indicator is added once, because it is built only
        /// while bottomStack is empty.
        /// </summary>
        protected override void BuildPinImageHotSpot(XElement row)
        {            

            // Convert.ToInt32 throws FormatException if LocationCount is present but not an
            // integer.
            if (row.Attribute("LocationCount") != null && Convert.ToInt32(row.Attribute("LocationCount").Value) == 0)
            {
                if (bottomStack.Children.Count == 0)
                    BuildExclamation(row);
            }
            else
            {

                // Clicking a pin either navigates to the row's URL or opens the details and move
                // flow, depending on IsHotSpotsClickThrough.
                if (row.Attribute("LocationCount") != null && Convert.ToInt32(row.Attribute("LocationCount").Value) > 1)
                {
                    if (bottomStack.Children.Count == 0)
                        BuildExclamation(row);

                    MapLayer hotSpot = MakeBasicHotSpot<MapLayer>(row, true);
                    if (CurrentApplication.IsHotSpotsClickThrough)
                        hotSpot.MouseLeftButtonDown += HotSpot_NavigateToUrl;
                    else
                        hotSpot.MouseLeftButtonDown += HotSpotPinOrImage_MouseLeftButtonDown;

                    BuildPinImageIcon(hotSpot, row);

                }
                else
                {
                    MapLayer hotSpot = MakeBasicHotSpot<MapLayer>(row, true);
                    if (CurrentApplication.IsHotSpotsClickThrough)
                        hotSpot.MouseLeftButtonDown += HotSpot_NavigateToUrl;
                    else
                        hotSpot.MouseLeftButtonDown += HotSpotPinOrImage_MouseLeftButtonDown;

                    BuildPinImageIcon(hotSpot, row);
                }
            }
            
        }

        /// <summary>
        /// Creates the 25-pixel clickable indicator in bottomStack; its Tag holds the row that
        /// first triggered it, but clicking it lists every problem row.
        /// </summary>
        private void BuildExclamation(XElement row)
        {
          
            // Tag keeps the triggering row element for reference; ShowHotSpotInfoWindow rescans
            // the whole result set instead.
            Image exclamationImg = new Image()
            {
                Height = 25,
                Width = 25,
                Opacity = 50,
                Tag = row
            };

            exclamationImg.Cursor = Cursors.Hand;
            exclamationImg.MouseLeftButtonDown += ExclamationImg_MouseLeftButtonDown;

            //add images
            BitmapImage bitmap = new BitmapImage()
            {
                UriSource = new Uri("Images/exclamation.png", UriKind.RelativeOrAbsolute)
            };

            exclamationImg.Source = bitmap;
            bottomStack.Children.Add(exclamationImg);
        }

        /// <summary>
        /// Marking the event handled stops it bubbling to LayoutRoot, so the click does not also
        /// toggle the coordinate freeze.
        /// </summary>
        private void ExclamationImg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            ShowHotSpotInfoWindow();
        }


        /// <summary>
        /// Draws rows sharing one position as a cluster. The first row's pin sits at the location,
        /// and every other row's pin is pushed outward by margins taken from GetCircumferencePoints
        /// at radius 1.5 times the pin diameter. The layer Cluster_ plus the first ID is reused and
        /// cleared if it already exists.
        /// </summary>
        protected override void BuildClusterHotSpot(IEnumerable<XElement> resultSet)
        {
            string id = resultSet.First().Attribute(CurrentApplication.IDColumnName).Value;
            FrameworkElement img = (FrameworkElement)CreateStatusPinImage(resultSet.First());
            MapLayer cluster = FindHotSpot("Cluster_" + id) as MapLayer;
            // Clearing and reusing the existing layer, instead of adding a second one with the
            // same name, keeps FindName unambiguous.
            if (cluster != null) cluster.Children.Clear();
            else cluster = new MapLayer() { Name = "Cluster_" + id };
            cluster.Tag = resultSet.First().ToString(SaveOptions.DisableFormatting);
            if (!Map.Children.Contains(cluster))
                Map.Children.Add(cluster);

            cluster.Cursor = Cursors.Hand;
            // Detaching before attaching means rebuilding an existing cluster never stacks
            // duplicate handlers.
            cluster.MouseEnter -= HotSpot_MouseEnterShowFlyOut;
            cluster.MouseMove -= HotSpot_MouseMoveShowFlyOut;
            cluster.MouseLeave -= HotSpot_MouseLeaveHideFlyOut;
            cluster.MouseEnter += HotSpot_MouseEnterShowFlyOut;
            cluster.MouseMove += HotSpot_MouseMoveShowFlyOut;
            cluster.MouseLeave += HotSpot_MouseLeaveHideFlyOut;

            double x;
            // X is longitude and Y latitude, parsed with the UI culture; unparsable values become
            // 0, and the Location is built as (y, x).
            if (!double.TryParse(resultSet.First().Attribute(CurrentApplication.MapHotSpotXColumnName).Value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out x)) x = 0;

            double y;
            if (!double.TryParse(resultSet.First().Attribute(CurrentApplication.MapHotSpotYColumnName).Value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out y)) y = 0;

            Canvas.SetZIndex(img, 99);
            double diameter = GetDiameterofPin(img);
            Location mainLocation = new Location(y, x);
            cluster.AddChild(img, mainLocation, PositionOrigin.Center);
            cluster.MouseLeftButtonDown -= new MouseButtonEventHandler(clusterImg_MouseLeftButtonDown);
            cluster.MouseLeftButtonDown += new MouseButtonEventHandler(clusterImg_MouseLeftButtonDown);
            // Tag is replaced by the row element itself: clusterImg_MouseLeftButtonDown reads it
            // with "as XElement", and the flyout handler still works because Convert.ToString of
            // an XElement yields its XML.
            cluster.Tag = resultSet.First();
            if (!_hotSpotLocations.Contains(mainLocation)) _hotSpotLocations.Add(mainLocation);

            // Angle step: 90 degrees for at most two surrounding pins, otherwise 360 divided by
            // their count using integer division. Example: 8 rows leave 7 others, and 360/7 gives
            // 51, so pins sit at 51, 102 and so on up to 357 degrees.
            double degrees = 90;
            if (resultSet.Count() - 1 > 2)
            {
                degrees = (360 / (resultSet.Count() - 1));
            }
            double nextDegrees = degrees;
            foreach (XElement row in resultSet)
            {
                if (row.Attribute(CurrentApplication.IDColumnName).Value == id)
                    continue;

                // The returned offset is applied as right and bottom margins while every pin
                // shares the same anchor, which shifts each pin away from the center.
                Point p1 = GetCircumferencePoints(diameter * 1.5, new Point(0, 0), nextDegrees);
                img = (FrameworkElement)CreateStatusPinImage(row);
                img.Margin = new Thickness(0, 0, p1.X, p1.Y);
                cluster.AddChild(img, mainLocation, PositionOrigin.Center);
                // With exactly two others the step doubles after the first, giving 90 and then 270
                // degrees, so the two pins sit on opposite sides.
                if ((resultSet.Count() - 1) == 2)
                    nextDegrees = nextDegrees + degrees + degrees;
                else
                    nextDegrees += degrees;
            }
        }

        /// <summary>
        /// A click opens the cluster's info window from its XElement Tag and removes any flyout;
        /// Handled stops the click reaching LayoutRoot.
        /// </summary>
        private void clusterImg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            MapLayer clsuter = sender as MapLayer;
            if (clsuter != null)
                ShowClusterInfoWindow(clsuter.Tag as XElement);

            //make flyout visiable to False
            if (this.LayoutRoot.Children.Contains(_hotSpotFlyOutLabelRoot)) this.LayoutRoot.Children.Remove(_hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;

        }

        /// <summary>
        /// Places the status pin at the row's X/Y, adds a label when a label column is configured,
        /// and records the location for fitting. The label's offset is 20 plus the pin's height: an
        /// ellipse uses its own Height, an animated image its configured size looked up by URI
        /// path. Children end up as [pin, label], the order HotSpot_MouseMove and the Escape
        /// handler rely on.
        /// </summary>
        private void BuildPinImageIcon(MapLayer hotSpot, XElement row)
        {
            double x;
            if (!double.TryParse(row.Attribute(CurrentApplication.MapHotSpotXColumnName).Value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out x)) x = 0;

            double y;
            if (!double.TryParse(row.Attribute(CurrentApplication.MapHotSpotYColumnName).Value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out y)) y = 0;

            Location mainLocation = new Location(y, x);
            FrameworkElement img = (FrameworkElement)CreateStatusPinImage(row);
            hotSpot.AddChild(img, mainLocation, PositionOrigin.Center);

            if (!String.IsNullOrEmpty(CurrentApplication.MapHotSpotLabelColumnName))
            {
                // Base offset of 20 pixels; e.g. a 16-pixel ellipse gives 36.
                double height = 20;
                // add the height of the img
                if (img is System.Windows.Shapes.Ellipse)
                {
                    height += img.Height;
                }
                else if (img is AnimatedImage)
                {
                    var tempImg = (AnimatedImage)img;
                    // An image path missing from StatusDefImageSize adds nothing, leaving the
                    // offset at 20.
                    if (CurrentApplication.StatusDefImageSize.ContainsKey(tempImg.Source.UriSource.AbsolutePath))
                    {
                        var imgSize = CurrentApplication.StatusDefImageSize[tempImg.Source.UriSource.AbsolutePath];
                        height += imgSize.Height;
                    }
                }

                UIElement hotSpotLabel = CreateHotSpotLabel(row, height);
                hotSpot.AddChild(hotSpotLabel, mainLocation, PositionOrigin.Center);
            }

            // Each distinct pin location enters the fit list once.
            if (!_hotSpotLocations.Contains(mainLocation)) _hotSpotLocations.Add(mainLocation);
        }

        /// <summary>
        /// Region coordinates come from the drawable-region column as "lat,long" pairs split on ','
        /// or ';'. Note the order: the first number is latitude here, while the X/Y columns are
        /// longitude/latitude. Example: "47.6,-122.3;47.7,-122.2" gives two vertices with the label
        /// at (47.65, -122.25). With fewer than two tokens, a square MapHotSpotDiameter pixels wide
        /// is drawn down-right of the X/Y point at the current zoom.
        /// </summary>
        protected override void BuildDrawableRegionHotSpot(XElement row)
        {

            MapLayer hotSpot = MakeBasicHotSpot<MapLayer>(row, true);

            double x, y;           
            
            // The bounds start inverted, so the first vertex sets both the minimum and the maximum
            // of each range.
            double latMax = -85.05; double latMin = 85.05;
            double longMax = -180; double longMin = 180;
            Location location;

            #region create shape region and location

            MapPolygon hotSpotRegion = new MapPolygon();
            hotSpotRegion.Locations = new LocationCollection();

            // Empty entries are dropped, so a trailing ";" does not produce a zero coordinate.
            var coordinates = row.Attribute(CurrentApplication.HotSpotDrawableRegionColumnName).Value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

            //using triangle draw region.
            if (coordinates.Length > 1)
            {
                // Steps through pairs; an odd trailing token is ignored, e.g. 5 tokens use indexes
                // 0-1 and 2-3 and drop index 4.
                for (int i = 0; i < coordinates.Length - 1; i += 2)
                {
                    if (!double.TryParse(coordinates[i], NumberStyles.Any, CultureInfo.InvariantCulture, out x)) x = 0;
                    if (!double.TryParse(coordinates[i + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out y)) y = 0;

                    location = new Location(x, y);
                    hotSpotRegion.Locations.Add(location);

                    // Work out the actual Max's and Min's for this hotspot.
                    if (x < latMin) latMin = x;
                    if (y < longMin) longMin = y;

                    if (x > latMax) latMax = x;
                    if (y > longMax) longMax = y;

                }
            }
            //using drawling tool draw drawable region
            else
            {
                // The square is made in screen pixels: the point, then offsets (+d,0), (+d,+d),
                // (0,+d), converted back to locations, so its geographic size depends on the zoom
                // when it is built.
                CultureInfo provider = Thread.CurrentThread.CurrentUICulture;

                if (!double.TryParse(row.Attribute(CurrentApplication.MapHotSpotXColumnName).Value, NumberStyles.Any, provider.NumberFormat, out x)) x = 0;
                if (!double.TryParse(row.Attribute(CurrentApplication.MapHotSpotYColumnName).Value, NumberStyles.Any, provider.NumberFormat, out y)) y = 0;

                location = new Location(y, x);

                // Each corner starts from a fresh conversion of the same point, so the offsets do
                // not accumulate.
                Point windowCoordinate = Map.LocationToViewportPoint(location);
                windowCoordinate.X += CurrentApplication.MapHotSpotDiameter;

                Point windowCoordinate1 = Map.LocationToViewportPoint(location);
                windowCoordinate1.X += CurrentApplication.MapHotSpotDiameter;
                windowCoordinate1.Y += CurrentApplication.MapHotSpotDiameter;

                Point windowCoordinate2 = Map.LocationToViewportPoint(location);
                windowCoordinate2.Y += CurrentApplication.MapHotSpotDiameter;

                hotSpotRegion.Locations = new LocationCollection() { 
                    location, 
                    new Location(Map.ViewportPointToLocation(windowCoordinate)), 
                    new Location(Map.ViewportPointToLocation(windowCoordinate1)), 
                    new Location(Map.ViewportPointToLocation(windowCoordinate2))
                };

            }
            #endregion

            // Fill choice: edit mode uses a translucent cyan fill with a black outline. Otherwise
            // the status colour is used when a status column is selected, the row has a value,
            // that value is defined and its indicator is a colour. Any other case gets the
            // configured default region colour.
            bool isSetColor = false;
            //draw hotspot region, edit mode is on
            if (CurrentApplication.IsHotSpotRegionEditEnabled)
            {
                hotSpotRegion.Fill = new SolidColorBrush(Colors.Cyan);
                hotSpotRegion.Opacity = 0.8;
                hotSpotRegion.StrokeThickness = 1;
                hotSpotRegion.Stroke = new SolidColorBrush(Colors.Black);
            }
            //draw hotspot using real color mode
            else
            {                                
                // Both a selected status column and at least one status definition are required
                // before any row value is looked up.
                if (!String.IsNullOrEmpty(this._selectedMapHotSpotStatusColumnName) && CurrentApplication.StatusDefinitions.Count > 0)
                {
                    var valueAttr = row.Attribute(_selectedMapHotSpotStatusColumnName);
                    if (valueAttr != null && !String.IsNullOrEmpty(valueAttr.Value))
                    {
                        var value = valueAttr.Value;
                        if (CurrentApplication.StatusDefinitions.ContainsKey(value) && CurrentApplication.StatusDefinitions.IsIndicatorContentColor(value))
                        {
                            hotSpotRegion.Fill = new SolidColorBrush(CurrentApplication.StatusDefinitions[value].ToColor().Value);
                            isSetColor = true;
                        }
                    }
                }


                if (!isSetColor)
                {
                    // ToColor().Value throws InvalidOperationException if the configured default
                    // colour does not parse.
                    hotSpotRegion.Fill = new SolidColorBrush(CurrentApplication.HotSpotDrawableRegionColor.ToColor().Value);
                }

            }

            //when canvas clicked, multi selection/detail display
            if (CurrentApplication.IsHotSpotsClickThrough)
                hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(HotSpot_NavigateToUrl);
            else if (CurrentApplication.MapLocationType == LocationType.XYLatLong)// only when data points use xy latlong does hot spot's drawable regions even fire event
                hotSpot.MouseLeftButtonDown += HotSpotDrawableRegion_MouseLeftButtonDown;

            // Every region vertex, including the pixel-square corners, joins the fit list once.
            _hotSpotLocations.AddRange(hotSpotRegion.Locations.Where(ro => !_hotSpotLocations.Contains(ro)).Select(ro => ro));

            //draw the region shape
            hotSpot.Children.Add(hotSpotRegion);
            hotSpot.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            // The label is placed at the center of the coordinate bounding box and skipped when
            // CreateHotSpotLabel returns null.
            UIElement hotSpotLabel = CreateHotSpotLabel(row);
            if (hotSpotLabel != null) hotSpot.AddChild(hotSpotLabel, new Location((latMax + latMin) / 2, (longMax + longMin) / 2), PositionOrigin.Center);
           

        }

        /// <summary>
        /// Mirrors BuildDrawableRegionHotSpot but draws a polyline whose thickness comes from
        /// GetLineSize(row). The pixel fallback uses MapHotSpotDrawableLineThickness as its side,
        /// and the status colour goes on the stroke, since a line has no fill. There is no separate
        /// edit-mode styling.
        /// </summary>
        protected override void BuildDrawableLineHotSpot(XElement row)
        {

            MapLayer hotSpot = MakeBasicHotSpot<MapLayer>(row, true);

            double x, y;
            //The weird numbers here are the minimum and max evaluation values. This makes it easier to evaluate latmin and longmax (just take the last evaluation)
            double latMax = -85.05; double latMin = 85.05;
            double longMax = -180; double longMin = 180;
            // Line thickness is decided per row before any coordinates are read.
            double lineSize = GetLineSize(row);
            
            Location location;

            #region create shape region and location

            // The polyline is child 0 of the layer, which the line-drawing handlers cast back with
            // Children[0] as MapPolyline.
            MapPolyline hotSpotLine = new MapPolyline() { StrokeThickness = lineSize };
            
            hotSpotLine.Locations = new LocationCollection();

            // Same "lat,long;lat,long" format as regions, read from the same column.
            var coordinates = row.Attribute(CurrentApplication.HotSpotDrawableRegionColumnName).Value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

            //using triangle draw line.
            if (coordinates.Length > 1)
            {
                for (int i = 0; i < coordinates.Length - 1; i += 2)
                {
                    if (!double.TryParse(coordinates[i], NumberStyles.Any, CultureInfo.InvariantCulture, out x)) x = 0;
                    if (!double.TryParse(coordinates[i + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out y)) y = 0;

                    location = new Location(x, y);
                    hotSpotLine.Locations.Add(location);

                    // Work out the actual Max's and Min's for this hotspot.
                    if (x < latMin) latMin = x;
                    if (y < longMin) longMin = y;

                    if (x > latMax) latMax = x;
                    if (y > longMax) longMax = y;

                }
            }
            else
            {
                // The X/Y fallback parses with the UI culture, unlike the invariant culture used
                // for the coordinate string above.
                CultureInfo Locale = Thread.CurrentThread.CurrentUICulture;

                if (!double.TryParse(row.Attribute(CurrentApplication.MapHotSpotXColumnName).Value, NumberStyles.Any, Locale.NumberFormat as IFormatProvider, out x)) x = 0;
                if (!double.TryParse(row.Attribute(CurrentApplication.MapHotSpotYColumnName).Value, NumberStyles.Any, Locale.NumberFormat as IFormatProvider, out y)) y = 0;

                location = new Location(y, x);

                // The three offset points form the same pixel square as for regions, using the
                // line thickness as its side.
                Point windowCoordinate = Map.LocationToViewportPoint(location);
                windowCoordinate.X += CurrentApplication.MapHotSpotDrawableLineThickness;

                Point windowCoordinate1 = Map.LocationToViewportPoint(location);
                windowCoordinate1.X += CurrentApplication.MapHotSpotDrawableLineThickness;
                windowCoordinate1.Y += CurrentApplication.MapHotSpotDrawableLineThickness;

                Point windowCoordinate2 = Map.LocationToViewportPoint(location);
                windowCoordinate2.Y += CurrentApplication.MapHotSpotDrawableLineThickness;

                hotSpotLine.Locations = new LocationCollection() { 
                    location,
                    new Location( Map.ViewportPointToLocation(windowCoordinate)), 
                    new Location( Map.ViewportPointToLocation(windowCoordinate1)), 
                    new Location( Map.ViewportPointToLocation(windowCoordinate2))
                };
            }
            #endregion

            //draw hotspot using real color mode
            bool isSetColor = false;
            // Same colour rules as regions: status colour when defined and marked as a colour
            // indicator, else the configured default line colour.
            if (!string.IsNullOrEmpty(this._selectedMapHotSpotStatusColumnName) && CurrentApplication.StatusDefinitions.Count > 0)
            {
                var valueAttr = row.Attribute(_selectedMapHotSpotStatusColumnName);
                if (valueAttr != null && !String.IsNullOrEmpty(valueAttr.Value))
                {
                    var value = valueAttr.Value;
                    if (CurrentApplication.StatusDefinitions.ContainsKey(value) && CurrentApplication.StatusDefinitions.IsIndicatorContentColor(value))
                    {
                        hotSpotLine.Stroke = new SolidColorBrush(CurrentApplication.StatusDefinitions[value].ToColor().Value);
                        isSetColor = true;
                    }
                }
            }
            if (!isSetColor)
            {
                hotSpotLine.Stroke = new SolidColorBrush(CurrentApplication.HotSpotDrawableLineColor.ToColor().Value);
            }

            //when canvas clicked, multi selection/detail display
            if (CurrentApplication.IsHotSpotsClickThrough)
                hotSpot.MouseLeftButtonDown += new MouseButtonEventHandler(HotSpot_NavigateToUrl);
            else if (CurrentApplication.MapLocationType == LocationType.XYLatLong)// only when data points use xy latlong does hot spot's drawable regions even fire event
                hotSpot.MouseLeftButtonDown += HotSpotDrawableLine_MouseLeftButtonDown;

            // Line vertices join the fit list without duplicates.
            _hotSpotLocations.AddRange(hotSpotLine.Locations.Where(ro => !_hotSpotLocations.Contains(ro)).Select(ro => ro));

            //draw the region shape
            hotSpot.Children.Add(hotSpotLine);
            hotSpot.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            UIElement hotSpotLabel = CreateHotSpotLabel(row);           
            if (hotSpotLabel != null) hotSpot.AddChild(hotSpotLabel, new Location((latMax + latMin) / 2, (longMax + longMin) / 2), PositionOrigin.Center);

        }


        /// <summary>
        /// Looks a layer up by its XAML name (row ID, Cluster_ plus ID, or Overlay_n); anything
        /// found that is not a MapLayer comes back as null.
        /// </summary>
        protected override FrameworkElement FindHotSpot(string name)
        {
            return Map.FindName(name) as MapLayer;
        }

        /// <summary>
        /// Get-or-create by row ID. A new layer is added with ZIndex 1000, above overlay layers
        /// left at the default, and gets the flyout wiring only on creation, so reuse never stacks
        /// handlers. An existing layer is emptied for redrawing. Either way, Tag and Name are reset
        /// from the row.
        /// </summary>
        protected override T MakeBasicHotSpot<T>(XElement row, bool unique)
        {
            MapLayer hotSpot = FindHotSpot(row.Attribute(CurrentApplication.IDColumnName).Value) as MapLayer;

            if (hotSpot == null) // hotspot was not found
            {
                hotSpot = Activator.CreateInstance<T>() as MapLayer;

                // ZIndex 1000 draws hot spots above the overlay layers and below nothing else set
                // in this control.
                Canvas.SetZIndex(hotSpot, 1000);              
                Map.Children.Add(hotSpot);
                // The flyout wiring is tied to layer creation, so it happens once per layer's
                // lifetime.
                HandleHotSpotMouseFlyout(row, hotSpot, true);


                if (!(hotSpot is T)) return null;
            }
            else
            {
                // Reusing the layer keeps its handlers and position in Map.Children while its
                // drawn content is replaced.
                hotSpot.Children.Clear();
            }
            // DisableFormatting stores the row as single-line XML; handlers rebuild it with
            // XElement.Parse, and edits rewrite it through a rebuild.
            hotSpot.Tag = row.ToString(SaveOptions.DisableFormatting);
            hotSpot.Name = row.Attribute(CurrentApplication.IDColumnName).Value;

            return hotSpot as T;
        }


        /// <summary>
        /// Unless MapHotSpotImprovePerformance is set, every map child not named Overlay_* is
        /// removed. With it set, old layers stay for MakeBasicHotSpot and ShowDataPoints to reuse.
        /// The fit list is then reset and, when auto-centering, reseeded with the overlay points so
        /// a refit still covers the overlays.
        /// </summary>
        protected override void ClearDataPoints()
        {
            if(!CurrentApplication.MapHotSpotImprovePerformance){

                List<UIElement> hotSpots = new List<UIElement>();
                // Children are copied to a separate list first because removing from Map.Children
                // while enumerating it would invalidate the enumeration. Every child must be a
                // FrameworkElement with a non-null Name.
                hotSpots.AddRange(Map.Children.Where(r => !(r as FrameworkElement).Name.StartsWith("Overlay_")));
                foreach (UIElement hotSpot in hotSpots)
                {
                    Map.Children.Remove(hotSpot);
                }
                hotSpots.Clear();
            }

            if(_hotSpotLocations == null)
                _hotSpotLocations = new List<Location>();

            // _hotSpotLocations is created on first use here, which is why this must run before
            // any Build* method.
            _hotSpotLocations.Clear();

            // Without this reseeding, a refit after redrawing hot spots would ignore the visible
            // overlays.
            if (_overlaysShapesLocations != null && CurrentApplication.AutoCenterMapLocation)
            {
                foreach (KeyValuePair<string, LocationCollection> item in _overlaysShapesLocations)
                {
                    _hotSpotLocations.AddRange(item.Value.Where(r => !_hotSpotLocations.Contains(r)).Select(r => r));
                }
            }

        }

        /// <summary>
        /// Collapses rather than removes, so ShowDataPoints can bring the same layer back without
        /// rebuilding it; unknown IDs are ignored.
        /// </summary>
        protected override void HideDataPoints(IEnumerable<string> Ids)
        {
            foreach (string id in Ids)
            {
                MapLayer hotSpot = FindHotSpot(id) as MapLayer;

                if (hotSpot != null)
                {                    
                    hotSpot.Visibility = System.Windows.Visibility.Collapsed;

                }
            }
        }


        /// <summary>
        /// A layer that already exists is made visible and its row reread from Tag. Otherwise the
        /// row is looked up in the result set and built according to RenderMode; in Mixed mode the
        /// type column picks Line, Region or Point.
        /// </summary>
        protected override void ShowDataPoints(IEnumerable<string> Ids)
        {
            foreach (string item in Ids)
            {
                if(string.IsNullOrEmpty(item.Trim()))
                    return;
                MapLayer hotSpot = FindHotSpot(item) as MapLayer;

                XElement row;
                if (hotSpot != null)
                {
                    // Only reveals the layer; it is not redrawn, so it keeps its previous geometry
                    // and colour.
                    hotSpot.Visibility = System.Windows.Visibility.Visible;
                    //parse ShpaeResultSetXmlString get data
                    row = XElement.Parse(Convert.ToString(hotSpot.Tag));

                }
                    //hotspot was not found, so build a new data
                else
                {
                    //get data
                    row = _resultSet.Descendants("Item").Single(i => i.Attribute(CurrentApplication.IDColumnName).Value == item);

                    //build new data points
                    //building data logic differ from different render mode

                    switch (CurrentApplication.RenderMode)
                    {
                        // Single above throws unless exactly one Item carries this ID.
                        case HotSpotRenderMode.CircleOrImage:
                            BuildPinImageHotSpot(row);
                            break;
                        case HotSpotRenderMode.DrawableRegion:
                            BuildDrawableRegionHotSpot(row);
                            break;
                        case HotSpotRenderMode.DrawableLine:
                            BuildDrawableLineHotSpot(row);
                            break;
                        // Mixed mode reads the trimmed type column; a missing column or any value
                        // other than Line, Region or Point draws nothing.
                        case HotSpotRenderMode.Mixed:
                            //check hot spot type filed if fiedl exist by test if atribute null than get value and evaluate this is object is line or region
                            if (row.Attribute(CurrentApplication.HotSpotTypeColumnName) != null)
                            {
                                switch (row.Attribute(CurrentApplication.HotSpotTypeColumnName).Value.Trim())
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
        /// Does nothing when there is nothing to fit. A center saved by a combo change is restored
        /// once. Otherwise the view is either fixed (MapStartingCenterPoint with MapZoomLevel) or
        /// fitted to the bounding box of _hotSpotLocations.
        /// </summary>
        protected override void SetMapCenterPointAndZoom()
        {
            if (_hotSpotLocations.Count == 0) return;            
            //if prior center location doesn't null, reset map center location as it
            if (currentCenterPos != null && currentCenterPos != new Location(0, 0, 0, AltitudeReference.Ground))
            {
                // Resetting to (0,0,0,Ground) afterwards means later calls fall through to the
                // normal fit.
                Map.SetView(currentCenterPos, currentZoomLevel);
                currentCenterPos = new Location(0, 0, 0, AltitudeReference.Ground);
            }
            else
            {
                Location center = new Location();
                // The configured zoom is the default, and the fixed-center path keeps it.
                double zoomLevel = CurrentApplication.MapZoomLevel;

                if (!CurrentApplication.AutoCenterMapLocation)
                {
                    double latitude = 0;
                    double longitude = 0;

                    // Expects "lat;long" in invariant culture, e.g. "47.6;-122.3"; any other shape
                    // leaves the center at (0, 0).
                    var point = CurrentApplication.MapStartingCenterPoint.Split(';');

                    if (point.Length == 2)
                    {
                        double.TryParse(point[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude);
                        double.TryParse(point[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude);
                    }

                    center = new Location(latitude, longitude);
                }
                else
                {
                    // The fit starts from inverted bounds at the latitude and longitude limits and
                    // keeps 10 pixels of viewport margin.
                    double latMax = -85.05; double latMin = 85.05;
                    double longMax = -180; double longMin = 180;
                    double viewPortSpace = 10;

                    for (int counter = 0; counter < _hotSpotLocations.Count; counter++)
                    {
                        if (_hotSpotLocations[counter].Latitude > latMax)
                        {
                            latMax = _hotSpotLocations[counter].Latitude;
                        }

                        if (_hotSpotLocations[counter].Latitude < latMin)
                        {
                            latMin = _hotSpotLocations[counter].Latitude;
                        }

                        if (_hotSpotLocations[counter].Longitude > longMax)
                        {
                            longMax = _hotSpotLocations[counter].Longitude;
                        }

                        if (_hotSpotLocations[counter].Longitude < longMin)
                        {
                            longMin = _hotSpotLocations[counter].Longitude;
                        }
                    }

                    center.Latitude = (latMax + latMin) / 2;
                    center.Longitude = (longMax + longMin) / 2;

                    //if range of longitude is bigger than 180
                    //it must first positive and last negative
                    if (Math.Abs(longMax - longMin) > 180)
                    {
                        // A longitude span over 180 degrees is treated as data straddling the ±180
                        // meridian: the smallest positive and the largest negative longitudes
                        // become the edges.
                        double pMin = 180, nMax = -180;
                        for (int counter = 0; counter < _hotSpotLocations.Count; counter++)
                        {
                            if (_hotSpotLocations[counter].Longitude < pMin && _hotSpotLocations[counter].Longitude > 0)
                            {
                                pMin = _hotSpotLocations[counter].Longitude;
                            }
                            if (_hotSpotLocations[counter].Longitude > nMax && _hotSpotLocations[counter].Longitude < 0)
                            {
                                nMax = _hotSpotLocations[counter].Longitude;
                            }
                        }
                        double pMinAbs = Math.Abs(pMin);
                        double nMaxAbs = Math.Abs(nMax);
                        // Example: points at 175 and -165. pMin 175 and nMax -165 give |10| < 180
                        // and 340 > 90; since 175 > 165, the center is (175-165)/2 - 180 = -175,
                        // the midpoint across the meridian.
                        if (Math.Abs(pMin + nMax) < 180 && pMinAbs + nMaxAbs > 90)
                        {
                            longMax = pMin;
                            longMin = nMax;
                            // With equal magnitudes, e.g. 170 and -170, the else branch gives 180
                            // - 0 = 180.
                            if (pMinAbs > nMaxAbs)
                                center.Longitude = ((pMinAbs - nMaxAbs) / 2) - 180;
                            else
                                center.Longitude = 180 - ((nMaxAbs - pMinAbs) / 2);
                        }
                    }

                    // We need to work out the best zoom level for the data we have
                    double zoomValue = zoomLevel, zoomValue_x = zoomLevel;

                    // The zoom is the base-2 log of a pixel-to-span ratio on each axis. Example:
                    // width 796 and a 10-degree span give log2(1.40625*786/10) ≈ 6.79; height 561
                    // and a 5-degree span give log2(0.703125*541/5) ≈ 6.25. The smaller value is
                    // used so both spans fit.
                    zoomValue_x = Math.Log((1.40625f * (Map.Width - viewPortSpace)) / (longMax - longMin)) / Math.Log(2);
                    zoomValue = Math.Log((0.703125f * (Map.Height - (2 * viewPortSpace))) / (latMax - latMin)) / Math.Log(2);

                    if (_fromOnPublisher && _hotSpotLocations.Count == 1 && zoomLevel != 1)
                        zoomLevel = CurrentApplication.MapZoomLevel;
                    else
                        zoomLevel = zoomValue_x < zoomValue ? zoomValue_x : zoomValue;
                }
                
                Map.SetView(center, zoomLevel);
            }
        }

        /// <summary>
        /// Builds the hover flyout for a hot spot layer from its Tag XML. For pins without
        /// performance mode, rows with the same X,Y strings (restricted to _filterIds when set) are
        /// counted: one shows the flyout column, more show "N hot spots at this location". Other
        /// modes always show the flyout column.
        /// </summary>
        protected override void HotSpot_MouseEnterShowFlyOut(object sender, MouseEventArgs e)
        {
            MapLayer thisHotSpot = sender as MapLayer;
            if (thisHotSpot == null) return;

            XElement rowData = XElement.Parse(Convert.ToString(thisHotSpot.Tag));
            _hotSpotFlyOutLabelRoot = new Border();
            _hotSpotFlyOutLabelRoot.Background = new SolidColorBrush(Colors.White);
            _hotSpotFlyOutLabelRoot.Opacity = 0.8;
            _hotSpotFlyOutLabelRoot.CornerRadius = new CornerRadius(7d);
            _hotSpotFlyOutLabelRoot.BorderThickness = new Thickness(1);
            _hotSpotFlyOutLabelRoot.Padding = new Thickness(1);
            Canvas.SetZIndex(_hotSpotFlyOutLabelRoot, 99);

            TextBlock textinfo = new TextBlock();

            // Positions are compared as raw strings, so "47.6" and "47.60" count as different
            // locations.
            if (CurrentApplication.RenderMode == HotSpotRenderMode.CircleOrImage && !CurrentApplication.MapHotSpotImprovePerformance)
            {
                IEnumerable<XElement> resultSet;
                if (_filterIds != null)
                    resultSet = _resultSet.Descendants("Item").Where(row => _filterIds.Contains(row.Attribute(CurrentApplication.IDColumnName).Value)).Where(r => string.Concat(r.Attribute(CurrentApplication.MapHotSpotXColumnName).Value, ",", r.Attribute(CurrentApplication.MapHotSpotYColumnName).Value) == string.Concat(rowData.Attribute(CurrentApplication.MapHotSpotXColumnName).Value, ",", rowData.Attribute(CurrentApplication.MapHotSpotYColumnName).Value));
                else
                    resultSet = _resultSet.Descendants("Item").Where(r => string.Concat(r.Attribute(CurrentApplication.MapHotSpotXColumnName).Value, ",", r.Attribute(CurrentApplication.MapHotSpotYColumnName).Value) == string.Concat(rowData.Attribute(CurrentApplication.MapHotSpotXColumnName).Value, ",", rowData.Attribute(CurrentApplication.MapHotSpotYColumnName).Value));

                // Count() enumerates every Item row on each hover.
                int rows = resultSet.Count();
                if (rows == 1)
                    textinfo.Text = rowData.Attribute(CurrentApplication.MapHotSpotFlyoutColumnName).Value;
                else
                    textinfo.Text = rows.ToString() + " hot spots at this location";
            }
            else
            {
                textinfo.Text = rowData.Attribute(CurrentApplication.MapHotSpotFlyoutColumnName).Value;
            }

            textinfo.FontWeight = FontWeights.Bold;
            textinfo.Foreground = new SolidColorBrush(Colors.Black);
            textinfo.FontSize = 12;
            _hotSpotFlyOutLabelRoot.Child = textinfo;

            LayoutRoot.Children.Add(_hotSpotFlyOutLabelRoot);

            Canvas.SetLeft(_hotSpotFlyOutLabelRoot, e.GetPosition(LayoutRoot).X + 15);
            Canvas.SetTop(_hotSpotFlyOutLabelRoot, e.GetPosition(this.LayoutRoot).Y);
        }

        /// <summary>
        /// Keeps the flyout 15 pixels right of the pointer; moves reporting 0 for either coordinate
        /// are ignored.
        /// </summary>
        protected override void HotSpot_MouseMoveShowFlyOut(object sender, MouseEventArgs e)
        {
            if (_hotSpotFlyOutLabelRoot == null) return;
            // A zero coordinate is treated as no usable position.
            if (e.GetPosition(this.LayoutRoot).X != 0 && e.GetPosition(this.LayoutRoot).Y != 0)
            {
                Canvas.SetLeft(_hotSpotFlyOutLabelRoot, e.GetPosition(this.LayoutRoot).X + 15);
                Canvas.SetTop(_hotSpotFlyOutLabelRoot, e.GetPosition(this.LayoutRoot).Y);
            }
        }

        /// <summary>
        /// Removes the current flyout and clears the shared field so MouseMove stops repositioning
        /// it.
        /// </summary>
        protected override void HotSpot_MouseLeaveHideFlyOut(object sender, MouseEventArgs e)
        {
            if (this.LayoutRoot.Children.Contains(_hotSpotFlyOutLabelRoot)) this.LayoutRoot.Children.Remove(_hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }

        /// <summary>
        /// Handled keeps the click from reaching the coordinate toggle; the flyout is removed
        /// before NavigateToUrl runs.
        /// </summary>
        protected override void HotSpot_NavigateToUrl(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            MapLayer hotSpot = sender as MapLayer;
            if (hotSpot == null) return;

            //before click the hotspot, remove the flyout
            if (this.LayoutRoot.Children.Contains(_hotSpotFlyOutLabelRoot)) this.LayoutRoot.Children.Remove(_hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;

            this.NavigateToUrl(hotSpot);
        }


        /// <summary>
        /// For circle or image kind hotspot, mouse left button down
        /// </summary>        
        private void HotSpotPinOrImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the click handled keeps it away from LayoutRoot's coordinate freeze.
            e.Handled = true;

            MapLayer hotSpot = sender as MapLayer;
            if (hotSpot == null) return;

            //change _clickPosition to the viewport location being clicked, it woudn't change the location of hotspots    
            _clickPosition = Map.ViewportPointToLocation(e.GetPosition(Map));
            

            //when not in drag mode, register mouse move event on map. the end move event will be register in ShowHotSpotDetailsWindow method
            //while in drag mode, register end move event - mouse up event on map
            if (!CurrentApplication.IsHotSpotRegionEditEnabled && CurrentApplication.HotSpotDetailsViewSource == HotSpotDetailsViewType.WebPart)
            {
                // In WebPart details mode outside edit mode, the click only sends a
                // HotSpotMouseLeftButtonDown event carrying the item ID.
                XElement thisElement = XElement.Parse(Convert.ToString(hotSpot.Tag));
                XElement richMapInfoSend = new XElement("HotSpotMouseLeftButtonDown", new XAttribute("Items", thisElement.Attribute(CurrentApplication.IDColumnName).Value));                
                base.SendEvent(richMapInfoSend);
            }
            else
            { 
                // _isMouseCapture tells the two clicks of a move apart: with no move in progress
                // the details window opens, while a second click during a move ends it at
                // _clickPosition.
                if (!_isMouseCapture)
                    ShowHotSpotDetailsWindow(hotSpot);
                else
                    EndHotSpotMove();
            }

            //make flyout visiable to False
            if (this.LayoutRoot.Children.Contains(_hotSpotFlyOutLabelRoot)) this.LayoutRoot.Children.Remove(_hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;

        }

        /// <summary>
        /// change the default display while mouse down click on the circle or image of hotspot.
        /// image: location centered, and stay one layer at most 
        /// label: location centered, out of image 
        /// </summary>
        protected override void BeginHotSpotMove(Panel hotSpot)
        {
            // Starts a pin drag: marks the capture, remembers the layer, hooks Map.MouseMove and
            // an Escape handler on the root. The next pin click ends the drag through
            // EndHotSpotMove; Escape cancels it.
            _isMouseCapture = true; //map get mouse capture
            _selectedHotSpot = hotSpot as MapLayer;

            XElement thisElement = XElement.Parse(Convert.ToString(hotSpot.Tag));

            //make flyout visiable to True, while in drag mode
            HandleHotSpotMouseFlyout(thisElement, hotSpot, false);

            // Map.MouseMove is hooked once per BeginHotSpotMove and unhooked by EndHotSpotMove or
            // the Escape handler.
            Map.MouseMove += new MouseEventHandler(HotSpot_MouseMove);                    

            // Find the root, we want to listen for a keypress
            FrameworkElement fe = hotSpot as FrameworkElement;
            // Climbs the Parent chain until an element has no parent, so KeyDown is hooked on the
            // topmost element and receives key presses bubbling from anywhere inside.
            while (fe != null)
            {
                if (fe.Parent != null)
                    fe = fe.Parent as FrameworkElement;
                else
                    break;
            }

            // This KeyDown subscription is added on every move start.
            fe.KeyDown += new KeyEventHandler(HotSopt_KeyPress);
        }

        /// <summary>
        /// Moves the dragged pin, and its label if configured, to the pointer by clearing the layer
        /// and re-adding them at the new location. It assumes child 0 is the pin and child 1 the
        /// label, the order BuildPinImageIcon creates.
        /// </summary>
        private void HotSpot_MouseMove(object sender, MouseEventArgs e)
        {
            //HotSpot_MouseMove event will only be registered while seleted hostspot is not null. 
            if (_selectedHotSpot == null) return;

            Location newLocation = Map.ViewportPointToLocation(e.GetPosition(Map));
            
            // Both children are read before Clear, because Clear drops the layer's references to
            // them.
            UIElement hotSpot = _selectedHotSpot.Children[0];
             UIElement hotSpotLabel=null;

            // If a label exists, make sure we keep it
            if (!string.IsNullOrEmpty(CurrentApplication.MapHotSpotLabelColumnName))
            {
                hotSpotLabel = _selectedHotSpot.Children[1];
            }

            // Re-adding with AddChild is how a MapLayer child gets a new location; the children
            // are not modified directly.
            _selectedHotSpot.Children.Clear(); //clear the hotspost, and add a new hotspot image
            _selectedHotSpot.AddChild(hotSpot, newLocation, PositionOrigin.Center);

            if (!string.IsNullOrEmpty(CurrentApplication.MapHotSpotLabelColumnName))
            {
                _selectedHotSpot.AddChild(hotSpotLabel, newLocation, PositionOrigin.Center);
            }
        }


        //cancel the move and put the hotspot back
        void HotSopt_KeyPress(object sender, KeyEventArgs e)
        {
            // Escape key
            if (e.Key == Key.Escape && _selectedHotSpot != null)
            {
                // Reset to current XY position
                XElement rowData = XElement.Parse(Convert.ToString(_selectedHotSpot.Tag));

                // Restores the position stored in the row's X/Y columns, parsed with the UI
                // culture as when the pin was built; the Tag is unchanged during a drag.
                double x;
                if (!double.TryParse(rowData.Attribute(CurrentApplication.MapHotSpotXColumnName).Value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out x)) x = 0;

                double y;
                if (!double.TryParse(rowData.Attribute(CurrentApplication.MapHotSpotYColumnName).Value, NumberStyles.Number, Thread.CurrentThread.CurrentUICulture, out y)) y = 0;

                // Latitude comes from Y and longitude from X, matching BuildPinImageIcon.
                Location loc = new Location(y, x);

                UIElement hotSpot = _selectedHotSpot.Children[0];
                UIElement hotSpotLabel=null;
                // Resposition	
                if (!String.IsNullOrEmpty(CurrentApplication.MapHotSpotLabelColumnName))
                {
                    hotSpotLabel = _selectedHotSpot.Children[1];
                }

                _selectedHotSpot.Children.Clear();//clear the hotspot, and add a new hotspot with old location
                _selectedHotSpot.AddChild(hotSpot, loc, PositionOrigin.Center);

                if (!String.IsNullOrEmpty(CurrentApplication.MapHotSpotLabelColumnName))
                {
                    _selectedHotSpot.AddChild(hotSpotLabel, loc, PositionOrigin.Center);
                }

                // Clearing the state and unhooking MouseMove ends the drag; the KeyDown hook stays
                // on the root element.
                _isMouseCapture = false;
                _selectedHotSpot = null;

                //remove mousemove event
                this.Map.MouseMove -= new MouseEventHandler(HotSpot_MouseMove);
            }
        }

       
        /// <summary>
        /// Ends a drag and saves it. The saved location is _clickPosition, the point of the click
        /// that ended the move, not the pin's last dragged position. For address-based lists the
        /// point is passed to FindAddressForLatLong; otherwise the row's X/Y are overwritten and a
        /// one-row Items element is sent to the list client.
        /// </summary>
        private void EndHotSpotMove()
        {
            if (_selectedHotSpot == null) return;

            XElement rowData = XElement.Parse(Convert.ToString(_selectedHotSpot.Tag));

            // The base class's _missingHotSpotData now holds this row, which FindAddressForLatLong
            // may use.
            _missingHotSpotData = rowData;
            //make flyout visiable to True
            HandleHotSpotMouseFlyout(rowData, _selectedHotSpot, true);

            _isMouseCapture = false;
            _selectedHotSpot = null; //mapLayer control            

            //remove mousemove event
            this.Map.MouseMove -= new MouseEventHandler(HotSpot_MouseMove);
            this.Map.MouseMove -= new MouseEventHandler(HotSpot_MouseMove);

            // Address lists geocode the point rather than storing coordinates directly.
            if (CurrentApplication.MapLocationType == LocationType.Address)
            {
                FindAddressForLatLong(_clickPosition);
            }
            else
            {

                // Written with the UI culture, matching the TryParse calls that read X/Y back,
                // e.g. -122.3 becomes "-122,3" under a comma-decimal culture.
                rowData.Attribute(CurrentApplication.MapHotSpotXColumnName).Value = Convert.ToString(_clickPosition.Longitude, Thread.CurrentThread.CurrentUICulture);
                rowData.Attribute(CurrentApplication.MapHotSpotYColumnName).Value = Convert.ToString(_clickPosition.Latitude, Thread.CurrentThread.CurrentUICulture);

                XElement items = new XElement("Items");
                items.Add(rowData);
                // Sends only the changed row, with the view's fields; the call is asynchronous and
                // this method does not wait for its result.
                MapControlBase._spMapHotSpotListClient.BeginUpdateListItems(CurrentApplication.MapHotSpotListName, items, _resultSet.Element("ViewFields"));
            }
        }


        /// <summary>
        /// mouse down event on HotSpotDrawableRegion_MouseLeftButtonDown mode
        /// </summary>        
        private void HotSpotDrawableRegion_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // _selectedHotSpot is set before anything else because BeginHotSpotRegionResize, if
            // reached through the details window, reads it to unhook this handler.
            _selectedHotSpot = sender as MapLayer;

            // In WebPart details mode outside edit mode, only the item ID is sent as an event.
            if (!CurrentApplication.IsHotSpotRegionEditEnabled && CurrentApplication.HotSpotDetailsViewSource == HotSpotDetailsViewType.WebPart)
            {
                XElement thisElement = XElement.Parse(Convert.ToString((sender as FrameworkElement).Tag));
                XElement richMapInfoSend = new XElement("HotSpotMouseLeftButtonDown", new XAttribute("Items", thisElement.Attribute(CurrentApplication.IDColumnName).Value));
                base.SendEvent(richMapInfoSend);
            }
            else if (!_isMouseCapture)
            {
                ShowHotSpotDetailsWindow(_selectedHotSpot);
                // Setting capture after the window opens stops further region clicks from
                // reopening it while an edit is pending.
                _isMouseCapture = true;
            }

            //make flyout visiable to False
            if (this.LayoutRoot.Children.Contains(_hotSpotFlyOutLabelRoot)) this.LayoutRoot.Children.Remove(_hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }

        /// <summary>
        /// change the default display while mouse down click on the shape of hotspot region 
        /// image: location centered, and stay one layer at most 
        /// label: location centered, out of image 
        /// </summary>
        protected override void BeginHotSpotRegionResize(Panel hotSpot)
        {
            // Redraw sequence: the first map click clears the polygon and sets its first vertex;
            // later clicks add vertices while a rubber-band vertex follows the pointer; a double
            // click finishes and saves; any key on the root cancels. Each step swaps Map handlers
            // so only the current stage's handler runs.
            _isMouseCapture = true;
            XElement thisElement = XElement.Parse(Convert.ToString(hotSpot.Tag));

            //make flyout visiable to True, while in drag mode
            HandleHotSpotMouseFlyout(thisElement, hotSpot, false);

            // Hooked on Map, so clicks anywhere on the map, not just on the region, define
            // vertices.
            Map.MouseLeftButtonDown += new MouseButtonEventHandler(Map_MouseLeftButtonDownSetFirstPoint);
            Map.MouseDoubleClick += new EventHandler<MapMouseEventArgs>(Map_MouseDoubleClickEndDrawRegion);

            // Find the root, we want to listen for a keypress
            FrameworkElement fe = hotSpot as FrameworkElement;
            while (fe != null)
            {
                if (fe.Parent != null)
                    fe = fe.Parent as FrameworkElement;
                else
                    break;
            }

            // Map_KeyPressStopDrawRegion does not check which key was pressed, so any key cancels
            // the redraw.
            fe.KeyDown += new KeyEventHandler(Map_KeyPressStopDrawRegion);

            //After map is set of drawing mode, stop call methoed wehn map is clicked again
            (_selectedHotSpot as MapLayer).MouseLeftButtonDown -= new MouseButtonEventHandler(HotSpotDrawableRegion_MouseLeftButtonDown);
            
        }

        /// <summary>
        /// Returns the topmost FrameworkElement ancestor, the same element the Begin* methods
        /// hooked KeyDown on, so the end handlers can unhook it; null input returns null.
        /// </summary>
        private FrameworkElement GetRootElement(FrameworkElement fe)
        {
            while (fe != null && fe.Parent is FrameworkElement)
                fe = fe.Parent as FrameworkElement;
            return fe;
        }

        /// <summary>
        /// Runs once per redraw: it empties the polygon, places the first vertex, then replaces
        /// itself with the add-point and rubber-band handlers.
        /// </summary>
        private void Map_MouseLeftButtonDownSetFirstPoint(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            //first click is useless 
            if (_selectedHotSpot == null) return;

            // Child 0 is the polygon because BuildDrawableRegionHotSpot adds the region before its
            // label.
            MapPolygon hotSpot = (_selectedHotSpot as MapLayer).Children[0] as MapPolygon;

            (hotSpot as MapPolygon).Locations.Clear();

            //add first location
            Location location = new Location(Map.ViewportPointToLocation(e.GetPosition(Map)).Latitude, Map.ViewportPointToLocation(e.GetPosition(Map)).Longitude);            
            hotSpot.Locations.Add(location);

            //remove first mouse down method register
            Map.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDownSetFirstPoint);

            //regist new mouse down method        
            Map.MouseLeftButtonDown += new MouseButtonEventHandler(Map_MouseLeftButtonDownSetAddPoint);
            // From here on, mouse moves keep the last vertex under the pointer.
            Map.MouseMove += new MouseEventHandler(Map_MouseMoveResizableRegion);
        }

        /// <summary>
        /// Each click appends a vertex at the click point; the rubber band then replaces it on the
        /// next move.
        /// </summary>
        private void Map_MouseLeftButtonDownSetAddPoint(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (_selectedHotSpot == null) return;

            MapPolygon hotSpot = (_selectedHotSpot as MapLayer).Children[0] as MapPolygon;

            //add first and second location

            hotSpot.Locations.Add(Map.ViewportPointToLocation(e.GetPosition(Map)));

        }

        /// <summary>
        /// Rubber band: with one vertex a moving vertex is appended; with two or more the last
        /// vertex is replaced by the pointer. Trace: [A], move gives [A,M], a click appends C
        /// giving [A,M,C], and moves then replace C, so each click fixes the vertex under the
        /// pointer at that moment.
        /// </summary>
        private void Map_MouseMoveResizableRegion(object sender, MouseEventArgs e)
        {
            if (_selectedHotSpot == null) return;

            MapPolygon hotSpot = (_selectedHotSpot as MapLayer).Children[0] as MapPolygon;
            // A count of zero means drawing has not started, so nothing is added.
            if (hotSpot.Locations.Count == 1)
            {
                hotSpot.Locations.Add(Map.ViewportPointToLocation(e.GetPosition(Map)));
            }
            else if (hotSpot.Locations.Count >= 2)
            {
                // Last() and Remove drop the trailing vertex before the new pointer position is
                // appended.
                Location lastLocation = hotSpot.Locations.Last();
                hotSpot.Locations.Remove(lastLocation);                
                hotSpot.Locations.Add(Map.ViewportPointToLocation(e.GetPosition(Map)));
            }
        }

        /// <summary>
        /// Finishes the redraw: adds the double-clicked point, unhooks all drawing handlers, writes
        /// the vertices into the drawable-region column, rebuilds the region from that row and
        /// sends the row to the list client.
        /// </summary>
        private void Map_MouseDoubleClickEndDrawRegion(object sender, MapMouseEventArgs e)
        {
            e.Handled = true;

            if (_selectedHotSpot == null) return;

            MapPolygon hotSpot = (_selectedHotSpot as MapLayer).Children[0] as MapPolygon;

            //add the end location, then remove all mouse method
            hotSpot.Locations.Add(Map.ViewportPointToLocation(e.ViewportPoint));
            // Unhooks KeyDown from the same root element that BeginHotSpotRegionResize hooked it
            // on.
            FrameworkElement root = GetRootElement(_selectedHotSpot);
            if (root != null) root.KeyDown -= new KeyEventHandler(Map_KeyPressStopDrawRegion);
            Map.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDownSetAddPoint);
            Map.MouseDoubleClick -= new EventHandler<MapMouseEventArgs>(Map_MouseDoubleClickEndDrawRegion);
            Map.MouseMove -= new MouseEventHandler(Map_MouseMoveResizableRegion);


            // The row comes from the Tag, which still holds the pre-edit XML until the rebuild
            // below rewrites it.
            XElement rowData = XElement.Parse(Convert.ToString((_selectedHotSpot as FrameworkElement).Tag));

            //finished drawing, make flyout visiable to true
            HandleHotSpotMouseFlyout(rowData, (_selectedHotSpot as MapLayer), true);


            //update params dataset, update hotspot locations              
            if (!string.IsNullOrEmpty(CurrentApplication.HotSpotDrawableRegionColumnName))
            {
                // The vertices are serialized as "lat,long;" in order, the format
                // BuildDrawableRegionHotSpot reads.
                StringBuilder coordinates = new StringBuilder();
                for (int count = 0; count < hotSpot.Locations.Count; count++)
                {
                    // The en-US culture keeps a '.' decimal, e.g. (47.6, -122.3) becomes
                    // "47.6,-122.3;", which the invariant-culture parse in
                    // BuildDrawableRegionHotSpot reads back.
                    coordinates.Append(string.Format(new CultureInfo("en-us"), "{0},{1};", hotSpot.Locations[count].Latitude, hotSpot.Locations[count].Longitude));
                }

                rowData.Attribute(CurrentApplication.HotSpotDrawableRegionColumnName).Value = coordinates.ToString();
            }

            //redraw hotspot
            BuildDrawableRegionHotSpot(rowData);

            // The same one-row Items payload as EndHotSpotMove, sent after the local rebuild.
            XElement items = new XElement("Items");
            items.Add(rowData);
            MapControlBase._spMapHotSpotListClient.BeginUpdateListItems(CurrentApplication.MapHotSpotListName, items, _resultSet.Element("ViewFields"));


            // Clearing the state last lets later clicks start a new edit.
            _isMouseCapture = false;
            _selectedHotSpot = null;
        }

        /// <summary>
        /// Cancels a redraw: it drops the polygon, unhooks every drawing handler (either click
        /// stage may be active), removes the layer from Map and rebuilds it from the Tag, which
        /// still holds the original coordinates.
        /// </summary>
        private void Map_KeyPressStopDrawRegion(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            if (_selectedHotSpot == null) return;
            XElement rowData = XElement.Parse(Convert.ToString((_selectedHotSpot as FrameworkElement).Tag));

            // Reset to current like before drawing, freezing resizing
            (_selectedHotSpot as MapLayer).Children.RemoveAt(0);
            ((FrameworkElement)sender).KeyDown -= new KeyEventHandler(Map_KeyPressStopDrawRegion);
            // Both click handlers are removed because cancellation can come before or after the
            // first click.
            Map.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDownSetFirstPoint);
            Map.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDownSetAddPoint);
            Map.MouseDoubleClick -= new EventHandler<MapMouseEventArgs>(Map_MouseDoubleClickEndDrawRegion);
            Map.MouseMove -= new MouseEventHandler(Map_MouseMoveResizableRegion);

            //remove uncompleted drawing shape
            (this.Map as MapBase).Children.Remove((_selectedHotSpot as MapLayer));

            //redraw hotspot using old data
            BuildDrawableRegionHotSpot(rowData);

            // The rebuild in BuildDrawableRegionHotSpot created a fresh layer, so the old
            // reference is dropped.
            _selectedHotSpot = null;
            _isMouseCapture = false;
        }


        /// <summary>
        /// mouse down event on HotSpotDrawableLine_MouseLeftButtonDown mode
        /// </summary>        
        private void HotSpotDrawableLine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Line counterpart of HotSpotDrawableRegion_MouseLeftButtonDown; it sets
            // _selectedHotSpot first for BeginHotSpotLineResize to use.
            _selectedHotSpot = sender as MapLayer;
            if (_selectedHotSpot == null) return;
            if (!CurrentApplication.IsHotSpotRegionEditEnabled && CurrentApplication.HotSpotDetailsViewSource == HotSpotDetailsViewType.WebPart)
            {
                XElement thisElement = XElement.Parse(Convert.ToString((sender as FrameworkElement).Tag));
                XElement richMapInfoSend = new XElement("HotSpotMouseLeftButtonDown", new XAttribute("Items", thisElement.Attribute(CurrentApplication.IDColumnName).Value));
                base.SendEvent(richMapInfoSend);
            }
            else if (!_isMouseCapture)
            {
                ShowHotSpotDetailsWindow(_selectedHotSpot);
                _isMouseCapture = true;
            }

            //make flyout visiable to False
            if (this.LayoutRoot.Children.Contains(_hotSpotFlyOutLabelRoot)) this.LayoutRoot.Children.Remove(_hotSpotFlyOutLabelRoot);
            _hotSpotFlyOutLabelRoot = null;
        }

        /// <summary>
        /// change the default display while mouse down click on the shape of hotspot line
        /// line: redraw
        /// </summary>
        protected override void BeginHotSpotLineResize(Panel hotSpot)
        {
            // Same staged handler sequence as BeginHotSpotRegionResize, driving the polyline in
            // child 0; any key on the root cancels.
            _isMouseCapture = true;
            XElement thisElement = XElement.Parse(Convert.ToString(hotSpot.Tag));

            //make flyout visiable to True, while in drag mode
            HandleHotSpotMouseFlyout(thisElement, hotSpot, false);

            Map.MouseLeftButtonDown += new MouseButtonEventHandler(Map_MouseLeftButtonDownSetFirstLinePoint);
            Map.MouseDoubleClick += new EventHandler<MapMouseEventArgs>(Map_MouseDoubleClickEndDrawLine);

            // Find the root, we want to listen for a keypress
            FrameworkElement fe = hotSpot as FrameworkElement;
            while (fe != null)
            {
                if (fe.Parent != null)
                    fe = fe.Parent as FrameworkElement;
                else
                    break;
            }

            fe.KeyDown += new KeyEventHandler(Map_KeyPressStopDrawLine);

            //After map is set of drawing mode, stop call methoed wehn map is clicked again
            (_selectedHotSpot as MapLayer).MouseLeftButtonDown -= new MouseButtonEventHandler(HotSpotDrawableLine_MouseLeftButtonDown);

        }

        /// <summary>
        /// Runs once per line redraw: it clears the polyline, sets the first point and switches to
        /// the add-point and rubber-band handlers.
        /// </summary>
        private void Map_MouseLeftButtonDownSetFirstLinePoint(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            //first click is useless 
            if (_selectedHotSpot == null) return;

            MapPolyline hotSpot = (_selectedHotSpot as MapLayer).Children[0] as MapPolyline;

            (hotSpot as MapPolyline).Locations.Clear();

            //add first location
            Location location = new Location(Map.ViewportPointToLocation(e.GetPosition(Map)).Latitude, Map.ViewportPointToLocation(e.GetPosition(Map)).Longitude);
            hotSpot.Locations.Add(location);

            //remove first mouse down method register
            Map.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDownSetFirstLinePoint);

            //regist new mouse down method        
            Map.MouseLeftButtonDown += new MouseButtonEventHandler(Map_MouseLeftButtonDownSetAddLinePoint);
            Map.MouseMove += new MouseEventHandler(Map_MouseMoveResizableLine);
        }

        /// <summary>
        /// Each click appends a point to the polyline.
        /// </summary>
        private void Map_MouseLeftButtonDownSetAddLinePoint(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (_selectedHotSpot == null) return;

            MapPolyline hotSpot = (_selectedHotSpot as MapLayer).Children[0] as MapPolyline;

            //add first and second location

            hotSpot.Locations.Add(Map.ViewportPointToLocation(e.GetPosition(Map)));

        }

        /// <summary>
        /// Same rubber-band rule as for regions, applied to the polyline.
        /// </summary>
        private void Map_MouseMoveResizableLine(object sender, MouseEventArgs e)
        {
            if (_selectedHotSpot == null) return;

            MapPolyline hotSpot = (_selectedHotSpot as MapLayer).Children[0] as MapPolyline;
            if (hotSpot.Locations.Count == 1)
            {
                hotSpot.Locations.Add(Map.ViewportPointToLocation(e.GetPosition(Map)));
            }
            else if (hotSpot.Locations.Count >= 2)
            {
                Location lastLocation = hotSpot.Locations.Last();
                hotSpot.Locations.Remove(lastLocation);
                hotSpot.Locations.Add(Map.ViewportPointToLocation(e.GetPosition(Map)));
            }
        }

        /// <summary>
        /// Finishes a line redraw: unhooks handlers, serializes the points as en-US "lat,long;"
        /// into the drawable-region column, rebuilds with BuildDrawableLineHotSpot and sends the
        /// row to the list client.
        /// </summary>
        private void Map_MouseDoubleClickEndDrawLine(object sender, MapMouseEventArgs e)
        {
            e.Handled = true;

            if (_selectedHotSpot == null) return;

            MapPolyline hotSpot = (_selectedHotSpot as MapLayer).Children[0] as MapPolyline;

            //add the end location, then remove all mouse method
            hotSpot.Locations.Add(Map.ViewportPointToLocation(e.ViewportPoint));
            FrameworkElement root = GetRootElement(_selectedHotSpot);
            if (root != null) root.KeyDown -= new KeyEventHandler(Map_KeyPressStopDrawLine);
            Map.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDownSetAddLinePoint);
            Map.MouseDoubleClick -= new EventHandler<MapMouseEventArgs>(Map_MouseDoubleClickEndDrawLine);
            Map.MouseMove -= new MouseEventHandler(Map_MouseMoveResizableLine);


            XElement rowData = XElement.Parse(Convert.ToString((_selectedHotSpot as FrameworkElement).Tag));

            //finished drawing, make flyout visiable to true
            HandleHotSpotMouseFlyout(rowData, (_selectedHotSpot as MapLayer), true);


            //update params dataset, update hotspot locations              
            if (!string.IsNullOrEmpty(CurrentApplication.HotSpotDrawableRegionColumnName))
            {
                // Lines share the region column and its format, so both builders parse the same
                // way.
                StringBuilder coordinates = new StringBuilder();
                for (int count = 0; count < hotSpot.Locations.Count; count++)
                {
                    coordinates.Append(string.Format(new CultureInfo("en-us"), "{0},{1};", hotSpot.Locations[count].Latitude, hotSpot.Locations[count].Longitude));
                }

                rowData.Attribute(CurrentApplication.HotSpotDrawableRegionColumnName).Value = coordinates.ToString();
            }

            //redraw hotspot
            BuildDrawableLineHotSpot(rowData);

            XElement items = new XElement("Items");
            items.Add(rowData);
            MapControlBase._spMapHotSpotListClient.BeginUpdateListItems(CurrentApplication.MapHotSpotListName, items, _resultSet.Element("ViewFields"));


            _selectedHotSpot = null;
            _isMouseCapture = false;
        }

        /// <summary>
        /// Cancels a line redraw: it removes the layer and rebuilds it from the unchanged Tag data.
        /// </summary>
        private void Map_KeyPressStopDrawLine(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            if (_selectedHotSpot == null) return;
            XElement rowData = XElement.Parse(Convert.ToString((_selectedHotSpot as FrameworkElement).Tag));

            // Reset to current like before drawing, freezing resizing
            (_selectedHotSpot as MapLayer).Children.RemoveAt(0);
            ((FrameworkElement)sender).KeyDown -= new KeyEventHandler(Map_KeyPressStopDrawLine);
            Map.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDownSetFirstLinePoint);
            Map.MouseLeftButtonDown -= new MouseButtonEventHandler(Map_MouseLeftButtonDownSetAddLinePoint);
            Map.MouseDoubleClick -= new EventHandler<MapMouseEventArgs>(Map_MouseDoubleClickEndDrawLine);
            Map.MouseMove -= new MouseEventHandler(Map_MouseMoveResizableLine);

            //remove uncompleted drawing shape
            (this.Map as MapBase).Children.Remove((_selectedHotSpot as MapLayer));

            //redraw hotspot using old data
            BuildDrawableLineHotSpot(rowData);

            _selectedHotSpot = null;
            _isMouseCapture = false;
        }


        /// <summary>
        /// Lists every Item whose LocationCount is 0 ("Address not found") or greater than 1
        /// ("Address found more than one location"). Each row shows an edit button (45-pixel
        /// column), the optional title column and the message. Rows without LocationCount are
        /// skipped.
        /// </summary>
        protected void ShowHotSpotInfoWindow()
        {
            _infoWindow = new InformationWindow();
            Grid gridInfo = new Grid();
            
            gridInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            gridInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Scans the whole result set, not just the row stored on the indicator image.
            foreach (XElement row in _resultSet.Descendants("Item"))
            {
                // Convert.ToInt32 throws FormatException if LocationCount is not an integer.
                if (row.Attribute("LocationCount") != null && (Convert.ToInt32(row.Attribute("LocationCount").Value) > 1 || Convert.ToInt32(row.Attribute("LocationCount").Value) == 0))
                {
                    // The empty-string branch is never taken here, because the condition above
                    // admits only 0 or values above 1.
                    string textMessage = Convert.ToInt32(row.Attribute("LocationCount").Value) == 0 ? "Address not found" : Convert.ToInt32(row.Attribute("LocationCount").Value) > 1 ? "Address found more than one location" : "";
                    string textHotSpotTitle = !string.IsNullOrEmpty(CurrentApplication.MapHotSpotDetailsTitleColumnName) ? row.Attribute(CurrentApplication.MapHotSpotDetailsTitleColumnName).Value : "";

                    // Each problem row gets a fixed 35-pixel grid row.
                    gridInfo.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(35) });

                    EditButton editButton = new EditButton()
                    {
                        Height = 25,
                        Width = 25,
                        Margin = new Thickness(5)
                    };

                    editButton.editImgButton.Click += _moveHotSpot_Click;
                    editButton.editImgButton.Tag = row;
                    editButton.SetValue(Grid.ColumnProperty, 0);
                    // The new row's index is Count - 1 because its RowDefinition was added just
                    // before.
                    editButton.SetValue(Grid.RowProperty, gridInfo.RowDefinitions.Count - 1);
                    gridInfo.Children.Add(editButton);

                    TextBlock text1 = new TextBlock() { Text = textHotSpotTitle, Margin = new Thickness(5) };
                    text1.SetValue(Grid.ColumnProperty, 1);
                    text1.SetValue(Grid.RowProperty, gridInfo.RowDefinitions.Count - 1);
                    gridInfo.Children.Add(text1);

                    TextBlock text2 = new TextBlock() { Text = textMessage, Margin = new Thickness(5) };
                    text2.SetValue(Grid.ColumnProperty, 2);
                    text2.SetValue(Grid.RowProperty, gridInfo.RowDefinitions.Count - 1);
                    gridInfo.Children.Add(text2);
                }
            }

            StackPanel titlePanel = new StackPanel();
            titlePanel.Orientation = Orientation.Horizontal;

            // A 10-pixel Viewbox with 2 pixels of right margin precedes the title text in the
            // header.
            Viewbox viewBox = new Viewbox() { Width = 10, Height = 10, Margin = new Thickness(0, 0, 2, 0), StretchDirection = StretchDirection.Both, Stretch = Stretch.Uniform };
            titlePanel.Children.Add(viewBox);

            TextBlock titleText = new TextBlock() { Text = "Mapping Issues" };
            titlePanel.Children.Add(titleText);

            //set the titlte to the titlePanel
            _infoWindow.Title = titlePanel;

            // The grid is placed in the window's scrolling content, so long lists scroll.
            _infoWindow.myScrollBar.Content = gridInfo;
            _infoWindow.Show();
        }


        /// <summary>
        /// Closes the issue list, records the row in _missingHotSpotData and opens the details
        /// window for the layer with that ID.
        /// </summary>
        void _moveHotSpot_Click(object sender, RoutedEventArgs e)
        {
            _infoWindow.Close();       

            _missingHotSpotData = ((Button)sender).Tag as XElement;
            // When no layer with that ID exists, for instance a row that BuildPinImageHotSpot drew
            // no pin for because its LocationCount is 0, the method returns after closing the
            // window and recording the row.
            MapLayer hotSpot = (Map.FindName(_missingHotSpotData.Attribute(CurrentApplication.IDColumnName).Value) as MapLayer);
            if (hotSpot == null) return;
            this.ShowHotSpotDetailsWindow(hotSpot);
        }

    }
}
