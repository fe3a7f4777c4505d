/*
 * A plain holder for an overlay entry: an ID, a name, a KML URL and a source string, all set
 * through public properties.
 */
namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public class OverlayData
    {
        #region Constructor
        public OverlayData()
        {

        }
        #endregion

        #region Properties
        public int ID { get; set; }
        public string Name { get; set; }
        public string KMLUrl { get; set; }
        public string Source { get; set; }
        #endregion
    }
}
