/*
 * Builds an interactive process-map viewer from list items: the constructor reads the web part
 * properties, lays out a bordered, scrollable DockPanel, and asks the base client for the list
 * view items. When they arrive, Client_GetListItemsCompleted mirrors the flat items into a tree of
 * ActivityListItem roots in hierarchy and builds one ProcessControl, and optionally one
 * HotspotControl, per parent and process name. Navigate and NavigationControl_SubprocessSelected
 * always call Clear first and then place exactly one control, plus a background image, into a
 * fixed chain of panels that Clear later takes apart by index. Selecting an activity opens a
 * DetailedItemViewer popup, sends a ProcessViewerItemChanged event, or sends the browser to the
 * activity URL. A ScaleTransform plus TranslateTransform on the inner canvas gives zooming between
 * 5% and 400%, and dragging the canvas pans it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using VALLEMEX.UserControls.TabRecordViewerControl;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    /// <summary>
    /// Many settings are static, so every LayoutRoot instance shares them and the most recently
    /// constructed instance decides their values.
    /// </summary>
    public class LayoutRoot : TreeWebPartControl
    {
        /// <summary>
        /// The next ten fields hold attribute names read from the properties; GetNewItem uses them
        /// to pick values out of each returned Item element.
        /// </summary>
        readonly string parentIdField;
        readonly string defaultProcessId;
        readonly string positionField;
        readonly string precedingLinesField;
        readonly string processField;
        readonly string orderField;
        readonly string typeField;
        readonly string urlField;
        readonly string importanceTypeField;
        readonly string backgroundImageField;
        /// <summary>
        /// Visual chain built here and in Navigate: Border, then parent grid, then ScrollViewer,
        /// then stackPanel, then parent_canvas, then canvas, then wraperGrid, then
        /// gridProcessViewer and gridHotspotViewer. Clear relies on this nesting.
        /// </summary>
        readonly DockPanel stackPanel = new DockPanel();
        readonly Grid parent = new Grid();
        readonly Canvas parent_canvas = new Canvas();
        readonly Canvas canvas = new Canvas();
        readonly Grid wraperGrid = new Grid();
        /// <summary>
        /// Transform order matters: scaling comes first and the translation applied after it moves
        /// the scaled point back under the zoom centre.
        /// </summary>
        TransformGroup transGrp = new TransformGroup();
        ScaleTransform scaleTrans = new ScaleTransform();
        TranslateTransform transletTrans = new TranslateTransform();

        /// <summary>
        /// Position of the pan click in the canvas's own unscaled coordinates; Pan multiplies it by
        /// the current scale.
        /// </summary>
        Point _clickPosition;
        bool _isMouseCapture;
        /// <summary>
        /// Zoom limits and step size as scale factors, so 0.05 to 4.0 reads as 5% to 400% in
        /// txtZoom.
        /// </summary>
        double _minimum = 0.05;
        double _maximum = 4.0;
        double _smallChange = 0.1;
        double _zoomLevel;
        /// <summary>
        /// Delays repeat zooming: a hold on + or - that lasts past the interval set in the
        /// constructor makes a Tick handler run.
        /// </summary>
        DispatcherTimer myDispatcherTimer = new DispatcherTimer();
        readonly Grid gridProcessViewer = new Grid();
        readonly Grid gridHotspotViewer = new Grid();
        readonly CoordControl coordControl = new CoordControl();
        Image backgroundImage = new Image();
        /// <summary>
        /// Root activities only; children hang off each root through AddChild, so searches walk the
        /// tree through GetItemIDs.
        /// </summary>
        readonly List<ActivityListItem> hierarchy = new List<ActivityListItem>();
        readonly List<ProcessControl> processControls = new List<ProcessControl>();
        readonly List<HotspotControl> hotspotControls = new List<HotspotControl>();
        readonly NavigationControl navigationControl = new NavigationControl();
        /// <summary>
        /// Toggled by each left click on parent_canvas while coordinates are shown; when true the
        /// coordinate readout is frozen.
        /// </summary>
        bool _isMouseLeftButonClicked;
        /// <summary>
        /// Kept in step with Zoom so that a later size change of wraperGrid resizes parent_canvas
        /// to the scaled size.
        /// </summary>
        double _currentScale = 1.0;
        protected static SharepointClient _spProcessViewerListClient;
        bool msgBoxShown = false;
        /// <summary>
        /// Full reply of the list request; GetNewItem and the details popup both search it again by
        /// attribute.
        /// </summary>
        XElement _resultItem;
        TextBox txtZoom = new TextBox { Width = 50, Height = 20, Text = "100%", TextAlignment = TextAlignment.Left, VerticalAlignment = System.Windows.VerticalAlignment.Center, FontSize = 9 };
        internal static int AttachmentImageSize { get; private set; }
        internal static Color TitleBarGradientStop0 { get; private set; }
        internal static Color TitleBarGradientStop1 { get; private set; }
        internal static Color TitleBarFontColor { get; private set; }
        internal static bool IsDataPagerVisible { get; private set; }
        public static string TitleColumn { get; private set; }
        internal static List<string> Columns { get; private set; }
        internal static List<string> Headers { get; private set; }
        internal static List<string> MultiUrlColumns { get; private set; }
        internal static double ViewerHeight { get; private set; }
        internal static double ViewerWidth { get; private set; }
        internal static string WebUrl { get; private set; }
        internal static bool inputTabV { get; private set; }
        internal static bool summaryTabV { get; private set; }
        internal static bool documentsTabV { get; private set; }
        internal static bool outputsTabV { get; private set; }
        internal static bool raciTabV { get; private set; }
        internal static string DocLibNameViewTag { get; private set; }
        internal static ProcessViewerDetailsViewType viewerType { get; private set; }
        internal static string WebPartWebUrl { get; set; }
        DetailedItemViewer _detailsWindow = new DetailedItemViewer();
        /// <summary>
        /// Chooses where activity details appear: WebPart sends an event, PopUp opens a
        /// DetailedItemViewer.
        /// </summary>
        internal enum ProcessViewerDetailsViewType
        {
            WebPart,
            PopUp
        }

        /// <summary>
        /// Reads every setting from properties, builds the fixed visual tree, and starts the
        /// asynchronous item request. Data only arrives in Client_GetListItemsCompleted.
        /// </summary>
        public LayoutRoot(IDictionary<string, string> properties)
            : base("ProcessViewer", properties)
        {
            AttachmentImageSize = 50;            
            TitleBarGradientStop0 = ColorFromString.ToColor("#FFD6CFC6").Value;
            TitleBarGradientStop1 = ColorFromString.ToColor("#FFA4A593").Value;
            TitleBarFontColor = ColorFromString.ToColor("#FF00305A").Value;
            IsDataPagerVisible = false;

            // AdvancedEnum maps the configured text to an enum member; an empty value falls back
            // to WebPart.
            if (!string.IsNullOrEmpty(properties["ProcessViewerDetailsViewSource"]))
                viewerType = AdvancedEnum<ProcessViewerDetailsViewType>.GetValue(properties["ProcessViewerDetailsViewSource"]);
            else viewerType = ProcessViewerDetailsViewType.WebPart;
                                        
            // Without explicit sizes the popup takes 90% of the control height and 80% of its
            // width. For example, Height 500 gives 450 and Width 1000 gives 800.
            ViewerHeight = (!string.IsNullOrEmpty(properties["ProcessViewerDetailsHeight"])) ? Convert.ToInt32(properties["ProcessViewerDetailsHeight"]) : Height - (Height * 0.1);
            ViewerWidth = (!string.IsNullOrEmpty(properties["ProcessViewerDetailsWidth"])) ? Convert.ToInt32(properties["ProcessViewerDetailsWidth"]) : Width - (Width * 0.2);
            WebUrl = properties["webUrl"];
            WebPartWebUrl = properties["webPartWebUrl"];
            TitleColumn = properties["ProcessViewerDetailsTitleColumn"];
            Columns = new List<string>();
            Headers = new List<string>();
            MultiUrlColumns = new List<string>();
            bool intV = false;
            // The TabV flag records only whether the text parsed as a boolean; intV receives the
            // parsed value and alone decides whether the tab is added. "False" parses, yet it adds
            // no tab.
            inputTabV = bool.TryParse(properties["myEditorPartListCheck"], out intV);
            if (intV)
            {
                // Columns holds field names and Headers holds tab captions. The RACI block adds
                // four columns but only one header, so the two lists do not stay index-aligned.
                Columns.Add("Inputs");
                Headers.Add((string.IsNullOrEmpty(properties["myEditorPartListText"])) ? "Inputs" : properties["myEditorPartListText"]);
                MultiUrlColumns.Add("Inputs");
            }

            summaryTabV = bool.TryParse(properties["myEditorPartCalenderCheck"], out intV);
            if (intV)
            {
                Columns.Add("Summary");
                Headers.Add((string.IsNullOrEmpty(properties["myEditorPartCalenderText"])) ? "Summary" : properties["myEditorPartCalenderText"]);
            }

            documentsTabV = bool.TryParse(properties["myEditorPartCompleteCheck"], out intV);
            if (intV)
            {
                Columns.Add("TemplateGuides");
                Headers.Add((string.IsNullOrEmpty(properties["myEditorPartCompleteText"])) ? "Documents" : properties["myEditorPartCompleteText"]);
                MultiUrlColumns.Add("TemplateGuides");
            }

            outputsTabV = bool.TryParse(properties["myEditorPartAvgCheck"], out intV);
            if (intV)
            {
                Columns.Add("Outputs");
                Headers.Add((string.IsNullOrEmpty(properties["myEditorPartAvgText"])) ? "Outputs" : properties["myEditorPartAvgText"]);
                MultiUrlColumns.Add("Outputs");
            }

            raciTabV = bool.TryParse(properties["myEditorPartRACICheck"], out intV);
            if (intV)
            {
                Columns.Add("Responsible");
                Columns.Add("Accountable");
                Columns.Add("Consult");
                Columns.Add("Inform");
                Headers.Add((string.IsNullOrEmpty(properties["myEditorPartRACIText"])) ? "RACI" : properties["myEditorPartRACIText"]);
            }

            var stackPanelScroller = new System.Windows.Controls.ScrollViewer();
            stackPanelScroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            stackPanelScroller.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            stackPanelScroller.BorderThickness = new Thickness(0);
            _spProcessViewerListClient = new SharepointClient(WebUrl);
            
            string frameThicknessString = "0";
            var frameBorderColorString = "Black";
            // A colour given without a thickness is replaced below: a missing thickness always
            // yields a 1-pixel LightGray frame. A thickness given without a colour keeps Black.
            if (!string.IsNullOrEmpty(properties["WebPartBorderColor"]))
            {
                frameBorderColorString = (!string.IsNullOrEmpty(properties["WebPartBorderColor"])) ? properties["WebPartBorderColor"] : "Black";
            }
            if (!string.IsNullOrEmpty(properties["WebPartBorderThickness"]))
            {
                frameThicknessString = (!string.IsNullOrEmpty(properties["WebPartBorderThickness"])) ? properties["WebPartBorderThickness"] : "0";
            }
            else
            {
                frameThicknessString = "1";
                frameBorderColorString = "LightGray";
            }
            // GetValueOrDefault turns an unparseable colour into the default Color rather than
            // throwing, unlike the .Value calls used for the title bar colours.
            var frameBorderColor = ColorFromString.ToColor(frameBorderColorString).GetValueOrDefault();
            Border b = new Border()
            {
                BorderThickness = new Thickness(Convert.ToDouble(frameThicknessString)),
                BorderBrush = new SolidColorBrush(frameBorderColor)
            };

            // Stretch.None shows the background image at its natural pixel size, anchored
            // top-left, so map positions line up with image pixels.
            System.Windows.Controls.Viewbox vb = new System.Windows.Controls.Viewbox()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                Child = backgroundImage,
                Stretch = Stretch.None
            };

            gridProcessViewer.Children.Add(vb);
            parent_canvas.Children.Add(canvas);
            canvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            parent_canvas.MouseMove += paren_canvas_MouseMove;
            parent_canvas.MouseLeftButtonDown += parent_canvas_MouseLeftButtonDown;

            stackPanelScroller.Content = stackPanel;
            b.Child = parent;
            // Row 0 is sized to its content for the optional zoom bar; row 1 takes the rest for
            // the scrolling map.
            parent.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            parent.RowDefinitions.Add(new RowDefinition());
            parent.ColumnDefinitions.Add(new ColumnDefinition());
            parent.Children.Add(stackPanelScroller);
            stackPanelScroller.SetValue(Grid.RowProperty, 1);
            stackPanelScroller.SetValue(Grid.ColumnProperty, 0);
            Content = b;
            stackPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            stackPanel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            // The configured field names must be in place before the item request completes, since
            // GetNewItem reads them.
            parentIdField = properties["parentIdField"];
            defaultProcessId = properties["defaultProcessId"];
            processField = properties["processField"];
            positionField = properties["positionField"];
            orderField = properties["orderField"];
            precedingLinesField = properties["precedingLinesField"];
            typeField = properties["typeField"];
            urlField = properties["urlField"];
            importanceTypeField = properties["activityImportance"];
            backgroundImageField = properties["backgroundImageUrlColumn"];

            Loaded += (sender, e) => ShowLoadingDialog();
            // The handler is attached before the request starts so that a fast reply is not
            // missed.
            _client.GetListItemsCompleted += Client_GetListItemsCompleted;
            _client.BeginGetListViewItems(_list, _listView);
            canvas.Children.Add(wraperGrid);
            wraperGrid.SizeChanged += wraperGrid_SizeChanged;

            // The black bar is built when coordinates or zooming are enabled; the coordinate
            // border becomes visible only when ShowCoordinates is set.
            if (WebPartProperties.ShowCoordinates || WebPartProperties.EnableZooming)
            {
                Grid zoomBar = new Grid()
                {
                    Background = new SolidColorBrush(Colors.Black),
                    Height = 30
                };
                StackPanel sp = new StackPanel()
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center
                };
                zoomBar.Children.Add(sp);
                this.parent.Children.Add(zoomBar);
                sp.SetValue(Grid.RowProperty, 0);
                sp.SetValue(Grid.ColumnProperty, 0);
                sp.Children.Add(coordControl);
                // A solid background lets the canvas receive mouse events over empty areas, which
                // the wheel and pan handlers need.
                canvas.Background = new SolidColorBrush(Colors.White);

                if (WebPartProperties.ShowCoordinates)
                    coordControl.coOrdBorder.Visibility = Visibility.Visible;

                if (WebPartProperties.EnableZooming)
                {
                    StackPanel zoomPanel = new StackPanel()
                    {
                        Orientation = System.Windows.Controls.Orientation.Horizontal
                    };
                    sp.Children.Add(zoomPanel);

                    TextBlock imgPlus = new TextBlock()
                    {
                        Width = 15,
                        Height = 15,
                        TextAlignment = TextAlignment.Left,
                        Text = "+",
                        Foreground = new SolidColorBrush(Colors.White)
                    };
                    TextBlock imgMinus = new TextBlock()
                    {
                        Width = 15,
                        Height = 15,
                        TextAlignment = TextAlignment.Left,
                        Text = "-",
                        Foreground = new SolidColorBrush(Colors.White)
                    };

                    txtZoom.Margin = new Thickness(0, 0, 5, 0);

                    zoomPanel.Children.Add(imgPlus);
                    zoomPanel.Children.Add(imgMinus);
                    zoomPanel.Children.Add(txtZoom);

                    // Down handlers step once and arm the repeat timer; up handlers stop it and
                    // detach the Tick handler so handlers do not pile up across presses.
                    imgPlus.MouseLeftButtonDown += ImgPlus_MouseLeftButtonDown;
                    imgPlus.MouseLeftButtonUp += ImgPlus_MouseLeftButtonUp;
                    imgMinus.MouseLeftButtonUp += ImgMinus_MouseLeftButtonUp;
                    imgMinus.MouseLeftButtonDown += ImgMinus_MouseLeftButtonDown;
                    txtZoom.TextInput += TxtZoom_TextInput;

                    transGrp.Children.Add(scaleTrans);
                    transGrp.Children.Add(transletTrans);
                    canvas.RenderTransform = transGrp;
                    canvas.MouseWheel += canvas_MouseWheel;
                    _zoomLevel = WebPartProperties.ZoomLevel;
                    // Before layout the canvas reports zero actual size, so this first zoom to the
                    // configured level is centred at the origin.
                    Zoom(new Point(canvas.ActualWidth / 2, canvas.ActualHeight / 2), _zoomLevel);

                    // Two seconds, built from days, hours, minutes, seconds and milliseconds.
                    myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 2, 0);

                    canvas.MouseLeftButtonDown += new MouseButtonEventHandler(canvas_MouseLeftButtonDown);
                    canvas.MouseLeftButtonUp += new MouseButtonEventHandler(canvas_MouseRightButtonUp);
                }
            }
        }

        /// <summary>
        /// Live coordinate readout in parent_canvas space, rounded to whole pixels.
        /// </summary>
        private void paren_canvas_MouseMove(object sender, MouseEventArgs e)
        {
            var loc = e.GetPosition(parent_canvas);
            coordControl.CoOrdText.Text = "X: " + Math.Round(loc.X) + " Y: " + Math.Round(loc.Y);
        }
        /// <summary>
        /// The first click captures the mouse and detaches the move handler, which freezes the
        /// shown coordinates; the next click releases the capture and resumes live tracking.
        /// </summary>
        void parent_canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var loc = new Point();

            loc = e.GetPosition(parent_canvas);

            if (WebPartProperties.ShowCoordinates)
            {
                coordControl.CoOrdText.Text = "X: " + Math.Round(loc.X) + " Y: " + Math.Round(loc.Y);
                if (!_isMouseLeftButonClicked)
                {
                    this.CaptureMouse();
                    _isMouseLeftButonClicked = true;
                    parent_canvas.MouseMove -= paren_canvas_MouseMove;
                }
                else
                {
                    this.ReleaseMouseCapture();
                    _isMouseLeftButonClicked = false;
                    parent_canvas.MouseMove += paren_canvas_MouseMove;
                }
            }
        }

    /// <summary>
    /// Attached to MouseLeftButtonUp in the constructor; it ends a pan by releasing capture and
    /// detaching the move handler added on button down.
    /// </summary>
    void canvas_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
            {
                if (_isMouseCapture)
                {
                    this.ReleaseMouseCapture();
                    _isMouseCapture = false;
                    canvas.MouseMove -= new MouseEventHandler(canvas_MouseMove);
                }
            }
            void canvas_MouseMove(object sender, MouseEventArgs e)
            {              
                if (_isMouseCapture)
                {
                    Pan(e.GetPosition(parent_canvas));
                }
            }
            /// <summary>
            /// When msgBoxShown is set, that one click is used up only to clear the flag. Otherwise
            /// it records the start point and begins panning.
            /// </summary>
            void canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                if (msgBoxShown)
                {
                    msgBoxShown = false;
                }
                else
                {
                    _clickPosition = e.GetPosition(canvas);

                    canvas.CaptureMouse();
                    _isMouseCapture = true;

                    // Attached on each press and detached on release, so only one move handler is
                    // active during a drag.
                    canvas.MouseMove += new MouseEventHandler(canvas_MouseMove);
                }
            }

            /// <summary>
            /// Places the canvas so that the clicked content point stays under the pointer. For
            /// example, a click at (100,50) at scale 2 with the pointer now at (260,140) gives Left
            /// 60 and Top 40.
            /// </summary>
            void Pan(Point point)
            {
                canvas.SetValue(Canvas.LeftProperty, point.X - _clickPosition.X * scaleTrans.ScaleX);              
                canvas.SetValue(Canvas.TopProperty, point.Y - _clickPosition.Y * scaleTrans.ScaleY);
            }
            /// <summary>
            /// Keeps the outer canvas as big as the scaled content so the ScrollViewer offers the
            /// right scroll range. For example, a 800x600 grid at scale 1.5 gives 1200x900.
            /// </summary>
            void wraperGrid_SizeChanged(object sender, SizeChangedEventArgs e)
            {
                parent_canvas.Height = e.NewSize.Height * _currentScale;
                parent_canvas.Width = e.NewSize.Width * _currentScale;                
            }

            void vb_SizeChanged(object sender, SizeChangedEventArgs e)
            {
                parent_canvas.Height = e.NewSize.Height * _currentScale;
                parent_canvas.Width = e.NewSize.Width * _currentScale;
            }



        /// <summary>
        /// Runs once the list request returns. InitializeTree in the base class builds _items as
        /// parent-linked roots using parentIdField. Each root and its subtree are then copied into
        /// ActivityListItem objects in hierarchy.
        /// </summary>
        void Client_GetListItemsCompleted(XElement x)
        {
            _resultItem = x;

            InitializeTree(x, new[] { parentIdField });

            foreach (var item in _items)
            {
                var newItem = GetNewItem(item, x);

                hierarchy.Add(newItem);

                AddItems(item, newItem, x);
            }

            // The ListItem tree is no longer needed once hierarchy mirrors it.
            _items.Clear();

            navigationControl.SubprocessSelected += NavigationControl_SubprocessSelected;
            navigationControl.ProcessSelected += i => Navigate(i);

            // Docked at the top, so it is stackPanel child 0; Clear expects the map canvas at
            // index 1.
            var panel = new Grid();

            panel.ColumnDefinitions.Add(new ColumnDefinition());
            panel.ColumnDefinitions.Add(new ColumnDefinition());

            panel.SetValue(DockPanel.DockProperty, Dock.Top);

            navigationControl.SetValue(Grid.ColumnProperty, 0);
            panel.Children.Add(navigationControl);
            stackPanel.Children.Add(panel);
            // Controls are built for the whole tree up front; navigation only swaps which one is
            // shown.
            CreateProcessControls(hierarchy);
            if (WebPartProperties.HotSpotAreaColumnExists)
            {
                CreateHotspotControls(hierarchy);
            }
            // With no configured default, the root with the lowest Order is shown first. A default
            // id must match exactly one root subtree, or Navigate throws.
            if (hierarchy.Count > 0)
            {
                if (string.IsNullOrEmpty(defaultProcessId))
                    Navigate(hierarchy.OrderBy(i => i.Order).First());
                else
                    Navigate(defaultProcessId);
            }

            // Any failure while closing the loading dialog is ignored.
            try { CloseLoadingDialog(); }
            catch {}
        }

        /// <summary>
        /// Recursively copies fromItem's subtree into toItem, turning each ListItem child into an
        /// ActivityListItem through GetNewItem.
        /// </summary>
        private void AddItems(ListItem fromItem, ActivityListItem toItem, XElement x)
        {
            foreach (var item in fromItem.ChildItems)
            {
                var newItem = GetNewItem(item, x);

                string webUrl = WebPartProperties.WebURL;
                string backgImage = newItem.BackgroundImage;

                if (backgImage != "")
                {
                    if (webUrl.ToLower().StartsWith("https"))
                    {
                        webUrl = webUrl.Remove(0, 8);
                    }
                    else if (webUrl.ToLower().StartsWith("http"))
                    {
                        webUrl = webUrl.Remove(0, 7);
                    }
                    if (newItem.BackgroundImage.ToLower().StartsWith("https"))
                    {
                        backgImage = backgImage.Remove(0, 8);
                    }
                    else if (newItem.BackgroundImage.ToLower().StartsWith("http"))
                    {
                        backgImage = backgImage.Remove(0, 7);
                    }

                    if (!string.IsNullOrEmpty(webUrl) && !string.IsNullOrEmpty(backgImage))
                    {
                        if (webUrl.Contains("/")) webUrl = webUrl.Substring(0, webUrl.IndexOf("/"));
                        if (backgImage.Contains("/")) backgImage = backgImage.Substring(0, backgImage.IndexOf("/"));
                    }
                }
                // The copied child is attached before recursing, so every descendant ends up under
                // the matching parent.
                toItem.AddChild(newItem);                
                AddItems(item, newItem, x);
            }
        }

        /// <summary>
        /// Finds the single Item element whose id attribute equals the item ID. Single throws if
        /// none or more than one match, and the process, position, preceding-lines, type and order
        /// attributes must all exist or .Value throws.
        /// </summary>
        private ActivityListItem GetNewItem(ListItem item, XElement x)
        {
            var i = x.Descendants("Item").Single(y => y.Attribute(_idField).Value == item.ID);

            var process = i.Attribute(processField).Value;
            var postion = i.Attribute(positionField).Value;
            var precedingLines = i.Attribute(precedingLinesField).Value;
            var type = i.Attribute(typeField).Value;
            var url = i.Attribute(urlField)!=null?i.Attribute(urlField).Value:"";
            // The importance column is configured by display name, so its FieldRef is looked up
            // first to get the internal Name used as the Item attribute.
            var property = x.Descendants("FieldRef").SingleOrDefault(f => f.Attribute("DisplayName").Value == importanceTypeField);
            var activityImportance = "";
            if (property != null)
            {
                activityImportance = i.Attribute(property.Attribute("Name").Value) != null ? i.Attribute(property.Attribute("Name").Value).Value : "";
            }

            var backgroundImage = "";
            if (!string.IsNullOrEmpty(backgroundImageField))
            {
                backgroundImage = i.Attribute(backgroundImageField) != null ? i.Attribute(backgroundImageField).Value : "";
            }

            // An activity with no position is placed at grid cell A1.
            if (string.IsNullOrEmpty(postion))
                postion = "A1";
            var hotspotArea = "";
            Point position = FlowChartControl.GetPoint(postion);
            // Hotspots ignore the grid position and sit at the origin; their area comes from the
            // HotspotArea attribute when that column exists.
            if (type == "Hotspot")
            {
                position = new Point(0, 0);
                if (WebPartProperties.HotSpotAreaColumnExists)
                {
                    hotspotArea = i.Attribute("HotspotArea") != null ? i.Attribute("HotspotArea").Value : "";
                }
            }
            var connectingLines = FlowChartControl.GetConnectingLines(precedingLines);
            // Order must be an integer string; it drives sorting in CreateProcessControls and the
            // default choice in Navigate.
            return new ActivityListItem(item, process, position, connectingLines, type, url, activityImportance, backgroundImage, hotspotArea) { Order = Convert.ToInt32(i.Attribute(orderField).Value) };
        }

        /// <summary>
        /// For each item with children, makes one ProcessControl per distinct Process value among
        /// those children, then recurses. The control ID is the parent ID with the process name
        /// appended, so parent P1 with processes Main and Alt yields P1Main and P1Alt.
        /// </summary>
        void CreateProcessControls(IEnumerable<ActivityListItem> processes)
        {
            foreach (var item in processes.OrderBy(p => p.Order))
            {
                if (item.ChildItems.Count() > 0)
                {
                    var children = item.ChildItems.Select(i => (ActivityListItem)i)
                        .GroupBy(a => a.Process);

                    foreach (var shape in children)
                    {
                        var uID = item.ID + shape.Key;
                        var process = new ProcessControl(uID, shape.Select(i => (FlowChartListItem)i));

                        // Picking an activity in a process map clears any hotspot selection, so
                        // only one selection is active across both layers.
                        process.ActivitySelected += i =>
                        {
                            ProcessControl_ActivitySelected(i);
                            ClearHotspotSelection();
                        };
                        process.ProcessSelected += i => Navigate(i);
                        processControls.Add(process);
                    }
                    CreateProcessControls(item.ChildItems.Select(i => (ActivityListItem)i));
                }
            }
        }

        void ClearProcessSelection()
        {
            foreach (var process in processControls)
            {
                process.ClearSelection();
            }
        }

        /// <summary>
        /// Same walk as CreateProcessControls, building HotspotControl instances with the same IDs
        /// so both layers can be found by one key.
        /// </summary>
        void CreateHotspotControls(IEnumerable<ActivityListItem> processes)
        {
            foreach (var item in processes.OrderBy(p => p.Order))
            {
                if (item.ChildItems.Count() > 0)
                {
                    var children = item.ChildItems.Select(i => (ActivityListItem)i)
                        .GroupBy(a => a.Process);

                    foreach (var shape in children)
                    {
                        var uID = item.ID + shape.Key;
                        var process = new HotspotControl(uID, shape.Select(i => (FlowChartListItem)i));
                        // The mirror of the process handler: a hotspot pick clears the process-map
                        // selection.
                        process.ActivitySelected += i =>
                        {
                            ProcessControl_ActivitySelected(i);
                            ClearProcessSelection();
                        };
                        process.ProcessSelected += i => Navigate(i);
                        hotspotControls.Add(process);
                    }
                    CreateHotspotControls(item.ChildItems.Select(i => (ActivityListItem)i));
                }
            }
        }

        void ClearHotspotSelection()
        {
            hotspotControls.ForEach(i => i.ClearSelection());
        }

        /// <summary>
        /// Finds the one root whose subtree contains id, then fetches the exact descendant when the
        /// root itself is not the target.
        /// </summary>
        void Navigate(string id)
        {
            var activity = hierarchy.Single(p => p.GetItemIDs().Contains(id));

            if (activity.ID != id)
                activity = (ActivityListItem)activity.GetChild(id);
            Navigate(activity);
        }

        /// <summary>
        /// Shows the map of a process's direct children. The subprocess with the lowest-Order child
        /// is shown, and the breadcrumb runs from root to this process.
        /// </summary>
        void Navigate(ActivityListItem process)
        {
            Clear();

            var children = process.ChildItems
                      .Select(i => (ActivityListItem)i)
                      .Where(i => i.ParentID == process.ID)
                      .GroupBy(a => a.Process);

            // Each process group may set or clear the background, so the last group visited
            // decides the final image.
            foreach (var child in children)
            {
                var childItem = child.FirstOrDefault(i => i.BackgroundImage != "");
                if (childItem != null)
                {
                    SetBackgroundImage(childItem);
               }
                else
                {
                    backgroundImage.Source = null;
                }
            }

            // First throws when the process has no children; callers reach here only for items
            // with children.
            var subprocess = ((ActivityListItem)process.ChildItems.OrderBy(a => ((ActivityListItem)a).Order).First()).Process;

            // Single needs a built control with this ID. When any hotspot controls exist, a
            // matching hotspot control must also exist.
            gridProcessViewer.Children.Add(processControls.Single(i => i.ID == process.ID + subprocess));
            if (hotspotControls.Count > 0)
                gridHotspotViewer.Children.Add(hotspotControls.Single(i => i.ID == process.ID + subprocess));
            // Order matters: Clear expects gridProcessViewer at index 0 and gridHotspotViewer at
            // index 1 of wraperGrid.
            wraperGrid.Children.Add(gridProcessViewer);
            wraperGrid.Children.Add(gridHotspotViewer);
            stackPanel.Children.Add(parent_canvas);

            var activities = new List<ActivityListItem>();
            // Walks down from the root one level at a time to gather the breadcrumb path. For
            // example, root R, then child C, then target T gives [R, C, T].
            var temp = hierarchy.Single(p => p.GetItemIDs().Contains(process.ID));

            activities.Add(temp);

            while (temp.ID != process.ID)
            {
                temp = (ActivityListItem)temp.ChildItems.Single(p => p.GetItemIDs().Contains(process.ID));
                activities.Add(temp);
            }
            navigationControl.Update(activities);
            ProcessControl_ActivitySelected(null);
        }

        /// <summary>
        /// Breadcrumb choice of a specific subprocess map. Unlike Navigate, it shows the control
        /// whose ID is given, rather than the lowest-Order one, and leaves the breadcrumb
        /// unchanged.
        /// </summary>
        void NavigationControl_SubprocessSelected(ActivityListItem activity, string id, string process)
        {
            Clear();
            // The control ID is the parent ID with the process name appended; the parent is the
            // activity passed in.
            var selectedID = activity.ID;
            // Only children of the chosen process are used, so at most one group sets the
            // background image.
            var children = activity.ChildItems
                .Select(i => (ActivityListItem)i)
                .Where(i => i.ParentID == selectedID && i.Process == process)
                .GroupBy(a => a.Process);

            foreach (var child in children)
            {
                
                var childItem = child.FirstOrDefault(i => i.BackgroundImage != "");

                if (childItem != null)
                {
                    SetBackgroundImage(childItem);
                }
                else
                {
                    backgroundImage.Source = null;
                }
            }
            gridProcessViewer.Children.Add(processControls.Single(i => i.ID == id));
            if (hotspotControls.Count > 0)
                gridHotspotViewer.Children.Add(hotspotControls.Single(i => i.ID == id));
            wraperGrid.Children.Add(gridProcessViewer);
            wraperGrid.Children.Add(gridHotspotViewer);
            stackPanel.Children.Add(parent_canvas);
        }

        /// <summary>
        /// Takes apart the chain built by the navigation methods so its elements can be reattached;
        /// adding an element that still has a parent would throw. A count of 1 means only the
        /// navigation panel is present and nothing is shown yet.
        /// </summary>
        void Clear()
        {
            if (stackPanel.Children.Count > 1)
            {
                // Index 1 is parent_canvas. The local variable canvas is parent_canvas, cp is the
                // canvas field, processGrid is wraperGrid, and grid is gridProcessViewer.
                var canvas = (Canvas)stackPanel.Children[1];
                var cp = (Canvas)canvas.Children[0];
                var processGrid = (Grid)cp.Children[0];
                var grid = (Grid)processGrid.Children[0];
                // Index 0 of gridProcessViewer is the background Viewbox, so the process control
                // is at index 1.
                var processControl = (ProcessControl)grid.Children[1];
                processControl.ClearSelection();
                grid.Children.RemoveAt(1);
                processGrid.Children.RemoveAt(0);
                // After removing gridProcessViewer, gridHotspotViewer moves to index 0; it holds a
                // hotspot control only when hotspots were built.
                if (processGrid.Children.Count > 0)
                {
                    grid = (Grid)processGrid.Children[0];
                    if (grid.Children.Count > 0)
                    {
                        HotspotControl hotpsotControl = (HotspotControl)grid.Children[0];
                        hotpsotControl.ClearSelection();
                        grid.Children.RemoveAt(0);
                    }
                    processGrid.Children.RemoveAt(0);
                }
                stackPanel.Children.RemoveAt(1);
            }
        }
        /// <summary>
        /// Acts only on a non-null activity. An activity with a URL sends the browser there;
        /// otherwise its details go to a popup or out as an event, by viewerType.
        /// </summary>
        void ProcessControl_ActivitySelected(ActivityListItem activity)
        {       
            if (activity!=null)
            {
                if (string.IsNullOrEmpty(activity.URL))
                {
                    XElement resultChild = null;
                    // The event names the selected activity by ID in the Items attribute; in
                    // WebPart mode it is passed to SendEvent.
                    var e = new XElement("ProcessViewerItemChanged", new XAttribute("Items", activity.ID));
                    try
                    {
                        // Matches on the LinkTitle and Activity attributes. If no row or several
                        // rows match, or an attribute is missing, the exception is swallowed and
                        // resultChild stays null, leaving the title empty.
                        resultChild = _resultItem.Descendants("Item").Single(i => i.Attribute("LinkTitle").Value == activity.ID && i.Attribute("Activity").Value == activity.Description);
                    }
                    catch { }
                    if (viewerType == ProcessViewerDetailsViewType.PopUp)
                    {
                        _detailsWindow = new DetailedItemViewer();
                        _detailsWindow.Tag = e;
                        var title = new TextBlock() { Text = resultChild != null && !string.IsNullOrEmpty(TitleColumn) && resultChild.Attribute(TitleColumn) != null ? resultChild.Attribute(TitleColumn).Value : string.Empty };
                        {
                            // The title limit is half the popup width plus 8%; a width of 800
                            // gives 400 + 64 = 464 pixels.
                            if (title.ActualWidth > (ViewerWidth / 2) + (ViewerWidth / 100 * 8))
                            {
                                title.Text += "...";
                                while (title.ActualWidth > (ViewerWidth / 2) + (ViewerWidth / 100 * 8))
                                {
                                    // Removing four characters drops the three-dot suffix plus one
                                    // real character, so each pass shortens the visible text by
                                    // one before "..." is added back.
                                    title.Text = title.Text.Remove(title.Text.Length - 4);
                                    title.Text += "...";
                                }
                            }
                        }
                        _detailsWindow.Title = title;
                        _detailsWindow._listRecViewer.Margin = new Thickness(0);
                        _detailsWindow._listRecViewer.ItemTitle = TitleColumn;
                        _detailsWindow._listRecViewer.detailID = activity.ID;
                        _detailsWindow._listRecViewer.IDColumnName = _idField;
                        // This changes the shared static list, so after the first popup the title
                        // column never appears among the tabs.
                        Columns.Remove(TitleColumn);
                        _detailsWindow._listRecViewer.Columns = Columns;
                        _detailsWindow._listRecViewer.Headers = Headers;
                        _detailsWindow._listRecViewer.MultiUrlColumns = MultiUrlColumns;
                        _detailsWindow._listRecViewer.ListName = _list;
                        _detailsWindow._listRecViewer.IsDataPagerVisible = Visibility.Collapsed;
                        _detailsWindow._listRecViewer.IsTitleVisible = Visibility.Collapsed;
                        _detailsWindow._listRecViewer.ShowListDataOnInit = true;
                        _detailsWindow._listRecViewer.AttachmentImageSize = AttachmentImageSize;
                        _detailsWindow._listRecViewer.viewerWidth = ViewerWidth;
                        _detailsWindow._listRecViewer.viewerHeight = ViewerHeight;
                        _detailsWindow._listRecViewer.IsItemizedView = false;
                        _detailsWindow._listRecViewer.WebUrl = WebUrl;
                        _detailsWindow._listRecViewer.WebPartWebUrl = WebPartWebUrl;
                        _detailsWindow._listRecViewer.DocLibNameViewTag = DocLibNameViewTag;
                        _detailsWindow.Height = ViewerHeight;
                        _detailsWindow.Width = ViewerWidth;
                        _detailsWindow._listRecViewer.Height = ViewerHeight - 15;
                        // Items are loaded from the stored reply and the window is shown only when
                        // the viewer has no items yet.
                        if (_detailsWindow._listRecViewer._listItems.Count == 0)
                        {
                            _detailsWindow._listRecViewer.AddItems(_resultItem, _spProcessViewerListClient);
                            _detailsWindow.Show();
                            _detailsWindow.Closed += _detailsWindow_Closed;
                        }
                    }
                    else if (viewerType == ProcessViewerDetailsViewType.WebPart)
                    {
                        SendEvent(e);
                    }
                }
                else
                {
                    HtmlPage.Window.Navigate(new Uri(activity.URL));                
                }
            }
        }

        /// <summary>
        /// Clears the pan flag so mouse moves after the popup closes do not keep dragging the
        /// canvas.
        /// </summary>
        void _detailsWindow_Closed(object sender, EventArgs e)
        {
            _isMouseCapture = false;
        }

        /// <summary>
        /// Loads the image into the shared Image inside the Viewbox. Absolute URLs get the web
        /// part's scheme; relative ones are joined to WebPartWebURL. Any failure is swallowed and
        /// the previous image stays.
        /// </summary>
        private void SetBackgroundImage(ActivityListItem firstChildActivityWithImage)
        {
            
            try{
                if (!string.IsNullOrEmpty(firstChildActivityWithImage.BackgroundImage))
                {
                    Uri logo;
                    if (firstChildActivityWithImage.BackgroundImage.ToLower().StartsWith("htt"))
                    {
                        if (WebPartProperties.WebPartWebURL.ToLower().StartsWith("https"))
                        {
                            if (!(firstChildActivityWithImage.BackgroundImage.ToLower().StartsWith("https"))) ///Covert http to https
                            {
                                firstChildActivityWithImage.BackgroundImage = firstChildActivityWithImage.BackgroundImage.Remove(0, 4);
                                firstChildActivityWithImage.BackgroundImage = "https" + firstChildActivityWithImage.BackgroundImage;
                            }
                        }
                        else if (WebPartProperties.WebPartWebURL.ToLower().StartsWith("http"))
                        {
                            if ((firstChildActivityWithImage.BackgroundImage.ToLower().StartsWith("https")))
                            {
                                firstChildActivityWithImage.BackgroundImage = firstChildActivityWithImage.BackgroundImage.Remove(0, 5);
                                firstChildActivityWithImage.BackgroundImage = "http" + firstChildActivityWithImage.BackgroundImage;
                            }
                        }
                        logo = new Uri(firstChildActivityWithImage.BackgroundImage);
                    }
                    else
                    {
                        logo = new Uri(WebPartProperties.WebPartWebURL + "/" + firstChildActivityWithImage.BackgroundImage);
                    }
                    var backgroundImageSource = new BitmapImage(logo);
                    // None makes the bitmap start loading at once rather than waiting until it is
                    // first rendered.
                    backgroundImageSource.CreateOptions = BitmapCreateOptions.None;
                    backgroundImage.Source = backgroundImageSource;
                }
                else
                {
                    backgroundImage.Source = null;
                }
            }
            catch
            {
            }
        }

        #region Function to Zoom
        /// <summary>
        /// Scales about point and then shifts by point times scale minus point. For point (200,150)
        /// at scale 1.5, the shift is (100,75). parent_canvas is resized to the scaled wraperGrid
        /// size for scrolling.
        /// </summary>
        void Zoom(Point point, double scale)
        {
            txtZoom.Text = Math.Round((scale * 100)).ToString() + "%";
            scaleTrans.ScaleX = scale;
            scaleTrans.ScaleY = scale;

            scaleTrans.CenterX = point.X;
            scaleTrans.CenterY = point.Y;         

            parent_canvas.Width = wraperGrid.ActualWidth * scale;
            parent_canvas.Height = wraperGrid.ActualHeight * scale;

            transletTrans.X = point.X * scaleTrans.ScaleX - point.X;
            transletTrans.Y = point.Y * scaleTrans.ScaleY - point.Y;           
          
            // Stored for wraperGrid_SizeChanged, which rescales parent_canvas when the content
            // size changes later.
            _currentScale = scale;          
        }             

        /// <summary>
        /// Each wheel notch moves the zoom by 0.1, with direction from the delta's sign. At 0.1,
        /// scrolling down would give 0.0, below the 0.05 minimum, so it is ignored.
        /// </summary>
        void canvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;

            var mul = Math.Sign(e.Delta);
            // Rounding to two decimals before stepping keeps repeated 0.1 additions from drifting
            // with binary floating-point error.
            if (Math.Round(_zoomLevel, 2) + (mul * 0.1) >= _minimum && Math.Round(_zoomLevel, 2) + (mul * 0.1) <= _maximum)
            {
                _zoomLevel = Math.Round(_zoomLevel, 2) + (mul * 0.1);

                Zoom(new Point(canvas.ActualWidth / 2, canvas.ActualHeight / 2), Math.Round(_zoomLevel, 2));
            }
        }
        /// <summary>
        /// One immediate step up, then the timer arms the repeat. Tick_Plus runs only if the button
        /// is still down after the interval.
        /// </summary>
        void ImgPlus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Math.Round(_zoomLevel, 2) + _smallChange <= _maximum)
            {
                _zoomLevel = Math.Round(_zoomLevel, 2) + _smallChange;
                Zoom(new Point(canvas.ActualWidth / 2, canvas.ActualHeight / 2), Math.Round(_zoomLevel, 2));
            }

            myDispatcherTimer.Tick += Tick_Plus;
            myDispatcherTimer.Start();
        }

        void ImgMinus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Math.Round(_zoomLevel, 2) - _smallChange >= _minimum)
            {
                _zoomLevel = Math.Round(_zoomLevel, 2) - _smallChange;
                Zoom(new Point(canvas.ActualWidth / 2, canvas.ActualHeight / 2), Math.Round(_zoomLevel, 2));
            }
            myDispatcherTimer.Tick += Tick_Minus;
            myDispatcherTimer.Start();
        }
        /// <summary>
        /// Accepts text like "150%" or "150". A text containing % loses its last character, is
        /// parsed, and divided by 100, so "150%" becomes 1.5. Values outside 5% to 400% or
        /// unparseable text are ignored.
        /// </summary>
        void TxtZoom_TextInput(object sender, TextCompositionEventArgs e)
        {
            string zoomedValue = string.Empty;
            if (txtZoom.Text.Contains('%')) zoomedValue = txtZoom.Text.Substring(0, txtZoom.Text.Length - 1);
            else zoomedValue = txtZoom.Text;
            double parsedZoom;
            if (double.TryParse(zoomedValue, out parsedZoom) && Convert.ToDouble(zoomedValue) / 100 >= _minimum && Convert.ToDouble(zoomedValue) / 100 <= _maximum)
            {
                _zoomLevel = Convert.ToDouble(zoomedValue) / 100;
                Zoom(new Point(canvas.ActualWidth / 2, canvas.ActualHeight / 2), (Convert.ToDouble(zoomedValue) / 100));
            }
        }
        /// <summary>
        /// Runs after the button is held past the timer interval. It steps repeatedly until the
        /// next step would pass the maximum, within this one tick, then stops the timer.
        /// </summary>
        public void Tick_Plus(object o, EventArgs sender)
        {
            while (Math.Round(_zoomLevel, 2) + _smallChange <= _maximum)
            {
                _zoomLevel = Math.Round(_zoomLevel, 2) + _smallChange;
                Zoom(new Point(canvas.ActualWidth / 2, canvas.ActualHeight / 2), Math.Round(_zoomLevel, 2));
            }
            myDispatcherTimer.Stop();
        }
        /// <summary>
        /// Counterpart to Tick_Plus: steps down until the next step would go below the minimum,
        /// then stops the timer.
        /// </summary>
        public void Tick_Minus(object o, EventArgs sender)
        {
            while (Math.Round(_zoomLevel, 2) - _smallChange >= _minimum)
            {
                _zoomLevel = Math.Round(_zoomLevel, 2) - _smallChange;
                Zoom(new Point(canvas.ActualWidth / 2, canvas.ActualHeight / 2), Math.Round(_zoomLevel, 2));
            }
            myDispatcherTimer.Stop();
        }
        /// <summary>
        /// Stopping and detaching here means a short click performs just the single step taken on
        /// button down.
        /// </summary>
        void ImgPlus_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            myDispatcherTimer.Stop();
            myDispatcherTimer.Tick -= Tick_Plus;
        }
        void ImgMinus_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            myDispatcherTimer.Stop();
            myDispatcherTimer.Tick -= Tick_Minus;
        }
        #endregion

        /// <summary>
        /// Splits on semicolons and drops empty parts, so "a;;b;" gives ["a", "b"] and null or
        /// empty input gives an empty list.
        /// </summary>
        List<string> ParseTokenString(string value)
        {
            var list = new List<string>();
            if (!string.IsNullOrEmpty(value))
            {
                string[] split = value.Split(new char[] { ';' });
                foreach (var x in split)
                {
                    if (!string.IsNullOrEmpty(x))list.Add(x);
                }
            }
            return list;
        }
    }
}
