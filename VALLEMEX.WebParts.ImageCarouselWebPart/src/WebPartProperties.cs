using System;
using System.Linq;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    /// <summary>
    /// Static settings shared by the whole application. Startup overwrites most defaults below.
    /// </summary>
    public static class WebPartProperties
    {
        //The URL for the SharePoint web site.
        public static String SiteUrl
        {
            get { return _siteUrl; }
            set { _siteUrl = value; }
        }

        //The name of the list with images to display.
        public static String ListName
        {
            get { return _listName; }
            set { _listName = value; }
        }

        //The name of the attachment or image field in the list.
        public static String ImageColumnName
        {
            get { return _imageColumnName; }
            set { _imageColumnName = value; }
        }

        //The name of the fields to use as the image title.
        public static string ImageColumnTitle
        {
            get { return _imageColumnTitle; }
            set { _imageColumnTitle = value; }
        }

        //Parent ID that links ot the related document
        public static string ImageParentField
        {
            get { return _imageParentField; }
            set { _imageParentField = value; }
        }

        //Default Height of Image Carousel Images
        public static int ImageHeight
        {
            get { return _imageHeight; }
            set { _imageHeight = value; }
        }

        //Default Width of Image Carousel Images
        public static int ImageWidth
        {
            get { return _imageWidth; }
            set { _imageWidth = value; }
        }

        //Offset of the carousel images
        public static int ImageOffset
        {
            get { return _imageOffset; }
            set { _imageOffset = value; }
        }

        //Type of image library to select from i.e. document or picture library
        static string _listType;
        /// <summary>
        /// LayoutRoot compares this to "DocumentLibrary" exactly, case included.
        /// </summary>
        public static string ListType
        {
            get { return _listType; }
            set { _listType = value; }
        }

        //Controls image click events i.e. if true when clicking for provided images list will be updated using click events
        //Example: If carousel displays project image list and clicking images triggers a new list of images being displayed within 
        //its specific drill down widget to list related images i.e. videos related to the project image (also selected by clicking it)
        static bool _imageDrillDown;
        /// <summary>
        /// Forced to false at startup, so ImageChanged events are processed.
        /// </summary>
        public static bool ImageDrillDown
        {
            get { return _imageDrillDown; }
            set { _imageDrillDown = value; }
        }

        //Width of the web part
        private static double _width = 1000; // default to something
        /// <summary>
        /// The default 1000 applies only until startup sets the width from the "width" parameter.
        /// </summary>
        public static double Width
        {
            get { return _width; }
            set 
            {                 
                _width = value; 
            }
        }

        //Height of the web part
        private static double _height = 600; // default to something
        /// <summary>
        /// MainPage subtracts 110 from this for the preview, so values below 110 make its height
        /// negative.
        /// </summary>
        public static double Height
        {
            get { return _height; }
            set 
            {
                _height = value; 
            }
        }

        //Vertical position of the intial image on the canvas i.e. default
        public static double ImagePositionHeight
        {
            get { return _imagePositionHeight; }
            set 
            { 
                _imagePositionHeight = value; 
            }
        }

        //Horizontal position of the intial image on the canvas i.e. default
        public static double ImagePositionWidth
        {
            get { return _imagePositionWidth; }
            set 
            {                 
                _imagePositionWidth = value;
            }
        }

        //Default thickness and color of the border surrounding the web part
        public static string WebPartBorderThickness { get; set; }
        public static string WebPartBorderColor { get; set; }        

        private static string _siteUrl = "";
        private static string _listName = "";
        private static string _imageColumnName = "";
        private static string _imageColumnTitle = "";
        private static string _imageParentField = "";
        /// <summary>
        /// Startup replaces both image sizes with 50.
        /// </summary>
        private static int _imageHeight = 100; 
        private static int _imageWidth = 100;
        /// <summary>
        /// Kept when the imageOffset parameter is empty.
        /// </summary>
        private static int _imageOffset = 60;
        private static double _imagePositionHeight = 600;
        private static double _imagePositionWidth = 600;

        
    }//WebPartProperties
}//namespace
