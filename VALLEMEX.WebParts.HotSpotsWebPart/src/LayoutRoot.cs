/*
 * Silverlight control for the hot-spot map part. Its constructor registers the instance with the
 * page as the scriptable object "LayoutRoot". It then copies settings from the App object and from
 * the host-supplied properties dictionary into static properties, works out the viewer size, and
 * fixes the title-bar colors. Because every setting is static, the last LayoutRoot constructed
 * decides what all readers see. Publisher events arrive as XML whose comma-separated Items
 * attribute becomes the filter for the hosted map control, and Send passes XML out through the
 * base event channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;
using Microsoft.Maps.MapControl;


using VALLEMEX.WebParts.ExtensionMethods;
using VALLEMEX.UserControls.ListRecordViewerControl;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
  /// <summary>
  /// ScriptableType lets browser script reach this object's scriptable members once the constructor
  /// has registered it with HtmlPage.
  /// </summary>
  [ScriptableType]
  public class LayoutRoot : DataWebPartControl
    {
        /// <summary>
        /// reference to the main app object
        /// </summary>
        protected App CurrentApplication;

        /// <summary>
        /// The item title.
        /// </summary>
        internal static String ItemTitle
        {
            get;
            private set;
        }

        /// <summary>
        /// Filled from App.MapHotSpotDetailsColumns in the constructor; the list is shared by
        /// reference, not copied here.
        /// </summary>
        internal static List<string> Columns
        {
            get;
            private set;
        }

        internal static List<string> MultiUrlColumns
        {
            get;
            private set;
        }

        /// <summary>
        /// The current id column.
        /// </summary>
        internal static String IdColumnName
        {
            get;
            private set;
        }

        /// <summary>
        /// The title for the list
        /// </summary>        
        internal static String ListName
        {            
            get;            
            private set;
        }

        internal static Int32 AttachmentImageSize
        {
            get;
            private set;
        }

        internal static Boolean ShowListDataOnInit
        {
            get;
            private set;
        }

        internal static Color TitleBarGradientStop0
        {
            get;
            private set;
        }

        internal static Color TitleBarGradientStop1
        {
            get;
            private set;
        }

        internal static Color TitleBarFontColor
        {
            get;
            private set;
        }

        /// <summary>
        /// Only this class can set it, and the constructor always sets it to false.
        /// </summary>
        internal static Boolean IsDataPagerVisible { get; private set; }

        internal static Double ViewerHeight
        {
            get;
            private set;
        }

        internal static Double ViewerWidth
        {
            get;
            private set;
        }

         

        #region properties to get and store information from the hosting javascript

        private static RoutedEventHandler loadedHandler;

        /// <summary>
        /// Public get and set so other code can read or change the host values after the
        /// constructor has filled them from the properties dictionary.
        /// </summary>
        public static String WebUrl
        {
            get;
            set;
        }

        public static String WebPartWebUrl
        {
            get;
            set;
        }

        public static String EmbeddedListURLString
        {
            get;
            set;
        }

        public static String EmbeddedListString
        {
            get;
            set;
        }

        /// <summary>
        /// Left at its previous value (0 for a fresh static) when "embeddedListHeight" does not
        /// parse as a double.
        /// </summary>
        public static Double EmbeddedListHeight
        {
            get;
            set;
        }

        public static String EmbeddedListColumnWidth
        {
            get;
            set;
        }

        public static String DocLibNameViewTag
        {
            get;
            set;
        }

        #endregion

	/// <summary>
	/// The properties dictionary must hold every key read below; the IDictionary indexer throws
	/// KeyNotFoundException for a missing key, so a host that leaves one out makes construction
	/// fail.
	/// </summary>
	public LayoutRoot(IDictionary<string, string> properties)
        : base("HotSpots", properties)
    {
        // register this class with the page this is used to call methods on this object from outside Silverlight.     
        HtmlPage.RegisterScriptableObject("LayoutRoot", this);
        
        // set local reference to the Application object
        App CurrentApplication = Application.Current as App;

        if (CurrentApplication != null)
        {
            this.CurrentApplication = CurrentApplication;
        }


        ItemTitle = CurrentApplication.MapHotSpotDetailsTitleColumnName;
        // IdColumnName and ListName copy the base-class fields _idField and _list, which the base
        // constructor receives through the same properties.
        IdColumnName = _idField;
        Columns = CurrentApplication.MapHotSpotDetailsColumns;
        MultiUrlColumns = CurrentApplication.MapHotSpotDetailsUrlColumns;

        ListName = _list;


        ShowListDataOnInit = true;

        IsDataPagerVisible = false;


        #region get the properties the jsHostingPage stuffed in, and store them in temporary static storage

        //get the web context stuff
        WebUrl = properties["webUrl"];
       
        WebPartWebUrl = properties["webPartWebUrl"];
        EmbeddedListURLString = properties["embeddedUrlColumns"];
        EmbeddedListString = properties["embeddedListColumnsViewIDs"];

        DocLibNameViewTag = properties["documentLibraryNameViewIdAssociation"];
        EmbeddedListColumnWidth = properties["embeddedListColumnWidth"];
        double ELH;
        // TryParse avoids an exception on empty or malformed text; on failure the assignment is
        // skipped.
        if (double.TryParse(properties["embeddedListHeight"], out ELH))
            EmbeddedListHeight = ELH;
        #endregion

        
        AttachmentImageSize = 50;

      
        // When no height is configured (0), the viewer takes 90% of the control height: for
        // example, a Height of 500 gives 450.
        ViewerHeight = CurrentApplication.MapHotSpotDetailsHeight == 0 ?
            (this.Height - this.Height * 0.1) :
            CurrentApplication.MapHotSpotDetailsHeight;

        // When no width is configured (0), the viewer takes 80% of the control width: for example,
        // a Width of 800 gives 640.
        ViewerWidth = CurrentApplication.MapHotSpotDetailsWidth == 0 ?
          this.Width - (this.Width * 0.2) :
          CurrentApplication.MapHotSpotDetailsWidth;



        //hardcode:
        TitleBarGradientStop0 = "#FFD6CFC6".ToColor().Value;
        // ToColor returns a nullable Color, so .Value relies on these fixed hex literals parsing.
        TitleBarGradientStop1 = "#FFA4A593".ToColor().Value;
        TitleBarFontColor = "#FF00305A".ToColor().Value;


        Color borderColor = Colors.LightGray;
        double borderThick = 1;

        Border baseBorder = new Border()
        {
            BorderBrush = new SolidColorBrush(borderColor),
            BorderThickness = new Thickness(borderThick)

        };



        // ShowListDataOnInit was set to true a few lines above, so the loading dialog appears each
        // time Loaded fires.
        Loaded += delegate
        {
            if (ShowListDataOnInit)
            {
                DataWebPartControl.ShowLoadingDialog();
            }
        };

    }


        #region obviously this is just a quick hack to get things up

        /// <summary>
        /// Hides the base Content with a typed view; the getter uses "as", so it returns null when
        /// the content is not a MapControlBase.
        /// </summary>
        internal new MapControlBase Content
        {
            get
            {
                return base.Content as MapControlBase;
            }
            set
            {
                base.Content = value;
            }
        }

        /// <summary>
        /// Example: Items="North,South" gives ["North","South"] for LoadFilter. An element without
        /// an Items attribute makes Attribute return null, and reading Value then throws.
        /// </summary>
        protected override void ProcessPublisherEvent(string elementString)
        {
            XElement element = XElement.Parse(elementString);
            string[] title = element.Attribute("Items").Value.Split(',');
            Content.LoadFilter(title);
        }

        /// <summary>
        /// The element is forwarded unchanged to the base SendEvent.
        /// </summary>
        public void Send(XElement x)
        {

            base.SendEvent(x);

        }

        #endregion
        

  }

}
