/*
 * Process-wide store for the web part width, set at startup from init parameters.
 */
namespace VALLEMEX.WebParts.ListItemViewerWebPart
{
    public class WebPartProperties
    {
        private static double _width;

        public static double Width
        {
            get { return _width; }
            set { _width = value; }
        }
    }
}
