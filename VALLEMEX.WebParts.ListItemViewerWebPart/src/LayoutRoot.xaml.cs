/*
 * Builds the list item viewer web part from the string property dictionary passed to its
 * constructor. Each setting is parsed, given a default where blank or unreadable, stored in a
 * static property, and copied onto a ListRecordViewer wrapped in a configurable border. The
 * constructor then subscribes to the client's list-items event and starts the request; the
 * completion handler fills the viewer on the UI thread and then signals the HTML selector. Because
 * the settings are static, readers see the values from the most recently constructed instance.
 * Publisher events run the base handling and then search the viewer with the current filter ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Browser;
using System.Xml.Linq;
using VALLEMEX.UserControls.ListRecordViewerControl;
using VALLEMEX.WebParts.ExtensionMethods;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.ListItemViewerWebPart
{
    /// <summary>
    /// ScriptableType, together with RegisterScriptableObject in the constructor, exposes this
    /// object's public members to browser script under the name LayoutRoot.
    /// </summary>
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        /// <summary>
        /// Set from the detailsDataView property; Itemized turns on the viewer's IsItemizedView,
        /// and Tabular turns it off.
        /// </summary>
        internal enum DetailsDataViewType
        {
            Itemized,
            Tabular
        }

        internal static string ItemTitle { get; private set; }
        internal static string EmbeddedUrlColumn { get; private set; }
        public static double EmbeddedListHeight { get; set; }
        internal static List<string> Columns { get; private set; }
        internal static List<string> MultiUrlColumns { get; private set; }
        internal static string IdColumnName { get; private set; }
        internal static string ListName { get; private set; }
        internal static int AttachmentImageSize { get; private set; }
        internal static bool ShowListDataOnInit { get; private set; }
        internal static Color TitleBarGradientStop0 { get; private set; }
        internal static Color TitleBarGradientStop1 { get; private set; }
        internal static Color TitleBarFontColor { get; private set; }
        internal static bool IsDataPagerVisible { get; private set; }
        /// <summary>
        /// This static Width hides the control's own Width, so unqualified uses of Width in this
        /// class read the parsed width setting.
        /// </summary>
        internal static double Width { get; private set; }
        public static string DocumentLibraryDocuments { get; private set; }
        internal DetailsDataViewType DetailsDataView { get; private set; }

        ListRecordViewer _listRecViewer;

        /// <summary>
        /// Every key read here must be present, because the dictionary indexer throws on a missing
        /// key; _idField, _list, _listView and _client come from the base class, whose constructor
        /// runs first with the name ListItemViewer.
        /// </summary>
        public LayoutRoot(IDictionary<string, string> properties) : base("ListItemViewer", properties)
        {
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            ItemTitle       = Convert.ToString(properties["titleColumn"]);
            IdColumnName    = _idField;
            
            // Fields are ';'-separated with empty entries dropped, so "Title;;Status;" yields two
            // columns; urlColumns below is split the same way.
            Columns         = properties["fields"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            EmbeddedUrlColumn = properties["embeddedUrlColumns"];
            double embeddedListHeight;
            // When embeddedListHeight does not parse, the static EmbeddedListHeight keeps whatever
            // value it already held.
            if (double.TryParse(properties["embeddedListHeight"], out embeddedListHeight))
                EmbeddedListHeight = embeddedListHeight;
            MultiUrlColumns = properties["urlColumns"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            ListName                = _list;
            ShowListDataOnInit      = Convert.ToBoolean(properties["autoLoadListData"]);
            IsDataPagerVisible      = Convert.ToBoolean(properties["isDataPagerBarVisible"]);
            Width                   = Convert.ToDouble(properties["width"].Replace("px", ""));
            int imageSize           = 0;
            int.TryParse(properties["imageSize"], out imageSize);
            // TryParse leaves 0 on failure, so both an unparsable imageSize and an explicit 0 fall
            // back to 50.
            AttachmentImageSize     = imageSize == 0 ? 50 : imageSize;

            if (string.IsNullOrEmpty(properties["titleBarBackgroundColors"]))
            {
                TitleBarGradientStop0 = ("#FFD6CFC6").ToColor().Value;
                TitleBarGradientStop1 = ("#FFA4A593").ToColor().Value;
            }
            else
            {
                string[] tmpColors = properties["titleBarBackgroundColors"].Split(new char[] { ';' });
                // One color fills both gradient stops, two colors set them in order, and three or
                // more fall back to the same defaults used for an empty setting.
                switch (tmpColors.Length)
                {
                    case 1:
                        TitleBarGradientStop0 = (tmpColors[0]).ToColor().Value;
                        TitleBarGradientStop1 = (tmpColors[0]).ToColor().Value;
                        break;
                    case 2:
                        TitleBarGradientStop0 = (tmpColors[0]).ToColor().Value;
                        TitleBarGradientStop1 = (tmpColors[1]).ToColor().Value;
                        break;
                    default:
                        TitleBarGradientStop0 = ("#FFD6CFC6").ToColor().Value;
                        TitleBarGradientStop1 = ("#FFA4A593").ToColor().Value;
                        break;     
                }
            }
            // A blank font color uses the default; text that ToColor cannot read gives
            // default(Color) through GetValueOrDefault, whereas the gradient stops use .Value.
            TitleBarFontColor       = string.IsNullOrEmpty(properties["titleBarFontColor"]) ? ("#FF00305A").ToColor().Value : properties["titleBarFontColor"].ToColor().GetValueOrDefault();
            var borderColor         = string.IsNullOrEmpty(properties["webPartBorderColor"]) ? Colors.LightGray : properties["webPartBorderColor"].ToColor().GetValueOrDefault();
            // A blank thickness means 1, a number is used as given, and unparsable text means 0,
            // so "abc" produces no visible border.
            double borderThickness  = string.IsNullOrEmpty(properties["webPartBorderThickness"]) ? 1 : 
                                        double.TryParse(properties["webPartBorderThickness"], out borderThickness) ? 
                                        borderThickness : 0;

            // The parse ignores case, so "tabular" selects Tabular, but a value naming neither
            // member makes Enum.Parse throw.
            DetailsDataView         = (DetailsDataViewType)Enum.Parse(typeof(DetailsDataViewType), properties["detailsDataView"], true);

            Border border = new Border
            {
                BorderBrush     = new SolidColorBrush(borderColor),
                BorderThickness = new Thickness(borderThickness)
            };

            _listRecViewer = new ListRecordViewer
            {
                ItemTitle               = ItemTitle,
                viewerWidth             = Width,
                IDColumnName            = IdColumnName,
                Columns                 = Columns,
                MultiUrlColumns         = MultiUrlColumns,
                ShowListDataOnInit      = ShowListDataOnInit,
                ListName                = ListName,
                AttachmentImageSize     = AttachmentImageSize,
                IsDataPagerVisible      = IsDataPagerVisible ? Visibility.Visible : Visibility.Collapsed,
                TitleBarFontColor       = TitleBarFontColor,
                TitleBarGradientStop0   = TitleBarGradientStop0,
                TitleBarGradientStop1   = TitleBarGradientStop1,
                IsItemizedView          = DetailsDataView == DetailsDataViewType.Itemized ? true : false,
                WebUrl                  = properties["webUrl"],
                WebPartWebUrl           = properties["webPartWebUrl"],
                EmbeddedListString      = properties["embeddedListColumnsViewIDs"],
                DocLibNameViewTag       = properties["documentLibraryNameViewIdAssociation"],
                EmbeddedUrlColumn       = EmbeddedUrlColumn,
                EmbeddedListHeight      = EmbeddedListHeight,
                EmbeddedListColumnWidth = properties["embeddedListColumnWidth"],
                IsTitleVisible          = Visibility.Visible
            };

            border.Child = _listRecViewer;
            Content = border;
            // On Loaded the viewer is sized to fit inside the border on both sides: a width
            // setting of 300 with thickness 2 gives 296. Width here is the static setting, while
            // Height is the control's own height.
            Loaded += delegate { 
                _listRecViewer.Width = Width - (borderThickness * 2);
                _listRecViewer.Height = Height - (borderThickness * 2); };
            // The loading dialog is shown only when auto-loading is on, but the request below is
            // started in either case.
            if (ShowListDataOnInit)
            {
                WebPartControl.ShowLoadingDialog();
            }
            // The handler is attached before BeginGetListViewItems, so it is already in place when
            // the request completes.
            _client.GetListItemsCompleted += SharepointClient_GetListItemsCompleted;
            _client.BeginGetListViewItems(_list, _listView);
        }

        /// <summary>
        /// The dialog is closed whether or not it was shown, and items are added through
        /// Dispatcher.BeginInvoke so the viewer is updated on the UI thread. An exception from
        /// AddItems is discarded, and sendHTML still runs afterwards.
        /// </summary>
        private void SharepointClient_GetListItemsCompleted(System.Xml.Linq.XElement obj)
        {
            WebPartControl.CloseLoadingDialog();
            Dispatcher.BeginInvoke(() => { try { _listRecViewer.AddItems(obj, _client); } catch { } sendHTML(); });
        }

        /// <summary>
        /// Sends the HTML event only while the shared _isMessageSendForHTMLSelector flag is false;
        /// any exception is discarded, so callers continue regardless.
        /// </summary>
        public static void sendHTML()
        {
            try
            {
                if (!DataWebPartControl._isMessageSendForHTMLSelector)
                    DataWebPartControl.SendHTMLEvent();
            }
            catch { }
        }
        /// <summary>
        /// The base handling runs first, and then the viewer is asked to find the item matching the
        /// current _filterIds.
        /// </summary>
        protected override void ProcessPublisherEvent(string s)
        {
            base.ProcessPublisherEvent(s);
            _listRecViewer.FindItemByValue(_filterIds);

        }
    }
}
