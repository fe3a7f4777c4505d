/*
 * Pairs a raw string value with the type that decides its rendering.
 */
namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public class ListItemDetailField
    {
        public string Value { get; set; }

        public ListItemDetailFieldType Type { get; set; }
    }
}
