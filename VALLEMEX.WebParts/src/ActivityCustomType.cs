/*
 * Holds the display settings of one activity type: a type name, a URL, a font color and an integer
 * height and width. Values sit in plain backing fields with no checks, and the parameterless
 * constructor leaves the strings null and both sizes 0.
 */
namespace VALLEMEX.WebParts
{
    public class ActivityCustomType
    {
        private string _activityType;
        public string ActivityType
        {
            get { return _activityType; }
            set { _activityType = value; }
        }
        private string _url;
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        private string _fontColor;
        public string FontColor
        {
            get { return _fontColor; }
            set { _fontColor = value; }
        }
        private int _height;
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        private int _width;
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public ActivityCustomType()
        {
        }

        /// <summary>
        /// Assigns through the property setters, storing arguments as given, so null text or
        /// negative sizes pass straight through.
        /// </summary>
        public ActivityCustomType(string activityType, string url, string fontColor, int height, int width)
        {
            ActivityType = activityType;
            Url = url;
            FontColor = fontColor;
            Height = height;
            Width = width;
        }
    }
}
