/*
 * Shows a horizontal strip of images built from list XML, slides it with a spring animation so the
 * selected image sits in a fixed framed slot, and sends the selected image's URL and title to a
 * MainImageChange object. Data comes either as XML passed to GetInitialData or GetFilteredData, or
 * from a SOAP POST started by GetData, whose callbacks parse the reply on the UI thread. Both XML
 * entry points and a successful reply end in GetImages, which rebuilds the Viewboxes in _images
 * and resets the animation state. moveIndex changes the whole-number target that the wheel, click,
 * navigation and messaging handlers all drive, while the timer begun by Start moves the fractional
 * _current toward it and repositions each image. Until Start is called, selection changes update
 * only the main image and details, and the strip does not move.
 */
namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Net;
    using System.Windows.Messaging;
    using System.Windows.Browser;
    using System.Xml.Serialization;
    using System.Xml;
    using System.IO;
    using System.Xml.Linq;
    using System.Windows.Media.Imaging;
    using System.Windows.Controls.Primitives;
    using VALLEMEX.WebParts.Common;
    using System.Xml.XPath;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;

    public partial class ImageCarousel : WebPartControl
    {

        private static double IMAGE_WIDTH = 128; // width of image
        private static double IMAGE_HEIGHT = 128; // height of image
        private static double SPRINESS = 0.4; // spring constant for animation, higher value = more bouncy
        private static double DECAY = 0.1; // rate of decay for animation, higher value = slower decay
        private static double SCALE_DOWN_FACTOR = 0.5; // the smaller the value, the faster the image would shrink
        /// <summary>
        /// Static initializers run once, when the class is first used, so later changes to
        /// WebPartProperties.ImageOffset do not change this spacing.
        /// </summary>
        private static double OFFSET_FACTOR = WebPartProperties.ImageOffset; // cover flow effect, set higher to increase offset between images
        private static double OPACITY_DOWN_FACTOR = 0.4; // the smaller the value, the faster the image would be opaque
        private static double MAX_SCALE = 2; // maximum scale of the image
        private static int Image_Size = 50; 		// Displayed size of the thumbnail image
        private static int FPS = 24; 				// frames per second for animation, higher value = smoother
        /// <summary>
        /// Raw reply text, written by ResponseCallback and read by ProcessResponse once the
        /// dispatcher runs it.
        /// </summary>
        private string _responseString = null;
        /// <summary>
        /// Set to the control's full Width and Height in the constructor; posImage and the frame
        /// rectangle measure every position from these values.
        /// </summary>
        private double _xCenter;
        private double _yCenter;
        /// <summary>
        /// The Viewbox at the clamped target; vb_MouseLeftButtonDown measures click distance from
        /// its index in _images.
        /// </summary>
        private Viewbox currentViewBoxItem;
        /// <summary>
        /// Source rows for GetImages. It is null until GetInitialData or ResponseCallback assigns a
        /// list, and GetFilteredData clears it in place, so one of those must have run first.
        /// </summary>
        private List<ListItem> _widgets = null;
        private Stream _body = null;
        /// <summary>
        /// Last XML given to GetInitialData or GetFilteredData; PopulateDetailsBox and the
        /// DocumentLibrary column lookup search it.
        /// </summary>
        private XElement xData;
        public Grid DetailsGrid = null;
        /// <summary>
        /// Index of the selected image, held as a double. moveIndex only adds whole numbers and
        /// then clamps, so the value stays whole and Convert.ToInt32 reads it exactly.
        /// </summary>
        private double _target = 0;
        /// <summary>
        /// Animated position that chases _target one timer tick at a time; an image sits in the
        /// framed slot when its index equals _current.
        /// </summary>
        private double _current = 0;
        private string _currentImage = "";
        /// <summary>
        /// Size of the last step of _current, kept between ticks so that part of it carries into
        /// the next step.
        /// </summary>
        private double _spring = 0;
        /// <summary>
        /// Running sum of every value passed to moveIndex. It is never clamped, so unlike _target
        /// it can drift outside the image range.
        /// </summary>
        private int _trackImageIndex = 0;
        /// <summary>
        /// Viewboxes in strip order. An image's index here is its slot for posImage, and its Tag
        /// holds the row ID used for lookups.
        /// </summary>
        private List<Viewbox> _images = new List<Viewbox>();
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Request body template kept by GetData for RequestCallback, which fills its {0} with the
        /// list name.
        /// </summary>
        private string stringQuery = "";
        private string _selectionCriteria;
        /// <summary>
        /// Last reply stored by _sender_SendCompleted; _receiver_MessageReceived treats "Complete"
        /// as a signal to reset it instead of reading the message.
        /// </summary>
        private string _response = "";
        public string SelectionCriteria
        {
            get { return _selectionCriteria; }
            set { _selectionCriteria = value; }
        }
        public Viewbox _vb;
        private Viewbox vb
        {
            get { return _vb; }
            set { _vb = value; }
        }
        Popup _Popup;
        private DispatcherTimer _doubleClickTimer;

        /// <summary>
        /// Created on first read with _vb as its child, so assigning _vb afterwards does not change
        /// what an existing popup shows.
        /// </summary>
        private Popup Popup
        {
            get
            {
                if (_Popup == null)
                {
                    _Popup = new Popup();
                    _Popup.Child = _vb;
                }
                return _Popup;
            }
        }

        /// <summary>
        /// Set by the control's MouseEnter and MouseLeave handlers; OnMouseWheel ignores wheel
        /// events while this is false.
        /// </summary>
        private bool _isMouseOver = false;
        /// <summary>
        /// Looked up once on the page's window object when the control is built; SendEvent calls it
        /// only if the lookup returned a non-null object.
        /// </summary>
        private readonly ScriptObject function = (ScriptObject)((ScriptObject)HtmlPage.Window).GetProperty("selectedItemChanged");

        public MainImageChange _mic;
        /// <summary>
        /// Sizes the control from WebPartProperties and takes the centre values from that size, so
        /// slot positions do not follow later layout. Data arrives afterwards through
        /// GetInitialData, GetFilteredData or GetData.
        /// </summary>
        public ImageCarousel(XElement x, MainImageChange mic)
        {
            this.InitializeComponent();
            _mic = mic;
            this.Height = WebPartProperties.ImagePositionHeight;
            this.Width = WebPartProperties.ImagePositionWidth;
            _doubleClickTimer = new DispatcherTimer();
            // 200 ms window in which a second click on an image counts as a double click.
            _doubleClickTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            _doubleClickTimer.Tick += new EventHandler(_doubleClickTimer_Tick);
            _xCenter = this.Width;
            _yCenter = this.Height;
            this.MouseEnter += new MouseEventHandler(ImageCarousel_MouseEnter);
            this.MouseLeave += new MouseEventHandler(ImageCarousel_MouseLeave);
            this.Loaded += new RoutedEventHandler(ImageCarousel_Loaded);
        }

        void ImageCarousel_MouseLeave(object sender, MouseEventArgs e)
        {
            _isMouseOver = false;
        }

        void ImageCarousel_MouseEnter(object sender, MouseEventArgs e)
        {
            _isMouseOver = true;
        }

        /// <summary>
        /// Refills _widgets in place with the rows matching each value in sFilter, appended in
        /// sFilter order. For example, filters {"A","B"} give all A rows followed by all B rows,
        /// and a repeated filter value adds its rows twice. GenericList rows match on their parent
        /// element's text; DocumentLibrary rows match on the ImageParentField attribute.
        /// </summary>
        public void GetFilteredData(XElement x, string[] sFilter)
        {
            List<ListItem> retList;
            xData = x;
            _widgets.Clear();
            if (WebPartProperties.ListType == "GenericList")
            {

                for (int i = 0; i < sFilter.Length; i++)
                {
                    retList = x.Descendants("Item").Where(item => item.Parent.Value == sFilter[i])
                  .Select(item => new ListItem
                  {
                      ID = (string)item.Attribute(WebPartProperties.ImageParentField),
                      ImageURL = (string)item.Attribute(WebPartProperties.ImageColumnName)
                  }).ToList();
                    this._widgets.AddRange(retList);
                }
            }
            else if (WebPartProperties.ListType == "DocumentLibrary")
            {
                // ImageColumnName holds a display name. The loop finds the first ViewFields
                // FieldRef with that DisplayName and a non-empty Name, and that Name is the
                // attribute the rows actually carry.
                string sActualColumnName = "";
                foreach (XElement i in xData.Descendants("ViewFields").Descendants("FieldRef").Where(i => i.Attribute("DisplayName").Value == WebPartProperties.ImageColumnName).AsEnumerable())
                {
                    sActualColumnName = i.Attribute("Name").Value;
                    if (!String.IsNullOrEmpty(sActualColumnName))
                    {
                        break;
                    }
                }

                for (int i = 0; i < sFilter.Length; i++)
                {
                    // URLs are built as SiteUrl/ListName/value; for example, value "a.png" under
                    // list "Pics" gives SiteUrl + "/Pics/a.png".
                    retList = x.Descendants("Item").Where(item => item.Attribute(WebPartProperties.ImageParentField).Value == sFilter[i])
                .Select(item => new ListItem
                {
                    ID = (string)item.Attribute(WebPartProperties.ImageParentField),
                    ImageURL = WebPartProperties.SiteUrl + "/" + WebPartProperties.ListName + "/" + (string)item.Attribute(sActualColumnName)
                }).ToList();

                    this._widgets.AddRange(retList);
                }
            }
            // Rebuilds the strip and resets the selection to the first image.
            GetImages();
        }

        /// <summary>
        /// Uses the same mapping as GetFilteredData but with no filter, and replaces _widgets with
        /// a new list instead of clearing the existing one.
        /// </summary>
        public void GetInitialData(XElement x)
        {
            xData = x;
            if (WebPartProperties.ListType == "GenericList")
            {
                this._widgets = x.Descendants("Item")
                     .Select(item => new ListItem
                     {
                         ID = (string)item.Attribute(WebPartProperties.ImageParentField),
                         ImageURL = (string)item.Attribute(WebPartProperties.ImageColumnName)
                     }).ToList();
            }
            else if (WebPartProperties.ListType == "DocumentLibrary")
            {
                string sActualColumnName = "";
                foreach (XElement i in xData.Descendants("ViewFields").Descendants("FieldRef").Where(i => i.Attribute("DisplayName").Value == WebPartProperties.ImageColumnName).AsEnumerable())
                {
                    sActualColumnName = i.Attribute("Name").Value;
                    if (!String.IsNullOrEmpty(sActualColumnName))
                    {
                        break;
                    }
                }

                this._widgets = x.Descendants("Item")
                .Select(item => new ListItem
                {
                    ID = (string)item.Attribute(WebPartProperties.ImageParentField),
                    ImageURL = WebPartProperties.SiteUrl + "/" + WebPartProperties.ListName + "/" + (string)item.Attribute(sActualColumnName)
                }).ToList();
            }
            GetImages();
        }

        void ImageCarousel_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void DisplayLoadingDialog()
        {
            ShowLoadingDialog();
        }

        /// <summary>
        /// Passes the element to the page's selectedItemChanged script function as a single-line
        /// XML string, with formatting disabled.
        /// </summary>
        public void SendEvent(XElement x)
        {
            if (function != null)
                function.InvokeSelf(x.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// Keeps the reply of a completed send so the next received message can check whether the
        /// other side answered "Complete".
        /// </summary>
        private void _sender_SendCompleted(object sender, SendCompletedEventArgs e)
        {
            try
            {
                _response = e.Response;
            }
            catch
            {
            }
        }

        /// <summary>
        /// When the stored reply is not "Complete", the message is read as a serialized ImageWidget
        /// and the strip moves to the image whose Tag equals its Title. Otherwise the stored reply
        /// is cleared, "Complete" is answered, and that message is not read.
        /// </summary>
        private void _receiver_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            if (_response != "Complete")
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(ImageWidget));

                if (deserializer.CanDeserialize(XmlReader.Create(new StringReader(e.Message))))
                {
                    // Builds a new reader because CanDeserialize has already positioned the first
                    // one.
                    ImageWidget imageWidget = deserializer.Deserialize(XmlReader.Create(new StringReader(e.Message))) as ImageWidget;
                    MoveIndexFromDropDown(imageWidget.Title);

                }
            }
            else
            {
                _response = "";
                e.Response = "Complete";
            }
        }

        /// <summary>
        /// Scans every image, and each Tag match calls moveIndex with its distance from the current
        /// target. For example, target 1 and a match at index 4 give moveIndex(3), leaving the
        /// target at 4. With several matching tags the last one wins, because each move starts from
        /// the previous match.
        /// </summary>
        private void MoveIndexFromDropDown(string DropDownSelection)
        {
            for (int i = 0; i < _images.Count; i++)
            {
                if (Convert.ToString(_images[i].Tag) == DropDownSelection)
                {
                    int newImage;
                    newImage = i;
                    moveIndex(newImage - Convert.ToInt32(_target));
                    //Since the _target gets set to the position of the new image, the current selected image is determined by casting the double variable "_target" to an int. Then, we subtract
                    //that value from the position found in the image list.
                }
            }
        }

        /// <summary>
        /// Returns the text before the first comma. A value with no comma makes IndexOf return -1,
        /// so Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private string FormatImageUrl(string value)
        {
            return value.Substring(0, value.IndexOf(','));
        }

        /// <summary>
        /// Removes all existing Viewboxes and the frame, resets target, position and velocity to 0,
        /// then builds one Viewbox per row with a non-empty ImageURL and tags it with the row ID.
        /// The first image built also adds the fixed frame rectangle and sends its URL and title to
        /// the main display. A row whose image setup throws is skipped without notice.
        /// </summary>
        public void GetImages()
        {
            int index = 0;
            Image image = null;
            Viewbox vb =null;
            _images.Clear();
            this.LayoutRoot.Children.Clear();
            _target = 0;
            _current = 0;
            _spring = 0;
            foreach (ListItem item in _widgets)
            {
                image = new Image();
                string sLocalURL = "";
                if (!String.IsNullOrEmpty(item.ImageURL))
                {

                    // Values from lists other than document libraries are cut at their first
                    // comma, so "pic.png, Pic" gives "pic.png". A value with no comma throws in
                    // Substring and is then used whole.
                    if (WebPartProperties.ListType != "DocumentLibrary")
                    {
                        try
                        {
                            sLocalURL = item.ImageURL.Substring(0, item.ImageURL.IndexOf(","));
                        }
                        catch
                        {
                            sLocalURL = item.ImageURL;
                        }
                    }
                    else
                    {
                        sLocalURL = item.ImageURL;
                    }

                    try
                    {
                        // A relative or malformed URL throws in the Uri constructor, before
                        // anything is added, so that row leaves nothing in the strip.
                        image.Source = new BitmapImage(new Uri(sLocalURL));
                        vb = new Viewbox();
                        vb.Child = image;
                        vb.Height = WebPartProperties.ImageHeight;
                        vb.Width = WebPartProperties.ImageWidth;
                        vb.Stretch = Stretch.Fill;
                        vb.Tag = item.ID;
                        vb.MouseEnter += new MouseEventHandler(vb_MouseEnter);
                        vb.MouseLeave += new MouseEventHandler(vb_MouseLeave);
                        vb.MouseLeftButtonDown += new MouseButtonEventHandler(vb_MouseLeftButtonDown);
                        this.LayoutRoot.Children.Add(vb);
                        // Places the image at its slot, with _current at 0.
                        posImage(vb, index);
                        _images.Add(vb);

                        // Runs for whichever image ends up first in _images, even if earlier rows
                        // were skipped.
                        if (index == 0)
                        {
                            GeneralTransform gt = vb.TransformToVisual(null);
                            Point pt = gt.Transform(new Point());
                            // The frame sits 2 px up and left of slot 0 and is 4 px larger than an
                            // image, so its 2 px stroke borders the image whose index equals
                            // _current. The timer never moves it, so the images slide through it.
                            double rx =  _xCenter - IMAGE_WIDTH  + 0 * OFFSET_FACTOR - 2  + WebPartProperties.ImageWidth/2;
                            double ry = _yCenter - IMAGE_HEIGHT - 2 + WebPartProperties.ImageHeight/2;
                            Rectangle r = new Rectangle() {
                                Width = WebPartProperties.ImageWidth+4,
                                Height = WebPartProperties.ImageHeight+ 4,
                                Stroke = new SolidColorBrush(Colors.Black),
                                StrokeThickness = 2 };
                            r.MouseEnter += new MouseEventHandler(rect_MouseEnter);
                            r.MouseLeave += new MouseEventHandler(rect_MouseLeave);
                            Canvas.SetLeft(r, rx);
                            Canvas.SetTop(r, ry);
                            this.LayoutRoot.Children.Add(r);
                            _mic.MainViewBoxImageURL = new BitmapImage(new Uri(sLocalURL));
                            // _target is 0 here, so this puts the first image's title in the
                            // details display.
                            PopulateDetailsBox(_images[Convert.ToInt32(_target)].Tag);

                            currentViewBoxItem = vb;
                        }
                    }
                    catch
                    {
                    }

                    // Follows the number of images built, so an item whose picture setup threw
                    // takes no slot. The timer later positions images by their place in _images.
                    index = _images.Count;

                }
            }

            // Holds the first image's tag, or an empty string when no image could be built.
            _currentImage = _images.Count == 0 ? "" : _images[0].Tag.ToString();
            CloseLoadingDialogue();
        }

        /// <summary>
        /// Clears any effect on the frame rectangle when the pointer leaves it.
        /// </summary>
        void rect_MouseLeave(object sender, MouseEventArgs e)
        {
            FrameworkElement rect = sender as FrameworkElement;

            DropShadowEffect dse = new DropShadowEffect();
            rect.Effect = null;
        }

        void rect_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        void vb_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        void vb_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Closes the loading dialog and swallows any exception, so a failure there cannot stop
        /// GetImages from finishing.
        /// </summary>
        public void CloseLoadingDialogue()
        {
            try
            {
                CloseLoadingDialog();
            }
            catch
            { }
        }

        /// <summary>
        /// value is relative to the current target. The result is clamped to 0..Count−1: with 5
        /// images, target 3 and value +4, the target becomes 4. When _images is empty, nothing
        /// moves.
        /// </summary>
        public void moveIndex(int value)
        {
            if (_images.Count == 0)
                return;
            _trackImageIndex += value;
            _target += value;
            _target = Math.Max(0, _target);
            _target = Math.Min(_images.Count - 1, _target);
            // After clamping, the image at the target becomes current, and its source URI is read
            // back to load a new BitmapImage for the main display.
            string sMainImageTag = Convert.ToString(_images[Convert.ToInt32(_target)].Tag);
            currentViewBoxItem = _images[Convert.ToInt32(_target)];
            _currentImage = sMainImageTag;
            Image img = new Image();
            img = (Image)_images[Convert.ToInt32(_target)].Child;
            string s = ((BitmapImage)img.Source).UriSource.AbsoluteUri;
            _mic.MainViewBoxImageURL = new BitmapImage(new Uri(s));
            PopulateDetailsBox(_images[Convert.ToInt32(_target)].Tag);
        }

        /// <summary>
        /// Finds the first row in xData whose ImageParentField equals the tag and shows its
        /// ImageColumnTitle attribute. Nothing happens when no title column is set, and any lookup
        /// error, such as a row lacking the attribute, leaves the display unchanged.
        /// </summary>
        private void PopulateDetailsBox(object xField)
        {
            if (!String.IsNullOrEmpty(WebPartProperties.ImageColumnTitle))
            {
                try
                {
                    foreach (XElement i in xData.Descendants("Item")
                        .Where(i => i.Attribute(WebPartProperties.ImageParentField).Value == Convert.ToString(xField)).AsEnumerable())
                    {
                        var sImageTitle = i.Attribute(WebPartProperties.ImageColumnTitle).Value;
                        this._mic.MainDetailDisplay = sImageTitle;
                        break;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets only position and opacity; horizontal spacing follows index − _current. Example:
        /// Width 400, ImageWidth 100, OFFSET_FACTOR 120, index 2 and _current 0 give x = 400 − 128
        /// + 240 + 50 = 562. At _current 2 the same image moves to 322, the framed slot.
        /// </summary>
        private void posImage(Viewbox image, int index)
        {
            double imagePosition = index - _current;
            double x = _xCenter - IMAGE_WIDTH + imagePosition * OFFSET_FACTOR + WebPartProperties.ImageWidth / 2;
            double y = _yCenter - IMAGE_HEIGHT + WebPartProperties.ImageHeight / 2;

            image.Opacity = 1;
            image.SetValue(Canvas.LeftProperty, x);
            image.SetValue(Canvas.TopProperty, y);
        }

        /// <summary>
        /// 1000 / 24 is integer division, so ticks come 41 ms apart. Each call makes a new timer
        /// with its own Tick handler.
        /// </summary>
        public void Start()
        {
            _timer = new DispatcherTimer();             // init timer
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 1000 / FPS);
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();       // start the timer
        }

        /// <summary>
        /// Starts the asynchronous chain GetData → RequestCallback → ResponseCallback →
        /// ProcessResponse. Only exceptions thrown while setting up the request reach this catch.
        /// </summary>
        public void GetData(string sQuery)
        {
            try
            {
                stringQuery = sQuery;
                // Create the web request
                Uri url = new Uri(WebPartProperties.SiteUrl + "/_vti_bin/Lists.asmx", UriKind.Absolute);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "application/soap+xml; charset=utf-8";
                req.Headers["ClientType"] = "Silverlight";

                // Get the request stream
                req.BeginGetRequestStream(new AsyncCallback(RequestCallback), req);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // Images are placed from the previous tick's _current, so what is drawn lags the step
            // below by one tick.
            for (int i = 0; i < _images.Count; i++)
            {
                Viewbox image = _images[i];

                posImage(image, i);
            }

            // Example, moving to target 1 from rest: _spring becomes 0.4 and _current 0.4, then
            // 0.6 × 0.4 + 0.04 = 0.28 gives 0.68, then 0.156 gives 0.836, closing on 1.
            _spring = (_target - _current) * SPRINESS + _spring * DECAY;
            _current += _spring;
        }

        /// <summary>
        /// Acts only while the pointer is over the control. It reads "detail" first, then
        /// "wheelDelta", and moves one image by the sign of that value; a zero or missing delta
        /// moves back one.
        /// </summary>
        private void OnMouseWheel(object sender, HtmlEventArgs args)
        {
            if (_isMouseOver)
            {
                double delta = 0;

                ScriptObject e = args.EventObject;

                if (e.GetProperty("detail") != null)
                {
                    delta = (double)e.GetProperty("detail");
                }
                else if (e.GetProperty("wheelDelta") != null)
                    delta = (double)e.GetProperty("wheelDelta");

                delta = Math.Sign(delta);

                moveIndex(delta > 0 ? 1 : -1);
            }
        }


        /// <summary>
        /// Advances the selection by one image, stopping at the last.
        /// </summary>
        private void ImageNaigation_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.moveIndex(1);
        }

        /// <summary>
        /// Runs once the request stream is ready: it fills the list name into stringQuery, writes
        /// the result as UTF-8, closes the stream and asks for the response.
        /// </summary>
        private void RequestCallback(IAsyncResult asyncResult)
        {
            try
            {
                string body = stringQuery;
                UTF8Encoding utfEncoding = new UTF8Encoding();
                HttpWebRequest req = (HttpWebRequest)asyncResult.AsyncState;
                _body = req.EndGetRequestStream(asyncResult);
                body = string.Format(body, WebPartProperties.ListName);
                byte[] byteArray = utfEncoding.GetBytes(body);
                _body.Write(byteArray, 0, byteArray.Length);
                _body.Close();
                req.BeginGetResponse(new AsyncCallback(ResponseCallback), req);
            }
            catch (WebException ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// Processes the actual xml response
        private void ResponseCallback(IAsyncResult asyncResult)
        {
            // Get the response
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asyncResult);
            Stream responseStream = response.GetResponseStream();

            if ((request != null) && (response != null))
            {

                // Only a 200 reply replaces _widgets; any other status leaves the strip as it was.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Reset to an empty list before parsing, so if ProcessResponse fails to parse,
                    // GetImages runs on this empty list and clears the strip.
                    this._widgets = new List<ListItem>();
                    using (StreamReader reader = new StreamReader(responseStream))
                    {
                        _responseString = reader.ReadToEnd();
                        reader.Close();
                    }

                    try
                    {
                        // ProcessResponse builds UI elements, so it is queued onto the control's
                        // dispatcher instead of running in this callback.
                        this.Dispatcher.BeginInvoke(new Action(ProcessResponse));
                    }
                    catch (WebException ex)
                    {
                        throw new Exception(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Both branches map rows the same way. The URL is still cut at its first comma later in
        /// GetImages for lists that are not document libraries, and a parse error is swallowed
        /// while GetImages still runs.
        /// </summary>
        private void ProcessResponse()
        {
            try
            {
                XDocument dataXML = XDocument.Parse(_responseString);
                if (WebPartProperties.ListType != "DocumentLibrary")
                    
                {
                    // List service rows sit in the "#RowsetSchema" namespace with "ows_"-prefixed
                    // field attributes. The image ID comes from the parent field, as in the view data.
                    this._widgets = dataXML.Descendants(XName.Get("row", "#RowsetSchema"))
                    .Select(item => new ListItem
                    {
                        ID = (string)item.Attribute("ows_" + WebPartProperties.ImageParentField),
                        ImageURL = (string)item.Attribute("ows_" + WebPartProperties.ImageColumnName)
                    })
                                    .ToList();
                }
                else
                {this._widgets = dataXML.Descendants(XName.Get("row", "#RowsetSchema"))
                .Select(item => new ListItem
                {
                    ID = (string)item.Attribute("ows_" + WebPartProperties.ImageParentField),
                    ImageURL = (string)item.Attribute("ows_" + WebPartProperties.ImageColumnName)
                })
                                .ToList();
                }

                // DataContext gets the same list that GetImages reads.
                this.DataContext = this._widgets;
            }
            catch
            {
            }

            GetImages();
        }

        /// <summary>
        /// Handles clicks only when ImageDrillDown is false. Two clicks within the 200 ms window
        /// open the clicked image's source URL in a new browser window, and every click also moves
        /// the strip so the clicked Viewbox becomes the target. For example, current image at index
        /// 2 and a click on index 5 give moveIndex(3).
        /// </summary>
        private void vb_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (WebPartProperties.ImageDrillDown == false)
            {
                if (_doubleClickTimer.IsEnabled)
                {
                    _doubleClickTimer.Stop();
                    // OriginalSource is the Image inside the Viewbox, and its BitmapImage carries
                    // the URL set in GetImages.
                    string sItemURL = ((BitmapImage)((Image)e.OriginalSource).Source).UriSource.OriginalString;
                    HtmlPage.Window.Navigate(new Uri(sItemURL), "_blank");
                }
                else
                {
                    _doubleClickTimer.Start();
                }

                FrameworkElement fe = sender as FrameworkElement;
                int vbImageindex = _images.IndexOf(currentViewBoxItem);
                int vbImageSelectedIndex = _images.IndexOf((Viewbox)fe);
                int requiredIndex = vbImageSelectedIndex - vbImageindex;

                moveIndex(requiredIndex);
            }
            else
            {
            }
        }

        /// <summary>
        /// Ends the double-click window 200 ms after the first click, so a later click starts a new
        /// window.
        /// </summary>
        private void _doubleClickTimer_Tick(object sender, EventArgs e)
        {
            _doubleClickTimer.Stop();
        }
    }

}
