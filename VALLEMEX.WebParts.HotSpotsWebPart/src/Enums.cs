/*
 * Option sets for the hot-spot web part, each numbered explicitly from zero. All are internal
 * except ListItemDetailFieldType, which is public so it can appear in public signatures and be
 * used outside the assembly.
 */
namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    internal enum BingMapDisplayMode
    {
        Road = 0,
        Aerial = 1,
    }

    internal enum HotSpotDetailsDataViewType
    {
        Itemized = 0,
        Tabular = 1,
    }

    internal enum HotSpotDetailsViewType
    {
        PopUp = 0,
        WebPart = 1,
    }

    internal enum HotSpotRenderMode
    {
        CircleOrImage = 0,
        DrawableRegion = 1,
        DrawableLine = 2,
        Mixed = 3,
    }

    public enum ListItemDetailFieldType
    {
        Text = 0,
        HyperLink = 1,
        Html = 2,
        MultiHyperLink = 3,
        MultiChoice = 4,
    }

    internal enum LocationType
    {
        XYLatLong = 0,
        Address = 1,
    }

    internal enum MapDataSource
    {
        Image = 0,
        Bing = 1,
    }
}
