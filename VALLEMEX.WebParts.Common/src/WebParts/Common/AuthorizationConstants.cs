/*
 * String constants for registration: a handler file name, two base addresses, the XML element
 * names from Registration to ExpirationWarningDateTime, and the name of each web part. Nothing
 * here is computed. Code that reads or writes these strings matches them exactly, so a changed
 * value must change on every side that uses it.
 */
namespace VALLEMEX.WebParts.Common
{
    public static class AuthorizationConstants
    {
        /// <summary>
        /// Both site addresses end in a slash and HttpHandler has none in front, so plain
        /// concatenation gives a full address.
        /// </summary>
        public const string HttpHandler = "register.ashx";
        public const string HttpHandlerSite = "http://authorize.example/";
        public const string HttpHandlerFailoverSite = "http://authorizefailover.example/";

        public const string RegistrationElement = "Registration";
        public const string UriElement = "Uri";
        public const string NameElement = "Name";
        public const string ResponseElement = "Response";
        public const string AuthorizedElement = "Authorized";
        public const string MessageElement = "Message";
        /// <summary>
        /// The value has a capital P in FingerPrint, unlike the constant's name; use the value as
        /// it stands.
        /// </summary>
        public const string MachineFingerprint = "MachineFingerPrint";
        public const string WebPartsElement = "WebParts";
        public const string ExpirationDateTimeElement = "ExpirationDateTime";
        public const string ExpirationWarningDateTimeElement = "ExpirationWarningDateTime";

        /// <summary>
        /// One name per web part; each value is the constant name without its WebPartName suffix.
        /// </summary>
        public const string AboutWebPartName = "About";
        public const string ActivityViewerWebPartName = "ActivityViewer";
        public const string DecisionTaskWebPartName = "DecisionTask";
        public const string DocumentDashboardWebPartName = "DocumentDashboard";
        public const string FilterWebPartName = "Filter";
        public const string GenericSilverlightWebPartName = "GenericSilverlight";
        public const string HotSpotsWebPartName = "HotSpots";
        public const string ImageCarouselWebPartName = "ImageCarousel";
        public const string ListItemViewerWebPartName = "ListItemViewer";
        public const string MediaPlayerWebPartName = "MediaPlayer";
        public const string PivotViewerWebPartName = "PivotViewer";
        public const string ProcessViewerWebPartName = "ProcessViewer";
        public const string ProgressIndicatorWebPartName = "ProgressIndicator";
        public const string TagCloudWebPartName = "TagCloud";
        public const string TaskLookAheadWebPartName = "TaskLookAhead";
        public const string TaskDashboardWebPartName = "TaskDashboard";
        public const string TreeChartWebPartName = "TreeChart";
        public const string TreeListWebPartName = "TreeList";
        public const string TreeKpiWebPartName = "TreeKpi";
        public const string TreePhaseWebPartName = "TreePhase";
        public const string TreeWebPartName = "Tree";
        public const string SelectorWebPartName = "Selector";
    }
}
